/// <summary>
/// Each control call takes the monster's auto-ending bad condition IDs, clears them in the
/// condition manager and notifies timing when there were any. The heal frame scale is drawn at
/// random.
/// </summary>
public class TraitShizenchiyu : TraitBase
{
    public TraitShizenchiyu(int traitId, BattleMonster mons) : base(traitId, mons) { }
    public override void control()
    {
        base.control();

        System.Collections.ArrayList autoendIds = _mons.m_conditionManager.m_aAutoEndBadConditionId;
        _mons.m_conditionManager.clearAutoEndBadConditionId();	// 一旦なしに
        {
            // 戻ってくる場合はタイミング通知
            if (0 < autoendIds.Count)
            {
                notifyStartTiming();
                notifyHitTiming();
            }
        }
    }

    public override float calcBadConditionHealFrameScale(float scale)
    {
        // The passed scale is ignored. Both bounds are multiplied by 100 and the draw divided by
        // 100, so 0.5 and 0.8 draw between 50 and 80 and give a value with two decimals.
        return ZnRandom.globalInstance().getRange16(m_param.m_damageNumber*100f, m_param.m_damageMaxNumber*100f)/100f;
    }
}
