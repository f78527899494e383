/*
 * Runs the equipment picker window, a tabbed and sortable list of the user's owned equipment from
 * which one piece is chosen for a monster. Opening adds three sprite layers to the parent, builds
 * the buttons, applies a default sort and the weapon tab, and fills the EquipSelectList. _setPhase
 * calls a one-time change handler for a phase, and control calls that phase's per-frame handler,
 * moving through the sort-window, detail and close phases. Each selection change is reported
 * through the preview callback, and m_selectProfEquip exposes the choice.
 */
using UnityEngine;
using System.Collections;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;

public class EquipSelectWindow : WindowInStayOut
{
    /// <summary>
    /// Preview callback type; it receives the current selection, which is null after a deselect.
    /// </summary>
    public delegate void CallbackFunc(ProfileEquip profEquip);

    /// <summary>
    /// Phase ids. _setPhase runs the _change handler of a phase once, and control runs its _control
    /// handler every frame. _PHASE_NONE matches no case in either switch, so nothing phase-specific
    /// runs in it.
    /// </summary>
    protected const int _PHASE_NONE = 0;
    protected const int _PHASE_SELECT = 1;
    protected const int _PHASE_SORT_SELECT = 2;
    protected const int _PHASE_SORT = 3;
    protected const int _PHASE_DETAIL = 4;
    protected const int _PHASE_CLOSE = 5;

    /// <summary>
    /// Frame labels of the tab window movie, one per tab, which _setTab jumps to.
    /// </summary>
    protected const string _LABEL_TAB_WEAPON = "page1";
    protected const string _LABEL_TAB_ARMOR = "page2";
    protected const string _LABEL_TAB_ACCESSORY = "page3";
	protected const string _LABEL_TAB_MATERIAL = "page4";

    /// <summary>
    /// Container that the three layers are added to on each open.
    /// </summary>
    protected DisplayObjectContainer _parent;
    /// <summary>
    /// Three layers: _baseSpr holds the window movie, _windowSpr hosts the detail view, and
    /// _sortSpr hosts the sort window.
    /// </summary>
    protected Sprite _baseSpr;
    protected Sprite _windowSpr;
    protected Sprite _sortSpr;

    /// <summary>
    /// Window-wide enable flag. setEnable acts only when it changes, and _updateEnableBtnAll feeds
    /// it to every button.
    /// </summary>
    protected bool _bEnableWnd;

    protected EquipSelectList _equipList;
    protected EquipItemDetail _equipDetail;
    protected EquipSortWindow _sortWindow;

    // フィルタ
    private int _selectFilter;

    // ソート コールバック
    private ZnCallback.SortCallback _sortFunc;

    // ボタン
    protected ButtonBase _TabWeaponBtn;
    protected ButtonBase _TabArmorBtn;
    protected ButtonBase _TabAccessoryBtn;
    /// <summary>
    /// Stays null when the movie has no fourth tab, so every use of it is null-checked.
    /// </summary>
    protected ButtonBase _TabMaterialBtn;
    protected ButtonBase _sortBtn;
    /// <summary>
    /// Enabled only while the window is enabled and a selection exists.
    /// </summary>
    protected ButtonBase _decideBtn;
	/// <summary>
	/// Holder movie of the decide button; its labels are jumped to or played as a selection appears
	/// and disappears.
	/// </summary>
	protected MovieClip _decideBtnAnimMc;
    /// <summary>
    /// Supplied by open rather than created here. It is enabled and disabled along with the other
    /// buttons, but _releaseBtn leaves it alone.
    /// </summary>
    protected ButtonBase _backBtn;

    /// <summary>
    /// Row whose detail view is open; touchEnd is called on it when the detail view ends.
    /// </summary>
    protected EquipSelectItem _equipSelectItem;

    // プレビューコールバック
    protected CallbackFunc _cbPreSelect;

    /// <summary>
    /// Filtered and sorted list for the current tab, passed to the list on every refresh.
    /// </summary>
    protected ArrayList _aDispEquip;
    protected ProfileMonster _selectProfMons;
    /// <summary>
    /// _nowProfEquip is the equipment held at open and does not change. _selectProfEquip is the
    /// live choice, which cancel puts back to _nowProfEquip.
    /// </summary>
    protected ProfileEquip _nowProfEquip;
    protected ProfileEquip _selectProfEquip;
    protected int _phase;
    /// <summary>
    /// Passed to EquipSelectList.setItem. It starts at 2 on open and is then set from the sort
    /// window's parameter, or to -1 when the sort window closes without a choice.
    /// </summary>
    protected int _sortStatusId;

    //---------------------------------------------------------------------------------------
    //! @brief		コンストラクタ
    //---------------------------------------------------------------------------------------
    public EquipSelectWindow(DisplayObjectContainer parent) : base(0)
    {
        _parent = parent;
        _bEnableWnd = true;
        _phase = _PHASE_NONE;
        _baseSpr = new Sprite();
        _windowSpr = new Sprite();
        _sortSpr = new Sprite();

        // The window movie is built once here and reused across opens, while the buttons are
        // rebuilt on each open.
        MovieClip mc = ResourceManager.getInstance().createResource("equipItemListMc", "UserInterface/UI_Equip.swf");
        _setWndMc(mc);
        _baseSpr.addChild(_wndMc);

        // ウィンドウ
        TextControl.setIdText(_wndMc.getChildByTree("baseMc.titleMc.textDt") as TextField, MessageManager.MESSAGE_2032, false, true);
        TextControl.setIdText(_wndMc.getChildByTree("baseMc.itemNumMc.textDt") as TextField, MessageManager.MESSAGE_2033, false, true);
        // Shows the count of every owned item, whatever tab is shown, converted with
        // ZnUtils.str2zenkaku.
        TextControl.setText(_wndMc.getChildByTree("baseMc.itemNumMc.numDt"), ZnUtils.str2zenkaku(ProfileSystem.m_profileUser.m_aEquipItem.Count.ToString()), false, true, null);

		MovieClip tabWinBaseMc = mc.getChildByTree("baseMc.tabSetBaseMc.tabWinBaseMc") as MovieClip;
		AsPoint pt = new AsPoint(tabWinBaseMc.width, tabWinBaseMc.height);
		// Runs Scale9Mc.Update on the tab window base with its current width and height.
		Scale9Mc.Update(tabWinBaseMc, "base", pt);
        
		_equipList = new EquipSelectList(mc.getChildByTree("baseMc.listMc") as MovieClip, new ScrollViewBase.CallbackFunc(_cbSelectItem), new ScrollViewBase.CallbackFunc(_cbItemDetail));
        // The list stays disabled until open enables it.
        _equipList.enable(false);

        TextControl.setIdText(_wndMc.getChildByTree("baseMc.textMc.textDt"), MessageManager.MESSAGE_LABEL_0582, false, true);
    }

    //---------------------------------------------------------------------------------------
    //! @brief		解放
    //---------------------------------------------------------------------------------------
    public override void release()
    {
        // Buttons and display layers come down first, then the list, detail and sort views. The
        // window movie is detached last, before base.release.
        _equipSelectItem = null;
        _sortFunc = null;
        _removeDisplay();
        _releaseBtn();

        if (_equipList != null)
        {
            _equipList.release();
            _equipList = null;
        }

        if (_equipDetail != null)
        {
            _equipDetail.release();
            _equipDetail = null;
        }

        if (_sortWindow != null)
        {
            _sortWindow.release();
            _sortWindow = null;
        }

        _baseSpr = null;
        _windowSpr = null;
        _sortSpr = null;

        // The constructor added the window movie to _baseSpr, so this also detaches it from
        // _baseSpr itself.
        if (_wndMc.parent != null)
        {
            _wndMc.parent.removeChild(_wndMc);
        }

        base.release();
    }

    //---------------------------------------------------------------------------------------
    //! @brief		オープン
    //! @param		backBtn			戻るボタン
    //!				profEquip		所持アイテムのプロフィール
    //!				cbPreSelect		プレビュー用のコールバック
    //---------------------------------------------------------------------------------------
    public void open(ButtonBase backBtn, ProfileEquip profEquip, ProfileMonster profMons, CallbackFunc cbPreSelect)
    {
        // The selection starts as the held equipment, so with nothing held _updateEnableBtnAll
        // keeps the decide button disabled.
        _backBtn            = backBtn;
        _nowProfEquip       = profEquip;
        _selectProfEquip    = profEquip;
        _selectProfMons     = profMons;
        _cbPreSelect        = cbPreSelect;

        _equipList.enable(true);

        _openCore();
    }

	//---------------------------------------------------------------------------------------
	//! @brief		クローズ
	//---------------------------------------------------------------------------------------
	public override void close(){
		// Every managed button is disabled while the window closes; _controlClose turns them back
		// on.
		ButtonManager.getInstance().enable(false);
		base.close ();
	}

    //---------------------------------------------------------------------------------------
    //! @brief		キャンセル
    //---------------------------------------------------------------------------------------
    public void cancel()
    {
        // Puts the choice back to the held equipment and reports it to the preview before closing,
        // so the preview drops a cancelled pick.
        _selectProfEquip = _nowProfEquip;

        if (_cbPreSelect != null)
        {
            _cbPreSelect( _selectProfEquip );
        }

        close();
    }

    //---------------------------------------------------------------------------------------
    //! @brief		更新
    //---------------------------------------------------------------------------------------
    public override void control()
    {
        base.control();

        // The phase handler runs before the list's control, which drives the list's timed title
        // toggling every frame.
        switch (_phase)
        {
            case _PHASE_SELECT:							_controlSelect();			break;
            case _PHASE_SORT_SELECT:					_controlSortSelect();		break;
            case _PHASE_SORT:							_controlSort();				break;
            case _PHASE_DETAIL:							_controlDetail();			break;
            case _PHASE_CLOSE:							_controlClose();			break;
        }
        if(_equipList != null)
            _equipList.control();
    }

    //---------------------------------------------------------------------------------------
    //! @brief		イネーブル設定
    //---------------------------------------------------------------------------------------
    public void setEnable(bool val)
    {
        // Only a change is applied; a second call with the same value does nothing.
        if (_bEnableWnd != val)
        {
            _bEnableWnd = val;
            _equipList.enable(val);
            _updateEnableBtnAll();
        }
    }

    //---------------------------------------------------------------------------------------
    //! @brief		選んだ装備
    //---------------------------------------------------------------------------------------
    public ProfileEquip m_selectProfEquip
    {
        get
        {
            return _selectProfEquip;
        }
    }

    //---------------------------------------------------------------------------------------
    //! @brief		フェーズ設定
    //---------------------------------------------------------------------------------------
    protected void _setPhase(int phase)
    {
        // The phase is stored before its change handler runs, so a handler that calls _setPhase
        // again leaves that newer phase in place.
        _phase = phase;

        switch (_phase)
        {
            case _PHASE_SELECT:							_changeSelect();			break;
            case _PHASE_SORT_SELECT:					_changeSortSelect();		break;
            case _PHASE_SORT:							_changeSort();				break;
            case _PHASE_DETAIL:							_changeDetail();			break;
            case _PHASE_CLOSE:							_changeClose();				break;
        }
    }

    //---------------------------------------------------------------------------------------
    //! @brief		オープン開始
    //---------------------------------------------------------------------------------------
    protected override void _procStartOpen()
    {
        // The three layers go onto the parent in this order on each open, and _removeDisplay takes
        // them off again.
        _parent.addChild(_baseSpr);
        _parent.addChild(_windowSpr);
        _parent.addChild(_sortSpr);
        _createBtn();
        _equipList.enable(true);

        // Each open restarts at attack-descending order with status id 2, whatever sort was chosen
        // before.
        _sortFunc = EquipSorter.cbSortAttackDsc;
        _sortStatusId = 2;

        // ソート
        string sortLabel = MessageManager.getInstance().getMessage(MessageManager.MESSAGE_2052);
        // The /param/ slot of the sort label template is filled with the text of MESSAGE_0037.
        sortLabel = sortLabel.Replace("/param/", MessageManager.getInstance().getMessage(MessageManager.MESSAGE_0037));
        _setSortDisplay(sortLabel);
		// _setTab must run before _updateEquipList because it fills _aDispEquip.
		_setTab (EquipSorter.SORT_WEAPON);
		_updateEquipList();

        // NEWマーク
        _setupNewMark();

        // Base opening runs only after the list and the NEW marks are ready.
        base._procStartOpen();
    }

    //---------------------------------------------------------------------------------------
    //! @brief		クローズ処理終了
    //---------------------------------------------------------------------------------------
    protected override void _procEndClose()
    {
        // The close animation has ended; the actual teardown happens in _controlClose on the next
        // control call.
        _setPhase(_PHASE_CLOSE);
    }

    //---------------------------------------------------------------------------------------
    //! @brief		ディスプレイから登録を削除
    //---------------------------------------------------------------------------------------
    protected void _removeDisplay()
    {
        // Each layer is detached only when it exists and has a parent, so repeat calls do nothing.
        if (_baseSpr != null && _baseSpr.parent != null) _baseSpr.parent.removeChild(_baseSpr);
        if (_windowSpr != null && _windowSpr.parent != null) _windowSpr.parent.removeChild(_windowSpr);
        if (_sortSpr != null && _sortSpr.parent != null) _sortSpr.parent.removeChild(_sortSpr);
    }

    //---------------------------------------------------------------------------------------
    //! @brief		ボタン生成
    //---------------------------------------------------------------------------------------
    protected void _createBtn()
    {
        // Buttons are rebuilt from the child movies of baseMc on each open and torn down by
        // _releaseBtn.
        MovieClip mc = _wndMc.getChildByName("baseMc") as MovieClip;

        // All tab clicks share _cbClickTabBtn, which passes the button's m_id to _setTab as the
        // filter. Each tab's id must therefore equal the EquipSorter filter constant of its tab.
        _TabWeaponBtn = new ButtonBase(mc.getChildByTree("tabSetBaseMc.tab1Btn"), new ZnCallback.ButtonCallback(_cbClickTabBtn), null, null, null);
        ButtonManager.getInstance().addButton(_TabWeaponBtn, 1, false);
        TextControl.setIdText(_TabWeaponBtn.movie.getChildByTree("tabTextMc.textDt"), MessageManager.MESSAGE_LABEL_0572, false, true);

        _TabArmorBtn = new ButtonBase(mc.getChildByTree("tabSetBaseMc.tab2Btn"), new ZnCallback.ButtonCallback(_cbClickTabBtn), null, null, null);
        ButtonManager.getInstance().addButton(_TabArmorBtn, 2, false);
        TextControl.setIdText(_TabArmorBtn.movie.getChildByTree("tabTextMc.textDt"), MessageManager.MESSAGE_LABEL_0573, false, true);

        _TabAccessoryBtn = new ButtonBase(mc.getChildByTree("tabSetBaseMc.tab3Btn"), new ZnCallback.ButtonCallback(_cbClickTabBtn), null, null, null);
        ButtonManager.getInstance().addButton(_TabAccessoryBtn, 3, false);
        TextControl.setIdText(_TabAccessoryBtn.movie.getChildByTree("tabTextMc.textDt"), MessageManager.MESSAGE_LABEL_0574, false, true);

        // The fourth tab is optional and is built only when the movie has tab4Btn.
        if (mc.getChildByTree("tabSetBaseMc.tab4Btn") != null)
        {
            _TabMaterialBtn = new ButtonBase(mc.getChildByTree("tabSetBaseMc.tab4Btn"), new ZnCallback.ButtonCallback(_cbClickTabBtn), null, null, null);
            ButtonManager.getInstance().addButton(_TabMaterialBtn, 4, false);
            TextControl.setIdText(_TabMaterialBtn.movie.getChildByTree("tabTextMc.textDt"), MessageManager.MESSAGE_LABEL_0575, false, true);
        }

        _sortBtn = new ButtonBase(mc.getChildByTree("sortBtn"), new ZnCallback.ButtonCallback(_cbClickSortBtn), null, null, null);
        ButtonManager.getInstance().addButton(_sortBtn, 0, false);
        TextControl.setIdText(_sortBtn.movie.getChildByTree("titleMc.textDt"), MessageManager.MESSAGE_2036, false, true);

        // 決定ボタン
        _decideBtnAnimMc = mc.getChildByName("decideBtnSetMc") as MovieClip;
        // The decide animation starts at its end label when equipment is already held, and at stop
        // otherwise.
        ZnUtils.StopLabel(_decideBtnAnimMc, (_nowProfEquip != null) ? "end" : "stop");
        _decideBtn = new ButtonBase(_decideBtnAnimMc.getChildByName("decideBtn"), new ZnCallback.ButtonCallback(_cbClickDecideBtn), null, null, null);
        ButtonManager.getInstance().addButton(_decideBtn, 0, false);
        TextControl.setIdText(_decideBtn.movie.getChildByTree("textMc.textDt"), 9, false, true);

        // Applies the window enable flag and the selection rule to the new buttons.
        _updateEnableBtnAll();
    }

    //---------------------------------------------------------------------------------------
    //! @brief		ボタン解放
    //---------------------------------------------------------------------------------------
    protected void _releaseBtn()
    {
        // Each button is removed from ButtonManager and nulled, so a second call finds nothing
        // left to remove. _backBtn is not touched.
        if (_TabWeaponBtn != null)
        {
            ButtonManager.getInstance().delButton(_TabWeaponBtn, true);
            _TabWeaponBtn = null;
        }
        if (_TabArmorBtn != null)
        {
            ButtonManager.getInstance().delButton(_TabArmorBtn, true);
            _TabArmorBtn = null;
        }
        if (_TabAccessoryBtn != null)
        {
            ButtonManager.getInstance().delButton(_TabAccessoryBtn, true);
            _TabAccessoryBtn = null;
        }
        if (_TabMaterialBtn != null)
        {
            ButtonManager.getInstance().delButton(_TabMaterialBtn, true);
            _TabMaterialBtn = null;
        }
        if (_sortBtn != null)
        {
            ButtonManager.getInstance().delButton(_sortBtn, true);
            _sortBtn = null;
        }
        if (_decideBtn != null)
        {
            ButtonManager.getInstance().delButton(_decideBtn, true);
            _decideBtn = null;
        }
    }

    //---------------------------------------------------------------------------------------
    //! @brief		NEWマーク
    //---------------------------------------------------------------------------------------
    protected void _setupNewMark()
    {
        // All three marks are hidden first. A mark is then shown for each type that has at least
        // one new item, and a later item never hides it.
        MovieClip base1Mc = _wndMc.getChildByName("baseMc") as MovieClip;

        (base1Mc.getChildByTree("tabSetBaseMc.tab1NewMc") as MovieClip).visible = false;
        (base1Mc.getChildByTree("tabSetBaseMc.tab2NewMc") as MovieClip).visible = false;
        (base1Mc.getChildByTree("tabSetBaseMc.tab3NewMc") as MovieClip).visible = false;

        // NEW marks come from every owned item, whatever tab is shown. Types other than 0 to 2
        // are ignored.
        int iSize = ProfileSystem.m_profileUser.m_aEquipItem.Count;
        for (int i = 0; i < iSize; i++)
        {
            ProfileEquip profEquip = ProfileSystem.m_profileUser.m_aEquipItem[i] as ProfileEquip;
            if (profEquip.m_isNew == false) continue;

            switch (profEquip.m_equip.m_type)
            {
                case 0: (base1Mc.getChildByTree("tabSetBaseMc.tab1NewMc") as MovieClip).visible = true; break;
                case 1: (base1Mc.getChildByTree("tabSetBaseMc.tab2NewMc") as MovieClip).visible = true; break;
                case 2: (base1Mc.getChildByTree("tabSetBaseMc.tab3NewMc") as MovieClip).visible = true; break;
            }
        }
    }

    //---------------------------------------------------------------------------------------
    //! @brief		全ボタンのイネーブルを更新
    //---------------------------------------------------------------------------------------
    protected void _updateEnableBtnAll()
    {
        // Every button follows _bEnableWnd, and the decide button also needs a selection.
        if (_TabWeaponBtn != null) _TabWeaponBtn.enable(_bEnableWnd);
        if (_TabArmorBtn != null) _TabArmorBtn.enable(_bEnableWnd);
        if (_TabAccessoryBtn != null) _TabAccessoryBtn.enable(_bEnableWnd);
        if (_TabMaterialBtn != null) _TabMaterialBtn.enable(_bEnableWnd);
        if (_sortBtn != null) _sortBtn.enable(_bEnableWnd);
        if (_decideBtn != null) _decideBtn.enable(_bEnableWnd && _selectProfEquip != null);
        if (_backBtn != null) _backBtn.enable(_bEnableWnd);
    }

    //---------------------------------------------------------------------------------------
    //! @brief		タブ処理
    //---------------------------------------------------------------------------------------
    protected void _setTab(int filter)
    {
        _selectFilter = filter;

        // タブ
        MovieClip mc = _wndMc.getChildByName("baseMc") as MovieClip;
        // The chosen tab's button is hidden and the others are shown, while the tab window jumps
        // to that tab's label and gets its title text. An unknown filter changes none of this, but
        // the list below is still filtered with it.
        switch (_selectFilter)
        {
		case EquipSorter.SORT_WEAPON:
                ZnUtils.StopLabel(mc.getChildByTree("tabSetBaseMc.tabWindow"), _LABEL_TAB_WEAPON);
                TextControl.setIdText(_wndMc.getChildByTree("baseMc.tabSetBaseMc.tabWindow.tabText1Mc.textDt"), MessageManager.MESSAGE_LABEL_0572, false, true);
                _TabWeaponBtn.visible(false);
                _TabArmorBtn.visible(true);
                _TabAccessoryBtn.visible(true);
                if (_TabMaterialBtn != null) _TabMaterialBtn.visible(true);
                break;

		case EquipSorter.SORT_ARM:
                ZnUtils.StopLabel(mc.getChildByTree("tabSetBaseMc.tabWindow"), _LABEL_TAB_ARMOR);
                TextControl.setIdText(_wndMc.getChildByTree("baseMc.tabSetBaseMc.tabWindow.tabText2Mc.textDt"), MessageManager.MESSAGE_LABEL_0573, false, true);
                _TabWeaponBtn.visible(true);
                _TabArmorBtn.visible(false);
                _TabAccessoryBtn.visible(true);
                if (_TabMaterialBtn != null) _TabMaterialBtn.visible(true);
                break;

		case EquipSorter.SORT_ACCESSORIE:
                ZnUtils.StopLabel(mc.getChildByTree("tabSetBaseMc.tabWindow"), _LABEL_TAB_ACCESSORY);
                TextControl.setIdText(_wndMc.getChildByTree("baseMc.tabSetBaseMc.tabWindow.tabText3Mc.textDt"), MessageManager.MESSAGE_LABEL_0574, false, true);
                _TabWeaponBtn.visible(true);
                _TabArmorBtn.visible(true);
                _TabAccessoryBtn.visible(false);
				if (_TabMaterialBtn != null) _TabMaterialBtn.visible(true);
                break;

		case EquipSorter.SORT_MATERIAL:
                ZnUtils.StopLabel(mc.getChildByTree("tabSetBaseMc.tabWindow"), _LABEL_TAB_MATERIAL);
                TextControl.setIdText(_wndMc.getChildByTree("baseMc.tabSetBaseMc.tabWindow.tabText4Mc.textDt"), MessageManager.MESSAGE_LABEL_0575, false, true);
                _TabWeaponBtn.visible(true);
                _TabArmorBtn.visible(true);
                _TabAccessoryBtn.visible(true);
                if (_TabMaterialBtn != null) _TabMaterialBtn.visible(false);
                break;
        }

        // The displayed list is rebuilt from all owned items each time and re-sorted with the last
        // chosen sort function, so a sort choice carries over between tabs.
        _aDispEquip = EquipSorter.filterEquip(ProfileSystem.m_profileUser.m_aEquipItem, _selectFilter);

        if (_sortFunc != null)
        {
            AScomp.sort(_aDispEquip, _sortFunc);
        }
    }

    //---------------------------------------------------------------------------------------
    //! @brief		タブボタン クリック
    //---------------------------------------------------------------------------------------
    protected void _cbClickTabBtn(ButtonBase btn, AsPoint pos)
    {
        _setTab(btn.m_id);
        _updateEquipList();
    }

    //---------------------------------------------------------------------------------------
    //! @brief		ソートボタン クリック
    //---------------------------------------------------------------------------------------
    protected void _cbClickSortBtn(ButtonBase btn, AsPoint pos)
    {
        // Opens the sort window through its phase change; the list and buttons stay disabled until
        // _changeSort.
        _setPhase(_PHASE_SORT_SELECT);
    }

    //---------------------------------------------------------------------------------------
    //! @brief		決定ボタン クリック
    //---------------------------------------------------------------------------------------
    protected void _cbClickDecideBtn(ButtonBase btn, AsPoint pos)
    {
        // Deciding keeps _selectProfEquip as chosen, and callers read it through
        // m_selectProfEquip.
        close();
    }

    //---------------------------------------------------------------------------------------
    //! @brief		[切り替え]選択開始
    //---------------------------------------------------------------------------------------
    protected void _changeSelect()
    {
    }

    //---------------------------------------------------------------------------------------
    //! @brief		[更新]選択
    //---------------------------------------------------------------------------------------
    protected void _controlSelect()
    {

    }

    //---------------------------------------------------------------------------------------
    //! @brief		[切り替え]クローズ開始
    //---------------------------------------------------------------------------------------
    protected void _changeClose()
    {
    }

    //---------------------------------------------------------------------------------------
    //! @brief		[更新]クローズ
    //---------------------------------------------------------------------------------------
    protected void _controlClose()
    {
		// Runs once after the close animation. It restores the global buttons switched off in
		// close, disables the list, takes down the layers and buttons, and calls resetEquipIsNew.
		// It then lets the base finish closing and returns to _PHASE_NONE.
		ButtonManager.getInstance().enable(true);
		_equipList.enable(false);
        _removeDisplay();
        _releaseBtn();

        ProfileSystem.m_profileUser.resetEquipIsNew();

        base._procEndClose();
        _setPhase(_PHASE_NONE);
    }

    //---------------------------------------------------------------------------------------
    //! @brief		[切り替え]ソート選択開始
    //---------------------------------------------------------------------------------------
    protected void _changeSortSelect()
    {
        // The main window is disabled while the sort window, drawn into _sortSpr, works on the
        // current displayed list.
        setEnable(false);

        // ソートウィンドウ表示
        _sortWindow = new EquipSortWindow(_sortSpr, _aDispEquip);
        _sortWindow.open();
    }

    //---------------------------------------------------------------------------------------
    //! @brief		[更新]ソート選択
    //---------------------------------------------------------------------------------------
    protected void _controlSortSelect()
    {
        // Polled every frame; once the sort window reports closed, _changeSort reads its result.
        if (_sortWindow.m_bClose)
        {
            _setPhase(_PHASE_SORT);
        }
    }

    //---------------------------------------------------------------------------------------
    //! @brief		[切り替え]ソートへ
    //---------------------------------------------------------------------------------------
    protected void _changeSort()
    {
        // The status id is cleared to -1 even when nothing is chosen, and it reaches the list only
        // at the next refresh.
        _sortStatusId = -1;
        if (_sortWindow.m_bSelected)
        {
            // The sort window's sorted list replaces the displayed one. Its sort function is kept
            // so that tab switches sort the same way.
            _aDispEquip = _sortWindow.m_aResultSort;
            _sortFunc = _sortWindow.getResultSortFUnc();
            _sortStatusId = _sortWindow.getSortParameter();

            _setSortDisplay(_sortWindow.m_resultLabel);
            _updateEquipList();
        }

        // The sort window is released in both cases and the main window is re-enabled. control
        // then moves on to _PHASE_SELECT one call later.
        _sortWindow.release();
        _sortWindow = null;

        setEnable(true);
    }

    //---------------------------------------------------------------------------------------
    //! @brief		[更新]ソート
    //---------------------------------------------------------------------------------------
    protected void _controlSort()
    {
        _setPhase(_PHASE_SELECT);
    }

    //---------------------------------------------------------------------------------------
    //! @brief		[切り替え]詳細
    //---------------------------------------------------------------------------------------
    protected void _changeDetail()
    {
    }

    //---------------------------------------------------------------------------------------
    //! @brief		[更新]詳細
    //---------------------------------------------------------------------------------------
    protected void _controlDetail()
    {
        // Polled until the detail view ends. It is then released, touchEnd ends the touch on the
        // row that opened it, the window is re-enabled, and the phase returns to select.
        if (_equipDetail.m_bEnd)
        {
            _equipDetail.release();
            _equipDetail = null;

            _equipSelectItem.touchEnd();
            _equipSelectItem = null;

            setEnable(true);
            _updateEnableBtnAll();
            _setPhase(_PHASE_SELECT);
        }
    }

    //---------------------------------------------------------------------------------------
    //! @brief		アイテムリストの更新
    //---------------------------------------------------------------------------------------
    protected void _updateEquipList()
    {
        // The list is reset and rebuilt from _aDispEquip together with the held and chosen
        // equipment, so the rows show the current selection.
        _equipList.reset();
        _equipList.setItem(_aDispEquip, _nowProfEquip, _selectProfEquip, _selectProfMons, _sortStatusId);

        // 	「このカテゴリの装備を持っていません」　テキストの切替
        if (_aDispEquip.Count != 0)
        {
            _wndMc.getChildByTree("baseMc.textMc").visible = false;
        }
        else
        {
            _wndMc.getChildByTree("baseMc.textMc").visible = true;
        }
    }

    //---------------------------------------------------------------------------------------
    //! @brief		装備の詳細を開く
    //---------------------------------------------------------------------------------------
    protected void _openEquipDetail(ProfileEquip profEquip)
    {
        // Disables the main window before the detail view opens in _windowSpr; _controlDetail
        // undoes this.
        setEnable(false);
        _updateEnableBtnAll();

        _equipDetail = new EquipItemDetail(_windowSpr, false, false, true, null);
        _equipDetail.open(profEquip);
        _setPhase(_PHASE_DETAIL);
    }

    //---------------------------------------------------------------------------------------
    //! @brief		ソート表示を更新
    //---------------------------------------------------------------------------------------
    private void _setSortDisplay(string label)
    {
        // The label goes into the sort button's text field, so this needs _sortBtn and runs only
        // after _createBtn.
        TextControl.setText(_sortBtn.getMc().getChildByTree("textMc.textDt"), label, false, true, null);
    }

    //---------------------------------------------------------------------------------------
    //! @brief		アイテム選択
    //---------------------------------------------------------------------------------------
    protected void _cbSelectItem(ScrollViewItemBase item)
    {
        EquipSelectItem equipItem = item as EquipSelectItem;
        if (equipItem == null) return;

        // 解除
        if (_selectProfEquip != null) _equipList.releaseEquip(_selectProfEquip);

        // 選択
        if (_selectProfEquip == null || _selectProfEquip.m_uniqueId != equipItem.m_profEquip.m_uniqueId)
        {
            // Example: with id 5 chosen, tapping row 8 clears row 5 and selects 8. Tapping row 5
            // again takes the else branch and leaves nothing chosen.
            _selectProfEquip = equipItem.m_profEquip;
            equipItem.setEquipState(true);
            // The in animation plays only when the decide button was disabled, that is, when
            // moving from no choice to a choice.
            if (_decideBtn.isEnable() == false) ZnUtils.playLabel(_decideBtnAnimMc, "in");
            _decideBtn.enable(true);
        }
        // 解除
        else
        {
            equipItem.setEquipState(false);
            _selectProfEquip = null;
            ZnUtils.StopLabel(_decideBtnAnimMc, "stop");
            _decideBtn.enable(false);
        }

        equipItem.touchEnd();

        // プレビュー
        if (_cbPreSelect != null)
        {
            // The preview receives the new choice, which is null after a deselect.
            _cbPreSelect(_selectProfEquip);
        }
    }

    //---------------------------------------------------------------------------------------
    //! @brief		アイテムの詳細
    //---------------------------------------------------------------------------------------
    protected void _cbItemDetail(ScrollViewItemBase item)
    {
        EquipSelectItem equipItem = item as EquipSelectItem;
        if (equipItem == null) return;

        // _equipSelectItem is stored after the phase switch, which is still before _controlDetail
        // first reads it on a later control call.
        _openEquipDetail(equipItem.m_profEquip);
        _equipSelectItem = equipItem;
    }
}
