/*
 * Runs a two-step equipment merge picker. The main list picks a base item. A second list then
 * shows a copy of the base plus every other equip that passes testSyntheEquip against it, and the
 * add item is picked from there. The decide button picks a confirm message id and moves to
 * PHASE_END. The nested AddItemList owns that second list and its slide animation, and
 * AddItemSortButton opens a sort window whose result re-sorts it; control() polls both. The phase
 * methods and cbTouch always set or clear the row fields (_baseItem, _addItem) together with their
 * data fields (_selectBaseEquip, _selectAddEquip).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using pumpkin.display;
public class EquipSynthesisSelectWindow : EquipSynthesisBaseSelectWindow
{
    /// <summary>
    /// Pressing the sort button unregisters it, opens an EquipSortWindow and calls
    /// _cbChangeEnabled(false) so the owner locks its input; control() later sees the window close
    /// and undoes all three steps.
    /// </summary>
    private class AddItemSortButton
    {
        private MovieClip _synthesizeListSetMc;

        private EquipSortWindow _sortWindow;

        private DisplayObjectContainer _parent;

        private ButtonBase _sortButton;

        /// <summary>
        /// Owner callback: receives false when the sort window opens and true when it closes.
        /// </summary>
        private Action<bool> _cbChangeEnabled;

        /// <summary>
        /// Called only when the sort window closed with a selection, with the chosen sort function
        /// and its label.
        /// </summary>
        private Action<ZnCallback.SortCallback, string> _doSortDelegate;

        private string _title = string.Empty;

        /// <summary>
        /// Setting the title also writes it onto listSetMc.sortBtn's text, so _synthesizeListSetMc
        /// must already be set, which the constructor does first.
        /// </summary>
        public string m_title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
                TextControl.setText(this._synthesizeListSetMc.getChildByTree("listSetMc.sortBtn.textMc.textDt"), this._title, false, true, null);
            }
        }

        /// <summary>
        /// True from the button press until control() sees the window closed; m_bOpenedWindow and
        /// isBackKey in the outer class read this.
        /// </summary>
        public bool m_bSortWindowOpened
        {
            get
            {
                return (this._sortWindow != null) ? true : false;
            }
        }

        public AddItemSortButton(DisplayObjectContainer parent, MovieClip synthesizeListSetMc, Action<bool> cbChangeEnabled, Action<ZnCallback.SortCallback, string> doSortDelegate)
        {
            this._parent = parent;
            this._synthesizeListSetMc = synthesizeListSetMc;
            this._cbChangeEnabled = cbChangeEnabled;
            this._doSortDelegate = doSortDelegate;
            this._sortButton = new ButtonBase(synthesizeListSetMc.getChildByTree("listSetMc.sortBtn"), delegate(ButtonBase buttonbase, AsPoint pt)
            {
                // Removing the button first keeps it from being pressed again while the window is
                // up.
                this.enable(false);
                this._sortWindow = new EquipSortWindow(this._parent, new ArrayList());
                this._sortWindow.open();
                this._cbChangeEnabled(false);
            }, null, null, null);
            TextControl.setIdText(this._sortButton.movie.getChildByTree("titleMc.textDt"), 2036, false, true);
        }

        /// <summary>
        /// Deletes the button from ButtonManager whether or not it is currently registered, then
        /// releases any sort window still open.
        /// </summary>
        public void release()
        {
            ButtonManager.getInstance().delButton(this._sortButton, true);
            if (this._sortWindow != null)
            {
                this._sortWindow.release();
            }
            this._sortWindow = null;
        }

        public void control()
        {
            // The window is polled: nothing happens until it reports m_bClose.
            if (this._sortWindow != null && this._sortWindow.m_bClose)
            {
                if (this._sortWindow.m_bSelected)
                {
                    // The title is set before the delegate runs, so the delegate receives the new
                    // label; a cancelled window skips this but still re-enables input below.
                    this.m_title = this._sortWindow.m_resultLabel;
                    this._doSortDelegate(this._sortWindow.getResultSortFUnc(), this.m_title);
                }
                this._sortWindow.release();
                this._sortWindow = null;
                this.enable(true);
                this._cbChangeEnabled(true);
            }
        }

        /// <summary>
        /// Enabling means registering the button with ButtonManager; disabling unregisters it.
        /// </summary>
        public void enable(bool bEnable)
        {
            if (bEnable)
            {
                ButtonManager.getInstance().addButton(this._sortButton, 0, false);
            }
            else
            {
                ButtonManager.getInstance().delButton(this._sortButton, true);
            }
        }
    }

    /// <summary>
    /// Owns the second scroll list (listSetMc.listMc) that shows the base and its merge candidates.
    /// open creates the scroll view, and close slides the list out and releases it once the out
    /// animation ends.
    /// </summary>
    private class AddItemList
    {
        private MovieClip _synthesizeListSetMc;

        private EquipSynthesisScroll _addItemScrollView;

        private InStayOutClip _addItemScrollInStayOut;

        /// <summary>
        /// The rows handed to open; doSortDelegate rebuilds the scroll view from this list, so it
        /// must hold the same rows the view shows.
        /// </summary>
        private List<EquipSynthesisScrollItem> _itemList;

        public AddItemList(MovieClip synthesizeListSetMc)
        {
            this._synthesizeListSetMc = synthesizeListSetMc;
        }

        /// <summary>
        /// Drops only the scroll view; _itemList and the in/out clip stay set, so a later close can
        /// still animate.
        /// </summary>
        public void release()
        {
            if (this._addItemScrollView != null)
            {
                this._addItemScrollView.release();
            }
            this._addItemScrollView = null;
        }

        /// <summary>
        /// Rows are added in the given order and then re-sorted with sortDelegate. The view stays
        /// disabled until the in animation's callback enables it, so no touch lands mid-slide;
        /// clicks are forwarded to clicked.
        /// </summary>
        public void open(List<EquipSynthesisScrollItem> itemList, ZnCallback.SortCallback sortDelegate, Action<ScrollViewItemBase> clicked)
        {
            this._itemList = itemList;
            this._addItemScrollView = new EquipSynthesisScroll(this._synthesizeListSetMc.getChildByTree("listSetMc.listMc") as MovieClip, delegate(ScrollViewItemBase item)
            {
                clicked(item);
            }, null);
            this._itemList.ForEach(delegate(EquipSynthesisScrollItem a)
            {
                this._addItemScrollView.addScrollItem(a);
            });
            this.doSortDelegate(sortDelegate);
            this._addItemScrollView.enable(false);
            this._addItemScrollInStayOut = new InStayOutClip(this._synthesizeListSetMc, false);
            this._addItemScrollInStayOut.startIn(delegate(InStayOutClip a)
            {
                this._addItemScrollView.enable(true);
            }, false);
        }

        public void close(bool bClosed)
        {
            // Before the first open there is no clip, so close does nothing.
            if (this._addItemScrollInStayOut == null)
            {
                return;
            }
            // With bClosed true, moveEnd is called on the clip before the out animation starts;
            // either way the out callback releases the scroll view.
            if (bClosed)
            {
                this._addItemScrollInStayOut.moveEnd();
            }
            this._addItemScrollInStayOut.startOut(delegate(InStayOutClip a)
            {
                this.release();
            }, false);
        }

        public void control()
        {
            // The scroll view is null before open and after release, hence the checks here and in
            // enable.
            if (this._addItemScrollView != null)
            {
                this._addItemScrollView.control();
            }
        }

        public void enable(bool bEnable)
        {
            if (this._addItemScrollView != null)
            {
                this._addItemScrollView.enable(bEnable);
            }
        }

        /// <summary>
        /// Copies each row's m_equipData into an ArrayList, sorts it with AScomp.sort and removes
        /// every row. It then re-adds, for each sorted entry, the first row whose data Equals it.
        /// Example: rows holding X, Y, Z that sort to Z, X, Y are re-added as Z, X, Y. The base
        /// copy is in _itemList, so it is sorted with the candidates. Must run only after open has
        /// created the scroll view.
        /// </summary>
        public void doSortDelegate(ZnCallback.SortCallback doSortDelegate)
        {
            ArrayList aProfileEquip = new ArrayList();
            this._itemList.ForEach(delegate(EquipSynthesisScrollItem a)
            {
                aProfileEquip.Add(a.m_equipData);
            });
            AScomp.sort(aProfileEquip, doSortDelegate);
            this._itemList.ForEach(delegate(EquipSynthesisScrollItem a)
            {
                this._addItemScrollView.removeScrollItem(a, false);
            });
            foreach (ProfileEquip pe in aProfileEquip)
            {
                // Local copy captured by the First predicate below.
                ProfileEquip sortedEquip = pe;
                this._addItemScrollView.addScrollItem(this._itemList.First(delegate(EquipSynthesisScrollItem a)
                {
                    return a.m_equipData.Equals(sortedEquip);
                }));
            }
        }
    }

    private EquipSynthesisSelectWindow.AddItemList _addItemList;

    private EquipSynthesisSelectWindow.AddItemSortButton _addItemSortButton;

    /// <summary>
    /// Row chosen as base in the main list; _selectBaseEquip holds its data.
    /// </summary>
    private EquipSynthesisScrollItem _baseItem;

    /// <summary>
    /// Row chosen to add, from the add list; _selectAddEquip holds its data.
    /// </summary>
    private EquipSynthesisScrollItem _addItem;

    private ProfileEquip _selectBaseEquip;

    private ProfileEquip _selectAddEquip;

    /// <summary>
    /// Also reports open while the add list's sort window is up, so callers treat that as an open
    /// window too.
    /// </summary>
    public override bool m_bOpenedWindow
    {
        get
        {
            return base.m_bOpenedWindow || this._addItemSortButton.m_bSortWindowOpened;
        }
    }

    public EquipSynthesisSelectWindow(DisplayObjectContainer parent, ZnCallback.IntCallback cbTopbarBackBtn) : base(parent, ResourceManager.getInstance().createResource("itemSelectMc", EquipSynthesizeMain.fileName), cbTopbarBackBtn)
    {
        this._previewMc = (this._baseMc.getChildByTree("windowSetMc.synthesizePreviewMc") as MovieClip);
        this._addItemList = new EquipSynthesisSelectWindow.AddItemList(this._baseMc.getChildByTree("windowSetMc.synthesizeListSetMc") as MovieClip);
        // Both nested objects share synthesizeListSetMc. The first callback enables decide only
        // when input is being restored and both picks exist. The second stores the sort in the
        // base-class fields so later openings of the add list reuse it.
        this._addItemSortButton = new EquipSynthesisSelectWindow.AddItemSortButton(this._sortSpr, this._baseMc.getChildByTree("windowSetMc.synthesizeListSetMc") as MovieClip, delegate(bool bChangeEnabled)
        {
            this._decideBtn.enable(bChangeEnabled && this._baseItem != null && this._addItem != null);
            this._addItemList.enable(bChangeEnabled);
        }, delegate(ZnCallback.SortCallback sortDelegate, string title)
        {
            this._lastSortTitle = title;
            this._lastSortFunc = sortDelegate;
            this._addItemList.doSortDelegate(sortDelegate);
        });
        (this._previewMc.getChildByTree("arrowMc") as MovieClip).gotoAndStop("stop");
        (this._previewMc.getChildByTree("baseItem1Mc") as MovieClip).gotoAndStop("on");
        (this._previewMc.getChildByTree("baseItem2Mc") as MovieClip).gotoAndStop("off");
        this._previewMc.getChildByTree("baseItem1Mc.itemMc.arrowMc").visible = true;
        this._previewMc.getChildByTree("baseItem2Mc.itemMc.arrowMc").visible = false;
        this.setEquipPreview(this._previewMc.getChildByTree("baseItem1Mc.itemMc") as MovieClip, null);
        this.setEquipPreview(this._previewMc.getChildByTree("baseItem2Mc.itemMc") as MovieClip, null);
        // Runs after the previews so its texts and empty previews are applied last.
        this.setLabel();
    }

    /// <summary>
    /// Nested objects are released before the base class, and their fields are nulled so control()
    /// skips them afterwards.
    /// </summary>
    public override void release()
    {
        if (this._addItemSortButton != null)
        {
            this._addItemSortButton.release();
        }
        this._addItemSortButton = null;
        if (this._addItemList != null)
        {
            this._addItemList.release();
        }
        this._addItemList = null;
        base.release();
    }

    public override void control()
    {
        // Add list and sort button are polled before base.control().
        if (this._addItemList != null)
        {
            this._addItemList.control();
        }
        if (this._addItemSortButton != null)
        {
            this._addItemSortButton.control();
        }
        base.control();
    }

    /// <summary>
    /// A non-null continuaeEquip resumes that merge. Otherwise, if the window is already staying
    /// open, only PHASE_DECIDE is re-entered and the current picks are kept. Otherwise all selection
    /// state is reset and the list reopens.
    /// </summary>
    public void synthesisOpen(ArrayList aEquipData, ProfileEquip continuaeEquip)
    {
        // phaseContinae later copies this into _selectBaseEquip.
        this._continuaeEquip = continuaeEquip;
        if (this._continuaeEquip != null)
        {
            // -1 is the value passed whenever no base is chosen.
            this._scrollView.checkEquipSelect(-1);
            this._decideBtn.enable(false);
            ZnUtils.StopLabel(this._listMc, "stop");
            this.continuaeOpen(aEquipData);
        }
        else if (!this._isoMc.m_bStay)
        {
            this._baseItem = null;
            this._addItem = null;
            this._selectBaseEquip = null;
            this._selectAddEquip = null;
            this._scrollView.checkEquipSelect(-1);
            ZnUtils.StopLabel(this._listMc, "stop");
            (this._previewMc.getChildByTree("arrowMc") as MovieClip).gotoAndStop("stop");
            (this._previewMc.getChildByTree("baseItem1Mc") as MovieClip).gotoAndStop("on");
            (this._previewMc.getChildByTree("baseItem2Mc") as MovieClip).gotoAndStop("off");
            this._previewMc.getChildByTree("baseItem1Mc.itemMc.arrowMc").visible = false;
            this._previewMc.getChildByTree("baseItem2Mc.itemMc.arrowMc").visible = false;
            this.setEquipPreview(this._previewMc.getChildByTree("baseItem1Mc.itemMc") as MovieClip, null);
            this.setEquipPreview(this._previewMc.getChildByTree("baseItem2Mc.itemMc") as MovieClip, null);
            if (this._addItemList != null)
            {
                // An add list left over from an earlier session slides out.
                this._addItemList.close(true);
            }
            ZnUtils.StopLabel(this._previewMc, "stop");
            this._decideBtn.enable(false);
            base.open(aEquipData, true);
        }
        else
        {
            this.setPhase(PHASE_DECIDE);
        }
        // Runs after every branch, so price and the back-button mode match the current base, and
        // _bDecide is cleared so the decide button accepts a press again.
        this.setPriceText();
        this.setTopbarBackButtonText();
        this._bDecide = false;
    }

    public override void backButton()
    {
        // After the base handling the add list slides out without moveEnd, the sort button is
        // unregistered and the main item list plays "in".
        base.backButton();
        this._addItemList.close(false);
        this._addItemSortButton.enable(false);
        ZnUtils.playLabel(this._baseMc.getChildByTree("windowSetMc.itemListSetMc"), "in");
    }

    /// <summary>
    /// The back key is allowed only in PHASE_BASE_SELECT and PHASE_ADD_SELECT, with no detail view staying open and no sort
    /// window up.
    /// </summary>
    public override bool isBackKey()
    {
        return (this._equipDetail == null || !this._equipDetail.m_bStay) && (this._phase == PHASE_BASE_SELECT || this._phase == PHASE_ADD_SELECT) && !this._addItemSortButton.m_bSortWindowOpened && base.isBackKey();
    }

    public override void close()
    {
        base.close();
    }

    /// <summary>
    /// Returns the chosen equip data, not the scroll row.
    /// </summary>
    public ProfileEquip m_baseItem
    {
        get
        {
            return this._selectBaseEquip;
        }
    }

    public ProfileEquip m_addItem
    {
        get
        {
            return this._selectAddEquip;
        }
    }

    /// <summary>
    /// Clears every pick and resets the preview to the slot-1 target state. It also closes the add
    /// list and unregisters the sort button.
    /// </summary>
    protected override void phaseBaseSelect()
    {
        base.phaseBaseSelect();
        this._baseItem = null;
        this._addItem = null;
        this._selectBaseEquip = null;
        this._selectAddEquip = null;
        this._scrollView.checkEquipSelect(-1);
        ZnUtils.StopLabel(this._previewMc, "stop");
        (this._previewMc.getChildByTree("arrowMc") as MovieClip).gotoAndStop("stop");
        (this._previewMc.getChildByTree("baseItem1Mc") as MovieClip).gotoAndStop("on");
        (this._previewMc.getChildByTree("baseItem2Mc") as MovieClip).gotoAndStop("off");
        this._previewMc.getChildByTree("baseItem1Mc.itemMc.arrowMc").visible = true;
        this._previewMc.getChildByTree("baseItem2Mc.itemMc.arrowMc").visible = false;
        this._previewMc.getChildByTree("baseItem1Mc.itemMc.targetFrameMc").visible = true;
        this._previewMc.getChildByTree("baseItem2Mc.itemMc.targetFrameMc").visible = false;
        ZnUtils.playLabel(this._previewMc.getChildByTree("baseItem1Mc.itemMc.arrowMc"), "in");
        ZnUtils.playLabel(this._previewMc.getChildByTree("baseItem1Mc.itemMc.targetFrameMc"), "in");
        ZnUtils.StopLabel(this._previewMc.getChildByTree("baseItem2Mc.itemMc.arrowMc"), "stop");
        ZnUtils.StopLabel(this._previewMc.getChildByTree("baseItem2Mc.itemMc.targetFrameMc"), "stop");
        this.setEquipPreview(this._previewMc.getChildByTree("baseItem1Mc.itemMc") as MovieClip, null);
        this.setEquipPreview(this._previewMc.getChildByTree("baseItem2Mc.itemMc") as MovieClip, null);
        this._decideBtn.enable(false);
        this.setEnable(true);
        this._addItemList.close(true);
        this._addItemSortButton.enable(false);
        MovieClip movieClip = this._baseMc.getChildByTree("windowSetMc.itemListSetMc") as MovieClip;
        // The main list replays "in" only when it is at "out" or "end", so a list already on
        // screen is not restarted.
        if (movieClip.currentLabel == "out" || movieClip.currentLabel == "end")
        {
            ZnUtils.playLabel(this._baseMc.getChildByTree("windowSetMc.itemListSetMc"), "in");
        }
    }

    /// <summary>
    /// Empty override, so the base class's controlBaseSelect does not run; base picks arrive only
    /// through cbTouch.
    /// </summary>
    protected override void controlBaseSelect()
    {
    }

    /// <summary>
    /// Clears the add pick and hands input to the add list and its sort button, with the main list
    /// and decide button disabled.
    /// </summary>
    protected override void phaseAddSelect()
    {
        base.phaseAddSelect();
        this.setAddLabel();
        if (this._addItem != null)
        {
            bool flag = false;
            // Iterates over a snapshot of m_aItem; the previous add row is deselected only if a
            // main-list row with its uniqueId exists.
            using (List<EquipSynthesisScrollItem>.Enumerator enumerator = new List<EquipSynthesisScrollItem>(System.Linq.Enumerable.Cast<EquipSynthesisScrollItem>(this._scrollView.m_aItem)).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    EquipSynthesisScrollItem current = enumerator.Current;
                    if (current.m_equipData.m_uniqueId == this._addItem.m_equipData.m_uniqueId)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            if (flag)
            {
                this._addItem.resetSelect();
            }
        }
        this._addItem = null;
        this._selectAddEquip = null;
        this._decideBtn.enable(false);
        this.setEnable(false);
        this._addItemSortButton.enable(true);
        this._addItemList.enable(true);
    }

    /// <summary>
    /// Empty override, so the base class's controlAddSelect does not run; add picks arrive only
    /// through cbTouch.
    /// </summary>
    protected override void controlAddSelect()
    {
    }

    /// <summary>
    /// Entered once both picks exist: hides slot 2's arrow and frame, and enables decide, the add
    /// list and the sort button.
    /// </summary>
    protected override void phaseDecide()
    {
        base.phaseDecide();
        this._previewMc.getChildByTree("baseItem2Mc.itemMc.arrowMc").visible = false;
        this._previewMc.getChildByTree("baseItem2Mc.itemMc.targetFrameMc").visible = false;
        // From "stay" the preview animates out; from any other label it snaps to "end".
        if (this._previewMc.currentLabel == "stay")
        {
            ZnUtils.playLabel(this._previewMc, "out");
        }
        else
        {
            ZnUtils.StopLabel(this._previewMc, "end");
        }
        // Cleared so cbDecideButton accepts the next press.
        this._bDecide = false;
        this.setEnable(false);
        this._decideBtn.enable(true);
        this._addItemList.enable(true);
        this._addItemSortButton.enable(true);
    }

    /// <summary>
    /// Resumes with _continuaeEquip as base. It finds the main-list row with the same uniqueId (the
    /// last match wins) and needs that row to exist. It then builds the add list the same way as a
    /// first base pick in cbTouch and sorts it with _lastSortFunc.
    /// </summary>
    protected override void phaseContinae()
    {
        this.setAddLabel();
        this._selectBaseEquip = this._continuaeEquip;
        this._detailEquip = null;
        this._addItem = null;
        this._selectAddEquip = null;
        foreach (EquipSynthesisScrollItem current in this._scrollView.m_aItem)
        {
            if (current.m_equipData.m_uniqueId == this._selectBaseEquip.m_uniqueId)
            {
                this._baseItem = current;
            }
        }
        this.setEquipPreview(this._previewMc.getChildByTree("baseItem1Mc.itemMc") as MovieClip, this._selectBaseEquip);
        this._baseItem.setSelectIcon(true);
        this._baseItem.setSelectBar();
        this._scrollView.checkEquipSelect(this._selectBaseEquip.m_equipInfoId);
        // The previous add list is closed before the new one is opened below.
        this._addItemList.close(true);
        this._addItemSortButton.enable(false);
        List<EquipSynthesisScrollItem> list = new List<EquipSynthesisScrollItem>();
        EquipSynthesisScrollItem equipSynthesisScrollItem = this._createEquipSynthesisScrollItem(this._baseItem.m_equipData);
        equipSynthesisScrollItem.setSelectIcon(true);
        list.Add(equipSynthesisScrollItem);
        for (int i = 0; i < this._aEquipData.Count; i++)
        {
            ProfileEquip profileEquip = this._aEquipData[i] as ProfileEquip;
            if (this._baseItem.m_equipData.m_uniqueId != profileEquip.m_uniqueId)
            {
                if (profileEquip.m_equip.testSyntheEquip(this._baseItem.m_equipData.m_equip.m_id))
                {
                    equipSynthesisScrollItem = this._createEquipSynthesisScrollItem(profileEquip);
                    equipSynthesisScrollItem.m_bAddItemSelect = true;
                    list.Add(equipSynthesisScrollItem);
                }
            }
        }
        this._addItemList.open(list, this._lastSortFunc, new Action<ScrollViewItemBase>(this.cbTouch));
        this._addItemSortButton.m_title = this._lastSortTitle;
        this._addItemSortButton.enable(true);
        this._scrollView.enable(false);
        // controlContinuae waits for this in-animation to reach its stay state.
        this._isoMc.startIn(null, false);
    }

    /// <summary>
    /// PHASE_ADD_SELECT is entered only once the in-animation has reached its stay state, so input is not
    /// taken mid-transition.
    /// </summary>
    protected override void controlContinuae()
    {
        if (this._isoMc.m_bStay)
        {
            this._decideBtn.enable(false);
            this.setEnable(false);
            this._phase = PHASE_ADD_SELECT;
        }
    }

    /// <summary>
    /// After the base re-sort, the main list's rows may be different objects, so _baseItem and
    /// _addItem are re-linked by uniqueId to the current rows and their select icons restored: true
    /// for the base, false for the add item.
    /// </summary>
    protected override void phaseSort()
    {
        base.phaseSort();
        foreach (EquipSynthesisScrollItem current in this._scrollView.m_aItem)
        {
            if (this._baseItem != null && this._baseItem.m_equipData.m_uniqueId == current.m_equipData.m_uniqueId)
            {
                current.setSelectIcon(true);
                current.touchEnd();
                this._baseItem = current;
            }
            if (this._addItem != null && this._addItem.m_equipData.m_uniqueId == current.m_equipData.m_uniqueId)
            {
                current.setSelectIcon(false);
                current.touchEnd();
                this._addItem = current;
            }
        }
    }

    /// <summary>
    /// While the detail view is up, the add list and its sort button take no input.
    /// </summary>
    protected override void phaseDetail()
    {
        base.phaseDetail();
        this._addItemSortButton.enable(false);
        this._addItemList.enable(false);
    }

    /// <summary>
    /// Empty override, so the base class's phaseEnd does not run.
    /// </summary>
    protected override void phaseEnd()
    {
    }

    /// <summary>
    /// Sets the preview captions and slot titles from text ids, then empties both slots.
    /// </summary>
    protected override void setLabel()
    {
        base.setLabel();
        TextControl.setIdText(this._previewMc.getChildByTree("captionTextMc.textDt"), 1988, false, true);
        TextControl.setIdText(this._previewMc.getChildByTree("captionText2Mc.textDt"), 1989, false, true);
        TextControl.setIdText(this._previewMc.getChildByTree("captionText3Mc.textDt"), 1990, false, true);
        TextControl.setIdText(this._previewMc.getChildByTree("baseItem1Mc.itemMc.titleAMc.textDt"), 1992, false, true);
        TextControl.setIdText(this._previewMc.getChildByTree("baseItem2Mc.itemMc.titleBMc.textDt"), 1993, false, true);
        TextControl.setIdText(this._previewMc.getChildByTree("goldNumSetMc.textDt"), 2003, false, true);
        this.setEquipPreview(this._previewMc.getChildByTree("baseItem1Mc.itemMc") as MovieClip, null);
        this.setEquipPreview(this._previewMc.getChildByTree("baseItem2Mc.itemMc") as MovieClip, null);
    }

    /// <summary>
    /// Moves the arrow and target frame from slot 1 to slot 2 and empties slot 2. The preview
    /// animates in only from "stop"; otherwise it snaps to "stay".
    /// </summary>
    private void setAddLabel()
    {
        this.setEquipPreview(this._previewMc.getChildByTree("baseItem2Mc.itemMc") as MovieClip, null);
        if (this._previewMc.currentLabel == "stop")
        {
            ZnUtils.playLabel(this._previewMc, "in");
        }
        else
        {
            ZnUtils.StopLabel(this._previewMc, "stay");
        }
        this._previewMc.getChildByTree("baseItem1Mc.itemMc.arrowMc").visible = false;
        this._previewMc.getChildByTree("baseItem2Mc.itemMc.arrowMc").visible = true;
        this._previewMc.getChildByTree("baseItem1Mc.itemMc.targetFrameMc").visible = false;
        this._previewMc.getChildByTree("baseItem2Mc.itemMc.targetFrameMc").visible = true;
        ZnUtils.playLabel(this._previewMc.getChildByTree("baseItem2Mc.itemMc.arrowMc"), "in");
        ZnUtils.playLabel(this._previewMc.getChildByTree("baseItem2Mc.itemMc.targetFrameMc"), "in");
        ZnUtils.StopLabel(this._previewMc.getChildByTree("baseItem1Mc.itemMc.arrowMc"), "stop");
        ZnUtils.StopLabel(this._previewMc.getChildByTree("baseItem1Mc.itemMc.targetFrameMc"), "stop");
        ZnUtils.StopLabel(this._previewMc.getChildByTree("baseItem2Mc"), "on");
        ZnUtils.playLabel(this._previewMc.getChildByTree("arrowMc"), "in");
    }

    /// <summary>
    /// Passes 6 to the top-bar callback once a base row is chosen and 3 otherwise.
    /// </summary>
    private void setTopbarBackButtonText()
    {
        if (this._baseItem != null)
        {
            this._cbTopbarBackBtn(6);
        }
        else
        {
            this._cbTopbarBackBtn(3);
        }
    }

    /// <summary>
    /// With an equip, shows its rank frames, name, icon and augment lines. With null, hides the
    /// rank, clears the icon and texts, and sets all three augment lines to text id 62.
    /// </summary>
    private void setEquipPreview(MovieClip mc, ProfileEquip setEquip)
    {
        if (setEquip != null)
        {
            mc.getChildByTree("itemRankMc").visible = true;
            mc.getChildByTree("itemBgRankMc").visible = true;
            (mc.getChildByTree("itemRankMc") as MovieClip).gotoAndStop(EquipCommon.A_LABEL_RANK[setEquip.m_equip.m_rank]);
            (mc.getChildByTree("itemBgRankMc") as MovieClip).gotoAndStop(EquipCommon.A_LABEL_RANK[setEquip.m_equip.m_rank]);
            string text = string.Empty;
            // Example: m_plus 2 appends "+2", converted by str2zenkaku; m_plus 0 adds no suffix.
            if (setEquip.m_plus > 0)
            {
                text = ZnUtils.str2zenkaku(Printf.printf("+%d", setEquip.m_plus));
            }
            TextControl.setText(mc.getChildByTree("nameMc.textDt"), setEquip.m_equip.m_name + text, false, true, null);
            TextControl.setIdText(mc.getChildByTree("subtitleMc.textDt"), 1975, false, true);
            ItemIcon itemIcon = new ItemIcon(setEquip.m_equip.m_spec, 0);
            (mc.getChildByTree("itemNull") as MovieClip).removeAllChildren();
            (mc.getChildByTree("itemNull") as MovieClip).addChild(itemIcon);
            mc.getChildByTree("itemKiraMc").visible = false;
            // The kira clip shows for any m_spType other than -1.
            if (setEquip.m_equip.m_spType != -1)
            {
                mc.getChildByTree("itemKiraMc").visible = true;
            }
            // Slot i shows augment i when it exists and text id 62 otherwise. Example: one augment
            // fills text1Mc, and text2Mc and text3Mc show 62.
            for (int i = 0; i < 3; i++)
            {
                string name = "text" + (i + 1) + "Mc";
                MovieClip movieClip = mc.getChildByTree(name) as MovieClip;
                if (movieClip != null && setEquip.m_aAugments.Count > i)
                {
                    ProfileEquipAugment profileEquipAugment = setEquip.m_aAugments[i] as ProfileEquipAugment;
                    TextControl.setText(movieClip.getChildByName("textDt"), EquipCommon.statusNameAndParam(profileEquipAugment.m_type, profileEquipAugment.m_valaue), false, true, null);
                }
                else
                {
                    TextControl.setIdText(movieClip.getChildByTree("textDt"), 62, false, true);
                }
            }
        }
        else
        {
            mc.getChildByTree("itemRankMc").visible = false;
            mc.getChildByTree("itemBgRankMc").visible = false;
            (mc.getChildByTree("itemNull") as MovieClip).removeAllChildren();
            TextControl.setText(mc.getChildByTree("nameMc.textDt"), string.Empty, false, true, null);
            TextControl.setText(mc.getChildByTree("subtitleMc.textDt"), string.Empty, false, true, null);
            mc.getChildByTree("itemKiraMc").visible = false;
            for (int j = 0; j < 3; j++)
            {
                string name2 = "text" + (j + 1) + "Mc";
                MovieClip movieClip2 = mc.getChildByTree(name2) as MovieClip;
                TextControl.setIdText(movieClip2.getChildByTree("textDt"), 62, false, true);
            }
        }
    }

    /// <summary>
    /// Cost is 0 with no base, 1000 when the base's m_plus is 3, and 500 otherwise. _bNotGold is
    /// set when the user's gold is below the cost. Example: base +3 with 800 gold gives cost 1000,
    /// _bNotGold true, and a colour tag before "1000G".
    /// </summary>
    private void setPriceText()
    {
        int num = 0;
        if (this._selectBaseEquip == null)
        {
            this._bNotGold = false;
        }
        else if (this._selectBaseEquip != null && this._selectBaseEquip.m_plus != 3)
        {
            num = 500;
            this._bNotGold = (ProfileSystem.m_profileUser.m_gold < num);
        }
        else
        {
            num = 1000;
            this._bNotGold = (ProfileSystem.m_profileUser.m_gold < num);
        }
        string text = string.Empty;
        if (this._bNotGold)
        {
            text = TextControl.createColorTag(16711680u);
        }
        // The number and "G" are converted with str2zenkaku before display.
        text += ZnUtils.str2zenkaku(num + "G");
        TextControl.setText(this._previewMc.getChildByTree("goldNumSetMc.numDt"), text, false, true, null);
    }

    protected override void cbTabButton(ButtonBase btn, AsPoint pos)
    {
        // Switching tabs always returns to base selection, which clears the base, so the price
        // falls back to 0.
        base.cbTabButton(btn, pos);
        this.setPhase(PHASE_BASE_SELECT);
        this.setPriceText();
    }

    /// <summary>
    /// Touch handler shared by the main list and the add-item list. PHASE_BASE_SELECT picks the base,
    /// PHASE_ADD_SELECT picks the item to add, and PHASE_DECIDE has both chosen. Touching a selected item again steps
    /// back a phase.
    /// </summary>
    protected override void cbTouch(ScrollViewItemBase item)
    {
        EquipSynthesisScrollItem equipSynthesisScrollItem = item as EquipSynthesisScrollItem;
        // touchEnd runs for every touch, before any check.
        equipSynthesisScrollItem.touchEnd();
        if (equipSynthesisScrollItem.m_bTouchOk)
        {
            // A touched item that cannot be selected in PHASE_ADD_SELECT drops the base and returns to base
            // selection. In PHASE_DECIDE it drops only the added item.
            if (!equipSynthesisScrollItem.m_bSelectOk)
            {
                if (this._phase == PHASE_ADD_SELECT)
                {
                    if (this._baseItem != null)
                    {
                        this._baseItem.resetSelect();
                    }
                    this.setSortLabel(this._lastSortTitle);
                    this.equipListSort();
                    this.createEquipList();
                    this._baseItem = null;
                    this._addItem = null;
                    this._scrollView.checkEquipSelect(-1);
                    this.setPhase(PHASE_BASE_SELECT);
                }
                else if (this._phase == PHASE_DECIDE)
                {
                    if (this._addItem != null)
                    {
                        this._addItem.resetSelect();
                    }
                    this.setPhase(PHASE_ADD_SELECT);
                }
            }
            else if (this._baseItem != null && this._baseItem.Equals(equipSynthesisScrollItem))
            {
                this.setSortLabel(this._lastSortTitle);
                this.equipListSort();
                this.createEquipList();
                this._baseItem = null;
                this._addItem = null;
                this._scrollView.checkEquipSelect(-1);
                this.setPhase(PHASE_BASE_SELECT);
            }
            else if (this._addItem != null && this._addItem.Equals(equipSynthesisScrollItem))
            {
                this._addItem.resetSelect();
                this._scrollView.checkEquipSelect(this._selectBaseEquip.m_equipInfoId);
                this.setPhase(PHASE_ADD_SELECT);
            }
            else if (this._phase == PHASE_BASE_SELECT && this._selectBaseEquip == null)
            {
                this._baseItem = equipSynthesisScrollItem;
                this._selectBaseEquip = equipSynthesisScrollItem.m_equipData;
                this.setEquipPreview(this._previewMc.getChildByTree("baseItem1Mc.itemMc") as MovieClip, this._selectBaseEquip);
                this._baseItem.setSelectIcon(true);
                List<EquipSynthesisScrollItem> list = new List<EquipSynthesisScrollItem>();
                EquipSynthesisScrollItem equipSynthesisScrollItem2 = this._createEquipSynthesisScrollItem(this._baseItem.m_equipData);
                equipSynthesisScrollItem2.setSelectIcon(true);
                list.Add(equipSynthesisScrollItem2);
                for (int i = 0; i < this._aEquipData.Count; i++)
                {
                    ProfileEquip profileEquip = this._aEquipData[i] as ProfileEquip;
                    if (this._baseItem.m_equipData.m_uniqueId != profileEquip.m_uniqueId)
                    {
                        if (profileEquip.m_equip.testSyntheEquip(this._baseItem.m_equipData.m_equip.m_id))
                        {
                            equipSynthesisScrollItem2 = this._createEquipSynthesisScrollItem(profileEquip);
                            equipSynthesisScrollItem2.m_bAddItemSelect = true;
                            list.Add(equipSynthesisScrollItem2);
                        }
                    }
                }
                this._addItemList.open(list, this._lastSortFunc, new Action<ScrollViewItemBase>(this.cbTouch));
                this._addItemSortButton.m_title = this._lastSortTitle;
                this._addItemSortButton.enable(true);
                this._scrollView.enable(false);
                ZnUtils.playLabel(this._baseMc.getChildByTree("windowSetMc.itemListSetMc"), "out");
                this.setPhase(PHASE_ADD_SELECT);
            }
            else if (this._phase == PHASE_ADD_SELECT || this._phase == PHASE_DECIDE)
            {
                // A touch on a row whose m_equipData is the base's (checked with !=) changes
                // nothing, so the base copy at the top of the add list cannot be picked as the add
                // item.
                if (this._selectBaseEquip != equipSynthesisScrollItem.m_equipData)
                {
                    // Any earlier add pick is deselected first, so only one add row shows as
                    // selected.
                    if (this._addItem != null)
                    {
                        this._addItem.resetSelect();
                    }
                    this._addItem = equipSynthesisScrollItem;
                    this._selectAddEquip = equipSynthesisScrollItem.m_equipData;
                    this.setEquipPreview(this._previewMc.getChildByTree("baseItem2Mc.itemMc") as MovieClip, this._selectAddEquip);
                    this._addItem.setSelectIcon(false);
                    this.setPhase(PHASE_DECIDE);
                }
            }
            // Runs after any branch of an accepted touch, so price and back-button mode follow the
            // new picks.
            this.setPriceText();
            this.setTopbarBackButtonText();
        }
    }

    protected override void cbDecideButton(ButtonBase btn, AsPoint pos)
    {
        // Guards against a second press before a phase method clears _bDecide.
        if (this._bDecide)
        {
            return;
        }
        // Message id with a +3 base: 2021 when the add item has plus and is mounted, 2020 mounted
        // only, 2022 plus only, and 2019 otherwise. With any other base: 2017 for plus and
        // mounted, 2015 plus only, 2016 mounted only, and -1 otherwise. Example: base +1 with an
        // unmounted +2 add gives 2015.
        if (this._selectBaseEquip != null && this._selectAddEquip != null)
        {
            if (this._selectBaseEquip.m_plus == 3)
            {
                if (this._selectAddEquip.m_plus > 0 && this._addItem.m_bMount)
                {
                    this._checkMessageID = 2021;
                }
                else if (this._addItem.m_bMount)
                {
                    this._checkMessageID = 2020;
                }
                else if (this._selectAddEquip.m_plus > 0)
                {
                    this._checkMessageID = 2022;
                }
                else
                {
                    this._checkMessageID = 2019;
                }
            }
            else if (this._selectAddEquip.m_plus > 0 && this._addItem.m_bMount)
            {
                this._checkMessageID = 2017;
            }
            else if (this._selectAddEquip.m_plus > 0)
            {
                this._checkMessageID = 2015;
            }
            else if (this._addItem.m_bMount)
            {
                this._checkMessageID = 2016;
            }
            else
            {
                this._checkMessageID = -1;
            }
            // Every input is switched off before moving to PHASE_END so nothing can change the pair
            // while the confirm step runs.
            this._bDecide = true;
            this.setEnable(false);
            this._addItemList.enable(false);
            this._addItemSortButton.enable(false);
            this._decideBtn.enable(false);
            this.setPhase(PHASE_END);
        }
    }
}
