/*
 * Runs a sell list screen that shows either sellable items (list type 2) or the user's equipment
 * (list type 3) in a scroll view. It is a small phase machine. setPhase runs a one-time entry
 * handler from _phaseList, and control(), called repeatedly by the owner, runs the current phase's
 * handler from _controlList and then ticks the scroll view. open rebuilds the data and the list
 * rows. For items, touching a row records it and raises m_bListEnd. For equipment, touches toggle
 * rows in a sell set with a running price total, and the sell button raises m_bListEnd. Results
 * are exposed through m_profileItem and m_sellEquipItems.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.text;
using pumpkin.events;

public class SellShopList
{
    /// <summary>
    /// Timeline labels on the root clip that setPriceType stops on, one per list type.
    /// </summary>
    const string LIST_TYPE_ITEM = "ItemBuy";
    const string LIST_TYPE_EQUIP = "EquipmentSell";

    /// <summary>
    /// Frame labels on tabWindow, chosen by _equipFilterId 1 to 4 in updateTabTextVisible.
    /// </summary>
    const string SELL_EQUIP_TAB_WEAPON = "page1";
    const string SELL_EQUIP_TAB_PROTECTOR = "page2";
    const string SELL_EQUIP_TAB_ACCESSORY = "page3";
    const string SELL_EQUIP_TAB_MATERIAL = "page4";

    /// <summary>
    /// Phase values are used directly as indices into _phaseList and _controlList, so they must
    /// match the order of the Add calls in init; PHASE_NONE maps to null entries and so does
    /// nothing.
    /// </summary>
    const int PHASE_NONE = 0;
    const int PHASE_OPEN = 1;
    const int PHASE_SELECT = 2;
    const int PHASE_SORT_SELECT = 3;
    const int PHASE_SORT = 4;
    const int PHASE_DETAIL = 5;

    

    DisplayObjectContainer _parent;
    DisplayObjectContainer _popParent;

    int _phase;

    /// <summary>
    /// 2 selects the item sale list and 3 the equipment sale list; createItemButton also accepts 1.
    /// </summary>
    int _listType;
    /// <summary>
    /// Sum of m_equip.m_sell over _aSellEquip, updated on each toggle in cbItemShopClick and zeroed
    /// by open and reset.
    /// </summary>
    int _allSellPrice;

    MovieClip _baseMc;

    InStayOutClip _iso;

    ScrollItemMenu _scrollView;

    AreaCampFacilitiesConversation _messageSet;
    AreaCampFacilitiesConversation _commonSet;

    /// <summary>
    /// _phaseList holds entry handlers run once by setPhase; _controlList holds handlers run on
    /// every control() call.
    /// </summary>
    List<ZnCallback.DefaultCallback> _phaseList;
    List<ZnCallback.DefaultCallback> _controlList;

    /// <summary>
    /// Comparator for the equipment list; open sets it to attack descending, and a completed sort
    /// window replaces it.
    /// </summary>
    ZnCallback.SortCallback _sortFunc;

    /// <summary>
    /// Current equipment tab, 1 to 4, compared with the ids given to the tab buttons in
    /// setListButton.
    /// </summary>
    int _equipFilterId;

    /// <summary>
    /// The four tab buttons plus the sort button, all enabled or disabled together; the sell button
    /// is kept separately in _sellBtn.
    /// </summary>
    ArrayList _aButton;
    protected ArrayList _aItemData;
    /// <summary>
    /// Row ids equal indices into these arrays: _aSellItemData for type 2, _aDispEquipItem
    /// (filtered and sorted) for type 3.
    /// </summary>
    ArrayList _aSellItemData;
    ArrayList _aDispEquipItem;

    /// <summary>
    /// Equipment currently checked for sale; the IndexOf checks in cbItemShopClick keep it free of
    /// duplicates.
    /// </summary>
    ArrayList _aSellEquip;

    ProfileItemData _sellProfileItem;

    EquipSortWindow _equipSortWindow;

    ProfileEquip _profileEquip;

    EquipItemDetail _equipDetail;

    ButtonBase _sellBtn;

    ZnCallback.BoolCallback _cbTopbarEnable;

    /// <summary>
    /// Set when the user finished a choice; only resetFlag clears it.
    /// </summary>
    bool _bListEnd;

    /// <summary>
    /// Heights read from template buttons in init, used as the row height of each list entry.
    /// </summary>
    float _height;
    float _height2;

    public SellShopList(DisplayObjectContainer parent, DisplayObjectContainer popParent, ZnCallback.BoolCallback cbTopbarEnable, AreaCampFacilitiesConversation messageSet, AreaCampFacilitiesConversation commonSet)
    {
        _parent = parent;
        _popParent = popParent;
        _cbTopbarEnable = cbTopbarEnable;

        init();
    }

    /// <summary>
    /// Deletes every button through ButtonManager, releases the sort window, scroll view and
    /// in/stay/out clip, and detaches the base clip from its parent.
    /// </summary>
    public void release()
    {
        foreach (ButtonBase btn in _aButton)
        {
            ButtonManager.getInstance().delButton(btn, true);
        }

        _aButton = null;

        if (_sellBtn != null)
        {
            ButtonManager.getInstance().delButton(_sellBtn, true);
        }

        _sellBtn = null;

        if (_equipSortWindow != null)
        {
            _equipSortWindow.release();
        }

        _equipSortWindow = null;

        if (_scrollView != null)
        {
            _scrollView.release();
        }

        _scrollView = null;

        if (_iso != null)
        {
            _iso.release();
        }

        _iso = null;

        if (_baseMc != null && _baseMc.parent != null)
        {
            _baseMc.parent.removeChild(_baseMc);
        }

        _baseMc = null;
    }

    /// <summary>
    /// Dispatches the per-phase handler, then lets the scroll view update; _phase must stay within
    /// the table range 0 to 5.
    /// </summary>
    public void control()
    {
        if (_controlList != null && _controlList[_phase] != null)
        {
            _controlList[_phase]();
        }

        if (_scrollView != null)
        {
            _scrollView.control();
        }
    }

    /// <summary>
    /// Reopening while the clip is already in its stay state keeps the tab, sort and sell
    /// selection; otherwise they are reset to tab 1, attack-descending sort and an empty sell set,
    /// and the in animation starts.
    /// </summary>
    public void open(int listType)
    {
        _listType = listType;

        // List input stays off until phaseSelect turns it on.
        _scrollView.enable(false);

        setPriceType();

        if (_iso.m_bStay)
        {
            // setPhase ignores a phase equal to the current one, so if the list is already in
            // select, phaseSelect is not re-run here.
            setPhase(PHASE_SELECT);
        }
        else
        {
            _sortFunc = new ZnCallback.SortCallback(EquipSorter.cbSortAttackDsc);
            _equipFilterId = 1;
            
            if ( _listType == 3)
            {
                equipFilter();
                equipSort();
            }

            _aSellEquip = new ArrayList();
            _allSellPrice = 0;

            setPhase(PHASE_OPEN);
        }

        // Runs after _equipFilterId may have been reset, so the tab graphics match the active
        // filter.
        updateTabTextVisible();

        // The source arrays must be rebuilt before updateItemList reads them.
        updateSellItemList();

        updateItemList();

        setSellEquipPrice();
    }

    /// <summary>
    /// Disables list and buttons first; if the clip is not in its stay state, no out animation
    /// starts and cbClose is not invoked here.
    /// </summary>
    public void close(InStayOutClip.EndCallback cbClose)
    {
        _scrollView.enable(false);
        setEnableEquipSell(false);
        
        if (_iso != null && _iso.m_bStay)
        {
            _iso.startOut(cbClose, false);
        }
    }

    void init()
    {
        // Builds the base clip, in/stay/out controller, scroll view and buttons, measures the row
        // template heights, then fills both phase tables.
        _baseMc = ResourceManager.getInstance().createResource("ItemShopMc", ItemShopMenu.getFileName);
        _iso = new InStayOutClip(_baseMc);

        _parent.addChild(_baseMc);

        _scrollView = new ScrollItemMenu(_baseMc.getChildByTree("baseMc.listMc") as MovieClip, new ScrollViewBase.CallbackFunc(cbItemShopClick));

        _aSellEquip = new ArrayList();

        setListButton();

        // The template clips are created only to read their heights and are not added to the
        // display.
        MovieClip btn = ResourceManager.getInstance().createResource("ItemListBtn", ItemShopMenu.getFileName);

        _height = btn.height;

        MovieClip btn2 = ResourceManager.getInstance().createResource("ItemSellListBtn", ItemShopMenu.getFileName);

        _height2 = btn2.height;

        _phaseList = new List<ZnCallback.DefaultCallback>();
        // Index 0 corresponds to PHASE_NONE; each later entry must sit at the index of its PHASE_
        // constant.
        _phaseList.Add(null); // Phase0
        _phaseList.Add(phaseOpen);
        _phaseList.Add(phaseSelect);
        _phaseList.Add(phaseSortSelect);
        _phaseList.Add(phaseSort);
        _phaseList.Add(phaseDetail);

        _controlList = new List<ZnCallback.DefaultCallback>();
        _controlList.Add(null);
        _controlList.Add(controlOpen);
        _controlList.Add(controlSelect);
        _controlList.Add(controlSortSelect);
        _controlList.Add(controlSort);
        _controlList.Add(controlDetail);
    }
    /// <summary>
    /// Clears the sell selection, total and chosen item, but leaves the displayed rows and
    /// _bListEnd unchanged.
    /// </summary>
    public void reset()
    {
        _allSellPrice = 0;
        _aSellEquip = new ArrayList();
        _sellProfileItem = null;
    }

    public void resetFlag()
    {
        _bListEnd = false;
    }

    public bool m_bListEnd
    {
        get
        {
            return _bListEnd;
        }
    }

    public bool m_bStay
    {
        get
        {
            return _iso.m_bStay;
        }
    }

    public int m_listType
    {
        get
        {
            return _listType;
        }
    }
    
    public ProfileItemData m_profileItem
    {
        get
        {
            return _sellProfileItem;
        }
    }

    public ArrayList m_sellEquipItems
    {
        get
        {
            return _aSellEquip;
        }
    }

    /// <summary>
    /// Same-phase calls are no-ops, so entry handlers run exactly once per transition.
    /// </summary>
    void setPhase(int phase)
    {
        if (_phase == phase)
        {
            return;
        }

        _phase = phase;

        if (_phaseList != null && _phaseList[_phase] != null)
        {
            _phaseList[_phase]();
        }
    }

    void phaseOpen()
    {
        // controlOpen polls m_bStay and moves to select when the in animation has finished.
        _iso.startIn(null);
    }

    void controlOpen()
    {
        if (_iso.m_bStay)
        {
            setPhase(PHASE_SELECT);
        }
    }

    void phaseSelect()
    {
        // Tabs, sort and sell buttons are enabled only in equipment mode.
        if (_listType == 3)
        {
            setEnableEquipSell(true);
        }

        _scrollView.enable(true);
    }

    /// <summary>
    /// Select does nothing per frame; it is driven by button and list callbacks.
    /// </summary>
    void controlSelect()
    {

    }

    void phaseSortSelect()
    {
        // Locks the top bar, list and buttons while the sort window is open over the currently
        // displayed equipment.
        _cbTopbarEnable(false);
        _scrollView.enable(false);
        setEnableEquipSell(false);
        _equipSortWindow = new EquipSortWindow(_popParent, _aDispEquipItem);
        _equipSortWindow.open();
    }

    void controlSortSelect()
    {
        // Waits for the sort window to close, whether or not a sort was chosen.
        if (_equipSortWindow.m_bClose)
        {
            setPhase(PHASE_SORT);
        }
    }

    void phaseSort()
    {
        // Adopts the chosen comparator, the already-sorted array and its label only when the user
        // made a selection; the window is released either way.
        if (_equipSortWindow.m_bSelected)
        {
            _sortFunc = _equipSortWindow.getResultSortFUnc();
            _aDispEquipItem = _equipSortWindow.m_aResultSort;
            setSortLabel(_equipSortWindow.m_resultLabel);

            updateItemList();
        }

        _equipSortWindow.release();
        _equipSortWindow = null;
    }
    void controlSort()
    {
        // Runs on the frame after phaseSort, re-enabling the top bar and returning to select.
        _cbTopbarEnable(true);
        setPhase(PHASE_SELECT);
    }

    void phaseDetail()
    {
        // Opens a detail window for _profileEquip, which cbEquipDetail set just before entering
        // this phase.
        setEnableEquipSell(false);
        _cbTopbarEnable(false);
        _scrollView.enable(false);

        _equipDetail = new EquipItemDetail(_popParent, false, false, true);
        _equipDetail.open(_profileEquip);
    }

    void controlDetail()
    {
        // Once the detail window reports it ended, releases it and returns to select, where
        // phaseSelect re-enables the buttons.
        if (_equipDetail != null && _equipDetail.m_bEnd)
        {
            _equipDetail.release();
            _equipDetail = null;

            _cbTopbarEnable(true);

            setPhase(PHASE_SELECT);
        }
    }


    protected void setPriceType()
    {
        string name = string.Empty;

        // Item mode hides the sub data window; equipment mode shows it with the total sale text
        // instead of the possession text.
        if (_listType == 2)
        {
            _baseMc.getChildByTree("baseMc.SubDataWinMc").visible = false;

            name = LIST_TYPE_ITEM;

            TextControl.setIdText(_baseMc.getChildByTree("baseMc.ShopTitleMc.textDt"), 580);
        }
        else if (_listType == 3)
        {
            _baseMc.getChildByTree("baseMc.SubDataWinMc").visible = true;
            _baseMc.getChildByTree("baseMc.SubDataWinMc.PossessionTextMc").visible = false;
            _baseMc.getChildByTree("baseMc.SubDataWinMc.TotalSaleTextMc").visible = true;

            TextControl.setIdText(_baseMc.getChildByTree("baseMc.SubDataWinMc.TitleMc.textDt"), 578);

            name = LIST_TYPE_EQUIP;

            updateTabTextVisible();
        }

        ZnUtils.StopLabel(_baseMc.getChildByTree("baseMc"), name);
    }

    void setListButton()
    {
        // Tab captions are written both onto the tab buttons and into tabWindow;
        // updateTabTextVisible shows only one copy per tab.
        TextControl.setIdText(_baseMc.getChildByTree("baseMc.tab1Btn.tabTextMc.textDt"), 572);
        TextControl.setIdText(_baseMc.getChildByTree("baseMc.tab2Btn.tabTextMc.textDt"), 573);
        TextControl.setIdText(_baseMc.getChildByTree("baseMc.tab3Btn.tabTextMc.textDt"), 574);
        TextControl.setIdText(_baseMc.getChildByTree("baseMc.tab4Btn.tabTextMc.textDt"), 575);
        TextControl.setIdText(_baseMc.getChildByTree("baseMc.SellBtnMc.BtnTextMc.textDt"), 576);

        TextControl.setIdText(_baseMc.getChildByTree("baseMc.tabWindow.tabText1Mc.textDt"), 572);
        TextControl.setIdText(_baseMc.getChildByTree("baseMc.tabWindow.tabText2Mc.textDt"), 573);
        TextControl.setIdText(_baseMc.getChildByTree("baseMc.tabWindow.tabText3Mc.textDt"), 574);
        TextControl.setIdText(_baseMc.getChildByTree("baseMc.tabWindow.tabText4Mc.textDt"), 575);

        _aButton = new ArrayList();
        _sellBtn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("baseMc.SellBtnMc") as MovieClip, cbSellButton);
        // The sell button starts disabled and is enabled only while _aSellEquip has entries.
        _sellBtn.enable(false);
        // Tab ids 1 to 4 are compared with _equipFilterId in cbTouchTab.
        ButtonBase btn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("baseMc.tab1Btn"), cbTouchTab);
        btn.setId(1);
        _aButton.Add(btn);

        btn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("baseMc.tab2Btn"), cbTouchTab);
        btn.setId(2);
        _aButton.Add(btn);

        btn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("baseMc.tab3Btn"), cbTouchTab);
        btn.setId(3);
        _aButton.Add(btn);

        btn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("baseMc.tab4Btn"), cbTouchTab);
        btn.setId(4);
        _aButton.Add(btn);

        btn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("baseMc.ListSortBtnMc"), cbSortButton);
        TextControl.setIdText(_baseMc.getChildByTree("baseMc.ListSortBtnMc.titleMc.textDt"), 2036);
        _aButton.Add(btn);

        // The initial sort label is built by substituting one message into the "/param/"
        // placeholder of another.
        string text = MessageManager.getInstance().getMessage(2052);
        text = text.Replace("/param/", MessageManager.getInstance().getMessage(37));
        setSortLabel(text);

        // Everything starts disabled; phaseSelect enables it.
        setEnableEquipSell(false);
    }

    void updateSellItemList()
    {
        // Takes the sellable inventory, drops the OKAKE category, converts each entry to item
        // data, then sorts it.
        _aSellItemData = new ArrayList();
        ArrayList list = ProfileSystem.m_profileUser.getCanSellItemInventoryAry();

        foreach (ProfileItem profile in list)
        {
            if (profile.m_category != (int)ProfileItem.CATEGORY.OKAKE)
            {
                _aSellItemData.Add(ProfileSystem.m_pItemDataManager.getItemObject(profile));
            }
        }

        // Orders by category then id; the comparer returns true when a should come after b.
        AScomp.sort(_aSellItemData, (object a, object b) => {
            int itemCategoryA = (a as ProfileItemData).m_category;
            int itemCategoryB = (b as ProfileItemData).m_category;

            if (itemCategoryA < itemCategoryB)
            {
                return false;
            }

            if (itemCategoryA > itemCategoryB)
            {
                return true;
            }

            int itemIdA = (a as ProfileItemData).m_id;
            int itemIdB = (b as ProfileItemData).m_id;

            return (itemIdA < itemIdB);
        });

        // Also refreshes the equipment list with the current filter and comparator, so both
        // sources are current whichever type is shown.
        equipFilter();
        equipSort();
    }

    void updateTabTextVisible()
    {
        // Ids other than 2 to 4 fall back to the weapon label. For example, filter 3 selects
        // page3, shows tabText3Mc and hides the caption on tab3Btn.
        string name = SELL_EQUIP_TAB_WEAPON;

        if (_equipFilterId == 2)
        {
            name = SELL_EQUIP_TAB_PROTECTOR;
        }

        if (_equipFilterId == 3)
        {
            name = SELL_EQUIP_TAB_ACCESSORY;
        }

        if (_equipFilterId == 4)
        {
            name = SELL_EQUIP_TAB_MATERIAL;
        }

        ZnUtils.StopLabel(_baseMc.getChildByTree("baseMc.tabWindow"), name);

        _baseMc.getChildByTree("baseMc.tabWindow.tabText1Mc").visible = (_equipFilterId == 1);
        _baseMc.getChildByTree("baseMc.tabWindow.tabText2Mc").visible = (_equipFilterId == 2);
        _baseMc.getChildByTree("baseMc.tabWindow.tabText3Mc").visible = (_equipFilterId == 3);
        _baseMc.getChildByTree("baseMc.tabWindow.tabText4Mc").visible = (_equipFilterId == 4);

        _baseMc.getChildByTree("baseMc.tab1Btn.tabTextMc").visible = !(_equipFilterId == 1);
        _baseMc.getChildByTree("baseMc.tab2Btn.tabTextMc").visible = !(_equipFilterId == 2);
        _baseMc.getChildByTree("baseMc.tab3Btn.tabTextMc").visible = !(_equipFilterId == 3);
        _baseMc.getChildByTree("baseMc.tab4Btn.tabTextMc").visible = !(_equipFilterId == 4);
    }

    /// <summary>
    /// Clears the scroll view and creates one row per source element, using the element's index as
    /// the row id so cbItemShopClick can map a touch back to the array; an empty source shows a
    /// type-specific blank message instead.
    /// </summary>
    void updateItemList()
    {
        _scrollView.reset();

        _aItemData = new ArrayList();

        if (_listType == 2)
        {
            // In item mode _aItemData refers to the same list as _aSellItemData, so row ids index
            // both.
            _aItemData = _aSellItemData;
        }
        if (_listType == 3)
        {
            _aItemData = _aDispEquipItem;
        }


        if (_aItemData.Count > 0)
        {
            for (int index = 0; index < _aItemData.Count; ++index)
            {
                if (_listType == 3)
                {
                    ProfileEquip equipData = _aItemData[index] as ProfileEquip;
                    createEquipButton(equipData, index);
                }
                else
                {
                    ProfileItemData profile = _aItemData[index] as ProfileItemData;
                    createItemButton(profile, index);
                }
            }

            _baseMc.getChildByTree("baseMc.ItemBlankTextMc").visible = false;
            _scrollView.setEnable(true);
        }
        else
        {
            int messageId = 583;
            if (_listType == 3)
            {
                messageId = 582;
            }

            TextControl.setIdText(_baseMc.getChildByTree("baseMc.ItemBlankTextMc.textDt"), messageId);
            _baseMc.getChildByTree("baseMc.ItemBlankTextMc").visible = true;
        }
    }

    void createItemButton(ProfileItemData itemData, int index)
    {
        int num = ProfileSystem.m_profileUser.getItemNum(itemData.m_category, itemData.m_id);
        // Type 1 always gets a row; type 2 only when the user owns at least one. Skipped items
        // leave gaps in the ids, but each id remains the item's array index.
        if ((_listType == 1) || (_listType == 2 && num > 0))
        {
            MovieClip baseMc = new MovieClip();

            // An invisible zero-width rectangle of the template height gives the row its height.
            baseMc.graphics.beginFill(UnityEngine.Color.clear);
            baseMc.graphics.drawRect(0.0f, 0.0f, 0.0f, _height);
            baseMc.graphics.endFill();

            ItemMenuListItem item = new ItemMenuListItem(baseMc, itemData, (_listType == 1));
            item.setId(index);

            _scrollView.createMenuItem(item);
        }
    }

    void createEquipButton(ProfileEquip equipData, int index)
    {
        if (_listType == 3)
        {
            // The row receives true when the equipment is not yet in _aSellEquip, so rows rebuilt
            // after a tab or sort change reflect the current selection.
            int selectedIndex = _aSellEquip.IndexOf(equipData);

            MovieClip baseMc = new MovieClip();

            baseMc.graphics.beginFill(UnityEngine.Color.clear);
            baseMc.graphics.drawRect(0.0f, 0.0f, 0.0f, _height2);
            baseMc.graphics.endFill();

            ItemMenuEquipListItem item = new ItemMenuEquipListItem(baseMc, equipData, (selectedIndex == -1), cbEquipDetail);
            item.setId(index);

            _scrollView.createMenuItem(item);
        }
    }

    void setSortLabel(string str)
    {
        TextControl.setText(_baseMc.getChildByTree("baseMc.ListSortBtnMc.textMc.textDt"), str);
    }

    protected void setSellEquipPrice()
    {
        if (_listType == 3)
        {
            // Example: a total of 1500 is shown as full-width digits followed by "G".
            TextControl.setText(_baseMc.getChildByTree("baseMc.SubDataWinMc.TotalSaleTextMc.textDt"), ZnUtils.str2zenkaku(_allSellPrice.ToString()) + "G");
        }
    }

    void equipFilter()
    {
        // Rebuilds the displayed equipment from the user's equipment for the current tab;
        // equipSort must follow to apply the comparator.
        _aDispEquipItem = EquipSorter.filterEquip(ProfileSystem.m_profileUser.m_aEquipItem, _equipFilterId);
    }

    void equipSort()
    {
        AScomp.sort(_aDispEquipItem, _sortFunc);
    }

    void setEnableEquipSell(bool bEnable)
    {
        foreach (ButtonBase btn in _aButton)
        {
            btn.enable(bEnable);
        }

        if (_sellBtn != null)
        {
            // Even when enabling, the sell button stays off while nothing is selected.
            _sellBtn.enable(bEnable && _aSellEquip.Count > 0);
        }
    }

    //コールバック
    void cbSellButton(ButtonBase btn, AsPoint pt)
    {
        // With nothing selected, the sell button does nothing.
        if (_aSellEquip.Count == 0)
        {
            return;
        }

        _bListEnd = true;

        setEnableEquipSell(false);
        _scrollView.enable(false);
        // Entering PHASE_NONE leaves control() with no phase handler to run.
        setPhase(PHASE_NONE);
    }

    void cbTouchTab(ButtonBase btn, AsPoint pos)
    {
        // Tabs only filter in equipment mode, and touching the active tab does nothing.
        if (_listType != 3 || _equipFilterId == btn.m_id)
        {
            return;
        }

        _equipFilterId = btn.m_id;
        updateTabTextVisible();

        equipFilter();
        equipSort();

        updateItemList();
    }

    void cbSortButton(ButtonBase btn, AsPoint pos)
    {
        // Sort opens only from select, never while a detail or sort window is already up.
        if (_phase != PHASE_SELECT)
        {
            return;
        }

        setPhase(PHASE_SORT_SELECT);
    }

    void cbEquipDetail(ProfileEquip equip)
    {
        // Detail opens only from select, which blocks a second window.
        if (_phase != PHASE_SELECT)
        {
            return;
        }

        _profileEquip = equip;
        setPhase(PHASE_DETAIL);
    }

    void cbItemShopClick(ScrollViewItemBase itemBase)
    {
        // Equipment rows that are not touchable are ignored.
        if (itemBase is ItemMenuEquipListItem && !(itemBase as ItemMenuEquipListItem).m_bTouchOk)
        {
            return;
        }

        if (_listType == 2)
        {
            ItemMenuListItem item = itemBase as ItemMenuListItem;
            // The row id is the index into _aSellItemData, as assigned in updateItemList.
            _sellProfileItem = _aSellItemData[item.m_id] as ProfileItemData;
                    
            _bListEnd = true;

            setPhase(PHASE_NONE);
        }

        if (_listType == 3)
        {
            ItemMenuEquipListItem item = itemBase as ItemMenuEquipListItem;
            // touchEnd flips the row's check state, and the sell set is then synced to m_bCheck.
            // Example: checking items that sell for 100 and 50 gives a total of 150; unchecking
            // the first leaves 50 and the button stays enabled.
            item.touchEnd(item);

            if (item.m_bCheck)
            {
                if (_aSellEquip.IndexOf(item.m_itemData) == -1)
                {
                    _allSellPrice += item.m_itemData.m_equip.m_sell;
                    _aSellEquip.Add(item.m_itemData);
                }
            }
            else
            {
                int findIndex = _aSellEquip.IndexOf(item.m_itemData);
                if (findIndex >= 0)
                {
                    _allSellPrice -= item.m_itemData.m_equip.m_sell;
                    _aSellEquip.RemoveAt(findIndex);
                }
            }

            setSellEquipPrice();

            // Set directly rather than through setEnableEquipSell, so the tab and sort buttons
            // keep their state.
            _sellBtn.enable(_aSellEquip.Count > 0);
        }

        
    }
}
