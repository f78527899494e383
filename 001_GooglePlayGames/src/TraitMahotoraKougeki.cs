/*
 * Drains MP through the condition-attack path while applying no conditions, and ignores the
 * target's defence.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;

public class TraitMahotoraKougeki : TraitAttackCondition
{
	private const int _DAMAGE_MAX = 250;

	public TraitMahotoraKougeki(int traitId, BattleMonster mons) : base(traitId, mons)
	{
	}


	public override int checkAddCondition(BattleMonster targetMons, bool bReflect = false)
	{
		return _checkSuccessCondition(targetMons, bReflect);
	}

	public override ArrayList getConditionAry()
	{
		return new ArrayList();
	}

	public override bool m_bExtendMahotora
	{
		get
		{
			return true;
		}
	}

	public override int calcAbsorbMp(BattleMonster ownerMons, BattleMonster targetMons)
	{
		// マホトラは防御力を無視する.
		int absorbMp = ownerMons.m_level * 2 + ZnRandom.globalInstance().getRange16(m_param.m_damage, m_param.m_damageMax);
		absorbMp = ownerMons.reviseTraitMahotora(targetMons, Mathf.Min(absorbMp, _DAMAGE_MAX), m_param, m_param.m_damageLimit);
		// The result is never more than the target's current MP.
		return Mathf.Min (absorbMp, targetMons.m_mp);
	}
};
