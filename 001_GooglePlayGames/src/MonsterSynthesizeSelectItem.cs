/*
 * Updates one entry of a synthesis monster list so it shows which role the monster plays. setSynth
 * finds the monster's profile clip in the item, then sets the "ChoiceRay" clip and the
 * "seLectIconMc" icon clip to either the experience-receiving or the experience-giving label. If
 * the item clip or the profile clip is missing, nothing changes.
 */
using pumpkin.display;
using pumpkin.events;
using static ZnCallback;

public class MonsterSynthesizeSelectItem : MonsterSelectItemBase
{
    protected const string _LABEL_SYNTH_GET = "getExp";
    protected const string _LABEL_SYNTH_GIVE = "giveExp";

    public MonsterSynthesizeSelectItem()
    {
    }
    
    public MonsterSynthesizeSelectItem(int index, float itemHeight, int sortId, IntCallback cbInRange, IntCallback cbOutRange)
    {
        construct(index, itemHeight, sortId, cbInRange, cbOutRange);
    }

    public override void construct(int index, float itemHeight, int sortId, IntCallback cbInRange, IntCallback cbOutRange)
    {
        base.construct(index, itemHeight, sortId, cbInRange, cbOutRange);
    }
    
    public void setSynth(int monsterIndex, bool bSelectBase, bool bSelectOther)
    {
        if (_itemMc == null)
        {
            return;
        }

        MovieClip profMc = _itemMc.getChildByName(getMonsterInfoMcName(monsterIndex)) as MovieClip;
        if (profMc == null)
        {
            return;
        }

        MovieClip rayMc = profMc.getChildByName("ChoiceRay") as MovieClip;
        // The ray shows "getExp" while the base monster is being chosen and "giveExp" while
        // materials are chosen.
        ZnUtils.StopLabel(rayMc, bSelectBase ? _LABEL_SYNTH_GET : _LABEL_SYNTH_GIVE);

        MovieClip iconMc = profMc.getChildByName("seLectIconMc") as MovieClip;
        // The icon uses the opposite label and is shown only when the monster is already chosen in
        // the other mode; only then is its text set.
        iconMc.visible = bSelectOther;
        ZnUtils.StopLabel(iconMc, bSelectBase ? _LABEL_SYNTH_GIVE : _LABEL_SYNTH_GET);
        if (bSelectOther)
        {
            TextControl.setIdText(iconMc.getChildByTree("textMc.textDt"), bSelectBase ? 416 : 415);
        }
    }
}
