/// <summary>
/// Counter attack that spreads the defender's own conditions to the attacker. It runs only when the
/// base check passes and the monster currently has at least one of its listed condition IDs. It
/// then notifies hit timing and adds each listed condition the monster has to the attacker. The
/// factories fix the lists to 3, or to 1 and 2.
/// </summary>
public class TraitSpecialCounterAttack : TraitCounterAttack
{
    private System.Collections.ArrayList _aContagionConditionId = new System.Collections.ArrayList();
    public TraitSpecialCounterAttack(int traitId, BattleMonster mons, System.Collections.ArrayList aContagionConditionId) : base(traitId, mons)
    {
        // The list is cloned, so later changes to the caller's list do not affect this trait.
        _aContagionConditionId = aContagionConditionId.Clone() as System.Collections.ArrayList;
    }

    public static TraitSpecialCounterAttack generateTaidentaishitsu(int skillId, BattleMonster mons)
    {
        return new TraitSpecialCounterAttack(skillId, mons, new System.Collections.ArrayList(new int[]{ 3 }));
    }

    public static TraitSpecialCounterAttack generatePandemic(int skillId, BattleMonster mons)
    {
        return new TraitSpecialCounterAttack(skillId, mons, new System.Collections.ArrayList(new int[] { 1, 2 }));
    }

    protected override void _doCounter(BattleMonster fromMons, DamageInfo damageInfo)
    {
        notifyHitTiming();
        foreach (int id in _aContagionConditionId)
        {
            if (_mons.isCondition(id) == false)continue;
            fromMons.addCondition(id);
        }
    }

    protected override bool _isExecute(DamageInfo damageInfo)
    {
        if (base._isExecute(damageInfo) == false)return false;
        foreach (int id in _aContagionConditionId)
        {
            if (_mons.isCondition(id) == false)continue;
            return true;
        }
        return false;
    }

}
