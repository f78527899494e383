/*
 * Runs a frame-driven mailbox screen as a phase state machine. The owner calls run() once to leave
 * IDLE, calls control() every frame until isDone() reports DONE, and then calls release().
 * _changePhase runs a phase's one-time setup, and control() runs the same phase's per-frame poll,
 * which moves on when a helper, window, network reply or animation label reports it has finished.
 * Button and list callbacks also jump between phases; _beginButtonSelect and _endButtonSelect push
 * and pop the ButtonManager stack around them. Most actions that change mail (receiving, deleting,
 * expiry, team replies) end in RELOAD, which reconnects the MailboxManager and rebuilds the sorted
 * list for the current tab.
 */
using System.Collections;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

public class MailboxMenu : EventDispatcherEx
{
	/// <summary>
	/// Phase ids only need to be distinct, so the gaps in the numbering have no effect. INVALID has
	/// no case in either switch. Entering it runs no setup, and control() polls nothing, so
	/// progress is left to a window callback such as cbTeamInfoError.
	/// </summary>
	const int _PHASE_INVALID = -1;				// 無効
	const int _PHASE_IDLE = 0;					// 待機
	const int _PHASE_LOAD = 1;					// 初期化
	const int _PHASE_RELOAD = 2;				// リセット
	const int _PHASE_OPEN = 3;					// メール一覧オープン
	const int _PHASE_SELECT = 5;				// ボタン入力
	const int _PHASE_PREVIEW_DETAIL = 8;		// 詳細画像プレビュー
	const int _PHASE_POST_PREVIEW_DETAIL = 9;	// 詳細画像プレビュー後始末
	const int _PHASE_OPEN_DETAIL = 10;			// 選択したメールの詳細
	const int _PHASE_PRE_RECEIVE_ALL = 15;		// 一括受取確認前処理
	const int _PHASE_PRE_RECEIVE_YN = 16;		// 一括受取確認
	const int _PHASE_RECEIVE_ALL = 17;		// 一括受取
	const int _PHASE_POST_RECEIVE_ALL = 18;		// 一括受取後始末
	const int _PHASE_PRE_DELETE_YN = 20;		// 一括削除確認
	const int _PHASE_DELETE = 21;				// 一括削除
	const int _PHASE_CLOSE = 23;				// 閉じる
	const int _PHASE_DONE = 24;					// 終了

	const int _PHASE_GET_STATUS = 30;			// モンスターのステータス取得
	const int _PHASE_STATUS = 31;				// モンスターのステータス
	const int _PHASE_TAB_SELECT = 40;			// タブ切り替え
	const int _PHASE_RECEIVE_EXPIRE = 50;		// 自動受取時間を越えたアイテムがある
	const int _PHASE_TEAM_INFO = 61;			// チームのお誘い
	const int _PHASE_TEAM_INFO_CLOSE = 62;		// チームのお誘い閉じ
	const int _PHASE_TEAM_JOINED = 63;			// チーム参加している

	public static string UI_MAILBOX_SWF = "main/UI_Mailbox.swf";
	/// <summary>
	/// Queues the mailbox SWF with ResourceManager. _changePhase_LOAD calls this, and _control_LOAD
	/// waits on isLoaded() before it builds any UI from the SWF.
	/// </summary>
	public static void loadResourceFile()
	{
		ResourceManager.getInstance().load(UI_MAILBOX_SWF, null, null, false);
	}
	/// <summary>
	/// Takes no file argument and forwards ResourceManager.isLoaded(), the same global query
	/// _control_LOAD uses. It does not check UI_MAILBOX_SWF alone.
	/// </summary>
	public static bool isLoadDoneResourceFile()
	{
		bool ret = ResourceManager.getInstance().isLoaded();
		return ret;
	}

//<サブクラスで使う情報>----------------------
	protected virtual int m_defaultFilterType{get{return MailboxUtility.FILTER_TYPE_ALL;}}
	/// <summary>
	/// The sort applied on the first build in _control_LOAD, and a subclass can override it. Later
	/// tab switches set SORT_TYPE_NEW directly, so this value only holds until the first tab
	/// change.
	/// </summary>
	protected virtual int m_defaultSortType{get{return MailboxUtility.SORT_TYPE_NEW;}}

//<内部で使う情報>----------------------------

	//  -----------------------------
	protected DisplayObjectContainer	_parent;
	//  -----------------------------
	private Sprite						_rootEffector;
		/// <summary>
		/// Layers under _rootEffector, attached in the constructor. The base clip, the new-title
		/// popup (_titleMenuEffector) and the message and bundle windows (_windowEffector) each get
		/// their own layer.
		/// </summary>
		private Sprite						_baseEffector;
		private Sprite						_filterMenuEffector;
		private Sprite						_sortMenuEffector;
		private Sprite						_titleMenuEffector;
		private Sprite						_windowEffector;
	/// <summary>
	/// Root clip built from UI_MAILBOX_SWF in _setup. Every button, the list and both popups are
	/// looked up inside it by path, and its "in"/"out" labels drive the OPEN and CLOSE phases.
	/// </summary>
	protected MovieClip						_baseMc;
	//  コントロールボタン
	private ButtonBase						_allOpenButton;
	private ButtonBase						_closeButton;
	private ButtonBase						_tabUnReceivedButton;
	private ButtonBase						_tabReceivedButton;
	private ButtonBase						_checkAllBtn;
	private ButtonBase						_checkReleaseBtn;
	/// <summary>
	/// _allOpenButton carries _BUTTON_ALL_OPEN on the unreceived tab and _BUTTON_CHECK_RELEASE on
	/// the received tab. _beginButtonSelect reassigns the id each time, so the one click handler
	/// routes the same button either to receive-all or to delete.
	/// </summary>
	private const int						_BUTTON_ALL_OPEN = 1;		//  すべて受けとる
	private const int						_BUTTON_CHECK_RELEASE = 2;	//  全チェック解除
	private const int						_BUTTON_TAB_UNRECEIVED = 3;	//  受取
	private const int						_BUTTON_TAB_RECEIVED = 4;	//  受取済み
	private const int						_BUTTON_CHECK_ALL = 5;		//  全チェック
	private const int						_BUTTON_CLOSE = 99;			//  もどる
	//  ブリーフリスト
	private MailBriefHelperList				_mailBriefHelperList;
	//  メール詳細
	private MailDetailHelper				_mailDetailHelper;
	//  一括受取
	private MailBundleReceiveHelperList		_mailBundleReceiveHelper;
	//  再利用モジュール
	private	WindowYesNoWindow				_confirmWindow;
	/// <summary>
	/// Created in LOAD and kept until release(). It holds the mail lists and checked state that
	/// every helper below is given.
	/// </summary>
	protected MailboxManager				_mailboxManager;	// 受付側がアクセスするので_privateを外す
	private	TeamJoinConfirmWindow			_teamJoinWnd;
	//  -----------------------------
	private MessageWindow2					_mesWnd;

	//  -----------------------------
	private int								_phase;
	/// <summary>
	/// Mail opened from the list. It is set in _cbOpenButton, read when a detail phase builds
	/// MailDetailHelper, and cleared again at each _beginButtonSelect.
	/// </summary>
	private MailInfo						_selectedMailInfo;
	/// <summary>
	/// Sorted mail for the current tab, rebuilt by _buildAll. Its Count decides whether the
	/// empty-list label shows and whether _allOpenButton starts enabled.
	/// </summary>
	private ArrayList						_aMailInfo;
	/// <summary>
	/// Starts at -1 and is refreshed from the manager on LOAD and RELOAD. SELECT passes it to
	/// MailInfo.checkReceiveValid each frame and switches to RECEIVE_EXPIRE once that returns
	/// false.
	/// </summary>
	private int								_nextReceiveExpire;
	/// <summary>
	/// Frame labels that _changeTab stops the tab window clip on.
	/// </summary>
	private const string					_LABEL_UN_RECEIVED="page1";
	private const string					_LABEL_RECEIVED="page2";
	private const int						_TAB_UN_RECEIVED = 0;
	private const int						_TAB_RECEIVED = 1;
	/// <summary>
	/// Starts at -1, which matches neither tab constant, so the first _changeTab call in _setup is
	/// not skipped by its equality guard.
	/// </summary>
	private int								_selectTab=-1;
	//  -----------------------------
	private int								_sortType;

	//  -----------------------------
	private bool							_bTeamIn;
	/// <summary>
	/// Becomes true only when the player answers yes in TEAM_JOINED. TEAM_INFO_CLOSE then closes
	/// the whole menu, and the owner can read this flag after isDone().
	/// </summary>
	public bool								m_bTeamIn {get{return _bTeamIn;}}

	//  -----------------------------
	private AndroidBackKey	_backkey;

	//  -----------------------------
	private MailInfo						_monsStatusMailInfo;			// モンスターステータス
	/// <summary>
	/// Built from the network reply in GET_STATUS and shown by _statusWindow in STATUS.
	/// _monsStatusMailInfo is the mail whose id that request sends.
	/// </summary>
	private ProfileMonster					_monsStatus;
	private MonsterStatusWindow				_statusWindow;

	/// <summary>
	/// Team data from the opened mail. TEAM_INFO builds it, and TEAM_JOINED reads its team name for
	/// the confirmation text.
	/// </summary>
	private TeamBasicInfo					_teamInfo;

	private const int						_FILTER_MENU_ALL = 0;
	private const int						_FILTER_MENU_GEAR = 1;
	private const int						_FILTER_MENU_MATERIAL = 2;
	private const int						_FILTER_MENU_MONSTER = 3;
	private const int						_FILTER_MENU_OTHER = 4;
	private const int						_SORT_MENU_NEW = 0;
	private const int						_SORT_MENU_OLD = 1;
	private const int						_SORT_MENU_SPID_ASC = 3;
	private const int						_SORT_MENU_SPID_DSC = 4;
	private const int						_SORT_MENU_RANK_ASC = 5;
	private const int						_SORT_MENU_RANK_DSC = 6;
	private const int						_SORT_MENU_LV_ASC = 7;
	private const int						_SORT_MENU_LV_DSC = 8;

	//  -----------------------------
	public MailboxMenu(DisplayObjectContainer	parent)
	{
		_parent = parent;
		_rootEffector = new Sprite();
		_baseEffector = new Sprite();
		_filterMenuEffector = new Sprite();
		_sortMenuEffector = new Sprite();
		_titleMenuEffector = new Sprite();
		_windowEffector = new Sprite();
		// The order of addChild sets the stacking. In this Flash-style display list, later
		// children draw over earlier ones, so the window layer sits above the base clip.
		_rootEffector.addChild(_baseEffector);
		_rootEffector.addChild(_filterMenuEffector);
		_rootEffector.addChild(_sortMenuEffector);
		_rootEffector.addChild(_titleMenuEffector);
		_rootEffector.addChild(_windowEffector);

		// _phase must start at INVALID. _changePhase ignores a request for the phase already
		// active, so starting at IDLE would skip _changePhase_IDLE.
		_phase = _PHASE_INVALID;
		//  メール詳細
		_selectedMailInfo = null;
		//  アイテム受取メニュー
		_nextReceiveExpire = -1;

		_bTeamIn = false;

		_init();

		_changePhase( _PHASE_IDLE );
	}
	//  -----------------------------
	//  初期化
	private void _init()
	{
	}

	//  -----------------------------
	//  開放
	public override void release()
	{
		// Tears down helpers and windows first, then detaches the layers and the base clip, and
		// unregisters the buttons before the base class release runs. Each field is null-checked
		// before use, because depending on the phase reached some were never created or were
		// already cleared.
		if(_backkey!=null)
		{
			_backkey.release();
		}
		_backkey = null;

		//  -----------------------------
		if(_mesWnd != null)
		{
			_mesWnd.release();
			_mesWnd = null;
		}

		//  -----------------------------
		if(_mailboxManager != null)
		{
			_mailboxManager.release();
			_mailboxManager = null;
		}

		if (_mailBriefHelperList != null)
		{
			_mailBriefHelperList.release();
			_mailBriefHelperList = null;
		}

		if(_mailDetailHelper != null)
		{
			_mailDetailHelper.release();
			_mailDetailHelper = null;
		}
		if(_mailBundleReceiveHelper != null)
		{
			_mailBundleReceiveHelper.release();
			_mailBundleReceiveHelper = null;
		}
		if(_confirmWindow != null)
		{
			_confirmWindow.release();
			_confirmWindow = null;
		}
		if(_teamJoinWnd != null)
		{
			_teamJoinWnd.release();
			_teamJoinWnd = null;
		}

		_parent = null;
		// The root is detached from _parent first, then each inner layer from its own parent, and
		// each field is nulled afterwards.
		if(_rootEffector != null && _rootEffector.parent != null)
		{
			_rootEffector.parent.removeChild(_rootEffector);
		}
		_rootEffector = null;
		if(_baseEffector != null && _baseEffector.parent != null)
		{
			_baseEffector.parent.removeChild(_baseEffector);
		}
		_baseEffector = null;
		if(_filterMenuEffector != null && _filterMenuEffector.parent != null)
		{
			_filterMenuEffector.parent.removeChild(_filterMenuEffector);
		}
		_filterMenuEffector = null;
		if(_sortMenuEffector != null && _sortMenuEffector.parent != null)
		{
			_sortMenuEffector.parent.removeChild(_sortMenuEffector);
		}
		_sortMenuEffector = null;
		if(_titleMenuEffector != null && _titleMenuEffector.parent != null)
		{
			_titleMenuEffector.parent.removeChild(_titleMenuEffector);
		}
		_titleMenuEffector = null;
		if(_windowEffector != null && _windowEffector.parent != null)
		{
			_windowEffector.parent.removeChild(_windowEffector);
		}
		_windowEffector = null;
		if(_baseMc != null && _baseMc.parent != null)
		{
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc = null;
		// The buttons are removed from the shared ButtonManager here as well, in case release()
		// runs while SELECT still has them registered.
		if( _allOpenButton != null )
		{
			ButtonManager.getInstance().delButton( _allOpenButton, true );
		}
		_allOpenButton = null;
		if( _closeButton != null )
		{
			ButtonManager.getInstance().delButton( _closeButton, true );
		}
		_closeButton = null;
		if( _checkAllBtn != null )
		{
			ButtonManager.getInstance().delButton( _checkAllBtn, true );
		}
		_checkAllBtn = null;
		if( _tabUnReceivedButton != null )
		{
			ButtonManager.getInstance().delButton( _tabUnReceivedButton, true );
		}
		_tabUnReceivedButton = null;
		if( _tabReceivedButton != null )
		{
			ButtonManager.getInstance().delButton( _tabReceivedButton, true );
		}
		_tabReceivedButton = null;
		if( _tabReceivedButton != null )
		{
			ButtonManager.getInstance().delButton( _tabReceivedButton, true );
		}
		_tabReceivedButton = null;

		//  -----------------------------
		base.release();
	}

	//  -----------------------------
	//  初期化
	private void _setup()
	{
		// Runs once, from _control_LOAD, only after the mailbox and ResourceManager both report
		// ready, because every lookup below walks the clip created here.
		_baseMc = ResourceManager.getInstance().createResource( "MailBoxMain", UI_MAILBOX_SWF );
		DebugUtil.assert( (_baseMc != null), "MailboxMenu.as:176" );
		_baseEffector.addChild(_baseMc);
		// No id is set on _allOpenButton here; _beginButtonSelect assigns one per tab before
		// registering it.
		_allOpenButton		= new ButtonBase(_baseMc.getChildByTree("mailBoxMc.allOpenBtn"),
											new ZnCallback.ButtonCallback(this._clickButtonCallback),
											new ZnCallback.ButtonCallback(this._onMouseButtonCallback),
											new ZnCallback.ButtonCallback(this._offMouseButtonCallback),
											null );
		_closeButton		= new ButtonBase(_baseMc.getChildByTree("titleBarMc.backBtn"),
											new ZnCallback.ButtonCallback(this._clickButtonCallback),
											new ZnCallback.ButtonCallback(this._onMouseButtonCallback),
											new ZnCallback.ButtonCallback(this._offMouseButtonCallback),
											null );
		_closeButton.setId( _BUTTON_CLOSE );
		// 全チェック
		_checkAllBtn =new ButtonBase(_baseMc.getChildByTree("mailBoxMc.sampleBtn"),
											new ZnCallback.ButtonCallback(this._clickButtonCallback),
											new ZnCallback.ButtonCallback(this._onMouseButtonCallback),
											new ZnCallback.ButtonCallback(this._offMouseButtonCallback),
											null );
		_checkAllBtn.setId( _BUTTON_CHECK_ALL );
		// Select-all stays hidden until _beginButtonSelect shows it for the received tab.
		_checkAllBtn.visible(false);


		// The Android back key is mapped to the close button, so pressing it takes the same
		// _BUTTON_CLOSE path as a click.
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_closeButton);

		//  -----------------------------
		MovieClip tadMc = _baseMc.getChildByTree("mailBoxMc.tadMc") as MovieClip;
		_tabUnReceivedButton = new ButtonBase(tadMc.getChildByName("tab1Btn"),
											new ZnCallback.ButtonCallback(this._clickButtonCallback),
											new ZnCallback.ButtonCallback(this._onMouseButtonCallback),
											new ZnCallback.ButtonCallback(this._offMouseButtonCallback),
											null );
		_tabReceivedButton = new ButtonBase(tadMc.getChildByName("tab2Btn"),
											new ZnCallback.ButtonCallback(this._clickButtonCallback),
											new ZnCallback.ButtonCallback(this._onMouseButtonCallback),
											new ZnCallback.ButtonCallback(this._offMouseButtonCallback),
											null );
		_tabReceivedButton.setId( _BUTTON_TAB_RECEIVED );
		_tabUnReceivedButton.setId( _BUTTON_TAB_UNRECEIVED );

		//  -----------------------------
		TextControl.setText( _baseMc.getChildByTree("titleBarMc.titleMc.textDt"), ProfileSystem.m_profileUser.m_name+MessageManager.getInstance().getMessage(1229));
		TextControl.setText( _baseMc.getChildByTree("mailBoxMc.limitWarningMc.textDt"), MessageManager.getInstance().getMessage(1282));
		TextControl.setText( _baseMc.getChildByTree("mailBoxMc.allOpenBtn.textMc.textDt"), MessageManager.getInstance().getMessage(1232));
		TextControl.setText( _baseMc.getChildByTree("titleBarMc.backBtn.textMc.textDt"), MessageManager.getInstance().getMessage(10));
		TextControl.setText( _baseMc.getChildByTree("mailBoxMc.sampleBtn.textMc.textDt"), MessageManager.getInstance().getMessage(1255));

		//  -----------------------------
		_mailBriefHelperList = new MailBriefHelperList(_baseMc.getChildByTree("mailBoxMc.ListMc") as MovieClip);
		DebugUtil.assert( (_baseMc.getChildByTree("mailBoxMc.notTextDt") != null), "MailboxMenu.as:254" );
		// The empty-list label starts hidden; _updateAll shows it when the current tab has no
		// mail.
		_baseMc.getChildByTree("mailBoxMc.notTextDt").visible = false;

		_mesWnd = new MessageWindow2(this._windowEffector);

		//  -----------------------------
		_changeTab(_TAB_UN_RECEIVED);
	}

	//  -----------------------------
	//  実行
	public virtual bool run()
	{
		// Starts the menu only from IDLE and reports whether it did so. A call in any other phase
		// returns false and changes nothing.
		if( _phase == _PHASE_IDLE )
		{
			_changePhase( _PHASE_LOAD );
			return true;
		}
		return false;
	}
	//  終了
	public virtual bool isDone()
	{
		if( _phase == _PHASE_DONE )
			return true;
		return false;
	}

	//  -----------------------------
	//  フェーズ切り変え
	private void _changePhase( int phase )
	{
		// A request for the phase already active is ignored, so re-entering a phase never reruns
		// its setup. A setup method may call _changePhase itself, as PRE_RECEIVE_ALL does. The
		// inner call then runs to completion, and _phase holds the inner target when the outer
		// switch returns.
		if( _phase != phase )
		{
			_phase = phase;
			switch( _phase )
			{
				case _PHASE_IDLE:
					_changePhase_IDLE();
					break;
				case _PHASE_LOAD:
					_changePhase_LOAD();
					break;
				case _PHASE_RELOAD:
					_changePhase_RELOAD();
					break;
				case _PHASE_OPEN:
					_changePhase_OPEN();
					break;
				case _PHASE_SELECT:
					_changePhase_SELECT();
					break;
				case _PHASE_PREVIEW_DETAIL:
					_changePhase_PREVIEW_DETAIL();
					break;
				case _PHASE_POST_PREVIEW_DETAIL:
					_changePhase_POST_PREVIEW_DETAIL();
					break;
				case _PHASE_OPEN_DETAIL:
					_changePhase_OPEN_DETAIL();
					break;
				case _PHASE_PRE_RECEIVE_ALL:
					_changePhase_PRE_RECEIVE_ALL();
					break;
				case _PHASE_PRE_RECEIVE_YN:
					_changePhase_PRE_RECEIVE_YN();
					break;
				case _PHASE_RECEIVE_ALL:
					_changePhase_RECEIVE_ALL();
					break;
				case _PHASE_POST_RECEIVE_ALL:
					_changePhase_POST_RECEIVE_ALL();
					break;
				case _PHASE_PRE_DELETE_YN:
					_changePhase_PRE_DELETE_YN();
					break;
				case _PHASE_DELETE:
					_changePhase_DELETE();
					break;
				case _PHASE_CLOSE:
					_changePhase_CLOSE();
					break;
				case _PHASE_DONE:
					_changePhase_DONE();
					break;

				case _PHASE_GET_STATUS:
					_changeGetStatus();
					break;
				case _PHASE_STATUS:
					_changeStatus();
					break;

				case _PHASE_TAB_SELECT:
					_changeTabSelect();
					break;
				case _PHASE_RECEIVE_EXPIRE:
					_changeReceiveExpire();
					break;
			case _PHASE_TEAM_INFO:
				_changeTeamInfo();
				break;
			case _PHASE_TEAM_INFO_CLOSE:
				_changeTeamInfoClose();
				break;
			case _PHASE_TEAM_JOINED:
				_changeTeamJoined();
				break;
			}
		}
	}
	//  -----------------------------
	//  制御
	public virtual void control()
	{
		// Per-frame tick. The current phase's poll runs first. Then the message window, the list
		// and any confirm window are ticked whatever the phase is.
		switch( _phase )
		{
			case _PHASE_IDLE:
				_control_IDLE();
				break;
			case _PHASE_LOAD:
				_control_LOAD();
				break;
			case _PHASE_RELOAD:
				_control_RELOAD();
				break;
			case _PHASE_OPEN:
				_control_OPEN();
				break;
			case _PHASE_SELECT:
				_control_SELECT();
				break;
			case _PHASE_PREVIEW_DETAIL:
				_control_PREVIEW_DETAIL();
				break;
			case _PHASE_POST_PREVIEW_DETAIL:
				_control_POST_PREVIEW_DETAIL();
				break;
			case _PHASE_OPEN_DETAIL:
				_control_OPEN_DETAIL();
				break;
			case _PHASE_PRE_RECEIVE_ALL:
				_control_PRE_RECEIVE_ALL();
				break;
			case _PHASE_PRE_RECEIVE_YN:
				_control_PRE_RECEIVE_YN();
				break;
			case _PHASE_RECEIVE_ALL:
				_control_RECEIVE_ALL();
				break;
			case _PHASE_POST_RECEIVE_ALL:
				_control_POST_RECEIVE_ALL();
				break;
			case _PHASE_PRE_DELETE_YN:
				_control_PRE_DELETE_YN();
				break;
			case _PHASE_DELETE:
				_control_DELETE();
				break;
			case _PHASE_CLOSE:
				_control_CLOSE();
				break;

			case _PHASE_DONE:
				_control_DONE();
				break;
			case _PHASE_GET_STATUS:
				_controlGetStatus();
				break;
			case _PHASE_STATUS:
				_controlStatus();
				break;
			case _PHASE_TAB_SELECT:
				_controlTabSelect();
				break;
			case _PHASE_RECEIVE_EXPIRE:
				_controlReceiveExpire();
				break;
			case _PHASE_TEAM_INFO:
				_controlTeamInfo();
				break;
			case _PHASE_TEAM_INFO_CLOSE:
				_controlTeamInfoClose();
				break;
			case _PHASE_TEAM_JOINED:
				_controlTeamJoined();
				break;
		}
		//  メッセージ
		if(_mesWnd != null){ _mesWnd.control(); }
		if (_mailBriefHelperList != null)
		{
			_mailBriefHelperList.control();
		}
		//	確認ウィンドウ
		if(_confirmWindow != null)
		{
			// Ticking _confirmWindow here is what lets the phases that only read m_bClosed, and
			// the INVALID wait for cbTeamInfoError, see a window finish.
			_confirmWindow.control();
		}

	}

	//  -----------------------------
	//  フェーズ初期化＆制御
	private void _changePhase_IDLE()
	{
	}
	private void _control_IDLE()
	{
	}

	//  -----------------------------
	//  フェーズ LOAD 初期化
	protected virtual void _changePhase_LOAD()
	{
		// The assert expects a fresh menu: the manager is created once per menu and RELOAD reuses
		// it. connectMailbox receives true here and false in RELOAD. The detail and team SWFs are
		// queued now so their popups can open later.
		DebugUtil.assert( (_mailboxManager == null), "MailboxMenu.as:375" );
		_mailboxManager = new MailboxManager();
		_mailboxManager.connectMailbox( true );
		loadResourceFile();
		ResourceManager.getInstance().load("UserInterface/UI_EquipItemDetail.swf");
		ResourceManager.getInstance().load("Team/UI_teamCommon.swf");
	}

	//  -----------------------------
	//  フェーズ LOAD 制御
	private void _control_LOAD()
	{
		// Waits for both the mailbox and the queued resources. After that the order matters:
		// _setup builds the clip and picks the first tab, the sort and expiry are set, and only
		// then does _buildAll fill the list, before OPEN attaches the view.
		if((_mailboxManager.isReadyMailbox()==true) && (ResourceManager.getInstance().isLoaded()==true))
		{
			_setup();
			_sortType = m_defaultSortType;
			_nextReceiveExpire = _mailboxManager.getNextReceiveExpire();
			_buildAll();
			_changePhase( _PHASE_OPEN );
		}
	}

	//  -----------------------------
	//  フェーズ RELOAD 初期化
	private void _changePhase_RELOAD()
	{
		// Reconnects the existing manager. This phase is reached after receiving, deleting, expiry
		// notices and team replies, so the list can be rebuilt from refreshed manager data.
		DebugUtil.assert( !(_mailboxManager == null), "MailboxMenu.as:393" );
		_mailboxManager.connectMailbox( false );
	}

	//  -----------------------------
	//  フェーズ RELOAD 制御
	private void _control_RELOAD()
	{
		if(_mailboxManager.isReadyMailbox()==true)
		{
			// Expiry is refreshed before returning to SELECT, so that phase polls the new deadline
			// rather than the one that triggered RECEIVE_EXPIRE.
			_nextReceiveExpire = _mailboxManager.getNextReceiveExpire();
			_mailboxManager.checkClear();
			_buildAll();
			_changePhase( _PHASE_SELECT );
		}
	}

	//  -----------------------------
	//  フェーズ OPEN 初期化
	private void _changePhase_OPEN()
	{
		// The view is attached to _parent only now, after the list is built, and the "in"
		// animation plays. _control_OPEN waits for the clip to reach "stay".
		_parent.addChild( _rootEffector );
		ZnUtils.playLabel( _baseMc, "in" );
	}

	//  -----------------------------
	//  フェーズ OPEN 制御
	private void _control_OPEN()
	{
		if( _baseMc.currentLabel == "stay" )
		{
			//  -----------------------------
			_changePhase( _PHASE_SELECT );
		}
	}

	//  -----------------------------
	//  フェーズ SELECT 初期化
	private void _changePhase_SELECT()
	{
		_beginButtonSelect();
	}

	//  -----------------------------
	//  フェーズ SELECT 制御
	private void _control_SELECT()
	{
		// Polled every frame while the list waits for input. Once the stored deadline fails
		// checkReceiveValid, RECEIVE_EXPIRE tears down input and the mailbox is reloaded.
		if(MailInfo.checkReceiveValid(_nextReceiveExpire)==false)
		{
			_changePhase( _PHASE_RECEIVE_EXPIRE );
		}
	}

	//  -----------------------------
	//  フェーズ PREVIEW_DETAIL 初期化
	protected virtual void _changePhase_PREVIEW_DETAIL()
	{
		// Used for mail that has not been received yet (see _cbOpenButton). The helper is built on
		// the clip's popupMail child and must not already exist.
		DebugUtil.assert( (_selectedMailInfo != null), "MailboxMenu.as:555" );
		DebugUtil.assert( (_mailDetailHelper == null), "MailboxMenu.as:556" );
		_mailDetailHelper = new MailDetailHelper( _baseMc.getChildByName("popupMail"), _mailboxManager, _selectedMailInfo );
		_mailDetailHelper.run();
	}

	//  -----------------------------
	//  フェーズ PREVIEW_DETAIL 制御
	private void _control_PREVIEW_DETAIL()
	{
		// On completion the helper is released before the phase changes, so the gold event fires
		// after POST_PREVIEW_DETAIL has already opened the new-title popup. If the helper instead
		// reports a team-info request, mail carrying team data goes to TEAM_INFO. Otherwise an
		// auto-closing notice is shown, and the phase parks at INVALID until cbTeamInfoError
		// fires.
		_mailDetailHelper.control();
		if( _mailDetailHelper.isDone() )
		{
			_mailDetailHelper.release();
			_mailDetailHelper = null;
			_changePhase( _PHASE_POST_PREVIEW_DETAIL );
			dispatchEvent( new AppEvent("APPEVENT_CHANGE_GOLD", null) );
		}
		else if( _mailDetailHelper.isTeamInfoOpen() )
		{
			if( _mailDetailHelper.m_mailInfo.m_teamInfo != null )
			{
				_changePhase( _PHASE_TEAM_INFO );
			}
			else
			{
				WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
				config.addTexts( new string[]{MessageManager.getInstance().getMessage(1262)} );
				config.addCloseButton( MessageManager.getInstance().getMessage(10) );
				config.addAutoClose( true );
				config.addClosedCallback( this.cbTeamInfoError );
				_confirmWindow = new WindowYesNoWindow( config );
				_changePhase(_PHASE_INVALID);
			}
		}
	}
	/// <summary>
	/// Closed callback for the missing-team notice: it drops the window and the detail helper,
	/// then reloads.
	/// </summary>
	private void cbTeamInfoError( WindowYesNoWindow wnd )
	{
		_confirmWindow.release();
		_confirmWindow = null;
		// The detail helper is still alive at this point, because the phase parked at INVALID
		// without releasing it; it is released here before RELOAD.
		if(_mailDetailHelper != null)
		{
			_mailDetailHelper.release();
		}
		_mailDetailHelper = null;
		_changePhase( _PHASE_RELOAD );
	}

	//  -----------------------------
	//  フェーズ POST_PREVIEW_DETAIL 初期化
	protected virtual void _changePhase_POST_PREVIEW_DETAIL()
	{
		// The new-title popup goes on _titleMenuEffector; _control_POST_PREVIEW_DETAIL waits for
		// newTitleEnd before reloading.
		PlayerProfileManager.getInstance().openNewTitle( _titleMenuEffector, null );
	}

	//  -----------------------------
	//  フェーズ POST_PREVIEW_DETAIL 制御
	protected virtual void _control_POST_PREVIEW_DETAIL()
	{
		if(PlayerProfileManager.getInstance().newTitleEnd())
		{
			_changePhase( _PHASE_RELOAD );
		}
	}

	//  -----------------------------
	//  フェーズ OPEN_DETAIL 初期化
	protected virtual void _changePhase_OPEN_DETAIL()
	{
		// Builds the same helper as PREVIEW_DETAIL, but for mail already received. On completion
		// it returns straight to SELECT, with no reload and no gold event.
		DebugUtil.assert( (_selectedMailInfo != null), "MailboxMenu.as:608" );
		_mailDetailHelper = new MailDetailHelper( _baseMc.getChildByName("popupMail"), _mailboxManager, _selectedMailInfo );
		_mailDetailHelper.run();

	}

	//  -----------------------------
	//  フェーズ OPEN_DETAIL 制御
	private void _control_OPEN_DETAIL()
	{
		_mailDetailHelper.control();
		if( _mailDetailHelper.isDone() )
		{
			_mailDetailHelper.release();
			_mailDetailHelper = null;
			_changePhase( _PHASE_SELECT );
		}
		else if( _mailDetailHelper.isTeamInfoOpen() )
		{
			// Team handling matches _control_PREVIEW_DETAIL: mail with team data goes to
			// TEAM_INFO, and any other mail gets the auto-closing notice and an INVALID wait.
			if( _mailDetailHelper.m_mailInfo.m_teamInfo != null )
			{
				_changePhase( _PHASE_TEAM_INFO );
			}
			else
			{
				WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
				config.addTexts( new string[]{MessageManager.getInstance().getMessage(1262)} );
				config.addCloseButton( MessageManager.getInstance().getMessage(10) );
				config.addClosedCallback( this.cbTeamInfoError );
				config.addAutoClose( true );
				_confirmWindow = new WindowYesNoWindow( config );
				_changePhase(_PHASE_INVALID);
			}
		}
	}

	//  -----------------------------
	//  フェーズ PRE_RECEIVE_ALL 初期化
	private void _changePhase_PRE_RECEIVE_ALL()
	{
		// checkReceived(false) is applied before isCheckedImportantMail is asked. If that returns
		// false, the phase chains straight into PRE_RECEIVE_YN from inside this setup. Otherwise a
		// notice with only a close button is shown. Closing it still continues to PRE_RECEIVE_YN,
		// so the notice informs the player but cannot cancel.
		_mailboxManager.checkReceived( false );

		if(_mailboxManager.isCheckedImportantMail()==false)
		{
			_changePhase( _PHASE_PRE_RECEIVE_YN );
		}
		else
		{
			WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
			config.addTexts( new string[]{MessageManager.getInstance().getMessage(1278)} );
			config.addCloseButton( MessageManager.getInstance().getMessage(14) );
			_confirmWindow = new WindowYesNoWindow( config );
		}
	}

	//  -----------------------------
	//  フェーズ PRE_RECEIVE_ALL 制御
	private void _control_PRE_RECEIVE_ALL()
	{
		if(_confirmWindow.m_bClosed == true)
		{
			_confirmWindow.release();
			_confirmWindow = null;
			_changePhase( _PHASE_PRE_RECEIVE_YN );
		}
	}

	//  -----------------------------
	//  フェーズ PRE_RECEIVE_YN 初期化
	private void _changePhase_PRE_RECEIVE_YN()
	{
		// Confirmation step of receive-all. The bundle helper is built on popupAllOpen with a
		// final flag of true; RECEIVE_ALL builds the same helper with false.
		_mailBundleReceiveHelper = new MailBundleReceiveHelperList( this._windowEffector, _baseMc.getChildByName("popupAllOpen"), _mailboxManager, 0, true );
		_mailBundleReceiveHelper.run();
	}

	//  -----------------------------
	//  フェーズ PRE_RECEIVE_YN 制御
	private void _control_PRE_RECEIVE_YN()
	{
		_mailBundleReceiveHelper.control();
		if( _mailBundleReceiveHelper.isDone() )
		{
			// The cancel state is read before release, since the helper is gone afterwards. Cancel
			// returns to SELECT, which re-pushes the button set that the receive-all click popped;
			// anything else proceeds to RECEIVE_ALL.
			bool check = _mailBundleReceiveHelper.isCancelled();
			_mailBundleReceiveHelper.release();
			_mailBundleReceiveHelper = null;
			if( check )
			{
				_changePhase( _PHASE_SELECT );
			}
			else
			{
				_changePhase( _PHASE_RECEIVE_ALL );
			}
		}
	}

	//  -----------------------------
	//  フェーズ RECEIVE_ALL 初期化
	protected virtual void _changePhase_RECEIVE_ALL()
	{
		_mailBundleReceiveHelper = new MailBundleReceiveHelperList( this._windowEffector, _baseMc.getChildByName("popupAllOpen"), _mailboxManager, 0, false );
		_mailBundleReceiveHelper.run();
	}

	//  -----------------------------
	//  フェーズ RECEIVE_ALL 制御
	private void _control_RECEIVE_ALL()
	{
		_mailBundleReceiveHelper.control();
		if( _mailBundleReceiveHelper.isDone() )
		{
			_mailBundleReceiveHelper.release();
			_mailBundleReceiveHelper = null;
			_changePhase( _PHASE_POST_RECEIVE_ALL );
			// The gold event follows the phase change, as in the preview path, so listeners run
			// after the new-title popup has been opened.
			dispatchEvent( new AppEvent("APPEVENT_CHANGE_GOLD", null) );
		}
	}

	//  -----------------------------
	//  フェーズ POST_RECEIVE_ALL 初期化
	protected virtual void _changePhase_POST_RECEIVE_ALL()
	{
		PlayerProfileManager.getInstance().openNewTitle( _titleMenuEffector, null );
	}

	//  -----------------------------
	//  フェーズ POST_RECEIVE_ALL 制御
	protected virtual void _control_POST_RECEIVE_ALL()
	{
		if(PlayerProfileManager.getInstance().newTitleEnd())
		{
			_changePhase( _PHASE_RELOAD );
		}
	}

	//  -----------------------------
	//  フェーズ PRE_DELETE_YN 初期化
	private void _changePhase_PRE_DELETE_YN()
	{
		MessageManager messageManager = MessageManager.getInstance();
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		// Reached from _allOpenButton on the received tab, where the button carries
		// _BUTTON_CHECK_RELEASE.
		config.addTexts( new string[]{messageManager.getMessage(1277)} );
		config.addYesNoButton( messageManager.getMessage(1), messageManager.getMessage(2) );
		_confirmWindow = new WindowYesNoWindow( config );
	}

	//  -----------------------------
	//  フェーズ PRE_DELETE_YN 制御
	private void _control_PRE_DELETE_YN()
	{
		if(_confirmWindow.m_bClosed == true)
		{
			// The answer is read from m_bWasYes before the window is released. Yes deletes; no
			// returns to SELECT.
			bool check = _confirmWindow.m_bWasYes;
			_confirmWindow.release();
			_confirmWindow = null;
			_changePhase( check ? _PHASE_DELETE : _PHASE_SELECT );
		}
	}

	//  -----------------------------
	//  フェーズ DELETE 初期化
	protected virtual void _changePhase_DELETE()
	{
		// Starts deletion in the manager. _control_DELETE polls isFinishedDeleteMail, recounts
		// checked mail to set _allOpenButton, and then reloads.
		_mailboxManager.deleteMail();
	}

	//  -----------------------------
	//  フェーズ DELETE 制御
	private void _control_DELETE()
	{
		if( _mailboxManager.isFinishedDeleteMail() )
		{
			_checkCount();
			_changePhase( _PHASE_RELOAD );
		}
	}

	//  -----------------------------
	//  フェーズ CLOSE 初期化
	private void _changePhase_CLOSE()
	{
		// Plays "out"; _control_CLOSE waits for the "end" label before DONE detaches the view.
		ZnUtils.playLabel( _baseMc, "out" );
	}

	//  -----------------------------
	//  フェーズ CLOSE 制御
	private void _control_CLOSE()
	{
		if( _baseMc.currentLabel == "end" )
		{
			_changePhase( _PHASE_DONE );
		}
	}

	//  -----------------------------
	//  フェーズ DONE 初期化
	private void _changePhase_DONE()
	{
		// DONE only detaches the view. Helpers, windows and buttons stay until the owner calls
		// release() after isDone().
		if(_rootEffector.parent != null)
		{
			_rootEffector.parent.removeChild(_rootEffector);
		}
	}

	//  -----------------------------
	//  フェーズ DONE 制御
	private void _control_DONE()
	{
	}

	//  -----------------------------
	//  フェーズ _PHASE_GET_STATUS 初期化
	private void _changeGetStatus()
	{
		// All buttons are disabled while the request is in flight. The reply callback rebuilds the
		// monster profile from the "monster" table, re-enables buttons, locks the list and moves
		// to STATUS. The control step for this phase is empty, because progress comes only from
		// that callback.
		ButtonManager.getInstance().enable( false );
		NetMediator.getInstance().request( new NetTaskMailMonsterStatus( delegate( NetResult res )
		{
			_monsStatus = new ProfileMonster();
			_monsStatus.setProfile( res.data["monster"] as Hashtable );
			ButtonManager.getInstance().enable( true );
			_mailBriefHelperList.enable(false);
			_changePhase( _PHASE_STATUS );
		}, _monsStatusMailInfo.m_id ));
	}

	//  -----------------------------
	//  フェーズ _PHASE_GET_STATUS 制御
	private void _controlGetStatus()
	{
	}

	//  -----------------------------
	//  フェーズ _PHASE_STATUS 初期化
	private void _changeStatus()
	{
		// The status window is attached to _parent directly, not to one of this menu's layers.
		_statusWindow = new MonsterStatusWindow(_parent);
		_statusWindow.open(_monsStatus, false, false, false, false, null, false, false, true);
	}

	//  -----------------------------
	//  フェーズ _PHASE_STATUS 制御
	private void _controlStatus()
	{
		// On close the list is re-enabled and the phase returns to IDLE, which polls nothing. This
		// path never called _endButtonSelect, so the buttons registered in SELECT stay in
		// ButtonManager, and their clicks drive the next phase.
		_statusWindow.control();
		if(_statusWindow.m_bClosed)
		{
			_statusWindow.release();
			_statusWindow = null;
			_mailBriefHelperList.enable(true);
			_changePhase( _PHASE_IDLE );
		}
	}

	//  -----------------------------
	//  フェーズ _PHASE_TAB_SELECT 初期化
	private void _changeTabSelect()
	{
		// The tab button has already switched the tab and popped the buttons. This step rebuilds
		// the list for the new tab, and the control step returns to SELECT on the next frame,
		// where the new tab's button set is pushed.
		_buildAll();
	}

	//  -----------------------------
	//  フェーズ _PHASE_TAB_SELECT 制御
	private void _controlTabSelect()
	{
		_changePhase( _PHASE_SELECT );
	}

	//  -----------------------------
	//  フェーズ _PHASE_RECEIVE_EXPIRE 初期化
	private void _changeReceiveExpire()
	{
		// The notice is shown only when the manager lists expired mail, but input is torn down
		// either way. _controlReceiveExpire treats a missing window as already closed, so the
		// empty case reloads on the next frame.
		ArrayList resultList = _mailboxManager.getReceiveExpireMail();
		if(resultList.Count>0)
		{
			MessageManager messageManager = MessageManager.getInstance();
			WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
			config.addTexts( new string[]{messageManager.getMessage(1284)} );
			config.addCloseButton( messageManager.getMessage(10) );
			_confirmWindow = new WindowYesNoWindow( config );
		}
		_endButtonSelect();
	}

	//  -----------------------------
	//  フェーズ _PHASE_RECEIVE_EXPIRE 制御
	private void _controlReceiveExpire()
	{
		if((_confirmWindow == null)||(_confirmWindow.m_bClosed==true))
		{
			if(_confirmWindow != null)
			{
				_confirmWindow.release();
				_confirmWindow = null;
			}
			_changePhase( _PHASE_RELOAD );
		}
	}

	//  -----------------------------
	//  フェーズ _PHASE_TEAM_INFO 初期化
	private void _changeTeamInfo()
	{
		// Opens the join window on _parent with the mail's team data, the manager's join wait time
		// and own team id, whether m_teamReplyStatus equals 1, and the mail id. Its result arrives
		// through _cbResultedJoinConfirm; a close by other means is caught by _controlTeamInfo.
		_teamJoinWnd = new TeamJoinConfirmWindow( _parent, this._cbResultedJoinConfirm );
		_teamInfo = new TeamBasicInfo();
		_teamInfo.setData( _mailDetailHelper.m_mailInfo.m_teamInfo );
		_teamJoinWnd.open( _teamInfo, _mailboxManager.m_joinWaitTime, _mailboxManager.m_myTeamId, _mailDetailHelper.m_mailInfo.m_teamReplyStatus==1, _mailDetailHelper.m_mailInfo.m_id );
	}

	//  -----------------------------
	//  フェーズ _PHASE_TEAM_INFO 制御
	private void _controlTeamInfo()
	{
		_teamJoinWnd.control();
		if( _teamJoinWnd.m_bClosed )
		{
			_changePhase( _PHASE_TEAM_INFO_CLOSE );
		}
	}

	//  -----------------------------
	//  チーム参加確認の結果
	private void _cbResultedJoinConfirm( int resultId )
	{
		// Result 0 goes to TEAM_JOINED and result 1 to TEAM_INFO_CLOSE. Any other id is ignored,
		// leaving the window's own close to _controlTeamInfo.
		switch( resultId )
		{
			case 0:
				_changePhase( _PHASE_TEAM_JOINED );
				break;
			case 1:
				_changePhase( _PHASE_TEAM_INFO_CLOSE );
				break;
		}
	}

	//  -----------------------------
	//  フェーズ _PHASE_TEAM_INFO_CLOSE 初期化
	private void _changeTeamInfoClose()
	{
		// This phase is entered both from the join callback and after the window has already
		// closed, so close() is only requested while it is still open.
		if( !_teamJoinWnd.m_bClosed )
		{
			_teamJoinWnd.close();
		}
	}

	//  -----------------------------
	//  フェーズ _PHASE_TEAM_INFO_CLOSE 制御
	private void _controlTeamInfoClose()
	{
		// Waits for the window to finish closing, then releases it and the detail helper that led
		// to it. Example: answering yes in TEAM_JOINED set _bTeamIn, so this goes to CLOSE and the
		// menu ends; otherwise RELOAD returns to the list.
		if( _teamJoinWnd.m_bClosed )
		{
			_teamJoinWnd.resetSelect();
			if(_mailDetailHelper != null )
			{
				_mailDetailHelper.release();
			}
			_mailDetailHelper = null;
			_teamJoinWnd.release();
			_teamJoinWnd = null;
			if( _bTeamIn )
			{
				_changePhase( _PHASE_CLOSE );
			}
			else
			{
				_changePhase( _PHASE_RELOAD );
			}
		}
	}

	//  -----------------------------
	//  フェーズ _PHASE_TEAM_JOINED 初期化
	private void _changeTeamJoined()
	{
		// The join window is disabled while the confirmation sits on top of it. The text formats
		// message 2273 with the team name through Printf.
		_teamJoinWnd.enable( false );
		//	「チーム○○に参加しました。
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		string message = MessageManager.getInstance().getMessage(2273);
		message = Printf.printf(new object[]{message, _teamInfo.m_teamName});
		config.addTexts( new string[]{message} );
		config.addYesNoButton( 1, 2 );
		_confirmWindow = new WindowYesNoWindow( config );
	}

	//  -----------------------------
	//  フェーズ _PHASE_TEAM_JOINED 制御
	private void _controlTeamJoined()
	{
		if(_confirmWindow.m_bClosed == true)
		{
			// Only a yes sets _bTeamIn; either answer then closes the join window via
			// TEAM_INFO_CLOSE.
			bool bWasYes = _confirmWindow.m_bWasYes;
			_confirmWindow.release();
			_confirmWindow = null;
			if(bWasYes)
			{
				_bTeamIn = true;
			}
			_changePhase( _PHASE_TEAM_INFO_CLOSE );
		}
	}

	//  -----------------------------
	//  表示順の設定
	private void _buildAll()
	{
		// Fetches the mail for the current tab (received mail when _selectTab is _TAB_RECEIVED),
		// sorts it by _sortType, and refreshes the label, the list and the buttons. Example: the
		// received tab has 3 mails and none is checked. _updateButtonEnable enables _allOpenButton
		// because 3 > 0, then _checkCount in _beginButtonSelect disables it again because the
		// checked count is 0.
		DebugUtil.assert( !(_mailboxManager == null), "MailboxMenu.as:630" );
		_aMailInfo = MailboxUtility.sortMailInfoArray(
			_mailboxManager.getMailboxReceived(_selectTab==_TAB_RECEIVED),
			_sortType );
		_updateAll();
		_updateButtonEnable();
	}

	//  -----------------------------
	//  表示状態の更新
	private void _updateAll()
	{
		// An empty tab shows message 1242 in the notTextDt label; otherwise the label is hidden
		// and cleared. The list is rebuilt in both cases.
		if(_aMailInfo.Count == 0)
		{
			_baseMc.getChildByTree("mailBoxMc.notTextDt").visible = true;
			TextControl.setText( _baseMc.getChildByTree("mailBoxMc.notTextDt"), MessageManager.getInstance().getMessage(1242));
		}
		else
		{
			_baseMc.getChildByTree("mailBoxMc.notTextDt").visible = false;
			TextControl.setText( _baseMc.getChildByTree("mailBoxMc.notTextDt"), "");
		}
		_setupMailBriefList(_aMailInfo);
	}

	//  -----------------------------
	//  リスト表示
	private void _setupMailBriefList( ArrayList	aMailInfo )
	{
		// Passes the three callbacks that list items use to reach this menu: opening a mail,
		// toggling a check, and showing a monster status.
		_mailBriefHelperList.addItem( aMailInfo, this._cbOpenButton, this._cbCheckButton, this._cbStatusButton );
	}

	//  -----------------------------
	//  タブ切り替え
	private void _changeTab(int tab)
	{
	// Ignored when the tab is already active. Both tabs reset the sort to SORT_TYPE_NEW, stop the
	// tab clip on their label and swap the button and warning texts. checkClear is then called on
	// the manager when one exists.
	if(_selectTab != tab)
	{
		_selectTab = tab;
		MovieClip tadMc = _baseMc.getChildByTree("mailBoxMc.tadMc") as MovieClip;
		switch( tab )
		{
		case _TAB_UN_RECEIVED:
			_sortType = MailboxUtility.SORT_TYPE_NEW;
			ZnUtils.StopLabel( tadMc.getChildByName("tabWindow"), _LABEL_UN_RECEIVED );
			TextControl.setText( _baseMc.getChildByTree("mailBoxMc.allOpenBtn.textMc.textDt"), MessageManager.getInstance().getMessage(1232));
			TextControl.setText( _baseMc.getChildByTree("mailBoxMc.limitWarningMc.textDt"), MessageManager.getInstance().getMessage(1282));
			break;
		case _TAB_RECEIVED:
			_sortType = MailboxUtility.SORT_TYPE_NEW;
			ZnUtils.StopLabel( tadMc.getChildByName("tabWindow"), _LABEL_RECEIVED );
			TextControl.setText( _baseMc.getChildByTree("mailBoxMc.allOpenBtn.textMc.textDt"), MessageManager.getInstance().getMessage(1256));
			TextControl.setText( _baseMc.getChildByTree("mailBoxMc.limitWarningMc.textDt"), MessageManager.getInstance().getMessage(1283));
			break;
		}
		if(_mailboxManager != null)
		{
			_mailboxManager.checkClear();
		}
	}
	}

	//  -----------------------------
	//  ボタン有効状態の更新
	private void _updateButtonEnable()
	{
		// _allOpenButton is enabled only when the tab has mail, and close is always enabled. On
		// the received tab, _checkCount narrows this further.
		bool gearEnable = false;
		if(_aMailInfo.Count > 0)
		{
			gearEnable = true;
		}
		_allOpenButton.enable( gearEnable );
		_closeButton.enable( true );
	}

	//  -----------------------------
	//  ボタン選択開始
	private void _beginButtonSelect()
	{
		// ButtonManager.push here and pop in _endButtonSelect bracket the time this menu's buttons
		// are registered, so keep the calls paired. Only the current tab's buttons are added: the
		// unreceived tab gets receive-all and the switch to received; the received tab gets
		// delete, select-all and the switch back.
		_selectedMailInfo = null;
		ButtonManager.getInstance().push();

		_updateButtonEnable();

		ButtonManager.getInstance().addButton( _closeButton, _closeButton.m_id, false );
		switch(_selectTab)
		{
			case _TAB_UN_RECEIVED:
				_allOpenButton.setId(_BUTTON_ALL_OPEN);
				ButtonManager.getInstance().addButton( _allOpenButton, _allOpenButton.m_id, false );

				// 全チェック
				_checkAllBtn.visible(false);

				ButtonManager.getInstance().addButton( _tabReceivedButton, _tabReceivedButton.m_id, false );
				break;
			case _TAB_RECEIVED:
				// _checkCount enables _allOpenButton only when at least one mail is checked. The
				// id is then set to the delete action for this tab.
				_checkCount();
				_allOpenButton.setId(_BUTTON_CHECK_RELEASE);
				ButtonManager.getInstance().addButton( _allOpenButton, _allOpenButton.m_id, false );

				// 全チェック
				_checkAllBtn.visible(true);
				_checkAllBtn.enable(true);
				ButtonManager.getInstance().addButton( _checkAllBtn, _checkAllBtn.m_id, false );

				ButtonManager.getInstance().addButton( _tabUnReceivedButton, _tabUnReceivedButton.m_id, false );
				break;
		}
		_mailBriefHelperList.enable(true);

		//  通知
		ButtonManager.getInstance().updateOnMouse();
	}

	//  -----------------------------
	//  ボタン選択終了
	private void _endButtonSelect()
	{
		// Disables and unregisters all five control buttons, including ones the current tab never
		// added, and then pops ButtonManager. Callers run this before leaving SELECT for another
		// phase.
		_closeButton.enable( false );
		_allOpenButton.enable( false );
		_checkAllBtn.enable( false );
		ButtonManager.getInstance().delButton( _closeButton, true );
		ButtonManager.getInstance().delButton( _allOpenButton, true );
		ButtonManager.getInstance().delButton( _tabReceivedButton, true );
		ButtonManager.getInstance().delButton( _checkAllBtn, true );
		ButtonManager.getInstance().delButton( _tabUnReceivedButton, true );
		_mailBriefHelperList.enable(false);

		ButtonManager.getInstance().pop();
	}

	//  -----------------------------
	//  チェック
	private void _checkCount()
	{
		// Called by the check callback, by select-all, by DELETE and by the received-tab setup.
		_allOpenButton.enable( _mailboxManager.getCheckedMailNum() > 0 );
	}

	//  -----------------------------
	//  ボタン公用
	private void _clickButtonCallback( ButtonBase buttonBase, AsPoint point )
	{
		//  ボタン入力
		switch( buttonBase.m_id )
		{
			// Dispatches on the id set at setup. The tab ids reset the pressed tab, switch tabs
			// and pop the buttons before TAB_SELECT. Select-all stays in SELECT and only refreshes
			// the checked count.
			case _BUTTON_ALL_OPEN:				// すべて開ける
				_endButtonSelect();
				_changePhase( _PHASE_PRE_RECEIVE_ALL );
				break;
			case _BUTTON_CHECK_RELEASE:			// チェック解除
				_endButtonSelect();
				_changePhase( _PHASE_PRE_DELETE_YN );
				break;
			case _BUTTON_TAB_RECEIVED:		// 受取したアイテム
				// _changeTab runs before _endButtonSelect, so the tab state has already switched
				// when TAB_SELECT rebuilds the list.
				_tabReceivedButton.reset();
				_changeTab( _TAB_RECEIVED );
				_endButtonSelect();
				_changePhase( _PHASE_TAB_SELECT );
				break;
			case _BUTTON_TAB_UNRECEIVED:			// 受け取る前のアイテム
				_tabUnReceivedButton.reset();
				_changeTab( _TAB_UN_RECEIVED );
				_endButtonSelect();
				_changePhase( _PHASE_TAB_SELECT );
				break;
			case _BUTTON_CHECK_ALL:				// 全てチェック
				_mailBriefHelperList.checkAll();
				_checkCount();
				break;
				
			case _BUTTON_CLOSE:					// 閉じる
				_endButtonSelect();
				_changePhase( _PHASE_CLOSE );
				break;
			default:
				break;
	}
	}

	//  -----------------------------
	//  一覧操作
	private void _cbOpenButton( ScrollViewItemBase itemBase )
	{
		// Received mail opens in OPEN_DETAIL and returns to SELECT. Unreceived mail goes to
		// PREVIEW_DETAIL, which ends with the new-title popup and a reload.
		MailBriefHelper mailBrief = itemBase as MailBriefHelper;
		_selectedMailInfo = mailBrief.getMailInfo();
		DebugUtil.assert( (_selectedMailInfo != null), "MailboxMenu.as:1389" );
		_endButtonSelect();

		_changePhase( _selectedMailInfo.m_isReceived ? _PHASE_OPEN_DETAIL : _PHASE_PREVIEW_DETAIL );
	}

	private void _cbCheckButton( ScrollViewItemBase itemBase )
	{
		// Toggling a checkbox only recounts checked mail to refresh _allOpenButton.
		_checkCount();
	}

	//	モンスターステータス
	private void _cbStatusButton( ScrollViewItemBase itemBase )
	{
		// Starts the status fetch for this mail without calling _endButtonSelect; GET_STATUS
		// disables ButtonManager during the request instead.
		MailBriefHelper mailBrief = itemBase as MailBriefHelper;
		_monsStatusMailInfo = mailBrief.getMailInfo();
		_changePhase( _PHASE_GET_STATUS );
	}

	//  ボタンイベント
	private void _onMouseButtonCallback(ButtonBase buttonBase, AsPoint point)
	{
	}
	private void _offMouseButtonCallback(ButtonBase buttonBase, AsPoint point)
	{
	}
}
