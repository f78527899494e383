/*
 * A row in the formation monster list that remembers one monster, its info clip and whether it is
 * selected. It shows or hides the selection number and the passive-skill marker. setMonster fills
 * the row and marks it selected, setSelect toggles the selection, and setNumber renumbers the row
 * while it stays selected.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class FormationSelectItem : MonsterSelectItemBase
{
    public FormationSelectItem()
    {
    }

    public FormationSelectItem(int index, float itemHeight, int sortId, ZnCallback.IntCallback cbInRange, ZnCallback.IntCallback cbOutRange)
    {
        this.construct(index, itemHeight, sortId, cbInRange, cbOutRange);
    }

    public override void construct(int index, float itemHeight, int sortId, ZnCallback.IntCallback cbInRange, ZnCallback.IntCallback cbOutRange)
    {
        base.construct(index, itemHeight, sortId, cbInRange, cbOutRange);
    }

    public void setPassive(int monsterIndex, bool bPassive)
    {
        // Does nothing until the item clip exists or when no info clip is found for that monster
        // index.
        if (this._itemMc == null)
        {
            return;
        }
        MovieClip infoMc = this._itemMc.getChildByName(MonsterSelectItemBase.getMonsterInfoMcName(monsterIndex)) as MovieClip;
        if (infoMc == null)
        {
            return;
        }
        this._setPassive(infoMc, bPassive);
    }

    private void _setPassive(MovieClip infoMc, bool bPassive)
    {
        MovieClip passiveMc = infoMc.getChildByName("passiveMc") as MovieClip;
        passiveMc.visible = bPassive;
    }

    public void setMonster(MovieClip infoMc, ProfileMonster profMons, int selectIndex)
    {
        if (this._aMonsterIcon == null)
        {
            this._aMonsterIcon = new ArrayList();
        }
        // A null monster hides the info clip and leaves the selection state and stored monster
        // unchanged.
        if (profMons == null)
        {
            infoMc.visible = false;
            return;
        }
        // Icons from the previous monster are released before the new icon is built.
        foreach (MonsterImageIcon monsterImageIcon in this._aMonsterIcon)
        {
            monsterImageIcon.release();
        }
        this._aMonsterIcon.Clear();
        infoMc.visible = true;
        this._setMonsterIcon(infoMc, profMons);
        this._setSelect(infoMc, true, selectIndex, true);
        this._setCoupleNum(infoMc, profMons);
        this._setPassive(infoMc, profMons.hasPassiveSkill());
        // Filling a row always marks it selected with the given number.
        this._bSelect = true;
        this._proMons = profMons;
        this._infoMc = infoMc;
    }

    public void resetMonster()
    {
        // Only the state is cleared; the clips keep their current look.
        this._bSelect = false;
        this._proMons = null;
    }

    public void setSelect(MovieClip infoMc, int selectIndex)
    {
        this._infoMc = infoMc;
        // Toggles selection; a deselected row is drawn with number -1.
        this._bSelect = !this._bSelect;
        this._setSelect(this._infoMc, true, this._bSelect ? selectIndex : -1, this._bSelect);
    }

    public bool m_bSelect
    {
        get
        {
            return this._bSelect;
        }
    }

    public void setNumber(int selectIndex)
    {
        // Rows that are not selected ignore renumbering.
        if (this._bSelect)
        {
            this._setSelect(this._infoMc, true, selectIndex, this._bSelect);
        }
    }

    public ProfileMonster m_proMons
    {
        get
        {
            return this._proMons;
        }
    }

    private bool _bSelect;

    private MovieClip _infoMc;

    private ProfileMonster _proMons;
}
