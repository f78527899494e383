/*
 * Replaces the HP-ratio damage formula so that it works from the target's current HP instead of
 * maximum HP, and applies the critical before affinity and revision.
 */
using UnityEngine;

/// <summary>
/// ベタン.
/// </summary>
public class SkillBetan : SkillDamageHp
{
    public SkillBetan(int skillId, BattleMonster mons) : base(skillId, mons){}    
    

	/// <summary>
	/// 現在HPに対する比率
	/// </summary>
	protected override void _calcDamageHpRatio(DamageInfo dmg, BattleMonster targetMons, int tension, bool bReflect, bool bSimulation)
    {
        // For example current HP 200 with m_damageNumber 0.25 gives ceil(50) = 50.
        int damage = AScomp.toInt(Mathf.Ceil(AScomp.toFloat(targetMons.m_hp) * _param.m_damageNumber));
        dmg.reset(0, damage, 1);
        dmg.m_useSkillId = _id;

        if (_bCritical)
        {
            // A guarded critical returns 0 at once, skipping the affinity and revision steps as
            // well.
            if(_isCriticalGuard(targetMons))
            {
                dmg.m_value = 0;
                return;
            }
            damage = AScomp.toInt(damage * m_skillParam.m_critical);
            dmg.m_value = damage;
        }

        dmg = _calcDamageResist(dmg, targetMons, bReflect);
        dmg = _calcDamageRevise(dmg, targetMons, tension, bReflect, bSimulation);
    }
}
