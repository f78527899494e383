/// <summary>
/// Ids of the processes (screens) that ProcessMain creates: the numbers of ProcessBase's
/// PROCESS_ID_* and of each process's m_processId (HomeMenuProcess 100, ShopProcess 53, ...).
/// </summary>
public static class ProcessDefine
{
	public const int PROCESS_ID_INITAL					= 1;		// 初期ロード (PROCESS_ID_INITIAL_LOADING)
	public const int PROCESS_ID_LOGIN					= 3;		// タイトル
	public const int PROCESS_ID_AREAMAP					= 6;		// エリアマップ (PROCESS_ID_AREA_MAP)
	public const int PROCESS_ID_BATTLE_JOURNEY			= 7;		// バトル
	public const int PROCESS_ID_SCOUT					= 9;		// スカウト
	public const int PROCESS_ID_FORMATION				= 10;		// 編成
	public const int PROCESS_ID_FARM					= 11;		// 牧場
	public const int PROCESS_ID_EVENT					= 19;		// ストーリーイベント
	public const int PROCESS_ID_ES						= 21;		// 装備合成 (PROCESS_ID_EQUIP_SYNTHESIZE)
	public const int PROCESS_ID_MC						= 24;		// モンスター合成 (PROCESS_ID_MONSTER_SYNTHESIZE)
	public const int PROCESS_ID_REFERENCEBOOK			= 25;		// 図鑑
	public const int PROCESS_ID_LOGINWAITING			= 30;		// タイトル待ち (PROCESS_ID_LOGIN_WAITING)
	public const int PROCESS_ID_BOSS_BATTLE				= 31;		// ボスバトル
	public const int PROCESS_ID_EVENT_BOSS_BATTLE		= 32;		// イベントボスバトル
	public const int PROCESS_ID_MCP						= 46;		// モンスター交配 (PROCESS_ID_MONSTER_COUPLE)
	public const int PROCESS_ID_OTHER					= 51;		// その他 (PROCESS_ID_OTHER_MENU)
	public const int PROCESS_ID_SHOP					= 53;		// ショップ
	public const int PROCESS_ID_EXPEDITION_TOP			= 54;		// 派遣 (PROCESS_ID_EXPEDITION)
	public const int PROCESS_ID_EVENTLIST_BOSS_BATTLE	= 56;		// イベントボス行進 (PROCESS_ID_EVENT_LIST_BOSS)
	public const int PROCESS_ID_EVENTLIST_NORMAL_BATTLE	= 57;		// イベント行進 (PROCESS_ID_EVENT_LIST_NORMAL)
	public const int PROCESS_ID_FPC_BRIEFING			= 58;		// あつまれ ブリーフィング (PROCESS_ID_FORMATION_BRIEFING)
	public const int PROCESS_ID_TEAM					= 60;		// チーム
	public const int PROCESS_ID_TEAM_OTHER_HOME			= 61;		// 他チームのホーム
	public const int PROCESS_ID_TEAM_MEMBER_BATTLE		= 62;		// チームメイトバトル
	public const int PROCESS_ID_NAME_INPUT				= 91;		// 名前入力
	public const int PROCESS_ID_HOMEMENU				= 100;		// ホームメニュー (PROCESS_ID_HOME_MENU)
	public const int PROCESS_ID_QUIT					= 10000;	// アプリ終了
}
