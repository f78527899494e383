/*
 * Runs a camp shop screen as a phase state machine. start stores the facility profile and enters
 * the load phase. control runs every frame and dispatches on _phase, while _setPhase runs the
 * matching _change method once on each real transition. The shopper picks an entry from a top
 * menu, and an ItemMenuPrice list then reports an event type. Plain items go straight to a network
 * dealing request, while equipment passes through a detail view, optional monster fitting and
 * yes/no confirmations. Network callbacks refresh gold and return to the list through shopkeeper
 * messages; backing out of the top menu closes the screen until m_bEnd reports true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ionic.Zlib;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;

public class ItemShopMenu : CampFacilities
{
	//メニュー表示数
	private const int _NUM_PAGE_ITEM = 4;

	//背景キャラ
    public const string DEFAULT_BACK_SWF = "EventBG_ItemShop001.swf";   //ショップの背景
    public const string DEFAULT_CHAR_SWF = "Merchant.swf";              //店主の絵
    protected const float _CHAR_X = 792.0f;
    protected const int _BACKCHAR_FADE_FRAME = 6;
    protected const string _CHAR_LABEL_NORMAL = "_normal";
    protected const string _CHAR_LABEL_SP = "_sp";
	
	//アイテム価格タイプ
	public const int	PRICE_BUY = 1;
	public const int	PRICE_SELL = 2;
	public const int	PRICE_SELL_EQUIP = 3;
	
	//フェーズ
	protected const int _PHASE_NONE = 0;
	/// <summary>
	/// Set just before each network request; neither control nor _setPhase handles it, so the
	/// screen idles until the request's callback picks the next phase.
	/// </summary>
	protected const int _PHASE_WAIT = 1;
	protected const int _PHASE_LOAD = 2;
	protected const int _PHASE_MESSAGE = 3;
	protected const int _PHASE_MENU_OPEN = 4;
	protected const int _PHASE_MENU = 5;
	protected const int _PHASE_ITEM_LIST = 6;
	protected const int _PHASE_TITLE_DISP = 7;
	protected const int _PHASE_MESSAGE_DISP = 8;
	
	/// <summary>
	/// Both handlers for this phase are empty, so it only waits; cbStartEventScriptEnd is what
	/// moves the flow on.
	/// </summary>
	protected const int _PHASE_EVENT_SCRIPT = 40;
	
	/// <summary>
	/// These four phases have no per-frame handler in control; each of their _change methods moves
	/// straight on to another phase or to _PHASE_WAIT.
	/// </summary>
	protected const int _PHASE_ITEM_DEAL = 51;
	protected const int _PHASE_ITEM_EQUIP_DEAL = 52;
	protected const int _PHASE_BUY_AFTER = 53;
	protected const int _PHASE_SELL_AFTER = 54;
	protected const int _PHASE_ITEM_MENU_UPDATE = 55;
	
	protected const int _PHASE_DETAILEQUIP_OPEN = 60;
	protected const int _PHASE_DETAIL_EQUIP = 61;
	protected const int _PHASE_FITTING_EQUIP = 62;
	protected const int _PHASE_EQUIP_SET_RESULT = 63;
	protected const int _PHASE_YES_NO_MESSAGE = 64;
	
	/// <summary>
	/// _changeClose starts the closing animations and _controlClose waits for them, then sets
	/// _PHASE_NONE.
	/// </summary>
	protected const int _PHASE_CLOSE = 99;
	protected const int _PHASE_END = 100;

	//座標データ定数
	protected static AsPoint _SYSTEM_MENU_POS = new AsPoint(65, 200);
	protected static AsPoint _YN_MENU_POS = new AsPoint(668, 290);
	protected static AsPoint _NUM_MENU_POS = new AsPoint(600, 111);
	protected static AsPoint _ITEM_MENU_POS = new AsPoint(16, 62);
	protected static AsPoint _ITEM_INFO_POS = new AsPoint(623, 62);
	
	//レイヤー
	protected DisplayObjectContainer _parent;
	/// <summary>
	/// Six layers, created and added to _parent in this order by the constructor and removed by
	/// release.
	/// </summary>
	protected Sprite _parentBackChar;
	protected Sprite _paretItemMenu;
	protected Sprite _parentItemList;
	protected Sprite _parentUI;
	protected Sprite _parentMesWnd;
	protected Sprite _parentTitleDisp;
	
	//メニュー表示用
	protected MovieClip _menuMc;
	
	//フェーズ
	protected int _phase;
	//アイテム数
	protected int _numItem;
	
	//選択したメニューのID
	protected int _selectMenuId;
	//メッセージ終了後のフェーズ
	protected int _msgNextPhase;
	//タイトル表示終了後のフェーズ
	protected int _titleNextPhase;
	
	protected int _menuResultId;
	protected int _sellCategory;

	//購入モードか
	protected bool _bBuyMode;
	//工具店モードか
	protected bool _bToolSell;
	//装備品フィッティング
	protected bool _bFitting;
	
	//イン・ステイ・アウトクリップ
	protected InStayOutClip _isoMenu = null;
	
	// 選択されているアイテムプロフィール
	protected ProfileItemData _selectItem;
	//アイテム情報メニュー
	protected ItemMenuPrice _itemMenuPrice;
	
	//選択された装備プロフィール
	protected ProfileEquip _selectEquip;
	//装備品の詳細表示メニュー
	protected EquipItemDetail _equipDetail = null;
	//装備品フィッティングメニュー
	protected ItemMenuFittingEquip _equipFitting = null;

	//詳細メニューで選択されたモンスター
	protected ProfileMonster _selectMonster;
	
	//装備購入時メッセージで使用
	private WindowYesNoWindow _ynWnd = null;
	
	public delegate UnityEngine.Object _createNumMenu_cbDecideSellNumCallback();
	
	// 装備品用
	protected ZnCallback.DefaultCallback _cbEquipDeailDecide = null;
	protected ZnCallback.DefaultCallback _cbEquipDeailCancel = null;
	
	// 購入できるアイテムリスト
	protected ArrayList _aBuyItemList = null;
	
	// ボタンを登録する
	protected HashSet<ButtonBase> _btnHash = null;
	
	/// <summary>
	/// Must be set before entering _PHASE_YES_NO_MESSAGE, because _changeYesNoMessage reads it to
	/// fill the message window.
	/// </summary>
	private string _yesNoText = null;
	
	/// <summary>
	/// もろもろリストの登録
	/// </summary>
	protected ArrayList _A_REPL_INFO = new ArrayList();
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="parent"></param>
	/// <param name="bToolSell"></param>
	public ItemShopMenu(DisplayObjectContainer parent, bool bToolSell) : base()
	{
		// Building any message with /item/, /numItem/ or a price tag calls these callbacks, which
		// re-read _selectItem and _numItem from _itemMenuPrice as a side effect.
		_A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/item/", "g"), _cbReplItem));
		_A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/numItem/", "g"), _cbReplNumItem));
		_A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/buyPrice/", "g"), _cbReplBuyPrice));
		_A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/sellPrice/", "g"), _cbReplSellPrice));
		_A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/monsName/", "g"), _cbRepMonsterName));
		
		_parent = parent;	
		_bToolSell = bToolSell;
		// _PHASE_NONE also makes m_bEnd true until start is called.
		_phase = _PHASE_NONE;
		_parentBackChar = new Sprite(); 
		_paretItemMenu = new Sprite(); 
		_parentItemList = new Sprite(); 
		_parentUI = new Sprite(); 
		_parentMesWnd = new Sprite();
		_parentTitleDisp = new Sprite();
		_parent.addChild(_parentBackChar);
		_parent.addChild(_paretItemMenu);
		_parent.addChild(_parentItemList);
		_parent.addChild(_parentUI);
		_parent.addChild(_parentMesWnd);
		_parent.addChild(_parentTitleDisp);
		_backChar = new BackAndChar(_parentBackChar);
		// The base class's _backChar and _mesWnd are bound to their layers here, so they exist
		// before start runs.
		_mesWnd = new MessageWindow2(_parentMesWnd);
	}
		
	/**
	 * @brief 解放
	 */
	public override void release()
	{
		// Each button is removed from ButtonManager before it is released.
		foreach(ButtonBase btn in _btnHash) 
		{
			ButtonManager.getInstance().delButton(btn, true);
			btn.release();
		}
		
		_btnHash = null;
		
		if (_ynWnd != null)
		{
			_ynWnd.release();
		}
		_ynWnd = null;
		
		if (_equipDetail != null)
		{
			_equipDetail.release();
		}
		_equipDetail = null;
		if (_itemMenuPrice != null)
		{
			_itemMenuPrice.release();
		}
		_itemMenuPrice = null;
		if (_mesWnd != null )
		{
			_mesWnd.release();
		}
		_mesWnd = null;
		if (_backChar != null)
		{
			_backChar.release();
		}
		_backChar = null;
		// Detaches the same six layers the constructor added.
		_parent.removeChild(_parentBackChar);
		_parent.removeChild(_paretItemMenu);
		_parent.removeChild(_parentItemList);
		_parent.removeChild(_parentUI);
		_parent.removeChild(_parentMesWnd);
		_parent.removeChild(_parentTitleDisp);
		
		base.release();
	}
	/**
	 * @brief 制御
	 * @return なし
	 */
	public override void control()
	{
		// Only the current phase's handler runs; the child components below are ticked in every
		// phase so their animations keep moving even while waiting.
		switch (_phase)
		{
		case _PHASE_LOAD:	_controlLoad();	break;
		case _PHASE_MESSAGE:	_controlMessage();	break;
		case _PHASE_TITLE_DISP:	_controlTitleDisp();	break;
		case _PHASE_EVENT_SCRIPT:	_controlEventScript();	break;
		case _PHASE_MENU_OPEN:	_controlItemMenuOpen();	break;
		case _PHASE_MENU:	_controlItemMenu();	break;
		case _PHASE_ITEM_LIST:	_controlItemList();	break;
		case _PHASE_ITEM_DEAL:	_controlItemDeal();	break;
		case _PHASE_ITEM_MENU_UPDATE:	_controlItemUpdate();	break;
		case _PHASE_DETAILEQUIP_OPEN:	_controlEquipDetailOpen();	break;
		case _PHASE_DETAIL_EQUIP:	_controlEquipDetailDeal();	break;
		case _PHASE_FITTING_EQUIP:	_controlFittingMonste();	break;
		case _PHASE_EQUIP_SET_RESULT:	_controlEquipDetailResult(); break;
		case _PHASE_YES_NO_MESSAGE: _controlYesNoMessage(); break;
		
		case _PHASE_CLOSE:	_controlClose();	break;
		}
		if( _itemMenuPrice != null )
		{
			_itemMenuPrice.control();
		}
		if(_equipFitting != null)
		{
			_equipFitting.control();
		}
		if (  _backChar != null )
		{
			_backChar.control();
		}
		if ( _mesWnd != null )
		{
			_mesWnd.control();
		}
		
		if (_ynWnd != null)
		{
			_ynWnd.control();
		}
	}
		
	/**
	 * @brief 開始
	 * @param _profFac
	 * @Return なし
	 */
	public override void start(AreaCampFacilitiesProfile profFac )
	{
		_profFac = profFac;
		_aBuyItemList = profFac.m_aItem;
		// Entering _PHASE_LOAD runs _changeLoad, which queues every resource the screen needs.
		_setPhase(_PHASE_LOAD);
	}
	
	/**
	 * @brief ロード切り替え
	 * @return なし
	 */
	protected void _changeLoad()
	{
		// The indicator stays up until _controlLoad sees loading finished.
		CommonIndicator.getInstance().show();
		
		_loadMessage("msg_itemshop_jpn.xml");
		
		ResourceManager.getInstance().load("UserInterface/UI_EquipItemDetail.swf" , null, null, false);
		ResourceManager.getInstance().load("UserInterface/UI_SystemMenu.swf" , null, null, false);
		
		// The shop swf holds ItemShopMenuMc, which createUI instantiates.
		ResourceManager.getInstance().load(getFileName, null, null, false);
		ResourceManager.getInstance().loadArray( getRegistFileNameAry(_profFac) );
	}
	/**
	 * @brief ロードの制御
	 * @return なし
	 */
	protected void _controlLoad()
	{
		// Polled each frame. _start runs once, because it ends in _startMessage, which moves the
		// phase away from loading.
		if(ResourceManager.getInstance().isLoaded(""))
		{
			CommonIndicator.getInstance().hide();
			_start();
		}
	}
	/**
	 * @brief スタート
	 * @return なし
	 */
	protected void _start()
	{
		// Paired with the pop in _controlClose.
		ButtonManager.getInstance().push();
		
		createUI();
		
		_sellCategory = 0;

		// とりあえず初期化
		_selectItem = null;
        // 店主の表示位置
		AsPoint pos = new AsPoint(_CHAR_X, 288);
		
		// 背景を初期化
		_backChar.setBack(_profFac.m_backSwf);
        _backChar.setChar(_profFac.m_charSwf, pos, null, false);
        _backChar.startFadeIn(_BACKCHAR_FADE_FRAME);
        _btnHash = new HashSet<ButtonBase>();
		
        // The button id becomes _selectMenuId and is passed to ItemMenuPrice.open, so ids 1, 2 and
        // 3 match PRICE_BUY, PRICE_SELL and PRICE_SELL_EQUIP; id 1 is also what the deal phases
        // treat as buying.
        ButtonBase btn1 = ButtonManager.getInstance().createButton(_menuMc.getChildByTree("baseMc.MenuBtn1") , cbMenuButton, null, null);
        btn1.setId(1);
		_btnHash.Add(btn1);
		
		// In tool-shop mode only the first button is registered; the other two are shown at their
		// "disable" label and never enter _btnHash.
		if( !_bToolSell )
		{
			ButtonBase btn2 = ButtonManager.getInstance().createButton(_menuMc.getChildByTree("baseMc.MenuBtn2") , cbMenuButton, null, null);
        	btn2.setId(2);
			_btnHash.Add(btn2);
			
			ButtonBase btn3 = ButtonManager.getInstance().createButton(_menuMc.getChildByTree("baseMc.MenuBtn3") , cbMenuButton, null, null);
        	btn3.setId(3);
			_btnHash.Add(btn3);
		}
		else
		{
			ZnUtils.StopLabel(_menuMc.getChildByTree("baseMc.MenuBtn2"), "disable");
			ZnUtils.StopLabel(_menuMc.getChildByTree("baseMc.MenuBtn3"), "disable");
		}
		
		if( _itemMenuPrice != null )
		{
			_itemMenuPrice.release();
		}
		// Replaces any list left over from dispItemList.
		_itemMenuPrice = new ItemMenuPrice(_parentItemList, _parentUI, _aBuyItemList, new ZnCallback.ButtonCallback(_cbBackButton), _messageSet);
		_equipDetail = new EquipItemDetail(_parentUI, false, true, false, null);
		// Buttons stay disabled until _changeItemMenu runs after the menu has slid in.
		setMenuButtonEnable(false);
		_startSelectMenu(true);
 	}
	/**
	 * @brief 終了していいかの判定 
	 * @return 終了していいかどうか
	 */
	public override bool m_bEnd
	{
		get
		{
			// True before start and again after _controlClose finishes.
			return (_phase == _PHASE_NONE);
		}
	}
	/**
	 * @brief ファイル一覧を取得
	 * @return ファイル一覧
	 */
	public static ArrayList getRegistFileNameAry( AreaCampFacilitiesProfile profFac )
	{
		// A null profile yields an empty list rather than null.
		if(profFac != null)
		{
			ArrayList aPath = new ArrayList( new string[] {  profFac.m_backSwf, profFac.m_charSwf} );
			aPath.AddRange( BackAndChar.getRegistFileNameArray());
			
			return aPath;
		}
		return new ArrayList();
	}
	public static string getFileName
	{
		get
		{
			return "main/areamap_ItemShop.swf";
		}
	}
	
	/// <summary>
	/// フェーズを変更
	/// </summary>
	/// <param name="phase"></param>
	protected void _setPhase(int phase)
	{
		// Re-requesting the current phase is ignored. A message that returns to _PHASE_ITEM_LIST
		// still re-runs _changeItemList, because the phase is _PHASE_MESSAGE at that moment, so
		// the list is reopened.
		if(_phase != phase)
		{
			_phase = phase;
			switch(_phase)
			{
	        case _PHASE_LOAD:	_changeLoad();	break;
			case _PHASE_MESSAGE:	_changeMessage();	break;
			case _PHASE_TITLE_DISP:	_changeTitleDisp();	break;
			case _PHASE_EVENT_SCRIPT:	_changeEventScript();	break;
			case _PHASE_MENU_OPEN:	_changeItemMenuOpen();	break;
			case _PHASE_MENU:	_changeItemMenu();	break;
			case _PHASE_ITEM_LIST:	_changeItemList();	break;
			case _PHASE_ITEM_DEAL:	_changeItemDeal();	break;
			case _PHASE_ITEM_EQUIP_DEAL:	_changeEquipDeal();	break;
			case _PHASE_BUY_AFTER:	_changeBuyAfter();	break;
			case _PHASE_SELL_AFTER:	_changeSellAfter();	break;
			case _PHASE_ITEM_MENU_UPDATE:	_changeItemUpdate();	break;
			
			case _PHASE_DETAILEQUIP_OPEN:	_changeEquipDetailOpen();	break;
			case _PHASE_DETAIL_EQUIP:	_changeEquipDetailDeal();	break;
			case _PHASE_FITTING_EQUIP:	_changeFittingMonster();	break;
			case _PHASE_EQUIP_SET_RESULT:	_changeEquipDetailResult();	break;
			case _PHASE_YES_NO_MESSAGE:	_changeYesNoMessage();	break;
			
			case _PHASE_CLOSE:	_changeClose();	break;
			}
		}
	}
	/**
	 * @brief メッセージラベルの作成
	 * @param msgNo メッセージ番号
	 * @param label キャララベル
	 * @return 作成したメッセージラベル
	 */
	protected ArrayList _createMessageLabelAryByMsgNo(int msgNo, string label)
	{
		// The message number is looked up, its placeholders are replaced, and it is split into
		// labels for the given character label.
		string message = _messageSet.getMessage(msgNo);
		// #### ここから置換 ####
		message = MessageUtil.keywordReplace(message, _A_REPL_INFO);
		
		return MessageUtil.createMessageLabelAry(message, label);
	}
	/// <summary>
	/// 商品名に置換
	/// </summary>
	/// <returns></returns>
	protected string _cbReplItem()
	{
		// Also refreshes _selectItem and _numItem; an empty string is returned when nothing is
		// selected.
		_selectItem = _itemMenuPrice.selectItem();
		_numItem = _itemMenuPrice.itemNum();

		if(_selectItem != null)
		{
			return ProfileSystem.m_pItemDataManager.getItemNameFromId(_selectItem.m_category, _selectItem.m_id);
		}
		return string.Empty;
	}
	/// <summary>
	/// 個数に置換
	/// </summary>
	/// <returns></returns>
	protected string _cbReplNumItem()
	{
		_numItem = _itemMenuPrice.itemNum();
		return ZnUtils.str2zenkaku(Printf.printf("%d",_numItem));
	}
	/// <summary>
	/// 購入価格に置換
	/// </summary>
	/// <returns></returns>
	protected string _cbReplBuyPrice()
	{
		_selectItem = _itemMenuPrice.selectItem();
		_numItem = _itemMenuPrice.itemNum();

		if(_selectItem != null)
		{
			// Total is unit price times quantity, e.g. a price of 120 with quantity 3 gives 360,
			// which is then passed through ZnUtils.str2zenkaku.
			return ZnUtils.str2zenkaku(Printf.printf("%d", _getItemPrice(_selectItem, true) * _numItem));
		}
		return string.Empty;
	}
	/// <summary>
	/// 売却価格に置換
	/// </summary>
	/// <returns></returns>
	protected string _cbReplSellPrice()
	{
		_selectItem = _itemMenuPrice.selectItem();
		_numItem = _itemMenuPrice.itemNum();

		if(_selectItem != null)
		{
			return ZnUtils.str2zenkaku(Printf.printf("%d", _getItemPrice(_selectItem, false) * _numItem));
		}
		return string.Empty;
	}
	/// <summary>
	/// モンスター名に変換
	/// </summary>
	/// <returns></returns>
	protected string _cbRepMonsterName()
	{
		if(_selectMonster != null)
		{
			return _selectMonster.m_nick;
		}
		return string.Empty;
	}
	/// <summary>
	/// メッセージを開始
	/// </summary>
	/// <param name="aML"></param>
	/// <param name="bWaitKey"></param>
	/// <param name="nextPhase"></param>
	protected void _startMessage(ArrayList aML, bool bWaitKey, int nextPhase)
	{
		// The back button is disabled for the whole message and re-enabled in _procEndDispMessage.
		_setMessageParam(aML, bWaitKey, _profFac.m_charName, _profFac.m_seMessage);
		_msgNextPhase = nextPhase;
		_itemMenuPrice.backButtonEnable(false);
		_setPhase(_PHASE_MESSAGE);
	}
	
	// フェーズ切り替え
	protected void _changeMessage()
	{
		_startDispMessage();
	}
	// フェーズの制御
	protected void _controlMessage()
	{
	}
	
	// メッセージが終わった時の処理
	protected override void _procEndDispMessage()
	{
		
		//メニューを開く時以外はメッセージを消す
		if( _msgNextPhase != _PHASE_MENU_OPEN)
		{
			_mesWnd.close(null);
		}
		_itemMenuPrice.backButtonEnable(true);
		_setPhase(_msgNextPhase);
	}
	
	/**
	 * @brief タイトル表示開始
	 * @param nextPhase 終了後の移行フェーズ
	 * @return なし
	 */
	protected void _startTitleDisp(int nextPhase)
	{
        _titleNextPhase = nextPhase;
		_setPhase(_PHASE_TITLE_DISP);
	}
	
	// フェーズ切り替え
	protected void _changeTitleDisp()
	{
        PlayerProfileManager.getInstance().openNewTitle(_parentTitleDisp);
	}
	protected void _controlTitleDisp()
	{
        if (PlayerProfileManager.getInstance().newTitleEnd())
		{	
			_setPhase(_titleNextPhase);
		} 
	}
	/// <summary>
	/// The label is returned unchanged and preLabel is ignored.
	/// </summary>
	protected override string _adjustCharLabel(string label, string preLabel)
	{
		return label;
	}
	
	// アイテムの買い物
	private void _buyItem()
	{
		_setPhase(_PHASE_WAIT);
		// The final argument is 0 for buying and 1 for selling in both dealing requests.
		NetMediator.getInstance().request(new NetTaskItemDealing(_cbRecvItemDealingBuy, _selectItem.m_category, _selectItem.m_id, _numItem, 0));
	}
	protected void _cbRecvItemDealingBuy(NetResult ret)
	{
		// Buying goes straight to _PHASE_BUY_AFTER, while selling first shows the new-title
		// display.
		_dispatchChangeGold();
		_setPhase(_PHASE_BUY_AFTER);
	}
	
	// アイテムの売却
	protected void _sellItem()
	{
		_setPhase(_PHASE_WAIT);
		NetMediator.getInstance().request(new NetTaskItemDealing(_cbRecvItemDealingSell, _selectItem.m_category, _selectItem.m_id, _numItem, 1));
	}
	
	protected void _cbRecvItemDealingSell(NetResult ret)
	{
		_dispatchChangeGold();
        _startTitleDisp(_PHASE_SELL_AFTER);
	}

	// 装備品の購入
	private void _buyEquip()
	{
		// Equipment is always bought one piece at a time.
		_numItem = 1;
		
		_setPhase(_PHASE_WAIT);
		// Buying sends an empty unique-id list, while selling sends -1 for the item id and count
		// together with the ids.
		NetMediator.getInstance().request(new NetTaskEquipDealing(_cbRecvEquipDealingBuy, _selectItem.m_id, _numItem, new ArrayList(), 0));
	}
	/// <summary>
	/// Returns an empty list when the purchase may proceed, otherwise the shopkeeper's refusal. If
	/// both checks fail, message 6 wins because it is assigned last; e.g. 50 of 50 slots used and
	/// gold 100 below a price of 300 gives message 6.
	/// </summary>
	protected ArrayList _checkBuyEquip()
	{
        int numEqip = ProfileSystem.m_profileUser.m_aEquipItem.Count;
        ArrayList aLabel = new ArrayList();
        if (numEqip >= ProfileSystem.m_profileUser.m_equipMax)
        {
            aLabel = _createMessageLabelAryByMsgNo(7, _CHAR_LABEL_NORMAL);
		}
        
        if (ProfileSystem.m_profileUser.m_gold < _selectItem.m_buy)
        {
            aLabel = _createMessageLabelAryByMsgNo(6, _CHAR_LABEL_NORMAL);
		}
		return aLabel;
	}
	
	protected void _cbRecvEquipDealingBuy(NetResult ret)
	{
		_selectEquip = new ProfileEquip();
		// The first dealt equipment replaces the dummy profile, so a later equip request sends the
		// server's real unique id instead of -1.
		_selectEquip.setProfile((ret.data["aDealingEquip"] as ArrayList)[0] as Hashtable);
		_dispatchChangeGold();
		_startTitleDisp(_PHASE_BUY_AFTER);
	}
	private void _sellEquip()
	{
		// 売却する装備品IDの取得
		ArrayList aEquipSellList = _itemMenuPrice.aSellsEquip();
		ArrayList aEquipUniqueIdList = new ArrayList();
		foreach (ProfileEquip prof in aEquipSellList) {
			aEquipUniqueIdList.Add(prof.m_uniqueId);
		}
		
		_setPhase(_PHASE_WAIT);		
		NetMediator.getInstance().request(new NetTaskEquipDealing(_cbRecvEquipDealingSell, -1, -1, aEquipUniqueIdList, 1));
	}
	protected void _cbRecvEquipDealingSell(NetResult ret)
	{
		_dispatchChangeGold();
		_startTitleDisp(_PHASE_SELL_AFTER);
	}
	/**
	 * @brief 価格を取得
	 * @param profile 対象プロフィール
	 * @param bBuy 購入か
	 * @return 価格
	 */
	protected int _getItemPrice(ProfileItemData profile, bool bBuy)
	{
		// A null profile prices at 0.
		if(profile == null)
		{
			return 0;
		}
		
		if(bBuy)
		{
			return profile.m_buy;
		}
		else
		{
			return profile.m_sell;
		}
	}
	
	/**
	 * @brief 装備品を装備する
	 * @param なし
	 * @return なし
	 */
	protected void _setEquip()
	{
		_setPhase(_PHASE_WAIT);
		// Needs both _selectMonster and _selectEquip, which are set by the fitting flow and the
		// purchase callback.
		NetMediator.getInstance().request(new NetTaskSetEquip(_cbRecvSetEquip,_selectMonster.m_uniqId,_selectEquip.m_uniqueId));
	}
	protected void _cbRecvSetEquip(NetResult ret)
	{
		_startTitleDisp(_PHASE_EQUIP_SET_RESULT);
	}
	
	/**
	 * @brief メニューを表示する
	 * @param bFirst 一番最初の挨拶か
	 * @return なし
	 */
	protected void _startSelectMenu(bool bFirst)
	{
		// Message 0 is the first greeting and message 1 is used on returning to the menu.
		int msgNo = bFirst?0:1;	
		ArrayList ary = _createMessageLabelAryByMsgNo(msgNo, _CHAR_LABEL_NORMAL);

		_startMessage(ary, false, _PHASE_MENU_OPEN);
	}
	
	/// <summary>
	/// メニューが開いた
	/// </summary>
	protected void _changeItemMenuOpen()
	{
		// The back button text is 16 on the top menu, 3 in the list and 6 in the equipment detail.
		_itemMenuPrice.setBackBtnTextById(16);
		_itemMenuPrice.backButtonEnable(false);
		setMenuButtonEnable(false);
		_isoMenu.startIn(null);
	}
	/// <summary>
	/// 開始の制御
	/// </summary>
	protected void _controlItemMenuOpen()
	{
		//メニュー表示完了とメッセージ終了でメニューへ移行する。
		if(_isoMenu.m_bStay && _mesWnd.isMessageEnd())
		{
			_setPhase(_PHASE_MENU);
		}
	}
	
	/// <summary>
	/// メニューが開いたら
	/// </summary>
	protected void _changeItemMenu()
	{
		_itemMenuPrice.backButtonEnable(true);
		setMenuButtonEnable(true);
		// -1 means no menu button has been pressed yet; cbMenuButton sets the real id.
		_selectMenuId = -1;
	}
	/// <summary>
	/// メニューなら
	/// </summary>
	protected void _controlItemMenu()
	{
		//アイテムメニュー表示
		if(_selectMenuId != -1 && _isoMenu.m_bEnd)
		{
			setMenuButtonEnable(false);
			_setPhase(_PHASE_ITEM_LIST);
		}
	}
	protected void _changeItemList()
	{
		_itemMenuPrice.open(_selectMenuId);
		_itemMenuPrice.setBackBtnTextById(3);
	}
	protected void _controlItemList()
	{
		// Any other event type leaves the phase unchanged, so the list keeps waiting. The three
		// refusal messages all return to _PHASE_ITEM_LIST, which reopens the list.
		switch (_itemMenuPrice.m_eventType)
		{
		case 1:
			//アイテムなら
			_setPhase(_PHASE_ITEM_DEAL);
			break;
		case 2:
			//装備品なら
			_setPhase(_PHASE_ITEM_EQUIP_DEAL);
			break;
		case 30:
			// 所持アイテムが満杯だったら
            ArrayList ary = _createMessageLabelAryByMsgNo(7, _CHAR_LABEL_NORMAL);
			_startMessage(ary, true, _PHASE_ITEM_LIST);
			break;
		case 10:
			// 所持金がたりなかったら
            ArrayList ary1 = _createMessageLabelAryByMsgNo(6, _CHAR_LABEL_NORMAL);
			_startMessage(ary1, true, _PHASE_ITEM_LIST);
			break;
		case 20:
			// 売るアイテムがなかったら
            ArrayList ary2 = _createMessageLabelAryByMsgNo(14, _CHAR_LABEL_NORMAL);
			_startMessage(ary2, true, _PHASE_ITEM_LIST);
			break;
		}
	}

	/// <summary>
	/// アイテムの処理
	/// </summary>
	protected void _changeItemDeal()
	{
		_selectItem = null;
		_selectItem = _itemMenuPrice.selectItem();
		_numItem = _itemMenuPrice.itemNum();
		if(_selectMenuId == 1)
		{
			// When buying, a matching event script (event 227 whose first parameter equals the
			// item's spec id) runs first and the purchase resumes in cbStartEventScriptEnd;
			// otherwise the buy request is sent at once.
			if(EventScriptManager.getInstance().checkStart(cbStartEventScriptEnd, 227, delegate(uint eventId, ArrayList aParam)
			{
				return AScomp.toInt(aParam[0]) == _selectItem.m_spec.m_itemId;
			}, null))
			{
				_setPhase(_PHASE_EVENT_SCRIPT);
			}
			else
			{
				_buyItem();
			}
		}
		else 
		{
			_sellItem();
		}
	}
	
	protected void _controlItemDeal()
	{
	}
	
	/// <summary>
	/// 装備品の購入と売却
	/// </summary>
	protected void _changeEquipDeal()
	{
		// For buying, a dummy profile with uniqueId -1 lets the detail view show the catalogue
		// item before it is owned.
		if(_selectMenuId == 1)
		{
			_selectItem = _itemMenuPrice.selectItem();
			
			//ダミーのプロフィールを作成
			Hashtable param = new Hashtable();
			param["uniqueId"] = -1;
			param["equipInfoId"] = _selectItem.m_id;
			param["aAugments"] = new ArrayList();
			param["getDate"] = 0;
			_selectEquip = new ProfileEquip();
			_selectEquip.setProfile(param);
			_setPhase(_PHASE_DETAILEQUIP_OPEN);
		}
		else 
		{
			_sellEquip();
		}
	}
	protected void _changeEquipDetailOpen()
	{
		_equipDetail.open(_selectEquip);
	}
	protected void _controlEquipDetailOpen()
	{
		if (_equipDetail.m_bStay)
		{
			_setPhase(_PHASE_DETAIL_EQUIP);
		}
	}
	protected void _changeEquipDetailDeal()
	{
		_itemMenuPrice.backButtonEnable(true);
		_itemMenuPrice.setBackBtnTextById(6);
	}
	protected void _controlEquipDetailDeal()
	{
		// m_selectId stays -1 until a detail button is chosen, so this polls each frame.
		if( _equipDetail.m_selectId != -1 )
		{
			_bFitting = false;
			// The id is copied before closing the detail view.
			int bSelectId = _equipDetail.m_selectId;
			_equipDetail.close(null);
			
            if (bSelectId == EquipItemDetail.SELECT_BUTTON_BUY)
            {
				// 決定ボタンが押された場合、
				ArrayList buyEquip = _checkBuyEquip();
				// 購入できるかチェック
				if ( buyEquip.Count == 0 )
				{
					// OKだった場合、
					ArrayList money = _createMessageLabelAryByMsgNo(8, _CHAR_LABEL_NORMAL);
					MessageLabel ml = AScomp.shift(money) as MessageLabel;
					string text = ml.m_message;
					// Only the first label of message 8 is used, as the yes/no prompt text.
					startYesNoWindowMessage(text, _cbEquipDealGoldMessageYes, _cbEquipDealGoldMessageNo);
				}
				else
				{
					// On refusal the message returns to reopen the detail view.
					_startMessage(buyEquip, true, _PHASE_DETAILEQUIP_OPEN);
				}
            }
            else if (bSelectId == EquipItemDetail.SELECT_BUTTON_FITTING)
            {
				//フィッティングなら
				_bFitting = true;
				// Fitting sets _bFitting, which later makes _changeBuyAfter equip the already
				// chosen monster directly.
				_cbEquipDeailDecide = _cbFittingSelectYes;
				_cbEquipDeailCancel = _cbFittingSelectNo;
				_setPhase(_PHASE_FITTING_EQUIP);
            }
            else if (bSelectId == EquipItemDetail.SELECT_BUTTON_BACK)
            {
				//戻るならアイテムリストへ
				_setPhase(_PHASE_ITEM_LIST);
            }
		}
	}
	protected void _changeFittingMonster()
	{
		_itemMenuPrice.backButtonEnable(true);
		_selectMonster = null;
		// The fitting menu is created once and reused; resetFlag clears its click state when the
		// phase is re-entered, e.g. after a refusal message.
		if(_equipFitting == null)
		{
			_equipFitting = new ItemMenuFittingEquip(_parentUI, _selectEquip, _commonMessage, _bFitting);
		}
		_equipFitting.resetFlag();
	}
	protected void _controlFittingMonste()
	{
		// Cancel waits for the close animation (m_End) before calling the cancel callback and
		// releasing. Fitting mode keeps the menu open and decides with the current monster.
		// Otherwise the menu is closed and, once finished, the chosen monster is stored and decide
		// runs unless it was cancelled.
		if(_equipFitting != null && _equipFitting.m_ClickEnd)
		{
			if(_equipFitting.m_bCancel)
			{
				//戻るで終了
				_equipFitting.close(null);
				if(_equipFitting.m_End)
				{
					_cbEquipDeailCancel();	
					_equipFitting.release();
					_equipFitting = null;
				}
			}
			else if(_bFitting)
			{
				//選択しているモンスターを保存
				_selectMonster = _equipFitting.m_SelectMons;
				_cbEquipDeailDecide(); 
			}
			else
			{
				//戻るで終了
				_equipFitting.close(null);
				if(_equipFitting.m_End)
				{
					//装備付け外しする相手を保存
					_selectMonster = _equipFitting.m_SelectMons;
					if(!_equipFitting.m_bCancel)
					{
						_cbEquipDeailDecide(); 
					}
					_equipFitting.release();
					_equipFitting = null;
				}
			}
		}
	}
	/// <summary>
	/// Yes&Noウィンドウ付きのメッセージを開始する
	/// </summary>
	/// <param name="text"></param>
	/// <param name="cbDecide"></param>
	/// <param name="cbCancel"></param>
	protected void startYesNoWindowMessage(string text, ZnCallback.DefaultCallback cbDecide, ZnCallback.DefaultCallback cbCancel)
	{
		// Both callbacks are stored before the phase change, since _controlYesNoMessage calls one
		// of them.
		_itemMenuPrice.backButtonEnable(false);
		_yesNoText = text;
		_cbEquipDeailDecide = cbDecide;
		_cbEquipDeailCancel = cbCancel;
		_setPhase(_PHASE_YES_NO_MESSAGE);
	}
	
	/// <summary>
	/// Yes&No化された時のフェーズ
	/// </summary>
	protected void _changeYesNoMessage()
	{
		//ウィンドウの表示
		_ynWnd = new WindowYesNoWindow(new WindowYesNoWindowConfig()
		               .addParent(_parentUI)
		               .addYesNoButton(1,2)
		               .addClickedCallback(cbYesNoClick)
					   .addAutoClose(false)
		               );
		
		//メッセージ読みきり
		_mesWnd.startMessage(new AsPoint(0, 0), false, _profFac.m_charName, new ArrayList( new string[] {_yesNoText}), _profFac.m_seMessage, false, null, null);
	}
	/// <summary>
	/// Yes&Noメッセージの片づけ
	/// </summary>
	protected void _controlYesNoMessage()
	{
		//Yes&Noボタンが押された時に片づける
		if(_ynWnd != null && _ynWnd.m_bClosed)
		{
			// The answer is read before release, since the window is discarded next.
			bool wasYes = _ynWnd.m_bWasYes;
			
			_ynWnd.release();
			_ynWnd = null;
			
			//押されたボタンに応じたコールバックを呼び出す。
			if(wasYes)
			{
				_cbEquipDeailDecide();
			}
			else
			{
				_cbEquipDeailCancel();	
			}
		}
	}
	/// <summary>
	/// Yes&Noボタンが押された時の操作
	/// </summary>
	/// <param name="wnd"></param>
	protected void cbYesNoClick(WindowYesNoWindow wnd)
	{
		_ynWnd.close();
		// The prompt in the message window closes together with the buttons.
		_mesWnd.close(null);
	}
	/// <summary>
	/// 装備した結果の表示
	/// </summary>
	protected void _changeEquipDetailResult()
	{
		// Common message 6 has its placeholders replaced, e.g. /monsName/ becomes _selectMonster's
		// nick.
		string text = _commonMessage.getMessage(6);
		text = MessageUtil.keywordReplace(text, _A_REPL_INFO);
		_ynWnd = new WindowYesNoWindow(new WindowYesNoWindowConfig()
			.addCloseButton(10)
			.addClickedCallback(_cbResultYesNo)
			.addAutoClose(false)
			.addTexts( new string[] {text} ));
	}
	protected void _controlEquipDetailResult()
	{
		if(_ynWnd != null && _ynWnd.m_bClosed)
		{
			_ynWnd.release();
			_ynWnd = null;
			// Once the result window has closed, message 3 is shown and the flow returns to the
			// list.
			ArrayList ary = _createMessageLabelAryByMsgNo( 3, _CHAR_LABEL_NORMAL );
			_startMessage(ary, true, _PHASE_ITEM_LIST);
		}
	}
	protected void _cbResultYesNo(WindowYesNoWindow wnd)
	{
		_ynWnd.close();
	}
	/// <summary>
	/// 購入して終了する処理
	/// </summary>
	protected void _changeBuyAfter()
	{
		// For items of category 12, the player gets a yes/no offer to equip a monster; other
		// purchases just show message 9.
		if( _selectItem.m_category == 12 )
		{
			ArrayList ary = _createMessageLabelAryByMsgNo( 10, _CHAR_LABEL_NORMAL );
			MessageLabel ml = AScomp.shift(ary) as MessageLabel;
			string text = ml.m_message;
			ZnCallback.DefaultCallback yesCallback, noCallback;
			noCallback = _cbEquipSetMonsterNo;
			// If a monster was chosen during fitting, yes equips it directly; otherwise yes opens
			// the fitting menu to choose one.
			if(_bFitting)
			{
				yesCallback = _cbFitingEquipSetMonsterYes;
			}
			else
			{
				yesCallback = _cbBuyEquipSetMonsterYes;
			}
			startYesNoWindowMessage(text, yesCallback, noCallback);
		}
		else
		{
			ArrayList ary = _createMessageLabelAryByMsgNo( 9, _CHAR_LABEL_NORMAL );
			_startMessage(ary, true, _PHASE_ITEM_LIST);
		}
	}
	/// <summary>
	/// 売却して終了する処理
	/// </summary>
	protected void _changeSellAfter()
	{
		ArrayList ary = _createMessageLabelAryByMsgNo( 18, _CHAR_LABEL_NORMAL );
		_startMessage(ary, true, _PHASE_ITEM_LIST);
	}
	
	/// <summary>
	/// メニューリスト再表示
	/// </summary>
	protected void _changeItemUpdate()
	{
		// The list is refreshed, and on the next tick _controlItemUpdate returns to the list
		// phase.
		_itemMenuPrice.update();
	}
	protected void _controlItemUpdate()
	{
		_setPhase(_PHASE_ITEM_LIST); 
	}
	
	protected void _changeClose()
	{
		// Starts every closing animation at once; _controlClose waits for all four.
		_backChar.startFadeOut(_BACKCHAR_FADE_FRAME);
		_isoMenu.startOut(null);
		_mesWnd.close(null);
		
		if(_itemMenuPrice != null)
		{
			_itemMenuPrice.titleClose();
		}
	}
	protected void _controlClose()
	{
		// Only when everything has finished are the buttons popped and the list released, and
		// _PHASE_NONE is set so m_bEnd turns true.
		if(_mesWnd.isClosed() && _isoMenu.m_bEnd && _backChar.m_bEnd && _itemMenuPrice.m_TitleEnd)
		{
			ButtonManager.getInstance().pop();
			if(_itemMenuPrice != null)
			{
				_itemMenuPrice.release();
			}
 			_setPhase(_PHASE_NONE);
		}
	}
	
	private void _changeEventScript()
	{}
	
	private void _controlEventScript()
	{}
	
	/// <summary>
	/// The buy list is reloaded from _profFac.m_aItem before continuing. A result of 1 goes on with
	/// the purchase, and any other result returns to the list.
	/// </summary>
	private void cbStartEventScriptEnd(int result)
	{
		_aBuyItemList = _profFac.m_aItem;
		_itemMenuPrice.changeItemList(_aBuyItemList);
		
		if (result == 1)
		{
			_buyItem();
		}
		else
		{
			_setPhase(_PHASE_ITEM_LIST);
		}
	}
	
	// エリアシーケンス系追加
	public void dispItemList(DisplayObjectContainer parent, AreaCampFacilitiesProfile profFac)
	{
		// プロフィールに入ってくるアイテムリストを保存して
		_profFac = profFac;
		
		_aBuyItemList = profFac.m_aItem;
		//購入モードで待機
		_bBuyMode = true;
		
		// アイテムのメニューを動的に作成する
		if(_itemMenuPrice != null)
		{
			_itemMenuPrice.release();
		}
		_itemMenuPrice = new ItemMenuPrice(_parentItemList, _parentUI, _aBuyItemList, new ZnCallback.ButtonCallback(_cbBackButton), _messageSet);
		
		// いきなり立ち絵も出さずに表示していい項目なのでそのまま開く。
		_itemMenuPrice.open(PRICE_BUY);
	}

	public void removeItemList()
	{
		if(_itemMenuPrice != null)
		{
			// Calls control repeatedly for as long as bClose returns true, then releases the list.
			while(_itemMenuPrice.bClose())
			{
				_itemMenuPrice.control();
			}
			_itemMenuPrice.release();
			_itemMenuPrice = null;
		}
	}

	/**
	* UI要素の設定・表示
	*/
	protected void createUI()
	{
        // メニュー
        _menuMc = ResourceManager.getInstance().createResource("ItemShopMenuMc", getFileName);
		// The menu clip goes on _parentUI and is animated through _isoMenu; its three button
		// labels come from common messages 1 to 3.
		_parentUI.addChild(_menuMc);
		// アニメの初期化
		_isoMenu = new InStayOutClip(_menuMc);
        TextControl.setText(_menuMc.getChildByTree("baseMc.MenuBtn1.BtnTextMc.textDt"), _commonMessage.getMessage(1));
        TextControl.setText(_menuMc.getChildByTree("baseMc.MenuBtn2.BtnTextMc.textDt"), _commonMessage.getMessage(2));
        TextControl.setText(_menuMc.getChildByTree("baseMc.MenuBtn3.BtnTextMc.textDt"), _commonMessage.getMessage(3));
	}
	
	/**
	* メニューのボタン活性・不活性化切り替え
	* 
	* @param bEnable 活性状態
	*/
	protected void setMenuButtonEnable( bool bEnable )
	{
		// Only buttons in _btnHash are toggled, so disabled tool-shop buttons stay inactive.
		foreach(ButtonBase btn in _btnHash) 
		{
			btn.enable(bEnable);	
		}
	}
	
	protected void _cbEquipDealGoldMessageYes()
	{
		_buyEquip();
	}
	protected void _cbEquipDealGoldMessageNo()
	{
		_setPhase(_PHASE_ITEM_LIST);
	}
	protected void _cbBuyEquipSetMonsterYes()
	{
		_bFitting = false;
		_cbEquipDeailDecide = _cbSetEquipMonsterYes;
		_cbEquipDeailCancel = _cbSetEquipMonsterNo;
		// Opens the fitting menu in plain choose-a-monster mode, where choosing sends the equip
		// request and cancelling shows the not-equipped message.
		_setPhase(_PHASE_FITTING_EQUIP);
	}
	protected void _cbFitingEquipSetMonsterYes()
	{
		_setEquip();
	}
	protected void _cbEquipSetMonsterNo()
	{
		// Message 11 is followed by message 3 in one message run before the flow returns to the
		// list.
		ArrayList ary = _createMessageLabelAryByMsgNo(11, _CHAR_LABEL_NORMAL );
		ary.AddRange( _createMessageLabelAryByMsgNo( 3, _CHAR_LABEL_NORMAL ) );
		_startMessage(ary, true, _PHASE_ITEM_LIST);
	}

	/// <summary>
	/// On success the fitting menu is closed with _cbCloseFitting, which releases it, and the
	/// purchase confirmation opens. On refusal the message returns to the fitting phase, where
	/// resetFlag reuses the menu.
	/// </summary>
	protected void _cbFittingSelectYes()
	{
		ArrayList buyEquip = _checkBuyEquip();
		if ( buyEquip.Count == 0 )
		{
			if (_equipFitting != null)
			{
				_equipFitting.close(_cbCloseFitting);
			}
			// OKだった場合、
			ArrayList money = _createMessageLabelAryByMsgNo(8, _CHAR_LABEL_NORMAL);
			MessageLabel ml = AScomp.shift(money) as MessageLabel;
			string text = ml.m_message;
			startYesNoWindowMessage(text, _cbEquipDealGoldMessageYes, _cbEquipDealGoldMessageNo);
		}
		else
		{
			_startMessage(buyEquip, true, _PHASE_FITTING_EQUIP);
		}
	}
	
	protected void _cbFittingSelectNo()
	{
		// Returns to the equipment detail view for the same dummy profile.
		_setPhase(_PHASE_DETAILEQUIP_OPEN);
	}
	
	protected void _cbSetEquipMonsterYes()
	{
		_setEquip();
	}
	
	protected void _cbSetEquipMonsterNo()
	{
		//setされなかった時、のメッセージ
		ArrayList ary = _createMessageLabelAryByMsgNo( 11, _CHAR_LABEL_NORMAL );
		ary.AddRange( _createMessageLabelAryByMsgNo( 3, _CHAR_LABEL_NORMAL ) );
		_startMessage(ary, true, _PHASE_ITEM_LIST);
	}
	
	protected void _cbCloseFitting()
	{
		if ( _equipFitting != null)
		{
			_equipFitting.release();
		}
		_equipFitting = null;
	}
	
	/// <summary>
	/// Both the back button and the menu buttons are disabled first. In the top menu, back shows
	/// message 13 and then closes the screen; in the detail and fitting phases it is forwarded to
	/// those views; elsewhere it closes the list and greets again.
	/// </summary>
	protected void _cbBackButton(ButtonBase btn ,AsPoint point)
    {
		if ( _itemMenuPrice != null)
		{
			_itemMenuPrice.backButtonEnable(false);
		}
		setMenuButtonEnable(false);
		switch (_phase)
		{
			case _PHASE_MENU:
				//メッセージ
				ArrayList ary = _createMessageLabelAryByMsgNo( 13, _CHAR_LABEL_NORMAL );
				_startMessage(ary, true, _PHASE_CLOSE);
				break;
			case _PHASE_DETAIL_EQUIP:
				_equipDetail.backButton();
				break;
			case _PHASE_FITTING_EQUIP:
				_equipFitting.backButton();
				break;
			default:
				if (_itemMenuPrice.m_bBack)
				{
					_itemMenuPrice.close();
					_startSelectMenu(false);
				}
				else
				{
					// The list refused to go back, so the back button that was disabled above
					// is enabled again.
					_itemMenuPrice.backButtonEnable(true);
				}
			break;
		}
    }
	/// <summary>
	/// The pressed id is recorded and the menu slides out; _controlItemMenu moves on to the list
	/// once that animation ends.
	/// </summary>
	protected void cbMenuButton(ButtonBase btn ,AsPoint pos)
	{
		_itemMenuPrice.backButtonEnable(false);
		setMenuButtonEnable(false);
		_selectMenuId = btn.m_id;
		_isoMenu.startOut(null);
		_mesWnd.close(null);
	}
}
