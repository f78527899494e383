/*
 * Runs the team facility screen as a per-frame state machine. The constructor registers listeners
 * and enters the receive phase. That phase requests team data, then loading pulls in the SWF
 * resources, the BGM and the item and quest managers, builds the title bar and background, and
 * wipes in. Each frame, control() runs the current phase's handler and then ticks every open
 * window and the notice window. _step changes phase and runs that phase's entry method once, so
 * handlers move on by polling flags such as m_bSelected or m_bClosed on the windows they opened.
 * After the entry scripts, the MVP, level-up and notice captions play in that order, and the
 * notice phase then moves to the phase stored in _nextPhase.
 */
using System.Collections.Generic;
using System.Linq;
using Quaternion = UnityEngine.Quaternion;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

public class TeamMain : ProcessBase, ProcessMain.NextProcessEventListener
{
	/// <summary>
	/// _stepLoading loads both SWFs. _setup creates bgMc and titleMc from SWF_RESOURCE_PATH only.
	/// </summary>
	public const string SWF_RESOURCE_PATH = "Team/UI_team.swf";
	public const string SWF_RESOURCE_COMMON_PATH = "Team/UI_teamCommon.swf";

	/// <summary>
	/// Phase ids read by control() and _step. Each one maps to a _step* entry method run once and a
	/// _control* handler run every frame. _PHASE_NONE is never dispatched and only matches the
	/// initial value of _phase. _PHASE_EXIT has no entry method and makes control() return false.
	/// </summary>
	protected const int _PHASE_NONE = 0;
	protected const int _PHASE_RECIEVE_IN = 1;
	protected const int _PHASE_LOADING = 2;
	protected const int _PHASE_OPEN = 3;
	protected const int _PHASE_SCRIPT = 4;
	protected const int _PHASE_RELOAD = 5;
	protected const int _PHASE_RELOAD_SCRIPT = 6;
	protected const int _PHASE_MVP = 7;
	protected const int _PHASE_LEVEL_UP = 8;
	protected const int _PHASE_NOTIFY = 9;
	protected const int _PHASE_JOIN_MENU = 10;
	protected const int _PHASE_JOIN_MENU_CLOSE = 11;
	protected const int _PHASE_TEAM_SEARCH = 20;
	protected const int _PHASE_CREATE_TEAM = 40;
	protected const int _PHASE_INFO_TOP = 100;
	protected const int _PHASE_INFO_TOP_CLOSE = 101;
	protected const int _PHASE_MEMBER_LIST = 120;
	protected const int _PHASE_BOARD_LIST = 130;
	protected const int _PHASE_INVITE = 140;
	protected const int _PHASE_SHOP = 150;
	protected const int _PHASE_ITEM_LIST = 151;
	protected const int _PHASE_LOTTERY = 152;
	protected const int _PHASE_QUEST = 160;
	protected const int _PHASE_OUT = 1000;
	protected const int _PHASE_EXIT = 1001;

	protected int _phase;
	/// <summary>
	/// Target phase reached once the MVP, level-up and notice chain finishes. _stepNext sets it and
	/// _controlNotify reads it.
	/// </summary>
	protected int _nextPhase;
	/// <summary>
	/// Starts true so that the _fadeOutBgm call in _controlLoading really fades, even though
	/// _playBgm has not run yet.
	/// </summary>
	protected bool _bBgmPlaying = true;


	/// <summary>
	/// Keys of _aWindowDict. Each typed window property below reads and writes one of these slots.
	/// </summary>
	protected enum _TEAM_WINDOW
	{
		JOIN_MENU,
		TEAM_SEARCH,
		INFO_TOP,
		MVP_ANNOUNCE,
		LEVEL_UP,
		MEMBER_LIST,
		BOARD,
		INVITE,
		CREATE_TEAM,
		SHOP,
		ITEM_LIST,
		LOTTERY,
		QUEST_LIST,
	}
	/// <summary>
	/// Receive timestamp of the team data on screen. _isCacheUpdated compares it with the profile's
	/// m_lastReceivedTime.
	/// </summary>
	protected int _lastUpdateTime;
	/// <summary>
	/// Not set to a team anywhere in this class; release() only nulls it.
	/// </summary>
	protected TeamBasicInfo _selectTeamInfo;


	protected pumpkin.display.Sprite _mainSpr;
	protected pumpkin.display.Sprite _windowSpr;
	protected pumpkin.display.MovieClip _titleMc;
	protected pumpkin.display.MovieClip _bgMc;
	protected pumpkin.display.MovieClip _backBtnMc;
	protected AsPoint _scrollItemPos;
	/// <summary>
	/// Origin of the wipe-out. _setup sets it to the back button's centre, and member-list choice 5
	/// can replace it with that window's selected position.
	/// </summary>
	protected AsPoint _fadeoutPos;
	/// <summary>
	/// Set the first time the member list opens. _endScript uses it so that returning from process
	/// 61 routes to the member list only once.
	/// </summary>
	private bool _bShowedMemberList;
	/// <summary>
	/// Input type level shared by _noticeButtonManager and the InputManager start/end calls around
	/// network waits and scripts.
	/// </summary>
	private int _noticeInputLevel = 1;
	private ButtonManager _noticeButtonManager;
	protected ProfileTeamItemManager _profTeamItemMgr;
	protected ProfileTeamQuestManager _profTeamQuestMgr;
	/// <summary>
	/// Every key is seeded with null so the typed getters never hit a missing key and the
	/// all-window loops can skip empty slots. A slot holds a live window only between its creation
	/// and its release.
	/// </summary>
	protected Dictionary<_TEAM_WINDOW, ITeamWindowComponent> _aWindowDict = new Dictionary<_TEAM_WINDOW, ITeamWindowComponent>()
	{
		{ _TEAM_WINDOW.JOIN_MENU, null },
		{ _TEAM_WINDOW.TEAM_SEARCH, null },
		{ _TEAM_WINDOW.INFO_TOP, null },
		{ _TEAM_WINDOW.MVP_ANNOUNCE, null },
		{ _TEAM_WINDOW.LEVEL_UP, null },
		{ _TEAM_WINDOW.MEMBER_LIST, null },
		{ _TEAM_WINDOW.BOARD, null },
		{ _TEAM_WINDOW.INVITE, null },
		{ _TEAM_WINDOW.CREATE_TEAM, null },
		{ _TEAM_WINDOW.SHOP, null },
		{ _TEAM_WINDOW.ITEM_LIST, null },
		{ _TEAM_WINDOW.LOTTERY, null },
		{ _TEAM_WINDOW.QUEST_LIST, null },
	};
	/// <summary>
	/// Each typed property casts its slot with 'as', so an empty slot, or one holding another type,
	/// reads as null.
	/// </summary>
	protected TeamJoinMenuWindow m_teamJoinMenuWindow
	{
		get { return _aWindowDict[_TEAM_WINDOW.JOIN_MENU] as TeamJoinMenuWindow; }
		set { _aWindowDict[_TEAM_WINDOW.JOIN_MENU] = value; }
	}
	protected TeamSearchWindow m_teamSearchWindow
	{
		get { return _aWindowDict[_TEAM_WINDOW.TEAM_SEARCH] as TeamSearchWindow; }
		set { _aWindowDict[_TEAM_WINDOW.TEAM_SEARCH] = value; }
	}
	protected TeamInfoTopWindow m_infoTopWindow
	{
		get { return _aWindowDict[_TEAM_WINDOW.INFO_TOP] as TeamInfoTopWindow; }
		set { _aWindowDict[_TEAM_WINDOW.INFO_TOP] = value; }
	}
	protected TeamMemberListWindow m_teamMemberListWindow
	{
		get { return _aWindowDict[_TEAM_WINDOW.MEMBER_LIST] as TeamMemberListWindow; }
		set { _aWindowDict[_TEAM_WINDOW.MEMBER_LIST] = value; }
	}
	protected TeamMemberBoard m_teamBoardList
	{
		get { return _aWindowDict[_TEAM_WINDOW.BOARD] as TeamMemberBoard; }
		set { _aWindowDict[_TEAM_WINDOW.BOARD] = value; }
	}
	protected TeamInviteConfirmWindow m_inviteWindow
	{
		get { return _aWindowDict[_TEAM_WINDOW.INVITE] as TeamInviteConfirmWindow; }
		set { _aWindowDict[_TEAM_WINDOW.INVITE] = value; }
	}
	protected TeamCreateTeamWindow m_createTeam
	{
		get { return _aWindowDict[_TEAM_WINDOW.CREATE_TEAM] as TeamCreateTeamWindow; }
		set { _aWindowDict[_TEAM_WINDOW.CREATE_TEAM] = value; }
	}
	protected TeamShopWindow m_shopWindow
	{
		get { return _aWindowDict[_TEAM_WINDOW.SHOP] as TeamShopWindow; }
		set { _aWindowDict[_TEAM_WINDOW.SHOP] = value; }
	}
	protected TeamGetItemListWindow m_itemListWindow
	{
		get { return _aWindowDict[_TEAM_WINDOW.ITEM_LIST] as TeamGetItemListWindow; }
		set { _aWindowDict[_TEAM_WINDOW.ITEM_LIST] = value; }
	}
	protected TeamLotteryMain m_lotteryMain
	{
		get { return _aWindowDict[_TEAM_WINDOW.LOTTERY] as TeamLotteryMain; }
		set { _aWindowDict[_TEAM_WINDOW.LOTTERY] = value; }
	}
	protected TeamQuestMain m_teamQuestList
	{
		get { return _aWindowDict[_TEAM_WINDOW.QUEST_LIST] as TeamQuestMain; }
		set { _aWindowDict[_TEAM_WINDOW.QUEST_LIST] = value; }
	}
	protected TeamMvpAnnounceCaption m_mvpAnnounce
	{
		get { return _aWindowDict[_TEAM_WINDOW.MVP_ANNOUNCE] as TeamMvpAnnounceCaption; }
		set { _aWindowDict[_TEAM_WINDOW.MVP_ANNOUNCE] = value; }
	}
	protected TeamLevelUpCaption m_teamLevelUp
	{
		get { return _aWindowDict[_TEAM_WINDOW.LEVEL_UP] as TeamLevelUpCaption; }
		set { _aWindowDict[_TEAM_WINDOW.LEVEL_UP] = value; }
	}
	private TeamNoticeWindow _noticeWindow;
	private TeamMvpManager _mvpManager = new TeamMvpManager();
	/// <summary>
	/// Taken from ProcessMain's return id at construction. Member-list choice 5 overwrites it with
	/// 61, and m_nextProcessId reports whichever value is current.
	/// </summary>
	private int _nextProcessId = ProcessMain.getInstance().getReturnProecessId();
	public override int m_nextProcessId
	{
		get
		{
			return _nextProcessId;
		}
	}

	public TeamMain()
	{
		// Registration order matters: the join callback is live before _step(_PHASE_RECIEVE_IN)
		// sends the team request.
		ProcessMain.getInstance().addNextProcessEventListener(this);
		_noticeButtonManager = new ButtonManager();
		_noticeButtonManager.initialize(_noticeInputLevel);
		_noticeButtonManager.enable(true);

		ProfileSystem.m_profileUser.m_team.addJoinStatusCallback(_cbJoinStatus);

		_step(_PHASE_RECIEVE_IN);
	}

	/// <summary>
	/// Detaches the display objects and releases the notice window and both profile managers. It
	/// then releases every window slot before dropping the dictionary, resets the team cache and
	/// unregisters the join callback ahead of base.release().
	/// </summary>
	public override void release()
	{
		_selectTeamInfo = null;
		if (_mainSpr != null)
		{
			ZnUtils.removeParent(_mainSpr);
			_mainSpr = null;
		}
		if (_windowSpr != null)
		{
			ZnUtils.removeParent(_windowSpr);
			_windowSpr = null;
		}
		if (_bgMc != null)
		{
			ZnUtils.removeParent(_bgMc);
			_bgMc = null;
		}
		if (_titleMc != null)
		{
			ZnUtils.removeParent(_titleMc);
			_titleMc = null;
		}
		if (_noticeWindow != null)
		{
			_noticeWindow.release();
			_noticeWindow = null;
		}
		if (_profTeamItemMgr != null)
		{
			_profTeamItemMgr.release();
			_profTeamItemMgr = null;
		}
		if (_profTeamQuestMgr != null)
		{
			_profTeamQuestMgr.release();
			_profTeamQuestMgr = null;
		}
		// Must run before _aWindowDict is nulled, because it walks the dictionary's keys.
		_releaseAllWindow();
		_aWindowDict = null;
		ProfileSystem.m_profileUser.m_team.resetCache();
		ProfileSystem.m_profileUser.m_team.removeJoinStatusCallback(_cbJoinStatus);


		base.release();
	}

	public override bool control()
	{
		// The phase handler runs before the window ticks. A window created by a _step call inside
		// a handler therefore gets its first control() in the same frame.
		switch (_phase)
		{
		case _PHASE_RECIEVE_IN:			_controlReceiveIn();			break;
		case _PHASE_LOADING:			_controlLoading();				break;
		case _PHASE_OPEN:				_controlOpen();					break;
		case _PHASE_SCRIPT:				_controlEventScript();			break;
		case _PHASE_RELOAD:				_controlReload();				break;
		case _PHASE_RELOAD_SCRIPT:		_controlReloadScript();			break;
		case _PHASE_MVP:				_controlMvp();					break;
		case _PHASE_LEVEL_UP:			_controlLevelUp();				break;
		case _PHASE_NOTIFY:				_controlNotify();				break;
		case _PHASE_JOIN_MENU:			_controlJoinMenu();				break;
		case _PHASE_JOIN_MENU_CLOSE:	_controlJoinMenuClose();		break;
		case _PHASE_TEAM_SEARCH:		_controlTeamSearch();			break;
		case _PHASE_CREATE_TEAM:		_controlCreateTeam();			break;
		case _PHASE_INFO_TOP:			_controlInfoTop();				break;
		case _PHASE_INFO_TOP_CLOSE:		_controlInfoTopClose();			break;
		case _PHASE_MEMBER_LIST:		_controlMemberList();			break;
		case _PHASE_BOARD_LIST:			_controlBoardList();			break;
		case _PHASE_INVITE:				_controlInvite();				break;
		case _PHASE_SHOP:				_controlShop();					break;
		case _PHASE_ITEM_LIST:			_controlItemList();				break;
		case _PHASE_LOTTERY:			_controlLottery();				break;
		case _PHASE_QUEST:				_controlQuestList();			break;
		case _PHASE_OUT:				_controlOut();					break;
		// Exits before the window and notice ticks, so nothing updates once the wipe-out has
		// finished.
		case _PHASE_EXIT:				
			return false;
		}
		foreach (var window in _aWindowDict.Values)
		{
			if (window != null)
			{
				window.control();
			}
		}

		if (_noticeWindow != null)
		{
			_noticeWindow.control();
		}

		return true;
	}

	protected void _step(int phase)
	{
		// Re-entering the current phase does nothing. For example, _cbJoinStatus(true) during
		// _PHASE_JOIN_MENU_CLOSE does not close the windows again. _phase is assigned before the
		// entry method runs, so an entry method that calls _step itself, as _stepMvp does, leaves
		// the later phase in place.
		if (_phase == phase)
		{
			return;
		}
		_phase = phase;

		switch (phase)
		{
		case _PHASE_RECIEVE_IN:			_stepReceiveIn();			break;
		case _PHASE_LOADING:			_stepLoading();				break;
		case _PHASE_OPEN:				_stepOpen();				break;
		case _PHASE_SCRIPT:				_stepEventScript();			break;
		case _PHASE_RELOAD:				_stepReload();				break;
		case _PHASE_RELOAD_SCRIPT:		_stepReloadScript();		break;
		case _PHASE_MVP:				_stepMvp();					break;
		case _PHASE_LEVEL_UP:			_stepLevelUp();				break;
		case _PHASE_NOTIFY:				_stepNotify();				break;
		case _PHASE_JOIN_MENU:			_stepJoinMenu();			break;
		case _PHASE_JOIN_MENU_CLOSE:	_stepJoinMenuClose();		break;
		case _PHASE_TEAM_SEARCH:		_stepTeamSearch();			break;
		case _PHASE_CREATE_TEAM:		_stepCreateTeam();			break;
		case _PHASE_INFO_TOP:			_stepInfoTop();				break;
		case _PHASE_INFO_TOP_CLOSE:		_stepInfoTopClose();		break;
		case _PHASE_MEMBER_LIST:		_stepMemberList();			break;
		case _PHASE_BOARD_LIST:			_stepBoardList();			break;
		case _PHASE_INVITE:				_stepInvite();				break;
		case _PHASE_SHOP:				_stepShop();				break;
		case _PHASE_ITEM_LIST:			_stepItemList();			break;
		case _PHASE_LOTTERY:			_stepLottery();				break;
		case _PHASE_QUEST:				_stepQuestList();			break;
		case _PHASE_OUT:				_stepOut();					break;
		}
	}


	/// <summary>
	/// 受信.
	/// </summary>
	protected void _stepReceiveIn()
	{
		// The input level stays on while the request is in flight. _stepEventScript ends it.
		InputManager.getInstance().startTypeLevel(_noticeInputLevel);
		NetMediator.getInstance().request(new NetTaskTeamIn(_cbReceiveIn));
	}
	protected void _controlReceiveIn()
	{
		//NOP
	}
	protected void _cbReceiveIn(NetResult res)
	{
		// Records which data the screen was built from, for later _isCacheUpdated checks.
		_lastUpdateTime = ProfileSystem.m_profileUser.m_team.m_lastReceivedTime;

		_step(_PHASE_LOADING);
	}


	/// <summary>
	/// ロード.
	/// </summary>
	protected void _stepLoading()
	{
		LoadingDisp.getInstance().show(true, true);
		// _controlLoading polls until these loads and both managers' m_bInit are done.
		ResourceManager.getInstance().load(SWF_RESOURCE_PATH);
		ResourceManager.getInstance().load(SWF_RESOURCE_COMMON_PATH);
		AsSoundManager.getInstance().loadBgmResource((int)eBgmID.M0042);
		
		_profTeamItemMgr = new ProfileTeamItemManager();
		_profTeamItemMgr.load();
		
		_profTeamQuestMgr = new ProfileTeamQuestManager();
		_profTeamQuestMgr.load();
	}
	protected void _controlLoading()
	{
		if (ResourceManager.getInstance().isLoaded() &&
		    _profTeamItemMgr.m_bInit &&
			_profTeamQuestMgr.m_bInit)
		{
			LoadingDisp.getInstance().hide();
			_setup();
			
			//MVP時はBGM流さない
			if (ProfileSystem.m_profileUser.m_team.m_bMvpHoner &&
			    (!ProfileSystem.m_profileUser.m_team.m_bTeamJoined ||
			 	!EventScriptManager.getInstance().hasEventByTriggerId(2202)))
			{
				_fadeOutBgm();
			}
			else
			{
				_playBgm();
			}

			// The grand menu is shown but stays disabled until _endScript enables it.
			ProcessMain.getInstance().m_grandmenu.visible(true);
			ProcessMain.getInstance().m_grandmenu.enable(false);
			if (ProfileSystem.m_profileUser.m_team.m_bTeamJoined)
			{
				_openInfoTop();
				// On return from process 61, info top is built but disabled, and the member list
				// opens over it straight away. _stepMemberList later reuses this instance instead
				// of creating another.
				if (_isComeBackFromOtherHome())
				{
					m_infoTopWindow.enable(false);
					if (m_teamMemberListWindow == null)
					{
						m_teamMemberListWindow = new TeamMemberListWindow(_windowSpr, AScomp.toString(ProfileSystem.getInstance().m_inquiryId), _mvpManager);
					}
					m_teamMemberListWindow.open();
				}
			}
			else
			{
				_openJoinMenu();
			}

			_step(_PHASE_OPEN);
		}
	}
	protected void _setup()
	{
		// Children are added in this order: background, main sprite, title bar, window sprite.
		// Windows are parented to either _mainSpr or _windowSpr.
		_bgMc = ResourceManager.getInstance().createResource("bgMc", SWF_RESOURCE_PATH);
		addChild(_bgMc);

		_mainSpr = new pumpkin.display.Sprite();
		addChild(_mainSpr);

		_titleMc = ResourceManager.getInstance().createResource("titleMc", SWF_RESOURCE_PATH);
		addChild(_titleMc);
		_titleMc.StopLabel("stay");
		TextControl.setIdText(_titleMc.getChildByTree("titleBarMc.titleMc.textDt"), (uint)TeamBasicInfo.UI_TEXT_ID.TEAM_FACILITY_TITLE, false, true);

		_windowSpr = new pumpkin.display.Sprite();
		addChild(_windowSpr);

		_backBtnMc = _titleMc.getChildByTree("titleBarMc.backBtn") as pumpkin.display.MovieClip;
		TextControl.setIdText(_backBtnMc.getChildByTree("textMc.textDt"), (uint)UiTextData.FIXED_TEXT_ID.BACK, false, true);
		// Back button centre in global space. A button at (10,20) sized 100x40 gives (60,40).
		_fadeoutPos = new AsPoint(_backBtnMc.localToGlobal(Vector2.zero));
		_fadeoutPos.x += _backBtnMc.width / 2;
		_fadeoutPos.y += _backBtnMc.height / 2;

		pumpkin.display.MovieClip heroesBtn = _titleMc.getChildByTree("titleBarMc.otherTeamBtn") as pumpkin.display.MovieClip;
		// The other-team button is hidden whenever the SWF contains it.
		if (heroesBtn != null)	heroesBtn.visible = false;
	}
	protected void _stepOpen()
	{
		ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);
	}
	protected void _controlOpen()
	{
		// Waits for the wipe-in before any event script may start.
		if (ProcessMain.getInstance().isWipeStop())
		{
			_step(_PHASE_SCRIPT);
		}
	}


	/// <summary>
	/// イベントスクリプト.
	/// </summary>
	protected void _stepEventScript()
	{
		// Input level ends here so that a script can take input. _endScript restarts it.
		InputManager.getInstance().endTypeLevel(_noticeInputLevel);

		// Tries the not-joined trigger first, then the member-list trigger. Each predicate accepts
		// only when the join state matches, and when it does it disables the grand menu and all
		// windows. If a script starts, its completion arrives through _cbEndEventScript. If none
		// starts, _endScript runs at once.
		if (EventScriptManager.getInstance().checkStart(
				_cbEndEventScript,
				(uint)EventScriptManager.TRIGGER_CODE.NOT_JOIN_TEAM_MENU,
				(eventId, aArg) =>
				{
					//チーム未加入の場合に実行
					if (!ProfileSystem.m_profileUser.m_team.m_bTeamJoined)
					{
						ProcessMain.getInstance().m_grandmenu.enable(false);
						_enableAllWindow(false);
						return true;
					}
					return false;
				}))
		{
			//チーム未加入スクリプトの開始
			return;
		}
		else if (EventScriptManager.getInstance().checkStart(
				_cbEndEventScript,
				(uint)EventScriptManager.TRIGGER_CODE.TEAM_MEMBER_LIST,
				(eventId, aArg) =>
				{
					//チーム加入時に実行
					if (ProfileSystem.m_profileUser.m_team.m_bTeamJoined)
					{
						ProcessMain.getInstance().m_grandmenu.enable(false);
						_enableAllWindow(false);
						return true;
					}
					return false;
				}))
		{
			//チーム加入スクリプトの開始
			return;
		}
		else
		{
			_endScript();
		}
		
		return;
	}
	protected void _controlEventScript()
	{
		//NOP
	}
	protected void _cbEndEventScript(int value)
	{
		_endScript();
	}
	/// <summary>
	/// Every route goes through _PHASE_MVP, which then chains to level-up and notify before
	/// reaching the stored target.
	/// </summary>
	protected void _endScript()
	{
		InputManager.getInstance().startTypeLevel(_noticeInputLevel);
		ProcessMain.getInstance().m_grandmenu.enable(true);
		
		if (ProfileSystem.m_profileUser.m_team.m_bTeamJoined)
		{
			// A joined user returning from process 61 lands on the member list the first time.
			// Later passes land on info top.
			if (_isComeBackFromOtherHome() &&
				!_bShowedMemberList)
			{
				_stepNext(_PHASE_MVP, _PHASE_MEMBER_LIST);
			}
			else
			{
				_stepNext(_PHASE_MVP, _PHASE_INFO_TOP);
			}
		}
		else
		{
			_stepNext(_PHASE_MVP, _PHASE_JOIN_MENU);
		}
	}


	/// <summary>
	/// リロード.
	/// </summary>
	protected void _stepReload()
	{
		InputManager.getInstance().startTypeLevel(_noticeInputLevel);
		// Same team request as the receive phase, but the callback continues to the reload script
		// instead of loading.
		NetMediator.getInstance().request(new NetTaskTeamIn(_cbReload));
	}
	protected void _controlReload()
	{
		//NOP
	}
	protected void _cbReload(NetResult res)
	{
		_lastUpdateTime = ProfileSystem.m_profileUser.m_team.m_lastReceivedTime;

		//表示させる為の無理矢理な処理
		if(m_infoTopWindow != null && ProfileSystem.m_profileUser.m_team.m_bTeamJoined)
		{
			m_infoTopWindow.updateTeamInfo(true);
		}

		_step(_PHASE_RELOAD_SCRIPT);
	}


	/// <summary>
	/// リロード後のイベントスクリプト.
	/// </summary>
	protected void _stepReloadScript()
	{
		// Only the member-list trigger is checked here. The not-joined trigger runs only on first
		// entry.
		InputManager.getInstance().endTypeLevel(_noticeInputLevel);
		if (EventScriptManager.getInstance().checkStart(
				_cbEndEventScript,
				(uint)EventScriptManager.TRIGGER_CODE.TEAM_MEMBER_LIST,
				(eventId, aArg) =>
				{
					//チーム加入時に実行
					if (ProfileSystem.m_profileUser.m_team.m_bTeamJoined)
					{
						ProcessMain.getInstance().m_grandmenu.enable(false);
						_enableAllWindow(false);
						return true;
					}
					return false;
				}))
		{
			//チーム加入スクリプトの開始
			return;
		}
		else
		{
			_endReloadScript();
		}
		
		return;
	}
	protected void _controlReloadScript()
	{
		//NOP
	}
	protected void _cbEndEventReloadScript()
	{
		_endReloadScript();
	}
	protected void _endReloadScript()
	{
		InputManager.getInstance().startTypeLevel(_noticeInputLevel);
		
		if (ProfileSystem.m_profileUser.m_team.m_bTeamJoined)
		{
			_stepNext(_PHASE_MVP, _PHASE_INFO_TOP);
		}
		else
		{
			// A user who is no longer in a team skips the MVP step and leaves through _PHASE_OUT
			// after level-up and notice. _controlNotify sends them to info-top close instead if
			// info top is open.
			_stepNext(_PHASE_LEVEL_UP, _PHASE_OUT);
		}
	}

	protected void _stepMvp()
	{
		// No pending honour: go straight to the level-up check.
		if(!ProfileSystem.m_profileUser.m_team.m_bMvpHoner)
		{
			_step(_PHASE_LEVEL_UP);
			return;
		} 
		else 
		{
			_fadeOutBgm();
			// Clearing the flag here keeps the caption from showing again on later reloads.
			ProfileSystem.m_profileUser.m_team.m_bMvpHoner = false;
			ProcessMain.getInstance().m_grandmenu.enable(false);
			_enableAllWindow(false);
			m_mvpAnnounce = new TeamMvpAnnounceCaption(_noticeButtonManager, this, ProfileSystem.m_profileUser.m_team.m_aTeamMvpInfo, ProfileSystem.m_profileUser.m_team.m_aTeamOwnedMvpId, _mvpManager);
			m_mvpAnnounce.open();
		}
	}

	protected void _controlMvp()
	{
		// Stays in this phase until the caption reports m_bClosed.
		if(m_mvpAnnounce.m_bClosed)
		{
			m_mvpAnnounce.release();
			m_mvpAnnounce = null;
			ProcessMain.getInstance().m_grandmenu.enable(true);
			
			_step(_PHASE_LEVEL_UP);
		}
	}

	protected void _stepLevelUp()
	{
		// Caption shows only when a level-up is pending. Its callback restarts the BGM, which the
		// MVP step may have faded.
		if(ProfileSystem.m_profileUser.m_team.m_bHasLevelUp)
		{
			_enableAllWindow(false);
			ProcessMain.getInstance().m_grandmenu.enable(false);

			m_teamLevelUp = new TeamLevelUpCaption(_noticeButtonManager, this,
			                                       ProfileSystem.m_profileUser.m_team.m_teamInfo.m_level,
			                                       ProfileSystem.m_profileUser.m_team.m_levelDiff,
			                                       _profTeamItemMgr,
                                                   () => {
				_playBgm();
			});
			// Resetting the level diff keeps the same level-up from showing again on the next
			// pass.
			ProfileSystem.m_profileUser.m_team.initializeLevelDiff();
		}
		else
		{
			// No level-up: resume BGM and go straight to the notice step.
			_playBgm();
			_step(_PHASE_NOTIFY);
		}
	}

	protected void _controlLevelUp()
	{
		if(m_teamLevelUp.m_bClosed)
		{
			_enableAllWindow(true);
			ProcessMain.getInstance().m_grandmenu.enable(true);

			m_teamLevelUp.release();
			m_teamLevelUp = null;
			_step(_PHASE_NOTIFY);
		}
	}

	protected void _stepNotify()
	{
		// Created on each entry. _controlNotify releases it once m_bEnd is set.
		_noticeWindow = new TeamNoticeWindow(_windowSpr, null);
	}

	protected void _controlNotify()
	{
		if(_noticeWindow.m_bEnd)
		{
			InputManager.getInstance().endTypeLevel(_noticeInputLevel);

			_noticeWindow.release();
			_noticeWindow = null;

			// A team lost during the chain, with info top still open, goes through info-top close,
			// which drops team info before leaving. Otherwise the phase stored by _stepNext
			// follows.
			if (m_infoTopWindow != null &&
				!ProfileSystem.m_profileUser.m_team.m_bTeamJoined)
			{
				_step(_PHASE_INFO_TOP_CLOSE);
			}
			else
			{
				_step(_nextPhase);
			}
		}
	}
	
	protected void _stepJoinMenu()
	{
		m_teamJoinMenuWindow.enable(true, ProfileSystem.m_profileUser.m_team.m_isTeamJoinLimited);
	}
	
	protected void _controlJoinMenu()
	{
		// Re-applied every frame, so a change to m_isTeamJoinLimited while the menu is open
		// updates the create button.
		if (ProfileSystem.m_profileUser.m_team.m_isTeamJoinLimited)
		{
			m_teamJoinMenuWindow.teamCreateBtnEnable(false);
		}
		else
		{
			m_teamJoinMenuWindow.teamCreateBtnEnable(true);
		}

		if (m_teamJoinMenuWindow.m_bSelected)
		{
			int selectId = m_teamJoinMenuWindow.m_selectId;
			m_teamJoinMenuWindow.resetSelect();

			// 0 opens search, 1 opens team creation and 2 leaves. Other ids are cleared by
			// resetSelect and ignored.
			switch (selectId)
			{
			case 0:
				_step(_PHASE_TEAM_SEARCH);
				break;
			case 1:
				_step(_PHASE_CREATE_TEAM);
				break;
			case 2:
				_step(_PHASE_OUT);
				break;
			}
		}
	}
	
	protected void _openJoinMenu()
	{
		m_teamJoinMenuWindow = new TeamJoinMenuWindow(_mainSpr, _backBtnMc);
		m_teamJoinMenuWindow.open();
	}
	
	
	protected void _stepJoinMenuClose()
	{
		// Asks every open window to close. _controlJoinMenuClose waits for all of them before
		// releasing.
		_closeAllWindow();
	}

	protected void _controlJoinMenuClose()
	{
		if(_isClosedAllWindow())
		{
			_releaseAllWindow();
			// After release, the reload re-requests team data, and _endReloadScript routes by the
			// new join state.
			_step(_PHASE_RELOAD);
		}
	}

	protected void _stepTeamSearch()
	{
		m_teamJoinMenuWindow.enable(false);
		// An existing search window is kept as is, so coming back to this phase does not build a
		// second one.
		if(m_teamSearchWindow == null)
		{
			m_teamSearchWindow = new TeamSearchWindow(_windowSpr, _backBtnMc);
			m_teamSearchWindow.open();
		}
	}
	
	protected void _controlTeamSearch()
	{
		if (m_teamSearchWindow.m_bSelected)
		{
			int selectId = m_teamSearchWindow.m_selectId;
			m_teamSearchWindow.resetSelect();
			// 0 only asks the window to close. The m_bClosed check below then releases it and
			// returns to the join menu, possibly in the same frame. 1 means a team was joined.
			switch(selectId)
			{
			case 0:
				m_teamSearchWindow.close();
				break;
			case 1:
				_step(_PHASE_JOIN_MENU_CLOSE);
				break;
			}
		}

		if (m_teamSearchWindow.m_bClosed)
		{
			m_teamSearchWindow.release();
			m_teamSearchWindow = null;
			_step(_PHASE_JOIN_MENU);
		}
	}
	protected void _stepCreateTeam()
	{
		m_teamJoinMenuWindow.enable(false);
		// The window is not opened here. _controlCreateTeam polls m_bClosed.
		m_createTeam = new TeamCreateTeamWindow(_mainSpr, _windowSpr, _backBtnMc);
	}
	protected void _controlCreateTeam()
	{
		if (m_createTeam.m_bClosed)
		{
			// The window is still in its slot while _step runs, so _stepJoinMenuClose's close-all
			// reaches it before it is released and nulled.
			bool bCreateTeam = m_createTeam.m_bCreateTeam;
			if(bCreateTeam)
			{
				_step(_PHASE_JOIN_MENU_CLOSE);
			}
			else
			{
				_step(_PHASE_JOIN_MENU);
			}

			m_createTeam.release();
			m_createTeam = null;
		}
	}

	protected void _stepInfoTop()
	{
		// Re-enables every window disabled earlier by captions or scripts, then builds info top
		// only when absent.
		_enableAllWindow(true);
		if(m_infoTopWindow == null)
		{
			_openInfoTop();
		}

		//受信データからアイコン情報更新
		List<int> aTeamNewIconId = ProfileSystem.m_profileUser.m_team.m_aTeamNewIconId;
		m_infoTopWindow.updateNewIcon(aTeamNewIconId);
	}
	protected void _controlInfoTop()
	{
		if (m_infoTopWindow.m_bSelected)
		{
			int selectId = m_infoTopWindow.m_selectId;
			m_infoTopWindow.resetSelect();

			// 0 quests, 1 board, 2 members, 5 shop, 6 item list, 7 invite, 8 lottery, 9 reload and
			// 10 back. 3 and 4 both turn off the team festival banner and close info top. Unlisted
			// ids are ignored.
			switch(selectId)
			{
			case 0://クエスト一覧
				_step(_PHASE_QUEST);
				break;
			case 1://掲示板
				_step(_PHASE_BOARD_LIST);
				break;
			case 2://メンバー一覧
				_step(_PHASE_MEMBER_LIST);
				break;
			case 3:
			case 4://Gメンユニットガチャ
				FestivalBanner.disableTeamEvent();
				_step(_PHASE_INFO_TOP_CLOSE);
				break;
			case 5://ショップ
				_step(_PHASE_SHOP);
				break;
			case 6:  // アイテム獲得一覧
				_step(_PHASE_ITEM_LIST);
				break;
			case 8:  // 福引き
				_step(_PHASE_LOTTERY);
				break;
			case 7: //追加
				_step(_PHASE_INVITE);
				break;
			case 9: //リロード
				_reloadTeamTop();
				break;
			case 10: //戻る
				_step(_PHASE_OUT);
				break;
			}
		}
	}

	protected void _openInfoTop()
	{
		List<int> aTeamNewIconId = ProfileSystem.m_profileUser.m_team.m_aTeamNewIconId;
		m_infoTopWindow = new TeamInfoTopWindow(_mainSpr, _windowSpr, _backBtnMc, aTeamNewIconId);
		// _openInfoTop runs both at load time and from _stepInfoTop when no window exists.
		m_infoTopWindow.open();
	}

	protected void _stepInfoTopClose()
	{
		// Info-top close disables input to every window, drops the join callback and team info,
		// and then leaves through _PHASE_OUT on the next frame.
		_enableAllWindow(false);
		ProfileSystem.m_profileUser.m_team.removeJoinStatusCallback(_cbJoinStatus);
		ProfileSystem.m_profileUser.m_team.resetTeamInfo();
	}

	protected void _controlInfoTopClose()
	{
		_step(_PHASE_OUT);
	}

	protected void _stepMemberList()
	{
		// The flag is set whenever the list opens, including the automatic open after returning
		// from process 61.
		_bShowedMemberList = true;
		m_infoTopWindow.enable(false);
		// The list may already exist from the return-from-process-61 path in _controlLoading. In
		// that case it is only re-enabled.
		if(m_teamMemberListWindow == null)
		{
			m_teamMemberListWindow = new TeamMemberListWindow(_windowSpr, AScomp.toString(ProfileSystem.getInstance().m_inquiryId), _mvpManager);
			m_teamMemberListWindow.open();
		}
		else
		{
			m_teamMemberListWindow.enable(true);
		}
	}
	protected void _controlMemberList()
	{
		if (m_teamMemberListWindow.m_bMenuSelected)
		{
			int selectId = m_teamMemberListWindow.m_selectMenuId;
			m_teamMemberListWindow.resetSelect();

			// 1–4 and 10 refresh info top and the list in place. 11 closes info top. 5 switches
			// the next process to 61 and wipes out from the selected entry when one exists. Any
			// other id trips the debug assertion.
			switch(selectId)
			{
			case 1: //MVP
			case 2: //脱退
			case 3: //解散
			case 4: //バトル
			case 10://脱退済み
				m_infoTopWindow.updateTeamInfo(false);
				m_teamMemberListWindow.updateList();
				break;
			case 11: //閉じるだけ
				_step(_PHASE_INFO_TOP_CLOSE);
				break;
			case 5: //検索から
				_fadeoutPos = (m_teamMemberListWindow.m_selectPos != null) ? m_teamMemberListWindow.m_selectPos : _fadeoutPos;
				_nextProcessId = 61;
				_step(_PHASE_OUT);
				break;
			default:
				DebugUtil.assert(false, Printf.printf("定義されていないIDです selectID %d", selectId));
				break;
			}
		}
		else if (m_teamMemberListWindow.m_bClosed)
		{
			// On close, the list is released, info top takes input again and _reloadTeamTop
			// decides how much to refresh.
			m_teamMemberListWindow.release();
			m_teamMemberListWindow = null;

			m_infoTopWindow.enable(true);
			_reloadTeamTop();
		}
	}
	
	protected void _stepBoardList()
	{
		m_infoTopWindow.enable(false);
		// The grand menu stays disabled while the board is open and is re-enabled only on a normal
		// close.
		m_teamBoardList = new TeamMemberBoard(false);
		ProcessMain.getInstance().m_grandmenu.enable(false);
	}
	protected void _controlBoardList()
	{
		if (m_teamBoardList.m_bClosed)
		{
			// Team-out leaves the board in its slot, to be released by release(), and heads for
			// info-top close. Otherwise info top is restored and refreshed.
			if (m_teamBoardList.m_bTeamOut)
			{
				_step(_PHASE_INFO_TOP_CLOSE);
			}
			else
			{
				m_infoTopWindow.enable(true);
				m_teamBoardList.release();
				m_teamBoardList = null;

				ProcessMain.getInstance().m_grandmenu.enable(true);
				_reloadTeamTop();
			}
		}
	}
	
	protected void _stepInvite()
	{
		m_infoTopWindow.enable(false);
		// The invite target comes from info top, so info top must exist before this phase.
		TeamInvitePlayerProfileInfo playerProfile = m_infoTopWindow.m_invitePlayerProfile;
		m_inviteWindow = new TeamInviteConfirmWindow(_windowSpr, playerProfile);
		m_inviteWindow.open();
	}
	protected void _controlInvite()
	{
		if (m_inviteWindow.m_bClosed)
		{
			if (m_inviteWindow.m_bTeamOut)
			{
				_step(_PHASE_INFO_TOP_CLOSE);
			}
			else
			{
				m_infoTopWindow.enable(true);
				m_inviteWindow.release();
				m_inviteWindow = null;

				_reloadTeamTop();
			}
		}
	}



	protected void _stepQuestList()
	{
		m_infoTopWindow.enable(false);
		m_teamQuestList = new TeamQuestMain(_windowSpr, _backBtnMc, _profTeamQuestMgr);
		m_teamQuestList.open();
	}
	protected void _controlQuestList()
	{
		if (m_teamQuestList.m_bClosed)
		{
			// m_bError on the quest list is handled like m_bTeamOut on the other sub-windows: it
			// leads to info-top close.
			if (m_teamQuestList.m_bError)
			{
				_step(_PHASE_INFO_TOP_CLOSE);
			}
			else
			{
				m_infoTopWindow.enable(true);
				m_teamQuestList.release();
				m_teamQuestList = null;
				_reloadTeamTop();
			}
		}
	}

	protected void _stepShop()
	{
		m_infoTopWindow.enable(false);
		// Shop and item list share _profTeamItemMgr, loaded during _stepLoading.
		m_shopWindow = new TeamShopWindow(_windowSpr, _profTeamItemMgr);
		m_shopWindow.open();
	}
	protected void _controlShop()
	{
		if (m_shopWindow.m_bClosed)
		{
			if (m_shopWindow.m_bTeamOut)
			{
				_step(_PHASE_INFO_TOP_CLOSE);
			}
			else
			{
				m_infoTopWindow.enable(true);
				m_shopWindow.release();
				m_shopWindow = null;
				_reloadTeamTop();
			}
		}
	}

	protected void _stepItemList()
	{
		m_infoTopWindow.enable(false);
		m_itemListWindow = new TeamGetItemListWindow(_windowSpr, _profTeamItemMgr);
		m_itemListWindow.open();
	}
	protected void _controlItemList()
	{
		if (m_itemListWindow.m_bClosed)
		{
			if (m_itemListWindow.m_bTeamOut)
			{
				_step(_PHASE_INFO_TOP_CLOSE);
			}
			else
			{
				m_infoTopWindow.enable(true);
				m_itemListWindow.release();
				m_itemListWindow = null;
				_reloadTeamTop();
			}
		}
	}

	protected void _stepLottery()
	{
		ProcessMain.getInstance().m_grandmenu.enable(false);
		m_infoTopWindow.enable(false);
		m_lotteryMain = new TeamLotteryMain(_windowSpr);
		m_lotteryMain.open();
	}
	protected void _controlLottery()
	{
		if (m_lotteryMain.m_bClosed)
		{
			// The lottery re-enables the grand menu before the team-out check, so the menu is
			// enabled on both paths.
			ProcessMain.getInstance().m_grandmenu.enable(true);
			if (m_lotteryMain.m_bTeamOut)
			{
				_step(_PHASE_INFO_TOP_CLOSE);
			}
			else
			{
				m_infoTopWindow.enable(true);
				m_lotteryMain.release();
				m_lotteryMain = null;
				_reloadTeamTop();
			}
		}
	}


	protected void _stepOut()
	{
		// Window, global and grand-menu input are all turned off before the wipe-out starts at
		// _fadeoutPos.
		_enableAllWindow(false);
		InputManager.getInstance().inputEnable(false, 0);
		ProcessMain.getInstance().m_grandmenu.enable(false);
		ProcessMain.getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME, _fadeoutPos);
	}
	protected void _controlOut()
	{
		if (ProcessMain.getInstance().isWipeStop())
		{
			// Global input is restored only after the wipe finishes, just before control() starts
			// returning false.
			InputManager.getInstance().inputEnable(true, 0);
			
			_step(_PHASE_EXIT);
		}
	}


	protected bool _isComeBackFromOtherHome()
	{
		// True only when the previous process id is 61.
		if (ProcessMain.getInstance().m_prevProcessId == 61)
		{
			return true;
		}
		return false;
	}

	protected bool _isCacheUpdated
	{
		get
		{
			// Strictly newer data counts as updated. With last 100 and received 120 it is true;
			// equal values give false.
			return _lastUpdateTime < ProfileSystem.m_profileUser.m_team.m_lastReceivedTime;
		}
	}

	/// <summary>
	/// Every sub-window close ends here. A server reload flag triggers a full re-request. Newer
	/// cached data refreshes info top and records its time. Either of the last two branches then
	/// runs the reload script.
	/// </summary>
	private void _reloadTeamTop()
	{
		if (ProfileSystem.m_profileUser.m_team.m_bReload)
		{
			_step(_PHASE_RELOAD);
		}
		else if(_isCacheUpdated)
		{
			//受信データからキャラクター画像・時間表示・名前等更新
			m_infoTopWindow.updateTeamInfo(true);
			_lastUpdateTime = ProfileSystem.m_profileUser.m_team.m_lastReceivedTime;
			_step(_PHASE_RELOAD_SCRIPT);
		}
		else
		{
			_step(_PHASE_RELOAD_SCRIPT);
		}
	}

	private void _stepNext(int phase, int nextPhase)
	{
		// _nextPhase is stored before stepping, so the MVP, level-up and notice chain reads the
		// intended target.
		_nextPhase = nextPhase;
		_step(phase);
	}



	private void _enableAllWindow(bool bEnable)
	{
		foreach (var window in _aWindowDict.Values)
		{
			if (window != null)
			{
				window.enable(bEnable);
			}
		}
	}
	private void _closeAllWindow()
	{
		foreach (var window in _aWindowDict.Values)
		{
			if (window != null)
			{
				window.close();
			}
		}
	}
	/// <summary>
	/// Empty slots count as closed, so a dictionary with no windows reports true.
	/// </summary>
	private bool _isClosedAllWindow()
	{
		foreach (var window in _aWindowDict.Values)
		{
			if (window != null && !window.m_bClosed)
			{
				return false;
			}
		}
		return true;
	}
	private void _releaseAllWindow()
	{
		// Iterates a copied key list because writing to a slot while enumerating the live key
		// collection would invalidate the enumerator. Every slot ends up null.
		foreach (_TEAM_WINDOW window in _aWindowDict.Keys.ToList())
		{
			if (_aWindowDict.ContainsKey(window) &&
			    _aWindowDict[window] != null)
			{
				_aWindowDict[window].release();
			}
			_aWindowDict[window] = null;
		}
	}

	protected void _cbBackCloseMenu()
	{
		_step(_PHASE_OUT);
	}


	// ============================================================

	// ProcessMain.NextProcessEventListener override
	public bool canNext() { return true; }
	// ProcessMain.NextProcessEventListener override
	public bool canNextContinue() { return true; }

	private void _playBgm()
	{
		// Plays the screen's BGM and marks it as playing so the next _fadeOutBgm takes effect.
		AsSoundManager.getInstance().playBgm((int)eBgmID.M0042, 1000);
		_bBgmPlaying = true;
	}
	
	private void _fadeOutBgm()
	{
		// Fades only when the BGM is marked as playing, so repeated calls fade once.
		if (_bBgmPlaying)
		{
			AsSoundManager.getInstance().fadeOutBgm(21, false);
			_bBgmPlaying = false;
		}
	}

	private void _cbJoinStatus(bool bJoin)
	{
		// Leaving a team outside the receive and reload phases disables the windows and exits.
		// Those two phases already branch on m_bTeamJoined once data arrives. Joining a team
		// closes the join-menu windows and reloads.
		if (!bJoin &&
		    _phase != _PHASE_RECIEVE_IN &&
		    _phase != _PHASE_RELOAD)
		{
			_enableAllWindow(false);
			_step(_PHASE_OUT);
		}
		else if (bJoin)
		{
			_step(_PHASE_JOIN_MENU_CLOSE);
		}
	}

}
