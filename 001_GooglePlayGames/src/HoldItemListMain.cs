/*
 * Runs a held-items screen with three tabs (items, equipment, important items) built from a loaded
 * SWF. The constructor sorts the user's inventory into three lists and starts loading resources.
 * The owner must call control() every frame: it polls the load, then builds the movie clip,
 * buttons, gold counter and first tab, and after that ticks the scrolls and the gold counter. Each
 * tab's scroll list is created the first time that tab is picked and then kept, and only the
 * current tab's scroll is enabled. The owner watches m_bClose and then calls release().
 */
using System.Collections.Generic;
using pumpkin.display;

public class HoldItemListMain {
    /// <summary>
    /// Loaded in _phaseResourceLoad and used again in _controlResourceLoad to create the
    /// "otherListItemMc" clip.
    /// </summary>
    public const string RESOURCE_PATH = "OtherMenu/UI_OtherItem.swf";

    /// <summary>
    /// _tabId starts at 0, which matches none of these, so the first _setTab(_TAB_ID_ITEM) is not
    /// skipped by its equal-id check.
    /// </summary>
    private const int _TAB_ID_ITEM = 1;
    private const int _TAB_ID_EQUIP = 2;
    private const int _TAB_ID_IMPORTANT = 3;

    /// <summary>
    /// _setPhase and control have no case for _PHASE_MAIN, so in that phase only the scrolls and
    /// gold are ticked and input arrives through button callbacks.
    /// </summary>
    private const int _PHASE_RESOURCE_LOAD = 1;
    private const int _PHASE_MAIN = 2;
    private const int _PHASE_SELL = 3;

    private int _phase;
    private int _tabId;

    /// <summary>
    /// When true, enable() also turns ProcessMain's grand menu on or off.
    /// </summary>
    private bool _bGrandMenu;
    /// <summary>
    /// Set by _cbClose after the close out-animation, or by _controlSell when the sell shop ends;
    /// read by the owner through m_bClose.
    /// </summary>
    private bool _bClose;

    private DisplayObjectContainer _parent;
    private MovieClip _mc;
    private InStayOutClip _isoMc;

    private ButtonBase _tabItem;
    private ButtonBase _tabEquip;
    private ButtonBase _tabImportant;
    private ButtonBase _closeBtn;
    private ButtonBase _sellBtn;
	//ステータス
	private StatusGoldCounter _gold;

    /// <summary>
    /// Filled once in the constructor and handed to the scroll constructors; release() clears them.
    /// </summary>
    private List<ProfileItemData> _aItemData;
    private List<ProfileEquip> _aItemEquipData;
    private List<ProfileItemData> _aItemImportantData;

    private HoldItemListItemScroll _scrollItem;
    private HoldItemListEquipScroll _scrollEquip;
    private HoldItemListItemScroll _scrollImportant;

    private EquipItemDetail _equipDetail;
    private HoldItemListItemDetail _itemDetail;

    private SellShopMain _sellMain;

    /// <summary>
    /// Called at most once, when the sell button is pressed, and then set to null.
    /// </summary>
    private ZnCallback.DefaultCallback _cbClosePopup;
    //バックキー
    private AndroidBackKey _backkey;

    //コンストラクタ
    public HoldItemListMain( DisplayObjectContainer parent, bool bGrandMenu = false, ZnCallback.DefaultCallback cbClosePopup = null ){
        _parent = parent;
        _bGrandMenu = bGrandMenu;
        _cbClosePopup = cbClosePopup;

        _bClose = false;

        //アイテムデータ取得
        _aItemData = new List<ProfileItemData>();
        _aItemEquipData = new List<ProfileEquip>();
        _aItemImportantData = new List<ProfileItemData>();

        // Entries with a count of zero or less are skipped. Categories 0, 1, 3 to 8 and 10 go to
        // the item list, 11 goes to the important list, and any other category is left out of both
        // item tabs.
        foreach( ProfileItemInventory inven in ProfileSystem.m_profileUser.getItemAllAry() ){
            if( inven.m_num <= 0 ){
                continue;
            }
            ProfileItemData itemData = ProfileSystem.m_pItemDataManager.getItemObject( inven );
            switch( inven.m_category ){
            //アイテム
            case 0:
            case 1:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 10:
                _aItemData.Add( itemData );
                break;
            //重要アイテム
            case 11:
                _aItemImportantData.Add( itemData );
                break;
            }
        }

        // Equipment comes from its own array and is copied without filtering.
        foreach( ProfileEquip equipData in ProfileSystem.m_profileUser.m_aEquipItem ){
            _aItemEquipData.Add( equipData );
        }

        // Only starts the loads; _controlResourceLoad does the rest on later control() calls.
        _setPhase( _PHASE_RESOURCE_LOAD );
    }

    //クローズ宣言
    public bool m_bClose{
        get{ return _bClose; }
    }

    //解放処理
    public void release(){
        // Each field is null-checked, so this can run whether or not loading finished or the sell
        // teardown already ran.
        if( _backkey != null ){
            _backkey.release();
        }
        _backkey = null;

        if( _equipDetail != null ){
            _equipDetail.release();
        }
        _equipDetail = null;

        if( _itemDetail != null ){
            _itemDetail.release();
        }
        _itemDetail = null;

        _aItemData.Clear();
        _aItemEquipData.Clear();
        _aItemImportantData.Clear();

        if( _scrollItem != null ){
            _scrollItem.release();
        }
        _scrollItem = null;

        if( _scrollEquip != null ){
            _scrollEquip.release();
        }
        _scrollEquip = null;

        if( _scrollImportant != null ){
            _scrollImportant.release();
        }
        _scrollImportant = null;

        if( _tabItem != null ){
            ButtonManager.getInstance().delButton( _tabItem, true );
        }
        _tabItem = null;

        if( _tabEquip != null ){
            ButtonManager.getInstance().delButton( _tabEquip, true );
        }
        _tabEquip = null;

        if( _tabImportant != null ){
            ButtonManager.getInstance().delButton( _tabImportant, true );
        }
        _tabImportant = null;

        if( _closeBtn != null ){
            ButtonManager.getInstance().delButton( _closeBtn, true );
        }
        _closeBtn = null;

        if( _sellBtn != null ){
            ButtonManager.getInstance().delButton( _sellBtn, true );
        }
        _sellBtn = null;

        if( _gold != null ){
            _gold.release();
        }
        _gold = null;

        if( _isoMc != null ){
            _isoMc.release();
        }
        _isoMc = null;

        //ムービークリップ削除
        if( _mc != null && _mc.parent != null ){
            _mc.parent.removeChild( _mc );
        }
        _mc = null;

        //変数解放
        _parent = null;
    }

    //フェーズ変更
    private void _setPhase( int phase ){
        // Only the load and sell phases have entry actions.
        _phase = phase;
        switch( _phase ){
        case _PHASE_RESOURCE_LOAD:
            _phaseResourceLoad();
            break;
        case _PHASE_SELL:
            _phaseSell();
            break;
        }
    }

    //コントロール
    public void control(){
        // The phase handler runs before the scrolls and gold counter are ticked in the same frame.
        switch( _phase ){
        case _PHASE_RESOURCE_LOAD:
            _controlResourceLoad();
            break;
        case _PHASE_SELL:
            _controlSell();
            break;
        }
        if( _scrollItem != null ){
            _scrollItem.control();
        }

        if( _scrollEquip != null ){
            _scrollEquip.control();
        }

        if( _scrollImportant != null ){
            _scrollImportant.control();
        }
		if(_gold != null){
			_gold.update();
		}
    }

    //フェーズ：リソース読込
    private void _phaseResourceLoad(){
        ResourceManager.getInstance().load( RESOURCE_PATH );
        // Second SWF holds the equipment detail popup used by EquipItemDetail.
        ResourceManager.getInstance().load( "UserInterface/UI_EquipItemDetail.swf" );
    }
    private void _controlResourceLoad(){
        // Returns while ResourceManager reports not loaded; until then the UI fields stay null and
        // the null checks in control and enable skip them.
        if( !ResourceManager.getInstance().isLoaded() ){
            return;
        }

        _mc = ResourceManager.getInstance().createResource( "otherListItemMc", RESOURCE_PATH );
        _parent.addChild( _mc );

        _isoMc = new InStayOutClip( _mc, false );

        //ボタン作成
        _tabItem = new ButtonBase( _mc.getChildByTree("tabBaseMc.tab1Btn"), _cbTabItem, null, null, null );
        _tabEquip = new ButtonBase( _mc.getChildByTree("tabBaseMc.tab2Btn"), _cbTabEquip, null, null, null );
        _tabImportant = new ButtonBase( _mc.getChildByTree("tabBaseMc.tab3Btn"), _cbTabImportant, null, null, null );
        // Tab buttons are registered here and removed with delButton in release and
        // _cbCloseSellShopOpen.
        ButtonManager.getInstance().addButton( _tabItem, 0, false );
        ButtonManager.getInstance().addButton( _tabEquip, 0, false );
        ButtonManager.getInstance().addButton( _tabImportant, 0, false );

        _closeBtn = ButtonManager.getInstance().createButton(_mc.getChildByTree( "titleBarMc.backBtn" ) as MovieClip, _cbCloseButton, null, null );
        // Labels are set from message ids.
        TextControl.setIdText( _mc.getChildByTree( "titleBarMc.backBtn.textMc.textDt" ), 3, false, true );
        TextControl.setIdText( _mc.getChildByTree( "titleBarMc.titleMc.textDt" ), 1804, false, true );
        _sellBtn = ButtonManager.getInstance().createButton( _mc.getChildByTree( "titleBarMc.itemSellBtn" ), _cbSellButton, null, null );

        //ゴールド表示
        _gold = new StatusGoldCounter(_mc.getChildByTree("titleBarMc.goldLayNull"));

        //IN表示
        _isoMc.startIn();

        //バックキー登録
        _backkey = new AndroidBackKey( this );
        // The back key is tied to the close button, so it follows the _cbCloseButton path,
        // including its animation guard.
        _backkey.addBackKeyButton( _closeBtn );

        // The first tab is set before moving to the main phase, which creates the item scroll.
        _setTab( _TAB_ID_ITEM  );
        _setPhase( _PHASE_MAIN );
    }

    //フェーズ：売却
    private void _phaseSell(){
        // When this runs from _cbCloseSellShopOpen, the buttons and scrolls are already null, so
        // these calls only reach the grand menu when _bGrandMenu is set.
        enable( false );

        //各タブ無効化
        _enableTabItem( false );
        _enableTabEquip( false );
        _enableTabImportant( false );

        // The sell shop is built on the same parent and driven each frame by _controlSell.
        _sellMain = new SellShopMain( _parent );
    }

    private void _controlSell(){
        if( _sellMain != null ){
            _sellMain.control();
            // When the shop ends, _bClose is set instead of rebuilding the list, because the
            // buttons and scrolls were torn down before the shop opened.
            if( _sellMain.m_bEnd ){
                _setPhase( _PHASE_MAIN );
                _bClose = true;

                _sellMain.release();
                _sellMain = null;
            }
        }
    }

    //ボタン有効無効
    public void enable( bool bEnable ){
        if( _tabItem != null ){
            _tabItem.enable( bEnable );
        }
        if( _tabEquip != null ){
            _tabEquip.enable( bEnable );
        }
        if( _tabImportant != null ){
            _tabImportant.enable( bEnable );
        }
        if( _closeBtn != null ){
            _closeBtn.enable( bEnable );
        }
        if( _sellBtn != null ){
            _sellBtn.enable( bEnable );
        }

        // Only the current tab's scroll follows bEnable; for example, with _tabId 2 and
        // enable(true), the item scroll gets false, equipment true, important false.
        _enableTabItem( bEnable && _tabId == _TAB_ID_ITEM );
        _enableTabEquip( bEnable && _tabId == _TAB_ID_EQUIP );
        _enableTabImportant( bEnable && _tabId == _TAB_ID_IMPORTANT );

        if( _bGrandMenu ){
            ProcessMain.getInstance().m_grandmenu.enable( bEnable );
        }

    }

    //各タブのスクロール有効無効
    private void _enableTabItem( bool sw ){
        if( _scrollItem == null ){
            return;
        }

        // The extra _tabId check means that even a true argument disables this scroll when another
        // tab is current.
        _scrollItem.enable( sw && _tabId == _TAB_ID_ITEM);
    }

    private void _enableTabEquip( bool sw ){
        if( _scrollEquip == null ){
            return;
        }
        _scrollEquip.enable( sw && _tabId == _TAB_ID_EQUIP );
    }

    private void _enableTabImportant( bool sw ){
        if( _scrollImportant == null ){
            return;
        }

        _scrollImportant.enable( sw && _tabId == _TAB_ID_IMPORTANT );
    }

    private void _createTabItem(){
        _enableTabItem( true );
        _enableTabEquip( false );
        _enableTabImportant( false );

        // On the first visit the enable calls above return early because the scroll is null; the
        // new scroll is then enabled explicitly. On later visits only the enable calls take
        // effect.
        if( _scrollItem != null ){
            return;
        }

        _scrollItem = new HoldItemListItemScroll( _mc.getChildByTree("tabBaseMc.itemListMc") as MovieClip, _aItemData, _cbItemClick );
        _scrollItem.enable( true );

        // The empty-list message is shown only when the list has no entries; otherwise the label
        // is cleared with an empty string.
        string str = string.Empty;
        if( _aItemData.Count == 0 )
        {
            str = MessageManager.getInstance().getMessage( 2076 );
        }

        TextControl.setText( _mc.getChildByTree("tabBaseMc.itemListMc.equipNoneTextMc.textDt"), str );
    }

    private void _createTabEquip(){
        _enableTabItem( false );
        _enableTabEquip( true );
        _enableTabImportant( false );

        if( _scrollEquip != null ){
            return;
        }
        _scrollEquip = new HoldItemListEquipScroll( _mc.getChildByTree("tabBaseMc.equipListMc") as MovieClip, _aItemEquipData, _cbEquipDetailClick );
        _scrollEquip.enable( true );

        // The equipment type is set only when the scroll is first created, not on later tab
        // switches.
        _scrollEquip.setEquipType( 0 );
    }

    private void _createTabImportant(){
        _enableTabItem( false );
        _enableTabEquip( false );
        _enableTabImportant( true );

        if( _scrollImportant != null){
            return;
        }

        _scrollImportant = new HoldItemListItemScroll( _mc.getChildByTree("tabBaseMc.importantListMc") as MovieClip, _aItemImportantData, _cbItemClick );
        _scrollImportant.enable( true );

        string str = string.Empty;
        if( _aItemImportantData.Count == 0 )
        {
            str = MessageManager.getInstance().getMessage( 2078 );
        }

        TextControl.setText( _mc.getChildByTree("tabBaseMc.importantListMc.equipNoneTextMc.textDt"), str );

    }

    //タブ切り替え
    private void _setTab( int tabId ){
        // Clicking the tab that is already current does nothing.
        if( _tabId == tabId ){
            return;
        }

        string str = string.Empty;
        // All tab buttons are shown and then the selected one is hidden, so the active tab has no
        // clickable button.
        _tabItem.movie.visible = true;
        _tabEquip.movie.visible = true;
        _tabImportant.movie.visible = true;
        _tabId = tabId;
        switch( _tabId ) {
        case _TAB_ID_ITEM:
            _tabItem.movie.visible = false;
            str = "page1";
            _createTabItem();
            break;
        case _TAB_ID_EQUIP:
            _tabEquip.movie.visible = false;
            str= "page2";
            _createTabEquip();
            break;
        case _TAB_ID_IMPORTANT:
            _tabImportant.movie.visible = false;
            str = "page3";
            _createTabImportant();
            break;
        }
        // Visibility of the three list containers is set on each switch, so only the current tab's
        // list is shown.
        MovieClip itemListMc = _mc.getChildByTree("tabBaseMc.itemListMc") as MovieClip;
        itemListMc.visible = ( _tabId == _TAB_ID_ITEM );

        MovieClip equipListMc = _mc.getChildByTree("tabBaseMc.equipListMc") as MovieClip;
        equipListMc.visible = ( _tabId == _TAB_ID_EQUIP );

        MovieClip importantListMc = _mc.getChildByTree("tabBaseMc.importantListMc") as MovieClip;
        importantListMc.visible = ( _tabId == _TAB_ID_IMPORTANT );

        // Every known tab id sets a label, so the tab window jump is skipped only for an unknown
        // id.
        if( str != string.Empty ){
            ZnUtils.StopLabel( _mc.getChildByTree("tabBaseMc.tabWindow"), str );
        }
    }

	//ボタン処理
	private void _cbCloseButton( ButtonBase buttonbase, AsPoint pt ){
		// Presses are ignored while the in or out animation plays, that is, whenever the clip is
		// not in its stay state.
		if( _isoMc != null ){
			if( !_isoMc.m_bStay ){
				return;
			}
		}
        enable( false );
		// After the out animation, _cbClose sets _bClose for the owner.
		_isoMc.startOut( _cbClose );
	}
    private void _cbSellButton( ButtonBase buttonbase, AsPoint pt ){
        if( _isoMc != null ){
            if( !_isoMc.m_bStay ){
                return;
            }
        }
        enable( false );
        // The popup callback runs before the out animation starts and is cleared so it cannot run
        // again.
        if( _cbClosePopup != null ){
            _cbClosePopup();
        }
        _cbClosePopup = null;
        _isoMc.startOut( _cbCloseSellShopOpen );
    }

	//クローズ
	private void _cbClose( InStayOutClip iso ){
		_bClose = true;
	}
    /// <summary>
    /// Runs after the out animation. It drops the scrolls, buttons and gold counter but keeps _mc,
    /// _isoMc, the back key and the item lists, which release() frees later.
    /// </summary>
    private void _cbCloseSellShopOpen( InStayOutClip iso ){
        //各タブ解放
        if( _scrollItem != null ){
            _scrollItem.release();
        }
        _scrollItem = null;

        if( _scrollEquip != null ){
            _scrollEquip.release();
        }
        _scrollEquip = null;

        if( _scrollImportant != null ){
            _scrollImportant.release();
        }
        _scrollImportant = null;

        if( _tabItem != null ){
            ButtonManager.getInstance().delButton( _tabItem, true );
        }
        _tabItem = null;

        if( _tabEquip != null ){
            ButtonManager.getInstance().delButton( _tabEquip, true );
        }
        _tabEquip = null;

        if( _tabImportant != null ){
            ButtonManager.getInstance().delButton( _tabImportant, true );
        }
        _tabImportant = null;

        if( _closeBtn != null ){
            ButtonManager.getInstance().delButton( _closeBtn, true );
        }
        _closeBtn = null;

        if( _sellBtn != null ){
            ButtonManager.getInstance().delButton( _sellBtn, true );
        }
        _sellBtn = null;

        if( _gold != null ){
            _gold.release();
        }
        _gold = null;

        // The next control() call then drives the sell shop through _controlSell.
        _setPhase( _PHASE_SELL );
    }

    private void _cbTabItem( ButtonBase btn, AsPoint pt ){
        _setTab( _TAB_ID_ITEM );
    }

    private void _cbTabEquip( ButtonBase btn, AsPoint pt ){
        _setTab( _TAB_ID_EQUIP );
    }

    private void _cbTabImportant( ButtonBase btn, AsPoint pt ){
        _setTab( _TAB_ID_IMPORTANT );
    }

    //コールバック:装備品クリック
    public delegate void CallBackClickDetail( ProfileEquip equip );

    private void _cbEquipDetailClick( ProfileEquip equip ){
        // The screen stays locked while the popup is open; _cbEquipDetailClose releases the popup
        // and unlocks it.
        enable( false );
        _equipDetail = new EquipItemDetail( _parent, false, false, true, _cbEquipDetailClose );
        _equipDetail.open( equip );

    }

    private void _cbEquipDetailClose(){
        _equipDetail.release();
        _equipDetail = null;
        enable( true );
    }
    public delegate void CallBackClickItemDetail( ProfileItemData itemData );

    private void _cbItemClick( ProfileItemData item ){
        enable( false );
        // Shared by the item and important scrolls, both of which pass _cbItemClick;
        // _cbItemDetailClose releases the popup and re-enables the screen.
        _itemDetail = new HoldItemListItemDetail( item, _parent,_cbItemDetailClose );
    }

    private void _cbItemDetailClose(){
        _itemDetail.release();
        _itemDetail = null;
        enable( true );
    }

}
