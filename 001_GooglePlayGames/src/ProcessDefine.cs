/// <summary>
/// Ids of the processes (screens) that ProcessMain creates; the same numbers as ProcessBase's
/// PROCESS_ID_* and each process's m_processId.
/// </summary>
public static class ProcessDefine
{
	public const int PROCESS_ID_INITAL					= ProcessBase.PROCESS_ID_INITIAL_LOADING;	// 初期ロード
	public const int PROCESS_ID_LOGIN					= ProcessBase.PROCESS_ID_LOGIN;				// タイトル
	public const int PROCESS_ID_AREAMAP					= ProcessBase.PROCESS_ID_AREA_MAP;			// エリアマップ
	public const int PROCESS_ID_BATTLE_JOURNEY			= ProcessBase.PROCESS_ID_BATTLE_JOURNEY;	// バトル
	public const int PROCESS_ID_SCOUT					= ProcessBase.PROCESS_ID_SCOUT;				// スカウト
	public const int PROCESS_ID_FORMATION				= ProcessBase.PROCESS_ID_FORMATION;			// 編成
	public const int PROCESS_ID_FARM					= ProcessBase.PROCESS_ID_FARM;				// 牧場
	public const int PROCESS_ID_EVENT					= ProcessBase.PROCESS_ID_EVENT;				// ストーリーイベント
	public const int PROCESS_ID_ES						= ProcessBase.PROCESS_ID_EQUIP_SYNTHESIZE;	// 装備合成
	public const int PROCESS_ID_MC						= ProcessBase.PROCESS_ID_MONSTER_SYNTHESIZE;	// モンスター合成
	public const int PROCESS_ID_REFERENCEBOOK			= ProcessBase.PROCESS_ID_REFERENCE_BOOK;	// 図鑑
	public const int PROCESS_ID_LOGINWAITING			= ProcessBase.PROCESS_ID_LOGIN_WAITING;		// タイトル待ち
	public const int PROCESS_ID_BOSS_BATTLE				= ProcessBase.PROCESS_ID_BOSS_BATTLE;		// ボスバトル
	public const int PROCESS_ID_EVENT_BOSS_BATTLE		= ProcessBase.PROCESS_ID_EVENT_BOSS_BATTLE;	// イベントボスバトル
	public const int PROCESS_ID_MCP						= ProcessBase.PROCESS_ID_MONSTER_COUPLE;	// モンスター交配
	public const int PROCESS_ID_OTHER					= ProcessBase.PROCESS_ID_OTHER_MENU;		// その他
	public const int PROCESS_ID_SHOP					= ProcessBase.PROCESS_ID_SHOP;				// ショップ
	public const int PROCESS_ID_EXPEDITION_TOP			= ProcessBase.PROCESS_ID_EXPEDITION;		// 派遣
	public const int PROCESS_ID_EVENTLIST_BOSS_BATTLE	= ProcessBase.PROCESS_ID_EVENT_LIST_BOSS;
	public const int PROCESS_ID_EVENTLIST_NORMAL_BATTLE	= ProcessBase.PROCESS_ID_EVENT_LIST_NORMAL;
	public const int PROCESS_ID_FPC_BRIEFING			= ProcessBase.PROCESS_ID_FORMATION_BRIEFING;	// あつまれ ブリーフィング
	public const int PROCESS_ID_TEAM					= ProcessBase.PROCESS_ID_TEAM;
	public const int PROCESS_ID_TEAM_OTHER_HOME			= ProcessBase.PROCESS_ID_TEAM_OTHER_HOME;
	public const int PROCESS_ID_TEAM_MEMBER_BATTLE		= ProcessBase.PROCESS_ID_TEAM_MEMBER_BATTLE;
	public const int PROCESS_ID_NAME_INPUT				= ProcessBase.PROCESS_ID_NAME_INPUT;		// 名前入力
	public const int PROCESS_ID_HOMEMENU				= ProcessBase.PROCESS_ID_HOME_MENU;			// ホームメニュー
	public const int PROCESS_ID_QUIT					= ProcessBase.PROCESS_ID_QUIT;				// アプリ終了
}
