/*
 * Adds a percentage of the damage when an attack matches the trait's attribute, or, with attribute
 * -1, when it comes from a physical skill. The bonus is returned on its own for the caller to add,
 * and 0 means no bonus.
 */
using UnityEngine;

/**
 * 属性使いのこころえ.
 */
public class TraitKokoroe : TraitBase
{
	//---------------------------------------------------
	/** 抽象関数の継承.
	 @param traitId   トレイトスキルID
	 @param ownerMons スキルのもち主モンスター.
	 */
	public TraitKokoroe(int traitId, BattleMonster mons) : base(traitId, mons)
	{
		_executeType = (int)Config.TRAIT_EXECUTE_TYPE.ALWAYS; // 常時発動.
	}
	
	//-------------------------------------------------
	public override void release()
	{
		base.release();
	}
	
	//------------------------------------------------------------------
	/** ダメージを修正する.
	 @param damageInfo  ダメージ情報.
	 @param ability  発動したスキルかトレイト.
	 @param bSimulation  シミュレーション中？？.
	 @return 修正された値.
	 */
	public int checkReviseDamage(DamageInfo damageInfo, AbilityParam ability, bool bSimulation)
	{
		int totalChangeDamage = 0;
		if(!_checkExecuteType())
		{
			return totalChangeDamage; // 戦闘中でなければ発動しない.
		}
		int prevDamage = damageInfo.m_value;
		int monsterAttribute = m_param.m_attribute;
		bool bReviseDamage = false;
		
		// ability may be a skill or a trait; the cast gives null for anything that is not a
		// SkillParam.
		SkillParam skill = ability as SkillParam;
		if(monsterAttribute == -1)
		{
			if (skill != null)
			{
				// 汎用は対象が物理かどうか.
				bReviseDamage = (skill.m_category == (int)Config.SKILL_CATEGORY.PHYSIC);
			}
		}
		else
		{
			if (skill != null)
			{
				if(damageInfo.m_resistId == monsterAttribute)
				{
					bReviseDamage = true;
				}
			}
			else if(damageInfo.m_bTrait) // トレイトの場合、元とってきて属性で...
			{
				// Trait damage counts only when m_bTrait is set and the ability really is a
				// TraitParam.
				TraitParam trait = ability as TraitParam;
				if(trait != null)
				{
					if(damageInfo.m_resistId == monsterAttribute)
					{
						bReviseDamage = true;
					}
				}
			}
		}
		
		if(bReviseDamage)
		{		
			// Example: 200 damage with m_damage 15 gives 30 extra.
			totalChangeDamage +=  AScomp.toInt(Mathf.Ceil(prevDamage * (m_param.m_damage * 0.01f)));
		}
		return totalChangeDamage;
	}
};
