/*
 * Shows one monster's status screen and lets the player page through a list of monsters, rename
 * one, toggle its lock, change strategy or equipment, switch skills on and off, and open skill or
 * trait details. An integer phase drives the work: _setPhase runs a one-time entry handler, and
 * control() runs that phase's per-frame handler before updating child windows and icons. open()
 * copies the monster list and enters loading, which loads resources once and builds the window
 * clip. The base open then calls _procStartOpen, which creates the buttons and tabs and loads the
 * monster's swf. Closing waits in the status phase for pending lock and status requests, calls
 * base.close, and tears everything down in _cbCloseEnd.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pumpkin.events;
using pumpkin.text;
using pumpkin.display;
using pumpkin.geom;

/// <summary>
/// モンスターのステータス画面
/// </summary>
public class MonsterStatusWindow : WindowInStayOut
{
	/// <summary>
	/// The details-button clip the current press landed on; non-null means a detail window belongs
	/// to it, so _cbMouseDown ignores further presses until mouse up or the pointer leaves the
	/// clip.
	/// </summary>
	private MovieClip _mcTapIcon = null;
	/// <summary>
	/// Created on a press over a skill or trait details button, released on mouse up or when the
	/// pointer leaves _mcTapIcon.
	/// </summary>
	private MonsterAbilityDetailWindow _abilityWindow = null;
	/// <summary>
	/// Set by close(); _controlStatus moves to the close-wait phase only when this is set and
	/// neither request flag below is set.
	/// </summary>
	private bool _bCloseStatus = false;
	/// <summary>
	/// True while the status-update request started in close() is outstanding; _cbStatusUpdate
	/// clears it.
	/// </summary>
	private bool _bUpdateingStatus = false;
	/// <summary>
	/// True while a lock request from _chengeLockData is outstanding; _cbMonsterLock clears it, and
	/// closing is held back until then.
	/// </summary>
	private bool _bUpdateingLock = false;

	/// <summary>
	/// Created in _createBtn and bound to the close button, so the back key acts like pressing it.
	/// </summary>
	private AndroidBackKey	_backkey	= null;
	
	//---------------------------------
	// 定数
	//---------------------------------
	
	/// <summary>ステータス画面</summary>
	public const string SWF_RESOURCE_PATH = "UserInterface/UI_Status.swf";
	
	//---------------------------------
	// 定数（フェーズ）
	//---------------------------------
	
	/// <summary>指定なし</summary>
	protected const int _PHASE_NONE						= 0;
	/// <summary>ステータス表示</summary>
	protected const int _PHASE_STATUS					= 1;
	/// <summary>モンスターの左右スクロール（読み込み）</summary>
	protected const int _PHASE_MONS_MOVE_LOAD			= 2;
	/// <summary>モンスターの左右スクロール（モンスター移動）</summary>
	protected const int _PHASE_MONS_MOVE				= 3;
	/// <summary>終了待ち</summary>
	protected const int _PHASE_CLOSE_WAIT				= 4;
	/// <summary>終了</summary>
	protected const int _PHASE_CLOSE					= 5;
	/// <summary>名前の変更（キーボード）</summary>
	protected const int _PHASE_CHANGE_MONS_NAME_INPUT	= 10;
	/// <summary>名前の変更（確認ウィンドウチェック）</summary>
	protected const int _PHASE_CHANGE_MONS_NAME_CHECK	= 11;
	/// <summary>名前の変更（サーバ通信）</summary>
	protected const int _PHASE_CHANGE_MONS_NAME_CONNECTION	= 12;
	/// <summary>装備の確認（詳細ウィンドウ）</summary>
	protected const int _PHASE_EQUIP_DETAIL				= 20;
	/// <summary>装備の変更</summary>
	protected const int _PHASE_EQUIP_CHANGE				= 21;
	/// <summary>作戦の変更</summary>
	protected const int _PHASE_STRATEGY					= 30;
	/// <summary>Loading</summary>
	protected const int _PHASE_LOADING					= 40;
	//---------------------------------
	// 定数（モンスターアイコン）
	//---------------------------------
	
	/// <summary>モンスターのアイコンサイズ</summary>
	protected const int _MONS_ICON_SIZE = 170;
	
	//---------------------------------
	// 定数（モンスターの移動）
	//---------------------------------
	
	/// <summary>移動量</summary>
	protected const float _MOVE_X		= 300;
	/// <summary>移動フレーム</summary>
	protected static readonly int _MOVE_FRAME	= ASutil.Calc15FrameRateTo(8);
	

	//---------------------------------
	// 定数（タブ）
	//---------------------------------
	
	/// <summary>タブ：ステータス</summary>
	protected const int _TAB_ID_STATUS	= 0;
	/// <summary>タブ：スキル</summary>
	protected const int _TAB_ID_SKILL	= 1;
	/// <summary>タブ：適性</summary>
	protected const int _TAB_ID_RESIST	= 2;
	/// <summary>タブ数</summary>
	protected const int _MAX_TAB		= 3;
	
	//---------------------------------
	// 定数（性別）
	//---------------------------------
	
	/// <summary>性別のmc名</summary>
	protected static string[] _A_LABEL_SEX = new string[]{ "man", "woman" };
	
	//---------------------------------
    // 変数
    //---------------------------------
	
	/// <summary>親</summary>
	protected DisplayObjectContainer _parent = null;
	/// <summary>ウィンドウの使用可能フラグ</summary>
	protected bool _bEnableWnd = true;
	/// <summary>グランドメニューが利用できるかどうか</summary>
	protected bool _bEnableGrandMenu = false;
	/// <summary>パーティボタンを有効にするかどうか</summary>
	protected bool _bEnablePartyIcon = false;
	/// <summary>作戦ボタンを有効にするかどうか</summary>
	protected bool _bEnableStrategyButton = false;
	/// <summary>名前の変更を利用できるかどうか</summary>
	protected bool _bNameChange = false;
	/// <summary>名前の変更ボタンを使用するかどうか（FALSEならモンスター共通）</summary>
	protected bool _bNameChangeButton = false;
	/// <summary>Seedボタンを表示するかどうか</summary>
	protected bool _bEnableSeedButton = false;
	/// <summary>AS側でステータスアップデートをしていないモンスターがいるなら通信してほしい</summary>
	protected bool _bNetRequestStatusUpdate = true;
	/// <summary>装備の詳細を表示有り無しフラグ</summary>
	protected bool _bEquipDetail = false;
	/// <summary>装備の変更のフラグ</summary>
	protected bool _bEquipChange = false;
	/// <summary>スワイプによる移動を行うかどうか</summary>
	protected bool _bFlick = true;
	/// <summary>ステータス詳細画面を出すかどうか</summary>
	protected bool _bAbilityDetail = true;

	/// <summary>モンスター配列</summary>
	protected List<ProfileMonster> _aProfMons = null;
	/// <summary>表示モンスターインデックス</summary>
	protected int _dispMonsIdx = 0;
	/// <summary>閉じるボタン</summary>
	protected ButtonBase _closeBtn;
	/// <summary>前のモンスターへ移動</summary>
	protected ButtonBase _leftBtn;
	/// <summary>次のモンスターへ移動</summary>
	protected ButtonBase _rightBtn;
	/// <summary>作戦設定</summary>
	protected ButtonBase _strategyBtn;
	/// <summary>名前変更</summary>
	protected ButtonBase _changeNameBtn;
	/// <summary>ロックボタン</summary>
	protected ButtonBase _lockBtn;
	/// <summary>装備ボタン</summary>
	protected ButtonBase _equipBtn;
	/// <summary>Seedボタン</summary>
	protected ButtonBase _seedBtn;
	/// <summary>スキル移動が可能なモンスター</summary>
	protected ProfileMonster _selectProfMons;
	/// <summary>表示しているMonsterIconProf</summary>
	protected MonsterIconProf _dispMip;
	
	/// <summary>フェーズ</summary>
	protected int _phase = _PHASE_NONE;
	/// <summary>アニメーションのフレーム</summary>
	protected int _animFrame = 0;
	
	/// <summary>
	/// Reset at every open() call and set once the server accepts a new nick; callers read it
	/// through m_bNameChanged.
	/// </summary>
	protected bool	_bNameChanged	= false;

	/// <summary>今現在の名前</summary>
	protected string _inputName = null;
	/// <summary>ネーム変更ウィンドウ</summary>
	protected MovieClip _nameChangeMc = null;

	/// <summary>移動終点</summary>
	protected float _moveEndX = 0;
	/// <summary>移動用のモンスターアイコン</summary>
	protected MonsterIconProf _moveMip = null;
	
	//------------------------
	// タブ関係
	//------------------------
	
	/// <summary>タブボタン</summary>
	protected ArrayList _aTabBtn = null;
	/// <summary>タブ：配列（表示タブ）</summary>
	protected ArrayList _aTabId = null;
	/// <summary>タブ：表示インデックス</summary>
	protected int _tabNo;
	/// <summary>タブ種別</summary>
	protected string[] _aTabTitle;
	//------------------------
	// 左右フリップ
	//------------------------
	
	/// <summary>左右フリップ状態</summary>
	protected bool _bFlip		= false;
	
	//------------------------
	// キャラクタウィンドウ
	//------------------------
	
	/// <summary>キャラクタウィンドウ</summary>
	private CharaWnd _charWnd = null;

	//--------------------------
	// スキルのオンオフボタン
	//--------------------------
	protected List<ButtonBase> _aSkillPermitBtn = new List<ButtonBase>();

	//------------------------
	// 装備画面
	//------------------------
	
	/// <summary>装備用画面</summary>
	private EquipStatusWindow _equipStatus = null;
	
	/// <summary>装備詳細ウィンドウ</summary>
	private EquipItemDetail _equipItemDetail = null;

	//------------------------
	// 作戦（システムメニュー）
	//------------------------
	
	/// <summary>作戦システムメニュー</summary>
	protected WindowMenu _strategySystemMenu = null;
	
	/// <summary>作戦変更ウィンドウ</summary>
	protected MonsterStrategyWindow _strategy = null;
	
	/// <summary>モンスターの死亡情報</summary>
	protected bool _bDead = false;
	
	/// <summary>性別隠すフラグ</summary>
	protected bool _bHideGender = false;
	
	//------------------------
	// リソース関係
	//------------------------
	
	/// <summary>リソースが一度ロードされているかどうか</summary>
	private bool _bResourceLoaded = false;
	
	/// <summary>Seedステータスウィンドウ</summary>
	private SeedStatusWindow _seedStatusWindow = null;

	/// <summary>閉じる時にロックボタンの状態を戻す場合に使用</summary>
	protected bool _lockDefault = false;

	/// <summary>
	/// Character limit applied by _checkNameLength after width conversion, so a 10-character entry
	/// keeps only its first 8 characters.
	/// </summary>
	private int _INPUT_NAME_MAX = 8;	// 名前入力最大長
	/// <summary>
	/// Line-break characters that _checkNameLength strips from keyboard text before converting and
	/// truncating it.
	/// </summary>
	private string _REPLACE_ENTER_R = "\r";
	private string _REPLACE_ENTER_N = "\n";

	//------------------------
	// スキル開放関係
	//------------------------
	protected ArrayList		_aDispMonsSkill		= null;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MonsterStatusWindow(DisplayObjectContainer parent)
		: base( WndType.MSG_WND )
	{
		// The constructor only stores settings and registers input; the window clip, buttons and
		// list are created later by open() and the loading phase.
		_parent = parent;
		_bEnableWnd = true;
		_bAbilityDetail = true;

		_phase = _PHASE_NONE;
		_bNameChangeButton = false;
		_bNameChange = false;
		_bFlick = true;
		_bEquipDetail = false;
		_bDead = false;
		_bHideGender = false;
		
		// False makes the first open go through the full load in _changeLoading; after that, later
		// opens skip straight to _openCore.
		_bResourceLoaded = false;
		
		//-------------------------
		// ウィンドウのサウンドのセット
		//-------------------------
		_openSe = 42;
		
		// Mouse and flick callbacks are registered once for the lifetime of the object, so every
		// handler first checks _bEnableWnd, _bOpened or _bFlick before acting; release() removes
		// the mouse callbacks.
		InputManager.getInstance().addMouseCallback( this, (int)InputManager.Priority.MSG_WND, _cbMouseMove, null, _cbMouseUp, _cbMouseDown );
		InputManager.getInstance().setFlickCallback( this, (int)InputManager.Priority.MSG_WND, _cbFlickR, _cbFlickL );
	}
	
	/// <summary>
	/// リソースパスの配列を取得
	/// </summary>
	/// <returns></returns>
	public static List<string> getResourcePathArray()
	{
		// Builds the list that _changeLoading passes to loadArray; the status and system-menu swfs
		// are always included, and the character window and icon swfs only while the
		// tutorial-resource flag is false.
		List<string> ret = new List<string>();
		ret.Add( SWF_RESOURCE_PATH );
		ret.Add( "UserInterface/UI_SystemMenu.swf" );

		// テクニカル支援チュートリアルリソースロード済みの場合は飛ばします
		if( ResourceManager.getInstance().m_bTutorialResourceLoad == false )
		{
			ret.Add( CharaWnd.getResourcePath( 42 ) );
		
			foreach( string path in MCMonsterIconProf.getSwfPath() )
			{
				ret.Add( path );
			}
		}

		return ret;
	}
	
	/// <summary>
	/// ステータスのタイトルのダイナミックテキストの値を設定する
	/// </summary>
	private void _initialStatusTitle( DisplayObject dispObj, int titleId, int tagWidth )
	{
		MovieClip targetMc = dispObj as MovieClip;

		MessageManager mm = MessageManager.getInstance();
		// The title message is padded to tagWidth, converted to full-width, and given a full-width
		// colon, which is the same label format _setTagText uses but without a value after it.
		string str = ZnUtils.str2zenkaku( ZnUtils.addSpace( mm.getMessage( titleId ), tagWidth, true ) ) + "：";
		TextControl.setText( targetMc.getChildByName("textDt"), str );
	}

	/// <summary>
	/// 解放
	/// </summary>
	public override void release()
	{
		// Tears everything down whatever the current phase; each field is released only if
		// non-null and then nulled.
		if ( _backkey != null ){
			_backkey.release();
		}
		_backkey = null;

		// The range check covers release before any open() and an index that was never set.
		if( _aProfMons != null && _dispMonsIdx >= 0 && _dispMonsIdx < _aProfMons.Count )
		{
			// Lock changes reach the server only through _chengeLockData; after a reply,
			// _cbMonsterLock moves _lockDefault to the new value, so only a toggle not yet sent is
			// rolled back here.
			if( _lockDefault != _aProfMons[ _dispMonsIdx ].m_bLock )
			{
				// 終了時にロックの状態が変わっていたら戻す
				_aProfMons[ _dispMonsIdx ].m_bLock = _lockDefault;
			}
		}
		_mcTapIcon = null;
		
		if( _abilityWindow != null )
		{
			_abilityWindow.release();
		}
		_abilityWindow = null;
		
		// Removes the mouse callbacks registered in the constructor.
		InputManager.getInstance().delMouseCallback( this );
		
		if( _strategy != null )
		{
			_strategy.release();
		}
		_strategy = null;
		// Tab page, icon and buttons go first; these helpers null their fields, so a release after
		// _cbCloseEnd finds nothing left to free there.
		_releaseTabPage();
		_releaseMip();
		_releaseBtn();
		
		_releaseStrategyMenu();
		
		if( _seedStatusWindow != null )
		{
			_seedStatusWindow.release();
			_seedStatusWindow = null;
		}
		if( _equipStatus != null )
		{
			_equipStatus.release();
			_equipStatus = null;
		}
		if( _charWnd != null )
		{
			_charWnd.release();
			_charWnd = null;
		}
		
		// Detaches the window clip if it is still attached before the base release runs.
		if( _wndMc != null && _wndMc.parent != null )
		{
			_wndMc.parent.removeChild( _wndMc );
		}
		
		base.release();
	}

	/// <summary>
	/// 開く
	/// </summary>
	public void open( ProfileMonster profMons, bool bEnableGrandMenu,
					 bool bEnablePartyIcon, bool bEnableStrategyButton,
					 bool bEnableSeedButton = false,
					 List<ProfileMonster> aProfMons=null, bool bChangeName=false,
					 bool bEquipChange=false,
					 bool bNetRequestStatusUpdate = true )
	{
		// Reset before the already-open check, so even a rejected call clears the flag.
		_bNameChanged	= false;

		// 既に開いている場合は実行できない 
		if( _bClosed == false ){ return; }
		
		//==================================
		//SeedシステムフラグがONならSeedボタンと、装備ボタンを表示しない
		//==================================
		if( ProfileSystem.getInstance().isSystemSwitch( ProfileSystem.SYSTEM_SWITCH_ID_SEED ) == true)
		{
			// When the Seed system switch is on, these two arguments are overridden whatever the
			// caller passed.
			bEnableSeedButton	= false;
			bEquipChange		= false;
		}
		
		_bUpdateingStatus = false;
		_bUpdateingLock = false;
		_bCloseStatus = false;
		
		_bEnableGrandMenu = bEnableGrandMenu;
		_bEnablePartyIcon = bEnablePartyIcon;
		_bEnableStrategyButton = bEnableStrategyButton;
		_bEnableSeedButton = bEnableSeedButton;
		_bNetRequestStatusUpdate = bNetRequestStatusUpdate;

		if( aProfMons != null )
		{
			// The caller's list is copied, so later replacements via updateStatus do not touch it.
			_aProfMons = new List<ProfileMonster>( aProfMons );
		}
		else
		{
			// With no list given, the window pages over just this one monster, and the left and
			// right buttons stay hidden.
			_aProfMons = new List<ProfileMonster>( new ProfileMonster[]{ profMons } );
		}
		
		// profMons must be an element of the list; otherwise IndexOf returns -1 and the next line
		// throws.
		_dispMonsIdx = new ArrayList(_aProfMons).IndexOf(profMons);
		ProfileMonster prof = _aProfMons[ _dispMonsIdx ];
		
		_bNameChange = bChangeName;
		// Name and lock buttons are kept disabled for monsters with m_bSlarin set, and
		// _checkStartMonsMove recomputes this per monster.
		_bNameChangeButton = !prof.m_bSlarin;
		// Lock baseline at open; _chengeLockData sends a request only when the monster's lock
		// differs from it.
		_lockDefault = prof.m_bLock;
		_bDead = prof.m_bDead;
		_bEquipChange = bEquipChange;

		
		// モンスターフェイスのアニメーションフラグを初期化
		foreach (ProfileMonster mons in _aProfMons)
		{
			// Clears the update flag on every monster in the list before display.
			mons.resetUpdateFlag();
		}

		// The mission-clear request is sent only when the release-tutorial switch is off and the
		// mission has not been cleared yet.
		bool bReleaseTutorial = ProfileSystem.getInstance().isSystemSwitch( ProfileSystem.SYSTEM_SWITCH_ID_RELEASE_TUTORIAL );
		if( ( bReleaseTutorial == false ) &&
		   !ProfileSystem.getInstance().isClearMission((int)ProfileUser.ClearId.ID_OPEN_PROF_STATUS) )
		{
			NetMediator.getInstance().request( new NetTaskMissionClear( null,(int)ProfileUser.ClearId.ID_OPEN_PROF_STATUS ) );
		}

		// ロード開始
		_setPhase( _PHASE_LOADING );
	}

	/// <summary>
	/// フェーズを設定
	/// </summary>
	protected void _setPhase( int phase )
	{
        // Stores the phase before running the entry handler, so an entry handler can itself call
        // _setPhase. For example, _changeLoading moves straight on to the status phase when
        // resources are already loaded. _PHASE_NONE has no handler.
        _phase = phase;

		switch( _phase )
		{
		case _PHASE_LOADING:				_changeLoading();				break;
		case _PHASE_STATUS:					_changeStatus();				break;
		case _PHASE_MONS_MOVE_LOAD:			_changeMonsMoveLoad();			break;
		case _PHASE_MONS_MOVE:				_changeMonsMove();				break;
		case _PHASE_CHANGE_MONS_NAME_INPUT:	_changeMonsNameInput();			break;
		case _PHASE_CHANGE_MONS_NAME_CHECK:	_changeMonsNameCheck();			break;
		case _PHASE_CHANGE_MONS_NAME_CONNECTION:	_changeMonsNameConnection();	break;
		case _PHASE_EQUIP_DETAIL:			_changeEquipDetail();			break;
		case _PHASE_EQUIP_CHANGE:			_changeEquipChange();			break;
		case _PHASE_STRATEGY:				_changeStrategy();				break;
		case _PHASE_CLOSE_WAIT:				_changeCloseWait();				break;
		case _PHASE_CLOSE:					_changeClose();					break;
		}
	}

	/// <summary>
	/// 制御
	/// </summary>
	public override void control()
	{
		// Runs every frame. The base window comes first, then the current phase's handler, then
		// every child window and icon, whatever the phase.
		base.control();

		switch( _phase )
		{
		case _PHASE_LOADING:				_controlLoading();				break;
		case _PHASE_STATUS:					_controlStatus();				break;
		case _PHASE_MONS_MOVE_LOAD:			_controlMonsMoveLoad();			break;
		case _PHASE_MONS_MOVE:				_controlMonsMove();				break;
		case _PHASE_CHANGE_MONS_NAME_INPUT:	_controlMonsNameInput();		break;
		case _PHASE_CHANGE_MONS_NAME_CHECK:	_controlMonsNameCheck();		break;
		case _PHASE_CHANGE_MONS_NAME_CONNECTION:	_controlMonsNameConnection();	break;
		case _PHASE_EQUIP_DETAIL:			_controlEquipDetail();			break;
		case _PHASE_EQUIP_CHANGE:			_controlEquipChange();			break;
		case _PHASE_STRATEGY:				_controlStrategy();				break;
		case _PHASE_CLOSE_WAIT:				_controlCloseWait();			break;
		case _PHASE_CLOSE:					_controlClose();				break;
		}
			
		// Children are updated after the phase handler, so an icon created by _controlMonsMove
		// this frame is also updated this frame.
		if( _charWnd != null )
		{
			_charWnd.control();
		}
		
		if( _dispMip != null )
		{
			_dispMip.control();
		}
		if( _moveMip != null )
		{
			_moveMip.control();
		}
		if( _strategySystemMenu != null )
		{
			_strategySystemMenu.control();
		}
		
		if( _seedStatusWindow != null )
		{
			_seedStatusWindow.control();
		}
		
		if( _equipStatus != null )
		{
			_equipStatus.control();
		}
	}
		   
	/// <summary>
	/// ウィンドウの表示可能フラグを設定
	/// </summary>
	public void setEnable( bool val )
	{
		// Acts only on a real change. _updateEnableBtnAll dereferences the button fields, so this
		// must be called only between _createBtn and _releaseBtn.
		if( _bEnableWnd != val )
		{
			_bEnableWnd = val;
			_updateEnableBtnAll();
		}
	}
	
	/// <summary>
	/// 左右フリップステータスの設定
	/// </summary>
	public bool m_bFlip{
		set{
			// Kept for icons created later, because _createMonsIcon copies _bFlip, and also
			// applied to the icon already shown.
			_bFlip	= value;
			
			if( _dispMip != null )
			{
				_dispMip.m_bFlipX	= value;
			}
		}
	}

	/// <summary>
	/// 性別フラグ
	/// </summary>
	public bool m_bHideGender{
		set {
			_bHideGender	= value;
			
			// Redraws the gender mark at once when the window clip exists; this relies on
			// _aProfMons having been set by open().
			if( _wndMc != null )
			{
				_setGender( _wndMc.getChildByTree("baseMc.personalStatusSetMc.sexMc") as MovieClip, _aProfMons[ _dispMonsIdx ] );
			}
		}
	}
	
	/// <summary>
	/// 名前変更フラグ
	/// </summary>
	public bool m_bNameChanged{
		get{ return _bNameChanged; }
	}

	/// <summary>
	/// クローズフラグ
	/// </summary>
	public override bool m_bClosed{
		// During loading the base flag already reads closed, so the loading phase is reported as
		// open.
		get{ return _bClosed && ( _phase != _PHASE_LOADING ); }
	}

	/// <summary>
	/// 開始前の処理
	/// </summary>
	protected override void _procStartOpen()
	{
		// Called through the base open after _setup has created _wndMc. The ButtonManager push
		// here is matched by the pop in _cbCloseEnd.
		_parent.addChild( _wndMc );
		
		ButtonManager.getInstance().push();
		
		_createBtn();
		
		// Removes any monster clip left from a previous open before a new icon is added to this
		// container.
		ZnUtils.removeMcAllChild( _wndMc.getChildByTree("baseMc.personalStatusSetMc.monsters") );  // 選択中のモンスターを消す
		_updateStatus();
		
		// Tabs are set up after _createBtn because _initTab reads _aTabBtn.
		_initTab();
		_createTabPage();
		_updateTabPage();
		_updateTabNew();

		// 　モンスターの顔アニメ中に操作ができないようにする。
		InputManager.getInstance().inputEnable(false);
		
		// モンスターのswf名前を取得
		string swfPath = "";
		
		// モンスターのprofileMonsterSpeciesを取得
		if( _aProfMons[ _dispMonsIdx ].m_bDead )
		{
			// Dead monsters load the coffin swf instead of their species swf; _releaseMip and
			// _controlMonsMove compute the same path so that unload matches load.
			swfPath = MonsterCommon.getCoffinSwfPath();
		}
		else
		{
			ProfileMonsterSpecies profSpec = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( _aProfMons[ _dispMonsIdx ].m_speciesId );
			swfPath = "Monster/" + profSpec.m_swfName;
		}
		
		// モンスターのswfをload
		ResourceManager.getInstance().load( swfPath, _cbLoaded );
		
		// The monster swf loads asynchronously while the base open continues, and _cbLoaded
		// creates the icon later.
		base._procStartOpen();
	}
	
	/// <summary>
	/// 読み込み完了時
	/// </summary>
	protected void _cbLoaded( ResourceManager.IResourceLoader loader )
	{
		// Input was disabled in _procStartOpen until this point, so no action can run before
		// _dispMip exists.
		InputManager.getInstance().inputEnable(true);
		
		_dispMip = _createMonsIcon( _aProfMons[ _dispMonsIdx ] );
	}

	/// <summary>
	/// 完了後の処理
	/// </summary>
	protected override void _procEndClose()
	{
		// Reached when the base close finishes. Going through _PHASE_CLOSE runs _cbCloseEnd, which
		// in turn calls the base version of this method.
		_setPhase( _PHASE_CLOSE );
	}
	
	/// <summary>
	/// ボタン生成
	/// </summary>
	protected void _createBtn()
	{
		// （基礎機能ベースMC）
		var baseMc = _wndMc.getChildByName("baseMc") as MovieClip;
		
		// 戻るボタン
		_closeBtn = new ButtonBase(_wndMc.getChildByTree("titleBarMc.backBtn"),
				_cbClickCloseBtn, null, null, null );
		ButtonManager.getInstance().addButton( _closeBtn, (int)InputManager.Priority.MSG_WND_BTN, false );
		// ボタンの文言
		TextControl.setIdText( _closeBtn.movie.getChildByTree("textMc.textDt"), _PHASE_CHANGE_MONS_NAME_INPUT );

		// 左右スイッチ
		_leftBtn = new ButtonBase(baseMc.getChildByName("nextbutton_l"), _cbClickLeftBtn, null, null, null );
		ButtonManager.getInstance().addButton( _leftBtn, (int)InputManager.Priority.MSG_WND_BTN, false );
		_rightBtn = new ButtonBase(baseMc.getChildByName("nextbutton_r"), _cbClickRightBtn, null, null, null );
		ButtonManager.getInstance().addButton( _rightBtn, (int)InputManager.Priority.MSG_WND_BTN, false );

		// 作戦設定ボタン
		_strategyBtn = new ButtonBase(baseMc.getChildByTree("personalStatusSetMc.strategyBtn"), _cbClickStrategyBtn, null, null, null );
		ButtonManager.getInstance().addButton( _strategyBtn, (int)InputManager.Priority.MSG_WND_BTN, false );
		
		// ボタンの文言
		TextControl.setIdText( _strategyBtn.movie.getChildByTree("titleMc.textDt"), 59 );

		// 名前変更ボタン
		_changeNameBtn = new ButtonBase(baseMc.getChildByTree("personalStatusSetMc.changeNameBtn"), _cbClickChangeNameBtn, null, null, null );
		ButtonManager.getInstance().addButton( _changeNameBtn, (int)InputManager.Priority.MSG_WND_BTN, false );
		
		// Seedボタン（東西戦用）
		_seedBtn = new ButtonBase(baseMc.getChildByTree("personalStatusSetMc.seedBtn"), _cbClickSeedBtn, null, null, null );
		ButtonManager.getInstance().addButton( _seedBtn, (int)InputManager.Priority.MSG_WND_BTN, false );
		TextControl.setIdText( _seedBtn.movie.getChildByTree("textMc.textDt"), 70 );

		// 装備詳細ボタン
		_equipBtn = new ButtonBase(baseMc.getChildByTree("personalStatusSetMc.equipBtn"), _cbClickEquipBtn, null, null, null );
		ButtonManager.getInstance().addButton( _equipBtn, (int)InputManager.Priority.MSG_WND_BTN, false );

		// ロックボタン
		_lockBtn = new ButtonBase(baseMc.getChildByTree("personalStatusSetMc.lockBtn"), _cbLockBtn, null, null, null );
		ButtonManager.getInstance().addButton( _lockBtn, (int)InputManager.Priority.MSG_WND_BTN, false );
		
		// Lock mark label reflects the current monster's lock state.
		ZnUtils.StopLabel( _lockBtn.movie.getChildByName("lockMarkMc"), (_aProfMons[ _dispMonsIdx ].m_bLock)? "lock" : "unlock" );
		
		// スライドの場合は名前とロックボタンを選べなくする
		if( _bNameChangeButton == false )
		{
			// Buttons start disabled for Slarin monsters; _updateEnableBtnAll later applies the
			// same rule together with the rename permission.
			_changeNameBtn.enable(false);
			_lockBtn.enable(false);
		}
		
		//=========================================
		// タブボタンの生成
		//=========================================
		_aTabBtn = new ArrayList();
		MovieClip tabMc = _wndMc.getChildByTree("baseMc.tabSetBaseMc") as MovieClip;
		// Tab buttons are found as tab1Btn to tab3Btn, so a button's position in _aTabBtn is the
		// tab number _cbClickTab uses.
		for( int i=0; i<_MAX_TAB; i++ )
		{
			MovieClip mc = tabMc.getChildByName("tab"+(i+1)+"Btn") as MovieClip;				
			ButtonBase btn = new ButtonBase( mc,  _cbClickTab, null, null, null);
			ButtonManager.getInstance().addButton( btn, (int)InputManager.Priority.MSG_WND_BTN, false );
			_aTabBtn.Add( btn );
			
			MovieClip newMc = tabMc.getChildByName("tab"+(i+1)+"NewMc") as MovieClip;
			if( newMc != null )
			{
				// NEW marks start hidden; _updateTabNew sets them from the displayed monster.
				newMc.visible	= false;
			}
		}
		
		//=========================================
		// スキルのオンオフボタンの生成
		//=========================================
		_aSkillPermitBtn = new List<ButtonBase>();
		// Skill on/off buttons are found by probing skillOnOff1Btn, skillOnOff2Btn and so on until
		// a name is missing. Button i pairs with skill slot i on the skill page.
		int cnt = 1;
		for(;;)
		{
			MovieClip mc = _wndMc.getChildByTree("baseMc.skillSetMc.skillOnOff" + cnt + "Btn") as MovieClip;
			if( mc == null )
			{
				break;
			}

			_aSkillPermitBtn.Add(new ButtonBase(mc, _cbClickSkillPermitBtn, null, null, null));
			ButtonManager.getInstance().addButton( _aSkillPermitBtn[ _aSkillPermitBtn.Count - 1 ], (int)InputManager.Priority.MSG_WND_BTN, false );
			cnt++;
		}
		
		// Hidden until the skill page is shown and decides per skill.
		_invisibleSkillPermitButton();
		
		// Applies the enable rules once all buttons exist.
		_updateEnableBtnAll();
		_backkey = new AndroidBackKey(this, (int)InputManager.Priority.MSG_WND_BTN);
		_backkey.addBackKeyButton(_closeBtn);
	}
				
	/// <summary>
	/// ボタンをリリースする
	/// </summary>
	protected void _releaseBtn()
	{
		if( _aTabBtn != null )
		{
			foreach( ButtonBase btn in _aTabBtn )
			{
				ButtonManager.getInstance().delButton( btn );
			}
			_aTabBtn = null;
		}
		
		if( _aSkillPermitBtn != null )
		{
			foreach( ButtonBase btn in _aSkillPermitBtn )
			{
				ButtonManager.getInstance().delButton( btn );
			}
			_aSkillPermitBtn = null;
		}
		
		if( _closeBtn != null )
		{
			ButtonManager.getInstance().delButton( _closeBtn );
			_closeBtn = null;
		}
		
		if( _leftBtn != null )
		{
			ButtonManager.getInstance().delButton( _leftBtn );
			_leftBtn = null;
		}
		
		if( _rightBtn != null )
		{
			ButtonManager.getInstance().delButton( _rightBtn );
			_rightBtn = null;
		}
		
		if( _strategyBtn != null )
		{
			ButtonManager.getInstance().delButton( _strategyBtn );
			_strategyBtn = null;
		}
		
		if( _changeNameBtn != null )
		{
			ButtonManager.getInstance().delButton( _changeNameBtn );
			_changeNameBtn = null;
		}
		
		if( _seedBtn != null )
		{
			ButtonManager.getInstance().delButton( _seedBtn );
			_seedBtn = null;
		}
		
		if( _equipBtn != null )
		{
			ButtonManager.getInstance().delButton( _equipBtn );
			_equipBtn = null;
		}
		
		if( _lockBtn != null )
		{
			ButtonManager.getInstance().delButton( _lockBtn );
			_lockBtn = null;
		}
	}
	
	/// <summary>
	/// ボタンの使用可能フラグを全て更新
	/// </summary>
	protected void _updateEnableBtnAll()
	{
		// Recomputes every button from _bEnableWnd and the feature flags. For example, the Seed
		// button needs the window enabled, Seed allowed and a living monster.
		_bFlick = _bEnableWnd;
		_bAbilityDetail = _bEnableWnd;
		_closeBtn.enable( _bEnableWnd );
		_strategyBtn.enable( _bEnableWnd && _bEnableStrategyButton );
		_seedBtn.enable( _bEnableWnd && _bEnableSeedButton && !_bDead );
		
		// Left and right appear only with more than one monster.
		_updateEnableLeftRightBtn();
		
		foreach( ButtonBase btn in _aTabBtn )
		{
			btn.enable(_bEnableWnd);
		}
		
		// Name and lock buttons need rename permission from open() and a monster without
		// m_bSlarin.
		if( _bNameChange && _bNameChangeButton )
		{
			// モンスター状態詳細変更用の名前変更ボタン
			_changeNameBtn.enable( _bEnableWnd );
			_lockBtn.enable( _bEnableWnd );
		}
		else
		{
			// スレイドの名前変更ボタン
			_changeNameBtn.enable( false );
			_lockBtn.enable( false );
		}
		
		//=========================================
		// スキルのオンオフボタンの更新
		//=========================================
		var profMons	= _aProfMons[ _dispMonsIdx ];
		// _aDispMonsSkill is filled only by _updateTabSkillPage, and _updateEnableSkillUseBtn
		// enables a button only while the skill tab is showing.
		if( (profMons != null) && (_aDispMonsSkill != null) )
		{
			for(int i = 0;i < _aDispMonsSkill.Count;i++)
			{
				var monsSkill	= _aDispMonsSkill[i] as ProfileMonsterSkill;
				_updateEnableSkillUseBtn( profMons, i, monsSkill, _bEnableWnd );
			}
		}

		_equipButtonEnable(_bEnableWnd);
		
		// Redraws the lock mark, which can change during a Seed or equipment sub-window.
		ZnUtils.StopLabel( _lockBtn.movie.getChildByName("lockMarkMc"), (_aProfMons[ _dispMonsIdx ].m_bLock)? "lock" : "unlock" );
	}

	/// <summary>
	/// すべてのボタンを無効に
	/// </summary>
	protected void _disableBtnAll()
	{
		// Used while a sub-phase or a slide is running; _updateEnableBtnAll undoes it. _bEnableWnd
		// itself is left alone.
		_bFlick = false;
		_bAbilityDetail = false;
		
		_closeBtn.enable( false );
		_strategyBtn.enable( false );

		foreach( ButtonBase btn in _aTabBtn )
		{
			btn.enable(false);
		}

		//=========================================
		// スキルのオンオフボタンの更新
		//=========================================
		var profMons	= _aProfMons[ _dispMonsIdx ];
		if( (profMons != null) && (_aDispMonsSkill != null) )
		{
			for(int i = 0;i < _aDispMonsSkill.Count;i++)
			{
				var monsSkill	= _aDispMonsSkill[i] as ProfileMonsterSkill;
				_updateEnableSkillUseBtn( profMons, i, monsSkill, false );
			}
		}

		_changeNameBtn.enable( false );
		_leftBtn.enable( false );
		_rightBtn.enable( false );
		_seedBtn.enable( false );
		_equipButtonEnable(false);
		_lockBtn.enable( false );
	}

	protected void _equipButtonEnable(bool sw)
	{
		// 装備アイコンがない場合は、ボタンを無効化
		if( (_bEquipDetail == true || _bEquipChange == true) && sw == true )
		{
			_equipBtn.enable( true );
		}
		else
		{
			_equipBtn.enable( false );
		}
	}

	/// <summary>
	/// 戻るボタンのコールバック
	/// </summary>
	protected void _cbClickCloseBtn( ButtonBase btn, AsPoint pos )
	{
		// A changed lock is sent first so that _bUpdateingLock holds back the actual close. The
		// global disable is undone in _cbCloseEnd.
		_chengeLockData( _aProfMons[ _dispMonsIdx ] );
		ButtonManager.getInstance().enable(false);
		close();
	}

	/// <summary>
	/// 左ボタンのコールバック
	/// </summary>
	protected void _cbClickLeftBtn( ButtonBase btn, AsPoint pos )
	{
		_beforeMonster();
	}
	
	/// <summary>
	/// 前のモンスターへ移動
	/// </summary>
	private void _beforeMonster()
	{
		// Wraps around: with 3 monsters, index 0 goes to 2.
		int idx = _dispMonsIdx - 1;
		if( idx < 0 )
		{
			idx = _aProfMons.Count-1;
		}
		
		ZnUtils.limit( _dispMonsIdx, 0, _aProfMons.Count-1 );
		// true gives _moveEndX = +300, so the old icon slides right and the new one enters from
		// the left.
		_checkStartMonsMove( idx, true );
	}

	/// <summary>
	/// 右ボタンのコールバック
	/// </summary>
	protected void _cbClickRightBtn( ButtonBase btn, AsPoint pos )
	{
		_nextMonster();
	}
	
	/// <summary>
	/// 次のモンスターに移動
	/// </summary>
	private void _nextMonster()
	{
		// Wraps around: the last index goes back to 0.
		int idx = _dispMonsIdx + 1;
		if( _aProfMons.Count <= idx )
		{
			idx = 0;
		}
		
		ZnUtils.limit( _dispMonsIdx, 0, _aProfMons.Count-1 );
		// false gives _moveEndX = -300, so the old icon slides left and the new one enters from
		// the right.
		_checkStartMonsMove( idx, false );
	}

	/// <summary>
	/// 作戦ボタンのコールバック
	/// </summary>
	protected void _cbClickStrategyBtn( ButtonBase btn, AsPoint pos )
	{
		_setPhase( _PHASE_STRATEGY );
	}

	/// <summary>
	/// 名前変更ボタンのコールバック
	/// </summary>
	protected void _cbClickChangeNameBtn( ButtonBase btn, AsPoint pos )
	{
		_setPhase( _PHASE_CHANGE_MONS_NAME_INPUT );
	}
	
	/// <summary>
	/// 装備ボタンのコールバック
	/// </summary>
	protected void _cbClickEquipBtn( ButtonBase btn, AsPoint pos )
	{
		// Shows the read-only detail when equipment change is not allowed, and the change window
		// otherwise.
		if( !_bEquipChange )
		{
			_setPhase( _PHASE_EQUIP_DETAIL );
		}
		else
		{
			_setPhase( _PHASE_EQUIP_CHANGE );
		}
	}
	
	/// <summary>
	/// Seedボタンのコールバック
	/// </summary>
	protected void _cbClickSeedBtn( ButtonBase btn, AsPoint pos )
	{
		// Seedステータスウィンドウが開いているときはこの処理に入らない仕様になっています
		
		// ステータス画面を無効化する
		setEnable(false);
		
		// Seedステータスウィンドウが開いていない場合は生成と開く処理
		if( _seedStatusWindow == null )
		{
			// One Seed window is created and reused across presses; the status window stays
			// disabled until _onClosedSeedWnd re-enables it.
			_seedStatusWindow	= new SeedStatusWindow( _parent );
		}

		var profMons	= _aProfMons[ _dispMonsIdx ];
		
		_seedStatusWindow.open( profMons, _bEnableGrandMenu, null, _onClosedSeedWnd, _onBeginCloseSeedWnd );
	}
	
	/// <summary>
	/// Seedステータスウィンドウが閉じ始めたタイミング
	/// </summary>
	protected void _onBeginCloseSeedWnd()
	{
		// Seedウィンドウを開いているときにステータスとか情報を変更しているので更新処理を呼んでやる
		if( _seedStatusWindow.m_bUse == true)
		{
			// Refreshes the page, tabs and buttons only when the Seed window's m_bUse is true.
			_updateStatus();
			_updateTabPage();
			_updateTabNew();
			_updateEnableBtnAll();
		}
	}
	
	/// <summary>
	/// Seedステータスウィンドウが閉じ終わったタイミング
	/// </summary>
	protected void _onClosedSeedWnd()
	{
		// Undoes the setEnable(false) done when the Seed button was pressed.
		setEnable( true );
	}

	/// <summary>
	/// キャラクターウィンドウ決定時コールバック
	/// </summary>
	protected void _cbCharWndDecide( CharaWnd charWnd )
	{
		// Used after a rejection message: closes the character window and leaves the name-change
		// phases.
		charWnd.close( null );
		_returnPhaseStatus();
	}

	/// <summary>
	/// スキルのオンオフボタン
	/// </summary>
	protected void _cbClickSkillPermitBtn( ButtonBase btn, AsPoint pos )
	{
		// Finds the pressed button's index; the same index selects the skill in _aDispMonsSkill.
		// It flips the permission, redraws the skill page, and raises an event carrying the
		// monster, the skill and the new state.
		for( int i = 0; i < _aSkillPermitBtn.Count; i++ )
		{
			if (_aSkillPermitBtn[i] != btn)
				continue;
			
			var profMons = _aProfMons[ _dispMonsIdx ];
			var profMonsSkill = _aDispMonsSkill[i] as ProfileMonsterSkill;
			profMons.setSkillPermit(profMonsSkill, !profMons.isSkillPermit(profMonsSkill));
			_updateTabSkillPage();
			
			var args = new Hashtable();
			args.Add("mons", profMons);
			args.Add("profMonsSkill", _aDispMonsSkill[i]);
			args.Add("enable", profMons.isSkillPermit(profMonsSkill));
			dispatchEvent(new AppEvent("APPEVENT_CHANGE_MONS_SKILL_PERMIT", args));
			
			// The mission-clear request is sent only while that mission is still uncleared.
			if( !ProfileSystem.getInstance().isClearMission( (int)ProfileUser.ClearId.ID_USE_SKILL_ON_OFF ) )
			{
				NetMediator.getInstance().request( new NetTaskMissionClear( null,(int)ProfileUser.ClearId.ID_USE_SKILL_ON_OFF ) );				
			}
			break;
		}
	}

	/// <summary>
	/// 左右ボタンの使用可能FLAGを更新
	/// </summary>
	protected void _updateEnableLeftRightBtn()
	{
		_leftBtn.visibleAndEnable( _bEnableWnd && (_aProfMons.Count > 1) );
		_rightBtn.visibleAndEnable( _bEnableWnd && (_aProfMons.Count > 1) );
	}


	protected void _cbLockBtn( ButtonBase btn, AsPoint pos )
	{
		// Changes the lock only locally and redraws the mark; the server learns of it in
		// _chengeLockData when leaving this monster or closing.
		ProfileMonster prof = _aProfMons[ _dispMonsIdx ];
		prof.m_bLock = !prof.m_bLock;
		ZnUtils.StopLabel( _lockBtn.movie.getChildByName("lockMarkMc"), (prof.m_bLock)? "lock" : "unlock" );
	}

	/// <summary>
	/// ロックデータを変更したらコールする。
	/// モンスターの画面を閉じた時、操作した場合.
	/// </summary>
	protected void _chengeLockData( ProfileMonster prof )
	{
		// Sends a request only when the lock differs from the baseline; toggling twice from false
		// returns to false and sends nothing. The pending flag blocks closing until the reply
		// arrives.
		if( _lockDefault != prof.m_bLock )
		{
			NetMediator.getInstance().request( new NetTaskMonsterLock( _cbMonsterLock, prof.m_uniqId, prof.m_bLock ) );
			_bUpdateingLock = true;
		}
	}

	/// <summary>
	/// ロックデータを変更した通信が返ってきた
	/// </summary>
	protected void _cbMonsterLock( NetResult ret )
	{
		// Takes the displayed monster's current lock as the new baseline and clears the pending
		// flag; the result is not inspected.
		ProfileMonster prof = _aProfMons[ _dispMonsIdx ];
		_lockDefault = prof.m_bLock;
		_bUpdateingLock = false;
	}
 
	/// <summary>
	/// モンスターアイコン生成
	/// </summary>
	protected MonsterIconProf _createMonsIcon( ProfileMonster profMons )
	{		
		// The icon is added to the masked monsters container at 0,0 and centered, with the stored
		// flip. One control() call draws it straight away.
		MonsterIconProf mip = new MonsterIconProf( profMons );
		mip.m_iconSize = _MONS_ICON_SIZE;
		mip.m_bIconCenter = true;
		mip.setMotion( "stay", false, false );
		( _wndMc.getChildByTree("baseMc.personalStatusSetMc.monsters") as DisplayObjectContainer ).addChild( mip.getMc() );
		mip.m_posX = 0;
		mip.m_posY = 0;
		mip.m_bFlipX = _bFlip;
		mip.control();
 
		return mip;
	}
	
	/// <summary>
	/// モンスターアイコン解放
	/// </summary>
	protected void _releaseMip()
	{
		if( _dispMip != null )
		{
			// Same path rule as the load, so the matching swf is unloaded.
			string swfPath = (_dispMip.m_profMons.m_bDead)? MonsterCommon.getCoffinSwfPath() : "Monster/"+ _dispMip.m_profMons.m_profSpecies.m_swfName;
			_dispMip.release();
			ResourceManager.getInstance().unload( swfPath );
			_dispMip = null;
		}
	}
	
	//=============================================
	// フェーズ別処理
	//=============================================
	
	/// <summary>
	/// ローディングは切り替え時
	/// </summary>
	protected void _changeLoading()
	{
		// After the first full load, only _openCore runs before the status phase.
		if( _bResourceLoaded )
		{
			_openCore();
			
			_setPhase( _PHASE_STATUS );
		}
		else
		{
			// Shows the loading display and starts loading; _controlLoading polls for completion
			// every frame.
			LoadingDisp.getInstance().show(false, false, 0);
			ResourceManager.getInstance().loadArray(new ArrayList(getResourcePathArray()));
		}
	}

	/// <summary>
	/// ローディングの制御
	/// </summary>
	protected void _controlLoading()
	{
		// リソースとSEの両方がロード済みならROOT
		if(ResourceManager.getInstance().isLoaded("") && AsSoundManager.getInstance().isLoaded())
		{
			// The window clip is built once by _setup before _openCore, because _procStartOpen
			// needs _wndMc.
			LoadingDisp.getInstance().hide();
			_setup();
			_bResourceLoaded = true;
			_openCore();
			_setPhase( _PHASE_STATUS );
		}
	}

	/// <summary>
	/// ステータス画面の切り替え
	/// </summary>
	protected void _changeStatus()
	{
	}

	/// <summary>
	/// ステータス画面の制御
	/// </summary>
	protected void _controlStatus()
	{
		// The close waits in this phase until both network replies have cleared their flags.
		if( _bCloseStatus && !_bUpdateingLock && !_bUpdateingStatus )
		{
			_setPhase( _PHASE_CLOSE_WAIT );
		}
	}

	/// <summary>
	/// モンスターの名前設定
	/// </summary>
	protected void _changeMonsNameInput()
	{
		// The monster is captured so that the request and its reply act on this monster even if
		// the index changes.
		_selectProfMons = _aProfMons[ _dispMonsIdx ];
		_inputName = _selectProfMons.m_nick;

		// 名前変更ウィンドウ生成
		_nameChangeMc = ResourceManager.getInstance().createResource( "monsNameInputMc", SWF_RESOURCE_PATH );
		TextControl.setIdText( _nameChangeMc.getChildByName("nameTitleDt"), 1794 );
		TextControl.setText( _nameChangeMc.getChildByTree("nameWindowMc.nameUnderBarDt"), "＿＿＿＿＿＿＿＿" );

		// The field is cleared, the keyboard is opened with the current nick, and that nick is
		// shown as the starting text.
		_setInputName("");
		_parent.addChild( _nameChangeMc );

		SystemKeyboard.getInstance().Open(_inputName);
		_setInputName(_inputName);

		// グランドメニューを使っているなら消す
		if( _bEnableGrandMenu )
		{
			// The grand menu is disabled while typing and re-enabled in _returnPhaseStatus.
			ProcessMain.getInstance().m_grandmenu.enable( false );
		}

		_disableBtnAll();
	}

	/// <summary>
	/// 名前の確認ウィンドウの制御
	/// </summary>
	protected void _controlMonsNameInput()
	{
		// Polls the keyboard each frame. _inputName keeps the raw text for change detection, and
		// only the display gets the cleaned version from _checkNameLength.
		string str = SystemKeyboard.getInstance().getText();
		if( _inputName != str )
		{
			_inputName = str;
			_setInputName( _checkNameLength( _inputName ) );
		}

		if( SystemKeyboard.getInstance().isCancel() )
		{
			// Cancel leaves without sending anything.
			_returnPhaseStatus();
		}
		else
		if( SystemKeyboard.getInstance().isDone() )
        {
			_setPhase( _PHASE_CHANGE_MONS_NAME_CHECK );
		}
		else
		if( !SystemKeyboard.getInstance().isActive() )
		{
			// A keyboard that went inactive without done or cancel is reactivated with the text
			// typed so far.
			SystemKeyboard.getInstance().Active(str);
		}
	}
	private void _setInputName(string name)
	{
		TextControl.setText( _nameChangeMc.getChildByName("textInput"), name );
	}
	private string _checkNameLength(string inputName)
	{
		// Removes CR and LF, converts to full-width forms, then truncates to _INPUT_NAME_MAX.
		// Empty input returns empty.
		if( inputName.IndexOf(_REPLACE_ENTER_R) >= 0 )
		{
			inputName = inputName.Replace(_REPLACE_ENTER_R, string.Empty);
		}
		if( inputName.IndexOf(_REPLACE_ENTER_N) >= 0 )
		{
			inputName = inputName.Replace(_REPLACE_ENTER_N, string.Empty);
		}

		inputName = ZnUtils.str2zenkaku( inputName );
		inputName = ZnUtils.str2zenkakuKana( inputName );

		if(inputName.Length > _INPUT_NAME_MAX)
		{
			inputName = inputName.Substring(0, _INPUT_NAME_MAX );
		}
		return inputName;
	}

	/// <summary>
	/// 名前の確認ウィンドウのチェック
	/// </summary>
	protected void _changeMonsNameCheck()
	{
		if( _nameChangeMc != null && _nameChangeMc.parent != null )
		{
			// The input clip is removed and the final text is cleaned the same way as the display
			// before the confirmation.
			_nameChangeMc.parent.removeChild( _nameChangeMc );
		}

		_inputName = _checkNameLength( SystemKeyboard.getInstance().getText() );
		SystemKeyboard.getInstance().Close();

		// Asks for confirmation with the cleaned name in message 1795; _cbCloseYesNo closes the
		// window when a button is chosen.
		_openCharacterWindow( new ArrayList( new string[]{ Printf.printf( new object[]{ MessageManager.getInstance().getMessage( 1795 ), _inputName } ) } ), 1, _cbCloseYesNo );	
	}
	/// <summary>
	/// 名前の確認ウィンドウのチェック
	/// </summary>
	protected void _controlMonsNameCheck()
	{
		// Once the window has closed, button id 0 is taken as yes.
		if( _charWnd.isClosed() )
		{
			bool bInputOK = ( _charWnd.selectedBtnId == 0 );

			if( bInputOK )
			{
				if ((string.IsNullOrEmpty(_inputName) == false) && (_inputName.Length > 0))
				{
					_setPhase( _PHASE_CHANGE_MONS_NAME_CONNECTION );
				}
				else
				{
					// An empty name shows message 742, and _cbCharWndDecide then returns to
					// status.
					_openCharacterWindowId( 742, 2, _cbCharWndDecide );
				}
			}
			else
			{
				_returnPhaseStatus();
			}
		}
	}

	/// <summary>
	/// 閉じるのはコールバックの必要があるので
	/// </summary>
	private void _cbCloseYesNo(CharaWnd charWnd)
	{
		_charWnd.close(null);
	}

	/// <summary>
	/// 名前の確認ウィンドウのチェック
	/// </summary>
	protected void _changeMonsNameConnection()
	{
		// The request carries the captured monster and cleaned name; the matching control handler
		// is empty because _cbRecieveSetMonsterNick completes the phase.
		NetMediator.getInstance().request( new NetTaskSetMonsterNick( _cbRecieveSetMonsterNick, _selectProfMons.m_uniqId, _inputName ) );
	}
	/// <summary>
	/// 名前の確認ウィンドウのチェック
	/// </summary>
	protected void _controlMonsNameConnection()
	{
	}
	
	/// <summary>
	/// 装備の確認の切り替え
	/// </summary>
	protected void _changeEquipDetail()
	{
		var profMons = _aProfMons[_dispMonsIdx];
		var profEquip = _getProfileEquip( profMons.m_equipUniqueId );
		
		// A new detail window is made on each entry; _controlEquipDetail polls m_bEnd, then
		// releases it and re-enables the buttons.
		_equipItemDetail = new EquipItemDetail(_parent, false, false, true, null);
		_equipItemDetail.open(profEquip);
		
		_disableBtnAll();
	}
	
	/// <summary>
	/// 装備の確認の制御
	/// </summary>
	protected void _controlEquipDetail()
	{
		// 装備ウィンドウが閉じ終わったらステータス画面に戻る。
		if(_equipItemDetail.m_bEnd)
		{
			_equipItemDetail.release();
			_equipItemDetail = null;
			_updateEnableBtnAll();
			_setPhase(_PHASE_STATUS);
		}
	}
	
	/// <summary>
	/// 装備詳細を得る
	/// </summary>
	protected virtual ProfileEquip _getProfileEquip( int uniqueId )
	{
		// Virtual so that derived windows can resolve equipment from a different source.
		return ProfileSystem.m_profileUser.getProfileEquip( uniqueId );
	}
	
	/// <summary>
	/// 装備変更の切り替え
	/// </summary>
	protected void _changeEquipChange()
	{
		// StatusWindowの生成
		if( _equipStatus == null )
		{
			_equipStatus = new EquipStatusWindow( _parent );
		}
		
		var profMons = _aProfMons[_dispMonsIdx];
		
		// The whole list is passed along, and _cbCloseEquipStatus is called back when the window
		// closes.
		_equipStatus.open( profMons, _bEnablePartyIcon, _aProfMons, _cbCloseEquipStatus );
		_disableBtnAll();
	}
	
	/// <summary>
	/// 装備変更の制御
	/// </summary>
	protected void _controlEquipChange()
	{
	}
	
	/// <summary>
	/// 装備し終わったらステータス画面に戻る。
	/// </summary>
	protected void _cbCloseEquipStatus()
	{
		// The equipment window is released and the page fully redrawn, because stats and equipment
		// text may have changed.
		_equipStatus.release();
		_equipStatus = null;
		
		_updateStatus();
		_updateTabPage();
		_updateTabNew();
		_updateEnableBtnAll();
		_setPhase( _PHASE_STATUS );
	}

	
	/// <summary>
	/// 作戦の切り替え
	/// </summary>
	protected void _changeStrategy()
	{
		// Buttons stay disabled until _controlStrategy sees the strategy window closed.
		_disableBtnAll();
		
		// 作戦ウィンドウ生成
		ProfileMonster profMon = _aProfMons[ _dispMonsIdx ];
		_strategy = new MonsterStrategyWindow( _parent, profMon.m_strategy );
		_strategy.open();
	}
	/// <summary>
	/// 作戦の制御
	/// </summary>
	protected void _controlStrategy()
	{
		if( _strategy != null && _strategy.m_bClose )
		{
			// The strategy is applied only for a real selection, meaning m_bSelected with an id
			// other than -1; otherwise the window just closes.
			if( _strategy.m_bSelected && _strategy.m_selectId != -1 )
			{
				ProfileMonster profMons = _aProfMons[ _dispMonsIdx ];
				profMons.m_strategy = _strategy.m_selectId;
				_updateStrategyDisp();
				
				base.dispatchEvent( new AppEvent("APPEVENT_CHANGE_MONS_STRATEGY", profMons ) );
			}
			_strategy.release();
			_strategy = null;
			_updateEnableBtnAll();
			_setPhase( _PHASE_STATUS );
		}
	}

	/// <summary>
	/// 重要な通信が終わるまで待つ
	/// </summary>
	protected void _changeCloseWait()
	{
		// Starts the base close; when it finishes, the base calls _procEndClose, which leads to
		// _PHASE_CLOSE.
		base.close();
	}
	protected void _controlCloseWait()
	{
	}

	/// <summary>
	/// モンスターの名前を受信した
	/// </summary>
	private void _cbRecieveSetMonsterNick(NetResult res)
	{
		// 出現できないネームのためサーバーから弾かれました！という文言を出して終了
		if ( AScomp.toInt( res.data[ "bResult" ] ) == 1 )
		{
			// A bResult of 1 means the name was refused, so a message is shown and
			// _cbCharWndDecide returns to status.
			_openCharacterWindowId( 742, 2, _cbCharWndDecide );
		}
		else
		{
			string serverNick = AScomp.toString(res.data["nick"]);
			// The profile nick is updated only when the reply carries a non-empty nick; the label
			// shows _inputName either way.
			if( serverNick.Length > 0 )
			{
				_inputName = serverNick;
				_selectProfMons.m_nick = _inputName;
			}

			// Lets callers see through m_bNameChanged that a rename succeeded during this open.
			_bNameChanged = true;
			TextControl.setText( _wndMc.getChildByTree("baseMc.personalStatusSetMc.monsterNameMc.textDt"), _inputName );

			_returnPhaseStatus();
		}
	}

	/// <summary>
	/// 名前が変更できるなら通信を行う
	/// </summary>
	private void _returnPhaseStatus()
	{
		// Shared exit from the name and character-window phases: removes the input clip, restores
		// the grand menu and buttons, closes the keyboard and clears the name state.
		if( _nameChangeMc != null && _nameChangeMc.parent != null )
		{
			_nameChangeMc.parent.removeChild( _nameChangeMc );
		}

		if( _bEnableGrandMenu )
		{
			ProcessMain.getInstance().m_grandmenu.enable( true );
		}

		_updateEnableBtnAll();

		SystemKeyboard.getInstance().Close();

		_inputName = "";
		_selectProfMons = null;
		_setPhase( _PHASE_STATUS );
	}
 
	/// <summary>
   	/// 閉じる
	/// </summary>
	public override void close()
	{	
		bool bUpdate = false;
		// Scans every monster of the user, not just this list, for a pending status update.
		foreach (ProfileMonster mons in ProfileSystem.m_profileUser.m_aMonsterList)
		{
			if (mons.m_bUpdateStatus)
			{
				bUpdate = true;
				break;
			}
		}
		
		if (bUpdate && _bNetRequestStatusUpdate)
		{
			// Requested only when an update is pending and the caller allowed it in open();
			// _cbStatusUpdate clears the flag.
			NetMediator.getInstance().request( new NetTaskStatusUpdate( _cbStatusUpdate ) );
			_bUpdateingStatus = true;
		}
		
		// Only marks the close as pending; _controlStatus performs it once no request is
		// outstanding.
		_bCloseStatus = true;
		_closeBtn.enable(false);
	}
	
	/// <summary>
	/// ステータスアップデート通信が返ってきた時
	/// </summary>
	protected void _cbStatusUpdate( NetResult res )
	{
		_bUpdateingStatus = false;
	}
	
	/// <summary>
	/// 終了の切り替え
	/// </summary>
	protected void _changeClose()
	{
		_cbCloseEnd();
	}
	/// <summary>
	/// 終了の制御
	/// </summary>
	protected void _controlClose()
	{
	}
	
	/// <summary>
	/// 終了した時
	/// </summary>
	protected void _cbCloseEnd()
	{
		// Undoes the global button disable from _cbClickCloseBtn, frees the page, icon and
		// buttons, then pops the ButtonManager state pushed in _procStartOpen.
		ButtonManager.getInstance().enable(true);
		
		_releaseTabPage();
		_releaseMip();
		_releaseBtn();
		ButtonManager.getInstance().pop();
		
		if( _wndMc.parent != null )
		{
			_wndMc.parent.removeChild( _wndMc );
		}
		
		base._procEndClose();

		// Back to no phase, so control() runs no phase handler until the next open().
		_setPhase( _PHASE_NONE );
	}

	/// <summary>
	/// モンスター移動起動
	/// </summary>
	protected void _checkStartMonsMove( int newIdx, bool bIsToLeftScroll )
	{
		// Ignored when the target equals the current index, which happens when the list has one
		// monster.
		if( _dispMonsIdx != newIdx )
		{
			// The leaving monster's lock change is sent before the index moves.
			_chengeLockData( _aProfMons[ _dispMonsIdx ] );

			_moveEndX = (bIsToLeftScroll)? _MOVE_X : -_MOVE_X;
			_dispMonsIdx = newIdx;
			_updateEnableLeftRightBtn();
			// Per-monster rename availability, lock baseline and dead state are reloaded for the
			// new monster.
			_bNameChangeButton = !_aProfMons[newIdx].m_bSlarin;
			_lockDefault = _aProfMons[ newIdx ].m_bLock;
			_bDead = _aProfMons[newIdx].m_bDead;
			_disableBtnAll();
			_setPhase( _PHASE_MONS_MOVE_LOAD );
		}
	}
	/// <summary>
	/// 移動用モンスターのロード
	/// </summary>
	protected void _changeMonsMoveLoad()
	{
		// Input stays off until _controlMonsMove finishes the slide.
		InputManager.getInstance().inputEnable(false);
	
		// 移動したことを親へ通知(イベント側にロードさせておくため)
		base.dispatchEvent( new AppEvent("APPEVENT_CHANGE_SELECT_PROF_MONS", _aProfMons[ _dispMonsIdx ] ) );

		// モンスターのswf名前を取得
		string swfPath = "";
		
		// モンスターのprofileMonsterSpeciesを取得
		if( _aProfMons[ _dispMonsIdx ].m_bDead )
		{
			// Same coffin-or-species rule as in _procStartOpen.
			swfPath = MonsterCommon.getCoffinSwfPath();
		}
		else
		{
			ProfileMonsterSpecies profSpec = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( _aProfMons[ _dispMonsIdx ].m_speciesId );
			swfPath = "Monster/" + profSpec.m_swfName;
		}
		
		// モンスターのswfをload
		ResourceManager.getInstance().load( swfPath );
	}
	/// <summary>
	/// 移動用モンスターのロード
	/// </summary>
	protected void _controlMonsMoveLoad()
	{
		// Polled each frame until the loader reports done.
		if( ResourceManager.getInstance().isLoaded("") )
		{
			_setPhase( _PHASE_MONS_MOVE );
		}
	}
	/// <summary>
	/// 移動用モンスターの移動切り替え
	/// </summary>
	protected void _changeMonsMove()
	{
		// Restarts the slide clock for _controlMonsMove.
		_animFrame = 0;
	}
	/// <summary>
	/// 移動用モンスターの移動の制御
	/// </summary>
	protected void _controlMonsMove()
	{
		// Adds the frames elapsed, so the slide lasts _MOVE_FRAME frames whatever the frame rate.
		_animFrame += ASutil.GetProgressFrame();
		
		if( _moveMip == null )
		{
			// Created on the first frame of the slide, after the swf has loaded.
			_moveMip = _createMonsIcon( _aProfMons[ _dispMonsIdx ] );
		}
		
		float posX = Interpolate.GetF( 0, _MOVE_FRAME, 0.0f, _moveEndX, _moveEndX/4, _animFrame );

		_dispMip.m_posX = posX;
		// The new icon trails the old one by one slide width. Moving to the next monster
		// (_moveEndX = -300), the old icon goes from 0 to -300 while the new one goes from 300 to
		// 0.
		_moveMip.m_posX = posX - _moveEndX;
	
		// At the end, the old icon and its swf are freed, the new icon becomes the displayed one,
		// and the page, tabs and buttons are redrawn.
		if( _MOVE_FRAME <= _animFrame )
		{
			// 古い方を削除する。
			string swfPath = (_dispMip.m_profMons.m_bDead)? MonsterCommon.getCoffinSwfPath() : "Monster/" + _dispMip.m_profMons.m_profSpecies.m_swfName;
			_dispMip.release();
			ResourceManager.getInstance().unload( swfPath );
			
			// 新しい方をそれに合わせる
			_dispMip = _moveMip;
			_moveMip = null;
			
			_updateStatus();

			_updateTabPage();
			_updateTabNew();
			
			InputManager.getInstance().inputEnable(true);
			
			_updateEnableBtnAll();
			_setPhase( _PHASE_STATUS );
		}
	}
	
	//=============================================
	// 描画等
	//=============================================
	
	/// <summary>
	/// 初期化
	/// </summary>
	protected void _setup()
	{
		// Runs once per instance, after the first load completes, and creates the window clip used
		// by every later open.
		var wndMc = ResourceManager.getInstance().createResource("statusWindowMc", SWF_RESOURCE_PATH);
		_setWndMc( wndMc );
		TextControl.setIdText( _wndMc.getChildByTree("titleBarMc.titleMc.textDt") as TextField, 1792 );

		var monsRelMc = _wndMc.getChildByTree("baseMc.personalStatusBaseMc") as MovieClip;
		AsPoint size = new AsPoint( monsRelMc.width, monsRelMc.height );
		// The scale-9 panels are redrawn at their current size.
		Scale9Mc.Update( monsRelMc, "base", size );
		
		var tabRelMc = _wndMc.getChildByTree("baseMc.tabSetBaseMc.tabWinBaseMc") as MovieClip;
		size = new AsPoint( tabRelMc.width, tabRelMc.height );
		Scale9Mc.Update( tabRelMc, "base", size );
		
		MonsterCommon.initializeHpMpMc(_wndMc.getChildByTree("baseMc.personalStatusSetMc.HpMpBarMc"));
		
		var monsBaseMc = _wndMc.getChildByTree("baseMc.personalStatusSetMc") as MovieClip;
		TextControl.setIdText( monsBaseMc.getChildByTree("lvTag.textDt"), 212 );

		var tabStMc = _wndMc.getChildByTree("baseMc.substatusSetMc") as MovieClip;
		// このままだとタグを指定するテキストフィールドはダイナミックテキストフィールドではないのでバグるため、
		// const化させる。
		_initialStatusTitle( tabStMc.getChildByName("status1Mc"), 33, 5 );
		// Fills the ten fixed stat titles; _updateTabStatusPage writes the values into the same
		// status1Mc to status10Mc clips.
		_initialStatusTitle( tabStMc.getChildByName("status2Mc"), 34, 5 );
		_initialStatusTitle( tabStMc.getChildByName("status3Mc"), 37, 5 );
		_initialStatusTitle( tabStMc.getChildByName("status4Mc"), 38, 5 );
		_initialStatusTitle( tabStMc.getChildByName("status5Mc"), 39, 5 );
		_initialStatusTitle( tabStMc.getChildByName("status6Mc"), 40, 5 );
		_initialStatusTitle( tabStMc.getChildByName("status7Mc"), 42, 5 );
		_initialStatusTitle( tabStMc.getChildByName("status8Mc"), 41, 5 );
		_initialStatusTitle( tabStMc.getChildByName("status9Mc"), 44, 5 );
		_initialStatusTitle( tabStMc.getChildByName("status10Mc"), 49, 5 );


		var monsManageMc = _wndMc.getChildByTree("baseMc.personalStatusSetMc") as MovieClip;
		// Masks the monsters container so the sliding icons are clipped to the panel.
		monsManageMc.getChildByName("monsters").setMask( monsManageMc.getChildByName("maskMonster"), FilterMode.Bilinear );
		
		int cnt = 2024;
		// The equipment button text id depends on whether equipment change is allowed when _setup
		// runs.
		if(_bEquipChange)	cnt = 2023;
		
		TextControl.setIdText( _wndMc.getChildByTree("baseMc.personalStatusSetMc.equipBtn.textMc.textDt"), cnt );
	}
	
	/// <summary>
	/// モンスターがレベルアップ前か
	/// </summary>
	protected bool _isMonsLevelup( ProfileMonster profMons )
	{
		// True only when a level-up record exists and it raised the level.
		return profMons.m_profLvup != null && 0 < profMons.m_profLvup.ofsLevel;
	}
	
	/// <summary>
	/// モンスター更新（外部から呼ぶ用）
	/// </summary>
	public void updateStatus( ProfileMonster prof )
	{
		// Replaces the entry at the current index, then redraws the header and the status page.
		_aProfMons[ _dispMonsIdx ] = prof;
		_updateStatus();
		
		_updateTabStatusPage();
	}
	/// <summary>
	/// モンスター更新
	/// </summary>
	protected void _updateStatus()
	{
		var relMc = _wndMc.getChildByTree("baseMc.personalStatusSetMc") as MovieClip;
		
		var profMons = _aProfMons[ _dispMonsIdx ];
		
		// ネーム
		string str = AScomp.substring(profMons.m_nick,0,8);	// 全角8バイトまで
		// Name at the top of the panel, cut by AScomp.substring as the existing note says.
		TextControl.setText( relMc.getChildByTree("monsterNameMc.textDt"), str );
		
		// レベル
		TextControl.setText( relMc.getChildByTree("lvMc.textDt"), profMons.m_dispLevel );
		
		// slarinがいるかどうか
		bool bCarriageParty = _bEnablePartyIcon && profMons.m_bCarriageParty;
		// The stamen mark appears only when the party icon is enabled and the monster is in the
		// carriage party.
		relMc.getChildByName("stamemMc").visible = bCarriageParty;
		if( bCarriageParty )
		{
			ZnUtils.StopLabel( relMc.getChildByName("stamemMc") as MovieClip, "stamen" );
		}
		
		// レベルアップ前か
		bool bLevelUp = _isMonsLevelup( profMons );
		relMc.getChildByName("levelupMc").visible = bLevelUp;
		if( bLevelUp )
		{
			// The level-up clip shows lvMax when the level equals m_maxLevel and lvUp otherwise.
			if( relMc.getChildByTree("levelupMc.lvUpSet") != null )
			{
				ZnUtils.StopLabel( relMc.getChildByTree("levelupMc.lvUpSet"), (profMons.m_level==profMons.m_maxLevel)? "lvMax" : "lvUp" );
			}
		}
		
		// ランク
		if( profMons.m_profLvup != null && profMons.m_profLvup.ofsRank > 0 )
		{
			// With a pending rank offset, the rank before the increase is shown: rank 3 with
			// ofsRank 1 uses label index 2.
			ZnUtils.StopLabel( relMc.getChildByName("rankMc") as MovieClip, MonsterCommon.A_LABEL_RANK[ profMons.m_rank - profMons.m_profLvup.ofsRank ] );
		}
		else
		{
			ZnUtils.StopLabel( relMc.getChildByName("rankMc") as MovieClip, MonsterCommon.A_LABEL_RANK[ profMons.m_rank ] );
		}
		
		// HPMPバーの個数は常に変わるので直接MCを指定
		MonsterCommon.updateHpMpMc( relMc.getChildByName("HpMpBarMc"), profMons.m_nowHp, profMons.m_totalHp, profMons.m_nowMp, profMons.m_totalMp );
		
		// 性別
		_setGender( relMc.getChildByName("sexMc") as MovieClip, profMons );
		
		_setTagText( relMc.getChildByTree("status1Mc.textDt"), 4, 50, profMons.m_profSpecies.m_name );
		_setTagText( relMc.getChildByTree("status2Mc.textDt"), 4, 51, MonsterCommon.getTribeName( profMons.m_profSpecies.m_tribe ) );
		_setTagText( relMc.getChildByTree("status3Mc.textDt"), 4, 55, MonsterCommon.getTacticalFormName( profMons.m_profSpecies.m_tacticalForm ) );
		_setTagText( relMc.getChildByTree("status4Mc.textDt"), 4, 53, ZnUtils.str2zenkaku(profMons.m_cost.ToString()) );
		
		// The strategy text is shown in gray.
		string strategyStr = TextControl.createColorTag(0x808080) + MonsterCommon.getStrategyName( profMons.m_strategy );
		_setTagText( relMc.getChildByTree("strategyBtn.textMc.textDt"), 4, 59, strategyStr );

		// Recomputed on every refresh and true only when an equipment id above 0 resolves to a
		// record; _equipButtonEnable reads it.
		_bEquipDetail = false;

		//装備しているかどうか
		//装備品の非表示
		str = MessageManager.getInstance().getMessage(1796);
		
		if( profMons.m_equipUniqueId > 0 )
		{
			ProfileEquip profEquip = _getProfileEquip( profMons.m_equipUniqueId );
			if( profEquip != null )
			{
				str				= profEquip.m_dispPlusName;
				_bEquipDetail	= true;
			}
		}
		TextControl.setText( relMc.getChildByTree("equipTextMc.textDt"), str );
		
		// Enables the equipment button as if the window were enabled; callers that need other
		// states call the enable helpers afterwards.
		_equipButtonEnable(true);
		_updateStrategyDisp();
	}
	
	/// <summary>
	/// 性別を設定
	/// </summary>
	protected void _setGender( MovieClip mc, ProfileMonster profMons )
	{
		if( !_bHideGender )
		{
			// m_sex indexes _A_LABEL_SEX, so it must be 0 or 1. When hiding, the clip is made
			// invisible.
			ZnUtils.StopLabel( mc, _A_LABEL_SEX[ profMons.m_sex ] );
		}
		else
		{
			mc.visible = false;
		}
	}
	/// <summary>
	/// テキスト表示設定
	/// </summary>
	protected void _setTagText( DisplayObject dispObj, int tagWidth, int tagMsgId, string valueStr )
	{
		MessageManager mm = MessageManager.getInstance();
		// The label is padded to tagWidth, made full-width, given a colon, and then valueStr is
		// appended.
		string showMessage = ZnUtils.str2zenkaku( ZnUtils.addSpace( mm.getMessage( tagMsgId ), tagWidth, true ) ) + "：";
		TextControl.setText( dispObj, showMessage + valueStr );
	}
	
	//-----------------------------------------------
	// タブページ
	//-----------------------------------------------
	
	/// <summary>
	/// タブの初期化
	/// </summary>
	protected void _initTab()
	{
		var tabMc = _wndMc.getChildByTree("baseMc.tabSetBaseMc") as MovieClip;

		MessageManager mm = MessageManager.getInstance();
		
		// Three titles, the second built from two messages joined by a slash.
		_aTabTitle = new string[]{ mm.getMessage(29),
									mm.getMessage(87) + "/" + mm.getMessage(46) ,
									mm.getMessage(88) };
		
		_aTabId = new ArrayList();
		_aTabId.Add( _TAB_ID_STATUS );
		_aTabId.Add( _TAB_ID_SKILL );
		_aTabId.Add( _TAB_ID_RESIST );
		
		// Each open starts on the first tab, which is the status page.
		_tabNo = 0;
		
		ZnUtils.StopLabel( tabMc, "tab"+(_aTabId.Count) );
		
		//==================================
		// タブ名を設定
		//==================================
		for( int i=0; i<_MAX_TAB; i++ )
		{
			// Relies on _createBtn having filled _aTabBtn; buttons past the number of tab ids are
			// hidden.
			var btn = _aTabBtn[i] as ButtonBase;
			if( i < _aTabId.Count )
			{
				btn.visible(true);
				TextControl.setText( btn.movie.getChildByTree("tabTextMc.textDt"), _aTabTitle[i] );
			}
			else
			{
				btn.visible(false);
			}
		}

		TextControl.setText( tabMc.getChildByTree("tabWindow.tabText1Mc.textDt"), _aTabTitle[ 0 ] );
		TextControl.setText( tabMc.getChildByTree("tabWindow.tabText2Mc.textDt"), _aTabTitle[ 1 ] );
		TextControl.setText( tabMc.getChildByTree("tabWindow.tabText3Mc.textDt"), _aTabTitle[ 2 ] );
	}

	/// <summary>
	/// タブボタン
	/// </summary>
	private void _cbClickTab( ButtonBase btn, AsPoint pos )
	{
		// A click on the current tab does nothing; otherwise the old page is released before the
		// index changes, so the matching release helper runs.
		int idx = _aTabBtn.IndexOf( btn );
		if( idx >= 0 && idx < _aTabId.Count )
		{
			if( _tabNo != idx )
			{
				_releaseTabPage();
				_tabNo = idx;
				_createTabPage();
				_updateTabPage();
			}
		}
	}
	
	/// <summary>
	/// タブページ生成
	/// </summary>
	protected void _createTabPage()
	{
		// _aTabId maps tab position to page id; here they are in the same order.
		switch( (int)_aTabId[ _tabNo ] )
		{
		case _TAB_ID_STATUS:
			_createTabStatusPage();
			break;
		case _TAB_ID_SKILL:
			_createTabSkillPage();
			break;
		case _TAB_ID_RESIST:
			_createTabResistPage();
			break;
		}
	}

	/// <summary>
	/// タブページ解放
	/// </summary>
	protected void _releaseTabPage()
	{
		// The null check lets release run before any tab was set up.
		if( _aTabId != null )
		{
			switch( (int)(_aTabId[ _tabNo ]) )
			{
			case _TAB_ID_STATUS:
				_releaseTabStatusPage();
				break;
			case _TAB_ID_SKILL:
				_releaseTabSkillPage();
				break;
			case _TAB_ID_RESIST:
				_releaseTabResistPage();
				break;
			}
		}
	}

	/// <summary>
	/// タブページ更新
	/// </summary>
	protected void _updateTabPage()
	{
		var tabMc = _wndMc.getChildByTree("baseMc.tabSetBaseMc") as MovieClip;
		// The tab window shows frame page1 to page3, following _tabNo.
		ZnUtils.StopLabel( tabMc.getChildByName("tabWindow") as MovieClip, "page" + (_tabNo+1) );
		
		// 全部false。そこからフェーズによってondにする
		_wndMc.getChildByTree("baseMc.substatusSetMc").visible = false;
		_wndMc.getChildByTree("baseMc.skillSetMc").visible = false;
		_wndMc.getChildByTree("baseMc.resistSetMc").visible = false;

		// Skill on/off buttons are hidden on every page change, and only the skill page shows them
		// again.
		_invisibleSkillPermitButton();
		
		int tabId = (int)_aTabId[ _tabNo ];

		// The selected tab hides its button text and shows the same title inside the tab window.
		tabMc.getChildByTree("tab1Btn.tabTextMc").visible = (tabId != _TAB_ID_STATUS );
		tabMc.getChildByTree("tab2Btn.tabTextMc").visible = (tabId != _TAB_ID_SKILL );
		tabMc.getChildByTree("tab3Btn.tabTextMc").visible = (tabId != _TAB_ID_RESIST );
		tabMc.getChildByTree("tabWindow.tabText1Mc").visible = (tabId == _TAB_ID_STATUS );
		tabMc.getChildByTree("tabWindow.tabText2Mc").visible = (tabId == _TAB_ID_SKILL );
		tabMc.getChildByTree("tabWindow.tabText3Mc").visible = (tabId == _TAB_ID_RESIST );

		switch( tabId )
		{
		case _TAB_ID_STATUS:
			_updateTabStatusPage();
			break;
		case _TAB_ID_SKILL:
			_updateTabSkillPage();
			break;
		case _TAB_ID_RESIST:
			_updateTabResistPage();
			break;
		}
	}

	/// <summary>
	/// タブボタン上の「NEW」マークの更新
	/// </summary>
	protected void _updateTabNew()
	{
		var tabMc = _wndMc.getChildByTree("baseMc.tabSetBaseMc") as MovieClip;
		for( int i = 0; i < _MAX_TAB; i++ )
		{
			var newMc = tabMc.getChildByName("tab"+(i+1)+"NewMc") as MovieClip;
			if( newMc != null )
			{
				bool bNewFlag = false;
			
				int tabId = (int)ASutil.GetArray( _aTabId, i );
				switch( tabId )
				{
				// ステータスページ
				case _TAB_ID_STATUS:
					break;
				// スキルページ
				case _TAB_ID_SKILL:
					// The skill tab gets NEW when _createNewSkillFlagAry returns non-null, meaning
					// at least one slot is flagged.
					bNewFlag = (null != _createNewSkillFlagAry( _aProfMons[ _dispMonsIdx ] ));
					break;
				// 適性ページ
				case _TAB_ID_RESIST:
					break;
				}

				newMc.visible = bNewFlag;
			}
		}				
	}

	/// <summary>
	/// ステータスページ生成
	/// </summary>
	protected void _createTabStatusPage()
	{
	}
	/// <summary>
	/// ステータスページ解放
	/// </summary>
	protected void _releaseTabStatusPage()
	{
	}
	/// <summary>
	/// ステータスページ更新
	/// </summary>
	protected void _updateTabStatusPage()
	{
		var tabMc = _wndMc.getChildByTree("baseMc.substatusSetMc") as MovieClip;
		tabMc.visible = true;
		
		string str;
		
		var profMons = _aProfMons[ _dispMonsIdx ];
		
		MessageManager mm = MessageManager.getInstance();
		string exColor = "";
		
		// パッシブ──
		int ofsHp		= 0;
		int ofsMp		= 0;
		int ofsAtk		= 0;
		int ofsDef		= 0;
		int ofsAgl		= 0;
		int ofsInt		= 0;
		float ofsCrt	= 0;
		float ofsDdg	= 0;
		
		int ofsMaxLev	= 0;
		
		// レベルUPなら
		if( profMons.m_profLvup != null )
		{
			// With a level-up record, each offset is the gain that the page shows as before →
			// after.
			ProfileMonsterLevelup lvUp = profMons.m_profLvup;
			
			ofsHp		= lvUp.ofsHp;
			ofsMp		= lvUp.ofsMp;
			ofsAtk		= lvUp.ofsAtk;
			ofsDef		= lvUp.ofsDef;
			ofsAgl		= lvUp.ofsAgl;
			ofsInt		= lvUp.ofsInt;
			ofsCrt		= lvUp.ofsCrt;
			ofsDdg		= lvUp.ofsDdg;

			ofsMaxLev	= profMons.m_profLvup.ofsMaxLevel;
		}
		
		_setTagText( tabMc.getChildByTree("exp2Mc.textDt"), 8, 48, "" );
		// An m_nextExp of -1 means no next level. The remaining exp is then replaced by message
		// 216 in yellow, and the same yellow tag is applied to current exp below.
		if( profMons.m_nextExp != -1 )
		{
			str = ZnUtils.str2zenkaku( Printf.printf( new object[]{ "%10d", profMons.m_nextExp - profMons.m_nowExp } ) );		// 次のレベルまで
		}
		else
		{
			// 経験値MAXは代わりに背景を黄色くする
			exColor = TextControl.createColorTag( 0xffe600 );	// 黄色				
			str = exColor + mm.getMessage(216);	// MAX
		}
		TextControl.setText( tabMc.getChildByTree("exp2Mc.numDt"), str );

		bool bPassiveOfsHp	= profMons.m_bPassiveOfsHp;
		bool bPassiveOfsMp	= profMons.m_bPassiveOfsMp;
		bool bPassiveOfsAtk	= profMons.m_bPassiveOfsAtk;
		bool bPassiveOfsDef	= profMons.m_bPassiveOfsDef;
		bool bPassiveOfsAgl	= profMons.m_bPassiveOfsAgl;
		bool bPassiveOfsInt	= profMons.m_bPassiveOfsInt;
		bool bPassiveOfsCrt	= profMons.m_bPassiveOfsCrt;
		bool bPassiveOfsDdg	= profMons.m_bPassiveOfsDdg;
		
		// Largest values passed as bonus limits for these stats.
		int iMAX = int.MaxValue;
		float fMAX = float.MaxValue;
		//-----------------------
		// キャラクタステータス
		//-----------------------
		_setStatusInt( tabMc.getChildByName("status1Mc"), profMons.m_totalHp, bPassiveOfsHp, ofsHp, profMons.m_maxHp, profMons.m_bonusHp, iMAX );
		_setStatusInt( tabMc.getChildByName("status2Mc"), profMons.m_totalMp, bPassiveOfsMp, ofsMp, profMons.m_maxMp, profMons.m_bonusMp, iMAX );
		_setStatusInt( tabMc.getChildByName("status3Mc"), profMons.m_totalAtk, bPassiveOfsAtk, ofsAtk, profMons.m_maxAtk, profMons.m_bonusAtk, iMAX );
		_setStatusInt( tabMc.getChildByName("status4Mc"), profMons.m_totalDef, bPassiveOfsDef, ofsDef, profMons.m_maxDef, profMons.m_bonusDef, iMAX );
		_setStatusInt( tabMc.getChildByName("status5Mc"), profMons.m_totalAgl, bPassiveOfsAgl, ofsAgl, profMons.m_maxAgl, profMons.m_bonusAgi, iMAX );
		_setStatusInt( tabMc.getChildByName("status6Mc"), profMons.m_totalInt, bPassiveOfsInt, ofsInt, profMons.m_maxInt, profMons.m_bonusInt, iMAX );
		_setStatusNumber( tabMc.getChildByName("status7Mc"), profMons.m_totalCrt, bPassiveOfsCrt, ofsCrt, profMons.m_maxCrt, profMons.m_bonusCrt, fMAX );
		_setStatusNumber( tabMc.getChildByName("status8Mc"), profMons.m_totalDdg, bPassiveOfsDdg, ofsDdg, profMons.m_maxDdg, profMons.m_bonusDdg, fMAX );
		_setStatusInt( tabMc.getChildByName("status9Mc"), profMons.m_numCouple, false, 0, 999 );		// 999は課題のためハードコーディング
		// The level offset is passed as addVal, so a raised maximum level shows before → after;
		// plusDt is then cleared.
		_setStatusInt( tabMc.getChildByName("status10Mc"), profMons.m_levelMax, false, ofsMaxLev, profMons.m_levelMax );		// タイトル設定
		TextControl.setText( tabMc.getChildByTree("status10Mc.plusDt"), "" );		// タイトルはカラー化しない
		
		//-----------------------
		// 経験値
		//-----------------------
		_setTagText( tabMc.getChildByTree("exp1Mc.textDt"), 8, 47, "" );
		// exColor is empty unless experience is at maximum.
		TextControl.setText( tabMc.getChildByTree("exp1Mc.numDt"), exColor + ZnUtils.str2zenkaku( Printf.printf( new object[]{ "%10d", profMons.m_nowExp } ) ) );

  
	}
	
	/// <summary>ステータスを設定（整数）</summary>
	protected void _setStatusInt( DisplayObject dispObj, int nowVal, bool bValPink=false, int addVal=-1, int maxVal=-1, int bonusVal=0, int bonusLimitVal=0 )
	{
		// For nowVal 120 and addVal 20: pre "100", after "120" with an arrow, and the cap color
		// compares 100 against maxVal. A bonus shows only when above 0.
		var relMc = dispObj as MovieClip;
		
		string preValStr="";
		string aftValStr="";
		string addValStr="";
		int nextVal = nowVal;
		string bonusValStr = "";
		
		if (bonusVal > 0)
			bonusValStr = "" + bonusVal;
			
		if( addVal > 0 )
		{
			nextVal = nowVal - addVal;
			int aftVal = nowVal;
			preValStr = Printf.printf( new object[]{ "%d", nextVal } );
			aftValStr = Printf.printf( new object[]{ "%d", aftVal } );
		}
		else
		{
			preValStr = Printf.printf( new object[]{ "%d", nowVal } );
		}

		string limitColor = "";
		// A maxVal of -1 skips the cap color.
		if( maxVal != -1 )
		{
			limitColor = MonsterCommon.getStatusCapColor( nextVal, maxVal, 9999 );
		}
		
		_setStatusText( relMc, preValStr, bValPink, aftValStr, addValStr, limitColor, bonusValStr, MonsterCommon.getUpDownColor( bonusVal ), MonsterCommon.getStatusCapColor(bonusVal, bonusLimitVal, 9999)  );
	}
	private string _decToStr( float val )
	{
		// Rounds to hundredths, then splits the value into an integer part and a two-digit
		// fraction; 3.456 gives a fraction of 46.
		val = Mathf.Round(val*100f)/100f;
		
		int	intVal	= AScomp.toInt( val );
		int	dotVal	= AScomp.toInt( Mathf.Round(val*100f) ) % 100;
		
		return Printf.printf( new object[]{ "%2d．%02d", intVal, dotVal } );
	}
	/// <summary>ステータスを設定（浮動小数点）</summary>
	protected void _setStatusNumber( DisplayObject dispObj, float nowVal, bool bValPink=false, float addVal=-1, float maxVal=-1, float bonusVal=0, float bonusLimitVal=0 )
	{
		var relMc = dispObj as MovieClip;
		
		string preValStr="";
		string aftValStr="";
		float nextVal = nowVal;
		// The bonus is converted to hundredths for the up/down color, so 0.5 gives 50.
		int bonusColor = AScomp.toInt(bonusVal*100);
		string bonusValStr = "";
		
		if (bonusVal > 0)
			bonusValStr = Printf.printf( new object[]{ "%.02f", bonusVal } );
			
		
		// Same before/after split as _setStatusInt, formatted to two decimals.
		if( addVal > 0 )
		{
			nextVal = nowVal - addVal;
			preValStr = Printf.printf( new object[]{ "%.02f", nextVal } );
			aftValStr = Printf.printf( new object[]{ "%.02f", nowVal } );
		}
		else
		{
			preValStr = Printf.printf( new object[]{ "%.02f", nowVal } );
		}

		//ステータスの値が上限下限値に達しているかどうか
		string limitColor = MonsterCommon.getStatusCapColor( AScomp.toInt(nextVal), AScomp.toInt(maxVal), 9999 );
		
		_setStatusText( relMc, preValStr, bValPink, aftValStr, "", limitColor, bonusValStr, MonsterCommon.getUpDownColor(bonusColor), MonsterCommon.getStatusCapColorNum(bonusVal, bonusLimitVal) );
	}
	
	/// <summary>ステータスを設定（再利用部分）</summary>
	protected void _setStatusText( DisplayObject dispObj, string preValStr, bool bValPink, string aftValStr, string addValStr, string limitColor, string bonusValStr, string bonusColor, string bonusLimitColor)
	{
		var relMc = dispObj as MovieClip;

		// A cap color takes priority over the pink passive tag on the base value.
		preValStr = ZnUtils.str2zenkaku( preValStr );
		if( limitColor != "" )
		{
			preValStr = limitColor + preValStr;
		}
		else
		if( bValPink )
		{
			preValStr = TextControl.createColorTag(0xff6666) + preValStr;
		}
		
		TextControl.setText( relMc.getChildByName("prevDt"), preValStr );
		// The arrow and next value appear only when an after value exists, and the next value
		// reuses the cap color.
		TextControl.setText( relMc.getChildByName("allowDt"), ( aftValStr != "" )? "→" : "" );
		TextControl.setText( relMc.getChildByName("nextDt"), ( ( aftValStr != "" )? limitColor : "" ) + ZnUtils.str2zenkaku( aftValStr ) );
		string bonusPreStr = "";
		if ( bonusValStr.Length > 0 )
		{
			// The bonus is wrapped as a full-width "（＋n）". A limit color replaces the up/down
			// color, and a white tag closes the text.
			bonusPreStr = Printf.printf( new object[]{ "（＋%s）", ZnUtils.str2zenkaku( bonusValStr ) } );

			if ( bonusLimitColor.Length > 0 )
				bonusColor = bonusLimitColor;
			
			bonusPreStr = bonusColor + bonusPreStr + "<color 0xffffff>";
			
		}
		else
			bonusPreStr = string.Empty;

		TextControl.setText( relMc.getChildByName("plusDt"), bonusPreStr );
	}

	/// <summary>
	/// スキルページ生成
	/// </summary>
	protected void _createTabSkillPage()
	{
		var relMc = _wndMc.getChildByTree("baseMc.skillSetMc") as MovieClip;

		// Fixed texts are set when the page is created; _updateTabSkillPage fills the rest.
		TextControl.setIdText( relMc.getChildByTree("noSkillMc.textDt"), 64 );
		TextControl.setIdText( relMc.getChildByTree("passiveMc.textDt"), 68 );
	}
	/// <summary>
	/// スキルページ解放
	/// </summary>
	protected void _releaseTabSkillPage()
	{
	}
	/// <summary>
	/// スキルページ更新
	/// </summary>
	protected void _updateTabSkillPage()
	{
		var skillMc = _wndMc.getChildByTree("baseMc.skillSetMc") as MovieClip;
		skillMc.visible = true;
		
		string str = "";

		var profMons = _aProfMons[ _dispMonsIdx ];

		var mm = MessageManager.getInstance();
		var sysMm = SkillManager.getInstance();
		
		// Stores the shown skills, which _updateEnableBtnAll, _disableBtnAll and
		// _cbClickSkillPermitBtn also use by index.
		_aDispMonsSkill = profMons.m_aMonsSkill;

		int monsLevel = profMons.m_level;

		//------------------
		// 新規開放フラグ配列
		//------------------
		ArrayList flagAry = _createNewSkillFlagAry( profMons );

		//------------------
		
		// スキルの階級を示す文字列
		string strSkillLevel = mm.getMessage(212);

		// 通常アイコンに渡す情報
		ArrayList nmlIconInfo = new ArrayList ();
		int i;
		// Per-skill info with the NEW flag taken from the same index in flagAry, or false when
		// flagAry is null.
		for( i=0; i<_aDispMonsSkill.Count; i++ )
		{
			var monsSkill = _aDispMonsSkill[ i ] as ProfileMonsterSkill;

			nmlIconInfo.Add( new Hashtable() { { "m_bNew" , (flagAry != null && System.Convert.ToBoolean( flagAry[ i ] ))} ,
											   { "m_roots", monsSkill.m_roots },
											   { "m_level" , monsSkill.m_level } 									
									         } );
       	}
		i = 0;
		// Slots are probed as skill1Mc and up until one is missing. _aSkillPermitBtn is indexed by
		// the same i, so there must be at least as many on/off buttons as slots.
		for(;;)
		{
			var mc = skillMc.getChildByName("skill"+(i+1)+"Mc") as MovieClip;
			if( mc == null )
			{
				break;
			}

			//------------------
			// 新規アイコン  //
			//------------------
			mc.getChildByName("newMc").visible = (nmlIconInfo != null && nmlIconInfo.Count > i && nmlIconInfo[ i ] != null && System.Convert.ToBoolean( (nmlIconInfo[ i ] as Hashtable)["m_bNew"] ));
			
			//------------------

			ProfileMonsterSkill monsSkill = null;
			
			if( _aDispMonsSkill.Count > i )
			{
				monsSkill = _aDispMonsSkill[ i ] as ProfileMonsterSkill;
			}
			
			if( monsSkill != null )
			{
				mc.visible = true;

				// The label depends on the skill's roots; level-learned skills show the level
				// message plus the learning level.
				switch( monsSkill.m_roots )
				{
				case (int)MonsterCommon.Roots.MONS_SKILL_CLASS_NORMAL:	str = mm.getMessage(113);						break;
				case (int)MonsterCommon.Roots.MONS_SKILL_CLASS_UNIQUE:	str = mm.getMessage(114);						break;
				case (int)MonsterCommon.Roots.MONS_SKILL_CLASS_LEVEL:	str = strSkillLevel + ZnUtils.str2zenkaku( Printf.printf( new object[]{ "%2d", monsSkill.m_level } ) );	break;
				case (int)MonsterCommon.Roots.MONS_SKILL_CLASS_GET:		str = mm.getMessage(115);						break;
				}
				
				
				
				var monsSkillLabel = monsSkill.m_skillParam.m_name;
				// Skills whose learning level is above the monster's level are shown in gray.
				if( monsLevel < monsSkill.m_level )
				{
					str = TextControl.createColorTag(0x808080) + str;
					monsSkillLabel = TextControl.createColorTag(0x808080) + monsSkillLabel;
				}
				TextControl.setText( mc.getChildByTree("skillLvMc.textDt"), str );
				
				TextControl.setText( mc.getChildByTree("skillNameMc.textDt"), monsSkillLabel );
				
				// スキルのオンオフボタン
				_aSkillPermitBtn[ i ].visible(true);
				
				// スキルのオンオフボタンが使用できるかどうか
				var bUseEnable = _updateEnableSkillUseBtn(profMons, i, monsSkill, true);
				// The on/off button is visible only if _updateEnableSkillUseBtn enabled it.
				_aSkillPermitBtn[ i ].visible(bUseEnable);
				
				// スキルのオンオフボタン
				var btnMc = _aSkillPermitBtn[ i ].movie.getChildByName("skillBtn") as MovieClip;
				
				// モンスターがスキルを使えるかどうか
				var bEnable = profMons.isSkillPermit( monsSkill );
				// The button frame shows the monster's current permission for this skill.
				string strEnable = (bEnable)? "on" : "off";
				ZnUtils.StopLabel( btnMc, strEnable );
				
				
			}
			else{
				// なし
				mc.visible = false;
				
				// スキルのオンオフボタン
				_aSkillPermitBtn[ i ].visible(false);
				// Slots without a skill hide the row and its button.
				_aSkillPermitBtn[ i ].enable(false);
			}
			
			i++;
		}
		

		// スキル名がないよ
		if( _aDispMonsSkill.Count == 0 )
		{
			// With no skills at all, the no-skill note shows message 63.
			TextControl.setIdText( skillMc.getChildByTree("noSkillMc.textDt"), 63 );
			skillMc.getChildByName("noSkillMc").visible = true;
		}
		else
		{
			skillMc.getChildByName("noSkillMc").visible = false;
		}

		//パッシブ特性関係
		//感情欄
		MovieClip titleMc;
		titleMc		= skillMc.getChildByName("TraitCountMc") as MovieClip;
		
		//モンスターが持つ感情情報
		List<ProfileMonsterTrait> mosnsTrait = profMons.m_aTrait;
		
		i = 0;
		for(;;)
		{
			var mc		= skillMc.getChildByName("trait"+(i+1)+"Mc") as MovieClip;

			if( mc == null )
			{
				break;
			}
			
			// Each trait slot starts hidden and is shown below only when it has content.
			mc.visible = false;
			
			//モンスターがもつ感情
			TraitParam traitParam	= null;
			
			if( mosnsTrait.Count > i )
			{
				if(mosnsTrait[i] != null)
				{
					ProfileMonsterTrait trait	= mosnsTrait[i];
					traitParam = sysMm.getTraitParam( trait.m_id );
				}
			}
			
			string msgColor	= "";
			//感情回数制限
			if( i == 0 )
			{
				// Slot 0 also drives the title: Full when a trait exists there and isTraitRelease
				// is true, otherwise the remaining count.
				bool bFull	= profMons.isTraitRelease();
				
				ZnUtils.StopLabel( titleMc, ((traitParam != null) && (bFull == true ))? "Full" : "normal" );

				// 残り回数を設定
				string resTitle	= "";
				
				if (bFull == true)
					resTitle = MessageManager.getInstance().getMessage(1800);
				else
					resTitle = MessageManager.getInstance().getMessage( 1797 )
						+ Printf.printf( new object[]{ MessageManager.getInstance().getMessage( 1798 ), profMons.getTraitReleaseRest() } );
				

				TextControl.setText( titleMc.getChildByTree("TitleTextMc.textDt"), resTitle );


				// msgColor is declared inside the loop, so this gray tag applies only to slot 0's
				// name.
				if(bFull == false)
					msgColor = TextControl.createColorTag(0x808080);
			}
			
			// A trait shows its name and details button. An empty slot below m_traitSlotNum shows
			// message 64 in gray. Slots beyond that stay hidden.
			if( traitParam != null )
			{
				mc.visible = true;
				mc.getChildByName("DetailsBtnMc").visible = true;
				
				TextControl.setText( mc.getChildByTree("textMc.textDt"), msgColor + traitParam.m_name );
			}
			//枠内にあるがモンスターが破棄している場合
			else if( i < profMons.m_traitSlotNum )
			{
				mc.visible = true;
				mc.getChildByName("DetailsBtnMc").visible = false;
				TextControl.setText( mc.getChildByTree("textMc.textDt"), TextControl.createColorTag(0x808080) + MessageManager.getInstance().getMessage(64) );
			}
			
			i++;
		}
		
		//パッシブ効果表示
		if( profMons.hasPassiveSkill() )
		{
			// The passive panel and the no-passive panel are mutually exclusive.
			TextControl.setText( skillMc.getChildByTree("passiveMc.titleDt"), MessageManager.getInstance().getMessage(1457) + profMons.m_passiveSkill.m_dispName );
			TextControl.setText( skillMc.getChildByTree("passiveMc.textDt"), profMons.m_passiveSkill.m_dispExplanation );
			skillMc.getChildByName("passiveMc").visible = true;
			skillMc.getChildByName("noPassiveMc").visible = false;
		}
		else
		{
			TextControl.setIdText( skillMc.getChildByTree("noPassiveMc.textDt"), 68  );
			skillMc.getChildByName("passiveMc").visible = false;
			skillMc.getChildByName("noPassiveMc").visible = true;
		}
	}
	
	/// <summary>
	/// スキルのonoffボタンの使用可能フラグを変更する
	/// </summary>
	private bool _updateEnableSkillUseBtn(ProfileMonster profMons, int index, ProfileMonsterSkill monsSkill, bool enable)
	{
		// _tabNo is compared with a tab id, which works because positions and ids match. The
		// button is enabled only on the skill tab, when enabling is requested, when strategy is
		// allowed, and when the skill is learned; a level 10 monster with a level 12 skill stays
		// disabled.
		if (_tabNo == _TAB_ID_SKILL && enable)
		{
			int monsLevel = profMons.m_level;
			
			if( _bEnableStrategyButton && monsSkill.m_level <= monsLevel )
			{
				_aSkillPermitBtn[ index ].enable(true);
				return true;
			}
		}
		
		_aSkillPermitBtn[ index ].enable(false);

		return false;
	}

	/// <summary>
	/// 新規開放スキルフラグ配列を生成する。
	/// </summary>
	protected ArrayList _createNewSkillFlagAry( ProfileMonster profMons )
	{
		bool bRet = false;
		ArrayList flagAry = new ArrayList ();
		
		// Without a level-up record, the before and after slot counts and levels are equal, so
		// only capture differences can flag a slot.
		int iUseSlotNum = profMons.m_numSkillSlot;
		int iRegSlotNum = iUseSlotNum;
		int iLevel      = profMons.m_level;
		int iLowLevel	= iLevel;
		// レベルアップしていたら1つ前のステ情報を取る
		if( profMons.m_profLvup != null )
		{
			// With a level-up, the slot count for the earlier rank and the earlier level are
			// computed.
			iRegSlotNum = MonsterCommon.getNumSkillSlotByRank( profMons.m_rank - profMons.m_profLvup.ofsRank );
			iLowLevel	= iLevel - profMons.m_profLvup.ofsLevel;
		}		

		//今覚えているスキル一覧
		ArrayList monsterSkill = profMons.m_aMonsSkill;
		ArrayList captureDiff = profMons.diffCaptureMonsSkill();
		
		var skillMc	= _wndMc.getChildByTree("baseMc.skillSetMc") as MovieClip;
		int			i;
		
		for( i=0; ; i++ )
		{
			var mc = skillMc.getChildByName("skill"+(i+1)+"Mc") as MovieClip;
			if ( mc == null )
			{
				break;
			}
			
			bool bFlag = false;
			
			ProfileMonsterSkill	profSkill	= ASutil.GetArray( monsterSkill, i ) as ProfileMonsterSkill;

			//スキルがあるなら
			if( profSkill != null )
			{
				// A skill is new when the level-up crossed its level: level 15 with ofsLevel 3
				// gives a low level of 12, so a level 14 skill is flagged.
				if( ( iLevel >= profSkill.m_level ) && ( iLowLevel < profSkill.m_level ) )
				{
					bFlag = true;
				}
			}
			// スキルなし
			else
			{
				// An empty slot is new when it was added by the rank increase: with 4 slots now
				// and 3 before, slot 3 is flagged.
				if( ( i < iUseSlotNum ) && ( iRegSlotNum <= i ) )
				{
					bFlag = true;
				}
			}

			if( ASutil.GetArray( captureDiff, i ) != null )
			{
				// Capture differences are ORed into the flag for the same slot.
				bFlag = bFlag || System.Convert.ToBoolean( captureDiff[ i ] );
			}

			flagAry.Add( bFlag );
			bRet = bRet || bFlag;
		}
		
		if( bRet == false )
		{
			// Returns null when no slot is flagged, which is what _updateTabNew and
			// _updateTabSkillPage test for.
			flagAry = null;
		}
		
		return flagAry;
	}
	
	
	/// <summary>
	/// 適性ページ生成
	/// </summary>
	protected void _createTabResistPage()
	{

	}
	/// <summary>
	/// 適性ページ解放
	/// </summary>
	protected void _releaseTabResistPage()
	{
	}
	/// <summary>
	/// 適性ページ更新
	/// </summary>
	protected void _updateTabResistPage()
	{
		var resistMc = _wndMc.getChildByTree("baseMc.resistSetMc") as MovieClip;
		resistMc.visible = true;
		
		var profMons = _aProfMons[ _dispMonsIdx ];

		// Must contain an entry for every resistN clip in the page, since it is indexed by slot.
		var infoArray = profMons.getDispResists();
	
		int i = 0;
		for(;;)
		{
			var mc = resistMc.getChildByName("resist"+(i+1)+"Mc") as MovieClip;
			if( mc == null )
			{
				break;
			}
			
			ZnUtils.StopLabel( mc, infoArray[ i ].label );
			TextControl.setText( mc.getChildByName("textDt"), infoArray[ i ].title );
			TextControl.setIdText( mc.getChildByName("grade1Dt"), 360 );
			TextControl.setIdText( mc.getChildByName("grade2Dt"), 358 );
			i++;
		}
	}
	
	/// <summary>作戦システムメニューを開く</summary>
	protected void _openStrategyMenu()
	{
	}
	/// <summary>
	/// 作戦選んだ後
	/// </summary>
	protected void _cbClickStrategyMenu( int ResultFlag, int ResultId )
	{
		// The menu is closed first; on anything but cancel, ResultId becomes the strategy and an
		// event is raised.
		_strategySystemMenu.close();
		if( ResultFlag != WindowMenu.RESULT_CANCEL )
		{
			var profMon = _aProfMons[_dispMonsIdx];
			profMon.m_strategy = ResultId;
			
			_updateStrategyDisp();
			base.dispatchEvent( new AppEvent("APPEVENT_CHANGE_MONS_STRATEGY", profMon ) );
		}
	}
	/// <summary>
	/// 作戦システムメニューの解放
	/// </summary>
	protected void _releaseStrategyMenu()
	{
		if( _strategySystemMenu != null )
		{
			// Detached from its parent if attached, then released.
			if( _strategySystemMenu.parent != null )
			{
				_strategySystemMenu.parent.removeChild( _strategySystemMenu );
			}
			_strategySystemMenu.release();
			_strategySystemMenu = null;
		}
	}
	/// <summary>
	/// 作戦表示の更新
	/// </summary>
	protected void _updateStrategyDisp()
	{
		var profMon = _aProfMons[_dispMonsIdx];
		
		// m_strategy indexes both the message-id and the icon-label tables.
		TextControl.setIdText( _strategyBtn.movie.getChildByTree("textMc.textDt"), MonsterCommon.A_STRATEGY_MSG_ID[ profMon.m_strategy ] );
		
		ZnUtils.StopLabel( _strategyBtn.movie.getChildByTree("iconMc"), MonsterCommon.A_STRATEGY_ICON_LABEL[ profMon.m_strategy ] );
	}
	
	/// <summary>
	/// 全てのスキルのオンオフボタンを見えなくします
	/// </summary>
	private void _invisibleSkillPermitButton()
	{
		foreach( ButtonBase btn in _aSkillPermitBtn )
		{
			// Both disabled and hidden, so hidden buttons cannot receive taps.
			btn.enable(false);
			btn.visible(false);
		}
	}
	private void _openCharacterWindowId(  int mesId, int btnType, ZnCallback.CharWndCallback _cbFunc )
	{
		// Wraps one message id into a one-line list for _openCharacterWindow.
		_openCharacterWindow( new System.Collections.ArrayList( new string[]{ MessageManager.getInstance().getMessage( mesId ) } ), btnType, _cbFunc );
	}
	private void _openCharacterWindow( System.Collections.ArrayList aMes, int btnType, ZnCallback.CharWndCallback _cbFunc )
	{
		// The character window is created once and reused; each call resets character, window type
		// and position before setting the message and callback.
		if( _charWnd == null )
		{
			_charWnd = new CharaWnd( CharaWnd.IMAGE_TYPE_LOCAL_FILE, 745, null );
			_charWnd.setParentAndPos( _parent, new AsPoint() );
		}
		_charWnd.changeCharacter( 42 );
		_charWnd.changeWindow(0);
		
		AsPoint pos = new AsPoint( CharaWnd.LARGE_R_CENTER_W, 640.0f-72.0f );
		_charWnd.setParentAndPos( _parent, pos );
		_charWnd.setMessage( aMes, btnType, _cbFunc );
	}
	
	/// <summary>
	/// 左方向スワイプ
	/// </summary>
	private bool _cbFlickR( CEvent cevent )
	{
		// Gated by _bFlick, which _disableBtnAll clears, and by _bOpened. This direction goes to
		// the previous monster and always returns false.
		if( !_bFlick )
		{
			return false;
		}

		if( _bOpened )
		{
			_beforeMonster();
		}
		return false;
	}
	
	/// <summary>
	/// 右方向スワイプ
	/// </summary>
	private bool _cbFlickL( CEvent cevent )
	{
		// Same gating as _cbFlickR; this direction goes to the next monster.
		if( !_bFlick )
		{
			return false;
		}

		if( _bOpened )
		{
			_nextMonster();
		}
		return false;
	}
	
	/// <summary>
	/// マウス移動時のコールバック関数
	/// </summary>
	private bool _cbMouseMove( CEvent cevent )
	{
		// Acts only on the skill tab with detail display allowed.
		if( !_bEnableWnd )
		{
			return false;
		}

		if( !_bOpened )
		{
			return false;
		}
		
		// スキルタブでないなら終了
		if( _tabNo != _TAB_ID_SKILL )
		{
			return false;
		}
		
		if( !_bAbilityDetail )
		{
			return false;
		}
		
		var ev	= (MouseEvent)cevent;
		
		// Coordinates are clamped to 1024 by 576 so that drags leaving the screen still hit-test.
		var pos = new AsPoint( Mathf.Max(0,Mathf.Min(1024f,ev.stageX)), Mathf.Max(0,Mathf.Min(576f,ev.stageY)));	// タッチ場所が画面外にいっていても対応出来るように
		
		if( _mcTapIcon != null )
		{
			// Once the pointer leaves the pressed icon, its detail window is closed and the press
			// forgotten.
			if( !AScomp.hitTestPoint( _mcTapIcon, pos.x, pos.y ) )
			{
				if( _abilityWindow != null )
				{
					_abilityWindow.release();
					_abilityWindow = null;
				}
				_mcTapIcon = null;
			}
		}
		return false;
	}
	
	/// <summary>
	/// マウスダウンのコールバック関数
	/// </summary>
	private bool _cbMouseDown( CEvent cevent )
	{
		if( !_bEnableWnd )
		{
			return false;
		}

		if( !_bOpened )
		{
			return false;
		}
		
		// スキルタブでないなら終了
		if( _tabNo != _TAB_ID_SKILL )
		{
			return false;
		}
		
		if( !_bAbilityDetail )
		{
			return false;
		}
		
		var ev	= (MouseEvent)cevent;
		
		var pos = new AsPoint( Mathf.Max(0,Mathf.Min(1024f,ev.stageX)), Mathf.Max(0,Mathf.Min(576f,ev.stageY)));	// タッチ場所が画面外にいっていても対応出来るように
		
		// A press that already owns a detail window blocks new ones until mouse up.
		if( _mcTapIcon != null )
		{
			return false;
		}
		
		var profMons = _aProfMons[ _dispMonsIdx ];
		
		var monsSkill = profMons.m_aMonsSkill;
		var skillMc = _wndMc.getChildByTree("baseMc.skillSetMc") as MovieClip;

		// Skills are tested before traits, and the first details button hit wins.
		for( int i=0; i<monsSkill.Count; i++ )
		{
			var mc = skillMc.getChildByName("skill"+(i+1)+"Mc") as MovieClip;
			if( mc == null )
			{
				break;
			}
			var tapMc	= mc.getChildByName("DetailsBtnMc") as MovieClip;
			
			if( AScomp.hitTestPoint( tapMc, pos.x, pos.y ) )
			{
				_mcTapIcon = tapMc;
				
				// The window is placed from the button's global position, and _cbSkillSetPosition
				// shifts it.
				var dispPos = new AsPoint( mc.getChildByName("DetailsBtnMc").localToGlobal() );
				
				if( _abilityWindow != null )
				{
					_abilityWindow.release();
				}
				_abilityWindow = new MonsterAbilityDetailWindow( _parent, dispPos, _cbSkillSetPosition );
				_abilityWindow.setSkill( monsSkill[i] as ProfileMonsterSkill );
				
				return false;
			}
		}
		
		// Traits are tested only when no skill button was hit.
		var monsTrait = profMons.m_aTrait;
		
		for( int i=0; i < monsTrait.Count; i++ )
		{
			var mc = skillMc.getChildByName("trait"+(i+1)+"Mc") as MovieClip;

			if( mc == null )
			{
				break;
			}

			var tapMc	= mc.getChildByName("DetailsBtnMc") as MovieClip;

			if( AScomp.hitTestPoint( tapMc, pos.x, pos.y ) )
			{
				_mcTapIcon	= tapMc;
				
				var dispPos = new AsPoint( mc.getChildByName("DetailsBtnMc").localToGlobal() );
				
				if( _abilityWindow != null )
				{
					_abilityWindow.release();
				}
				
				// Trait windows use _cbTraitSetPosition, which keeps them on screen.
				_abilityWindow = new MonsterAbilityDetailWindow( _parent, dispPos, _cbTraitSetPosition );
				_abilityWindow.setTrait( monsTrait[i] as ProfileMonsterTrait);
				
				return false;
			}
		}
		
		return false;
	}

	/// <summary>
	/// モンスターのステータスアビリティの場所を調整する為のコールバック
	/// </summary>
	private AsPoint _cbSkillSetPosition( AsPoint pos, MovieClip mc )
	{
		// Puts the window's right edge at the point: x 800 with width 300 gives 500.
		AsPoint ret = new AsPoint( pos.x - mc.width, pos.y );
		
		return ret;
	}

	/// <summary>
	/// モンスターのトレイト効果テキストの場所を調整する為のコールバック
	/// </summary>
	private AsPoint _cbTraitSetPosition( AsPoint pos, MovieClip mc )
	{
		// Centers the window above the point and clamps it to 1024 by 576. Point (100, 50) with
		// size 300 by 120 gives x = max(0, min(724, -50)) = 0 and y = max(0, min(456, -70)) = 0.
		AsPoint ret = new AsPoint( Mathf.Max( 0, Mathf.Min( 1024f - mc.width, pos.x - mc.width*0.5f ) ), Mathf.Max( 0, Mathf.Min( 576f - mc.height, pos.y - mc.height ) ) );
		
		return ret;
	}
	/// <summary>
	/// マウスアップのコールバック関数
	/// </summary>
	private bool _cbMouseUp( CEvent cevent )
	{
		if( !_bEnableWnd )
		{
			return false;
		}

		if( !_bOpened )
		{
			return false;
		}
		
		// スキルタブでないなら終了
		if( _tabNo != _TAB_ID_SKILL )
		{
			return false;
		}

		if( !_bAbilityDetail )
		{
			return false;
		}
		
		// Releasing the press always closes the detail window and clears the tapped icon.
		if( _abilityWindow != null )
		{
			_abilityWindow.release();
			_abilityWindow = null;
		}
		_mcTapIcon = null;
		return false;
	}

	/// <summary>
	/// キャンセルキー操作フック
	/// </summary>
	protected bool _cbCancel()
	{
		// Handled only in the status phase, with no Seed window in existence and the close button
		// enabled; it then acts like pressing close and returns true.
		if( _phase == _PHASE_STATUS )
		{
			if( ( _seedStatusWindow == null ) || ( _seedStatusWindow.m_bExist == false ) )	// Seedステータス画面オープンしてる場合はキャンセル無効
			{
				if( _closeBtn.isEnable() )
				{
					_cbClickCloseBtn( null, null );
					return true;
				}
			}
		}
		return false;
	}
}
