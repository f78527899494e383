/*
 * AreaMap runs the area map screen as a phase state machine, and this part holds its constants,
 * shared fields, setup and teardown, the two dispatchers and the first network step. _step changes
 * _phase and runs that phase's one-time entry method. control() runs each frame, calls the current
 * phase's per-frame method, then updates the widgets every phase shares. The constructor starts
 * the chain by entering PHASE_RECIEVE, which sends a NetTaskAreaMap request; the reply is stored
 * in a new AreaProfile and the map moves on to PHASE_LOADING. release() undoes the constructor's
 * global hooks and frees each owned object.
 */
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using System.Collections;
using System.Collections.Generic;

public partial class AreaMap : ProcessBase
{
	#region
    /// <summary>
    /// Phase ids are compared by value in both _step and control(), so each must be unique unless
    /// it is meant as an alias like the ones below; the gaps between groups carry no meaning in the
    /// shown code.
    /// </summary>
    private const int PHASE_NONE						= 0;
    private const int PHASE_RECIEVE					= 1;
    private const int PHASE_LOADING					= 2;
    private const int PHASE_INIT_SCRIPT				= 3;
    private const int PHASE_FADE_IN					= 4;
    private const int PHASE_SYSTEM_INFO				= 5;
	private const int PHASE_START_IN_FIRST			= 6;
	private const int PHASE_START_IN_EVENT			= 7;
    private const int PHASE_START						= 8;
    private const int PHASE_EXEC						= 9;
    private const int PHASE_FADE_OUT					= 10;
    private const int PHASE_END						= 11;
	private const int PHASE_JOURNEY_START			= 15;			// ジャーニーマップ移動
	private const int PHASE_RAIDBOSS_BATTLE_START 	= 16;			// レイドボス戦開始
	private const int PHASE_MOVE_LIMIT				= 17;			// 制限移動
	private const int PHASE_BOSS_CHECK				= 18;			// ボス戦判定
	private const int PHASE_BOSS_ERROR_MESSAGE		= 19;
	private const int PHASE_BOSS_ICON				= 20;			// ボスアイコン
	
	private const int PHASE_FOCUS_IN_NEXT			= 22;			// カメラフォーカス：次アイコンへ
	private const int PHASE_FOCUS_OUT				= 23;			// カメラフォーカス：戻す
	private const int PHASE_FOCUS_MOVE_NEXT			= 24;			// カメラフォーカス：移動準備
	private const int PHASE_ARRIVAL_MESSAGE			= 25;			// 到着メッセージ
	
	private const int PHASE_WAIT_SUB_WINDOW			= 27;			// サブウィンドウ表示待ち

	private const int PHASE_CITY_MENU				= 30;			// 都市メニュー
	private const int PHASE_SCRIPT_CITYBG_WAIT		= 31;
	private const int PHASE_CITY_OUT				= 35;			// 都市脱出
	private const int PHASE_CITY_INFO				= 36;			// 都市情報

	private const int PHASE_DESTRUCT_IN				= 50;			// 地下帰還演出：突入
	private const int PHASE_DESTRUCT_MOVE			= 51;			// 地下帰還演出：移動
	private const int PHASE_DESTRUCT_OUT			= 52;			// 地下帰還演出：吹き出し

	private const int PHASE_AREA_MOVE				= 53;			// フィールド移動
	private const int PHASE_RASTER_OUT				= 54;
	private const int PHASE_RASTER_IN				= 55;
	private const int PHASE_SHIP_OUT				= 56;
	private const int PHASE_SHIP_IN_START			= 57;
	private const int PHASE_SHIP_IN_NEXT			= 58;

	private const int PHASE_BOSS_START				= 59;			// ジャーニーボスバトル：エフェクト
	private const int PHASE_BOSS_START_MOVE			= 60;			// ジャーニーボスバトル：移動
	
	private const int PHASE_DIVE_OUT				= 61;
	private const int PHASE_DIVE_IN					= 62;
	
	private const int PHASE_NEWROAD					= 63;			// 道移動開始
	
	private const int PHASE_GIMIKANIME				= 64;			// 仕掛け動作
	
	private const int PHASE_MOVE_ARROW				= 65;			// 移動矢印
	private const int PHASE_BRIEFING				= 66;			// ブリーフィング

	private const int PHASE_DUNGEON_RECOVERY_LOAD	= 67;
	private const int PHASE_DUNGEON_RECOVERY		= 68;			// ダンジョン出入口の復帰メニュー表示
	
	private const int PHASE_WING_MOVE_MENUIN		= 70;			// 移動結晶：館メニューイン
	private const int PHASE_WING_MOVE_SELECT		= 71;
	private const int PHASE_WING_MOVE_START			= 72;
	private const int PHASE_WING_MOVE_SCRIPT		= 73;
	private const int PHASE_WING_MOVE_END			= 74;
	private const int PHASE_DUNGEON_OUT				= 75;			// ダンジョンアウト
	private const int PHASE_GOTO_CAMP				= 76;			// 拠点へワープ

	private const int PHASE_DIRECT					= 80;
	private const int PHASE_DIRECT_IN_WAIT			= 81;
	private const int PHASE_EVENT_SCRIPT			= 90;
	private const int PHASE_EVENT_TUTORIAL_END		= 91;
	private const int PHASE_EQUEST_RESULT			= 120;

	private const int PHASE_EVENT_LIST				= 130;			// イベント告知の表示

	private const int PHASE_LOGIN_BONUS				= 140;			// ログインボーナス

	private const int PHASE_INFORMATION				= 150;			// 更新情報表示

	private const int PHASE_LOAD_WINDOW				= 180;			// （図鑑、アソシエNEWS、マイルーム、ボルツ転送、ガチャ）

	private const int PHASE_HINT					= 200;			// ヒント表示

	private const int PHASE_NEW_TITLE				= 220;			// 称号表示

	private const int PHASE_AREA_NAME_BEFORE		= 230;			// エリアタイトル表示前
	private const int PHASE_AREA_NAME_CAPTION		= 231;			// エリアタイトル表示

	private const int PHASE_TEAM_NOTICE				= 240;			// チームイベントいらっしゃいませファースト

	private const int PHASE_BOSS_INFO				= 309;			// レイドボスイベント情報画面
	private const int PHASE_EQUEST_INFO				= 310;			// イベントクエスト開始時の挙動選択

	private const int PHASE_ACHIEVEMENT				= 400;			// 運命の扉

	private const int PHASE_SHOP					= 500;			// アイテムショップ起動

	private const int PHASE_BACK_HOME				= 600;			// 戻る

	private const int PHASE_IMAGE_SETTING			= 5000;

	// Other names the phase code uses for the phases above.
	private const int PHASE_CITY					= PHASE_EXEC;				// 街：通常操作
	/// <summary>
	/// These aliases share values with phases above, so _step(PHASE_STOP) runs _stepFocusOut and
	/// _step(PHASE_CHANGE_WAIT) runs _stepFadeOut; changing one of the base values changes its
	/// alias too.
	/// </summary>
	private const int PHASE_STOP					= PHASE_FOCUS_OUT;			// 情報を閉じてフォーカスを戻す
	private const int PHASE_CHANGE_WAIT				= PHASE_FADE_OUT;			// プロセス切り替え待ち
	private const int PHASE_BOSS_BATTLE_SCRIPT		= PHASE_JOURNEY_START;		// ボスルートの道中開始
	private const int PHASE_BOSS_BATTLE_START		= PHASE_BOSS_ERROR_MESSAGE;	// ボス戦確認
	private const int PHASE_DESTRUCT_CARRIAGE_MOVE	= PHASE_DESTRUCT_MOVE;
	private const int PHASE_JUMP_OUT				= PHASE_DIVE_OUT;
	private const int PHASE_AREA_MOVE_AREA_PARAM	= PHASE_RASTER_OUT;

	// mapInMode: how the next map entry comes in (see _initialStart) and how _stepAreaMove leaves.
	public class OPEN_TYPE
	{
		/// <summary>
		/// The value 0 here matches the default of mapInMode, so a mapInMode that was never set
		/// reads as the normal entry.
		/// </summary>
		public const int normal = 0;
	}
	/// <summary>
	/// Nonzero mapInMode values, numbered 1 to 4, distinct from OPEN_TYPE.normal.
	/// </summary>
	private const int MAPMODE_START_AREA			= 1;	// ラスター移動
	private const int MAPMODE_WING					= 2;	// 船
	private const int MAPMODE_DUNGEON				= 3;	// 飛び降りる
	private const int MAPMODE_PARADE				= 4;	// パレード

	// _moveFieldStatus
	private const int MOVEFIELD_STATUS_NORMAL		= 0;
	/// <summary>
	/// Values for _moveFieldStatus; 0 is the normal state.
	/// </summary>
	private const int MOVEFIELD_STATUS_STAYOUT		= 1;	// ボスルート

	

    /// <summary>
    /// Button priorities run from -5 for icons up to 0 for system buttons, one step apart; they are
    /// public so button code outside this class can use them.
    /// </summary>
    public const int	BUTTON_PRIO_ICON		= -5;	// アイコン
    public const int	BUTTON_PRIO_QUEST		= -4;	// クエストボタン
	public const int	BUTTON_PRIO_DESTINATIOM		= -3;	// 行先ボタン
	public const int	BUTTON_PRIO_ARROW			= -2;
    public const int	BUTTON_PRIO_MENU			= -1;	// メニュー
    public const int	BUTTON_PRIO_SYSTEM		=  0;
	private const int	ICON_SIZE				= 32;
	/// <summary>
	/// Menu selection codes; they are not contiguous, so a new code must be checked against every
	/// value listed here.
	/// </summary>
	private const int	SELECT_CANCEL			= 0;
	private const int	SELECT_WINGMOVE			= 16;
	private const int	SELECT_DUNGEONOUT		= 17;
	private const int	SELECT_TOOL_SHOP		= 7;
	private const int	SELECT_CHURCH			= 9;
	private const int	SELECT_LOTTERY			= 11;
	private const int	SELECT_BAR				= 12;
	private const int	SELECT_INN				= 15;
	private const int	SELECT_OPTION_HINT		= 26;
	private const int	SELECT_END_SELECT		= 40;
	/// <summary>
	/// Entry style codes 0 to 3, public so callers outside this class can pass them.
	/// </summary>
	public const int	IN_NORMAL				= 0;
	public const int	IN_RASTER				= 1;
	public const int	IN_SHIP					= 2;
	public const int	IN_DIVE					= 3;
    private const float	MENU_POS_X				= 10f;
    private const float	MENU_POS_Y				= 5f;
    private const float	CITY_MENU_POS_X		= 64f;
    private const float	CITY_MENU_POS_Y		= 96f;
	private const int	CITY_SE_WAIT				= 45;
	private const int	CITY_MENU_ADJUST_NUM		= 6;
	private const int	CITY_MENU_ADJUST_SIZE		= 32;
	
	/// <summary>
	/// Resource slot ids 0 to 6; each value must stay unique so that slots do not collide.
	/// </summary>
	public const int	ID_RES_UI					= 0;
	public const int	ID_RES_MAP				= 1;
	public const int	ID_RES_CAMP_IMAGE			= 2;
	public const int	ID_RES_SHIP				= 3;
	public const int	ID_RES_MENU_BUTTON		= 4;
	public const int	ID_RES_ETCMASK			= 5;
	public const int	ID_RES_3DMAP				= 6;


	
	//フィールド移動SE
	private const int MOVE_FIELD_STATUS_MOVE	= 0;
	/// <summary>
	/// MOVE_FIELD_STATUS_MOVE and MOVE_FIELD_STATUS_BOSS reuse the values 0 and 1, like the
	/// MOVEFIELD_STATUS pair above.
	/// </summary>
	private const int MOVE_FIELD_STATUS_BOSS	= 1;
	
	
	/// <summary>
	/// Seven end-call codes (0 to 6) and five wing-move effect codes (0 to 4); being protected,
	/// they can be used by subclasses as well as by the other parts of this partial class.
	/// </summary>
	protected const int SCRIPTEND_CALL_EXEC			= 0;
	protected const int SCRIPTEND_CALL_TOWN_IN		= 1;
	protected const int SCRIPTEND_CALL_WING_MOVE		= 2;
	protected const int SCRIPTEND_CALL_PROCESS_CHANGE	= 3;
	protected const int SCRIPTEND_CALL_BOSS_BATTLE	= 4;
	protected const int SCRIPTEND_CALL_STARTPHASE	= 5;
	protected const int SCRIPTEND_CALL_PATCHER		= 6;
	protected const int SCRIPT_WINGMOVE_EFFECT_NORMAL= 0;
	protected const int SCRIPT_WINGMOVE_EFFECT_MOVE	= 1;
	protected const int SCRIPT_WINGMOVE_EFFECT_NONE	= 2;
	protected const int SCRIPT_WINGMOVE_EFFECT_GOTO	= 3;
	protected const int SCRIPT_WINGMOVE_EFFECT_RASTER = 4;
	
	/// <summary>
	/// _phase is only changed through _step, which also copies the old value into _prevPhase unless
	/// told not to.
	/// </summary>
	private int				_phase			= PHASE_NONE;
	private int				_prevPhase		= PHASE_NONE;
	private float			_landWait		= 0;
    private AreaMapField	_field			= null;
	private PriorityAreaMap	_priority		= null;

    private ArrayList		_aIcon			= null;
    private Sprite			_mapSpr			= null;
	private MovieClip		_areaMenuUIMc	= null;
	private MovieClip		_destructInMc	= null;
	private AreaProfile		_areaProfile	= null;
	private MovieClip		_areaMapUIMc	= null;
	private MovieClip		_areaMapBtnMc	= null;
	private ButtonWithPriority	_rulerBtn		= null;
	private FestivalButton	_eventBtn		= null;
	private MovieClip		_carriageIconMc	= null;
	private CarriageIcon	_carriageIcon	= null;
	private ArrayList		_aMonsterIcon	= null;
	private ArrayList		_aEtcIcon		= null;
	private Raster			_raster			= null;
    private bool			_bSystemMenuEnable;
    private bool			_bSystemMenuVisible;
	private AreaCharWnd		_charWnd		= null;
    private AreaIconBase	_selectIcon		= null;
    private bool			_bDefaultBGM;
	private MovieClip		_wingMoveMc		= null;
	private PlaceSpec		_wingMove		= null;
	private bool			_bWingMove;
	private int				_nextProcess	= 0;
	private bool			_bArribalMessage;
	private int				_playSeId		= 0;
	private bool			_bExitFadeOutBGM = true;
	/// <summary>
	/// Passed to each icon's verifyProfile when a refreshed profile is checked, so every icon works
	/// against the same list.
	/// </summary>
	private ArrayList		_aRegistFileName = new ArrayList();
	/// <summary>
	/// Set again to true by the constructor.
	/// </summary>
	private bool			_bStartOnce		= true;
	private ArrayList		_aBossIcon		= null;
	private EffectInStayOut	_bossInStayOutEffect;

	//イベントアイテム関連のミニゲームから帰ってくるときの特殊挙動フラグ
	static public int   mapInMode  = 0;
	static public bool  bDisableAreaMapInEvent  = false;				// エリアマップ入場時のイベントトリガーを選択肢とかで飛ばす（指定したマップ→街に行ったときクエストの呼ばれる可能性→NGにする為）
	
	/// <summary>
	/// These static fields outlive any one AreaMap and are not reset by the constructor, so a value
	/// set before the map opens is still seen by the new instance.
	/// </summary>
	static public bool bReturnScroll  = false;
	static public Vector3 returnPoint = new Vector3();
	
	
	private AreaMoveProfile	_shipAreaMoveProfile		= null;
	
	//	ダンジョン復帰メニュー
	private AreaRecoveryPointMenu2	_dungeonRecoveryMenu2	= null;
	/// <summary>
	/// Set again to true in the constructor.
	/// </summary>
	private	bool				_bDungeonRecovery		= true;
	private string			_areaNamePath;
	private WindowYesNoWindow		_backhomeWindow		= null;
	protected NewsEnableController		_newsEnableController = null;
	private AndroidBackKey	_backkey				= null;
	private int _raster_count = 0;
	private bool _bRasterAccel = false;
	private bool _bRasterFadeOut = false;
	private MovieClip _shipMc;
	private MovieClip _shipPosMc;
	private bool _bInCarriage;
	private bool _bReadyShipOut;
	private Vector3 _shipMovePointPrev;
	private Vector3 _shipMovePointNext;
	private int _shipAnimeCount;
	private MovieClip _bossEffect;
	private int _bossMoveCampId;

	/// <summary>
	/// _aMoveHelpEventId is replaced with a new empty list each time _setAreaProfile runs, so
	/// move-help ids do not carry over from one profile to the next.
	/// </summary>
	private List<uint>					_aInitEventId		= null;	// 持続イベントIDリスト(init)
	private List<uint>					_aControlEventId	= null;	// 持続イベントIDリスト(control)
	private List<uint>					_aMoveHelpEventId	= null;	// 持続イベントIDリスト(移動補助)
	private Vector3 _prevIconPos;
	private bool _bCarrageMoveIn = false;

	private ArrayList _aEquestHuntInfo = new ArrayList();
	private ArrayList _aEquestMoveInfo = new ArrayList();
	private int _count;
	private int _fadeFrame;
	
	private WindowMenu _waitSubWindow = null;	// 待ち対象のウィンドウ
	private int _waitSubWindowNext = 0;			// サブウィンドウ終了後のPHASE
	private int _nextPhase = PHASE_NONE;
	private AreaMapCityMenu	_cityMenu	= null;
	private bool	_bSystemMenuEventEnable;
	private	int		_moveFieldSe	= 84;
	private ArrayList _aMoveFieldSe = new ArrayList();
	private	int		_moveFieldStatus;
	private ParadeBriefing	_briefing	= null;
	private AreaWingMoveMenu	_areaWingMoveMenu	= null;
	private AreaEventBase _direct					= null;			// イベントでのエリアマップ操作クラス

	protected int _scriptEndCall;
	protected int _eventRetPhase;
	protected bool _bMoveHelp;
	private PatcherMain _patcherMain = null;
	private MovieClip _cinemaMc;

	private bool	_bOpenDungeon;
	private PlaceSpec	_openDungeonSpec;
	private int		_scriptWingMove;
	private int		_scriptWingMoveEffect;
	
	private ItemMenuPrice	_itemMenuPrice			= null;		// アイテムショップ購入額メニュー
	private LoginBonus		_loginBonus				= null;		// ログインボーナス
	private InformationWindow _information				= null;		// アップデート情報ウィンドウ

	private QuestFinishTask	_questFinishTask		= null;		// クエスト達成演出
	private ArrayList		_aEQuestFinish			= new ArrayList();
	private ParadeEventListView _paradeEventList	= null;		// 告知・告示
	private ArrayList		_aAdjacentCheck			= null;
	private AreaNameCaption	_areaNameCaption;
	private TeamNoticeWindow	_teamNotice;
    #endregion

    /// <summary>
    /// Setup order matters: news is turned off here and only turned back on in release(), and the
    /// shop listeners added here are removed in release() with the same delegates. The grand menu
    /// is shown but disabled, so it is on screen yet takes no input until later code enables it.
    /// </summary>
    public AreaMap()
	{
		_newsEnableController = new NewsEnableController();
		_newsEnableController.enableNews( false );
		
		// _phase starts at PHASE_NONE, so this call really does change phase and runs _stepRecieve
		// at once. The area map request is therefore sent while the object is still being built,
		// and _prevPhase becomes PHASE_NONE.
		_step(PHASE_RECIEVE);
		// The screen is faded to black before loading, so nothing half-built shows while the map
		// data is requested and loaded.
		ProcessMain.getInstance().fadeOut( 0, Fade.FadeType.Black );
		_bExitFadeOutBGM = true;
		_bStartOnce = true;

		_bDungeonRecovery = true;

		_aBossIcon = new ArrayList();
		_aEtcIcon = new ArrayList();
		_aEQuestFinish = new ArrayList();

		// release() removes these with the same method groups; both sides must name the same
		// handlers, or a released map would stay subscribed.
		ProcessMain.getInstance().addEventListener( "APPEVENT_SHOP_OPEN", _cbShopOpen );
		ProcessMain.getInstance().addEventListener( "APPEVENT_SHOP_CLOSE", _cbShopClose );
		// Queued for loading alongside the map's own setup.
		ResourceManager.getInstance().loadArray( new ArrayList(){ "Monster/Hitokuibako.swf" } );

		// グランドメニュー画面表示
		ProcessMain.getInstance().m_grandmenu.visible( true );
        ProcessMain.getInstance().m_grandmenu.enable( false );
        // The festival callback is set to null again first thing in release(), so the grand menu
        // stops calling into this map once it is torn down.
        ProcessMain.getInstance().m_grandmenu.setFestivalCallback( _cbFestivalDecide );
	}

	/// <summary>
	/// The waits are written as frame counts at 15 fps and converted by ASutil.Calc15FrameRateTo;
	/// for example JOURNEY_MOVE_WAIT comes from 8 frames at 15 fps. Being static readonly, each
	/// value is computed once for the type, not per map.
	/// </summary>
	private static readonly int JOURNEY_MOVE_WAIT		= ASutil.Calc15FrameRateTo(8);
	private static readonly int BOSS_BATTLE_MOVE_WAIT	= ASutil.Calc15FrameRateTo(70);
	private static readonly int SHIP_ANIME_FRAME		= ASutil.Calc15FrameRateTo(20);

	public string m_areaNamePath {
		// Read-only view of _areaNamePath.
		get { return _areaNamePath; }
	}
    //
    public override int m_processId {
    	// Reports PROCESS_ID_AREA_MAP as this process's id.
    	get { return PROCESS_ID_AREA_MAP; }
    }

	/// <summary>
	/// Back-key handler: it moves to PHASE_BACK_HOME only when system switch 5 is off and the map
	/// is in PHASE_EXEC, and returns true only in that case. In any other phase, or with the switch
	/// on, it returns false and leaves the phase unchanged.
	/// </summary>
	private bool _cbBackKey()
	{
		if(	ProfileSystem.getInstance().isSystemSwitch(5) == false &&
				_phase == PHASE_EXEC )
		{
			_step( PHASE_BACK_HOME );
			return true;
		}
		return false;
	}

    /// <summary>
    /// Teardown for everything the map owns. Each object is released only when non-null and its
    /// field is then set to null. The global hooks from the constructor are removed as well.
    /// base.release() runs last, so the base class is torn down only after everything above it.
    /// </summary>
    public override void release()
	{
		
		// Cleared first so the grand menu cannot call _cbFestivalDecide while the rest of the map
		// is being taken apart.
		ProcessMain.getInstance().m_grandmenu.setFestivalCallback( null );

		if(_backkey != null)
		{
			_backkey.release();
		}
		_backkey = null;

		if(_backhomeWindow != null)
		{
			_backhomeWindow.release();
			_backhomeWindow = null;
		}
		
		// キャラ情報の取得を止める
		if ( _charWnd != null )
		{
			_charWnd.release();
			_charWnd = null;
		}

		// 都市メニューを止める
		if( _cityMenu != null )
		{
			_cityMenu.release();
			_cityMenu = null;
		}
		// These helpers free the icon, system menu, carriage, monster, parade list and login bonus
		// objects held by other parts of this class.
		_releaseIcon();
		_releaseSystemMenu();
		_releaseCarriage();
		_releaseMonster();
		_releaseEventParadeList();
		_releaseLoginBonus();
		
		// Boss objects are removed through _deleteBoss and not one field at a time.
		_deleteBoss();

		// アイテム購入時の支払額メニュー
		if(_itemMenuPrice != null)
		{
			_itemMenuPrice.release();
		}
		_itemMenuPrice	= null;

		// クエスト達成時演出
		if(_questFinishTask != null)
		{
			_questFinishTask.release();
		}
		_questFinishTask	= null;

		if(_direct != null)
			_direct.Release();
		_direct = null;

		if(_briefing != null)
			_briefing.release ();
		_briefing = null;
		
		if ( _field != null )
			_field.release ();
		_field		= null;

		if( _areaProfile != null)
			_areaProfile.release();
		_areaProfile = null;


		// Same event names and handlers as in the constructor, so the subscriptions made there are
		// removed here.
		ProcessMain.getInstance().removeEventListener( "APPEVENT_SHOP_OPEN", _cbShopOpen );
		ProcessMain.getInstance().removeEventListener( "APPEVENT_SHOP_CLOSE", _cbShopClose );
		
		// News is turned back on only here. Setting the controller to null afterwards means a
		// second release() call will not enable it again.
		if(_newsEnableController != null)
		{
			_newsEnableController.enableNews( true );
			_newsEnableController = null;
		}
		
		// The patcher is never created in the constructor, so it is released only if another phase
		// made one.
		if( _patcherMain != null )
		{
			_patcherMain.release ();
		}
		_patcherMain = null;
		
        base.release();
    }

    /// <summary>
    /// Switches to a new phase and runs that phase's entry method once. Example: from PHASE_EXEC,
    /// _step(PHASE_FADE_OUT) calls _endExec, sets _prevPhase to PHASE_EXEC and _phase to
    /// PHASE_FADE_OUT, then runs _stepFadeOut. Calling _step(PHASE_EXEC) while already in
    /// PHASE_EXEC does nothing.
    /// </summary>
    private void _step(int phase, bool bPrevSet = true)
    {
        // Asking for the current phase is a no-op, so entry methods never run twice for one stay
        // in a phase.
        if (_phase != phase) {
            // PHASE_EXEC is the only phase with an exit hook; leaving it for any other phase
            // always runs _endExec first.
            switch (_phase) {
            case PHASE_EXEC:
                _endExec();
                break;
            }
            // With bPrevSet false, _prevPhase keeps the phase from before, so a short detour does
            // not overwrite the phase to return to.
            if (bPrevSet)
			{
                _prevPhase = _phase;
			}
            // _phase is updated before the entry method runs, so that method sees the new phase
            // and may call _step again to chain straight on to another phase.
            _phase = phase;
            // A phase value with no case here, such as PHASE_BOSS_ICON, only changes _phase and
            // runs no entry method.
            switch (phase) {
            case PHASE_RECIEVE:
                _stepRecieve();
                break;
            case PHASE_LOADING:
                _stepLoading();
                break;
            case PHASE_INIT_SCRIPT:
                _stepInitScript();
                break;
            case PHASE_FADE_IN:
                _stepFadeIn();
                break;
            case PHASE_SYSTEM_INFO:
                _stepSystemInfo();
                break;
			case PHASE_START_IN_FIRST:
				_stepStartInFirst();
				break;
			case PHASE_START_IN_EVENT:
				_stepStartInEvent();
				break;
            case PHASE_START:
                _stepStart();
                break;
            case PHASE_EXEC:
                _stepExec();
                break;
            case PHASE_FADE_OUT:
                _stepFadeOut();
                break;
            case PHASE_WAIT_SUB_WINDOW:
                _stepWaitSubWindow();
                break;
			case PHASE_JOURNEY_START:
				_stepJourneyStart();
				break;
			case PHASE_MOVE_LIMIT:
				_stepMoveLimit();
				break;
			case PHASE_BOSS_CHECK:
				_stepBossBattleCheck();
				break;
			case PHASE_BOSS_ERROR_MESSAGE:
				_stepBossBattleErrorMessage();
				break;
			case PHASE_FOCUS_IN_NEXT:
				_stepFocusInNext();
				break;
			case PHASE_FOCUS_OUT:
				_stepFocusOut();
				break;
			case PHASE_FOCUS_MOVE_NEXT:
				_stepFocusMoveNext();
				break;
			case PHASE_ARRIVAL_MESSAGE:
				_stepArrivalMessage();
				break;
			case PHASE_CITY_MENU:
				_stepCityMenu();
				break;
			case PHASE_SCRIPT_CITYBG_WAIT:
				_stepScriptCityBGWait();
				break;
			case PHASE_CITY_OUT:
				_stepCityOut();
				break;
			case PHASE_CITY_INFO:
				_stepCityInfo();
				break;
			case PHASE_BOSS_INFO:
				_stepBossInfo();
				break;
			case PHASE_EQUEST_INFO:
				_stepEquestInfo();
				break;
			case PHASE_AREA_MOVE:
				_stepAreaMove();
				break;
			case PHASE_DESTRUCT_IN:
				_stepDestructIn();
				break;
			case PHASE_DESTRUCT_MOVE:
				_stepDestructMove();
				break;
			case PHASE_DESTRUCT_OUT:
				_stepDestructOut();
				break;
			case PHASE_NEWROAD:
				_stepNewRoad();
				break;
			case PHASE_GIMIKANIME:
				_stepGimikAnime();
				break;
			case PHASE_MOVE_ARROW:
				_stepMoveArrow();
				break;
			case PHASE_BRIEFING:
				_stepBriefing();
				break;
			case PHASE_DUNGEON_RECOVERY_LOAD:
				_stepDungeonRecoveryLoad();
				break;
			case PHASE_DUNGEON_RECOVERY:
				_stepDungeonRecovery();
				break;
			case PHASE_WING_MOVE_MENUIN:
				_stepWingMoveMenuIn();
				break;
			case PHASE_WING_MOVE_SELECT:
				_stepWingMoveSelect();
				break;
			case PHASE_WING_MOVE_START:
				_stepWingMoveStart();
				break;
			case PHASE_WING_MOVE_SCRIPT:
				_stepWingMoveScript();
				break;
			case PHASE_WING_MOVE_END:
				_stepWingMoveEnd();
				break;
			case PHASE_DUNGEON_OUT:
				_stepDungeonOut();
				break;
			case PHASE_GOTO_CAMP:
				_stepGotoCamp();
				break;
			case PHASE_DIRECT:
				_stepDirect();
				break;
			case PHASE_DIRECT_IN_WAIT:
				_stepDirectInWait();
				break;
			case PHASE_EVENT_SCRIPT:
				_stepEventScript();
				break;
			case PHASE_EVENT_TUTORIAL_END:
				_stepEventTutorialEnd();
				break;
			case PHASE_EQUEST_RESULT:
				_stepEQuestResult();
				break;
			case PHASE_NEW_TITLE:
				_stepNewTitle();
				break;
			case PHASE_EVENT_LIST:
				_stepEventList();
				break;
			case PHASE_LOGIN_BONUS:
				_stepLoginBonus();
				break;
			case PHASE_INFORMATION:
				_stepInformation();
				break;
			case PHASE_LOAD_WINDOW:
				_stepLoadWindow();
				break;
			case PHASE_HINT:
				_stepHint();
				break;
			case PHASE_RASTER_IN:
				_stepRasterIn();
				break;
			case PHASE_RASTER_OUT:
				_stepRasterOut();
				break;
			case PHASE_SHIP_OUT:
				_stepShipOut();
				break;
			case PHASE_SHIP_IN_START:
				_stepShipInStart();
				break;
			case PHASE_SHIP_IN_NEXT:
				_stepShipInNext();
				break;
			case PHASE_BOSS_START:
				_stepBossStart();
				break;
			case PHASE_BOSS_START_MOVE:
				_stepBossStartMove();
				break;
			case PHASE_DIVE_IN:
				_stepDiveIn();
				break;
			case PHASE_DIVE_OUT:
				_stepDiveOut ();
				break;
			case PHASE_AREA_NAME_CAPTION:
				_stepAreaNameCaption();
				break;
			case PHASE_AREA_NAME_BEFORE:
				_stepAreaNameBefore();
				break;
			case PHASE_TEAM_NOTICE:
				_stepTeamNotice();
				break;
			case PHASE_ACHIEVEMENT:
				_stepAchievement();
				break;
			case PHASE_SHOP:
				_stepShop();
				break;
			case PHASE_BACK_HOME:
				_stepBackHome();
				break;
			case PHASE_IMAGE_SETTING:
				_stepImageSetting();
				break;
            case PHASE_END:
                _stepEnd();
                break;
            }
        }
    }
    /// <summary>
    /// Called once per frame. It runs the current phase's control method, then the shared updates
    /// below. It returns false only in PHASE_END and true in every other phase.
    /// </summary>
    public override bool control()
	{
        switch (_phase) {
        case PHASE_RECIEVE:
            _controlRecieve();
            break;
        case PHASE_LOADING:
            _controlLoading();
            break;
        case PHASE_INIT_SCRIPT:
            _controlInitScript();
            break;
        case PHASE_FADE_IN:
            _controlFadeIn();
            break;
        case PHASE_EXEC:
            _controlExec();
            break;
        case PHASE_FADE_OUT:
            _controlFadeOut();
            break;
        case PHASE_WAIT_SUB_WINDOW:
			_controlWaitSubWindow();
            break;
		case PHASE_JOURNEY_START:
			_controlJourneyStart();
			break;			
		case PHASE_MOVE_LIMIT:
			_controlMoveLimit();
			break;
		case PHASE_BOSS_ERROR_MESSAGE:
			_controlBossBattleErrorMessage();
			break;
		case PHASE_FOCUS_IN_NEXT:
			_controlFocusInNext();
			break;
		case PHASE_FOCUS_OUT:
			_controlFocusOut();
			break;
		case PHASE_FOCUS_MOVE_NEXT:
			_controlFocusMoveNext();
			break;
		case PHASE_ARRIVAL_MESSAGE:
			_controlArrivalMessage();
			break;
		case PHASE_CITY_MENU:
			_controlCityMenu();
			break;
		case PHASE_SCRIPT_CITYBG_WAIT:
			_controlScriptCityBGWait();
			break;
		case PHASE_CITY_OUT:
			_controlCityOut();
			break;
		case PHASE_CITY_INFO:
			_controlCityInfo();
			break;
		case PHASE_BOSS_INFO:
			_controlBossInfo();
			break;
		case PHASE_EQUEST_INFO:
			_controlEquestInfo();
			break;
		case PHASE_DESTRUCT_IN:
			_controlDestructIn();
			break;
		case PHASE_DESTRUCT_MOVE:
			_controlDestructMove();
			break;
		case PHASE_DESTRUCT_OUT:
			_controlDestructOut();
			break;
		case PHASE_NEWROAD:
			_controlNewRoad();
			break;
		case PHASE_GIMIKANIME:
			_controlGimikAnime();
			break;
		case PHASE_MOVE_ARROW:
			_controlMoveArrow();
			break;
		case PHASE_BRIEFING:
			_controlBriefing();
			break;
		case PHASE_DUNGEON_RECOVERY_LOAD:
			_controlDungeonRecoveryLoad();
			break;
		case PHASE_DUNGEON_RECOVERY:
			_controlDungeonRecovery();
			break;
		case PHASE_WING_MOVE_MENUIN:
			_controlWingMoveMenuIn();
			break;
		case PHASE_WING_MOVE_SELECT:
			_controlWingMoveSelect();
			break;
		case PHASE_WING_MOVE_START:
			_controlWingMoveStart();
			break;
		case PHASE_WING_MOVE_SCRIPT:
			_controlWingMoveScript();
			break;
		case PHASE_WING_MOVE_END:
			_controlWingMoveEnd();
			break;
		case PHASE_DUNGEON_OUT:
			_controlDungeonOut();
			break;
		case PHASE_GOTO_CAMP:
			_controlGotoCamp();
			break;
		// Both direct phases share one per-frame handler; they differ only in their entry methods.
		case PHASE_DIRECT:
		case PHASE_DIRECT_IN_WAIT:
			_controlDirect();
			break;
		case PHASE_EVENT_SCRIPT:
			_controlEventScript();
			break;
		case PHASE_EVENT_TUTORIAL_END:
			_controlEventTutorialEnd();
			break;
		case PHASE_EQUEST_RESULT:
			_controlEQuestResult();
			break;
		case PHASE_NEW_TITLE:
			_controlNewTitle();
			break;
		case PHASE_EVENT_LIST:
			_controlEventList();
			break;
		case PHASE_LOGIN_BONUS:
			_controlLoginBonus();
			break;
		case PHASE_INFORMATION:
			_controlInformation();
			break;
		case PHASE_LOAD_WINDOW:
			_controlLoadWindow();
			break;
		case PHASE_HINT:
			_controlHint();
			break;
		case PHASE_RASTER_IN:
			_controlRasterIn();
			break;
		case PHASE_RASTER_OUT:
			_controlRasterOut();
			break;
		case PHASE_SHIP_OUT:
			_controlShipOut();
			break;
		case PHASE_SHIP_IN_START:
			_controlShipInStart();
			break;
		case PHASE_SHIP_IN_NEXT:
			_controlShipInNext();
			break;
		case PHASE_BOSS_START:
			_controlBossStart();
			break;
		case PHASE_BOSS_START_MOVE:
			_controlBossStartMove();
			break;
		case PHASE_DIVE_IN:
			_controlDiveIn();
			break;
		case PHASE_DIVE_OUT:
			_controlDiveOut();
			break;
		case PHASE_AREA_NAME_BEFORE:
			_controlAreaNameBefore();
			break;
		case PHASE_AREA_NAME_CAPTION:
			_controlAreaNameCaption();
			break;
		case PHASE_TEAM_NOTICE:
			_controlTeamNotice();
			break;
		case PHASE_ACHIEVEMENT:
			_controlAchievement();
			break;
		case PHASE_SHOP:
			_controlShop();
			break;
		case PHASE_BACK_HOME:
			_controlBackHome();
			break;
		case PHASE_IMAGE_SETTING:
			_controlImageSetting();
			break;
		case PHASE_END:
			// Returns before the shared updates, so nothing below runs once the map has ended.
			return false;
		}
		
		// Runs every frame in every phase except PHASE_END. That includes phases with no case
		// above, such as PHASE_SYSTEM_INFO, PHASE_START and PHASE_BOSS_CHECK, where these updates
		// are all that happens.
		if(_eventBtn != null)
		{
			_eventBtn.control();
		}

		if ( _field != null )
			_field.control ();
		
		// キャラ情報
		if ( _charWnd != null )
			_charWnd.control ();
		
		if(_backhomeWindow != null)
		{
			_backhomeWindow.control();
		}
		
		// Called whatever the phase is; any null check is left to _controlMonster itself.
		_controlMonster();
		
		if(_raster != null)
		{
			_raster.control();
		}

        return true;
    }

	private void	_stepRecieve()
	{
		// Sends the area map request. Nothing else moves the map on from this phase;
		// _cbRecieveAreaMap takes it to PHASE_LOADING when the reply arrives.
		NetMediator.getInstance().request( new NetTaskAreaMap( _cbRecieveAreaMap ) );
	}
	
	/// <summary>
	/// Left empty on purpose: the map just waits in PHASE_RECIEVE until the network callback calls
	/// _step.
	/// </summary>
	private void	_controlRecieve()
	{
	}
	
	/// <summary>
	/// Builds a fresh AreaProfile from the reply and passes bVerify as false, because no icons
	/// exist yet to check against it. Only then does it step to PHASE_LOADING, so loading always
	/// sees a filled profile.
	/// </summary>
	private void 	_cbRecieveAreaMap( NetResult res )
	{
		_areaProfile = new AreaProfile();
		
		_setAreaProfile(res.data, false);
		_step (PHASE_LOADING);
	}
	
	/// <summary>
	/// Stores server map data into _areaProfile, which must already exist. When bVerify is true it
	/// also checks the existing icons against the new data. Either way it resets the user's
	/// destination list and the move-help state.
	/// </summary>
	private void	_setAreaProfile(Hashtable data, bool bVerify ){
		// マップデータを保存しておく
		_areaProfile.setProfile( data );
		
		// プロフィールの中でnullだった部位情報を補正する
		if (bVerify) {
			// The verify pass walks _aIcon, _aBossIcon and _aEtcIcon, so it needs all three lists
			// to be built. _aIcon starts out null, which is why the first call, from
			// _cbRecieveAreaMap, passes false.
			foreach (AreaIconBase icon in _aIcon) {
				icon.verifyProfile(_areaProfile, _aRegistFileName);
			}

			// Each boss icon is re-pointed at the icon found by the user's base id with type 0, so
			// a base change in the new profile moves the boss icons with it.
			AreaIconBase baseIcon = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0);
			foreach (AreaIconBoss icon in _aBossIcon) {
				icon.changeBase(baseIcon);
			}

			foreach (AreaIconBase icon in _aEtcIcon) {
				// Icons of type 5 are skipped; every other extra icon is cast to AreaIconExtra and
				// checked with verify().
				if (icon.m_iconType != 5) {
						AreaIconExtra extra = icon as AreaIconExtra;
						extra.verify();
				}
			}
		}
		// The destination list is replaced with an empty one on every profile update, so old
		// destinations never carry over.
		ProfileSystem.m_profileUser.m_aDestination = new ArrayList();

		_aMoveHelpEventId = new List<uint>();
		// The temporary ignore list in EventScriptManager is cleared together with the move-help
		// ids, so both start empty for the new profile.
		EventScriptManager.getInstance().clearIgnoreTemp();
	}
}
