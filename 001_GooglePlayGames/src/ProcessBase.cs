/*
 * Base class for screen processes, built on Sprite. Construction sets a ButtonManager tag and
 * registers a callback for event-script command 199. release undoes both, shuts down the event
 * script manager and clears the cursor mode. proc runs control only while _bControl is true.
 * Subclasses override control to return false when they finish, and m_nextProcessId names the
 * process to switch to. Process ids are int constants, and PROCESS_ID gives other names for some
 * of them.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class ProcessBase : Sprite
{
	//-----------------------------------
	// メンバー変数
	//-----------------------------------
	public const int PROCESS_ID_BASE		= 0;
	public const int PROCESS_ID_INITIAL_LOADING	= 1;
	public const int PROCESS_ID_MAIN                = 2;
	public const int PROCESS_ID_LOGIN               = 3;
	public const int PROCESS_ID_AREA_MAP		= 6;
	public const int PROCESS_ID_BATTLE_JOURNEY  = 7;
	public const int PROCESS_ID_LEVELUP         = 8;
	public const int PROCESS_ID_SCOUT           = 9;
	public const int PROCESS_ID_FORMATION       = 10;
	public const int PROCESS_ID_FARM            = 11;
	public const int PROCESS_ID_EVENT			= 19;
	public const int PROCESS_ID_EQUIP_SYNTHESIZE	= 21;
	public const int PROCESS_ID_GUILD_MENU		= 23;
	public const int PROCESS_ID_MONSTER_SYNTHESIZE	= 24;
	public const int PROCESS_ID_REFERENCE_BOOK		= 25;
	public const int PROCESS_ID_EXPEDITION_FORMATION	= 27;
	public const int PROCESS_ID_EXPEDITION_ANIME	= 28;
	public const int PROCESS_ID_RAIDBOSS_BATTLE		= 29;
	public const int PROCESS_ID_LOGIN_WAITING = 30;
	public const int PROCESS_ID_BOSS_BATTLE		= 31;
	public const int PROCESS_ID_EVENT_BOSS_BATTLE		= 32;
	public const int PROCESS_ID_NEW_SCOUT		= 33;
	public const int PROCESS_ID_STADIUM		= 39;
	public const int PROCESS_ID_FORMATION_STADIUM		= 40;
	public const int PROCESS_ID_STADIUM_BATTLE		= 41;
	public const int PROCESS_ID_EVENT_STADIUM		= 45;
	public const int PROCESS_ID_MONSTER_COUPLE		= 46;
	public const int PROCESS_ID_RAID_BOSS_BATTLE	= 47;
	public const int PROCESS_ID_RAID_MOB_BOSS_BATTLE = 48;
	public const int PROCESS_ID_RAID_MOB_ENDLESS_BATTLE = 49;
	public const int PROCESS_ID_RAID_FORMATION = 50;
	public const int PROCESS_ID_OTHER_MENU = 51;
	public const int PROCESS_ID_SHOP = 53;
	public const int PROCESS_ID_EXPEDITION = 54;
	public const int PROCESS_ID_EVENT_LIST_BOSS = 56;
	public const int PROCESS_ID_EVENT_LIST_NORMAL = 57;

	public const int PROCESS_ID_FORMATION_BRIEFING	= 58;
	public const int PROCESS_ID_TEAM				= 60;
	public const int PROCESS_ID_TEAM_OTHER_HOME		= 61;
	public const int PROCESS_ID_TEAM_MEMBER_BATTLE	= 62;

	public const int PROCESS_ID_NAME_INPUT			= 91;

	public const int PROCESS_ID_HOME_MENU = 100;	//HomeMenu

	public const int PROCESS_ID_DEBUG_MENU	= 1000;
	public const int PROCESS_ID_DEBUG_BG	= 1005;
	public const int PROCESS_ID_DEBUG_MONS_ICON	= 1007;
	public const int PROCESS_ID_DEBUG_BATTLE_VIEWER	= 1008;
	public const int PROCESS_ID_DEBUG_PLAYER_PROFILE = 1013;
	public const int PROCESS_ID_DEBUG_EXEC_SCRIPT	= 1015;
	public const int PROCESS_ID_DEBUG_MAKE_CARRIAGE_XML	= 1016;
	public const int PROCESS_ID_DEBUG_MAKE_MONS_XML	= 1017;
	public const int PROCESS_ID_DEBUG_MAKE_DRAQUETTER_XML = 1018;
	public const int PROCESS_ID_DEBUG_SOUNDTEST = 1019;
	public const int PROCESS_ID_DEBUG_CHARA_VIEW = 1020;
	public const int PROCESS_ID_DEBUG_SCROLL_VIEW = 1022;
	public const int PROCESS_ID_DEBUG_MONSTER_VIEW	= 1023;
	public const int PROCESS_ID_DEBUG_MONSTER_LIST = 1024;


	public const int PROCESS_ID_QUIT = 10000;

	/// <summary>
	/// The process ids by the names that the login, resume and team code use.
	/// </summary>
	public class PROCESS_ID
	{
		/// <summary>
		/// Several names share one value: BATTLE, BATTLE_TUTORIAL, ANIMA and ANIMA_TUTORIAL are all
		/// 7. A switch over these constants can therefore use only one name per value.
		/// </summary>
		public const int INITIALIZE				= PROCESS_ID_INITIAL_LOADING;
		public const int INITIAL_LOADING		= PROCESS_ID_INITIAL_LOADING;
		/// <summary>
		/// WORLD_MAP and LOGINWAITING are both 30, the login-waiting process.
		/// </summary>
		public const int WORLD_MAP				= PROCESS_ID_LOGIN_WAITING;		// 起動後：タイトルから世界へ
		public const int LOGINWAITING			= PROCESS_ID_LOGIN_WAITING;
		public const int LOGIN					= PROCESS_ID_LOGIN;
		/// <summary>
		/// TITLE, HOME and RESUME_CHARGE_RECOVERY all equal 100.
		/// </summary>
		public const int TITLE					= PROCESS_ID_HOME_MENU;			// ログイン後のトップ
		public const int HOME					= PROCESS_ID_HOME_MENU;
		public const int BATTLE					= PROCESS_ID_BATTLE_JOURNEY;
		public const int BATTLE_TUTORIAL		= PROCESS_ID_BATTLE_JOURNEY;
		public const int ANIMA					= PROCESS_ID_BATTLE_JOURNEY;
		public const int ANIMA_TUTORIAL			= PROCESS_ID_BATTLE_JOURNEY;
		public const int PARADE					= PROCESS_ID_SCOUT;				// 終わったクエストのスカウト (ScoutResumeProcess)
		public const int GUEST					= PROCESS_ID_AREA_MAP;
		public const int EXTRA_QUEST			= PROCESS_ID_EVENT_LIST_NORMAL;
		public const int RESUME_CHARGE_RECOVERY	= PROCESS_ID_HOME_MENU;
		public const int INPUT_BTID				= PROCESS_ID_NAME_INPUT;
		public const int TEAM_MEMBER_LIST		= PROCESS_ID_TEAM;
		public const int TEAM_MEMBER_BATTLE		= PROCESS_ID_TEAM_MEMBER_BATTLE;
	}

	/// <summary>
	/// True by default. While it is false, proc skips control and returns true, so the process
	/// stays alive without updating.
	/// </summary>
	protected bool _bControl = true;

	//-----------------------------------
	// コンストラクタ
	//-----------------------------------
	public ProcessBase():base()
	{
		//ボタンマネージャの処理タグにプロセスタグセット
		ButtonManager.getInstance().setTag();

		//イベント初期設定
		_initEvent();
	}

	//プロセスID
	public virtual int m_processId{get{return -1;}}

	//-----------------------------------
	// 破棄
	//-----------------------------------
	public virtual void release()
	{
		// A subclass that calls base.release also loses the command 199 callback and restores the
		// ButtonManager tag, so it must not rely on either afterwards.
		EventScriptManager.getInstance().shutdown();
		_releaseEvent();

		//ボタンマネージャの処理タグを復帰
		ButtonManager.getInstance().resumeTag();

		TargetCursor.getInstance().clearCursorMode(0);
	}

	//-----------------------------------
	// 更新
	//-----------------------------------
	public virtual bool control()
	{
		// The base returns true on every call, so a process that does not override control never
		// signals that it has finished.
		return true;
	}

	//-----------------------------------
	// 描画
	//-----------------------------------
	public virtual void draw()
	{
	}

	//リダイレクト先プロセスID
	public virtual int m_nextProcessId{get{return 0;}}

	public virtual void enableControl( bool bEnable )
	{
		_bControl = bEnable;
	}

	public virtual bool proc()
	{
		// When control is disabled this returns true without calling control.
		return _bControl ? control() : true;
	}

	//Event
	protected virtual void _initEvent()
	{
		// This runs from the base constructor, so an override in a subclass executes before that
		// subclass's constructor body.
		EventScriptManager.getInstance().registerExternalCommandCallBack(199, _cbChangeArea);	// エリアに戻る
	}
	protected virtual void _releaseEvent()
	{
		// Unregisters by command number only, matching the registration in _initEvent.
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(199);
	}

	protected virtual EventScriptReturnObject _cbChangeArea(ArrayList aParam)
	{
		// The base callback does nothing and returns null; subclasses override it to act on the
		// command.
		return null;
	}
}
