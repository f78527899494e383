/*
 * Monster picker window for the carriage formation. On the first monster list it records which
 * monsters already belong to the carriage party, and open seeds the selection from
 * m_aCarriageMonster. Sorting puts the selected monsters first. A filter button runs two stages, a
 * condition picker and then a result window, and a confirmed result replaces the selection and
 * decides at once.
 */
using System.Collections;
using pumpkin.display;

public class FormationSelectWindow : FormationSelectWindowBase
{
    public FormationSelectWindow()
    {
    }

    public FormationSelectWindow(DisplayObjectContainer parent, int entryMax, int cbtType = 0)
    {
        this.construct(parent, entryMax, cbtType);
    }

    public override void construct(DisplayObjectContainer parent, int entryMax, int cbtType = 0)
    {
        // Reset so the first setMonsterList call collects the carriage members exactly once.
        this._bInitCarriage = false;
        this._setEntryMax(entryMax);
        this._aCarriageMonster = new ArrayList();
        this._listSymbolName = "MonsListFormationMc";
        this._itemSymbolName = "ListPartsFormation";
        this._listInstanceName = "baseMc.monsterListMc.listMc";
        this._sortBtnInstanceName = "baseMc.monsterListMc.sortAndNarrowMc.sortBtn";
        this._decideBtnInstanceName = "baseMc.fix_btn";
        this._backBtnInstanceName = "baseMc.backBtn.backBtn";
        this._topMargin = 10f;
        this._bottomMargin = -50f;
        base.construct(parent, entryMax, cbtType);
    }

    public override void release()
    {
        if (this._filterResultWnd != null)
        {
            // The filter windows are released before the base window.
            this._filterResultWnd.release();
            this._filterResultWnd = null;
        }
        if (this._filter != null)
        {
            this._filter.release();
            this._filter = null;
        }
        base.release();
    }

    public override void setMonsterList(ArrayList aMonster, bool bSort)
    {
        // Later calls, including the one made from open, do not add the members again.
        if (!this._bInitCarriage)
        {
            this._bInitCarriage = true;
            foreach (object obj in aMonster)
            {
                ProfileMonster profileMonster = (ProfileMonster)obj;
                if (profileMonster.m_bCarriageParty)
                {
                    this._aCarriageMonster.Add(profileMonster);
                }
            }
        }
        base.setMonsterList(aMonster, bSort);
    }

    public override void open()
    {
        // The selection is set before status, cost and entry counts are refreshed, so they reflect
        // it.
        this._aSelectMons = this.m_aCarriageMonster;
        this._updateSelectStatus();
        this._updateCost();
        this._numericCost.SetNumeric(this._cost);
        this._costNumMc.SetNumeric(this._cost, null, -1);
        this._numericCost.ResetAnimation();
        this._updateEntryNum();
        this._checkFormation();
        this.setBackBtnTestById(3);
        // Rebuilds the list sorted, which puts the selected monsters at the top.
        this.setMonsterList(this._aDispMons, true);
        base.open();
    }

    protected override void _decide()
    {
        // The decided selection becomes the carriage list used by the next open.
        this._aCarriageMonster = this.m_aSelectMons;
        base._decide();
    }

    protected override void _setup()
    {
        base._setup();
        MovieClip movieClip = this._wndMc.getChildByTree("baseMc.filterBtn") as MovieClip;
        TextControl.setIdText(movieClip.getChildByTree("titleMc.textDt"), 2122, false, true);
        // The filter button is registered with ButtonManager and kept in _aButton with the other
        // buttons.
        ButtonBase buttonBase = new ButtonBase(movieClip, new ZnCallback.ButtonCallback(this._cbFilterBtn), null, null, null);
        ButtonManager.getInstance().addButton(buttonBase, 0, false);
        this._aButton.Add(buttonBase);
    }

    protected override ArrayList _sortMonster(ArrayList aMonster, int sortId)
    {
        // Selected monsters are sorted among themselves and placed first, then all others matched
        // by m_uniqId are sorted after them. For example, with B selected and list A, B, C, the
        // result is B, then A and C in sort order. Selected monsters are included even if they are
        // absent from aMonster.
        ArrayList aSelectSorted = new ArrayList();
        aSelectSorted.AddRange(this._aSelectMons);
        aSelectSorted = MonsterSorter.sortMons(aSelectSorted, sortId, false);
        ArrayList aOther = new ArrayList();
        foreach (object obj in aMonster)
        {
            ProfileMonster profileMonster = (ProfileMonster)obj;
            bool bSelected = false;
            foreach (object selectObj in aSelectSorted)
            {
                ProfileMonster selectMons = (ProfileMonster)selectObj;
                if (profileMonster.m_uniqId == selectMons.m_uniqId)
                {
                    bSelected = true;
                    break;
                }
            }
            if (!bSelected)
            {
                aOther.Add(profileMonster);
            }
        }
        aOther = MonsterSorter.sortMons(aOther, sortId, false);
        aSelectSorted.AddRange(aOther);
        return aSelectSorted;
    }

    protected void _cbFilterBtn(ButtonBase btn, AsPoint pos)
    {
        this._setPhase(_PHASE_FILTER);
    }

    protected override void _stepFilter()
    {
        // The window is disabled while the filter flow runs.
        this.enable(false);
        this._openFilterBase();
    }

    protected override void _controlFilter()
    {
        switch (this._filterPhase)
        {
            case _FILTER_PHASE_BASE:
                this._controlFilterBase();
                break;
            case _FILTER_PHASE_SELECT:
                this._controlFilterSelect();
                break;
        }
    }

    protected void _openFilterBase()
    {
        this._filterPhase = _FILTER_PHASE_BASE;
        this._filter = new MonsterFilterSelect(this._parent);
    }

    protected void _controlFilterBase()
    {
        this._filter.control();
        if (this._filter.m_bEnd)
        {
            // The results are read before the picker is released.
            bool bSelect = this._filter.m_bSelect;
            int[] aResustFileter = this._filter.m_aResustFileter;
            int[] aSkillFilter = this._filter.m_aSkillFilter;
            this._filter.release();
            this._filter = null;
            if (bSelect)
            {
                this._openFilterSelect(aResustFileter, aSkillFilter);
            }
            else
            {
                this._setPhase(_PHASE_STAY);
            }
        }
    }

    protected void _openFilterSelect(int[] aResist, int[] aSkill)
    {
        this._filterResultWnd = new FormationFilterResultWindow(ProcessMain.getInstance().getPriority(1), this._entryMax, aResist, aSkill, this._cbtType);
        this._filterResultWnd.updateMonsterNum();
        // The result window gets a shallow copy of the displayed list.
        this._filterResultWnd.open(this._aSelectMons, this._aDispMons.Clone() as ArrayList);
        this._filterPhase = _FILTER_PHASE_SELECT;
    }

    protected void _controlFilterSelect()
    {
        this._filterResultWnd.control();
        if (this._filterResultWnd.m_bClosed)
        {
            bool bCancel = this._filterResultWnd.m_bCancel;
            // A cancel keeps the old selection but still refreshes the status, cost and entry
            // counts. A cancel re-enables the window, while a confirm decides immediately.
            if (!bCancel)
            {
                this._aSelectMons = this._filterResultWnd.m_aSelectMons;
            }
            this._updateSelectStatus();
            this._filterResultWnd.release();
            this._filterResultWnd = null;
            this._updateCost();
            this._updateEntryNum();
            this._setPhase(_PHASE_STAY);
            if (bCancel)
            {
                this.enable(true);
            }
            else
            {
                this._decide();
            }
        }
    }

    protected const int _BUTTON_FILTER = 3;

    /// <summary>
    /// Filter sub-phases, held in _filterPhase.
    /// </summary>
    protected const int _FILTER_PHASE_BASE = 0;

    protected const int _FILTER_PHASE_SELECT = 1;

    protected bool _bInitCarriage;

    protected FormationFilterResultWindow _filterResultWnd;

    protected MonsterFilterSelect _filter;

    protected int _filterPhase;
}
