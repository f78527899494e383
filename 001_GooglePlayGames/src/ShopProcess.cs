/// <summary>
/// Runs the shop screen as a phase machine: _setPhase runs a phase's _changeX handler once on
/// entry, and control(), called each frame, runs that phase's _controlX handler and then ticks the
/// counters, gem list, character window, age window, festival button and error window. A session
/// goes from fetching item prices, to loading resources and building the UI in _setup, to readying
/// in-app payment, the entry animation and an optional first-visit script, and then to the category
/// menu. A choice opens either the gem list, with an age check first when needed, or a gem request
/// object for another item, and both paths come back to the menu through a message phase. The back
/// button on the menu leads to the farewell message and exit animation, after which control()
/// returns false and release() tears everything down.
/// </summary>
public class ShopProcess : ProcessBase
{
	// ------------------------------------------------------------
	// 定数.

	public const string UI_PATH = "main/Shop.swf";				//!< UIファイル.

	/// <summary>
	/// The phase starts at _PHASE_NONE, which has no handlers. _PHASE_EXIT has no entry handler;
	/// control() returns false while in it.
	/// </summary>
	protected const int _PHASE_NONE					=   0;	//!< フェーズ：なにもしない.
	protected const int _PHASE_RECEIVE				=   1;	//!< フェーズ：通信待ち.
	protected const int _PHASE_LOADING				=   2;	//!< フェーズ：ロード.
	protected const int _PHASE_INIT_PURCHASE		=   3;	//!< フェーズ：課金処理の初期化.
	protected const int _PHASE_IN					=   4;	//!< フェーズ：入場演出.
	protected const int _PHASE_SCRIPT				=   5;	//!< フェーズ：スクリプト.
	protected const int _PHASE_SELECT_CATEGORY		=  10;	//!< フェーズ：カテゴリ選択.
	protected const int _PHASE_GEM_REQUEST			=  11;	//!< フェーズ：ジェム要求.
	protected const int _PHASE_CHECK_AGE_RECEIVE	=  20;	//!< フェーズ：年齢確認サーバ通信.
	protected const int _PHASE_CHECK_AGE_INPUT		=  21;	//!< フェーズ：年齢入力ウィンドウ.
	protected const int _PHASE_SELECT_GEM_IN		=  30;	//!< フェーズ：ジェム一覧表示演出.
	protected const int _PHASE_SELECT_GEM			=  31;	//!< フェーズ：ジェム一覧.
	protected const int _PHASE_SELECT_GEM_OUT		=  32;	//!< フェーズ：ジェム一覧非表示演出.
	protected const int _PHASE_MES_WELCOME			=  40;	//!< フェーズ：ようこそいらっしゃいました、メッセージ表示.
	protected const int _PHASE_MES_OTHER			=  41;	//!< フェーズ：別のご要望、メッセージ表示.
	protected const int _PHASE_MES_BYE				=  42;	//!< フェーズ：ありがとうございました、メッセージ表示.
	protected const int _PHASE_MES_ERROR			=  50;	//!< フェーズ：エラー、メッセージ表示.
	protected const int _PHASE_OUT					=  99;	//!< フェーズ：退場演出.
	protected const int _PHASE_EXIT					= 100;	//!< フェーズ：終了.

	/// <summary>
	/// These values are compared against btn.m_id in _cbSelectCategory, and they line up with the
	/// second argument each category button gets in _endScript.
	/// </summary>
	private const int SHOP_CATEGORY_GEM						= 0;	//!< ショップカテゴリ：ジェム.
	private const int SHOP_CATEGORY_MONSTER_BOX				= 1;	//!< ショップカテゴリ：モンスターの保管場所.
	private const int SHOP_CATEGORY_MONSTER_EQUIP			= 2;	//!< ショップカテゴリ：モンスターの装備枠.
	private const int SHOP_CATEGORY_STAMINA_RECOVER			= 3;	//!< ショップカテゴリ：スタミナ回復.
	private const int SHOP_CATEGORY_EXPEDITION_COUPON		= 4;	//!< ショップカテゴリ：遠征クーポン.

	protected const int _DISPLAY_CHARA_ID		= 331;	//!< 通常のSWFキャラID.
	protected const int _DISPLAY_CHARA_BYE_ID	= 338;	//!< 退散のSWFキャラID.

	// ------------------------------------------------------------
	// メンバ変数.

	private  AndroidBackKey			_backkey;				//!< バックキー制御.

	protected	int					_phase					= _PHASE_NONE;						//!< フェーズ.
	/// <summary>
	/// Phase to enter once an overlay finishes. _showError and _closeGemList both write it, so only
	/// one of those overlays can be pending at a time.
	/// </summary>
	protected	int					_nextPhase;															//!< 戻り先フェーズ.

	protected	ButtonManager		_buttonManager;														//!< ボタンの管理.
	/// <summary>
	/// Zero means the shared ButtonManager singleton is used. Any other value gives this screen its
	/// own manager and is passed on as the input level for child windows.
	/// </summary>
	protected	int					_cbtType;															//!< CBTのタイプ.

	/// <summary>
	/// Event name to dispatch when a gem request finishes. It is reset to empty on every category
	/// pick, and the gem category never sets it.
	/// </summary>
	protected	string				_appEventType;														//!< カテゴリごとのAppEventタイプ.

	protected	pumpkin.display.MovieClip		_baseMc;							//!< 表示に使うベース.
	protected	pumpkin.display.Sprite			_charaParent;						//!< キャラクターの親.
	
	protected	StatusGemCounter				_gemCounter;						//!< ジェムカウンター.
	protected	StatusGoldCounter				_goldCounter;						//!< ゴールドカウンター.
	protected	ButtonBase						_gemBtn;							//!< ジェムショップボタン.
	protected	ButtonBase						_monsterBoxBtn;						//!< モンスターの保管場所ショップボタン.
	protected	ButtonBase						_equipBoxBtn;						//!< モンスターの装備枠ショップボタン.
	protected	ButtonBase						_staminaRecoverBtn;					//!< スタミナ回復ショップボタン.
	protected	ButtonBase						_expeditionCouponBtn;				//!< 遠征クーポンショップボタン.
	/// <summary>
	/// The four costs come from the price response in _cbReceive and are only read in _setup to
	/// label the buttons, so they must arrive before loading ends.
	/// </summary>
	protected	int								_monsterBoxCost;					//!< モンスターの保管場所購入コスト.
	protected	int								_equiupBoxCost;						//!< モンスターの装備枠購入コスト.
	protected	int								_staminaRecoverCost;				//!< スタミナ回復購入コスト.
	protected	int								_expeditionCouponCost;				//!< 遠征クーポン購入コスト.

	protected	ShopGemList				_gemList;									//!< ジェム一覧.

	protected	ButtonBase				_backBtn;									//!< 戻るボタン.

	private		CharaWnd				_charWnd;									//!< キャラウィンドウ.

	protected	ShopAgeInputWindow		_ageInputWindow;							//!< 年齢入力ウィンドウ.

	private		FestivalButton			_festivalButton;							//!< フェスティバルボタン.

	protected	GemRequestBase			_gemRequest;								//!< ジェム要求.

	protected	WindowYesNoWindow	_errorWnd;									//!< エラーウィンドウ.

	protected NewsEnableController _newsEnableController;

	// ------------------------------------------------------------
	// コンストラクタ.

	public ShopProcess( int cbtType = 0 )
	{
		// Only a self-made manager is finalized in release(); the singleton is left alive.
		_cbtType = cbtType;
		if( _cbtType == 0 )
		{
			// ノーマル.
			
			// ボタン管理クラスを取得.
			_buttonManager = ButtonManager.getInstance();
		}
		else
		{
			// CBT.
			
			// ボタン管理クラスを自作.
			_buttonManager = new ButtonManager();
			// A self-made manager needs initialize and enable before any button added in
			// _endScript can take input.
			_buttonManager.initialize( _cbtType );

			// ボタン受付ON.
			_buttonManager.enable( true );
		}

		// モンスター表示を消すために、AppEvent.
		ProcessMain.getInstance().dispatchEvent(new AppEvent("APPEVENT_SHOP_OPEN", null));	

		//ニュースのポップアップ制御に関する処理
		_newsEnableController = new NewsEnableController();

		// This goes last because _changeReceive runs straight away and uses _newsEnableController,
		// which must already exist.
		_setPhase(_PHASE_RECEIVE);
	}

	// ------------------------------------------------------------
	// ProcessBase実装.

	public override int m_processId		{ get { return 53; } }
	/// <summary>
	/// Zero here means no follow-on process is named.
	/// </summary>
	public override int m_nextProcessId	{ get { return 0; } }

	// ------------------------------------------------------------
	// プロセス制御.

	public override void release()
	{
		if (_backkey != null)
		{
			// Back-key handling is dropped first, so no back press can reach _cbBack while the
			// parts it touches are being released.
			_backkey.release();
		}
		_backkey = null;

		//ニュースのポップアップ制御を解除する
		if (_newsEnableController != null)
		{
			// News popups are turned back on here as well as in _exit, so they come back even when
			// the shop is released before it exits normally.
			_newsEnableController.enableNews(true);
			_newsEnableController = null;
		}

		if ( _baseMc != null )
		{
			if ( _baseMc.parent != null )
			{
				_baseMc.parent.removeChild( _baseMc );
			}
			_baseMc = null;
		}

		if ( _gemBtn != null )
		{
			// Each button is removed from the manager before its own release, so the manager holds
			// no released button. The same order is used for every button below.
			_buttonManager.delButton( _gemBtn, true );
			_gemBtn.release();
			_gemBtn = null;
		}
		if ( _monsterBoxBtn != null )
		{
			_buttonManager.delButton( _monsterBoxBtn, true );
			_monsterBoxBtn.release();
			_monsterBoxBtn = null;
		}
		if ( _equipBoxBtn != null )
		{
			_buttonManager.delButton( _equipBoxBtn, true );
			_equipBoxBtn.release();
			_equipBoxBtn = null;
		}
		if ( _staminaRecoverBtn != null )
		{
			_buttonManager.delButton( _staminaRecoverBtn, true );
			_staminaRecoverBtn.release();
			_staminaRecoverBtn = null;
		}
		if ( _expeditionCouponBtn != null )
		{
			_buttonManager.delButton( _expeditionCouponBtn, true );
			_expeditionCouponBtn.release();
			_expeditionCouponBtn = null;
		}
		if ( _gemList != null )
		{
			_gemList.release();
			_gemList = null;
		}
		if ( _backBtn != null )
		{
			_buttonManager.delButton( _backBtn, true );
			_backBtn.release();
			_backBtn = null;
		}
		if ( _charWnd != null )
		{
			_charWnd.release();
			_charWnd = null;
		}
		if ( _ageInputWindow != null )
		{
			_ageInputWindow.release();
			_ageInputWindow = null;
		}
		if ( _festivalButton != null )
		{
			_festivalButton.release();
			_festivalButton = null;
		}
		if ( _gemRequest != null )
		{
			_gemRequest.release();
			_gemRequest = null;
		}
		if ( _gemCounter != null )
		{
			_gemCounter.release();
			_gemCounter = null;
		}
		if ( _goldCounter != null )
		{
			_goldCounter.release();
			_goldCounter = null;
		}
		if ( _errorWnd != null )
		{
			_errorWnd.release();
			_errorWnd = null;
		}

		if (_cbtType != 0)
		{
			// Only the manager built in the constructor is finalized, because the shared instance
			// is used by other screens.
			_buttonManager.finalize();
			_buttonManager = null;
		}

		_charaParent = null;
		// Payment is torn down even if _changeInitPurchase never reached Init, for example when
		// the shop closes during loading.
		InAppPaymentWrapper.getInstance().Uninit();

		EventScriptManager.getInstance().shutdown();
		_releaseEvent();

		// This call goes to the singleton whatever _cbtType is, even when this screen used its own
		// manager.
		ButtonManager.getInstance().resumeTag();

		TargetCursor.getInstance().clearCursorMode( TargetCursor.CONTROLL_MODE.BUTTON );
	}

	/// <summary>
	/// Setting the same phase again does nothing. That makes repeat requests harmless:
	/// _controlInitPurchase and _cbInitPurchase can both ask for _PHASE_IN, and only the first runs
	/// _changeIn. Entry handlers may call _setPhase again, so one call can pass through several
	/// phases (for example _changeScript → _endScript → _PHASE_MES_WELCOME).
	/// </summary>
	protected void _setPhase( int phase )
	{
		if ( _phase != phase )
		{
			_phase = phase;

			switch ( _phase )
			{
			case _PHASE_RECEIVE:					_changeReceive();				break;
			case _PHASE_LOADING:					_changeLoading();				break;
			case _PHASE_INIT_PURCHASE:				_changeInitPurchase( );			break;
			case _PHASE_IN:							_changeIn();					break;
			case _PHASE_SCRIPT:						_changeScript();				break;
			case _PHASE_SELECT_CATEGORY:			_changeSelectCategory( );		break;
			case _PHASE_GEM_REQUEST:				_changeGemRequest( );			break;
			case _PHASE_CHECK_AGE_RECEIVE:			_changeCheckAgeReceive( );		break;
			case _PHASE_CHECK_AGE_INPUT:			_changeCheckAgeInput( );		break;
			case _PHASE_SELECT_GEM_IN:				_changeSelectGemIn( );			break;
			case _PHASE_SELECT_GEM:					_changeSelectGem( );			break;
			case _PHASE_SELECT_GEM_OUT:				_changeSelectGemOut( );			break;
			case _PHASE_MES_WELCOME:				_changeMesWelcome( );			break;
			case _PHASE_MES_OTHER:					_changeMesOther( );				break;
			case _PHASE_MES_BYE:					_changeMesBye();				break;
			case _PHASE_MES_ERROR:					_changeMesError();				break;
			case _PHASE_OUT:						_changeOut();					break;
			}
		}
	}

	// 制御.
	public override bool control()
	{
		// Phases that wait on a callback (receive, script, gem request, farewell) have empty
		// control handlers, so they stay put until their callback fires.
		switch ( _phase )
		{
		case _PHASE_RECEIVE:					_controlReceive();				break;
		case _PHASE_LOADING:					_controlLoading();				break;
		case _PHASE_INIT_PURCHASE:				_controlInitPurchase( );		break;
		case _PHASE_IN:							_controlIn();					break;
		case _PHASE_SCRIPT:						_controlScript();				break;
		case _PHASE_SELECT_CATEGORY:			_controlSelectCategory( );		break;
		case _PHASE_GEM_REQUEST:				_controlGemRequest( );			break;
		case _PHASE_CHECK_AGE_RECEIVE:			_controlCheckAgeReceive( );		break;
		case _PHASE_CHECK_AGE_INPUT:			_controlCheckAgeInput( );		break;
		case _PHASE_SELECT_GEM_IN:				_controlSelectGemIn( );			break;
		case _PHASE_SELECT_GEM:					_controlSelectGem( );			break;
		case _PHASE_SELECT_GEM_OUT:				_controlSelectGemOut( );		break;
		case _PHASE_MES_WELCOME:				_controlMesWelcome( );			break;
		case _PHASE_MES_OTHER:					_controlMesOther( );			break;
		case _PHASE_MES_BYE:					_controlMesBye( );				break;
		case _PHASE_MES_ERROR:					_controlMesError();				break;
		case _PHASE_OUT:						_controlOut();					break;
		// This is the only place control() returns false. Returning here also skips the child
		// updates below.
		case _PHASE_EXIT:						return ( false );
		}
		
		// Child objects are ticked after the phase logic in every phase, so anything released in a
		// phase handler must be nulled first (see _controlMesError).
		if ( _gemList != null )
		{
			_gemList.control();
		}
		if ( _gemCounter != null )
		{
			_gemCounter.update();
		}
		if ( _goldCounter != null )
		{
			_goldCounter.update();
		}
		if ( _charWnd != null )
		{
			_charWnd.control();
		}
		if ( _ageInputWindow != null )
		{
			_ageInputWindow.control();
		}
		if ( _festivalButton != null )
		{
			_festivalButton.control();
		}
		if( _errorWnd != null )
		{
			_errorWnd.control();
		}

		return ( true );
	}

	// 通信待ち.
	protected void _changeReceive()
	{
		// ニュースが表示されないようにする
		_newsEnableController.enableNews(false);

		// The response comes back in _cbReceive, which starts the loading phase.
		NetMediator.getInstance().request(new NetTaskGemPrice(_cbReceive));
	}

	protected void _controlReceive()
	{

	}

	protected void _cbReceive(NetResult res)
	{
		// Each price is read by key and converted to int with AScomp.toInt.
		_monsterBoxCost = AScomp.toInt( res.data["farmExtendPrice"] );
		_equiupBoxCost = AScomp.toInt( res.data["equipExtendPrice"] );
		_staminaRecoverCost = AScomp.toInt( res.data["staminaRecoverPrice"] );
		_expeditionCouponCost = AScomp.toInt( res.data["expeditionCouponPrice"] );

		_setPhase(_PHASE_LOADING);
	}

	// ロード.
	protected void _changeLoading()
	{
		LoadingDisp.getInstance().show( false, true, 0 );

		// Both character animations, normal and farewell, are loaded now so that
		// CharaWnd.changeCharacter in _changeMesBye needs no extra loading.
		System.Collections.ArrayList	aResource = new System.Collections.ArrayList( new string[]{
			UI_PATH,
			"Event/Chr/" + (CharaWndData.getInstance().A_CHAR_DATA[_DISPLAY_CHARA_ID] as System.Collections.Hashtable)["swf"],
			"Event/Chr/" + (CharaWndData.getInstance().A_CHAR_DATA[_DISPLAY_CHARA_BYE_ID] as System.Collections.Hashtable)["swf"],
			"UserInterface/UI_Function.swf",
		} );
		
		ResourceManager.getInstance().loadArray( aResource );

		AsSoundManager.getInstance().loadBgmResource( AsSoundManager.CATEGORY_BG.SHOP );
	}
	
	protected void _controlLoading()
	{
		// Polls every frame. _setup needs the loaded resources, so it can only run here.
		if ( ResourceManager.getInstance().isLoaded() )
		{
			LoadingDisp.getInstance().hide();

			_setup();

			AsSoundManager.getInstance().playBgm( AsSoundManager.CATEGORY_BG.SHOP, 1000 );
			_setPhase( _PHASE_INIT_PURCHASE );
		}
	}
	
	protected void _changeInitPurchase()
	{
		// If payment is already set up, no Init is made, and _controlInitPurchase moves on during
		// the next frame.
		if(!InAppPaymentWrapper.getInstance().IsInitialized())
		{
			InAppPaymentWrapper.getInstance().Init(this._cbInitPurchase);
		}
	}
	
	protected void _controlInitPurchase()
	{
		// Both this poll and _cbInitPurchase can request _PHASE_IN. Whichever comes first wins,
		// and the second is ignored by _setPhase.
		if(InAppPaymentWrapper.getInstance().IsInitialized())
		{
			_setPhase( _PHASE_IN );
		}
	}
	
	/// <summary>
	/// The result is not inspected; any completion moves on to the entry animation.
	/// </summary>
	protected void _cbInitPurchase(InAppPaymentResult a)
	{
		_setPhase(_PHASE_IN);
	}

	// 入場演出.
	protected void _changeIn()
	{
		ZnUtils.playLabel( _baseMc, "in" );
	}
	
	protected void _controlIn()
	{
		// The "in" label plays until the clip reaches "stay", which ends the entry.
		if ( _baseMc.currentLabel == "stay" )
		{
			_setPhase( _PHASE_SCRIPT );
		}
	}

	// スクリプト.
	protected void _changeScript()
	{
		// The condition callback accepts every event. When checkStart returns false no script
		// runs, and the menu comes up at once through _endScript.
		if( !EventScriptManager.getInstance().checkStart(new ZnCallback.IntCallback(this._cbEndEventScript), EventTriggerID.FIRST_SHOP_IN, (uint eventId, System.Collections.ArrayList aArg) => {return true;}))
		{
			_endScript();			
		}
		else
		{
			if(EventScriptManager.getInstance().m_messageWindow != null)
			{
				// Gives the script's message window the same input level as this screen's buttons.
				EventScriptManager.getInstance().m_messageWindow.m_inputLevel = _cbtType;
			}
		}

	}
	
	protected void _controlScript()
	{

	}

	/// <summary>
	/// Called when the script ends. It takes the same path as the no-script case.
	/// </summary>
	protected void _cbEndEventScript(int value)
	{
		_endScript();
	}
	
	// 選択.
	protected void _changeSelectCategory()
	{
		// Entering the menu turns the buttons back on. _cbSelectCategory turns them off on the
		// first press, so only one choice is handled at a time.
		_setButtonEnable( true );
	}
	
	protected void _controlSelectCategory()
	{
		
	}
	
	protected void _cbSelectCategory( ButtonBase btn, AsPoint pos )
	{
		// Cleared so that a choice with no event, such as the gem list, does not re-send the event
		// from an earlier choice in _cbGemRequest.
		_appEventType = string.Empty;
		_setButtonEnable( false );

		switch ( btn.m_id )
		{
		case SHOP_CATEGORY_GEM:
			// When billing is not supported, _showError saves the current phase,
			// _PHASE_SELECT_CATEGORY, and returns to it after the error closes. Re-entering that
			// phase turns the buttons back on.
			if( InAppPaymentWrapper.getInstance().IsBillingSupported() )
			{
				int	m_age = ProfileSystem.m_profileUser.m_age;
				// An age of -1 leads to the server check; any other value opens the gem list
				// directly.
				if ( m_age != -1 )
				{
					_setPhase( _PHASE_SELECT_GEM_IN );
				}
				else
				{
					_setPhase( _PHASE_CHECK_AGE_RECEIVE );
				}
			}
			else{
				// 停止中はやり直し
				_showError( MessageManager.getInstance().getMessage( MessageManager.Message.ERROR_BILLING ) );
			}
			
			break;

		case SHOP_CATEGORY_MONSTER_BOX:
			_gemRequest = new GemRequestExtendInShop( _cbGemRequest, GemRequestExtendInShop.EXTEND_TYPE.FARM );
			_appEventType = "APPEVENT_EXTEND_FARM_MAX";

			_setPhase( _PHASE_GEM_REQUEST );
			break;

		case SHOP_CATEGORY_MONSTER_EQUIP:
			_gemRequest = new GemRequestExtendInShop( _cbGemRequest, GemRequestExtendInShop.EXTEND_TYPE.EQUIP );
			_appEventType = "APPEVENT_EXTEND_EQUIP_MAX";

			_setPhase( _PHASE_GEM_REQUEST );
			break;

		case SHOP_CATEGORY_STAMINA_RECOVER:
			_gemRequest = new GemRequestStaminaRecoverInShop( _cbGemRequest );
			_appEventType = "APPEVENT_RECOVER_STAMINA";
			// A festival button exists only during a stamina request, and _cbGemRequest releases
			// it.
			_festivalButton = new FestivalButton(_baseMc.getChildByTree("shopListBtn.eventBtnLayNull") as pumpkin.display.DisplayObjectContainer, null);

			_setPhase(_PHASE_GEM_REQUEST);
			break;

		case SHOP_CATEGORY_EXPEDITION_COUPON:
			// The expedition request is given a window built from this screen's UI file.
			_gemRequest = new GemRequestExtpeditionInShop( _cbGemRequest, ResourceManager.getInstance().createResource("tankenPassWindowMc", UI_PATH));
			_appEventType = "APPEVENT_EXPEDITION_COUPON";
			_setPhase(_PHASE_GEM_REQUEST);
			break;
		}
	}
	
	// ジェム要求.
	protected void _changeGemRequest()
	{

	}
	
	protected void _controlGemRequest()
	{
		if ( _gemRequest != null )
		{
			// The request object drives its own dialog each frame and reports back through
			// _cbGemRequest.
			_gemRequest.control();
		}
	}
	
	/// <summary>
	/// This one callback finishes every non-gem purchase. It releases the festival button if one
	/// exists, dispatches the category's event when one is set, releases the request, and shows the
	/// "anything else" message.
	/// </summary>
	protected void _cbGemRequest()
	{
		if ( _festivalButton != null )
		{
			_festivalButton.release();
			_festivalButton = null;
		}

		if ( _appEventType.Length > 0 )
		{
			ProcessMain.getInstance().dispatchEvent(new AppEvent(_appEventType, null));
		}

		_gemRequest.release();
		_gemRequest = null;

		_setPhase(_PHASE_MES_OTHER);
	}

	// 年齢確認サーバ通信待ち.
	protected void _changeCheckAgeReceive()
	{
		NetMediator.getInstance().request(new NetTaskShopCheckAge(_cbCheckAgeReceive));
	}

	protected void _controlCheckAgeReceive()
	{

	}

	protected void _cbCheckAgeReceive(NetResult res)
	{
		// This uses the same -1 rule as the local profile check: -1 leads to the age input window,
		// and any other value opens the gem list.
		int	age = AScomp.toInt( res.data["age"] );
		if ( age != -1 )
		{
			_setPhase( _PHASE_SELECT_GEM_IN );
		}
		else
		{
			_setPhase( _PHASE_CHECK_AGE_INPUT );
		}
	}

	// 年齢入力ウィンドウ.
	protected void _changeCheckAgeInput()
	{
		// The first entry creates the window and only opens it once the age limits arrive in
		// _cbAgeLimit. Later entries, after an NG result kept the window, reopen it at once.
		if ( _ageInputWindow == null )
		{
			_ageInputWindow = new ShopAgeInputWindow( this, _cbtType, _buttonManager );

			NetMediator.getInstance().request( new NetTaskShopAgeLimit( _cbAgeLimit ) );
		}
		else
		{
			_ageInputWindow.open();
		}
	}
	
	protected void _controlCheckAgeInput()
	{
		// Waiting for no pending request keeps the result from being read before the age-limit
		// response has been applied.
		if ( _ageInputWindow.m_bClosed && !NetMediator.getInstance().isRequest() )
		{
			int	result = _ageInputWindow.m_result;

			switch ( result )
			{
			case ShopAgeInputWindow.RESULT.OK:
				// Only an OK result releases the window. An NG result keeps it for reuse by the
				// next age check.
				_ageInputWindow.release();
				_ageInputWindow = null;

				_setPhase( _PHASE_SELECT_GEM_IN );
				break;

			case ShopAgeInputWindow.RESULT.NG:
				_setPhase( _PHASE_MES_OTHER );
				break;
			}
		}
	}
	
	private void _cbAgeLimit(NetResult res)
	{
		_ageInputWindow.setAgeLimit( res.data["aAgeLimit"] as System.Collections.ArrayList );
		_ageInputWindow.open();
	}
	
	// ジェム一覧表示演出.
	protected void _changeSelectGemIn()
	{
		// The back button stays off while the list animates open and is turned on again in
		// _changeSelectGem.
		_backBtn.enable( false );
		_gemList.open();
	}

	protected void _controlSelectGemIn()
	{
		if ( _gemList.isOpened )
		{
			_setPhase( _PHASE_SELECT_GEM );
		}
		else if ( _gemList.isClosed )
		{	// 今回はここに来る動作が見当たらない.
			// Safety path: if the list reports closed instead of opened, the menu is shown again.
			_setPhase( _PHASE_SELECT_CATEGORY );
		}
	}
	
	// ジェム一覧.
	protected void _changeSelectGem()
	{
		_gemList.enable( true );
		_backBtn.enable( true );
	}
	
	protected void _controlSelectGem()
	{
		// Covers the list closing itself, not through the back button. The back-button path goes
		// through _PHASE_SELECT_GEM_OUT instead.
		if ( _gemList.isClosed )
		{
			_setPhase( _PHASE_MES_OTHER );
		}
	}
	
	// ジェム一覧非表示演出.
	protected void _changeSelectGemOut()
	{
		_gemList.close();
	}
	
	protected void _controlSelectGemOut()
	{
		// When the close animation ends, the back button is turned on again, list input is turned
		// off, and control goes to the phase stored by _closeGemList.
		if ( _gemList.isClosed )
		{
			_backBtn.enable( true );
			_gemList.enable( false );

			_setPhase( _nextPhase );
		}
	}
	
	// ようこそいらっしゃました、メッセージ表示.
	protected void _changeMesWelcome()
	{
		// The message text is split on "@\n" and the parts are passed to setMessage.
		_charWnd.setParentAndPos( _charaParent, new AsPoint() );

		string mes = MessageManager.getInstance().getMessage( MessageManager.Message.SHOP_WELCOME );
		System.Collections.ArrayList	aMes = AScomp.split( mes, "@\n" );
		_charWnd.setMessage( aMes );
	}
	
	protected void _controlMesWelcome()
	{
		// The next frame moves on to the menu, and the character window stays on screen with the
		// message while the buttons become usable.
		_setPhase( _PHASE_SELECT_CATEGORY );
	}
	
	// 別のご要望、メッセージ表示.
	protected void _changeMesOther()
	{
		_charWnd.setParentAndPos( _charaParent, new AsPoint() );

		string mes = MessageManager.getInstance().getMessage( MessageManager.Message.SHOP_OTER );
		System.Collections.ArrayList	aMes = AScomp.split( mes, "@\n" );
		_charWnd.setMessage( aMes );
	}
	
	protected void _controlMesOther()
	{
		_setPhase( _PHASE_SELECT_CATEGORY );
	}
	
	// ありがとうございました、メッセージ表示.
	protected void _changeMesBye()
	{
		// Buttons are turned off so no other choice can start during the farewell.
		_setButtonEnable( false );
		_charWnd.changeCharacter( _DISPLAY_CHARA_BYE_ID );
		_charWnd.setParentAndPos( _charaParent, new AsPoint() );

		string	mes = MessageManager.getInstance().getMessage( MessageManager.Message.SHOP_END ) + "<end>";
		// Unlike the other messages, this one passes a finish callback, so the exit animation
		// waits until the message is done.
		_charWnd.setMessage( new System.Collections.ArrayList( new string[]{ mes } ), 0, _cbBye, true );
	}

	protected void _controlMesBye()
	{
	}

	protected void _cbBye(CharaWnd wnd)
	{
		_setPhase( _PHASE_OUT );
	}
	
	// エラー、メッセージ表示.
	protected void _changeMesError()
	{

	}

	protected void _controlMesError()
	{
		if( _errorWnd.m_bClosed )
		{
			// The field is nulled before release because control() calls _errorWnd.control() later
			// in this same frame, and that call is then skipped.
			WindowYesNoWindow closeWnd = _errorWnd;
			_errorWnd = null;
			closeWnd.release();
			// Returns to the phase saved by _showError. Re-entering it runs its entry handler
			// again.
			_setPhase( _nextPhase );
		}
	}

	/*
	 * エラーメッセージを出す.
	 * mes	表示メッセージ.
	 */
	protected void _showError( string mes )
	{
		// The window uses the screen's input level and has just a close button titled with the
		// standard error title.
		WindowYesNoWindowConfig	wndConfig = new WindowYesNoWindowConfig();
		wndConfig.addInputLevel(_cbtType);
		wndConfig.addCloseButton(MessageManager.getInstance().getMessage( WindowYesNoWindow.TITLE_ERROR ));
		wndConfig.addTexts(new string[]{mes});
		_errorWnd = new WindowYesNoWindow(wndConfig);

		// The current phase is saved so the error returns to it. If an error is raised from inside
		// _PHASE_MES_ERROR, the saved phase would be the error phase itself.
		_nextPhase = _phase;
		_setPhase( _PHASE_MES_ERROR );
	}

	// 退場演出.
	protected void _changeOut()
	{
		// The "out" animation plays, and _controlOut waits for the "end" label.
		ZnUtils.playLabel( _baseMc, "out" );
	}
	
	protected void _controlOut()
	{
		if ( _baseMc.currentLabel == "end" )
		{
			_exit();
		}
	}

	// ジェム一覧非表示演出を開始させる.
	protected void _closeGemList( int phase )
	{
		// Input is turned off before the close animation. _controlSelectGemOut turns the back
		// button on again when the animation ends.
		_backBtn.enable( false );
		_gemList.enable( false );

		_nextPhase = phase;
		_setPhase( _PHASE_SELECT_GEM_OUT );
	}

	// ショップ画面のセットアップ.
	protected void _setup()
	{
		// ベース作成.
		_baseMc = ResourceManager.getInstance().createResource( "shopWindowMc", UI_PATH );
		// The base clip is added before the lookups below. Every child comes from its tree, and
		// later phases depend on _charaParent and the buttons built here.
		addChild( _baseMc );
		
		// キャラの親.
		_charaParent = _baseMc.getChildByTree("shopListBtn.CharaWindowNull") as pumpkin.display.Sprite;
		
		// ヘッダー.
		TextControl.setIdText( _baseMc.getChildByTree("titleBarMc.titleMc.textDt"), MessageManager.Message.SHOP_TITLE );

		// ジェムカウンター.
		pumpkin.display.MovieClip	jemMc = _baseMc.getChildByTree("titleBarMc.jemLayNull") as pumpkin.display.MovieClip;
		// The counters are ticked each frame from control().
		_gemCounter = new StatusGemCounter( jemMc );

		// ゴールドカウンター.
		pumpkin.display.MovieClip	goldMc = _baseMc.getChildByTree("titleBarMc.goldLayNull") as pumpkin.display.MovieClip;
		_goldCounter = new StatusGoldCounter( goldMc );

		_gemBtn = new ButtonBase( _baseMc.getChildByTree("shopListBtn.shopList01Btn") as pumpkin.display.MovieClip, _cbSelectCategory );
		TextControl.setText( _gemBtn.getMc().getChildByTree("shopNameMc.textDt"), _getCategoryTitle( SHOP_CATEGORY_GEM ) );

		_monsterBoxBtn = new ButtonBase( _baseMc.getChildByTree("shopListBtn.shopList02Btn") as pumpkin.display.MovieClip, _cbSelectCategory );
		TextControl.setText( _monsterBoxBtn.getMc().getChildByTree("shopNameMc.textDt"), _getCategoryTitle( SHOP_CATEGORY_MONSTER_BOX ) );
		// Each price label is the cost in full-width digits followed by the gem unit text.
		TextControl.setText( _monsterBoxBtn.getMc().getChildByTree("jemNumberMc.textDt"), ZnUtils.int2zen( _monsterBoxCost ) + MessageManager.getInstance().getMessage( MessageManager.Message.GEM ) );

		_equipBoxBtn = new ButtonBase( _baseMc.getChildByTree("shopListBtn.shopList03Btn") as pumpkin.display.MovieClip, _cbSelectCategory );
		TextControl.setText( _equipBoxBtn.getMc().getChildByTree("shopNameMc.textDt"), _getCategoryTitle( SHOP_CATEGORY_MONSTER_EQUIP ) );
		TextControl.setText( _equipBoxBtn.getMc().getChildByTree("jemNumberMc.textDt"), ZnUtils.int2zen( _equiupBoxCost ) + MessageManager.getInstance().getMessage( MessageManager.Message.GEM ) );

		_staminaRecoverBtn = new ButtonBase( _baseMc.getChildByTree("shopListBtn.shopList04Btn") as pumpkin.display.MovieClip, _cbSelectCategory );
		TextControl.setText( _staminaRecoverBtn.getMc().getChildByTree("shopNameMc.textDt"), _getCategoryTitle( SHOP_CATEGORY_STAMINA_RECOVER ) );
		TextControl.setText( _staminaRecoverBtn.getMc().getChildByTree("jemNumberMc.textDt"), ZnUtils.int2zen( _staminaRecoverCost ) + MessageManager.getInstance().getMessage( MessageManager.Message.GEM ) );

		_expeditionCouponBtn = new ButtonBase(_baseMc.getChildByTree("shopListBtn.shopList05Btn") as pumpkin.display.MovieClip, _cbSelectCategory);
		TextControl.setText( _expeditionCouponBtn.getMc().getChildByTree("shopNameMc.textDt"), _getCategoryTitle(SHOP_CATEGORY_EXPEDITION_COUPON));
		TextControl.setText(_expeditionCouponBtn.getMc().getChildByTree("jemNumberMc.textDt"), ZnUtils.int2zen(_expeditionCouponCost) + MessageManager.getInstance().getMessage(MessageManager.Message.GEM));
		// The ticket count is hidden by default and shown only when coupons are already held.
		_expeditionCouponBtn.getMc().getChildByName("ticketCountMc").visible = false;
		// Example: with 2 coupons held, the button is disabled and the count text is filled with
		// 2. _setButtonEnable keeps it disabled later as well.
		if (ProfileSystem.getInstance().m_profileExpedition.m_numCoupon > 0)
		{	// 遠征パスをすでに持っているときは購入できないようにする.
			_expeditionCouponBtn.enable(false);
			TextControl.setText(_expeditionCouponBtn.getMc().getChildByTree("ticketCountMc.textMc.textDt"), Printf.printf(MessageManager.getInstance().getMessage(MessageManager.Message.HAVING_TICKET_COUNT), ProfileSystem.getInstance().m_profileExpedition.m_numCoupon));
			_expeditionCouponBtn.getMc().getChildByName("ticketCountMc").visible = true;
		}

		// The back button goes through _cbBack, so what it does depends on the phase.
		_backBtn = new ButtonBase( _baseMc.getChildByTree("titleBarMc.backBtn") as pumpkin.display.MovieClip, _cbBack );
		TextControl.setIdText( _baseMc.getChildByTree("titleBarMc.backBtn.textMc.textDt"), MessageManager.Message.BACK );

		// ジェム一覧初期化.
		_gemList = new ShopGemList( this, _cbtType, _buttonManager, _cbBackEnable );

		// キャラ作成.
		_charWnd = new CharaWnd( 0, _DISPLAY_CHARA_ID, _buttonManager);

		// Maps the device back key to _backBtn, using the same manager and input level.
		_backkey = new AndroidBackKey(this, _cbtType);
		_backkey.setButtonManager(_buttonManager);
		_backkey.addBackKeyButton(_backBtn);
	}

	/*
	 * 終了して元の画面に戻る.
	 */
	protected void _exit()
	{

		// The event tells listeners outside the shop that it has closed, pairing with the open
		// event sent by the constructor.
		ProcessMain.getInstance().dispatchEvent(new AppEvent("APPEVENT_SHOP_CLOSE", null));	
		_newsEnableController.enableNews(true);

		// control() returns false on its next call.
		_setPhase( _PHASE_EXIT );
	}

	// スクリプト終了 = ボタン押せる.
	protected void _endScript()
	{
		// Buttons are registered only after the script, so none can be pressed during it.
		_buttonManager.addButton( _backBtn, 0, false );
		_buttonManager.addButton( _gemBtn, 0, false );
		_buttonManager.addButton( _monsterBoxBtn, 1, false );
		_buttonManager.addButton( _equipBoxBtn, 2, false );
		_buttonManager.addButton( _staminaRecoverBtn, 3, false );
		_buttonManager.addButton( _expeditionCouponBtn, 4, false );

		// They are registered disabled; _changeSelectCategory turns them on after the welcome
		// message.
		_setButtonEnable( false );

		_setPhase( _PHASE_MES_WELCOME );
	}

	// カテゴリボタンの有効を設定.
	protected void _setButtonEnable( bool bEnable )
	{
		// This is the single switch for all menu input, the back button included, so turning the
		// menu off also blocks the back button.
		_backBtn.enable( bEnable );
		_gemBtn.enable( bEnable );
		_monsterBoxBtn.enable( bEnable );
		_equipBoxBtn.enable( bEnable );
		_staminaRecoverBtn.enable( bEnable );
		// The coupon button can only be enabled when no coupons are held. Example: with bEnable
		// true and 1 coupon, it stays disabled and the count label is refreshed.
		_expeditionCouponBtn.enable(bEnable && ProfileSystem.getInstance().m_profileExpedition.m_numCoupon == 0);
		if( ProfileSystem.getInstance().m_profileExpedition.m_numCoupon > 0 )
		{
			TextControl.setText(_expeditionCouponBtn.getMc().getChildByTree("ticketCountMc.textMc.textDt"), Printf.printf(MessageManager.getInstance().getMessage(MessageManager.Message.HAVING_TICKET_COUNT), ProfileSystem.getInstance().m_profileExpedition.m_numCoupon));
			_expeditionCouponBtn.getMc().getChildByName("ticketCountMc").visible = true;
		}
	}

	// カテゴリのタイトルを取得.
	protected string _getCategoryTitle( int category )
	{
		// Unknown categories get an empty title.
		string	title = string.Empty;
		
		switch ( category )
		{
		case SHOP_CATEGORY_GEM:
			title = MessageManager.getInstance().getMessage( MessageManager.Message.SHOP_ITEM_GEM );
			break;
			
		case SHOP_CATEGORY_MONSTER_BOX:
			// The message is formatted with the fixed value 5 and then converted to full-width
			// characters, the same as the equip title.
			title = ZnUtils.str2zenkaku( Printf.printf( MessageManager.getInstance().getMessage( MessageManager.Message.SHOP_ITEM_MONSTER_BOX ), 5 ) );
			break;
			
		case SHOP_CATEGORY_MONSTER_EQUIP:
			title = ZnUtils.str2zenkaku( Printf.printf( MessageManager.getInstance().getMessage( MessageManager.Message.SHOP_ITEM_MONSTER_EQUIP ), 5 ) );
			break;
			
		case SHOP_CATEGORY_STAMINA_RECOVER:
			title = MessageManager.getInstance().getMessage( MessageManager.Message.SHOP_ITEM_STAMINA_RECOVER );
			break;

		case SHOP_CATEGORY_EXPEDITION_COUPON:
			title = MessageManager.getInstance().getMessage(MessageManager.Message.SHOP_ITEM_EXPEDITION_COUPON);
			break;
		}

		return ( title );
	}

	// ジェム一覧から戻ったときのコールバック.
	protected void _cbBackEnable( bool bEnable )
	{
		// Lets the gem list turn the back button on or off while it runs its own dialogs.
		_backBtn.enable( bEnable );
	}

	// 戻るボタンを受け取ったときのコールバック.
	protected void _cbBack( ButtonBase btn, AsPoint pos )
	{
		// Back is only acted on in the menu, the age input and the gem list. In every other phase,
		// including animations and waits, it is ignored.
		switch ( _phase )
		{
		case _PHASE_SELECT_CATEGORY:
			_setPhase( _PHASE_MES_BYE );
			break;

		case _PHASE_CHECK_AGE_INPUT:
			// Closing the window lets _controlCheckAgeInput read its result and move on.
			_ageInputWindow.callClose();
			break;
				
		case _PHASE_SELECT_GEM:
			_closeGemList( _PHASE_MES_OTHER );
			break;
		}
	}

	/// <summary>
	/// Returns true only when the current phase accepts back and _cbBack has handled it; otherwise
	/// it returns false and does nothing.
	/// </summary>
	protected bool _cbCancel()
	{
		if ( _phase == _PHASE_SELECT_CATEGORY ||
			_phase == _PHASE_CHECK_AGE_INPUT ||
			_phase == _PHASE_SELECT_GEM )
		{
			_cbBack( null, null );
			return ( true );
		}
		return ( false );
	}
}
