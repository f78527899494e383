/*
 * Acts as the singleton root of the game's screen flow: initialize builds the layered display
 * tree, starts the subsystem singletons, creates the first process and hooks _onEnterFrame to the
 * stage. Each frame ticks those subsystems, then swaps the current process once its proc() returns
 * false, resources are idle and the registered NextProcessEventListener objects agree;
 * _createProcess tears the old process down and builds the new one from its id. The class also
 * owns the fade and wipe overlays, the status bar, error and retry dialogs, and a short history
 * used to pick a return process. Nested helpers wrap the grand menu, the team bulletin board and a
 * queue of team invites that can arrive through launch URLs. gotoTitle only raises a flag, and the
 * frame handler later turns it into a jump to the login-waiting process.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;
using pumpkin.swf;
using pumpkin.text;



public class ProcessMain : EventDispatcherSpr
{
	// プロセスID（ProcessBase.PROCESS_ID と同じもの）
	public class PROCESS_ID : ProcessBase.PROCESS_ID {}
	// AreaMap からの遷移先プロセス
	public const int UI_TITLE			= ProcessBase.PROCESS_ID_LOGIN_WAITING;
	/// <summary>
	/// UI_WORLDMAP, UI_WORLDMAP_TOWN and UI_DUNGEON all resolve to the same process id, so code
	/// comparing against these aliases cannot tell them apart.
	/// </summary>
	public const int UI_WORLDMAP		= ProcessBase.PROCESS_ID_AREA_MAP;
	public const int UI_WORLDMAP_TOWN	= ProcessBase.PROCESS_ID_AREA_MAP;
	public const int UI_DUNGEON			= ProcessBase.PROCESS_ID_AREA_MAP;
	public const int UI_VILLAGEMENU		= ProcessBase.PROCESS_ID_FARM;					// ブリーフィング：お別れ
	public const int UI_GACHA			= ProcessBase.PROCESS_ID_MONSTER_SYNTHESIZE;	// ブリーフィング：モンスター合成
	public const int UI_METAL			= ProcessBase.PROCESS_ID_EQUIP_SYNTHESIZE;		// ブリーフィング：武具合成
	public const int UI_STATUS			= ProcessBase.PROCESS_ID_FORMATION_BRIEFING;	// ブリーフィング：隊列
	// 表示レイヤ（getPriority、PriorityMain.PRIO_*）
	public const int WND_NUM_MONS_COUPLE = PriorityMain.PRIO_MAIN;
	public static class PRIORITY_TYPE {
		public const int CAPTION = PriorityMain.PRIO_MAIN;
	}
	public enum PRIORITY {
		ERROR = PriorityMain.PRIO_ERROR,
	}
	public enum eForeground {
		POPUP = PriorityMain.PRIO_NEWS,
	}

    // 親
    private MovieClip			_rootMc;
	/// <summary>
	/// Layered container placed under this sprite; processes, overlays, dialogs and managers are
	/// all parented to its layers through getPriority, so it must exist before anything is handed a
	/// layer.
	/// </summary>
	private PriorityMain		_priority;
    private ProcessBase         _currentProcess;
    /// <summary>
    /// Id consumed by _createProcess; it is set just before each call, and m_grandmenu also reports
    /// it while no process object exists.
    /// </summary>
    private int                 _nextProcessId;
    private StatusBar           _statusBar;			// ステータスバー
    private Fade                _fade;
    private WipeInOut           _wipe;
    /// <summary>
    /// Counts frames since initialize; it is incremented once per ENTER_FRAME and read through
    /// m_frame.
    /// </summary>
    private uint        _frame;
    /// <summary>
    /// Turned off when a wipe-out starts and back on when a wipe-in finishes or when returning to
    /// the title.
    /// </summary>
    private NewsEnableController _newsEnableController = new NewsEnableController();
	
	/// <summary>
	/// Once set by a load or network error dialog it suppresses every later one of either kind, and
	/// only gotoTitle clears it.
	/// </summary>
	private bool				_bDispError;	// エラーダイアログ表示ﾌﾗｸﾞ
	/// <summary>
	/// Keeps a second retry dialog from stacking; the dialog's closed callback clears it.
	/// </summary>
	private bool				_bDispRetry;	// リトライダイアログ表示ﾌﾗｸﾞ
	
	/// <summary>
	/// Depth of the ButtonManager push stack when the current process was created; teardown pops
	/// back down to this depth.
	/// </summary>
	private int _bDefaultPush;
	
	/// <summary>
	/// Set by gotoTitle; while true the normal process transition in _onEnterFrame is blocked and
	/// the title jump is pending.
	/// </summary>
	private bool				_bGotoTitle;

    /// <summary>
    /// At most this many recent process ids are kept in _returnProcessId.
    /// </summary>
    private const int _CONST_RETURNPROCESSMAX = 2;
    private int _currentProcessId;
    /// <summary>
    /// Last AREAMAP or HOMEMENU process entered; used as the fallback return target.
    /// </summary>
    private int _returnBaseProcessId = ProcessDefine.PROCESS_ID_AREAMAP;
    /// <summary>
    /// Rolling history of the last two process ids entered, oldest first, filled by the
    /// m_currentProcessId setter.
    /// </summary>
    private List<int> _returnProcessId = new List<int>();

    private MovieClip	_topBlackBar;
	private MovieClip	_bottomBlackBar;
	
	/// <summary>
	/// Marks that _decideGrandmenuDelegate has already started a wipe-out, so repeated calls while
	/// the wipe runs do not restart it.
	/// </summary>
	private bool		_bNextProcessFadeout = false;
	
	/// <summary>
	/// Gem purchase overlay opened from the grand menu's shop entry; it releases and nulls itself
	/// on close.
	/// </summary>
	private GemPurchaseRequestGrandMenu _gemRequest;
	
	private ProcessMain()
	{
		
	}
	
	private static ProcessMain _inscance = null;
	/// <summary>
	/// Lazily creates the single instance on first call; the constructor is private, so this is the
	/// only way to obtain one.
	/// </summary>
	public static ProcessMain getInstance()
	{
		if(_inscance == null)
			_inscance = new ProcessMain();
		
		return _inscance;
	}
    public uint m_frame {		// フレーム
        get{return this._frame;}
    }

	// 初期化
    public void initialize(MovieClip rootMc)
	{
		// The root clip gets this sprite as a child, and everything else is attached beneath it.
		this._rootMc = rootMc;
        this._frame = 0;
		this._rootMc.addChild(this);
		
		this._priority = new PriorityMain();
		base.addChild(this._priority);

        // Subsystem singletons are started before any process exists; later steps hand some of
        // them layers of _priority, so those calls must follow its creation.
        SavedSetting.getInstance().initialize();
		ResourceManager.getInstance().initialize();
		LoadingDisp.getInstance().initialize();
		MessageManager.getInstance().initialize();
		AsSoundManager.getInstance().initialize();
        NetManager.getInstance().initialize();			// ネット
		NetMediator.getInstance().initialize();		    // ネットドメイン
		LoadingTipsManager.getInstance().initialize();
		SkillManager.getInstance().initialize();
		ProfileMonsterSpeciesManager.getInstance().initialize();
        PerformanceConfig.getInstance().initialize(this.stage);
		EquestManager.getInstance().initialize();
		NewsManager.getInstance().initalize();
		
		ProfileSystem.getInstance().reset();

		EventScriptManager.getInstance().setParent(this._priority.getPriorityMc(PriorityDefine.ENV_INPUT_IMAGE_BACK), this._priority.getPriorityMc(PriorityDefine.ENV_INPUT_IMAGE));
		InputManager.getInstance().initialize(this);
        ButtonManager.getInstance().initialize(0);	// ボタン
        ButtonManager.getInstance().enable(true);	// ボタン
		PlayerProfileManager.getInstance().initialize(this._priority.getPriorityMc(PriorityDefine.PROFILE), this._priority.getPriorityMc(11));
		SystemKeyboard.getInstance().initialize();

		SmartDeviceUtility.StartBatteryMonitoring();
		
        // Wipe and fade share the WIPE layer; the one-frame black fade-out leaves the screen
        // covered until the first process fades in.
        this._wipe = new WipeInOut(this._priority.getPriorityMc(PriorityDefine.WIPE));
        this._fade = new Fade(this._priority.getPriorityMc(PriorityDefine.WIPE), 1.0f);
        this.fadeOut(1, Fade.FadeType.Black);
        
		// The team helpers and the grand menu facade must exist before _createProcess, which
		// releases and hides them, and before the first frame, which ticks them every frame.
		this.m_teamBBS = new TeamBBSAdapter();
		this.m_teamInviteTester = new TeamInviteSnsTester();
		this.m_teamInvite = new TeamInviteSNSProxy();

		this.m_grandmenu = new GrandmenuFacade(this._decideGrandmenuDelegate);
		
		// _currentProcess is still null here, so _createProcess skips its teardown branch and only
		// builds the initial loading process.
		this._nextProcessId = ProcessDefine.PROCESS_ID_INITAL;
		this._createProcess();

		// ブラックバー
		this._topBlackBar = ResourceManager.getInstance().createResource("blackBackMc", "systemGlobal.swf");
		this._bottomBlackBar = ResourceManager.getInstance().createResource("blackBackMc", "systemGlobal.swf");
		
		// Flags systemGlobal.swf for ResourceManager so the processUnload call that runs on every
		// transition leaves the black bar source in place.
		ResourceManager.getInstance().skipProcessUnload("systemGlobal.swf", true);
		
		_adjustBlackBar();

        // The frame handler is hooked last, after every object it touches has been created.
        this.stage.addEventListener(CEvent.ENTER_FRAME, this._onEnterFrame);		
		
		ExpandUIViewPlugin.SetCallbackOpenURL(this._checkOpenURL);
		
		// 起動時に渡されたURLがあれば処理する
		foreach(string key in ExpandUIViewPlugin.m_urlSchemeLaunchParams.Keys)
		{
			// URLs passed at launch go through the same handler as URLs opened later, so a team
			// invite can be queued before login.
			this._checkOpenURL(key, ExpandUIViewPlugin.m_urlSchemeLaunchParams[key] as string);
		}
	}
	
	/// <summary>
	/// Sizes letterbox bars for a 1024x576 layout. Example: a 1024x768 screen keeps width 1024 and
	/// height 768, giving bars (768-576)/2 = 96 high at y = -96 and y = 576. An 800x600 screen
	/// scales to 1024 by 768 and gives the same bars. A 1280x540 screen scales to height 576, so no
	/// bar is added.
	/// </summary>
	private void _adjustBlackBar()
	{
		float width = 1024.0f;
		float height = UnityEngine.Screen.height;
		
		if(UnityEngine.Screen.width < 1024.0f)
		{
			width = 1024.0f;
			height = 1024.0f / (float)UnityEngine.Screen.width * (float)UnityEngine.Screen.height;
		}
		else if(UnityEngine.Screen.height < 576)
		{
			height = 576;
			width = (float)576 / (float)UnityEngine.Screen.height * (float)UnityEngine.Screen.width;
		}
		
		// Bars are sized and attached only when the scaled height exceeds 576; otherwise they stay
		// created but off the display list.
		if(height > 576)
		{
			float disp_height = (height-576)/2;
			//ブラックバー
			this._topBlackBar.width  = width;
			this._topBlackBar.height = disp_height;
			this._topBlackBar.x = 0f;
			this._topBlackBar.y = -(disp_height);
			this._topBlackBar.setHalfTexelShift(true);
			this.addChild(this._topBlackBar);
			
			this._bottomBlackBar.width  = width;
			this._bottomBlackBar.height = disp_height;
			this._bottomBlackBar.x = 0;
			this._bottomBlackBar.y = 576;
			this._bottomBlackBar.setHalfTexelShift(true);
			this.addChild(this._bottomBlackBar);
		}
	}

    // インタラクティブライブラリ読み込み後の初期化
    public void initializeAftInitialLoad()
    {
        TargetCursor.getInstance().initialize();
    }
	
	
	public void fadeInitialize()
	{
		// フェードイン
		this._fade.FadeInitialize(0);
	}
	
	/// <summary>
	/// A wipe still covering the screen is opened instantly (0 frames) so that only the fade
	/// animates in.
	/// </summary>
	public void fadeIn(int frame)
	{
		LoadingDisp.getInstance().hide();
		// ワイプがあれば、ワイプをする
		if (this._wipe.IsWipeShow()) {
			this._wipe.WipeIn(0);
		}
		
		// フェードイン
		this._fade.FadeIn(frame);
	}
    /// <summary>
    /// An optional display object is passed straight through to Fade.FadeOut.
    /// </summary>
    public void fadeOut(int frame, Fade.FadeType type = Fade.FadeType.Black, DisplayObject displayObject = null) {
		// フェードアウト
        this._fade.FadeOut(frame, type, displayObject);
    }
	public bool isFadeShow() {
        return this._fade.IsFadeShow();
    }
	public bool isFadeStop() {
        return this._fade.IsStop();
    }
	
	/// <summary>
	/// Mirror of fadeIn: a visible fade is cleared instantly, then the wipe opens; only after it
	/// finishes are news re-enabled and the wiped flag that blocks team invites cleared.
	/// </summary>
	public void wipeIn(int frame) {
		LoadingDisp.getInstance().hide();
		// フェードがあれば、フェードする
		if (this._fade.IsFadeShow()) {
			this._fade.FadeIn(0);
		}
		
		// ワイプインをする
		this._wipe.WipeIn(frame, delegate() {
			this._newsEnableController.enableNews(true);
			this.m_teamInviteTester.m_bDispWiped = false;
		});
	}
    /// <summary>
    /// Wipes toward the centre of the 1024x576 layout.
    /// </summary>
    public void wipeOut(int frame) {
		// ワイプアウトをする
		var	pos = new AsPoint(512, 288);
        this.wipeOut(frame, pos);
    }
    /// <summary>
    /// News and team invites are blocked immediately, while the loading indicator appears only when
    /// the wipe has fully closed.
    /// </summary>
    public void wipeOut(int frame, AsPoint pos) {
		// ワイプアウトをする
        this._wipe.WipeOut(frame, pos, delegate() {
		LoadingDisp.getInstance().show(true);
		});
		this._newsEnableController.enableNews(false);
		this.m_teamInviteTester.m_bDispWiped = true;
    }
	
	public bool isWipeShow() {
        return this._wipe.IsWipeShow();
    }
	public bool isWipeStop() {
        return this._wipe.IsStop();
    }
	
    // フレーム
    private void _onEnterFrame(CEvent cevent)
	{
        // Subsystems are ticked first, then overlays, then the process transition, then the menus
        // and team helpers, so the helpers see any process swap made this frame.
        this._frame += 1;
		
		AsSoundManager.getInstance().control();			// サウンド
        InputManager.getInstance().proc();				// 入力
		ResourceManager.getInstance().control();		// リソース
		LoadingDisp.getInstance().control();             // ロード表示
		ProfileSystem.m_profileUser.controlStamina();	//スタミナをプロフィールに反映
		// Draws one value from the global random generator and discards it, so that sequence
		// advances once every frame.
		ZnRandom.globalInstance().get32();
		SystemKeyboard.getInstance().controlAndroid();
		
		// The status bar is created lazily, so it can still be null on early frames.
		if(this._statusBar != null)
		{
			this._statusBar.control();
		}
		
		this._fade.Control();
		this._wipe.Control();
		
		// セットが解放されてから最初のフェード処理
		if (this._bGotoTitle && this.isFadeShow() && ResourceManager.getInstance().isLoaded("")) {
			// Runs only once the title fade fully covers the screen and no resource is loading;
			// team helpers, pending listeners and news are reset before the login-waiting process
			// is built.
			this._bGotoTitle = false;
			this.m_teamInvite.release();
			this.m_teamBBS.release();
			this._canNextChecker.clear();
			
			EventScriptManager.getInstance().cancelShutdownCallback();
			
			EquestManager.getInstance().initialize();
			NewsManager.getInstance().release();
			
			AreaMap.mapInMode = AreaMap.OPEN_TYPE.normal;
			// タイトルへ
            InputManager.getInstance().reset(new ArrayList { ButtonManager.getInstance(), TargetCursor.getInstance() });
            // Records the outgoing process id before _createProcess overwrites the current one.
            this.m_prevProcessId = this.m_currentProcessId;
			this._nextProcessId = ProcessDefine.PROCESS_ID_LOGINWAITING;
			this._createProcess();
		}
		
        // A process ends its turn by returning false from proc(); the switch waits until resources
        // are idle and every registered listener agrees, then uses the id the process left in
        // m_nextProcessId.
        if (!this._bGotoTitle && this._currentProcess != null && !this._currentProcess.proc() && ResourceManager.getInstance().isLoaded("") && this._canNextChecker.canNext()) {
	    	this._canNextChecker.clear();
            // 次のプロセスへ
			this._nextProcess(this._currentProcess.m_nextProcessId);
        }
		
		// Each access of m_grandmenu refreshes the facade's process id, so the menu always sees
		// the process that is current after any transition above.
		this.m_grandmenu.control();
		
		if (this._gemRequest != null) {
			this._gemRequest.control();
		}
		
		this.m_teamBBS.control();
		// The invite proxy is re-gated every frame from the tester before it runs, so queued
		// invites start only while every tester condition holds.
		this.m_teamInvite.m_bEnabled = this.m_teamInviteTester.testInviteEnable();
		this.m_teamInvite.control();
		
		PlayerProfileManager.getInstance().control();
		EventScriptManager.getInstance().control();	
		
		NewsManager.getInstance().control();

		ProfileSystem.getInstance().control();
		
		TargetCursor.getInstance().control();
		
		TestFontManager.g_FontManager.render();
		EnterFrame.dispatchEvent();
    }
	
	private void _nextProcess(int nextProcessId)
	{
        // Same bookkeeping as the title jump: remember the previous id, then rebuild.
        this.m_prevProcessId = this.m_currentProcessId;
        this._nextProcessId = nextProcessId;
        this._createProcess();
		
		// Memory is released again after a delay, once the new process has been created.
		ASutil.GetMainDriver().AddDelayExec(delegate() {
			ASutil.ReleaseMemory();
			return true;
		});
	}

    /// <summary>
    /// Every assignment appends to _returnProcessId and trims it to two entries; entering AREAMAP
    /// or HOMEMENU also updates the fallback base.
    /// </summary>
    private int m_currentProcessId
    {
        get {
            return this._currentProcessId;
        }
        set {
            this._currentProcessId = value;
            this._returnProcessId.Add(this._currentProcessId);
            while (_CONST_RETURNPROCESSMAX < this._returnProcessId.Count)
            {
                this._returnProcessId.RemoveAt(0);
            }
            if (this._currentProcessId == ProcessDefine.PROCESS_ID_AREAMAP ||
                this._currentProcessId == ProcessDefine.PROCESS_ID_HOMEMENU)
            {
                this._returnBaseProcessId = this._currentProcessId;
            }
        }
    }
    public int m_prevProcessId { get; set; }
    /// <summary>
    /// Returns the process entered before the current one if it is one of the listed hub screens,
    /// otherwise the last AREAMAP/HOMEMENU base, and then clears the history. Example: history
    /// [FARM, SHOP] returns FARM; [BATTLE_JOURNEY, AREAMAP] returns the base; a second call right
    /// after gets the base because the list is empty.
    /// </summary>
    public int getReturnProecessId()
    {
        int returnProcessId = 0;
        if (_CONST_RETURNPROCESSMAX <= this._returnProcessId.Count)
        {
            // Count - 2 is the older of the two kept ids, i.e. the process before the current one.
            returnProcessId = this._returnProcessId[this._returnProcessId.Count - 2];

            switch (returnProcessId)
            {
            case ProcessDefine.PROCESS_ID_HOMEMENU:
            case ProcessDefine.PROCESS_ID_AREAMAP:
            case ProcessDefine.PROCESS_ID_FARM:
            case ProcessDefine.PROCESS_ID_FORMATION:
            case ProcessDefine.PROCESS_ID_MC:
            case ProcessDefine.PROCESS_ID_MCP:
            case ProcessDefine.PROCESS_ID_EXPEDITION_TOP:
            case ProcessDefine.PROCESS_ID_OTHER:
            case ProcessDefine.PROCESS_ID_ES:
            case ProcessDefine.PROCESS_ID_REFERENCEBOOK:
                break;
            default:
                returnProcessId = this._returnBaseProcessId;
                break;
            }
        }
        else
        {
            returnProcessId = this._returnBaseProcessId;
        }

        // Clearing means the next call falls back to the base until two more processes have been
        // entered.
        this._returnProcessId.Clear();

        return returnProcessId;
    }
	
	/// <summary>
	/// Tears down the current process, if any, then builds the one for _nextProcessId and attaches
	/// it to the PROCESS layer.
	/// </summary>
	private void _createProcess()
	{
		// Teardown order: team helpers and status bar first, the process itself next, then
		// buttons, the display layer, sounds and resources.
		if (this._currentProcess != null) {
			this.m_teamInvite.release();
			this.m_teamBBS.release();
			
			this.closeStatusBar();
			// Only a return to the title also drops the grand menu and gem overlay and turns news
			// back on; other transitions keep them.
			if (this._nextProcessId == ProcessDefine.PROCESS_ID_LOGINWAITING) {
				this.m_grandmenu.release();
				if (this._gemRequest != null) {
					this._gemRequest.release();
				}
				this._gemRequest = null;

				if (this._newsEnableController != null) {
					this._newsEnableController.enableNews(true);
				}
			}
			
			this._currentProcess.release();
			this._currentProcess = null;
			
			// プッシュしたボタンマネージャを消す
			while(this._bDefaultPush < ButtonManager.getInstance().pushNum()) {
				ButtonManager.getInstance().pop();
			}
			
			// Removes anything the old process left on its layer, including children it did not
			// remove itself.
			ZnUtils.removeMcAllChild(this._priority.getPriorityMc(PriorityDefine.PROCESS));
			
			AsSoundManager.getInstance().releaseResource();
			ResourceManager.getInstance().releaseDestroyLoaders();
			// The next process's preload list is passed to processUnload.
			ResourceManager.getInstance().processUnload(this.selectPreloadFilePath(this._nextProcessId));
			
			this._getStatusBar().checkRestart();
			
			ASutil.ReleaseMemory();
			ASutil.GetMainBehaviour().accelerateFrame = 1;
		}
		
		// The menu is hidden and unloaded on every transition; with _currentProcess null here, the
		// facade is told _nextProcessId as its process.
		this.m_grandmenu.visible(false);
		this.m_grandmenu.unloadPng();
		
		// 今のボタンスタックの数を記録しておく
		this._bDefaultPush = ButtonManager.getInstance().pushNum();
		
        // Updating the id before construction means the return history already includes the new
        // process while its constructor runs.
        this.m_currentProcessId = this._nextProcessId;
        switch (this._nextProcessId) {
            case ProcessDefine.PROCESS_ID_INITAL:				// 初期ロード
			    this._currentProcess = new InitialLoadingProcess();
				break;
			case ProcessDefine.PROCESS_ID_LOGINWAITING:				// タイトル
			    this._currentProcess = new LoginWaitingProcess();
				break;
			case ProcessDefine.PROCESS_ID_LOGIN:				// タイトル
			    this._currentProcess = new LoginProcess();
				break;
			case ProcessDefine.PROCESS_ID_NAME_INPUT:			// 名前入力（新規ユーザー）
			    this._currentProcess = new NameInputProcess();
				break;
			case ProcessDefine.PROCESS_ID_HOMEMENU:				// ホームメニュー
			    this._currentProcess = new HomeMenuProcess();
				break;
			//---------------------------------　Homemenu
			case ProcessDefine.PROCESS_ID_FORMATION:
			    this._currentProcess = new FormationProcessCarriage();
				break;
			case ProcessDefine.PROCESS_ID_BATTLE_JOURNEY:		// バトル
			    this._currentProcess = new BattleJourney();
				break;
			case ProcessDefine.PROCESS_ID_AREAMAP:				// エリアマップ	
			    this._currentProcess = new AreaMap();
				break;
			case ProcessDefine.PROCESS_ID_FARM:					// 牧場
			    this._currentProcess = new FarmMain();
				break;
//-----------------------------　イベント
			case ProcessDefine.PROCESS_ID_EVENT:				// ストーリーイベント
			    this._currentProcess = new EventProcess();
				break;
//---------------------------　牧場セット含む
			case ProcessDefine.PROCESS_ID_MC:				    // モンスター合成選択
			    this._currentProcess = new MonsterSynthesizeProcess();
				break;
			case ProcessDefine.PROCESS_ID_BOSS_BATTLE:			// ボスバトル	
				this._currentProcess = new BossBattle();
				break;
			case ProcessDefine.PROCESS_ID_EVENT_BOSS_BATTLE:	// ボスバトル	
				this._currentProcess = new EventBossBattle();
				break;
			case ProcessDefine.PROCESS_ID_SCOUT:				// スカウト
			    this._currentProcess = new ScoutResumeProcess();
				break;
			case ProcessDefine.PROCESS_ID_REFERENCEBOOK:		// 図鑑
			    this._currentProcess = new ReferenceBookProcess();
				break;
//-----------------------------　牧場
			case ProcessDefine.PROCESS_ID_MCP:                 // モンスター交配
			    this._currentProcess = new MonsterCoupleProcess();
				break;
			case ProcessDefine.PROCESS_ID_EXPEDITION_TOP:		// 派遣
				this._currentProcess = new ExpeditionProcess();
				break;
			case ProcessDefine.PROCESS_ID_SHOP:					// ショップ
			    this._currentProcess = new ShopProcess(0);
				break;
			case ProcessDefine.PROCESS_ID_OTHER:				// 他
			    this._currentProcess = new OtherMain();
				break;
			case ProcessDefine.PROCESS_ID_ES:					// 装備制御
			    this._currentProcess = new EquipSynthesizeMain();
				break;
			case ProcessDefine.PROCESS_ID_EVENTLIST_BOSS_BATTLE:
			    this._currentProcess = new EventListBossBattle();
				break;
			case ProcessDefine.PROCESS_ID_EVENTLIST_NORMAL_BATTLE:
			    this._currentProcess = new EventListNormalBattle();
				break;
			case ProcessDefine.PROCESS_ID_FPC_BRIEFING:				// あつまれ　ブリーフィング用
				this._currentProcess = new FormationProcessBriefing();
				break;
			case ProcessDefine.PROCESS_ID_TEAM:
				this._currentProcess = new TeamMain();
				break;
			case ProcessDefine.PROCESS_ID_TEAM_OTHER_HOME:
				this._currentProcess = new TeamOtherHomeProcess();
				break;
			case ProcessDefine.PROCESS_ID_TEAM_MEMBER_BATTLE:// チームメイトバトルプロセス
				this._currentProcess = new TeamMemberBattle();
				break;
			
			case ProcessDefine.PROCESS_ID_QUIT:
				// PROCESS_ID_QUIT builds no process; it asks Unity to quit the application.
				this._applicationQuit();
				break;
		}
		
		this._priority.getPriorityMc(PriorityDefine.PROCESS).addChild(this._currentProcess);
		
		// Every new process starts with the grand menu disabled.
		this.m_grandmenu.enable(false);
	}
	
	public void _applicationQuit()
	{
		Application.Quit();
	}
	
	//  主に、Process中クラス関連で使用
	public ProcessBase m_currentProcess {
		get { return this._currentProcess; }
	}
	
	public Sprite getPriority(int prio) {
        return this._priority.getPriorityMc(prio);
    }
	public void reloadClient() {
		
	}
	
	/// <summary>
	/// Repeat calls are ignored until the pending title jump has run in _onEnterFrame. Clearing
	/// _bDispError lets a later error dialog appear, and clearing m_bLogined stops team invites.
	/// </summary>
	public void gotoTitle() {
		if(!this._bGotoTitle) {
			this._bGotoTitle = true;
			this._bDispError = false;
			
			getInstance().m_teamInviteTester.m_bLogined = false;
			
			LoadingDisp.getInstance().hide();
			
			this.fadeOut(Config.DEFAULT_FADE_FRAME, Fade.FadeType.Black);
			
			ResourceManager.getInstance().loadCancelAll();
			NetMediator.getInstance().restart();
			this.closeStatusBar();
			visibleDeviceStatus(false);
			AreaMap.mapInMode = AreaMap.OPEN_TYPE.normal;
			AsSoundManager.getInstance().releaseResource(true);
		}
	}
	
	// エラーダイアログ表示（D148-D151　リソースロードエラー用）
	public void dispLoadErrorDialog(string message) {
		// Only the first error dialog is shown; later ones are dropped while _bDispError stays
		// set.
		if (!this._bDispError) {
			this._bDispError = true;
			LoadErrorDialog error_dialog = new LoadErrorDialog(message);
		}
	}

    /// <summary>
    /// Builds the text from the broken-file message, an "ID:" line only when the user id is
    /// non-empty, and "CODE:" with the given message, then shows it through the single-dialog
    /// guard.
    /// </summary>
    public void dispSystemFileBrokenErrorDialog(string message) {
		string attention = MessageManager.getInstance().getMessage(MessageID.SYSTEM_FILE_BROKEN_MSG) + "\n";
		
		if(!string.IsNullOrEmpty(ProfileSystem.m_profileUser.m_userId)) {
			attention += "ID:" + ProfileSystem.m_profileUser.m_userId  + "\n";
		}
		
		attention += "CODE:" + message;
		dispLoadErrorDialog(attention);
    }
	
	// エラーダイアログ表示（D148-D151　通信エラー用）
	public void dispNetErrorDialog(int pid, int errorCode) {
		if (!this._bDispError) {
			this._bDispError = true;
			// A banned-user error code gets its own dialog; every other code shares the generic
			// one.
			if (errorCode == ConstDefine.RES_FAILURE_BANNED_USER) {
				NetErrorBannedUserDialog error_dialog = new NetErrorBannedUserDialog(pid);
			
			}else{NetErrorDialog error_dialog = new NetErrorDialog(pid, errorCode);
			}
		}
	}
	
	// リトライダイアログ表示
	public void dispNetRetryDialog( ZnCallback.DefaultCallback retryProc, ZnCallback.DefaultCallback endProc ) {
		// 表示済み	かつ　押しっぱなし
		if ( !this._bDispRetry )
		{
			// The network access indicator is hidden while the dialog is up and shown again just
			// before the retry callback runs.
			NetAccessDisp.getInstance().hide();
			this._bDispRetry = true;
			
			// With the profile option set, the dialog offers retry or a return to the title;
			// otherwise retry is the only choice.
			if(ProfileSystem.getInstance().m_bNetRetryCancelToTitle)
			{
				var	window_config = new WindowYesNoWindowConfig()
				    .addTexts(MessageID.NETERROR_RETRY_CONFIRM)
				    .addYesNoButton(MessageID.NETERROR_RETRY_BTN_SAY, MessageID.NETERROR_GOTOTITLE_BTN_SAY)
				    .addInputLevel(MessageDialogWindow.INPUT_LEVEL)
				    .addParent(ProcessMain.getInstance().getPriority(PriorityDefine.SYSTEM_DIALOG))
				    .addClosedCallback((WindowYesNoWindow window) => {
						    if(window.m_bWasYes)
						    {
						    	NetAccessDisp.getInstance().show();
						    	retryProc.Invoke();
						    }
						    else
						    {
						    	this.gotoTitle();
						    }
						
						    window.release();
						    
						    // The guard is cleared after the window is released, so a new retry
						    // dialog can open from inside retryProc only once this one is fully
						    // closed.
						    this._bDispRetry = false;
					    });
				
				new WindowYesNoWindow(window_config);
			}
			else
			{
				var	window_config = new WindowYesNoWindowConfig()
				    .addTexts(MessageID.NETERROR_RETRY_CONFIRM)
				    .addCloseButton(MessageID.NETERROR_RETRY_BTN_SAY)
				    .addInputLevel(MessageDialogWindow.INPUT_LEVEL)
				    .addParent(ProcessMain.getInstance().getPriority(PriorityDefine.SYSTEM_DIALOG))
				    .addClosedCallback((WindowYesNoWindow window) => {
									NetAccessDisp.getInstance().show();
									retryProc.Invoke();
							    	
								    window.release();
								    
								    this._bDispRetry = false;
					    		});
			  	
				new WindowYesNoWindow(window_config);
			}
		}
	}

	/// <summary>
	/// Has no re-entry guard; closing it always releases the window and starts the title jump.
	/// </summary>
	public void dispResourceVersionUpDialog()
	{
		var	window_config = new WindowYesNoWindowConfig()
			.addTexts(MessageID.RESOURCE_VERSION_UP_MSG)
			.addCloseButton(MessageID.GOTOTITLE_BTN_SAY )
			.addClosedCallback(delegate(WindowYesNoWindow yesno) {
				yesno.release();
				this.gotoTitle();
			})
			.addInputLevel(SystemDialogDefaultSetting.INPUT_LEVEL);
		
		new WindowYesNoWindow(window_config);
	}

	
	/// <summary>
	/// Wraps a lazily created Grandmenu so callers can invoke it before it exists; most calls do
	/// nothing while it is null. It also places the team BBS button beside the menu on every
	/// process except the home menu.
	/// </summary>
	public class GrandmenuFacade
	{
		private Grandmenu                           _grandmenu;
		private Grandmenu.decideGrandmenuDelegate   _decideDelegate;
        private ButtonManager                       _bbsButtonManager;
        private Sprite                              _bbsButtonLayer;
		
		public GrandmenuFacade(Grandmenu.decideGrandmenuDelegate decideDelegate)
		{
			this._decideDelegate = decideDelegate;
		}
		
		/// <summary>
		/// Finalizes the BBS button manager and drops the menu so the next visible(true) builds a
		/// new one.
		/// </summary>
		public void release()
		{
			if(this._bbsButtonManager != null) {
				this._bbsButtonManager.finalize();
			}
			if(this._grandmenu != null)
			{
				this._grandmenu.release();
			}
			this._grandmenu = null;
		}
		
		public void control()
		{
			if(this._grandmenu == null)
			{
				return;
			}
			
			this._grandmenu.control();
		}

		/// <summary>
		/// Shows or hides the menu under the given parent, defaulting to the GRANDMENU layer. A
		/// menu is created only when showing and the SUBMENU system switch is off.
		/// </summary>
		public void visible(bool bVisible, DisplayObjectContainer parent = null)
		{
			bool bCancel = ProfileSystem.getInstance().isSystemSwitch(ProfileSystem.EFlags.SUBMENU);
			if(bVisible &&  this._grandmenu == null && !bCancel)
			{
				this._grandmenu = new Grandmenu(this._decideDelegate);
			}

			if(parent == null)
			{
				parent = ProcessMain.getInstance().getPriority(PriorityDefine.GRANDMENU);
			}

			// The BBS enable delegate is detached before the menu's visibility changes and
			// reattached only after, so the visible call below runs with no delegate set.
			if (this._grandmenu != null) {
				this._grandmenu.m_changeEnableBBSDelegate = null;
			}

			// Outside the home menu the BBS button gets its own layer and ButtonManager and is
			// started in EXT_GRAND_MENU mode; in the home menu both are removed.
			if (this.m_processId != ProcessDefine.PROCESS_ID_HOMEMENU)
			{
				if (this._bbsButtonLayer == null) {
					this._bbsButtonLayer = new Sprite();
				}
				parent.addChild(this._bbsButtonLayer);

				if (bVisible)
				{
					if (this._bbsButtonManager == null) {
						this._bbsButtonManager = new ButtonManager();
						this._bbsButtonManager.initialize(Grandmenu.m_inputLevel);
						this._bbsButtonManager.enable(true);
					}

					ProcessMain.getInstance().m_teamBBS
						.start(this._bbsButtonLayer, this._bbsButtonManager, TeamBBSAdapter.DISP_TYPE.EXT_GRAND_MENU, (bool bOpened) => {})
							.show(true);
				}
				else
				{
					ProcessMain.getInstance().m_teamBBS.show(false);
				}
			}
			else
			{
				if (this._bbsButtonLayer != null)
				{
					this._bbsButtonLayer = ZnUtils.removeParent(this._bbsButtonLayer);
				}
				if (this._bbsButtonManager != null)
				{
					this._bbsButtonManager.finalize();
				}
				this._bbsButtonManager = null;
			}

			if(this._grandmenu == null)
			{
				return;
			}

			// The process id is pushed into the menu before each visible or enable call.
			this._grandmenu.m_currentProcessId = this.m_processId;
			this._grandmenu.visible(bVisible, parent);
			this._grandmenu.m_changeEnableBBSDelegate = (bool bBBSEnabled) => { ProcessMain.getInstance().m_teamBBS.enable(bBBSEnabled); };
		}
		
		/// <summary>
		/// The team BBS is enabled or disabled even when no menu exists.
		/// </summary>
		public void enable(bool bEnable)
		{
			ProcessMain.getInstance().m_teamBBS.enable(bEnable);

			if(this._grandmenu == null)
			{
				return;
			}
			
			this._grandmenu.m_currentProcessId = this.m_processId;
			this._grandmenu.enable(bEnable);
		}
		
		public bool isEnable()
		{
			if(this._grandmenu == null)
			{
				return false;
			}
			return this._grandmenu.isEnable();
		}
		
		public bool isExecuteSubmenu()
		{
			if(this._grandmenu == null)
			{
				return false;
			}
			
			return this._grandmenu.isExecuteSubmenu();
		}
		
		public void enableExpeditionButton(bool bEnable)
		{
			if(this._grandmenu == null)
			{
				return;
			}
			
			this._grandmenu.enableExpeditionButton(bEnable);
		}
		
		public void pauseButton(bool bPause)
		{
			if(this._grandmenu == null)
			{
				return;
			}
			
			this._grandmenu.pauseButton(bPause);
		}
		
		public void setFestivalCallback(ZnCallback.DefaultCallback callback)
		{
			if(this._grandmenu == null)
			{
				return;
			}
			this._grandmenu.setFestivalCallback( callback );
		}

		public void unloadPng()
		{
			if(this._grandmenu == null)
			{
				return;
			}

			this._grandmenu.unloadPngGrandmenu();
		}

		/// <summary>
		/// Write-only from outside; ProcessMain.m_grandmenu sets it on every access.
		/// </summary>
		public int m_processId { private get; set; }

	}

    /// <summary>
    /// Called by the grand menu with the chosen process and wipe origin; returns true once the
    /// choice is handled. Nothing happens while resources are loading. The shop opens the gem
    /// overlay instead of switching process.
    /// </summary>
    private bool _decideGrandmenuDelegate(int nextProcessId, float wipeX, float wipeY)
    {
        if (ResourceManager.getInstance().isLoaded("")) { // フェード・ワイプからの遷移で無ければ可能
			
			// The overlay's close callback releases it, clears the field and dispatches
			// APPEVENT_GEMSHOP_CLOSE from this sprite.
			if( nextProcessId == ProcessDefine.PROCESS_ID_SHOP ) {
				this._gemRequest = new GemPurchaseRequestGrandMenu (
					delegate() {
						this._gemRequest.release();
						this._gemRequest = null;
						this.dispatchEvent (new AppEvent ("APPEVENT_GEMSHOP_CLOSE"));
					}
				);
				this._gemRequest.m_parent = this._priority.getPriorityMc(PriorityDefine.GRANDMENU );
				return true;
			} else if (this._canNextChecker.canNext()) {
	            // The first accepted call starts the wipe-out from the tap point; the flag keeps
	            // later calls from restarting it.
	            if (!this._bNextProcessFadeout) {
	                ProcessMain.getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME, // ワイプアウトへ
	                    new AsPoint(wipeX, wipeY));
	                this._bNextProcessFadeout = true;
	            }
	
	            // A false result leaves the transition pending; once the wipe covers the screen
	            // the flag and listeners are reset and the switch happens at once.
	            if (ProcessMain.getInstance().isWipeShow()) {
	                this._bNextProcessFadeout = false;
		    		this._canNextChecker.clear();
	                this._nextProcess(nextProcessId); // 1フレーム以内で遷移
	                return true;
	            }
			}
        }
        return false;
    }
	/// <summary>
	/// Re-dispatches the battle option window's start-open event from this sprite.
	/// </summary>
	protected void _onStartOpenBattleOptionWnd(AppEvent cevent)
	{
		this.dispatchEvent(new AppEvent("APPEVENT_BATTLE_OPTION_WND_START_OPEN"));
	}
	protected void _onEndCloseBattleOptionWnd(AppEvent cevent)
	{
		this.dispatchEvent(new AppEvent("APPEVENT_BATTLE_OPTION_WND_END_CLOSE"));
	}
	
	

	/// <summary>
	/// Creates the status bar on first use, so every status bar method below works even before a
	/// process opens it.
	/// </summary>
	private StatusBar _getStatusBar()
	{
		if(this._statusBar == null)
		{
			this._statusBar = new StatusBar();
		}
		
		return this._statusBar;
	}
	
	public void openStatusBar(DisplayObject parent)
	{
		this._getStatusBar().open(parent);
	}

    public void closeStatusBar()
	{
        this._getStatusBar().close();
    }
	
	public void enableRestExpClick(bool b)
	{
		this._getStatusBar().m_expCounter.m_bEnableRestExpClick = b;
	}

    public void restartStatusBar()
    {
        this._getStatusBar().restart();
    }
	
	public void setTeamBtnCallBack(ZnCallback.DefaultCallback cbTeambtn)
	{
		this._getStatusBar().setTeamBtnCallBack(cbTeambtn);
	}
	
	public bool isAnimDoneLv()
	{
		return this._getStatusBar().m_lvCounter.isAnimDone();
	}
	
	public bool isAnimDoneExp()
	{
		return this._getStatusBar().m_expCounter.isAnimDone();
	}
	
	public bool isAnimDoneGem()
	{
		return this._getStatusBar().m_gemCounter.isAnimDone();
	}
	
	public bool isAnimDoneGold()
	{
		return this._getStatusBar().m_goldCounter.isAnimDone();
	}
	
	/// <summary>
	/// A missing player image counts as not open here and as closed in isStatusBarProfileClosed.
	/// </summary>
	public bool isStatusBarProfileOpen()
	{
		return 
			this._getStatusBar().m_playerImage != null &&
			this._getStatusBar().m_playerImage.isProfileOpen();
	}
	
	public bool isStatusBarProfileClosed()
	{
		return 
			this._getStatusBar().m_playerImage == null ||
			this._getStatusBar().m_playerImage.isProfileClose();
	}
	
	public void openStatusBarProfile()
	{
		if(this._getStatusBar().m_playerImage != null)
		{
			this._getStatusBar().m_playerImage.openProfile();
		}
	}
	
	public void enableStatusBarProfile(bool sw)
	{
		if(this._getStatusBar().m_playerImage != null)
		{
			this._getStatusBar().m_playerImage.enable(sw);
		}
	}

	public void pauseStatusBarProfile(bool bPause)
	{
		if(this._getStatusBar().m_playerImage != null)
		{
			this._getStatusBar().m_playerImage.pauseButton(bPause);
		}
	}

	public void visibleDeviceStatus(bool b)
	{
		this._getStatusBar().setDeviceVisible(b);
	}
	public void changeDevicePrioHigh(bool bHigh)
	{
		this._statusBar.changePrioHigh(bHigh);
	}
	
	public void enableStatusBarTeamButton(bool bEnable)
	{
		this._getStatusBar().enableTeamButton(bEnable);
	}

	public void pauseStatusBarTeamButton(bool bPause)
	{
		this._getStatusBar().pauseTeamButton(bPause);
	}

	/// <summary>
	/// Maps a process id to the resource files it preloads; the three battle processes share one
	/// list, and other ids get an empty array.
	/// </summary>
	public string[] selectPreloadFilePath(int processId)
	{
		switch (processId) {
			case ProcessDefine.PROCESS_ID_AREAMAP:		return AreaMap.m_aPreloadFileName;
			case ProcessDefine.PROCESS_ID_HOMEMENU:		return HomeMenuProcess.m_aPreloadFileName;
			case ProcessDefine.PROCESS_ID_EXPEDITION_TOP:		return ExpeditionProcess.m_aPreloadFileName;
			case ProcessDefine.PROCESS_ID_ES:			return EquipSynthesizeMain.m_aPreloadFileName;
			case ProcessDefine.PROCESS_ID_MC:			return MonsterSynthesizeProcess.m_aPreloadFileName;
			case ProcessDefine.PROCESS_ID_FORMATION:			return FormationProcessBase.m_aPreloadFileName;
			case ProcessDefine.PROCESS_ID_BATTLE_JOURNEY:
			case ProcessDefine.PROCESS_ID_BOSS_BATTLE:
			case ProcessDefine.PROCESS_ID_EVENT_BOSS_BATTLE:	return BattleBase.m_aPreloadFileName;
		}
		
		return new string[]{};
	}

    public void firstPreload()
    {
		getInstance().preloadProcessResource(ProcessDefine.PROCESS_ID_HOMEMENU);
    }

    /// <summary>
    /// Empty lists return early, so only processes listed in selectPreloadFilePath start a preload.
    /// </summary>
    public void preloadProcessResource(int processId)
    {
		string[] preloadFilePath = this.selectPreloadFilePath(processId);
		if (preloadFilePath.Length <= 0)
		{
			return;
		}
        ResourceManager.getInstance().preloadArray(new ArrayList(preloadFilePath));
    }
	
	/// <summary>
	/// Listeners are consulted on the next process switch and dropped by clear() after every
	/// switch.
	/// </summary>
	public void addNextProcessEventListener(NextProcessEventListener listener)
	{
		this._canNextChecker.add(listener);
	}
	
	/// <summary>
	/// Only the "team" key is handled; a non-empty value is queued as a team invite, and any other
	/// key is ignored.
	/// </summary>
	private void _checkOpenURL(string key, string value)
	{
		switch (key) {
			case "team":
				string teamId = value;
				if (!string.IsNullOrEmpty(teamId)) {
					getInstance().m_teamInvite.invite(teamId);
				}
				break;
		}
	}
	
	/// <summary>
	/// canNext is asked on the first check of a pending switch, and canNextContinue on every later
	/// check until one succeeds.
	/// </summary>
	public interface NextProcessEventListener
	{
		bool canNext();
		bool canNextContinue();
	}
	
	/// <summary>
	/// ANDs all registered listeners. Example: frame 1 increments m_checkCount to 1 and asks
	/// canNext; if one says no, frame 2 makes the count 2 and asks canNextContinue, and so on. Only
	/// success resets the count to 0. With no listeners the answer is true.
	/// </summary>
	private class NextProcessEventDispatcher : NextProcessEventListener
	{
		private List<NextProcessEventListener> _listeners;
		public NextProcessEventDispatcher()
		{
			this._listeners = new List<NextProcessEventListener>();
		}

		/// <summary>
		/// Adding a listener already present is a no-op, so each listener is asked at most once per
		/// check.
		/// </summary>
		public void add(NextProcessEventListener listener)
		{
			if(this._exists(listener)){
				return;
			}
			this._listeners.Add(listener);
		}

		public void remove(NextProcessEventListener listener)
		{
			if(!this._exists(listener)){
				return;
			}
			this._listeners.Remove(listener);
		}

		/// <summary>
		/// Removes listeners but leaves m_checkCount alone; it is already 0 after the successful
		/// check that precedes each clear in this class.
		/// </summary>
		public void clear()
		{
			this._listeners.Clear();
		}
		
		public bool _exists(NextProcessEventListener listener)
		{
			return (this._listeners.IndexOf(listener) != -1);
		}
		
		public bool canNext()
		{
			this.m_checkCount++;
			if(this.m_checkCount <= 1)
			{
				foreach(NextProcessEventListener listener in this._listeners){
					if(!listener.canNext()){
						return false;
					}
				}
			}
			else
			{
				foreach(NextProcessEventListener listener in this._listeners){
					if(!listener.canNextContinue()){
						return false;
					}
				}
			}
			
			this.m_checkCount = 0;
			
			return true;
		}
		
		/// <summary>
		/// Throws when called on the dispatcher itself; only the listeners it holds answer
		/// canNextContinue.
		/// </summary>
		public bool canNextContinue()
		{
			throw new Exception("invalid call.");
		}
		
		public int m_checkCount { get; set; }
	}
	
	private NextProcessEventDispatcher _canNextChecker = new NextProcessEventDispatcher();
    
	
	/// <summary>
	/// Forwards to a lazily created TeamBBS and returns itself from each call, so calls can be
	/// chained as in start(...).show(true).
	/// </summary>
	public class TeamBBSAdapter
	{
		public TeamBBSAdapter() { }

		public TeamBBSAdapter start(DisplayObjectContainer buttonParent, ButtonManager buttonManager, DISP_TYPE dispType, Action<bool> enableDelegate)
		{
			this.m_teamBBS.start(buttonParent, buttonManager, dispType, enableDelegate);
			return this;
		}

		public TeamBBSAdapter release()
		{
			this.m_teamBBS.release();
			return this;
		}

		public TeamBBSAdapter show(bool bShow)
		{
			this.m_teamBBS.show(bShow);
			return this;
		}
		
		public TeamBBSAdapter enable(bool bEnable)
		{
			this.m_teamBBS.enable(bEnable);
			return this;
		}

		public TeamBBSAdapter control()
		{
			this.m_teamBBS.control();
			return this;
		}

		public bool m_bOpened
		{
			get { return this.m_teamBBS.m_bOpened; }
		}

		/// <summary>
		/// The first five values index the timeline labels in TeamBBS.start in this order;
		/// EXT_GRAND_MENU uses a different clip with no label, so reordering them changes which
		/// label plays.
		/// </summary>
		public enum DISP_TYPE
		{
			HOME,
			PARADE,
			PARADE_PAUSE,
			PARADE_RESULT,
			SCOUT,
			EXT_GRAND_MENU,
		}

		private interface ITeamBBS
		{
			void start(DisplayObjectContainer buttonParent, ButtonManager buttonManager, DISP_TYPE dispType, Action<bool> enableDelegate);
			void release();
			void show(bool bShow);
			void enable(bool bEnable);
			void control();
			bool m_bOpened { get; }
		}

		/// <summary>
		/// Manages the team bulletin board button and its board window. start records parameters
		/// and builds the button only if the user is in a team. show and enable remember the last
		/// request, so a restart after a team join change can replay them.
		/// </summary>
		private class TeamBBS : ITeamBBS, ITeamWindowComponent
		{
			private TeamMemberBoard _board;
			private DisplayObjectContainer _buttonParent;
			private ButtonManager _buttonManager;
			private ButtonBase _openCloseButton;
			private Action<bool> _enableDelegate;
			private InStayOutClip _inStayOut;
			private MovieClip _mc;
			private bool _bLastShow;
			private bool _bLastEnable;
			private DISP_TYPE _dispType = TeamBBSAdapter.DISP_TYPE.EXT_GRAND_MENU;
			private bool _bStarted;
			private bool _bBBSOpened;

			public TeamBBS() { }

			/// <summary>
			/// Also unregisters the team join callback, so start, which calls release first, never
			/// registers it twice.
			/// </summary>
			public void release()
			{
				this._sleep();
				
				ProfileSystem.m_profileUser.m_team.removeJoinStatusCallback(this._changedTeamJoinHandler);
				
				this._bStarted = false;
				this._enableDelegate = null;
				this._openCloseButton = null;
				this._buttonManager = null;
			}

			/// <summary>
			/// The board is re-checked after control() because that call can end in the board
			/// closing; a closed board re-enables the button and is released.
			/// </summary>
			public void control()
			{
				if (this._board != null)
				{
					this._board.control();
					if (this._board != null && this._board.m_bClosed)
					{
						this.enable(true);
						this._closedBBS();
					}
				}
			}

			public void start(DisplayObjectContainer buttonParent, ButtonManager buttonManager, DISP_TYPE dispType, Action<bool> changeEnableHandler)
			{
				this.release();

				this._buttonParent = buttonParent;
				this._buttonManager = buttonManager;
				this._dispType = dispType;
				this._enableDelegate = changeEnableHandler;
				this._bStarted = true;
				
				ProfileSystem.m_profileUser.m_team.addJoinStatusCallback(this._changedTeamJoinHandler);
				// Without a team, only the parameters and the callback are kept; a later join runs
				// _restart through the callback.
				if (!this._bTeamJoined)
				{
					return;
				}

				// The grand menu variant uses a bare button clip, while the other modes use an
				// icon clip whose baseMc child holds the button.
				this._mc = ResourceManager.getInstance().createResource(
					(dispType == DISP_TYPE.EXT_GRAND_MENU ? "bulletinBoardBtnMc" : "bulletinBoardIconMc" ),
					"UserInterface/UI_Function.swf"
				);

				var  rootName = "baseMc";
				var  btnName = "baseMc.bulletinBoardBtn";
				if (dispType == DISP_TYPE.EXT_GRAND_MENU)
				{
					rootName = string.Empty;
					btnName = "bulletinBoardBtn";
				}
				else
				{
					// Example: PARADE is 1, so the clip stops at "parade"; EXT_GRAND_MENU never
					// reaches this array.
					var labelList = new string[]{ "home", "parade", "paradePose", "result", "scout" };
					_mc.StopLabel(labelList[(int)dispType]);
				}
				// Animates baseMc when present, otherwise the whole clip; the grand menu path
				// passes an empty name and uses the clip.
				this._inStayOut = new InStayOutClip(this._mc.getChildByTree(rootName) == null ? this._mc : this._mc.getChildByTree(rootName), false);
				this._openCloseButton = new ButtonBase(
					this._mc.getChildByTree(btnName),
					(ButtonBase bb, AsPoint ap) => { this._openBBS(this._enableDelegate); }
				);
				this._buttonParent.addChild(this._mc);
			}

			[Obsolete("代わりに　show(false)　を使用して下さい")]
			public void close()
			{
			}

			/// <summary>
			/// Enabling is ignored without a team, though the requested state is still recorded.
			/// Enabling registers the button with the manager at slot 0, and disabling removes it.
			/// </summary>
			public void enable(bool bEnable)
			{
				this._bLastEnable = bEnable;

				if(this._bLastEnable && this._bTeamJoined == false)
				{
					return;
				}

				if (this._board != null)
				{
					this._board.enable(this._bLastEnable);
				}
				if (this._openCloseButton != null)
				{
					this._openCloseButton.enable(this._bLastEnable);
					if (bEnable)
					{
						this._buttonManager.addButton(this._openCloseButton, 0);
					}
					else
					{
						this._buttonManager.delButton(this._openCloseButton);
					}
				}
			}

			public void show(bool bShow)
			{
				this._bLastShow = bShow;
				
				if(bShow && this._bTeamJoined == false)
				{
					return;
				}

				// A shown request after _sleep dropped the clip rebuilds it through _restart.
				if (bShow && this._bStarted && this._inStayOut == null)
				{
					this._restart(this._buttonParent, this._buttonManager, this._dispType, this._enableDelegate);
				}

				if (this._inStayOut == null)
				{
					return;
				}

				// Hiding disables input but restores the remembered enable flag, so a later show
				// can re-enable to the earlier state.
				if (!bShow)
				{
					bool lastEnable = this._bLastEnable;
					this.enable(false);
					this._bLastEnable = lastEnable;
				}

				// The button is registered only when the in animation finishes, and the out
				// animation ends in _sleep, which removes the clip.
				if (bShow && this._inStayOut.m_bCanInAnim)
				{
					this._inStayOut.startIn((InStayOutClip isoClip) => { this._buttonManager.addButton(this._openCloseButton, 0); });
				}
				if (!bShow && this._inStayOut.m_bCanOutAnim)
				{
					if (this._board != null)
					{
						this._board.enable(false);
						this._board.close();
					}
					this._buttonManager.delButton(this._openCloseButton);
					this._inStayOut.startOut((InStayOutClip isoClip) => { this._sleep(); });
				}
			}

			public bool m_bOpened
			{
				get { return this.m_bClosed == false; }
			}

			public bool m_bClosed
			{
				get { return (this._board == null) ? true : this._board.m_bClosed; }
			}

			/// <summary>
			/// Notifies the delegate with true, disables the button and replaces any existing board
			/// with a new one.
			/// </summary>
			private void _openBBS(Action<bool> changeEnableHandler)
			{
				if(this._bTeamJoined == false)
				{
					return;
				}

				this._enableDelegate = changeEnableHandler;
				this._enableDelegate(true);

				this._bBBSOpened = true;
				this.enable(false);

				if (this._board != null)
				{
					this._board.release();
				}
				this._board = new TeamMemberBoard(false);
			}

			/// <summary>
			/// The delegate is told false only if this object opened the board, so closing without
			/// an open does not notify.
			/// </summary>
			private void _closedBBS()
			{
				if (this._board != null) {
					this._board.release();
				}
				this._board = null;

				if (this._bBBSOpened)
				{
					this._bBBSOpened = false;
					this.enable(true);
					this._enableDelegate(false);
				}
			}

			/// <summary>
			/// Rebuilds from scratch and, if a team is joined, reapplies the last show and enable
			/// requests.
			/// </summary>
			private void _restart(DisplayObjectContainer buttonParent, ButtonManager buttonManager, DISP_TYPE dispType, Action<bool> changeEnableHandler)
			{
				this.start(buttonParent, buttonManager, dispType, changeEnableHandler);

				if (this._bTeamJoined)
				{
					this.show(this._bLastShow);
					this.enable(this._bLastEnable);
				}
			}

			/// <summary>
			/// Unregisters the button, drops the animation and clip, and closes any board; start or
			/// show(true) can rebuild them.
			/// </summary>
			private void _sleep()
			{
				if (this._openCloseButton != null)
				{
					this._buttonManager.delButton(this._openCloseButton);
				}
				if (this._inStayOut != null)
				{
					this._inStayOut.release();
				}
				this._inStayOut = null;

				this._mc = ZnUtils.removeParent(this._mc);

				this._closedBBS();
			}

			/// <summary>
			/// Ignored before start; afterwards any join status change rebuilds the button for the
			/// new state.
			/// </summary>
			private void _changedTeamJoinHandler(bool bJoin)
			{
				if(this._bStarted)
				{
					this._restart(this._buttonParent, this._buttonManager, this._dispType, this._enableDelegate);
				}
			}

			private bool _bTeamJoined
			{
				get
				{
					return ProfileSystem.m_profileUser.m_team.m_bTeamJoined;
				}
			}

			private DisplayObjectContainer m_parent
			{
				get { return ProcessMain.getInstance().getPriority(6); }
			}
		}

		private ITeamBBS _core;
		/// <summary>
		/// Creates the core on first access so the adapter can be built before any team data
		/// exists.
		/// </summary>
		private ITeamBBS m_teamBBS
		{
			get
			{
				if(this._core == null)
				{
					this._core = new TeamBBS();
				}
				return this._core;
			}
		}
	}

	/// <summary>
	/// Lazily builds the controller on first use and forwards every call to it.
	/// </summary>
	public class TeamInviteSNSProxy : ITeamInviteSNS
	{
		private ITeamInviteSNS _teamInvite;
		
		public TeamInviteSNSProxy() { }

		public void release()
		{
			this.m_teamInvite.release();
		}

		public void control()
		{
			this.m_teamInvite.control();
		}

		public void invite(string teamId)
		{
			this.m_teamInvite.invite(teamId);
		}

		public bool m_bEnabled {
			get { return this.m_teamInvite.m_bEnabled; }
			set { this.m_teamInvite.m_bEnabled = value; }
		}

		private ITeamInviteSNS m_teamInvite
		{
			get
			{
				if(this._teamInvite == null)
				{
					this._teamInvite = new TeamInviteSNSController();
				}
				return this._teamInvite;
			}
		}
	}

	/// <summary>
	/// Queues team ids from invites and runs them one at a time. The head is removed only when an
	/// invite finishes without cancellation, so a cancelled invite stays queued and is tried again
	/// on a later enabled frame.
	/// </summary>
	private class TeamInviteSNSController : ITeamInviteSNS
	{
		private TeamInviteSNS _teamInviteSns;
		private bool _bExec;
		private	List<string> _requestTeamIdList = new List<string>();

		public TeamInviteSNSController() { }

		public void release()
		{
			this.m_teamInviteSns.release();
		}

		public void control()
		{
			this.m_teamInviteSns.control();

			// A new invite starts only while enabled, with none running and at least one id
			// queued; the head id is used, not removed.
			if(!this.m_bEnabled || this._bExec || this._requestTeamIdList.Count == 0)
			{
				return;
			}
			
			this._bExec = true;
			var  teamId = this._requestTeamIdList[0];
			this.m_teamInviteSns.invite(teamId);
		}

		/// <summary>
		/// Duplicate ids are dropped, so opening the same team link twice queues it once.
		/// </summary>
		public void invite(string teamId)
		{
			if(!this._requestTeamIdList.Contains(teamId))
			{
				this._requestTeamIdList.Add(teamId);
			}
		}

		public bool m_bEnabled { get; set; }

		private TeamInviteSNS m_teamInviteSns {
			get
			{
				if(this._teamInviteSns == null)
				{
					// The end callback clears the running flag in every case, and removes the head
					// only when not cancelled and the queue is non-empty.
					this._teamInviteSns = new TeamInviteSNS((bool bCanceled) => {
						this._bExec = false;
						if(!bCanceled && 0 < this._requestTeamIdList.Count)
						{
							this._requestTeamIdList.RemoveAt(0);
						}
					});
				}
				return this._teamInviteSns;
			}
		}
	}

	/// <summary>
	/// Runs a single invite: load the shared team UI, search for the team, optionally show the team
	/// notice, then show the error notifier and join confirmation. Every path ends in _endInvite,
	/// which releases everything and reports whether the invite was cancelled.
	/// </summary>
	private class TeamInviteSNS : ITeamInviteSNS
	{
		private ButtonManager _buttonManager;
		private Action<bool> _endDelegate;
		private TeamJoinConfirmWindow _teamJoin;
		private TeamReceiveErrorNotifier _teamErrorNotifier;
		/// <summary>
		/// Starts true and is cleared by invite; release sets it again, which makes an in-flight
		/// search report a cancellation.
		/// </summary>
		private bool _bReleased = true;
		private bool _bStartTypeLevel;
		private TeamNoticeWindow _notice;
		
		private int _teamResult;
		private TeamBasicInfo _teamInfo;

		public TeamInviteSNS(Action<bool> endDelegate)
		{
			this._endDelegate = endDelegate;
		}

		/// <summary>
		/// Ends the input type level only if this object started it, keeping InputManager's begin
		/// and end calls paired.
		/// </summary>
		public void release()
		{
			if(this._notice != null)
			{
				this._notice.release();
			}
			this._notice = null;

			if (this._teamJoin != null) {
				this._teamJoin.release();
			}
			this._teamJoin = null;
			
			if(this._teamErrorNotifier != null) {
				this._teamErrorNotifier.release();
			}
			this._teamErrorNotifier = null;
			
			if (this._buttonManager != null) {
				this._buttonManager.finalize();
			}
			this._buttonManager = null;

			if (this._bStartTypeLevel) {
				InputManager.getInstance().endTypeLevel(this._inputLevel);
			}
			this._bStartTypeLevel = false;
			
			this._bReleased = true;
		}

		public void control()
		{
			if(this._notice != null)
			{
				this._notice.control();
			}
			
			if (this._teamJoin != null) {
				this._teamJoin.control();
			}

			if(this._teamErrorNotifier != null) {
				this._teamErrorNotifier.control();
			}
		}

		/// <summary>
		/// Input stays disabled from the start of the load until the search reply arrives.
		/// </summary>
		public void invite(string teamId)
		{
			this._bReleased = false;
			InputManager.getInstance().inputEnable(false);
			ResourceManager.getInstance().load("Team/UI_teamCommon.swf", (ResourceManager.IResourceLoader loader) => {
				NetMediator.getInstance()
				.request(new NetTaskTeamSearch((NetResult nr) => {
					InputManager.getInstance().inputEnable(true);

					// If release ran while the request was pending, the reply is dropped as a
					// cancellation so the controller keeps the id for a retry.
					if(this._bReleased)
					{
						this._endInvite(true);
						return;
					}

					if (this._buttonManager == null) {
						this._buttonManager = new ButtonManager();
						this._buttonManager.initialize(this._inputLevel);
						this._buttonManager.enable(true);
					}
					
					InputManager.getInstance().startTypeLevel(this._inputLevel);
					this._bStartTypeLevel = true;
					var aTeamInfo = nr.data["aTeamInfo"] as ArrayList;
					this._teamInfo = new TeamBasicInfo();
					foreach(Hashtable setData in aTeamInfo)
					{
						this._teamInfo.setData(setData);
					}

					// An empty search result marks the team as unavailable for the error notifier.
					this._teamResult = 0; // 参加可能
					if(aTeamInfo.Count == 0){
						this._teamResult = 2; // 検索対象が休止中
					}
				
					// When the profile has a pending team notice, it is shown first and _joinTeam
					// runs as its callback.
					if(ProfileSystem.m_profileUser.m_team.m_bHasNotice)
					{
						this._notice = new TeamNoticeWindow(this._stage, this._joinTeam);
					}
					else
					{
						this._joinTeam();
					}
				}, teamId)
			);
			}, null, false);
		}

		/// <summary>
		/// The confirmation window opens only through the notifier's success callback. The
		/// notifier's failure and both window outcomes all end as not cancelled, so the controller
		/// drops the id.
		/// </summary>
		private void _joinTeam()
		{
			this._teamErrorNotifier = new TeamReceiveErrorNotifier(this._teamResult, this._stage, () => {
				this._teamJoin = new TeamJoinConfirmWindow(this._stage,
					(int a) => this._endInvite(false),
					() => this._endInvite(false),
					this._buttonManager
				);
				var time = ProfileSystem.m_profileUser.m_team.m_teamLimitReleaseTime;
				var id = ProfileSystem.m_profileUser.m_team.m_teamId == null ? string.Empty : ProfileSystem.m_profileUser.m_team.m_teamId;
				this._teamJoin.open(this._teamInfo, time, id, false, -1);
			}, (int RES_TEAM) => this._endInvite(false));
		}

		private void _endInvite(bool bCanceled)
		{
			this.release();
			if (this._endDelegate != null) {
				this._endDelegate(bCanceled);
			}
		}

		public bool m_bEnabled { get; set; }

			private Sprite _stage {
				get { return ProcessMain.getInstance().getPriority(PriorityDefine.TEAM_DETAIL); }
			}
				
			private int _inputLevel { get { return 4; } }
	}

	/// <summary>
	/// Holds flags set elsewhere in ProcessMain: m_bDispWiped from the wipe calls, and m_bLogined
	/// cleared by gotoTitle.
	/// </summary>
	public class TeamInviteSnsTester
	{

		public TeamInviteSnsTester() { }

		public bool m_bDispWiped { private get; set; }

		public bool m_bLogined { get; set; }

		public bool m_bPatchDownloading { get; set; }

		/// <summary>
		/// Invites may start only when no wipe is covering the screen, the user is logged in, input
		/// is enabled, the keyboard and web view are closed, profile initialization is finished and
		/// no patch is downloading.
		/// </summary>
		public bool testInviteEnable()
		{
			return
				!this.m_bDispWiped &&
				this.m_bLogined &&
				InputManager.getInstance().isEnable() &&
				!SystemKeyboard.getInstance().m_bOpened &&
				!WindowWebViewScreen.visibleWebView() &&
				ProfileSystem.getInstance().m_bInitialize == false &&
				this.m_bPatchDownloading == false;
		}
	}

	private interface ITeamInviteSNS
	{
		void release();
		void control();
		void invite(string teamId);
		bool m_bEnabled { get; set; }
	}
	
	/// <summary>
	/// These three are assigned once in initialize and read every frame.
	/// </summary>
	public TeamBBSAdapter   m_teamBBS {get; private set;}
	public TeamInviteSnsTester   m_teamInviteTester {get; private set;}
	public TeamInviteSNSProxy   m_teamInvite {get; private set;}
	
	private GrandmenuFacade   _grandmenu;
	/// <summary>
	/// Each access first sets the facade's process id from the current process, or from
	/// _nextProcessId while none exists, so callers need not set it themselves.
	/// </summary>
	public GrandmenuFacade   m_grandmenu {
		get
		{
			int  processId = (this._currentProcess != null) ? this._currentProcess.m_processId : this._nextProcessId;
			this._grandmenu.m_processId = processId;
			return this._grandmenu;
		}
		private set
		{
			this._grandmenu = value;
		}
	}
}
