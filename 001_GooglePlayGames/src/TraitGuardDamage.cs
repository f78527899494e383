/*
 * Returns a damage adjustment when the incoming damage's resist id is in the trait's resist list.
 */
using UnityEngine;

/**
 * 耐性ガード.
 */
public class TraitGuardDamage : TraitBase
{
	public TraitGuardDamage(int traitId, BattleMonster mons) : base(traitId, mons)
	{
	}
	
	public override void release()
	{
		base.release();
	}

	public int calcDamageDefence(DamageInfo damageInfo, AbilityParam ability)
	{
		if(!_checkExecuteType())
		{
			return 0;
		}
		// ガードできるかどうか.
		float def = 0.0f;
		// A resist id of -1 never matches.
		if (damageInfo.m_resistId != -1 && AScomp.indexOf(m_param.m_aResist, damageInfo.m_resistId) != -1)
		{
			def = _calcDamage(damageInfo);
		}
		// Negated: a guarded amount of 40 comes back as -40, and no guard gives 0.
		return AScomp.toInt(-def);
	}

	private int _calcDamage(DamageInfo damageInfo)
	{	

		// 成功で発動
		notifyStartTiming(null);
		notifyHitTiming(null);
		int damage = _calcRatioNumber(damageInfo.m_value);
		return damage;
	}
};
