/// <summary>
/// Keeps its listed conditions applied by adding them on every control call once the execute type
/// check passes. It also scales the monster's HP by a factor fixed at creation: 0.88 from
/// generateMahocanta, 0.75 from generateAttackcanta.
/// </summary>
public class TraitTsuneniCanta : TraitBase
{
    private float _hpScale;

    public TraitTsuneniCanta(int traitId, BattleMonster mons, float hpScale) : base(traitId, mons)
    {
        _hpScale = hpScale;
    }

    public static TraitTsuneniCanta generateMahocanta(int skillId, BattleMonster mons)
    {
        return new TraitTsuneniCanta(skillId, mons, 0.88f);
    }

    public static TraitTsuneniCanta generateAttackcanta(int skillId, BattleMonster mons)
    {
        return new TraitTsuneniCanta(skillId, mons, 0.75f);
    }

    public override void control()
    {
        base.control();
        if (!_checkExecuteType())return;
        foreach(int conditionId in m_param.m_aConditionId)
        {
            _mons.addCondition(conditionId);
        }
    }

    public override int calcStatusHp(int hp, System.Collections.ArrayList aAlivePartyProfMons)
    {
        // Rounded up and independent of the party list; for example, 101 × 0.88 = 88.88 gives 89.
        return AScomp.toInt(UnityEngine.Mathf.Ceil(hp * _hpScale));
    }
}
