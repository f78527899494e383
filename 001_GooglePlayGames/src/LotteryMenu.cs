/*
 * Runs the lottery facility screen as a phase machine built on CampFacilities: each frame the
 * caller invokes control(), which runs the step for the current phase and then ticks the child
 * widgets. _changePhase runs an entry handler once per transition. The flow loads resources and
 * builds the background, title bar and menu, then moves through the main menu, ticket selection,
 * count selection, a yes/no confirmation, the draw in LotteryCore and a result message before
 * returning to the main menu. Text is shown by parking in _PHASE_MESSAGE until _procEndDispMessage
 * jumps to the stored follow-up phase. The exit path ends in _PHASE_DONE, and release() frees
 * whatever is still held.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using Type_s32 = System.Int32;
using ArrayList_ = System.Collections.ArrayList;

public class LotteryMenu : CampFacilities
{
	public const string DEFAULT_BACK_SWF = "EventBG_Bar001.swf";
	public const string DEFAULT_CHAR_SWF = "Arakure.swf";
	/// <summary>
	/// Shared SWF that supplies the title bar and menu button clips; it is also listed in
	/// getRegistFileNameAry so it is loaded before INIT creates those clips.
	/// </summary>
	public const string RESOURCE_SWF_PATH = "main/fukubiki.swf";
	
	//---------------------------------------------------------------
	// 定数
	//---------------------------------------------------------------
	/// <summary>
	/// _backCharの配置位置
	/// </summary>
	private const float _BACKCHAR_POS_X = 292f+500f;
	
	/// <summary>
	/// _backCharのフェードに使うフレーム数
	/// </summary>
	private const Type_s32 _BACKCHAR_FADE_FRAME = 6;
	
	/// <summary>
	/// メッセージ文のためのラベル
	/// </summary>
	private const string _BACKCHAR_LABEL_NORMAL	= "_normal";
	
	/// <summary>
	/// メッセージ文のためのラベル
	/// </summary>
	private const string _BACKCHAR_LABEL_STOP	= "_stop";
	
	/// <summary>
	/// _PHASE_INVALID is the value before start, so the first _changePhase(_PHASE_LOAD) always
	/// counts as a change. _PHASE_UNKNOWN has the same value -1 but serves a different purpose: in
	/// _messageNextPhase it means that no phase is pending.
	/// </summary>
	private const Type_s32 _PHASE_INVALID = -1;
	private const Type_s32 _PHASE_UNKNOWN = -1;
	private const Type_s32 _PHASE_LOAD = 0;
	private const Type_s32 _PHASE_INIT = 1;
	private const Type_s32 _PHASE_LOAD_IMAGE = 2;
	private const Type_s32 _PHASE_MESSAGE = 3;
	/// <summary>
	/// The gaps in the numbering don't matter. The values are only compared in the two switch
	/// statements, so each phase constant used there just has to be distinct.
	/// </summary>
	private const Type_s32 _PHASE_UPDATE_TIME = 8;
	private const Type_s32 _PHASE_PRE_MAINMENU = 9;
	private const Type_s32 _PHASE_MAINMENU = 10;
	private const Type_s32 _PHASE_NOT_HAVE_LOTTERY_TICKET = 20;
	private const Type_s32 _PHASE_PRE_SELECT_PLAY_LOTTERY = 22;
	private const Type_s32 _PHASE_SELECT_PLAY_LOTTERY = 24;
	private const Type_s32 _PHASE_SELECT_NUM_LOTTERY = 25;
	private const Type_s32 _PHASE_YN_PLAY_LOTTERY = 26;
	private const Type_s32 _PHASE_PRE_PLAY_LOTTERY = 27;
	private const Type_s32 _PHASE_PLAY_LOTTERY = 28;
	private const Type_s32 _PHASE_POST_PLAY_LOTTERY = 29;
	private const Type_s32 _PHASE_SELECT_LOOK_PRIZE = 30;
	private const Type_s32 _PHASE_LOOK_PRIZE = 32;
	private const Type_s32 _PHASE_BACK_SELECT_LOTTERY = 60;
	private const Type_s32 _PHASE_BACK_SELECT_PRIZE = 61;
	private const Type_s32 _PHASE_EXIT = 90;
	private const Type_s32 _PHASE_DONE = 91;
	
	//---------------------------------------------------------------
	// データ
	//---------------------------------------------------------------
	/// <summary>
	/// Displayツリーにぶら下げる親
	/// </summary>
	private DisplayObjectContainer			_parent;
	
	/// <summary>
	/// 背景・キャラ表示用エフェクタ
	/// </summary>
	private Sprite							_backCharEffector;
	
	/// <summary>
	/// メッセージ表示用エフェクタ
	/// </summary>
	private Sprite							_messageWindowEffector;
	
	/// <summary>
	/// メインメニュー表示用エフェクタ
	/// </summary>
	private Sprite							_mainMenuEffector;
	
	/// <summary>
	/// 福引きメニューリスト用エフェクタ
	/// </summary>
	private Sprite							_subMenuEffector;
	
	/// <summary>
	/// 景品リスト用エフェクタ
	/// </summary>
	private Sprite							_prizeListEffector;
	
	/// <summary>
	/// 福引きコア用エフェクタ
	/// </summary>
	private Sprite							_coreEffector;
	
	/// <summary>
	/// タイトルバー表示用エフェクタ
	/// </summary>
	private Sprite							_titleBarEffector;
	
	/// <summary>
	/// 福引き購入ウィンドウ用エフェクタ
	/// </summary>
	private Sprite							_sellWindowEffector;
	
	/// <summary>
	/// 景品詳細ウィンドウ用エフェクタ
	/// </summary>
	private Sprite							_detailInfoEffector;
	
	/// <summary>
	/// タイトルバー
	/// </summary>
	private MovieClip						_titleBarMc;
	
	/// <summary>
	/// ボタン管理用のボタンコントローラ
	/// </summary>
	private ButtonBase						_backBtn;
	
	/// <summary>
	/// ボタンコンテナ
	/// </summary>
	private MovieClip						_menuBtnMc;
	
	/// <summary>
	/// くじを引くボタン ボタン管理用のボタンコントローラ
	/// </summary>
	private ButtonBase						_lotteryBtn;
	
	/// <summary>
	/// 景品を見るボタン ボタン管理用のボタンコントローラ
	/// </summary>
	private ButtonBase						_prizeBtn;
	
	/// <summary>
	/// 所持金表示
	/// </summary>
	private StatusGoldCounter				_gold;
	
	/// <summary>
	/// 福引きメニューリスト
	/// </summary>
	private LotteryList						_lotteryMenuList;
	
	/// <summary>
	/// 種類選択肢メニュー
	/// </summary>
	private LotteryPlayNum					_playNumMenu;
	
	/// <summary>
	/// はい・いいえメニュー
	/// </summary>
	private WindowYesNoWindow				_yesNoWindow;
	
	/// <summary>
	/// 福引きマネージャ
	/// </summary>
	private LotteryManager					_lotteryManager;
	
	/// <summary>
	/// 福引きコア
	/// </summary>
	private LotteryCore						_core;
	
	/// <summary>
	/// 景品リスト
	/// </summary>
	private LotteryPrizeList				_prizeList;
	
	/// <summary>
	/// 動作フェイズ
	/// </summary>
	private Type_s32						_phase;
	
	/// <summary>
	/// メッセージ終了後の遷移先フェイズ
	/// </summary>
	private Type_s32						_messageNextPhase;
	
	/// <summary>
	/// はいいいえが選択されたか
	/// </summary>
	private bool							_bYesNoSelected;
	
	/// <summary>
	/// はいいいえの結果
	/// </summary>
	private bool							_bYesNoResult;
	
	/// <summary>
	/// メッセージ終了時にTicketを取得しなければならないか
	/// </summary>
	private bool							_bMainMessage;
	
	/// <summary>
	/// くじ購入情報
	/// </summary>
	private ArrayList_						_aTicketInfo;
	
	/// <summary>
	/// 選択されたくじ購入情報
	/// </summary>
	private LotteryTicketInfo				_selectTicketInfo;
	
	/// <summary>
	/// 引いたくじのタイプ
	/// </summary>
	private Type_s32						_playTargetType;
	
	/// <summary>
	/// 見るくじのタイプ
	/// </summary>
	private Type_s32						_lookTargetType;
	
	/// <summary>
	/// 福引きの回数
	/// </summary>
	private Type_s32						_lotteryNum;
	
	/// <summary>
	/// 公開swfファイル名郡(表示終了時に削除)
	/// </summary>
	private ArrayList_						_aSwfName			= new ArrayList_();
	
	/// <summary>
	/// ニュース有効化コントローラ
	/// </summary>
	private NewsEnableController			_newsEnableController;
	
	/// <summary>
	/// 基本画面バックキー
	/// </summary>
	private AndroidBackKey					_backkey;

	/// <summary>
	/// Creates nine empty layer sprites and adds them to the parent in a fixed order. In the
	/// Flash-style display list, later children draw above earlier ones, so the detail window ends
	/// up on top and the background at the bottom. The widgets built later are attached to these
	/// layers, not directly to the parent.
	/// </summary>
	public LotteryMenu(DisplayObjectContainer parent)
	{
		_parent = parent;
		
		_backCharEffector		= new Sprite();
		_messageWindowEffector	= new Sprite();
		_mainMenuEffector		= new Sprite();
		_subMenuEffector		= new Sprite();
		_prizeListEffector		= new Sprite();
		_coreEffector			= new Sprite();
		_titleBarEffector		= new Sprite();
		_sellWindowEffector		= new Sprite();
		_detailInfoEffector		= new Sprite();
		
		_parent.addChild(_backCharEffector);
		_parent.addChild(_messageWindowEffector);
		_parent.addChild(_mainMenuEffector);
		_parent.addChild(_subMenuEffector);
		_parent.addChild(_prizeListEffector);
		_parent.addChild(_coreEffector);
		_parent.addChild(_titleBarEffector);
		_parent.addChild(_sellWindowEffector);
		_parent.addChild(_detailInfoEffector);
		
		// _backChar and _mesWnd are inherited fields. They are bound here to the bottom two layers
		// so that every later message and character fade draws beneath the menus.
		_backChar				= new BackAndChar(_backCharEffector);
		
		_mesWnd					= new MessageWindow2(_messageWindowEffector);
		
		_lotteryManager			= null;
		_core					= null;
		_prizeList				= null;
		
		_aTicketInfo			= new ArrayList_();
		
		// Cleared again in start(); control() matches no case while the phase is -1.
		_phase					= _PHASE_INVALID;
		_bMainMessage			= false;
		
		_titleBarMc				= null;
		
		_backBtn				= null;
		
		_menuBtnMc				= null;
		_lotteryBtn				= null;
		_prizeBtn				= null;
		
		_gold					= null;
		_lotteryMenuList		= null;
		_playNumMenu			= null;
		
		// Held for the whole screen so news can be switched off during a draw and switched back on
		// in _control_PLAY_LOTTERY or release().
		_newsEnableController	= new NewsEnableController();
	}
	
	/// <summary>
	/// Assetローディング対象ファイル名を生成する
	/// </summary>
	/// <param name="profFac"></param>
	/// <returns></returns>
	public static ArrayList_ getRegistFileNameAry(AreaCampFacilitiesProfile profFac)
	{
		// Builds the preload list from the profile alone: background SWF, character SWF, the
		// BackAndChar files, the shared resource SWF, then one ticket icon file per lottery type
		// in LotteryUtils order. A null profile gives an empty list rather than throwing.
		if (profFac != null)
		{
			ArrayList_ aRet = new ArrayList_(){profFac.m_backSwf, profFac.m_charSwf};
			
			aRet.AddRange(BackAndChar.getRegistFileNameArray());
			
			aRet.Add(RESOURCE_SWF_PATH);
			
			ProfileItemDataManager itemMng = ProfileSystem.m_pItemDataManager;
			
			ArrayList_ typeOrdeAry = LotteryUtils.getLotteryTypeOrder();
			
			foreach (Type_s32 i in typeOrdeAry)
			{
				Type_s32 nItemId		= LotteryUtils.getTicketItemId(i);
				aRet.Add(itemMng.getFileNameFromSpec(ItemSpec.getSpecFromId(nItemId), 0 ,true) );
			}
			
			return aRet;
		}
		return new ArrayList_();
	}
	
	/// <summary>
	/// Tears down everything still alive, in this order: back key, dialog, gold counter, menus,
	/// buttons through ButtonManager, clips, background and message window, the layer sprites, then
	/// the loaded monster SWFs. Each step is null-checked because _cleanupExit may already have
	/// freed and nulled part of this state.
	/// </summary>
	public override void release()
	{
		//-----------------------------
		if (_backkey != null)
		{
			_backkey.release();
		}
		_backkey = null;
		
		if (_yesNoWindow != null)
		{
			_yesNoWindow.release();
			_yesNoWindow	= null;
		}
		
		if (_gold != null)
		{
			_gold.release();
			_gold = null;
		}
		
		if (_playNumMenu != null)
		{
			_playNumMenu.release();
			_playNumMenu	= null;
		}
		
		if (_lotteryMenuList != null)
		{
			_lotteryMenuList.release();
			_lotteryMenuList = null;
		}
		if (_prizeBtn != null)
		{
			ButtonManager bm = ButtonManager.getInstance();
			bm.delButton(_prizeBtn, true);
			_prizeBtn		 = null;
		}
		if (_lotteryBtn != null)
		{
			ButtonManager bm = ButtonManager.getInstance();
			bm.delButton(_lotteryBtn, true);
			_lotteryBtn		 = null;
		}
		// The menu and title clips are detached through their own parent, since they live inside
		// layer sprites rather than directly under _parent.
		if (_menuBtnMc != null)
		{
			_menuBtnMc.parent.removeChild(_menuBtnMc);
			_menuBtnMc		 = null;
		}
		if (_backBtn != null)
		{
			ButtonManager bm = ButtonManager.getInstance();
			bm.delButton(_backBtn, true);
			_backBtn		 = null;
		}
		
		if (_titleBarMc != null)
		{
			_titleBarMc.parent.removeChild(_titleBarMc);
			_titleBarMc		 = null;
		}

		//-----------------------------
		if (_backChar != null)
		{
			_backChar.release();
			_backChar = null;
		}

		if (_mesWnd != null)
		{
			_mesWnd.release();
			_mesWnd = null;
		}

		//-----------------------------
		if (_parent != null)
		{
			_parent.removeChild(_backCharEffector);
			_parent.removeChild(_messageWindowEffector);
			_parent.removeChild(_mainMenuEffector);
			_parent.removeChild(_subMenuEffector);
			_parent.removeChild(_prizeListEffector);
			_parent.removeChild(_titleBarEffector);
			_parent.removeChild(_coreEffector);
			_parent.removeChild(_sellWindowEffector);
			_parent.removeChild(_detailInfoEffector);

			_parent = null;
		}
		
		//----------------------------
		if (_aSwfName.Count > 0)
		{
			ResourceManager.getInstance().unloadArray(_aSwfName);
			_aSwfName = null;
		}
		
		// A draw calls enableNews(false) before it starts. Re-enabling here covers a release that
		// happens before the draw reaches its completion path.
		if (_newsEnableController != null)
		{
			_newsEnableController.enableNews(true);
			_newsEnableController = null;
		}
		
		base.release();
	}
	
	/// <summary>
	/// Resets the phase to invalid so the guard in _changePhase treats LOAD as a change. Clearing
	/// _bMainMessage makes the first menu greeting use message 0.
	/// </summary>
	public override void start(AreaCampFacilitiesProfile facilitiesProfile)
	{
		//-------------------------
		// 最初のシーン
		_phase					= _PHASE_INVALID;
		this._profFac			= facilitiesProfile;
		_bMainMessage			= false;
		_changePhase(_PHASE_LOAD);
	}
	
	/// <summary>
	/// True only after _control_EXIT has seen all exit animations finish and moved to DONE.
	/// </summary>
	public override bool m_bEnd
	{
		get{
			if (_phase == _PHASE_DONE){
				return true;
			}
			return false;
		}
	}
	
	//---------------------------------------------------------------
	// シーン
	//---------------------------------------------------------------
	/// <summary>
	/// シーン変更処理
	/// </summary>
	/// <param name="phase">変更先のphase</param>
	private void _changePhase(Type_s32 phase)
	{
		// Same-phase requests are ignored. _phase is set before the entry handler runs, and
		// handlers may change phase again. For example, entering PRE_MAINMENU calls
		// _executeMessageAndChangePhase, which moves _phase to MESSAGE while PRE_MAINMENU's
		// handler is still running.
		if (_phase != phase)
		{
			_phase = phase;
			switch (_phase)
			{
			case _PHASE_LOAD:			_changePhase_LOAD();		break;	// ロード
			case _PHASE_INIT:			_changePhase_INIT();		break;	// 初期化
			case _PHASE_LOAD_IMAGE:		_changePhase_LOAD_IMAGE();	break;	// イメージロード
			case _PHASE_MESSAGE:		_changePhase_MESSAGE();		break;	// メッセージ再生
			case _PHASE_UPDATE_TIME:	_changePhase_UPDATE_TIME();	break;	// 時間更新
			case _PHASE_PRE_MAINMENU:	_changePhase_PRE_MAINMENU();break;	// メインメニュー開始前準備
			case _PHASE_MAINMENU:		_changePhase_MAINMENU();	break;	// メインメニュー
			
			// くじ引かない
			case _PHASE_NOT_HAVE_LOTTERY_TICKET:_changePhase_NOT_HAVE_LOTTERY_TICKET();break;	// メインメニューへ戻る
			
			// くじを引く
			case _PHASE_PRE_SELECT_PLAY_LOTTERY:_changePhase_PRE_SELECT_PLAY_LOTTERY();break;		// 引くくじを選ぶ前の準備
			case _PHASE_SELECT_PLAY_LOTTERY:	_changePhase_SELECT_PLAY_LOTTERY();	break;		// 引くくじを選ぶ
			case _PHASE_SELECT_NUM_LOTTERY:		_changePhase_SELECT_NUM_LOTTERY();	break;		// 引くくじの数を選ぶ
			case _PHASE_YN_PLAY_LOTTERY:		_changePhase_YN_PLAY_LOTTERY();		break;		// くじを引くか確認
			case _PHASE_PRE_PLAY_LOTTERY:		_changePhase_PRE_PLAY_LOTTERY();		break;		// くじを引く前の準備
			case _PHASE_PLAY_LOTTERY:			_changePhase_PLAY_LOTTERY();			break;		// くじを引く
			case _PHASE_POST_PLAY_LOTTERY:		_changePhase_POST_PLAY_LOTTERY();	break;		// くじを引いた後の結果
			
			// 景品を見る
			case _PHASE_SELECT_LOOK_PRIZE:		_changePhase_SELECT_LOOK_PRIZE();	break;		// 見る景品を選ぶ
			case _PHASE_LOOK_PRIZE:		 		_changePhase_LOOK_PRIZE();			break;		// 景品一覧を見る
			
			// 福引きを終了
			case _PHASE_BACK_SELECT_LOTTERY:	_changePhase_BACK_SELECT_LOTTERY();	break;		// 抽選くじ選択画面から戻るとき
			case _PHASE_BACK_SELECT_PRIZE:		_changePhase_BACK_SELECT_PRIZE();	break;		// 景品一覧選択画面から戻るとき
			case _PHASE_EXIT:					_changePhase_EXIT();				break;		// 終了
			case _PHASE_DONE:					_changePhase_DONE();				break;		// 完了
			}
		}
	}
	
	/// <summary>
	/// 制御
	/// </summary>
	public override void control()
	{
		// Runs the phase step first, then ticks each child object that currently exists. Most of
		// them are null until their phase creates them, hence the null checks.
		switch (_phase)
		{
		case _PHASE_LOAD:			_control_LOAD();		break;	// ロード
		case _PHASE_INIT:			_control_INIT();		break;	// 初期化
		case _PHASE_LOAD_IMAGE:		_control_LOAD_IMAGE();	break;	// イメージロード
		case _PHASE_MESSAGE:		_control_MESSAGE();		break;	// メッセージ再生
		case _PHASE_UPDATE_TIME:	_control_UPDATE_TIME();	break;	// 時間更新
		case _PHASE_PRE_MAINMENU:	_control_PRE_MAINMENU();break;	// メインメニュー開始前準備
		case _PHASE_MAINMENU:		_control_MAINMENU();	break;	// メインメニュー
			
			// くじ引かない
		case _PHASE_NOT_HAVE_LOTTERY_TICKET:_control_NOT_HAVE_LOTTERY_TICKET();break;	// メインメニューへ戻る
			
			// くじを引く
		case _PHASE_PRE_SELECT_PLAY_LOTTERY:_control_PRE_SELECT_PLAY_LOTTERY();break;		// 引くくじを選ぶ前の準備
		case _PHASE_SELECT_PLAY_LOTTERY:	_control_SELECT_PLAY_LOTTERY();break;		// 引くくじを選ぶ
		case _PHASE_SELECT_NUM_LOTTERY:		_control_SELECT_NUM_LOTTERY();break;		// 引くくじの数を選ぶ
		case _PHASE_YN_PLAY_LOTTERY:		_control_YN_PLAY_LOTTERY();	break;		// くじを引くか確認
		case _PHASE_PRE_PLAY_LOTTERY:		_control_PRE_PLAY_LOTTERY();		break;		// くじを引く前の準備
		case _PHASE_PLAY_LOTTERY:			_control_PLAY_LOTTERY();			break;		// くじを引く
		case _PHASE_POST_PLAY_LOTTERY:		_control_POST_PLAY_LOTTERY();break;		// くじを引いた後の結果
			
			// 景品を見る
		case _PHASE_SELECT_LOOK_PRIZE:		_control_SELECT_LOOK_PRIZE();break;		// 見る景品を選ぶ
		case _PHASE_LOOK_PRIZE:				_control_LOOK_PRIZE();			break;		// 景品一覧を見る
			
			// 福引きを終了
		case _PHASE_BACK_SELECT_LOTTERY:	_control_BACK_SELECT_LOTTERY();break;		// 抽選くじ選択画面から戻るとき
		case _PHASE_BACK_SELECT_PRIZE:		_control_BACK_SELECT_PRIZE();	break;		// 景品一覧選択画面から戻るとき
		case _PHASE_EXIT:					_control_EXIT();			break;		// 終了
		case _PHASE_DONE:					_control_DONE();			break;		// 完了
		}
		
		if (_backChar != null)		_backChar.control();
		if (_mesWnd != null)		_mesWnd.control();
		if (_yesNoWindow != null)	_yesNoWindow.control();
		
		if (_core != null)			_core.control();
		if (_prizeList != null)		_prizeList.control();
		if (_lotteryMenuList != null)_lotteryMenuList.control();
		if (_playNumMenu != null)	_playNumMenu.control();
		
		if (_gold != null)			_gold.update();
	}
	
	/// <summary>
	/// ロード
	/// </summary>
	private void _changePhase_LOAD()
	{
		// Shows the busy indicator and queues messages, profile files and three sound effects by
		// id. _control_LOAD hides the indicator once ResourceManager reports loading done.
		CommonIndicator.getInstance().show();

		_loadMessage("msg_lottery_jpn.xml");
		
		// chara画像ロード
		ResourceManager.getInstance().loadArray(getRegistFileNameAry(_profFac));
		
		// se読み込み
		AsSoundManager.getInstance().loadSeResource(85, false);
		AsSoundManager.getInstance().loadSeResource(86, false);
		AsSoundManager.getInstance().loadSeResource(87, false);
	}
	
	private void _control_LOAD()
	{
		// Polled every frame; INIT runs only after this check succeeds, because INIT creates clips
		// from the loaded SWFs.
		if (ResourceManager.getInstance().isLoaded(""))
		{
			CommonIndicator.getInstance().hide();
			_changePhase(_PHASE_INIT);
		}
	}
	
	//-------------------------------------------------------------------
	/// <summary>
	/// 初期化
	/// 
	/// </summary>
	private void _changePhase_INIT()
	{
		//--------------------
		// 背景キャラ表示
		_backChar.setBack(_profFac.m_backSwf);
		// The character is placed at x = 292 + 500 = 792, y = 288, and both layers fade in over 6
		// frames.
		_backChar.setChar(_profFac.m_charSwf, new AsPoint(_BACKCHAR_POS_X, 288f));
		_backChar.startFadeIn(_BACKCHAR_FADE_FRAME);
		
		//----------------
		_titleBarMc = ResourceManager.getInstance().createResource("fukubikiWindowMc", RESOURCE_SWF_PATH);
		_titleBarEffector.addChild(_titleBarMc);
		_dispTitle(true);
		
		// The gold counter draws into a placeholder clip inside the title bar and is updated every
		// frame by control().
		_gold = new StatusGoldCounter(_titleBarMc.getChildByTree("titleBarMc.goldLayNull"));
		_gold.update();
		
		MovieClip titleMc = _titleBarMc.getChildByName("titleBarMc") as MovieClip;
		TextControl.setText(titleMc.getChildByTree("textMc.textDt"),_commonMessage.getMessage(0),false,true);
		//戻るボタン
		_backBtn = ButtonManager.getInstance().createButton(titleMc.getChildByName( "backBtn"), new ZnCallback.ButtonCallback( _cbBakcBtn));
		_backBtn.setGlobal(true);
		
		setBackbtnTextById(16);
		_enableBackBtn(false);

		// One list object serves both the ticket choice (type 0) and prize browsing (type 1); each
		// use resets it and sets its mode with setType.
		_lotteryMenuList = new LotteryList(_subMenuEffector, new ScrollViewBase.CallbackFunc(_cbLotteryMenuList), _messageSet);
		
		_menuBtnMc = ResourceManager.getInstance().createResource("fukubikiWindowBtnMc", RESOURCE_SWF_PATH);
		_mainMenuEffector.addChild( _menuBtnMc );
		
		_lotteryBtn = ButtonManager.getInstance().createButton( _menuBtnMc.getChildByName("select1Btn"), new ZnCallback.ButtonCallback( _cbLotteryBtn));
		_prizeBtn   = ButtonManager.getInstance().createButton( _menuBtnMc.getChildByName("select2Btn"), new ZnCallback.ButtonCallback( _cbPrizeBtn));
		TextControl.setIdText(_menuBtnMc.getChildByTree("select1Btn.textMc.textDt"),1336,false,true);
		TextControl.setIdText(_menuBtnMc.getChildByTree("select2Btn.textMc.textDt"),1337,false,true);
		//メインメニューボタン表示			
		_menuBtnAnim(true);
		
		//---------
		_lotteryManager		= new LotteryManager();
		// The lottery box connects asynchronously; _control_INIT waits for isReadyLotteryBox
		// before loading images.
		_lotteryManager.connectLotteryBox(_profFac.m_aaLoto);
		_lotteryManager.setSchedule(_profFac.m_aLotoSchedule);
		
		// Routes the Android back key to _backBtn, so the hardware key follows the same _cbBakcBtn
		// logic and enable state.
		_backkey			= new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_backBtn);
	}
	
	private void _control_INIT()
	{
		if (_lotteryManager.isReadyLotteryBox())
		{
			_changePhase(_PHASE_LOAD_IMAGE);
		}
	}
	
	/// <summary>
	/// LotteryInfoからファイル名をプッシュ
	/// </summary>
	/// <param name="aFile">ファイル名格納先</param>
	/// <param name="lotteryInfo">情報</param>
	private void _pushIconFilenameByLotteryInfo(ArrayList_ aFile, LotteryInfo lotteryInfo)
	{
		// Resolves the prize item's data and queues its icon file. The assert expects every box
		// entry to reference a known item.
		ProfileItemData data		= ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(lotteryInfo.m_item);
		DebugUtil.assert(data != null, "景品データがない : LotteryMenu");
		
		string fileName	= ProfileSystem.m_pItemDataManager.getFileNameFromItemBase(data, 0,true);
		aFile.Add(fileName);
	}
	
	/// <summary>
	/// 画像をロードし
	/// </summary>
	private void _changePhase_LOAD_IMAGE()
	{
		ArrayList_ aFile = new ArrayList_();
		
		// The loop bound is 1, so only lottery index 0 is checked. Its box is queued unless
		// checkValidPeriod returns 2.
		for (Type_s32 i = 0; i < 1; i++)
		{
			if (_lotteryManager.checkValidPeriod(i, false) != 2)
			{
				ArrayList_ aBox	= _lotteryManager.getLotteryBox(i);
				foreach (LotteryInfo lotteryInfo in aBox)
				{
					_pushIconFilenameByLotteryInfo(aFile, lotteryInfo);
					
					// モンスターのアイコン
					if (lotteryInfo.m_monster != null)
					{
						// Monster icon files are also recorded in _aSwfName so that release() can
						// unload them.
						string aFileName = "Monster/" + lotteryInfo.m_monster.m_profSpecies.m_swfName ;
						_aSwfName.Add(aFileName);
						aFile.Add(aFileName);
					}
				}
			}
		}
		
		ResourceManager.getInstance().loadArray(aFile);
	}
	
	private void _control_LOAD_IMAGE()
	{
		// Waits for both the icon files and the sound effects queued in LOAD before the first menu
		// message.
		if (ResourceManager.getInstance().isLoaded("") &&
			AsSoundManager.getInstance().isLoaded())
		{
			_changePhase(_PHASE_PRE_MAINMENU);
		}
	}
	
	/// <summary>
	/// メッセージ設定用の配列（１行分）を作る
	/// </summary>
	/// <param name="array"></param>
	/// <param name="messageId"></param>
	/// <param name="label"></param>
	/// <returns></returns>
	private ArrayList_ _createMessageLabelArrayById(ArrayList_ array, Type_s32 messageId, string label = null)
	{
		//ID取得
		string msg = MessageManager.getInstance().getMessage( messageId);
		return _createMessageLabelArrayByString(array, msg, label);
	}
	
	/// <summary>
	/// メッセージ設定用の配列（１行分）を作る
	/// </summary>
	/// <param name="array"></param>
	/// <param name="msg"></param>
	/// <param name="label"></param>
	/// <returns></returns>
	private ArrayList_ _createMessageLabelArrayByString(ArrayList_ array, string msg, string label = null)
	{
		// A null array starts a new list, so callers can either build fresh or append. A null
		// label falls back to "_normal".
		if (array == null)
		{
			array	= new ArrayList_();
		}
		if (label == null)
		{
			label	= _BACKCHAR_LABEL_NORMAL;
		}
		
		//分割
		ArrayList_ aStr = AScomp.split( msg, "@\n");
		
		//１行ごとに作成
		MessageLabel messageLabel	= null;
		foreach (string str in aStr){
			messageLabel	= new MessageLabel( str, label);
			array.Add( messageLabel);
		}
		return array;
	}
	
	/// <summary>
	/// delegate式メッセージ・シーンからメッセージ再生・メッセージからメッセージを再生させたい場合の専門
	/// </summary>
	/// <param name="aMessageLabel">メッセージ情報</param>
	private void _executeMessage(ArrayList_ aMessageLabel)
	{
		// Plays text without a phase change. Resetting _messageNextPhase makes _procEndDispMessage
		// do nothing when this text ends.
		_setMessageParam(aMessageLabel, false, _profFac.m_charName, _profFac.m_seMessage);
		
		_startDispMessage();
		
		_messageNextPhase	= _PHASE_UNKNOWN;
	}
	
	private void _executeMessageAndChangePhase(ArrayList_ aMessageLabel, bool bWaitKey, Type_s32 nextPhase)
	{
		// The follow-up phase is stored before switching to MESSAGE so _procEndDispMessage can
		// find it. The assert forbids calling this while already in MESSAGE, since _changePhase
		// would ignore that same-phase request.
		_setMessageParam(aMessageLabel, bWaitKey, _profFac.m_charName, _profFac.m_seMessage);
		
		_startDispMessage();
		
		_messageNextPhase	= nextPhase;
		DebugUtil.assert(_phase != _PHASE_MESSAGE, "LotteryMenu.as:615");
		_changePhase(_PHASE_MESSAGE);
	}
	
	/// <summary>
	/// メッセージ再生後処理
	/// </summary>
	override protected void _procEndDispMessage()
	{
		// The pending phase is cleared before changing phase because the new phase's handler may
		// start another message and set a new pending phase, which must not be wiped afterwards.
		if (_messageNextPhase != _PHASE_UNKNOWN)
		{
			Type_s32 phase	= _messageNextPhase;
			_messageNextPhase = _PHASE_UNKNOWN;
			_changePhase(phase);
		}
	}
	
	/// <summary>
	/// MESSAGE has no work of its own; the message window ticks in control(), and the exit comes
	/// from _procEndDispMessage.
	/// </summary>
	private void _changePhase_MESSAGE()
	{
	}
	private void _control_MESSAGE()
	{
	}
	
	private void _changePhase_UPDATE_TIME()
	{
		// Reached after a time-over message. It refreshes the manager's reference time and then
		// shows the menu greeting again.
		_lotteryManager.updateStandardTime();
		
		_changePhase(_PHASE_PRE_MAINMENU);
	}
	private void _control_UPDATE_TIME()
	{
	}
	
	private void _changePhase_PRE_MAINMENU()
	{
		ArrayList_ array = null;
		// The first visit shows message 0. Every later visit shows message 2, because
		// _bMainMessage is set to true at the end of this handler.
		if (_bMainMessage)
		{
			array	= _createMessageLabelArrayByString(null, _messageSet.getMessage(2), null);
		}
		else
		{
			array	= _createMessageLabelArrayByString(null, _messageSet.getMessage(0), null);
		}
		
		// Moves to MESSAGE and then to MAINMENU. _updateTicket runs after the phase has already
		// become MESSAGE, but before the message can finish, so the ticket list is fresh before
		// the menu is usable.
		_executeMessageAndChangePhase(array, false, _PHASE_MAINMENU);
		
		// 福引き券を計算
		_updateTicket();
		
		_bMainMessage		= true;
	}
	
	private void _control_PRE_MAINMENU()
	{
	}
	
	private void _changePhase_MAINMENU()
	{
		// The only place where both menu buttons and the back button are switched on together.
		_enableBackBtn(true);
		_enableMenuBtn(true);
	}
	
	private void _control_MAINMENU()
	{
	}
	
	private void _changePhase_NOT_HAVE_LOTTERY_TICKET()
	{
	}
	/// <summary>
	/// The work sits in the control step rather than the entry handler, so it runs on the first
	/// frame after entering. It then leaves through MESSAGE, so it runs only once.
	/// </summary>
	private void _control_NOT_HAVE_LOTTERY_TICKET()
	{
		ArrayList_ array	= _createMessageLabelArrayByString(null, _messageSet.getMessage(2), null);
		_executeMessageAndChangePhase(array, false, _PHASE_MAINMENU);
	}
	
	/// <summary>
	/// 引くくじを選ぶ前の準備
	/// </summary>
	private void _changePhase_PRE_SELECT_PLAY_LOTTERY()
	{
		// The back button becomes "return" (text 3), and both it and the menu stay disabled until
		// the list finishes opening.
		setBackbtnTextById(3);
		_enableBackBtn(false);
		_enableMenuBtn(false);
		
		if (_lotteryMenuList.isOpened)
		{
			//既にリストが開いている
			_lotteryMenuList.enable(true);
		}
		else
		{
			// The list is rebuilt in ticket mode from _aTicketInfo, skipping tickets whose period
			// check against the device's current epoch time is non-zero. It opens disabled;
			// _control_PRE_SELECT_PLAY_LOTTERY enables it.
			_lotteryMenuList.reset();
			_lotteryMenuList.setType(0, new ScrollViewBase.CallbackFunc(_cbLotteryMenuList));
			for (Type_s32 i = 0; i < _aTicketInfo.Count; i++)
			{
				LotteryTicketInfo aInfo	= _aTicketInfo[i] as LotteryTicketInfo;
				
				//期間外
				if (aInfo.checkValidPeriod(aInfo.m_type, ProfileSystem.getInstance().getNowEpochTime()) != 0)
				{
					continue;
				}
				
				_lotteryMenuList.setItem(aInfo);
			}
			
			_lotteryMenuList.enable(false);
			_lotteryMenuList.open();
		}
	}
	
	private void _control_PRE_SELECT_PLAY_LOTTERY()
	{
		// This keeps calling enable on every frame while the list is open; the calls stop only
		// when a selection changes the phase.
		if (_lotteryMenuList.isOpened)
		{
			_lotteryMenuList.enable(true);
			_enableBackBtn(true);
		}
	}
	
	//-------------------------------------------------------------------
	private void _changePhase_BACK_SELECT_LOTTERY()
	{
		// Restores the main label (text 16) and closes the list; the control step waits for
		// isClosed before the greeting.
		DebugUtil.assert(_lotteryMenuList != null, "フェイズが違う - _PHASE_BACK_SELECT_LOTTERY");
		setBackbtnTextById(16);
		_enableBackBtn(false);
		
		_lotteryMenuList.enable(false);
		_lotteryMenuList.close();
	}
	
	private void _control_BACK_SELECT_LOTTERY()
	{
		if (_lotteryMenuList.isClosed)
		{
			_changePhase(_PHASE_PRE_MAINMENU);
		}
	}
	
	/// <summary>
	/// 福引き種類メニューを選んだとき
	/// </summary>
	/// <param name="itemBase"></param>
	private void _cbLotteryMenuList(ScrollViewItemBase itemBase)
	{
		// Stores the tapped row's ticket info for the checks in SELECT_PLAY_LOTTERY.
		LotteryListItem info		= itemBase as LotteryListItem;
		
		_selectTicketInfo			= info.m_info;
		info.touchEnd();
		
		_changePhase(_PHASE_SELECT_PLAY_LOTTERY);
	}
	
	/// <summary>
	/// 景品メニューを選んだとき
	/// </summary>
	/// <param name="itemBase"></param>
	private void _cbPrizeMenuList(ScrollViewItemBase itemBase)
	{
		// Only the ticket type is kept; LOOK_PRIZE uses it to fetch both the ticket info and its
		// lottery box.
		LotteryListItem info		= itemBase as LotteryListItem;
		
		_lookTargetType				= info.m_info.m_type;
		info.touchEnd();
		
		_changePhase(_PHASE_LOOK_PRIZE);
	}
	
	/// <summary>
	/// 引くくじを選んだ後の処理
	/// </summary>
	private void _changePhase_SELECT_PLAY_LOTTERY()
	{
		// Rejects the choice when no tickets are held: message 3, then NOT_HAVE_LOTTERY_TICKET,
		// then message 2 and MAINMENU. It also rejects a period that has ended by the manager's
		// reference time, which is a different clock from the one used to filter the list.
		_lotteryMenuList.enable(false);
		
		// 福引き券が０なら処理なし
		if (_selectTicketInfo.m_num <= 0)
		{
			ArrayList_ array = _createMessageLabelArrayByString(null, _messageSet.getMessage(3), null);
			_executeMessageAndChangePhase(array, true, _PHASE_NOT_HAVE_LOTTERY_TICKET);
			return;
		}
		
		// 期間割れチェック
		if (_selectTicketInfo.checkValidPeriod(_selectTicketInfo.m_type, _lotteryManager.m_standardUnixTime) != 0)
		{
			_lotteryTimeOver();
			return;
		}
		
		//成功
		_playTargetType				= _selectTicketInfo.m_type;
		
		
		// A count of 1 is only the starting value; the count menu replaces it.
		_lotteryNum					= 1;
		_changePhase(_PHASE_SELECT_NUM_LOTTERY);
	}
	
	/// <summary>
	/// くじを選んだとき
	/// </summary>
	private void _control_SELECT_PLAY_LOTTERY()
	{
	}
	
	/// <summary>
	/// くじの数を選ぶ前の処理
	/// </summary>
	private void _changePhase_SELECT_NUM_LOTTERY()
	{
		// The count menu is created once on the submenu layer and reopened for each ticket choice.
		// It is released in _cleanupExit or release().
		if (_playNumMenu == null)
		{
			_playNumMenu = new LotteryPlayNum(_subMenuEffector, _messageSet);
		}
		_playNumMenu.open(_selectTicketInfo);
	}
	
	private void _control_SELECT_NUM_LOTTERY()
	{
		// A result of -1 means nothing was chosen, and control returns to ticket selection; the
		// list is still open, so it is just re-enabled. Any other count builds the ticket's
		// confirmation text, queues YN after that text, and closes the list.
		if (_playNumMenu.isEnd())
		{
			_enableBackBtn(false);
			Type_s32 nSelectCount 	= _playNumMenu.getSelectCount();
			if (nSelectCount == -1)
			{
				_changePhase(_PHASE_PRE_SELECT_PLAY_LOTTERY);
			}
			else
			{
				_lotteryNum			= nSelectCount;
				ArrayList_ array	= _createMessageLabelArrayByString(null, _getTicketInfo(_playTargetType).getMsgDoPlayLotteryNum(_lotteryNum), null);
				_executeMessageAndChangePhase(array, false, _PHASE_YN_PLAY_LOTTERY);
				
				_lotteryMenuList.close();
			}
		}
	}

	/// <summary>
	/// くじを引くか確認
	/// </summary>
	private void _changePhase_YN_PLAY_LOTTERY()
	{
		// The dialog result is read by polling _bYesNoSelected, which _onEndYN sets.
		_openYesNoWindow();
	}
	
	private void _control_YN_PLAY_LOTTERY()
	{
		if (_bYesNoSelected)
		{
			if (_bYesNoResult)
			{
				_changePhase(_PHASE_PRE_PLAY_LOTTERY);
			}
			else
			{
				// On "no", the message is closed and ticket selection is rebuilt from scratch,
				// because the list was already closed after the count was chosen.
				_mesWnd.close();
				_changePhase(_PHASE_PRE_SELECT_PLAY_LOTTERY);
			}
		}
	}
	
	/// <summary>
	/// くじを引く前の準備
	/// </summary>
	private void _changePhase_PRE_PLAY_LOTTERY()
	{
		// Accepts types 0 to 4, matching the five-entry limit in _updateTicket. News is switched
		// off before the manager starts the draw request.
		if (_playTargetType > -1 && _playTargetType < 5)
		{
			_newsEnableController.enableNews(false);
			
			_lotteryManager.startLottery(_playTargetType, _lotteryNum);
		}
		else
		{
			DebugUtil.assert(false, "選択された福引きタイプが無効 : LotteryMenu - _changePhase_PRE_PLAY_LOTTERY");
		}
	}
	
	private void _control_PRE_PLAY_LOTTERY()
	{
		// Result codes as handled here: 0 keeps waiting. 1 and 2 refresh tickets and show the
		// ticket's play text before the draw. 3 takes the time-over path. -1 shows message 3 and
		// returns to the menu. Anything else trips the assert and waits another frame.
		Type_s32 nRes	= _lotteryManager.isReadyLottery();	//USERのデータが再取得
		switch (nRes)
		{
		case 0:
			break;
		case 1:
		case 2:
			_updateTicket();
			{
				ArrayList_ array	= _createMessageLabelArrayByString(null, _getTicketInfo(_playTargetType).m_msgPlay, null);
				_executeMessageAndChangePhase(array, true, _PHASE_PLAY_LOTTERY);
			}
			break;
		case 3:
			_lotteryTimeOver();
			break;
		case -1:
		{
			ArrayList_ array	= _createMessageLabelArrayByString(null, _messageSet.getMessage(3), null);
			_executeMessageAndChangePhase(array, true, _PHASE_PRE_MAINMENU);
			break;
		}
		default:
			DebugUtil.assert(false, "LotteryMenu.as:897");
			break;
		}
	}
	
	/// <summary>
	/// Shows message 23 and then goes to UPDATE_TIME, which refreshes the reference time and
	/// returns to the greeting.
	/// </summary>
	private void _lotteryTimeOver()
	{
		ArrayList_ array	= _createMessageLabelArrayByString(null, _messageSet.getMessage(23), null);
		// 時間更新にrefreshに強制的に変更
		_executeMessageAndChangePhase(array, true, _PHASE_UPDATE_TIME);
	}
	
	/// <summary>
	/// The title bar slides out while LotteryCore takes over the core and sell-window layers. The
	/// callbacks let the core show or hide the title bar, toggle the back button and request a gold
	/// refresh.
	/// </summary>
	private void _changePhase_PLAY_LOTTERY()
	{
		_dispTitle(false);
		
		string symbol			= _getTicketInfo(_playTargetType).m_symbol;
		_core					= new LotteryCore(_coreEffector, _sellWindowEffector, _messageSet);
		_core.setTitleBarFunc(new ZnCallback.BoolCallback(_dispTitle), new ZnCallback.BoolCallback(_enableBackBtn), new ZnCallback.DefaultCallback(_updateGold));
		_core.run(symbol, _lotteryManager);
	}
	
	private void _control_PLAY_LOTTERY()
	{
		// When the core finishes, news is re-enabled, the core is freed, and APPEVENT_CHANGE_GOLD
		// is dispatched before the result text is chosen. No prize uses message 22, a single
		// result uses its prize tier, and several results use message 21.
		if (_core.isDone())
		{
			_newsEnableController.enableNews(true);
			
			_core.release();
			_core					= null;
			// ゴールドを変更
			CEvent pEvent = new AppEvent(
				"APPEVENT_CHANGE_GOLD",
				null);
			base.dispatchEvent(pEvent);

			string message			= "";
			if (_lotteryManager.m_bGet == false)
			{
				message			= _messageSet.getMessage(22);
			}
			else if (_lotteryManager.m_aResultInfo.Count == 1)
			{
				LotteryResultInfo resultInfo = _lotteryManager.m_aResultInfo[0] as LotteryResultInfo;
				
				
				// ハズレ・あたり時の場合
				Type_s32 nPrizeIdx 	= resultInfo.m_info.m_id - 1;
				string prizeName	= resultInfo.m_info.m_name;
				if (nPrizeIdx == 0)
				{
					// ハズレ
					message = Printf.printf(_messageSet.getMessage(17), prizeName);
				}
				else if (nPrizeIdx == 1 || nPrizeIdx == 2)
				{
					// 当たり
					message = Printf.printf(_messageSet.getMessage(18), nPrizeIdx, prizeName);
				}
				else if (nPrizeIdx == 3 || nPrizeIdx == 4 || nPrizeIdx == 5)
				{
					//豪華
					message = Printf.printf(_messageSet.getMessage(19), nPrizeIdx, prizeName);
				}
				else if (nPrizeIdx == 6)
				{
					//特殊
					message = Printf.printf(_messageSet.getMessage(20), nPrizeIdx, prizeName);
				}
				else
				{
					DebugUtil.assert(false, "LotteryMenu.as:973");
				}
				// Only single-result text goes through ZnUtils.str2zenkaku.
				message = ZnUtils.str2zenkaku(message);
			}
			else
			{
				message		= _messageSet.getMessage(21);
			}
			
			ArrayList_ array	= _createMessageLabelArrayByString(null, message, null);
			_executeMessageAndChangePhase(array, true, _PHASE_POST_PLAY_LOTTERY);
		}
	}
	
	/// <summary>
	/// くじを引いた後の結果
	/// </summary>
	private void _changePhase_POST_PLAY_LOTTERY()
	{
		// Returns straight to the greeting. Because _bMainMessage is already true, that greeting
		// is message 2, and the tickets are recounted.
		_changePhase(_PHASE_PRE_MAINMENU);
	}
	
	private void _control_POST_PLAY_LOTTERY()
	{
		
	}
	
	private void _changePhase_SELECT_LOOK_PRIZE()
	{
		setBackbtnTextById(3);
		_enableBackBtn(false);
		_enableMenuBtn(false);
		
		if (_lotteryMenuList.isOpened)
		{
			//メニューリストが開いている場合	→　BACKボタンで戻るとき
			_lotteryMenuList.enable(true);
		}
		else
		{
			//メニューリストが閉じている場合		→　メインメニューから
			_lotteryMenuList.reset();
			// Same build as the ticket list, but in mode 1 with _cbPrizeMenuList, so a tap opens
			// the prize list instead of the draw flow.
			_lotteryMenuList.setType(1, new ScrollViewBase.CallbackFunc(_cbPrizeMenuList));
			for (Type_s32 i = 0; i < _aTicketInfo.Count; i++)
			{
				LotteryTicketInfo aInfo	= _aTicketInfo[i] as LotteryTicketInfo;
				
				//期間外
				if (aInfo.checkValidPeriod(aInfo.m_type, ProfileSystem.getInstance().getNowEpochTime()) != 0)
				{
					continue;
				}
				
				_lotteryMenuList.setItem(aInfo);
			}
			_lotteryMenuList.enable(false);
			_lotteryMenuList.open();
		}
	}
	
	private void _control_SELECT_LOOK_PRIZE()
	{
		// As with ticket selection, the list and back button are enabled on every frame once the
		// list is open.
		if (_lotteryMenuList.isOpened)
		{
			_lotteryMenuList.enable(true);
			_enableBackBtn(true);
		}
	}
	
	//-------------------------------------------------------------------
	private void _changePhase_BACK_SELECT_PRIZE()
	{
		// Closes the list without restoring the main back label, then waits for isClosed before
		// returning to the greeting.
		DebugUtil.assert( _lotteryMenuList != null, "フェイズが違う - _changePhase_BACK_SELECT_PRIZE");
		
		_enableBackBtn(false);
		_lotteryMenuList.enable(false);
		_lotteryMenuList.close();
	}
	
	private void _control_BACK_SELECT_PRIZE()
	{
		if (_lotteryMenuList.isClosed)
		{
			_changePhase(_PHASE_PRE_MAINMENU);
		}
	}

	//-------------------------------------------------------------------
	private void _changePhase_LOOK_PRIZE()
	{
		// The back button becomes text 10 while browsing. The prize list receives _enableBackBtn
		// so it can lock or unlock back while its detail window is busy.
		setBackbtnTextById(10);
		_prizeList			= new LotteryPrizeList(_prizeListEffector, _detailInfoEffector, new ZnCallback.BoolCallback(_enableBackBtn),_messageSet);
		_prizeList.run( _getTicketInfo( _lookTargetType ), _lotteryManager.getLotteryBox( _lookTargetType));
	}
	
	private void _control_LOOK_PRIZE()
	{
		// When browsing ends, the prize list is freed and control returns to SELECT_LOOK_PRIZE.
		// The menu list is still open there, so it is only re-enabled.
		if (_prizeList.isDone())
		{
			_prizeList.release();
			_prizeList			= null;
			_changePhase(_PHASE_SELECT_LOOK_PRIZE);
		}
	}
	
	//-------------------------------------------------------------------
	private void _changePhase_EXIT()
	{
		// Starts all exit animations at once: title bar and menu "out", character fade-out and
		// message close.
		_dispTitle(false);
		_menuBtnAnim(false);
		
		_backChar.startFadeOut(_BACKCHAR_FADE_FRAME);
		_mesWnd.close();
	}
	
	private void _control_EXIT()
	{
		// Each check returns early, so cleanup waits until both clips reach their "end" label, the
		// message window is closed and the background reports it has ended.
		if (AScomp.currentFrameLabel(_titleBarMc) != "end") {
			return;
		}
		
		if (AScomp.currentFrameLabel(_menuBtnMc)  != "end") {
			return;
		}
		
		if (_mesWnd.isClosed() && _backChar.m_bEnd)
		{
			_cleanupExit();
			_changePhase(_PHASE_DONE);
		}
	}
	
	private void _changePhase_DONE()
	{
	}
	
	private void _control_DONE()
	{
	}
	
	#region [[[ その他関数 ]]]
	
	/// <summary>
	/// 終了後のクリーンアップ
	/// </summary>
	private void _cleanupExit()
	{
		// Frees the menu-side objects and nulls them so release() skips them. The gold counter,
		// back key, dialog, background, message window and layer sprites are left for release().
		if (_playNumMenu != null)
		{
			_playNumMenu.release();
		}
		_playNumMenu		= null;

		if (_lotteryManager != null)
		{
			_lotteryManager.release();
		}
		_lotteryManager		= null;
		
		if (_menuBtnMc != null)
		{
			_menuBtnMc.parent.removeChild(_menuBtnMc);
		}
		_menuBtnMc			= null;
		
		if (_lotteryMenuList != null)
		{
			_lotteryMenuList.release();
		}
		_lotteryMenuList	= null;
		
		if (_lotteryBtn != null)
		{
			ButtonManager.getInstance().delButton( _lotteryBtn, true);
		}
		if (_prizeBtn != null)
		{
			ButtonManager.getInstance().delButton( _prizeBtn, true);
		}
		if (_backBtn != null)
		{
			ButtonManager.getInstance().delButton( _backBtn, true);
		}
		
		_lotteryBtn			= null;
		_prizeBtn			= null;
		_backBtn			= null;
		
		if (_titleBarMc != null)
		{
			_titleBarMc.parent.removeChild(_titleBarMc);
		}
		_titleBarMc			= null;
	}
	#endregion
	
	
	//-------------------------------------------------------------------
	/// <summary>
	/// Yes/Noウィンドウを開く
	/// </summary>
	private void _openYesNoWindow()
	{
		// Any earlier dialog is released first, and both flags are cleared so
		// _control_YN_PLAY_LOTTERY cannot act on a stale answer.
		if (_yesNoWindow != null)
		{
			_yesNoWindow.release();
			_yesNoWindow = null;
		}
		_bYesNoSelected	= false;
		_bYesNoResult	= false;
		
		
		WindowYesNoWindowConfig config	= new WindowYesNoWindowConfig();
		// Builds a two-button dialog from button ids 1 and 2.
		config.addYesNoButton(1, 2);
		
		_yesNoWindow	= new WindowYesNoWindow( config);
		
		_yesNoWindow.addEventListener("APPEVENT_WND_END_CLOSE", _onEndYN );
	}
	
	/// <summary>
	/// The asserts expect exactly one close per dialog. The listener is removed after recording
	/// m_bWasYes, so a further close event would not reach this handler.
	/// </summary>
	private void _onEndYN(CEvent cevent)
	{
		DebugUtil.assert(_yesNoWindow != null, "LotteryMenu.as:1405");
		DebugUtil.assert(_bYesNoSelected == false, "LotteryMenu.as:1408");
		
		_bYesNoSelected = true;
		_bYesNoResult = _yesNoWindow.m_bWasYes;
		
		// Event開放
		_yesNoWindow.removeEventListener("APPEVENT_WND_END_CLOSE", _onEndYN);
	}
	
	/// <summary>
	/// 福引き券の更新
	/// </summary>
	private void _updateTicket()
	{
		// Rebuilds the ticket list from scratch in LotteryUtils order, taking at most five types.
		// Types with no matching schedule are skipped. For example, order [0,2,1] with schedules
		// for types 0 and 1 gives infos for 0 and then 1.
		ArrayList_ aOrder	= LotteryUtils.getLotteryTypeOrder();
		
		//--------------------------
		// ひく福引きの選択メニュー
		_aTicketInfo = new ArrayList_();
		for (Type_s32 i = 0; i < 5; i++)
		{
			if (i >= aOrder.Count)
			{
				break;
			}
			
			//種類
			Type_s32 type = AScomp.toInt(aOrder[i]);
			
			//schedule
			LotterySchedule lotterySchedule = null;
			// Takes the first schedule whose type matches; later duplicates are ignored.
			foreach (LotterySchedule arraySchedule in _profFac.m_aLotoSchedule)
			{
				if (arraySchedule.m_type == type)
				{
					lotterySchedule	= arraySchedule;
					break;
				}
			}
			
			//見つからなかった
			if (lotterySchedule == null)
			{
				continue;
			}
			
			LotteryTicketInfo aInfo	= new LotteryTicketInfo(type, lotterySchedule, _messageSet);
			_aTicketInfo.Add( aInfo);
		}
	}
	
	/// <summary>
	/// 抽選可能なくじが一つでもあれば true
	/// </summary>
	/// <returns></returns>
	private bool _isLotteryPossible()
	{
		// Returns true as soon as any ticket count is above zero; an empty list gives false.
		foreach (LotteryTicketInfo info in _aTicketInfo)
		{
			if (info.m_num > 0)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// LotteryTicketInfo を typeで探す
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	private LotteryTicketInfo _getTicketInfo(Type_s32 type)
	{
		// Returns the first info with the given type, or null. The callers in the draw and prize
		// paths use the result directly, so the type must be present in _aTicketInfo.
		foreach (LotteryTicketInfo info in _aTicketInfo)
		{
			if (info.m_type == type)
			{
				return info;
			}
		}
		return null;
	}
	
	/// <summary>
	/// LotteryTicketInfo を id(itemID)で探す
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	private LotteryTicketInfo _getTicketInfoFromItem(Type_s32 id)
	{
		// Same lookup as _getTicketInfo, but keyed on m_id instead of the type.
		foreach (LotteryTicketInfo info in _aTicketInfo)
		{
			if (info.m_id == id)
			{
				return info;
			}
		}
		return null;
	}
	
	/// <summary>
	/// タイトルバーをスイッチ
	/// </summary>
	/// <param name="bIn"></param>
	private void _dispTitle(bool bIn)
	{
		// Plays "in" or "out" on the title bar; _control_EXIT waits for that clip's "end" label.
		ZnUtils.playLabel(_titleBarMc, bIn ? "in" : "out");
	}
	
	/// <summary>
	/// 戻るボタンのenable/disable
	/// </summary>
	/// <param name="enable"></param>
	private void _enableBackBtn(bool enable)
	{
		// Does nothing before INIT creates the button or after cleanup has deleted it, so
		// callbacks from the core or prize list may call it at any time.
		if (_backBtn != null)
		{
			_backBtn.enable(enable);
		}
	}
	
	private void _updateGold()
	{
		
	}
	
	/// <summary>
	/// There is no null check, so this may only be called once INIT has created _backBtn. Texts
	/// used: 16 main menu, 3 lists, 10 prize view.
	/// </summary>
	private void setBackbtnTextById(Type_s32 msgId)
	{
		// 戻るボタンの文字切り替え処理
		TextControl.setIdText(
			_backBtn.movie.getChildByTree("textMc.textDt"),
			msgId,
			false,
			true);
	}
	
	/// <summary>
	/// メインメニューのアニメ
	/// </summary>
	/// <param name="bIn"></param>
	private void _menuBtnAnim(bool bIn)
	{
		// Menu buttons are disabled before either animation, and only the MAINMENU entry handler
		// turns them back on.
		_enableMenuBtn(false);
		ZnUtils.playLabel(_menuBtnMc, bIn ? "in" : "out");
	}
	
	/// <summary>
	/// メインメニューの選択可能/不可能切り替え
	/// </summary>
	/// <param name="enable"></param>
	private void _enableMenuBtn(bool enable)
	{
		if (_lotteryBtn != null)
		{
			_lotteryBtn.enable(enable);
		}
		if (_prizeBtn != null)
		{
			_prizeBtn.enable(enable);
		}
	}
	
	#region [[[ コールバック ]]]

	/// <summary>
	/// Both button groups are disabled first; phases not listed below leave them disabled. Either
	/// list mode goes to BACK_SELECT_LOTTERY. During count selection, a menu that is still opening
	/// only gets back re-enabled, while an opened menu is closed. The prize view ends its list, and
	/// the main menu shows farewell message 1 and then exits.
	/// </summary>
	private void _cbBakcBtn(ButtonBase button, AsPoint pt)
	{
		_enableBackBtn(false);
		_enableMenuBtn(false);
		switch (_phase)
		{
		case _PHASE_PRE_SELECT_PLAY_LOTTERY:
		case _PHASE_SELECT_LOOK_PRIZE:
			_changePhase(_PHASE_BACK_SELECT_LOTTERY);
			break;
		case _PHASE_SELECT_NUM_LOTTERY:
			if (_playNumMenu != null)
			{
				if (_playNumMenu.m_bOpening)
				{
					_enableBackBtn(true);	// ここでreturn;をすると、ボタン操作不可能になるので使わない
				}
				if (_playNumMenu.m_bOpened)
				{
					DebugUtil.assert(_playNumMenu != null, "_playNumMenuがnull");
					_playNumMenu.close();
				}
			}
			break;
		case _PHASE_LOOK_PRIZE:
			DebugUtil.assert(_prizeList != null, "_prizeListがnull");
			_prizeList.end();
			break;
		case _PHASE_MAINMENU:
		{
			//終了処理へ
			ArrayList_ array	= _createMessageLabelArrayByString(null, _messageSet.getMessage(1), null);
			_executeMessageAndChangePhase(array, true, _PHASE_EXIT);
		}
			break;
		}
	}

	/// <summary>
	/// Closes the greeting before ticket selection so the list doesn't open under a stale message.
	/// </summary>
	private void _cbLotteryBtn(ButtonBase button, AsPoint pt)
	{
		_mesWnd.close();
		_changePhase(_PHASE_PRE_SELECT_PLAY_LOTTERY);
	}
	/// <summary>
	/// Same as the draw button, but enters prize-browsing selection.
	/// </summary>
	private void _cbPrizeBtn(ButtonBase button, AsPoint pt)
	{
		_mesWnd.close();
		_changePhase(_PHASE_SELECT_LOOK_PRIZE);
	}
	#endregion
}
