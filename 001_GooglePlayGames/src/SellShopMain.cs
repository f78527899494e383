/*
 * Runs the sell shop as a phase machine: setPhase runs a phase's entry handler once, and each call
 * to control runs that phase's poll handler and then drives every child that exists. The flow goes
 * from loading resources and message XML, through the fade-in of background and merchant, to the
 * menu and then the item or equipment list. From there it moves to quantity or equipment
 * selection, an optional confirmation, the sale request and its completion message, and back to
 * the list. The top bar's back button leads out through the list, the menu, a farewell message and
 * the menu's close animation. The owner polls m_bEnd. The children share the four layer sprites
 * and the selection held in _sellItem, _sellItemNum and the list.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class SellShopMain
{
    // メインシーケンス(フェーズ)
    private const int PHASE_NONE = 0;
    /// <summary>
    /// Each phase value is also an index into _phaseList and _controlList, so a new phase needs an
    /// entry at the same position in both lists in init.
    /// </summary>
    private const int PHASE_LOADING = 1;
    private const int PHASE_OPEN = 2;
    private const int PHASE_MENU = 3;				// メニュー画面
    private const int PHASE_LIST = 4;				// リスト表示
    private const int PHASE_NUM_SELECT = 5;			// アイテム個数選択画面
    private const int PHASE_SELL_EQUIP_LIST = 6;	// 装備売却画面
    private const int PHASE_YES_NO_MESSAGE = 7;		// 売却確認メッセージ
    private const int PHASE_SELL_ITEM_RECIVE = 8;	// アイテム売却通信中
    private const int PHASE_SELL_EQUIP_RECIVE = 9;	// 装備売却通信中
    private const int PHASE_RECIVE_MESSAGE = 10;	// 売却完了メッセージ
    private const int PHASE_BYE_MESSAGE = 11;		// 終了メッセージ
    private const int PHASE_CLOSE = 12;				// 終了
    private const int PHASE_END = 13;
    // リスト種別
    private const int LIST_TYPE_ITEM = 2;			// アイテム売却
    /// <summary>
    /// These are the ids SellShopMenu gives its item and equipment buttons; controlList and the
    /// sale phases compare the list's type against them.
    /// </summary>
    private const int LIST_TYPE_EQUIP = 3;			// 装備売却
    // 所持金上限
    private const int GOLD_MAX = 99999999;
    //
    private const string BACKGROUND_PATH = "Event/Bg/Item.swf";
    private const string CHARACTER_PATH = "Event/Chr/Shounin.swf";
    protected const float CHAR_X = 792.0f;
    /// <summary>
    /// Fade length passed to startFadeIn in phaseOpen; controlOpen waits on m_bExecFade before the
    /// menu opens.
    /// </summary>
    protected const int BACKCHAR_FADE_FRAME = 6;

    // メンバ変数
    private int _phase;
    /// <summary>
    /// Entry handlers run once by setPhase and poll handlers run by control, both indexed by
    /// _phase; a null entry means nothing to do.
    /// </summary>
    private System.Collections.Generic.List<ZnCallback.DefaultCallback> _phaseList;
    private System.Collections.Generic.List<ZnCallback.DefaultCallback> _controlList;
    //
    private Sprite _backSpr;
    /// <summary>
    /// init adds the layers to the parent in the order back, ui, topbar, pop, so popups draw above
    /// the top bar and the top bar above the menu and list.
    /// </summary>
    private Sprite _uiSpr;
    private Sprite _topbarSpr;
    private Sprite _popSpr;
    //
    private BackAndChar _backChar;
    private CharaWnd _charWnd;
    //
    private XmlLoader _loader;
    /// <summary>
    /// Filled by _cbEndLoadXml and handed to the menu and list when they are first built, so
    /// loading must finish before PHASE_MENU.
    /// </summary>
    private AreaCampFacilitiesConversation _messageSet;
    private AreaCampFacilitiesConversation _commonSet;
    //
    private SellShopTopBar _topbar;
    private SellShopMenu _menu;
    private SellShopList _list;
    private ItemNumberSelect _itemNumSelect;
    private ItemMenuSellsWindow _sellWindow;
    private WindowYesNoWindow _ynWnd;
    //
    private ProfileItemData _sellItem;
    /// <summary>
    /// Quantity chosen in PHASE_NUM_SELECT, reset to 0 on cancel; together with _sellItem it feeds
    /// the price check and the item sale request.
    /// </summary>
    private int _sellItemNum;
    private int _sellEquipUniqueId;
	
    // コンストラクタ
    public SellShopMain(DisplayObjectContainer parent)
    {
        init(parent);
        // _phase starts at PHASE_NONE, so this change runs phaseLoading at once.
        this.setPhase(PHASE_LOADING);
    }

    // 解放
    public void release()
    {
        // Each child that owns clips or buttons is released before its reference is dropped; the
        // layer sprites are only dereferenced.
        if (_topbar != null) { _topbar.release();}
        _topbar = null;
        if (_menu != null) { _menu.release(); }
        _menu = null;
        if (_list != null) { _list.release(); }
        _list = null;
        if (_backChar != null) { _backChar.release(); }
        _backChar = null;
        if (_charWnd != null) { _charWnd.release(); }
        _charWnd = null;

        _backSpr = null;
        _uiSpr = null;
        _topbarSpr = null;
        _popSpr = null;
    }

    // コントロール
    public void control()
    {
        // Only the current phase's poll handler runs; the two sale-request phases have none and
        // wait for cbDealingRecive to change the phase.
        if (_controlList != null && _controlList[_phase] != null)
            _controlList[_phase]();

        // Children are driven on every call regardless of phase, each only once it has been
        // created.
        if (_topbar != null) { _topbar.control(); }
        if (_menu != null) { _menu.control(); }
        if (_list != null) { _list.control(); }
        if (_backChar != null) { _backChar.control(); }
        if (_charWnd != null) { _charWnd.control(); }
    }

    // 初期化
    private void init(DisplayObjectContainer parent)
    {
        _phaseList = new System.Collections.Generic.List<ZnCallback.DefaultCallback>();
        _phaseList.Add(null);										// PHASE_NONE
        _phaseList.Add(this.phaseLoading);							// PHASE_LOADING
        _phaseList.Add(this.phaseOpen);								// PHASE_OPEN
        _phaseList.Add(this.phaseMenu);								// PHASE_MENU			
        _phaseList.Add(this.phaseList);								// PHASE_LIST			
        _phaseList.Add(this.phaseNumSelect);						// PHASE_NUM_SELECT		
        _phaseList.Add(this.phaseSellEquipList);					// PHASE_SELL_EQUIP_LIST
        _phaseList.Add(this.phaseYesNoMessage);						// PHASE_YES_NO_MESSAGE
        _phaseList.Add(this.phaseItemRecive);						// PHASE_SELL_ITEM_RECIVE		
        _phaseList.Add(this.phaseEquipRecive);						// PHASE_SELL_EQUIP_RECIVE			
        _phaseList.Add(this.phaseReciveMessage);					// PHASE_RECIVE_MESSAGE			
        _phaseList.Add(this.phaseByeMessage);						// PHASE_BYE_MESSAGE	
        _phaseList.Add(this.phaseClose);							// PHASE_CLOSE		
        // The trailing entry for PHASE_END keeps index 13 valid; control and setPhase index these
        // lists directly.
        _phaseList.Add(null);

        _controlList = new System.Collections.Generic.List<ZnCallback.DefaultCallback>();
        _controlList.Add(null);										// PHASE_NONE
        _controlList.Add(this.controlLoading);						// PHASE_LOADING
        _controlList.Add(this.controlOpen);							// PHASE_OPEN					
        _controlList.Add(this.controlmenu);							// PHASE_MENU			
        _controlList.Add(this.controlList);							// PHASE_LIST			
        _controlList.Add(this.controlNumSelect);					// PHASE_NUM_SELECT		
        _controlList.Add(this.controlSellEquipList);				// PHASE_SELL_EQUIP_LIST
        _controlList.Add(this.controlYesNoMessage);					// PHASE_YES_NO_MESSAGE
        // No polling while a sale request is out; the reply callback moves the phase on.
        _controlList.Add(null);										// PHASE_SELL_ITEM_RECIVE		
        _controlList.Add(null);										// PHASE_SELL_EQUIP_RECIVE			
        _controlList.Add(this.controlReciveMessage);				// PHASE_RECIVE_MESSAGE			
        _controlList.Add(this.controlByeMessage);					// PHASE_BYE_MESSAGE	
        _controlList.Add(this.controlClose);						// PHASE_CLOSE				
        _controlList.Add(null);



        _backSpr = new Sprite();
        _uiSpr = new Sprite();
        _topbarSpr = new Sprite();
        _popSpr = new Sprite();

        parent.addChild(_backSpr);
        parent.addChild(_uiSpr);
        parent.addChild(_topbarSpr);
        parent.addChild(_popSpr);
    }
    // -----------------------------------------------------
    // メンバメソッド
    // -----------------------------------------------------
    public bool m_bEnd { get { return _phase == PHASE_END; } }

    // フェーズ設定
    private void setPhase(int phase)
    {
        // Re-entering the current phase is ignored. Otherwise the new entry handler runs
        // synchronously here, before the caller's following lines run.
        if (_phase == phase)
            return;
        _phase = phase;
        if (_phaseList != null && _phaseList[_phase] != null)
            _phaseList[_phase]();
    }

    private void phaseLoading()
    {
        this._loadMessage();
        // This file supplies the clips that SellShopMenu and SellShopTopBar create through
        // ItemShopMenu.getFileName.
        ResourceManager.getInstance().load(ItemShopMenu.getFileName);
        ResourceManager.getInstance().load(BackAndChar.getMaskFilePath());
        ResourceManager.getInstance().load(SellShopMain.BACKGROUND_PATH);
        ResourceManager.getInstance().load(SellShopMain.CHARACTER_PATH);
    }
    private void controlLoading()
    {
        // Needs both the ResourceManager check and a null _loader; _cbEndLoadXml nulls _loader
        // after parsing the message XML, so the menu never starts without its message sets.
        if (ResourceManager.getInstance().isLoaded(string.Empty) && _loader == null)
        {
            this.setPhase(PHASE_OPEN);
        }
    }
    private void phaseOpen()
    {
        AsPoint pt = new AsPoint(CHAR_X, 288f);
        _backChar = new BackAndChar(_backSpr);
        _backChar.setBack(SellShopMain.BACKGROUND_PATH);
        _backChar.setChar(SellShopMain.CHARACTER_PATH, pt, null, false);
        _backChar.startFadeIn(SellShopMain.BACKCHAR_FADE_FRAME, null);
        // The top bar starts with its back button disabled; presses arrive in cbBackButton.
        _topbar = new SellShopTopBar(_topbarSpr, this.cbBackButton);
    }
    private void controlOpen()
    {
        if (_backChar.m_bExecFade)
            this.setPhase(PHASE_MENU);
    }

    private void phaseMenu()
    {
        if (_menu == null)
        {
            // Built once and reused, so a return from the list reopens the same menu, which then
            // shows its later greeting instead of the first one.
            _menu = new SellShopMenu(_uiSpr, _messageSet, _commonSet, this.cbTopbarEnable);
        }
        _menu.open(this.cbMenuOpen);
    }
    private void controlmenu()
    {
        // m_bEnd follows the menu's InStayOutClip, which a menu button click sends out; a back
        // press leaves this phase earlier through PHASE_BYE_MESSAGE.
        if (_menu.m_bEnd)
        {
            this.setPhase(PHASE_LIST);
        }
    }


    private void phaseList()
    {
        if(_list == null)
        {
            _list = new SellShopList(_uiSpr, _popSpr, this.cbTopbarEnable, _messageSet, _commonSet);
        }
        _list.resetFlag();
        // m_selectMenuId is the clicked button's id, 2 or 3. After a sale or a cancel the menu is
        // not reopened, so the same list comes back.
        _list.open(_menu.m_selectMenuId);
        this.cbTopbarEnable(true);
    }

    private void controlList()
    {
        if (_list != null)
        {
            // A list type other than item or equipment leaves the phase unchanged, and the list
            // keeps being polled.
            if (_list.m_bListEnd)
            {
                if (_list.m_listType == LIST_TYPE_ITEM)
                {
                    // アイテム売却
                    this.setPhase(PHASE_NUM_SELECT);
                }
                else if (_list.m_listType == LIST_TYPE_EQUIP)
                {
                    // 装備売却
                    this.setPhase(PHASE_SELL_EQUIP_LIST);
                }
                else
                { 
                    // 売却なし
                }
            }
        }
    }

    private void phaseNumSelect()
    {
        _sellItem = _list.m_profileItem;

        // 売却個数選択
        _itemNumSelect = new ItemNumberSelect(_popSpr, _messageSet);
        _itemNumSelect.open(_sellItem, 2, true);
        this.cbTopbarEnable(true);
    }
    private void controlNumSelect()
    {
        if (_itemNumSelect != null)
        {
            _itemNumSelect.control();
            if (_itemNumSelect.m_bClosed)
            {
                // On cancel the selection is cleared and the list reopens; otherwise the count is
                // kept for the price check. setPhase runs the next entry handler before the
                // selector is released below.
                if (_itemNumSelect.m_bChancel)
                {
                    _sellItem = null;
                    _sellItemNum = 0;
                    this.setPhase(PHASE_LIST);
                }
                else
                {
                    _sellItemNum = _itemNumSelect.itemNum();
                    this.setPhase(PHASE_YES_NO_MESSAGE);
                }
                _itemNumSelect.release();
                _itemNumSelect = null;
            }
        }
    }
    private void phaseSellEquipList()
    {
        _sellWindow = new ItemMenuSellsWindow(_popSpr, _messageSet);
        _sellWindow.open(_list.m_sellEquipItems);
        // Unlike the item path, the top bar is disabled while this window is open.
        this.cbTopbarEnable(false);
    }
    private void controlSellEquipList()
    {
        if (_sellWindow != null)
        {
            _sellWindow.control();
            if (_sellWindow.m_bClosed)
            {
                if (_sellWindow.m_bChancel)
                {
                    this.setPhase(PHASE_LIST);
                }
                else
                {
                    this.setPhase(PHASE_YES_NO_MESSAGE);
                }
                _sellWindow.release();
                _sellWindow = null;
            }
        }
    }
    private void phaseYesNoMessage()
    {
        // Example: with 99,990,000 gold and 5 items at 3,000 each, the price is 15,000 and the sum
        // 100,005,000 exceeds GOLD_MAX (99,999,999), so confirmation appears. Below the limit
        // _ynWnd stays null and controlYesNoMessage starts the sale at once.
        int price = this.getSellItemPrice();
        _ynWnd = null;
        if (ProfileSystem.m_profileUser.m_gold + price > GOLD_MAX)
        {
            // 所持金が上限を超える場合は確認ウィンドウを出す
            WindowYesNoWindowConfig config = new WindowYesNoWindowConfig()
            .addParent(_popSpr)
            .addYesNoButton(1, 2)
            .addAutoClose(false)
            .addClickedCallback(this.cbYesNoWindow);
            // A merchant window with message 568 appears beside the yes/no buttons; both must
            // close before the choice is acted on.
            _ynWnd = new WindowYesNoWindow(config);
            //
            _charWnd = new CharaWnd(0, 745, null);
            _charWnd.setParentAndPos(_uiSpr, new AsPoint(CharaWnd.LARGE_R_CENTER_W, 576 - 8));
            _charWnd.setMessage(
                new System.Collections.ArrayList { MessageManager.getInstance().getMessage(568) },
                0,
                null,
                false
            );
        }
    }
    private void controlYesNoMessage()
    {
        // Both windows exist only when the sale would pass the gold limit.
        if (_ynWnd != null && _charWnd != null)
        {
            _ynWnd.control();
            _charWnd.control();
            // Waits until both windows have finished closing, which cbYesNoWindow starts on a
            // click.
            if ((_ynWnd.m_bClosed) && (_charWnd.isClosed()))
            {
                if (_ynWnd.m_bWasYes)
                {
                    if (_list.m_listType == LIST_TYPE_ITEM)
                    {
                        // アイテム売却
                        this.setPhase(PHASE_SELL_ITEM_RECIVE);
                    }
                    else
                    {
                        // 装備売却
                        this.setPhase(PHASE_SELL_EQUIP_RECIVE);
                    }
                }
                else
                {
                    this.setPhase(PHASE_LIST);
                }
                // Released after setPhase has already run the next phase's entry handler.
                _ynWnd.release();
                _ynWnd = null;
                _charWnd.release();
                _charWnd = null;
            }
        }
        else
        {
            // No confirmation needed, so the sale starts on the first poll; any type other than
            // item is sold as equipment.
            if (_list.m_listType == LIST_TYPE_ITEM)
            {
                // アイテム売却
                this.setPhase(PHASE_SELL_ITEM_RECIVE);
            }
            else
            {
                // 装備売却
                this.setPhase(PHASE_SELL_EQUIP_RECIVE);
            }
        }
    }

    /// <summary>
    /// Called for either button. m_bWasYes is read later in controlYesNoMessage, once both windows
    /// report closed.
    /// </summary>
    private void cbYesNoWindow(WindowYesNoWindow ynWnd)
    {
        _ynWnd.close();
        _charWnd.close(null);
    }

    private void phaseItemRecive()
    {
        // Sends the item's category, id and chosen count; the reply arrives in cbDealingRecive.
        NetMediator.getInstance().request(
            new NetTaskItemDealing(this.cbDealingRecive, _sellItem.m_category, _sellItem.m_id, _sellItemNum, 1));
    }

    private void phaseEquipRecive()
    {
        System.Collections.ArrayList divarr = new System.Collections.ArrayList();
        // Every piece selected in the list goes into one request, identified by its unique id.
        foreach (ProfileEquip profile in _list.m_sellEquipItems)
            divarr.Add(profile.m_uniqueId);
        NetMediator.getInstance().request(
            new NetTaskEquipDealing(this.cbDealingRecive, -1, -1, divarr, 1));
    }

    private void phaseReciveMessage()
    {
        // Shows message 18 from the loaded set. The window's end callback closes it, and
        // controlReciveMessage then releases it and returns to the list.
        _charWnd = new CharaWnd(0, 745, null);
        _charWnd.setParentAndPos(_uiSpr, new AsPoint(CharaWnd.LARGE_R_CENTER_W, 576 - 8));
        _charWnd.setMessage(
            new System.Collections.ArrayList { _messageSet.getMessage(18) },
            2,
            delegate(CharaWnd charWnd)
            {
                _charWnd.close(null);
            },
            false
        );
    }

    private void controlReciveMessage()
    {
        if (_charWnd != null)
        {
            _charWnd.control();
            if (_charWnd.isClosed())
            {
                _charWnd.release();
                _charWnd = null;
                this.setPhase(PHASE_LIST);
            }
        }

    }

    private void phaseByeMessage()
    {
        // Starts the farewell; cbEndSellShop fires when the message ends, and controlByeMessage
        // does nothing until then.
        _backChar.setCharLabel("_sp");
        _menu.endCloseMessage(this.cbEndSellShop);
    }
    private void controlByeMessage()
    {
    }
    private void phaseClose()
    {
        // Plays the menu's out animation; controlClose waits for it before PHASE_END, which m_bEnd
        // reports to the owner.
        _menu.close();
    }
    private void controlClose()
    {
        if (_menu.m_bEnd)
        {
            this.setPhase(PHASE_END);
        }
    }
    private int getSellItemPrice()
    {
        // Item: unit sell price times quantity, for example 3,000 × 5 = 15,000. Equipment: the sum
        // of each selected piece's sell price. Any other list type gives 0.
        int price = 0;
        if (_list.m_listType == LIST_TYPE_ITEM)
        {
            price = _sellItem.m_sell * _sellItemNum;
        }
        else if (_list.m_listType == LIST_TYPE_EQUIP)
        {
            foreach (ProfileEquip profile in _list.m_sellEquipItems)
                price += profile.m_equip.m_sell;
        }
        return price;
    }
    /// <summary>
    /// Shared by both sale requests, and ret is not read. It clears the sold item, resets the list
    /// and shows the completion message.
    /// </summary>
    private void cbDealingRecive(NetResult ret)
    {
        _sellItem = null;
        _list.reset();
        this.setPhase(SellShopMain.PHASE_RECIVE_MESSAGE);
    }

    // ボタン
    private void cbBackButton()
    {
        // The top bar disables its back button before calling here. MENU leads to the farewell.
        // LIST, only while the list is in its stay state, closes the list and returns to the menu
        // through cbListClose. NUM_SELECT cancels the quantity selector.
        if (_phase == PHASE_MENU)
        {
            this.setPhase(PHASE_BYE_MESSAGE);
        }
        else if (_phase == PHASE_LIST && _list.m_bStay)
        {
            _list.close(this.cbListClose);
        }
        else if (_phase == PHASE_NUM_SELECT)
        {
            _itemNumSelect.chancelClose();
        }
        else
        {
            // Any other phase ignores the press and only turns the button back on.
            _topbar.setTopbarEnable(true);
        }
    }
    private void cbEndSellShop()
    {
        this.setPhase(PHASE_CLOSE);
    }
    private void cbMenuOpen()
    {
        // The back button stays off until the menu has finished coming in.
        _topbar.setTopbarEnable(true);
    }
    private void cbListClose(InStayOutClip iso)
    {
        this.setPhase(PHASE_MENU);
    }
    private void cbTopbarEnable(bool bEnable)
    {
        _topbar.setTopbarEnable(bEnable);
    }

    /// <summary>
    /// An override has to keep _loader non-null until both message sets are filled, because
    /// controlLoading moves on as soon as _loader is null.
    /// </summary>
    protected virtual void _loadMessage()
    {
        _loader = new XmlLoader();
        _loader.load("message/facility/msg_itemshop_jpn.xml", new XmlLoader.CallbackFunc(this._cbEndLoadXml));
    }

    // XMLバイナリ化読み込み完了
    protected void _cbEndLoadXml(XmlLoader loader)
    {
        // Only the first common node is used. messageSet nodes are parsed in turn until one has
        // m_id equal to id (1); if none matches, _messageSet is left as set by the last node.
        int id = 1;
        
        XMLNode root = _loader.m_xml;
        XMLNodeList list;
        // 共通会話セット
        list = root.GetNodeList("common");
        if (list != null)
        {
            _commonSet = new AreaCampFacilitiesConversation();
            _commonSet.setXml((list[0] as XMLNode));
        }
        list = root.GetNodeList("messageSet");
        if (list != null)
        {
            _messageSet = new AreaCampFacilitiesConversation();
            foreach (XMLNode node in list)
            {
                _messageSet.setXml(node);
                if (_messageSet.m_id == id)
                    break;
            }
        }
        // Nulling _loader is the signal controlLoading waits for.
        _loader.release();
        _loader = null;
    }
}
