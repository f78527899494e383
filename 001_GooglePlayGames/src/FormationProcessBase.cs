using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;

/// <summary>
/// A formation screen run as a phase state machine. _step runs a phase's one-time entry handler
/// when the phase changes, and control(), called every frame, runs the matching _control handler
/// and then ticks the shared subcomponents. Loading runs receive, loading, initialize, start,
/// stage-in and then exec. From exec, the select, exit and back buttons branch into list selection,
/// confirmation or stage-out, and then return to exec or move on to exit. Most steps are virtual
/// hooks that derived processes override.
/// </summary>
public class FormationProcessBase : ProcessBase, ProcessMain.NextProcessEventListener {
	// フェイズ
	protected const int		PHASE_CONSTRUCT				= 0;
	/// <summary>
	/// Phase values are not contiguous and only drive the switches in _step and control. _phase
	/// starts at 0 (PHASE_CONSTRUCT), so the constructor's first _step(PHASE_RECEIVE) counts as a
	/// change and runs its handler. PHASE_CONSTRUCT and PHASE_NONE have no case in either switch.
	/// </summary>
	protected const int		PHASE_RECEIVE				= 1;
	protected const int		PHASE_LOADING				= 2;
	protected const int		PHASE_INITIALIZE			= 3;
	protected const int		PHASE_START					= 4;
	protected const int		PHASE_STAGE_IN				= 5;
	protected const int		PHASE_EXEC					= 7;
	protected const int		PHASE_SELECT				= 8;
	protected const int		PHASE_MONSTER_LOADING		= 9;
	protected const int		PHASE_MONSTER_ENTRY			= 10;
	protected const int		PHASE_WARNING				= 15;
	protected const int		PHASE_SELECT_EXIT			= 16;
	protected const int		PHASE_FORMATION_SEND		= 17;
	protected const int		PHASE_DECIDE_ANIME			= 18;
	protected const int		PHASE_STAGE_OUT				= 19;
	protected const int		PHASE_EXIT					= 20;
	protected const int		PHASE_RESULT_CONNECT		= 21;
	protected const int		PHASE_LANDING				= 22;
	protected const int		PHASE_LANDING_WAIT			= 23;
	protected const int		PHASE_EXTRA					= 24;
	protected const int		PHASE_NONE					= 99;

	protected const int		PRIO_TYPE_NORMAL		= 0;
	protected const int		PRIO_TYPE_LOW			= 1;
	protected const int		PRIO_TYPE_NONE			= 2;

	// 決めるアニメ
	protected static readonly int DECIDE_ANIME_FRAME	= ASutil.Calc15FrameRateTo( 8 ) ;

	// α出す時間
	protected const	int	ALPHA_OUT_TIME				= 30;
	// モンスターリストの一時表示メモリ幅
	protected const int LIST_MONS_SIZE				= 100;

	// メニューウィンドウの位置
	protected const float _WND_MENU_X	= 23;
	protected const float _WND_MENU_Y	= 120;

	// 演出時間
	private static readonly int ENTRY_FRAME	= ASutil.Calc15FrameRateTo( 8 );
	// 登場位置
	private const float ENTRY_POS_Y	= -40.0f;
	// 登場間隔フレーム
	private static readonly int ENTRY_INTERVAL= ASutil.Calc15FrameRateTo( 2 );

	// YES/NOウィンドウの位置
	protected const float	YESNO_WND_X				= 700;
	protected const float	YESNO_WND_Y				= -60;

	/// <summary>
	/// Root clip, created in _controlLoading from entry 0 of getRegistFileNameArray(). Nearly every
	/// UI part is looked up from it by child name or tree path, so it must exist before _initialize
	/// runs.
	/// </summary>
	protected pumpkin.display.MovieClip	_formationMc;
	/// <summary>
	/// Top layer for dragged monsters. It is shared with DepthField and FormationDrag and is added
	/// last in _initialize, so it draws above the menus and status sprites.
	/// </summary>
	protected pumpkin.display.Sprite _mcMonster;
	protected pumpkin.display.Sprite _effectBaseMc;
	protected pumpkin.display.Sprite _useIconBaseSpr;
	protected pumpkin.display.Sprite _rootMenuSpr;
	protected pumpkin.display.Sprite _statusSpr;
	protected pumpkin.display.Sprite _itemMenuSpr;

	/// <summary>
	/// The monster and shadow sprites placed inside balanceTop.dishMc. _initialize offsets them by
	/// the negated stage position of balanceTop.tableMc, and _stepMonsterEntry converts stage
	/// points into this sprite with globalToLocal.
	/// </summary>
	protected pumpkin.display.Sprite _mcDishMonster;
	protected pumpkin.display.Sprite _mcDishShadow;

	/// <summary>
	/// Assigned directly (not through _step) wherever the code returns to PHASE_EXEC, so
	/// _stepExec's event check and cost recalculation do not run again.
	/// </summary>
	protected int						_phase;
	/// <summary>
	/// Mirrors the last _enableButton call, and _cbMouseDown uses it to decide whether the star
	/// hover label may change.
	/// </summary>
	protected bool						_bEnable;
	/// <summary>
	/// Becomes true once the result connect finishes, either at once when no profile needs a status
	/// update or in _cbStatusUpdate. canNextContinue reports it.
	/// </summary>
	protected bool						_bEnd;
	protected bool						_bClose;
	/// <summary>
	/// Set in _stepInitialize. Until then control() skips ticking the list, drag, status and UI
	/// objects, because _initialize has not created them yet.
	/// </summary>
	protected bool						_bControlClass;
	/// <summary>
	/// After a list selection this holds the profiles that still have to enter the dish.
	/// _stepMonsterLoading removes those already placed, so what remains are new arrivals.
	/// </summary>
	protected System.Collections.ArrayList _aEntryMons;
	/// <summary>
	/// Icons whose entry animation is running. _controlMonsterEntry polls them and clears the list
	/// when all have finished.
	/// </summary>
	protected System.Collections.ArrayList _aEntryMonsIcon;
	/// <summary>
	/// The first icon created in _stepMonsterEntry. It is handed to _cbLanding once every entry
	/// animation has ended.
	/// </summary>
	protected MonsterFormation			_entryMonsIcon;

	// インターフェース
	protected FormationUserInterface _userInterface;
	// モンスターリストウィンドウ
	protected FormationSelectWindow		_formationList;
	// フォーメーションドラッグ処理
    protected FormationDrag				_formationDrag;
	// モンスター描画順
    protected DepthField				_depthField;
	// モンスターのステータスウィンドウ
	protected MonsterStatusWindow		_statusWindow;
	// フォーメーションステータス
	protected FormationStatus			_formationStatus;


	// ボタン
	protected ButtonBase				_exitButton;
	public const int					RES_BASE	= 0;
	public const int					RES_SKILL_LIST= 1;
	protected ButtonWall				_buttonSkip;
	/// <summary>
	/// Back button. _enableButton keeps it disabled whenever the EXPLORE_ONLY system switch is on.
	/// </summary>
	protected ButtonBase				_backBtn;
	/// <summary>
	/// Opens the monster list window (_cbSelectBtn), which moves the process into PHASE_SELECT.
	/// </summary>
	protected ButtonBase				_selectButton;

	// パッシブスキルの表示
	public const int RES_PASSIVE = 0;


	// 配置モンスターのコスト
	protected int						_numCost;
	// 配置モンスターのコストMAX
	protected int						_costMax;
	// 配置出来るモンスターの総数
	protected int						_entryMax;

	/// フィールドの限界値
	protected pumpkin.geom.Rectangle	_rectDish;

	/// Eventエフェクトマネージャー
	protected EffectManager				_effectManager;

	// ドラッグ中かどうか
	protected bool						_bDragEnable;
	// モンスター選択中かどうか
	protected bool						_bSelectMonsterMode;
	// アイテム対象選択中かどうか
	protected bool						_bSelectItemTargetMode;

	protected int						_numPosMc;
	
	// リストをドラッグしているか
	protected bool						_bDragList;
	// ボタンの上か
	protected bool						_bOnButton;
	
	// 汎用カウンター
	protected int						_countFrame;
	
	// ネクストプロセス
	protected int _nextProcess;

	// アニメーション時間
	protected int						_animFrame;

	// キャラクターウィンドウ
	protected CharaWnd					_charaWnd;

	// パレードパワー表示クラス
	protected StatusParadePower			_paradePower;

	// 戻る（状態かどうか)
	protected bool						_bExit;
	// 押せる状態かどうか
	protected bool						_bDown;
	// ワイプ情報
	protected AsPoint					_wipePos;

	// [Android]Backキー対応
	protected AndroidBackKey			_backkey;

	// 着地待ち通信防止フレーム
	protected int						_landingWait;
	// ドラッグ中であるかどうか
	protected bool						_bDrag;

	// ステータス開いているかどうか
	private bool						_bStatusWindow;

	/// <summary>
	/// Both are written only by event script command 318 (_cbWarningEndExist) and read in
	/// _cbExitPush.
	/// </summary>
	protected bool						_bEndExist;				// 終了時に警告ウィンドウ設定の有無
	protected string					_endExistMessage;		// 終了時の警告ウィンドウのメッセージ

	/// <summary>
	/// Stays 0 until _stepInitialize copies the profile's entry limit.
	/// </summary>
	public int m_entryMax
	{
		get { return _entryMax; }
	}

	/// <summary>
	/// True only when the placed cost strictly exceeds _costMax and the UI is not in infinite cost
	/// mode. With a max of 10, a cost of 10 gives false and a cost of 12 gives true.
	/// </summary>
	protected bool _bCostMax
	{
		get { return (_numCost > _costMax && !(_userInterface.m_bCostInfinity)); }
	}

/// <summary>
/// Builds a new list on each call. Entry 0 must stay Formation.swf, because _controlLoading creates
/// FormationMc from getRegistFileNameArray()[0].
/// </summary>
public static System.Collections.ArrayList getRegistFileNameArray()
{
	string					dir		= "main/" ;
	System.Collections.ArrayList	aPath	= new System.Collections.ArrayList(
		new string[] {
			dir + "Formation.swf",
			"Event/Chr/Hand.swf"
		} ) ;
	aPath.AddRange(FormationMenuStatus.getRegistFileNameArray());
	aPath.AddRange(MonsterSelectListBase.getSwfPath());
	return aPath;
}


/// <summary>
/// Entry 0 is the effect path that _cbDropMonster plays for monsters with a passive skill, so
/// reordering this list changes that effect.
/// </summary>
public static System.Collections.ArrayList getRegistTutorialFileNameArray()
{
	// チュートリアル時にしか使わない画像を登録する
	System.Collections.ArrayList	aPath	= new System.Collections.ArrayList(
		new string[] {
			"Effect/passiveEffect.swf",
		} ) ;
	return aPath;
}

/// <summary>
/// _step runs before the other fields are set, so the network request goes out inside the
/// constructor and only _cbNetworkReceive moves the process on. The grand menu is shown here but
/// stays disabled until _stepExec.
/// </summary>
public FormationProcessBase()
{
	_step( PHASE_RECEIVE ) ;
	_bEnd			= false ;
	_bClose			= false ;
	_effectManager	= new EffectManager();
	_aEntryMons		= new System.Collections.ArrayList();
	_aEntryMonsIcon	= new System.Collections.ArrayList();
	_costMax		= 0;
	_entryMax		= 0;
	ProfileSystem.getInstance().m_resumeType = 0;

	// グランドメニューを設置
	ProcessMain.getInstance().m_grandmenu.visible(true, null);
	ProcessMain.getInstance().m_grandmenu.enable(false);
	ProcessMain.getInstance().addNextProcessEventListener(this);
}


/// <summary>
/// Teardown order: the back key and parade power go first, then the character window and buttons,
/// then the display layers. Arranged icons are released before the FormationDrag that holds them.
/// The process detaches from its parent, and base.release() runs last.
/// </summary>
public override void release()
{
	_aEntryMons = null ;

	InputManager.getInstance().delBackKeyCallback(this);
	// Backkeyの解放
	if (_backkey != null)
	{
		_backkey.release();
	}
	_backkey = null;

	if (_paradePower != null)
	{
		_paradePower.release();
	}
	_paradePower = null;

	_releaseCharaWnd();

	if( _exitButton != null )
	{
		ButtonManager.getInstance().delButton( _exitButton, true ) ;
		_exitButton = null ;
	}
	if( _backBtn != null )
	{
		ButtonManager.getInstance().delButton( _backBtn, true ) ;
		_backBtn = null ;
	}
	if( _selectButton != null )
	{
		ButtonManager.getInstance().delButton( _selectButton, true );
		_selectButton = null ;
	}
	TargetCursor.getInstance().setCatchStandby(false, (int)TargetCursor.TARGET_CURSOR_GRAB.ID_NORMAL) ;
	base.removeChild( _formationMc ) ;
	_formationMc = null ;
	base.removeChild( _mcMonster ) ;
	_mcMonster = null ;
	
	if( _formationStatus != null )
	{
		_formationStatus.release() ;
	}
	_formationStatus = null ;

	if( !ReferenceEquals( _statusWindow, null ) )
	{
		_statusWindow.release() ;
	}
	_statusWindow = null ;

	if( !ReferenceEquals( _formationList, null ) )
	{
		_formationList.release() ;
	}
	_formationList = null ;

	if( _formationDrag != null )
	{
		// The icons are owned by this process rather than by FormationDrag, so each one is
		// released here before the drag object itself.
		foreach (MonsterFormation monster in _formationDrag.m_aArrangement)
		{
			monster.release();
		}
		_formationDrag.release() ;
	}
	_formationDrag = null ;

	// ボタンマネージャーの解放
	ButtonManager.getInstance().SetCallback(null, null, null, false);

	if( parent != null )
	{
		parent.removeChild( this ) ;
	}

	if( _effectManager != null )
	{
		_effectManager.release();
		_effectManager = null;
	}

	base.release();
}

// キャラウィンドウの種類
protected const int		_CHARWND_WARNING_MINI	= 0;
protected const int		_CHARWND_SELECT_EXIT	= 1;
protected const int		_CHARWND_WARNING_LARGE	= 3;
protected const int		_CHARWND_MAX			= 4;

/// <summary>
/// The entry handler runs only when the phase actually changes. Calling _step with the current
/// phase does nothing, which is why some paths assign _phase directly.
/// </summary>
protected virtual void _step(int phase)
{
	if (_phase != phase)
	{
		_phase = phase;
		switch (phase)
		{
		case	PHASE_RECEIVE:			_stepRecieve();			break;
		case	PHASE_LOADING:			_stepLoading();			break;
		case	PHASE_INITIALIZE:		_stepInitialize();		break;
		case	PHASE_START:			_stepStart();			break;
		case	PHASE_STAGE_IN:			_stepStageIn();			break;
		case	PHASE_EXEC:				_stepExec();			break;
		case	PHASE_SELECT:			_stepSelect();			break;
		case	PHASE_MONSTER_LOADING:	_stepMonsterLoading();	break;
		case	PHASE_MONSTER_ENTRY:	_stepMonsterEntry();	break;
		case	PHASE_WARNING:			_stepWarning();			break;
		case	PHASE_SELECT_EXIT:		_stepSelectExit();		break;
		case	PHASE_FORMATION_SEND :	_stepFormationEnd();	break ;
		case	PHASE_DECIDE_ANIME :	_stepDecideAnime();		break ;
		case	PHASE_STAGE_OUT :		_stepStageOut();		break ;
		case	PHASE_LANDING :			_stepLanding();			break ;
		case	PHASE_LANDING_WAIT :	_stepLandingWait();		break ;
		case	PHASE_EXTRA :			_stepExtra();			break ;
		case	PHASE_EXIT :			_stepExit();			break ;
		case	PHASE_RESULT_CONNECT :	_stepConnect();			break ;
		}
	}
}

/// <summary>
/// Returns false only in PHASE_EXIT, which tells the caller this process has finished. Every other
/// phase returns true after the per-frame ticks.
/// </summary>
public override bool control() {
	switch (_phase)
	{
	case	PHASE_RECEIVE:			_controlRecieve();			break;
	case	PHASE_LOADING:			_controlLoading();			break;
	case	PHASE_INITIALIZE:		_controlInitialize();		break;
	case	PHASE_START:			_controlStart();			break;
	case	PHASE_STAGE_IN:			_controlStageIn();			break;
	case	PHASE_EXEC:				_controlExec();				break;
	case	PHASE_SELECT:			_controlSelect();			break;
	case	PHASE_MONSTER_LOADING:	_controlMonsterLoading();	break;
	case	PHASE_MONSTER_ENTRY:	_controlMonsterEntry();		break;
	case	PHASE_WARNING:			_controlWarning();			break;
	case	PHASE_SELECT_EXIT:		_controlSelectExit();		break;
	case	PHASE_FORMATION_SEND :	_controlFormationEnd();		break ;
	case	PHASE_DECIDE_ANIME :	_controlDecideAnime();		break ;
	case	PHASE_STAGE_OUT :		_controlStageOut();			break ;
	case	PHASE_LANDING :			_controlLanding();			break ;
	case	PHASE_LANDING_WAIT :	_controlLandingWait();		break ;
	case	PHASE_EXTRA :			_controlExtra();			break ;
	case	PHASE_RESULT_CONNECT :	_controlConnect();			break ;
	case	PHASE_EXIT:
		return	false ;
	}
	// Runs after the phase handler on every frame from _stepInitialize onward. _controlCost
	// re-checks the balance and the dish rectangle each frame, even while dragging.
	if (_bControlClass)
	{
		_formationList.control();
		_formationDrag.control();

		_controlCost();
		_controlMonster();
		if (_statusWindow != null)
		{
			_statusWindow.control();
		}
		_formationStatus.control();
		if( _charaWnd != null )
		{
			_charaWnd.control();
		}
		_userInterface.control();
	}

	if (_effectManager != null)
	{
		_effectManager.control();
	}

	// パワーアニメ
	if (_paradePower != null)
	{
		_paradePower.control();
		// The count-up sound is requested on every frame in which the parade power animation is
		// still running.
		if (_paradePower.m_bAnime)
		{
			AsSoundManager.getInstance().playSe((int)AsSoundManager.SeInfo.SE_RESULT_COUNTUP);
		}
	}

	return	true ;
}

protected virtual void _stepRecieve()
{
	// The callback is handed to NetMediator, and _cbNetworkReceive moves on to loading without
	// inspecting the NetResult.
	NetMediator.getInstance().request(new NetTaskFormation(new ZnCallback.NetResultCallback(_cbNetworkReceive)));
}

protected virtual void _controlRecieve() { }

protected virtual void _cbNetworkReceive(NetResult cevent)
{
	_step( PHASE_LOADING ) ;
}

/// <summary>
/// Queues every resource the screen needs: base swfs, tutorial-only assets when
/// m_bTutorialResourceLoad is false, icon swfs, and one swf per party monster that rides in the
/// carriage and is alive. It also queues the BGM and sound effects, then disables input until
/// _stepStart turns it back on.
/// </summary>
protected virtual void _stepLoading()
{
	ResourceManager.getInstance().loadArray(getRegistFileNameArray());

	if (!ResourceManager.getInstance().m_bTutorialResourceLoad)
	{
		ResourceManager.getInstance().loadArray(getRegistTutorialFileNameArray());
	}

	System.Collections.ArrayList	aMonsterPath	= new System.Collections.ArrayList() ;
	aMonsterPath.AddRange(MonsterIcon.getSwfPath());
	aMonsterPath.AddRange(MCMonsterIconProf.getSwfPath());
	aMonsterPath.Add(MonsterCommon.getCoffinSwfPath());

	System.Collections.ArrayList	aPartyMons	= ProfileSystem.m_profileUser.m_aPartyMonster ;
	foreach( ProfileMonster profile in aPartyMons )
	{
		// Dead monsters and those outside the carriage party are skipped. _stepMonsterLoading
		// likewise unloads only the swf of monsters that were alive.
		if( !profile.m_bCarriageParty || profile.m_bDead )
		{
			// 非フォーメーションもしくは、死亡状態
			continue ;
		}
		aMonsterPath.Add( MonsterCommon.getMonsterSwfPathBySpeciesId( profile.m_speciesId ) ) ;
	}
	
	aMonsterPath.AddRange(new System.Collections.ArrayList(
		new string[] {
			"Event/Chr/Hand.swf"
		} ) );

	AsSoundManager.getInstance().loadBgmResource((int)AsSoundManager.BgmInfo.BGM_FORMATION);
	AsSoundManager.getInstance().loadSeResource((int)AsSoundManager.SeInfo.SE_SWITCH_ON, false);
	AsSoundManager.getInstance().loadSeResource((int)AsSoundManager.SeInfo.SE_GRAB_START, false);
	AsSoundManager.getInstance().loadSeResource((int)AsSoundManager.SeInfo.SE_GRAB_END, false);
	AsSoundManager.getInstance().loadSeResource((int)AsSoundManager.SeInfo.SE_RESULT_COUNTUP, false);

	if (!ResourceManager.getInstance().m_bTutorialResourceLoad)
	{
		AsSoundManager.getInstance().loadSeResource((int)AsSoundManager.SeInfo.SE_GET_EGGSTONE, false);
	}

	ResourceManager.getInstance().loadArray(aMonsterPath);

	// 設定で必要なリソースがあったらここで読み込ませる
	// 普通はモンスターの画像
	_loadOption();

	InputManager.getInstance().inputEnable( false, 0);
	TargetCursor.getInstance().setCatchStandby(true, (int)TargetCursor.TARGET_CURSOR_GRAB.ID_NORMAL);

	_loadingTips();
}

protected virtual void _controlLoading()
{
	// Polled every frame. Once the load check passes, the loading display is hidden, the root clip
	// is created and the BGM starts.
	if( ResourceManager.getInstance().isLoaded( string.Empty ) != false )
	{
		LoadingDisp.getInstance().hide();
		_formationMc = ResourceManager.getInstance().createResource("FormationMc", getRegistFileNameArray()[0] as string);
		_step( PHASE_INITIALIZE ) ;
		AsSoundManager.getInstance().playBgm((int)AsSoundManager.BgmInfo.BGM_FORMATION, 1000);
	}
}

protected virtual void _loadingTips()
{
	LoadingDisp.getInstance().show( true, true, 0 );
}

protected virtual void _loadOption()
{
}


/// <summary>
/// The limits are read once, before _initialize, because _createFormationList passes _entryMax to
/// the list window. _initialize must also precede clearStatus, since it creates _formationStatus.
/// </summary>
protected virtual void _stepInitialize()
{
	// コストマックスは変わることがないので先に値を取っておく
	_costMax	= ProfileSystem.m_profileUser.m_costMax ;
	_entryMax	= ProfileSystem.m_profileUser.m_entryMax ;

	// 一時的にステータス更新用に格納する場所を作成
	_initialize() ;

	// フォーメーションステータスをクリアする
	_formationStatus.clearStatus() ;

	_bDragEnable	= true;
	_bControlClass	= true;
	_step( PHASE_START );
}

protected virtual void _controlInitialize() { }

/// <summary>
/// Builds every layer and helper. The order matters: _depthField must exist before
/// _calcMonsterDishRect, _formationStatus before _createFormationDrag, and both the list and the
/// drag before _initMonsterList adds the starting monsters.
/// </summary>
protected virtual void _initialize()
{
	_effectBaseMc = new Sprite();

	_useIconBaseSpr = new Sprite();

	_mcMonster		= new Sprite();
	_mcDishMonster	= new Sprite();
	_mcDishShadow	= new Sprite();

	// 各ルートのスプライトの作成
	_rootMenuSpr	= new Sprite();
	_statusSpr		= new Sprite();
	_itemMenuSpr	= new Sprite();

	// 各ルートのスプライトの追加
	base.addChild( _formationMc ) ;
	base.addChild( _useIconBaseSpr ) ;	// パッシブスキルで光るエフェクト
	base.addChild( _effectBaseMc ) ;				// エフェクト
	base.addChild( _rootMenuSpr ) ;				// メニュー
	base.addChild( _statusSpr ) ;				// ステータス
	base.addChild( _itemMenuSpr ) ;				// アイテムメニュー
	base.addChild( _mcMonster ) ;			// モンスター

	_createUserInterface() ;

	// ドラッグ中アイテムのmcあたりを取得
	( ( _formationMc as MovieClip ).getChildByName( "balanceTop" ) as MovieClip ).stop() ;
	// Stage position of the table's origin. The negated value shifts both dish sprites so their
	// content lines up against the table.
	AsPoint	pos		= new AsPoint( ( _formationMc as MovieClip ).getChildByTree( "balanceTop.tableMc" ).localToGlobal( new AsPoint().v ) ) ;
	_mcDishMonster.x	= _mcDishShadow.x = -pos.x ;
	_mcDishMonster.y	= _mcDishShadow.y = -pos.y ;
	( ( _formationMc as MovieClip ).getChildByTree( "balanceTop.dishMc" ) as DisplayObjectContainer ).addChild( _mcDishShadow ) ;
	( ( _formationMc as MovieClip ).getChildByTree( "balanceTop.dishMc" ) as DisplayObjectContainer ).addChild( _mcDishMonster ) ;

	// ドラッグ中アイテムの表示順
	_depthField	= new DepthField( _mcMonster, _mcDishShadow ) ;

	_calcMonsterDishRect() ;

	// モンスターのステータス
	_formationStatus	= new FormationStatus( _statusSpr, ( _formationMc as MovieClip ).getChildByName( "MonsInfoMc") ,( _formationMc as MovieClip ).getChildByName( "balanceTop" ), this ) ;

	// ドラッグ処理をここで生成
	_createFormationList();
	_createFormationDrag();

	// リスト等を初期化
	_initMonsterList();
	_updateMonsterNum() ;

	_paradePower = new StatusParadePower( ( ( _formationMc as MovieClip ).getChildByName( "paradePowerNull" ) as DisplayObjectContainer ), new AsPoint() ) ;
	_paradePower.m_bFormation = true ;

	// 	各種不要な値の非表示
	( (_formationMc as MovieClip).getChildByName( "ticketNumMc" ) as MovieClip).visible = false;
	( (_formationMc as MovieClip).getChildByName( "titleBarAnimMc" ) as MovieClip).visible = false;
	MovieClip	captionSetMc	= ( (_formationMc as MovieClip).getChildByName( "captionSetMc" ) as MovieClip) ;
	captionSetMc.visible = false;
	( (_formationMc as MovieClip).getChildByName( "parardeRuleMc" ) as MovieClip).visible = false;
	( (_formationMc as MovieClip).getChildByName( "bonusMonsterMc" ) as MovieClip).visible = false ;
}

protected virtual void _createFormationList()
{
	// The list is capped at _entryMax. Equipment changes are allowed unless the EXPLORE_ONLY
	// system switch is set.
	_formationList = new FormationSelectWindow( ( ( _formationMc as MovieClip ).getChildByName( "monsListNull" ) as DisplayObjectContainer ), _entryMax, (int)ListElement.ELEMENT_TYPE.ELEMENT_TYPE_ALL ) ;
	_formationList.m_bEquipChange = !ProfileSystem.getInstance().isSystemSwitch(ProfileSystem.SYSTEM_SWITCH.EXPLORE_ONLY);
	_initFormationList();
}

protected virtual void _initFormationList()
{
	_formationList.enable( false ) ;
	_formationList.setMonsterList( ProfileSystem.m_profileUser.m_aMonsterList, true ) ;
	_formationList.updateMonsterNum() ;
}

protected virtual void _createFormationDrag()
{
	_formationDrag	= new FormationDrag( this, _formationStatus, _depthField, _mcMonster, _mcDishShadow, _mcDishMonster, _cbDragMonster, _cbDropMonster, _cbStatus ) ;
	_initFormationDrag() ;
}

protected virtual void _initFormationDrag()
{
	Rectangle dish = AScomp.getRect((_formationMc as MovieClip).getChildByTree( "balanceTop.tableMc" ), this );
	_formationDrag.calcMonsterDishRect(dish);
}

/// <summary>
/// Every carriage monster that passes _isUseFormation (always true in this class) gets an icon. Its
/// status is made visible, and it is registered with the drag handler so it starts on the dish.
/// </summary>
protected virtual void _initMonsterList()
{
	System.Collections.ArrayList		aCarriageMons	= _formationList.m_aCarriageMonster ;
	foreach( ProfileMonster profile in aCarriageMons)
	{
		if( _isUseFormation( profile ) == false )
		{
			continue ;
		}

		MonsterFormation	monsterFormation	= _addMonster( profile ) ;
		_formationStatus.setArrangeMonsterStatusVisible( monsterFormation, true, false ) ;
		_formationDrag.addMonster( monsterFormation ) ;
	}
}

protected  virtual void _updateMonsterNum()
{
}

protected virtual void _cbChangeSortId( int sortId )
{
}

/// <summary>
/// Shrinks the table rectangle by a third of a 48-pixel cell on the top and bottom and by two
/// thirds on the left and right. A 480x240 table becomes 416x208, with 16 pixels trimmed off each
/// vertical edge and 32 off each horizontal edge. _createDishMap then lays its 48-pixel grid over
/// this rectangle.
/// </summary>
protected virtual void _calcMonsterDishRect()
{
	_rectDish		= AScomp.getRect( ( _formationMc as MovieClip ).getChildByTree( "balanceTop.tableMc" ), this ) ;
	_rectDish.top	+= (48.0f/3.0f) ;
	_rectDish.bottom-= (48.0f/3.0f) ;
	_rectDish.left	+= (48.0f*2.0f/3.0f) ;
	_rectDish.right	-= (48.0f*2.0f/3.0f) ;
	_depthField.initialize( _rectDish, 1.0f/4.0f*3.0f, 1.0f ) ;
}

/// <summary>
/// Buttons are created here, after the root clip exists. Input comes back on, and the back key is
/// tied to the back button.
/// </summary>
protected virtual void _stepStart()
{
	// ボタンの有効化
	_exitButton		= new ButtonBase( (_formationMc as MovieClip).getChildByName( "fix_btn" ), _cbExitPush );
	_backBtn		= new ButtonBase( (_formationMc as MovieClip).getChildByName( "backBtn" ), _cbBackBtn );
	_selectButton   = new ButtonBase( (_formationMc as MovieClip).getChildByName( "setMonsterBtn" ), _cbSelectBtn );
	TextControl.setIdText((_formationMc as MovieClip).getChildByTree( "fix_btn.textMc.textDt" ), 232, false, true);
	TextControl.setIdText((_formationMc as MovieClip).getChildByTree( "backBtn.textMc.textDt" ), 234, false, true);
	TextControl.setIdText((_formationMc as MovieClip).getChildByTree( "balanceTop.statusBarMc.titleTextMc.textDt" ), 238, false, true);

	_calcCost( false ) ;

	InputManager.getInstance().inputEnable( true, 0);

	// バックキー
	_backkey = new AndroidBackKey( this, 0 );
	_backkey.addBackKeyButton(_backBtn);

	
	// チュートリアル
	if( EventScriptManager.getInstance().checkStart( _cbInitEventScriptEnd
													,400
													,( uint eventId, System.Collections.ArrayList aParam )=>
														{
															return	true ;
														}
													, null ) == false )
	{
		_step( PHASE_STAGE_IN ) ;
	}
}

protected virtual void _controlStart()
{
}

protected virtual void _cbInitEventScriptEnd( int result )
{
	_step( PHASE_STAGE_IN ) ;
}

//
protected virtual void _stepStageIn()
{
	// Dragging stays off for the whole wipe-in and is enabled again in _controlStageIn once the
	// wipe has stopped.
	_formationDrag.enable( false ) ;
	_mcMonster.visible = true;

	ProcessMain.getInstance().wipeIn( Config.DEFAULT_WIPE_FRAME ) ;
}

protected virtual void _controlStageIn()
{
	if( ProcessMain.getInstance().isWipeStop() != false )
	{
		_formationDrag.enable( true ) ;
		_step( PHASE_EXEC ) ;
	}
}

//
protected virtual void _stepExec()
{
	// If script 401 starts, dragging is turned off and the buttons are left alone until
	// _cbStartEventScriptEnd enables both. Either way the grand menu is enabled.
	_calcCost( true ) ;
	if( EventScriptManager.getInstance().checkStart( _cbStartEventScriptEnd, 401, ( uint eventId, System.Collections.ArrayList aParam )=>{ return	true ; }, null ) != false )
	{
		// フォーメーション出撃説明開始
		_enableDrag( false ) ;

	}
    else
	{
		_enableButton( true ) ;
	}

	ProcessMain.getInstance().m_grandmenu.enable( true ) ;
}

protected virtual void _controlExec()
{
}

protected virtual void _cbStartEventScriptEnd( int result )
{
	_pauseButton( false ) ;

	_enableButton( true ) ;
	_formationDrag.enable( true ) ;
	_bDragEnable = true;
}

//
protected virtual void _stepSelect()
{
}

/// <summary>
/// Waits for the list window to report m_bClose. The dish is then shown again and each placed
/// icon's labels and HP/MP are refreshed. On cancel it waits for m_bClosed and returns to exec
/// directly; any other close goes on to load newly chosen monsters.
/// </summary>
protected virtual void _controlSelect()
{
	if( _formationList.m_bClose )
	{
		_mcDishMonster.visible = true;
		_mcDishShadow.visible = true;
		// リストウインドウが閉じたらステータスを更新する
		System.Collections.ArrayList		aArrangement	= _formationDrag.m_aArrangement ;
		foreach( MonsterFormation monsIcon in aArrangement )
		{
			monsIcon.updateNameLvRank() ;
			monsIcon.updateHpMp() ;
		}
		_formationStatus.update() ;

		if( _formationList.m_bCancel )
		{
			// リストでキャンセルされたとき以外はシーケンスが分岐するのでここには来ない
			if( _formationList.m_bClosed )															// 完全に閉じた
			{
				_enableButton( true ) ;
				_enableDrag( true ) ;
				_phase = PHASE_EXEC ;
			}
		}
		else
		{
			_step( PHASE_MONSTER_LOADING ) ;
		}
	}
}


/// <summary>
/// Compares the placed icons with the list's selection by m_uniqId. With A and B placed and B and C
/// selected, B stays and is dropped from _aEntryMons, A is removed, released and unloaded, and C
/// remains to be loaded. If nothing remains, the process returns to exec without a loading step.
/// </summary>
protected virtual void _stepMonsterLoading()
{

	System.Collections.ArrayList		aArrangement	= _formationDrag.m_aArrangement ;
	System.Collections.ArrayList		aArrangement2	= _formationDrag.m_aArrangement ;	// 回す用
	_aEntryMons = _formationList.m_aCarriageMonster ;

	// リストに残っているモンスターは帰すリストから外す
	foreach( MonsterFormation monsIcon in aArrangement2 )
	{
		bool	isReturn			= true ;

		foreach( ProfileMonster profile in _aEntryMons )
		{
			if( profile.m_uniqId == monsIcon.m_profMons.m_uniqId)
			{
				isReturn			= false ;
				_aEntryMons.Remove( profile ) ;
				break ;
			}
		}
		if( isReturn == false )
		{
			aArrangement.Remove( monsIcon ) ;
		}
	}

	// 帰るモンスター
	foreach( MonsterFormation monsIcon in aArrangement )
	{
		ProfileMonster	profile	= monsIcon.m_profMons;
		_formationDrag.removeMonster( monsIcon ) ;
		monsIcon.release() ;
		if( profile.m_bDead == false )
		{
			ResourceManager.getInstance().unload( MonsterCommon.getMonsterSwfPathBySpeciesId( profile.m_speciesId ) ) ;
		}
	}

	// 出てくるモンスター
	_setCost( _formationList.m_cost ) ;
	if( _aEntryMons.Count == 0 )	// モンスターの入れ替えが無し
	{
		_calcParadePawer() ;
		_enableButton( true ) ;
		_enableDrag( true ) ;
		_phase = PHASE_EXEC ;
	}
	else	// モンスターの入れ替えがあり
	{
		foreach( ProfileMonster profile in _aEntryMons )
		{
			if( profile.m_bDead == false )
			{
				ResourceManager.getInstance().load( MonsterCommon.getMonsterSwfPathBySpeciesId( profile.m_speciesId ), null, null, false ) ;
			}
		}
	}
}

/// <summary>
/// Polled each frame. Once the newly requested monster swfs pass the load check, the entry
/// animation starts.
/// </summary>
protected virtual void _controlMonsterLoading()
{
	if( ResourceManager.getInstance().isLoaded( string.Empty ) )
	{
		// モンスターエントリーステップへ
		_step( PHASE_MONSTER_ENTRY ) ;
	}
}

/// <summary>
/// _formationStatus stays paused until every entry ends. Each new icon gets a free seat from
/// _createDishMap; that seat is added to aDropPos, so later arrivals avoid it. Starts are staggered
/// by ENTRY_INTERVAL: the first starts at 0, the second at ENTRY_INTERVAL and the third at twice
/// that.
/// </summary>
protected virtual void _stepMonsterEntry()
{
	int	entryFrame = 0;
	_entryMonsIcon = null;

	// 非同期防止
	_formationStatus.pause( true );

	// 配置済みモンスターの位置を取ってくる
	System.Collections.ArrayList aDropPos = new System.Collections.ArrayList();
	foreach (MonsterFormation monster in _formationDrag.m_aArrangement){
		aDropPos.Add(monster.m_pos);
	}
	foreach( ProfileMonster profile in _aEntryMons)
	{
		MonsterFormation monsterFormation	= _addMonster( profile ) ;
		_formationStatus.setArrangeMonsterStatusVisible( monsterFormation, false, true ) ;

		// 配置可能な席をランダムで計算する
		AsPoint aPos = _createDishMap(aDropPos);
		aDropPos.Add(aPos);
		monsterFormation.m_pos = new AsPoint( _mcDishMonster.globalToLocal( aPos.v ) ) ;
		_formationDrag.addMonster( monsterFormation ) ;
		monsterFormation.entry(ENTRY_FRAME, entryFrame, ENTRY_POS_Y);
		_aEntryMonsIcon.Add(monsterFormation);
		if (_entryMonsIcon == null)
		{
			_entryMonsIcon = monsterFormation;
		}
		entryFrame += ENTRY_INTERVAL;

	}

}

/// <summary>
/// Status is revealed per icon as soon as its m_bEntry clears. Once none is still entering, the
/// status is unpaused and _cbLanding runs once, for the first icon, which moves the process to
/// PHASE_LANDING_WAIT.
/// </summary>
protected virtual void _controlMonsterEntry()
{
	bool	isWaitEntry			= false ;
	foreach( MonsterFormation monsIcon in _aEntryMonsIcon )
	{
		if( monsIcon.m_bEntry )
		{
			isWaitEntry			= true ;
		}
		else
		{
			// 登場演出が終わったインスタンスは表示させる
			_formationStatus.setArrangeMonsterStatusVisible( monsIcon, true, false);
		}
	}

	if( !isWaitEntry )
	{
		// 非同期防止解除
		_formationStatus.pause( false );

		_cbLanding(_entryMonsIcon);
		_aEntryMonsIcon.Clear();
		_entryMonsIcon = null;
	}
}

/// <summary>
/// Picks a random free seat on a grid of 48-pixel cells. For a 416x208 dish, nLeftMax is 9 and
/// nUpMax is 4, and the map gets 4 extra rows and columns of padding. Each given point marks a
/// three-cell-wide band across its own row and the rows above and below, and its own cell is marked
/// once more.
/// </summary>
protected AsPoint _createDishMap(System.Collections.ArrayList aList)
{
	int CHIP_NUM = 48;
	// フィールドサイズから一マスの数を出す
	int nLeftMax = (int)(_rectDish.width/CHIP_NUM) + 1;
	int nUpMax =  (int)(_rectDish.height/CHIP_NUM);
	// フィールドマップを生成
	System.Collections.ArrayList aDishMap = new System.Collections.ArrayList();
	for (int nUps = 0; nUps < nUpMax + 4; nUps++)
	{
		System.Collections.ArrayList aNumbers = new System.Collections.ArrayList();
		for (int nLefts = 0; nLefts < nLeftMax + 4; nLefts++)
		{
			aNumbers.Add(0);
		}
		aDishMap.Add(aNumbers);
	}

	// マップに配置済みの印を付ける
	foreach (AsPoint pos in aList)
	{
		int x = (int)( (pos.x - _rectDish.left) / CHIP_NUM);
		int y = (int)((pos.y - _rectDish.top) / (CHIP_NUM));

		for (int nLefts = x; nLefts < x + 3 && nLefts < nLeftMax; nLefts++)
		{
			// The row above is marked only when y is greater than 1, and the row below only when y
			// is below nUpMax - 1. The column run stops at nLeftMax.
			if (y > 1)
			{
				((System.Collections.ArrayList)aDishMap[y - 1])[nLefts] = (int)((System.Collections.ArrayList)aDishMap[y - 1])[nLefts] + 1;
			}
			((System.Collections.ArrayList)aDishMap[y])[nLefts] = (int)((System.Collections.ArrayList)aDishMap[y])[nLefts] + 1;
			if (y < nUpMax - 1)
			{
				((System.Collections.ArrayList)aDishMap[y + 1])[nLefts] = (int)((System.Collections.ArrayList)aDishMap[y + 1])[nLefts] + 1;
			}

		}
		((System.Collections.ArrayList)aDishMap[y])[x] = (int)((System.Collections.ArrayList)aDishMap[y])[x] + 1;
	}

	// 座標を計算
	System.Collections.ArrayList aResultPos = new System.Collections.ArrayList();
	// An empty cell scores 1, plus 1 for each of its four neighbours that is empty or lies past
	// the edge, so at most 5. The threshold starts at 5 and drops by one per pass until at least
	// one cell qualifies.
	int nDivisor = 5;
	while (aResultPos.Count == 0)
	{
		for (int nLefts = 1; nLefts < nLeftMax + 1; nLefts++)
		{
			for (int nUps = 0; nUps < nUpMax; nUps++)
			{
				int point = 0;
				if ((int)(((System.Collections.ArrayList)aDishMap[nUps])[nLefts]) == 0)
				{
					point++;
					if (nUps > 0 && (int)(((System.Collections.ArrayList)aDishMap[nUps - 1])[nLefts]) == 0 || nUps == 0)
					{
						point++;
					}
					if (nUps < nUpMax - 1 && (int)(((System.Collections.ArrayList)aDishMap[nUps + 1])[nLefts]) == 0 || nUps == nUpMax - 1)
					{
						point++;
					}
					if (nLefts > 0 && (int)(((System.Collections.ArrayList)aDishMap[nUps])[nLefts - 1]) == 0 || nLefts == 0)
					{
						point++;
					}
					if (nLefts < nLeftMax - 1 && (int)(((System.Collections.ArrayList)aDishMap[nUps])[nLefts + 1]) == 0 || nLefts == nLeftMax - 1)
					{
						point++;
					}
					if (point >= nDivisor)
					{
						// A cell's centre is its index times 48 plus 24, offset by the dish
						// origin. Column 2, row 1 becomes (left + 120, top + 72).
						aResultPos.Add(new AsPoint((nLefts * CHIP_NUM) + (CHIP_NUM / 2) + _rectDish.left, (nUps * CHIP_NUM) + (CHIP_NUM / 2) + _rectDish.top));
					}
				}
			}
		}
		nDivisor--;
	}
	return ((AsPoint)aResultPos[ZnRandom.globalInstance().getRange16(0, aResultPos.Count - 1)]);
}

//
protected virtual void _stepWarning()
{
}

/// <summary>
/// Whichever button closed the warning, the process returns to exec through _stepRestart.
/// </summary>
protected virtual void _controlWarning()
{
	if( _charaWnd.isClosed() != false )
	{
		_stepRestart() ;
	}
}

//
protected virtual void _stepSelectExit()
{
	// Window type _CHARWND_SELECT_EXIT falls to the default branch of _makeCharWnd, which gives
	// one button.
	int nMessageId = 221;
	string	msg		= MessageManager.getInstance().getMessage( nMessageId ) ;
	_openCharaWnd( msg ,_CHARWND_SELECT_EXIT ) ;
}

protected virtual void _controlSelectExit()
{
	if( _charaWnd.isClosed() != false )
	{
		_endSelectExit();
	}
}

/// <summary>
/// Button 0 means yes and starts the formation send through _menuExit. Anything else restores exec.
/// The result is returned so overrides can branch on it.
/// </summary>
protected virtual bool _endSelectExit()
{
	bool isSelectedYes = (_charaWnd.selectedBtnId == 0);
	if (isSelectedYes)
	{
		_menuExit();
	}
	else
	{
		_stepRestart();
	}
	return isSelectedYes;
}

/// <summary>
/// Each placed monster starts a single attack motion and switches its shadow to the dish shadow
/// layer. _setParam then writes the party flags and positions back to the profiles before the
/// _sendExist hook runs.
/// </summary>
protected virtual void _stepFormationEnd()
{
	foreach( MonsterFormation monsterFormation in _formationDrag.m_aArrangement)
	{
		monsterFormation.setMotion( "attack", false, false );
		monsterFormation.m_shadowLayer	= _mcDishShadow ;
	}

	_setParam();
	_sendExist();
}

protected virtual void _controlFormationEnd()
{
}

protected virtual void _sendExist()
{
	// 探検の場合は必要いらないので、この処理は何もしない
}

protected virtual void _stepDecideAnime()
{
	_countFrame	= 0 ;
}

/// <summary>
/// Living monsters whose motion has ended are set back to stay, and dead ones are ignored.
/// _countFrame only grows while every living monster is in stay, and the phase exits once it
/// strictly exceeds DECIDE_ANIME_FRAME.
/// </summary>
protected virtual void _controlDecideAnime()
{
	// 全員の体勢がもどっているかチェック
	bool isEndAnim = true;
	foreach( MonsterFormation monsterFormation in _formationDrag.m_aArrangement)
	{
		if (!monsterFormation.m_profMons.m_bDead)
		{
			if (monsterFormation.m_bEndMotion)
			{
				monsterFormation.setMotion("stay", false, false);
			}

			if (monsterFormation.m_motionLabel != "stay")
			{
				isEndAnim = false;
			}
		}
	}
	if (isEndAnim)
	{
		// 強めのアニメ待ちを抜けたら
		_countFrame += ASutil.GetProgressFrame() ;
		if( _countFrame > DECIDE_ANIME_FRAME )
		{
			_exitDecideAnime() ;
		}
	}
}

protected virtual void _exitDecideAnime()
{
	// モンスターのremoveが重複するとエラー
	_step( PHASE_STAGE_OUT );
}
//
protected virtual void _stepStageOut()
{
	// The wipe centres on _wipePos, which the exit button sets to a fixed point and the back
	// button sets to its own centre.
	ProcessMain.getInstance().wipeOut( Config.DEFAULT_WIPE_FRAME, _wipePos ) ;
	AsSoundManager.getInstance().fadeOutBgm((int)AsSoundManager.BgmInfo.BGM_OUT_FORMATION, false);
	
}

/// <summary>
/// After the wipe covers the screen, every monster's m_bNew flag is cleared and the process steps
/// to exit. The placed icons are still ticked each frame, including that last one.
/// </summary>
protected virtual void _controlStageOut()
{
	if( ProcessMain.getInstance().isWipeShow() != false )
	{
		System.Collections.ArrayList	aMonsterList	= ProfileSystem.m_profileUser.m_aMonsterList ;
		foreach( ProfileMonster profile in aMonsterList )
		{
			profile.m_bNew	= false ;
		}
		_step( PHASE_EXIT ) ;
	}

	foreach( MonsterFormation monsterFormation in _formationDrag.m_aArrangement)
	{
		monsterFormation.control();
	}

	return ;
}

//

protected virtual void _stepLanding()
{

}

protected virtual void _controlLanding()
{

}

/// <summary>
/// The over state counts cost over the limit or more placed monsters than the profile's
/// m_monsterMax. When the state is the same before and after the parade power update, the balance
/// plays upShake if under or downShake if over. A state change is left to _checkCostBalance, which
/// moves the balance frames.
/// </summary>
protected virtual void _cbLanding(MonsterIconProf monsIconProf)
{
	MonsterFormation monster = monsIconProf as MonsterFormation;
	bool bCostMaxBeforeLading = ( _bCostMax || _formationDrag.m_numArrengement > ProfileSystem.m_profileUser.m_monsterMax ) ;
	_calcParadePawer();
	_formationStatus.enable( true ) ;
	bool bCostMaxAfterLading = ( _bCostMax || _formationDrag.m_numArrengement > ProfileSystem.m_profileUser.m_monsterMax ) ;

	// コスト状態が変わらなければ揺れアニメーション
	if( bCostMaxBeforeLading == bCostMaxAfterLading )
	{
		if( bCostMaxBeforeLading == false )
		{
			ZnUtils.playLabel( ( _formationMc as MovieClip ).getChildByName("balanceTop"),"upShake");
		}
		else
		{
			ZnUtils.playLabel( ( _formationMc as MovieClip ).getChildByName("balanceTop"),"downShake");
		}
	}

	monster.setMotion("stay", false, false);

	// 着地フレームを待つ
	_step( PHASE_LANDING_WAIT );
}

protected virtual void _stepLandingWait()
{
	// The wait length comes from ASutil.Calc15FrameRateTo(4). It covers the landing animation
	// before input returns.
	_landingWait = ASutil.Calc15FrameRateTo(4);
}

/// <summary>
/// Counts down by the frames that have passed. At zero or below, buttons and dragging come back,
/// FormationDrag.landing runs, and the phase returns to exec directly.
/// </summary>
protected virtual void _controlLandingWait()
{
	// アニメーション進行

	_landingWait -= ASutil.GetProgressFrame();
	if(_landingWait <= 0)
	{
		_pauseButton(false);
		_formationDrag.enable(true);
		_formationDrag.landing();
		_phase = PHASE_EXEC;
	}
}

//
protected virtual void _stepExtra()
{

}

protected virtual void _controlExtra()
{

}


/// <summary>
/// Reached through canNext. Only if some profile has m_bUpdateStatus is a status update request
/// sent, with input off until _cbStatusUpdate. Otherwise _bEnd is set at once. The scan stops at
/// the first match.
/// </summary>
protected virtual void _stepConnect()
{
	// グランドメニューを無効
	ProcessMain.getInstance().m_grandmenu.enable( false ) ;

	// ステータス更新があるか確認
	bool	bUpdateExist	= false ;
	foreach( ProfileMonster profile in ProfileSystem.m_profileUser.m_aMonsterList )
	{
		if( profile.m_bUpdateStatus )
		{
			bUpdateExist	= true ;
			break ;
		}
	}
	
	if( bUpdateExist != false )
	{
		// 通信
		InputManager.getInstance().inputEnable(false,0);
		NetMediator.getInstance().request( new NetTaskStatusUpdate(_cbStatusUpdate) ) ;
	}
	else
	{
		_bEnd			= true ;
	}
}

protected virtual void _controlConnect() { }

protected virtual void _cbStatusUpdate( NetResult res )
{
	InputManager.getInstance().inputEnable(true,0);
	_bEnd			= true ;
}


/// <summary>
/// Setting _bClose here makes any later canNext return true at once.
/// </summary>
protected virtual void _stepExit()
{
	_bClose			= true ;
}

protected virtual bool _getPartyFlag( ProfileMonster profile )
{
	// オーバーライドで使う
	return	false ;
}

protected virtual void _setPartyFlag( ProfileMonster profile, bool bArrangement )
{
	// オーバーライドで使う
}

protected virtual bool _isUseFormation( ProfileMonster profile )
{
	return true ;
}

/// <summary>
/// Any open character window is released first, so only one exists at a time. When the window
/// reports its choice it is closed, and cbClosed, if given, runs after the close. The _control
/// handlers poll isClosed instead.
/// </summary>
protected virtual void _openCharaWnd( string msg, int windowType, ZnCallback.CharWndCallback cbClosed = null )
{
	_releaseCharaWnd() ;
	int	btnSize	= _makeCharWnd( windowType ) ;
	System.Collections.ArrayList	aMessages=new System.Collections.ArrayList(new string[] { msg });
	_charaWnd.setMessage( aMessages, btnSize, (CharaWnd wnd)=>{_charaWnd.close((CharaWnd cwnd)=>{if (cbClosed != null) { cbClosed(cwnd); }});}, false ) ;
}

/// <summary>
/// Returns the button count for the window type. MINI gives 2 buttons in a window at (512, 350),
/// LARGE gives 2 at (912, 538), and every other type, including SELECT_EXIT, gives 1 button at
/// (912, 538).
/// </summary>
protected virtual int _makeCharWnd( int windowType )
{
	int btnNum;
	switch( windowType )
	{
	case _CHARWND_WARNING_MINI:
		btnNum	= 2;
		_charaWnd = new CharaWnd( (int)CharaWnd.MAIN_WND_TYPE.WND_TYPE_1, (int)CharaWnd.SUB_WND_TYPE.WND_TYPE_745);
		_charaWnd.setParentAndPos( this, new AsPoint( 512, 350 ) ) ;
		break;
	case _CHARWND_WARNING_LARGE:
		btnNum	= 2;
		_charaWnd = new CharaWnd( (int)CharaWnd.MAIN_WND_TYPE.WND_TYPE_0, (int)CharaWnd.SUB_WND_TYPE.WND_TYPE_49);
		_charaWnd.setParentAndPos( this, new AsPoint( 912, 538 )) ;
		break;
	default:
		btnNum	= 1;
		_charaWnd = new CharaWnd( (int)CharaWnd.MAIN_WND_TYPE.WND_TYPE_0, (int)CharaWnd.SUB_WND_TYPE.WND_TYPE_49);
		_charaWnd.setParentAndPos(this, new AsPoint( 912, 538 ));
		break;
	}
	return	btnNum ;
}

protected virtual void _releaseCharaWnd()
{
	if( _charaWnd != null )
	{
		_charaWnd.release() ;
		_charaWnd = null ;
	}
}

protected virtual void _stepRestart()
{
	_phase	= PHASE_EXEC ;
	_enableDrag( true ) ;
	_enableButton( true ) ;
	ProcessMain.getInstance().m_grandmenu.enable( true ) ;
	_bOnButton = false;
	ButtonManager.getInstance().reset();
}

protected virtual void _createUserInterface()
{
	_userInterface = new FormationUserInterface(_formationMc, _costMax);
}

/// <summary>
/// Sums the cost of every placed monster. Costs of 3, 5 and 4 give 12, which _dispCost then shows.
/// </summary>
protected virtual void _calcCost( bool bAnime = true )
{
	_numCost	= 0 ;
	System.Collections.ArrayList		aArrangement	= _formationDrag.m_aArrangement ;
	foreach( MonsterFormation monsters in aArrangement)
	{
		_numCost	+= monsters.m_profMons.m_cost ;
	}

	_dispCost() ;
}

protected virtual void _setCost( int cost )
{
	_numCost	= cost ;
	_dispCost() ;
}

/// <summary>
/// Does nothing until _initialize creates _paradePower, and nothing after release clears it.
/// </summary>
protected void _calcParadePawer()
{
	if( _paradePower != null )
	{
		_paradePower.updateFormation( _formationDrag.m_aArrangement ) ;
	}
}

protected virtual void _dispCost()
{
	bool bMonsterSelect = false;
	bool bCostUp = false; // コストオーバーならば確定できない
	bool bMonsterUp = false; // 人数オーバーならば確定できない

	// Placing more monsters than _entryMax sets bMonsterUp, for example 6 placed with _entryMax at
	// 5.
	if( _formationDrag.m_numArrengement > _entryMax && !bMonsterSelect )
	{
		bMonsterUp		= true ;
	}

	_userInterface.setCostNum(_numCost);

	// モンスターを１体も配置していなかったら確定できない
	bool bArrangementZero = false;
	if( _formationDrag.m_numArrengement == 0)
	{
		bArrangementZero = true;
	}

	if (bMonsterSelect == false && bCostUp == false && bMonsterUp == false && bArrangementZero == false)
	{
		if (_exitButton != null)
		{
			_exitButton.enable(false);
		}
	}
}

protected virtual void _dragControl()
{
}

//
protected virtual void _cbExitPush( ButtonBase button, AsPoint pt )
{

	// ここで全ドラッグとボタン（ウインドウ）を押せなく
	_enableDrag( false ) ;
	_enableButton( false ) ;

	// ステータスを一時見せないように設定
	_formationStatus.enable( false ) ;

	// グランドメニューを非表示
	ProcessMain.getInstance().m_grandmenu.enable( false ) ;
	_bExit = false;

	// The exit path always wipes from a fixed centre point, whereas the back button wipes from its
	// own centre.
	_wipePos = new AsPoint(512, 288);

	// Script command 318 turns this warning on. It appears when the list displays more monsters
	// than are placed (8 shown and 5 placed leaves 3), and PHASE_WARNING returns to exec when the
	// window closes.
	if (_bEndExist &&
		_formationList.m_aDispMons.Count - _formationDrag.m_aArrangement.Count > 0)
	{
		_openCharaWnd(_endExistMessage, _CHARWND_WARNING_LARGE);

		// 残っているモンスターが存在する場合を警告メッセージを表示
		_step(PHASE_WARNING);
		return;
	}

	// Without the warning, the next process is recorded and a confirmation window opens before
	// anything is sent.
	_nextProcess = _checkNextProcess(true);

	_step(PHASE_SELECT_EXIT);
}

/// <summary>
/// Locks input like the exit button but skips confirmation and _setParam, going straight to
/// stage-out, so the profiles' party flags and positions are not rewritten.
/// </summary>
protected virtual void _cbBackBtn(ButtonBase button, AsPoint pt)
{
	_enableDrag(false);
	_enableButton(false);

	// ステータスを一時見せないように設定
	_formationStatus.enable(false);

	// グランドメニューを非表示
	ProcessMain.getInstance().m_grandmenu.enable(false);
	_bExit = false;

	// The wipe centre is the back button's stage origin plus half its width and height.
	_wipePos = new AsPoint(_backBtn.getMc().localToGlobal(new UnityEngine.Vector2()));
	_wipePos.x += _backBtn.getMc().width / 2;
	_wipePos.y += _backBtn.getMc().height / 2;

	_nextProcess = _checkNextProcess(false);

	_step(PHASE_STAGE_OUT);
}

/// <summary>
/// Takes the return process id from ProcessMain, stores it in _nextProcess and returns it.
/// m_nextProcessId reports it unless EXPLORE_ONLY is set.
/// </summary>
protected virtual int _checkNextProcess( bool bDecide )
{
	_nextProcess = ProcessMain.getInstance().getReturnProecessId() ;

	int	ret	= _nextProcess ;
	return	ret ;
}

/// <summary>
/// The dish sprites are hidden while the list is open, and _controlSelect shows them again once the
/// list reports m_bClose.
/// </summary>
protected virtual void _cbSelectBtn( ButtonBase button, AsPoint pt )
{

	_enableButton( false ) ;

	// ドラッグを無効に
	_enableDrag( false ) ;

	_formationList.open() ;
	_mcDishMonster.visible = false;
	_mcDishShadow.visible = false;

	_step( PHASE_SELECT ) ;
}

// ドラッグを無効にする
protected virtual void _enableDrag( bool bEnable )
{
	// The status view is switched together with the drag handler, so both accept input or neither
	// does.
	_formationDrag.enable( bEnable ) ;
	_formationStatus.enable(bEnable);
	_bDragEnable = bEnable;
}

// ボタンの受付を止める
protected virtual void _enableButton( bool bEnable )
{
	// 指定のボタンをOnEnableにする
	_bEnable = bEnable ;
	_exitButton.enable( bEnable ) ;
	_backBtn.enable(bEnable && !ProfileSystem.getInstance().isSystemSwitch(ProfileSystem.SYSTEM_SWITCH.EXPLORE_ONLY));
	_selectButton.enable( _bEnable ) ;

	if (bEnable == true)
	{
		// ボタンマネージャのチェックを有効
		ButtonManager.getInstance().addButton(_exitButton, 0, true);
		ButtonManager.getInstance().addButton(_backBtn, 0, true);
		ButtonManager.getInstance().addButton(_selectButton, 0, true);
	}
	else
	{
		ButtonManager.getInstance().delButton(_exitButton, true);
		ButtonManager.getInstance().delButton(_backBtn, true);
		ButtonManager.getInstance().delButton(_selectButton, true);
	}
}

/// <summary>
/// True pauses the buttons and false resumes them; it is the inverse of _enableButton.
/// </summary>
protected virtual void _pauseButton( bool bPause )
{
	_enableButton( !bPause ) ;
}

protected virtual void _controlMonster()
{
}

/// <summary>
/// Runs every frame, so the balance clip moves one frame per control call toward its target label.
/// </summary>
protected virtual void _controlCost()
{
	// モンスターのコストがオーバーしていたらモンスターを離したときにアニメーションする
	_checkCostBalance( ProfileSystem.m_profileUser.m_monsterMax ) ;	// コストオーバーした時にモンスターを降ろしたらアニメさせる
}

/// <summary>
/// When over, the balance steps one frame forward until its label contains "down". When not over,
/// it steps one frame back until the label contains "up". The switch sound plays only when the move
/// starts from a frame labelled exactly "up" or "down". The dish rectangle is recomputed each frame
/// because the table moves with the balance.
/// </summary>
protected virtual void _checkCostBalance(int monsterMax)
{
	MovieClip balance = ((_formationMc as MovieClip).getChildByName("balanceTop") as MovieClip);
	int currentFrame = balance.currentFrame;
	int switchFrame = 0;
	bool bDown = (_bCostMax || _formationDrag.m_numArrengement > monsterMax);

	// コスト状態から
	_bDown = bDown;
	if (bDown == true && AScomp.indexOf(balance.currentLabel, "down", 0) == -1)	// 非オーバーから
	{
		if (AScomp.currentFrameLabel(balance) == "up")
		{
			AsSoundManager.getInstance().playSe((int)AsSoundManager.SeInfo.SE_SWITCH_ON, 1f, 2, 0);
		}
		switchFrame = 1;
	}
	else if(bDown == false && AScomp.indexOf(balance.currentLabel, "up", 0) == -1)				// オーバーから
	{		
		if (AScomp.currentFrameLabel(balance) == "down")
		{
			AsSoundManager.getInstance().playSe((int)AsSoundManager.SeInfo.SE_SWITCH_ON, 1f, 2, 0);
		}
		switchFrame = -1;
	}

	if( switchFrame != 0)
	{
		currentFrame += switchFrame;
		ZnUtils.StopLabel( balance, currentFrame );
	}

	Rectangle dish = AScomp.getRect((_formationMc as MovieClip).getChildByTree( "balanceTop.tableMc" ), this );
	_formationDrag.calcMonsterDishRect(dish);
}

//
protected virtual MonsterFormation _addMonster( ProfileMonster profile )
{
	// The new icon draws through the shared DepthField and uses _useIconBaseSpr for the passive
	// glow. It starts at its reset position with stay motion, and the caller must still register
	// it with _formationDrag.
	MonsterFormation	monster	= new MonsterFormation( profile, _depthField, _useIconBaseSpr ) ;
	monster.resetPosition();
	monster.setSlotMarkParent( _mcDishShadow ) ;
	monster.setMotion( "stay", false, false );

	return	monster ;
}

protected virtual void _offMonster( MonsterFormation monster )
{
	// A null monster is ignored. Otherwise its outline is removed from the status view.
	if( monster != null )
	{
		_formationStatus.delOutLine( monster, true ) ;
	}
}

public MonsterFormation getPickupMonster()
{
	return	_formationDrag.getMouseOnMonster() ;
}

/// <summary>
/// Opens the status window on the tapped icon's profile, with the list window's displayed monsters
/// as the browsable set.
/// </summary>
protected virtual void _cbStatus( MonsterIconProf monsIconProf )
{
	MonsterFormation monster =  monsIconProf as MonsterFormation;
	_openStatusWnd( monster, _formationList.m_aDispMons ) ;
}

/// <summary>
/// Picking up a monster clears its outline and hides its status. Parade power is recomputed without
/// it, and buttons and status are paused until _cbDropMonster or the landing wait releases them.
/// </summary>
protected virtual void _cbDragMonster( MonsterIconProf monsIconProf )
{
	MonsterFormation monster =  monsIconProf as MonsterFormation;
	_offMonster( monster ) ;
	_formationStatus.setArrangeMonsterStatusVisible( monster, false, true ) ;
	_calcParadePawer() ;
	// ドラッグさせている間はボタンを押せない状態へする
	_pauseButton( true ) ;
	_formationStatus.pause( true ) ;
	_bDrag = true;
}

/// <summary>
/// Returns false on every path. While the status window is open nothing happens. Otherwise the star
/// number resets to "icon"; when no monster is held and buttons are enabled, it switches to "info"
/// while the pointer is over hitMc.
/// </summary>
protected virtual bool _cbMouseDown( MouseEvent cevent )
{
	if( _bStatusWindow == true )
	{
		// リストがあるとつかめ処理を行わせない
		return	false ;
	}

	ZnUtils.StopLabel( ((_formationMc as MovieClip).getChildByTree( "totalForceMc.starMc.numMc" ) as MovieClip), "icon" ) ;

	if( _formationDrag.m_bDragMonster )
	{
		// クリックしてモンスターをつかんでいるときの処理
		_dragControl() ;
	}
	else if(_bEnable)
	{
		string	label	= AScomp.hitTestPoint( (_formationMc as MovieClip).getChildByTree( "totalForceMc.starMc.hitMc" ), cevent.stageX, cevent.stageY ) ? "info" : "icon" ;
		ZnUtils.StopLabel( ( (_formationMc as MovieClip).getChildByTree( "totalForceMc.starMc.numMc" ) as MovieClip ), label) ;
	}

	return	false ;
}

/// <summary>
/// The passive effect and sound play only when m_bTutorialResourceLoad is false, the condition
/// under which _stepLoading loaded them, and only for living monsters with a passive skill. The
/// phase is set to PHASE_LANDING before m_cbLanding is assigned and monster.control() runs, so a
/// landing reported during that call moves the process on to PHASE_LANDING_WAIT.
/// </summary>
protected virtual void _cbDropMonster( MonsterIconProf monsIconProf )
{
	MonsterFormation monster =  monsIconProf as MonsterFormation;
	// パッシブスキル持ちを置いたときのエフェクト
	if( !ResourceManager.getInstance().m_bTutorialResourceLoad && monster.m_profMons.hasPassiveSkill() && !monster.m_bDead )
	{
		AsSoundManager.getInstance().playSe((int)AsSoundManager.SeInfo.SE_GET_EGGSTONE, 1f, 2, 0);
		string	effectPath	= getRegistTutorialFileNameArray()[0] as string ;
		monster.startEffect( effectPath, "effect" ) ;
	}
	_step(PHASE_LANDING);
	monster.m_cbLanding = _cbLanding;
	monster.control();

	// デフォルトで戻す
	_formationStatus.setArrangeMonsterStatusVisible( monster, true, false ) ;
	_formationStatus.pause( false ) ;
}

//
protected virtual void _menuExit()
{
	// Buttons and the grand menu are locked before the send phase and stay locked through the
	// decide animation and stage-out.
	_pauseButton(true);

	// グランドメニューを非表示
	ProcessMain.getInstance().m_grandmenu.enable( false ) ;

	_step(PHASE_FORMATION_SEND);
}


/// <summary>
/// Every profile's party flag is cleared first, so a monster taken off the dish ends up unflagged.
/// Each placed monster's profile, found by m_uniqId, is then flagged and given the formation
/// position that FormationDrag computes from its dish point.
/// </summary>
protected virtual void _setParam()
{
	System.Collections.ArrayList		aMonsterList	= ProfileSystem.m_profileUser.m_aMonsterList ;
	foreach( ProfileMonster profile in aMonsterList )
	{
		_setPartyFlag( profile, false ) ;
	}
	System.Collections.ArrayList		aArrangement	= _formationDrag.m_aArrangement ;
	foreach( MonsterFormation monsterFormation in aArrangement)
	{
		ProfileMonster profile			= ProfileSystem.m_profileUser.getMonsterProfile( monsterFormation.m_profMons.m_uniqId ) ;
		_setPartyFlag( profile, true ) ;
		profile.m_formationPos			= _formationDrag.calcFormationPos( monsterFormation.m_pos ) ;			// ドロップしたモンスターの位置が返る
	}
}

/// <summary>
/// selectMons is the displayed profile whose m_uniqId matches the tapped icon, and it stays null
/// when none matches. The window and its close listener are created once and reused on later opens.
/// _bStatusWindow blocks grabbing in _cbMouseDown until _cbStatusExit clears it.
/// </summary>
protected virtual void _openStatusWnd( MonsterFormation monster, System.Collections.ArrayList aDispMons )
{
	ProfileMonster selectMons = null;

	System.Collections.Generic.List<ProfileMonster> aMons = new System.Collections.Generic.List<ProfileMonster>();
	foreach (ProfileMonster profMons in aDispMons)
	{
		aMons.Add(profMons);
		if (profMons.m_uniqId == monster.m_profMons.m_uniqId)
		{
			selectMons = profMons;
		}
	}

	if (_statusWindow == null)
	{
		_statusWindow = new MonsterStatusWindow(this);
		_statusWindow.addEventListener( "APPEVENT_WND_END_CLOSE", _cbStatusExit);
	}
	_statusWindow.open( selectMons, true, true, true, true, aMons, true, true, true);
	_enableDrag( false ) ;
	_pauseButton(true);
	_bStatusWindow = true;
}

/// <summary>
/// Runs when the status window reports it has closed. Stats may have changed there, so icon labels,
/// HP/MP, the status view and parade power are refreshed before drag and buttons come back.
/// </summary>
protected virtual void _cbStatusExit(CEvent cevent)
{
	// このタイミングでステータス更新
	System.Collections.ArrayList		aArrangement	= _formationDrag.m_aArrangement ;
	foreach( MonsterFormation monsIcon in aArrangement )
	{
		monsIcon.updateNameLvRank() ;
		monsIcon.updateHpMp() ;
	}
	_formationStatus.update() ;
	_calcParadePawer();
	_bStatusWindow = false;
	_enableDrag( true ) ;
	_pauseButton(false);
}

public override int m_nextProcessId
{
	get {
		// Under EXPLORE_ONLY a fixed id of 6 is returned. Otherwise it is _nextProcess, which
		// stays 0 until the exit or back button records one.
		if( ProfileSystem.getInstance().isSystemSwitch( ProfileSystem.SYSTEM_SWITCH.EXPLORE_ONLY ) )
		{
			return	6 ;
		}

		return	_nextProcess ;
	}
}

/// <summary>
/// The first call, while neither closed nor ended, sets _bClose, starts PHASE_RESULT_CONNECT and
/// returns false. Later calls return true, and the caller then waits on canNextContinue until _bEnd
/// is set.
/// </summary>
public bool canNext()
{
	if( !_bClose && !_bEnd )
	{
		_bClose	= true ;
		_step(PHASE_RESULT_CONNECT);
		return	false ;
	}
	return	true ;
}

public bool canNextContinue()
{
	return	_bEnd ;
}

/// <summary>
/// The end warning starts off until script command 318 turns it on. Commands 318, 319 and 320 are
/// bound to the handlers below and must be unregistered in _releaseEvent.
/// </summary>
protected override void _initEvent()
{
	base._initEvent() ;
	
	_bEndExist   = false;
	// 警告を表示するかどうかを設定する
	EventScriptManager.getInstance().registerExternalCommandCallBack(318, _cbWarningEndExist);
	// 出撃ボタンを光らせる/隠す
	EventScriptManager.getInstance().registerExternalCommandCallBack(319, _cbExitButtonLight);
	// キャンセルボタンの点滅で選択させる
	EventScriptManager.getInstance().registerExternalCommandCallBack(320, _cbDisableCancel);
}

protected override void _releaseEvent()
{
	EventScriptManager.getInstance().unregisterExternalCommandCallBack(318);
	EventScriptManager.getInstance().unregisterExternalCommandCallBack(319);
	EventScriptManager.getInstance().unregisterExternalCommandCallBack(320);
	base._releaseEvent() ;
}

// 警告を表示するかどうかを設定する
protected EventScriptReturnObject _cbWarningEndExist(System.Collections.ArrayList aParam)
{
	// aParam[0] set to any non-zero value enables the warning, and aParam[1] is the message shown
	// by _cbExitPush.
	_bEndExist = (AScomp.toInt(aParam[0]) != 0);
	_endExistMessage = aParam[1] as string;
	return null;
}

// 出撃ボタンを光らせる/隠す
protected EventScriptReturnObject _cbExitButtonLight(System.Collections.ArrayList aParam)
{
	// A value of 1 shows the exit button at its offMouse frame, and any other value stops it at
	// the disable frame.
	if (AScomp.toInt(aParam[0]) == 1)
	{
		ZnUtils.StopLabel( ((_formationMc as MovieClip).getChildByName("fix_btn") as MovieClip), "offMouse"  ) ;
	}
	else
	{
		ZnUtils.StopLabel( ((_formationMc as MovieClip).getChildByName("fix_btn") as MovieClip), "disable" ) ;
	}
	return null;
}

// キャンセルボタンの点滅で選択させる
protected EventScriptReturnObject _cbDisableCancel(System.Collections.ArrayList aParam)
{
	// 何もしない
	return null;
}

///////////////////////////////////////////////////////////////////////////////
/// プリロード
///////////////////////////////////////////////////////////////////////////////
public static string[] m_aPreloadFileName
{
	// Returns the fixed shared asset list plus the swf paths that MonsterCommon gives for the
	// profile's party monsters. A new array is built on each read.
	get
	{
		string[] ret = new string[] {
		  "Event/howToWindow.swf"
		, "UserInterface/UI_GrandMenu.swf"
		, "main/Formation.swf"
		, "Event/Chr/Hand.swf"
		, "main/UI_monster_gauge.swf"
		, "UserInterface/UI_SystemMenu.swf"
		, "UserInterface/UI_MonsIconProf.swf"
		, "UserInterface/UI_ParadeMenu.swf"
		, "Monster/MonsterShadow.png"
		, "UserInterface/UI_CommonMonsList.swf"
		, "Effect/passiveEffect.swf"
		, "bgm/BGM_PARTY.akb"
		, "se/SE_SWITCH_ON.akb"
		, "se/SE_GRAB_START.akb"
		, "se/SE_GRAB_END.akb"
		, "se/SE_RESULT_COUNTUP.akb"
		, "se/SE_TENSION.akb"
		, "Effect/mystifyEffect.swf"
		, "Monster/kanoke.swf"
		, "UserInterface/longtapMeter.swf"
		};
		System.Collections.Generic.List<string> pathList = new System.Collections.Generic.List<string>(ret);
		// プロファイルに登録されているモンスターのパスも追加
		foreach (string name in MonsterCommon.getMonsterSwfPathAry(ProfileSystem.m_profileUser.m_aPartyMonster, true))
		{
			pathList.Add(name);
		}
		return pathList.ToArray();
	}
}
}
