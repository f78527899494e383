/*
 * Team information that adds the member count and the leader's name, icon id and title id to
 * TeamInfoBase, filled by setData from a Hashtable. Until setData runs, the icon and title ids
 * hold -1, the invalid-data marker, and the name is empty.
 */
using System.Collections;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;

// 団情報の基本クラス
public class TeamBasicInfo : TeamInfoBase
{
    // 画面文言のメッセージID
    public enum UI_TEXT_ID : uint
    {
        TEAM_FACILITY_TITLE = 3152,    // チーム施設の見出し
    }

    protected int _memberNum;   // 人数
    protected string _leaderName;     // リーダー名

    // 団リーダーのアイコンID
	// アイコンがないときは 0
	// 無効なデータの場合は-1
    protected int _leaderIconId ;
	
    // 団リーダーの称号
	// 種別 0(所持称号のうち最初に獲所持したもの), 1～30(該当する称号。キャッシュ用ダミーを含む), -1（無効なデータ）
    protected int _leaderTitleId ;


    public TeamBasicInfo() {
		this._memberNum = 0;
		this._leaderName = string.Empty;
		
		this._leaderIconId = -1 ;
		this._leaderTitleId = -1 ;
    }

	// プロパティ
    public int m_memberNum {
        get { return this._memberNum; }
    }
    public string m_leaderName {
        get { return this._leaderName; }
    }

    public int m_leaderIconId {
        get { return this._leaderIconId; }
    }
    public int m_leaderTitleId {
        get { return this._leaderTitleId; }
    }


    // データ設定
    public override void setData( Hashtable obj ) {
        // Expects a nested "leader" Hashtable. If it is absent or of another type, the as-cast
        // yields null and the next line throws before base.setData runs.
        this._memberNum = AScomp.toInt( obj["numMember"] );

        Hashtable tempObj = obj["leader"] as Hashtable;
        _leaderName = AScomp.toString( tempObj["name"] );
        this._leaderIconId = AScomp.toInt( tempObj["characterIconId"] ) ;
        this._leaderTitleId = AScomp.toInt( tempObj["titleId"] ) ;

        // The base fields are filled last, after this class's own fields.
        base.setData( obj );            // ベースの初期化
    }



}
