/*
 * Condition with no behaviour of its own beyond the base. Its static helpers let callers test a
 * skill (null, category 0 or 1) and zero a DamageInfo while setting m_resist to 6.
 */
using UnityEngine;

public class ConditionMamorinokiri : Condition
{
	public ConditionMamorinokiri(ConditionManager manager, int conditionId) : base(manager , conditionId)
	{
	}

	public override void release()
	{
		base.release();
	}

	//!  スキルによっての有効無効の判定
	public static bool checkValid(SkillParam skill)
	{
		if(skill==null){return true;}
		if(skill.m_category != 0 && skill.m_category != 1){return false;}
		return true;
	}
	
	//! ダメージを 0 ダメージを減衰なしに
	public static DamageInfo calcMamorinokiri(DamageInfo damageInfo)
	{
		damageInfo.m_value		= 0;
		damageInfo.m_resist		= 6;
		return	damageInfo;
	}
}
