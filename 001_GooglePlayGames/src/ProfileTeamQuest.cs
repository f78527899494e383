/*
 * Holds team quest master data and an area-id-to-name table, both read from one XML parameter
 * file. ProfileTeamQuestManager.load asks ResourceManager for the file. Its callback builds one
 * ProfileTeamQuest per TeamQuest node, keyed by quest id, and one area-name entry per AreaName
 * node, then sets m_bInit. Until that callback runs, the tables are the empty ones made by the
 * constructor, so lookups return null or an empty string.
 */
using System;
using System.Collections;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;

// 団クエスト
public class ProfileTeamQuest {
    private int _questId; // クエストID
    private string _name; // クエスト名
    private int _type; // タイプ
    private int _iconType; // アイコンタイプ
    private string _explanation; // クエスト説明文
    private string _notClearProgress;  // 未クリア時進捗文言
    private string _clearProgress;  // クリア時進捗文言
    private int _targetType; // 達成目標の種類
    private int _digit; // 進捗値の小数桁数

    // 初期化
    public ProfileTeamQuest() { 
    }

    // 参照させるための関数（プロパティ）
    public int m_questId {
        get
        {
            return _questId;
        }
    }
    public string m_name {
        get
        {
            return _name;
        }
    }
    public int m_type {
        get
        {
            return _type;
        }
    }
    public int m_iconType
    {
        get
        {
            return _iconType;
        }
    }
    public string m_explanation {
        get
        {
            return _explanation;
        }
    }
    public string m_notClearProgress {
        get 
        {
            return _notClearProgress;
        }
    }
    public string m_clearProgress {
        get
        {
            return _clearProgress;
        }
    }
    public int m_targetType {
        get
        {
            return _targetType;
        }
    }
    public int m_digit {
        get
        {
            return _digit;
        }
    }

	// Xmlデータの取得
	public void setXml(XMLNode xml) {
		this._questId = AScomp.toInt(xml["@id"]);					// クエストID
		this._name = AScomp.toString(xml["@name"]);					// クエスト名
		this._type = AScomp.toInt(xml["@type"]);					// タイプ
        this._iconType = AScomp.toInt(xml["@iconType"]); // アイコンタイプ
        // Only the explanation turns the "[br]" marker into a real newline; the name and progress
        // texts are stored exactly as read.
        this._explanation = AScomp.toString(xml["@explanation"]).Replace("[br]", "\n");// クエスト説明文
		this._notClearProgress = AScomp.toString( xml["@notClearProgress"] );	// 未クリア時進捗文言
		this._clearProgress = AScomp.toString( xml["@clearProgress"] );			// クリア時進捗文言
		this._targetType = AScomp.toInt(xml["@targetType"]);		// 達成目標の種類
		this._digit = AScomp.toInt(xml["@digit"]);					// 進捗値の小数桁数
	}
}


public class ProfileTeamQuestManager {
    private bool _bInit; // 初期化完了したか
    private Hashtable/*< int, ProfileTeamQuest >*/ _oQuestData; // 団クエストのデータ

	// エリア番号エリア名紐づけデータ
    private Hashtable/*< int, string >*/ _oAreaName ;	

    // 初期化
    public ProfileTeamQuestManager() {
        _bInit = false;
        _oQuestData = new Hashtable();
		
        // エリア番号エリア名紐づけデータ
		_oAreaName = new Hashtable();
    }
    // 参照させるための関数（プロパティ）
    public bool m_bInit {
        get
        {
            return _bInit;
        }
    }

    // 登録ファイル名を取得する
    static public string getRegistFileName()
    {
        return "parameter/teamQuest.xml";
    }

    // ロード
    public void load()
    {
        ResourceManager.getInstance().load( getRegistFileName(), _cbXmlLoaded );
    }

    // 全XMLロード完了
    private void _cbXmlLoaded( ResourceManager.IResourceLoader a )
    {
        // データの作成
        XMLNode parentXml = ResourceManager.getInstance().createXml( getRegistFileName() );

        // クエストデータの作成
        _oQuestData = new Hashtable();
        foreach ( XMLNode xml in parentXml.GetNodeList("TeamQuest") )
        {
            ProfileTeamQuest data = new ProfileTeamQuest();
            data.setXml(xml);

            _oQuestData[data.m_questId] = data;
        }
		
        // エリア番号エリア名紐づけデータ
		_oAreaName = new Hashtable();
        foreach ( XMLNode xml in parentXml.GetNodeList("AreaName") )
        {
            // Area ids are converted to int before being used as keys, matching the int that
            // getAreaName looks up; a boxed int and a string key with the same digits would not
            // match in a Hashtable.
            _oAreaName[ AScomp.toInt(xml["@id"]) ] = AScomp.toString(xml["@name"]);
        }

        // 初期化完了
        _bInit = true;
    }

    // 解放
    public void release()
    {
        // After this, getItemData indexes a null table, so it must not be called until load runs
        // again.
        _oQuestData = null;
    }

    // クエストデータの取得
    public ProfileTeamQuest getItemData( int questId )
    {
        // Despite the name, returns the ProfileTeamQuest for questId, or null when the file had no
        // quest with that id.
        if ( _oQuestData.ContainsKey( questId ) )
        {
            return (ProfileTeamQuest) _oQuestData[ questId ];
        }
        return null;
    }
	
	
	// エリア名を取得する
	public string getAreaName( int areaId ) {
		// A missing area id gives string.Empty rather than null, so the result can be shown
		// directly; AScomp.toString turns the stored object back into a string.
		if( _oAreaName.ContainsKey( areaId ) ) {
			// エリアに対する名前がある場合は
			
			return AScomp.toString( _oAreaName[ areaId ] ) ;
			
		}
		
		// エリアに対する名前がない場合は
		return string.Empty ;
	}

}
