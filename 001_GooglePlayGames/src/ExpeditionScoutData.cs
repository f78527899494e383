/*
 * Wraps one scouted monster from a server Hashtable. The constructor fills a ProfileMonster from
 * the "mons" entry and a ScoutFutureStatus from "futureStatus". The icon profile and the
 * lucky-display flag start empty, and callers set them later through their setters.
 */
using System.Collections;

/// <summary>
/// 探検スカウトしたモンスター
/// </summary>
public class ExpeditionScoutData
{
	private ProfileMonster _monster;	//	スカウトしたモンスター情報
	private ScoutFutureStatus _futureStatus;	//	成長タイプ、相性ボーナスステータス
	private MonsterIconProf _icon;	//	生成されたモンスターアイコンのプロフィール
	private bool _bDispLucky;	//	ラッキー演出を表示するか
	
	public ExpeditionScoutData(Hashtable data)
	{
		_monster = new ProfileMonster();
		_monster.setProfile(data["mons"] as Hashtable);
		
		_futureStatus = new ScoutFutureStatus();
		_futureStatus.setNetData(data["futureStatus"] as Hashtable);
		
		// The icon stays null until a caller assigns m_icon.
		_icon = null;
	}
	
	//	モンスター情報
	public ProfileMonster m_monster {
		get {
			return _monster;
		}
	}	
	//	運命ステータス取得
	public ScoutFutureStatus m_futureStatus {
		get {
			return _futureStatus;
		}
	}		
	//	モンスターアイコン
	public MonsterIconProf m_icon {
		get {
			return _icon;
		}
		set {
			_icon = value;
		}
	}
	//	ラッキー演出を表示するか
	public bool m_bDispLucky
	{
		get {
			return _bDispLucky;
		}
		set {
			_bDispLucky = value;
		}
	}
}
