/*
 * Stage condition that reduces damage only from skills with m_hierarchy 3. The share of damage
 * left over shrinks as the manager's m_fubahaUpStage grows.
 */
using UnityEngine;

public class ConditionFubaha : ConditionStage
{

	public ConditionFubaha(ConditionManager manager,int conditionId) : base(manager,conditionId)
	{
	}

	public override void release()
	{
		base.release();
	}

	public override DamageInfo calcDamageDeffence(DamageInfo dmg,AbilityParam ability)
	{
		if(!_checkValid(ability as SkillParam)){return dmg;}
		
		dmg.m_value		-= calcDamageFubaha(dmg.m_value);
		dmg.m_value		= Mathf.Max(dmg.m_value, 0);
		
		return dmg;
	}
	
	
	protected bool _checkValid(SkillParam skill)
	{
		return skill!=null && skill.m_hierarchy==3;
	}
	protected int calcDamageFubaha(int damage)
	{
		int ret		= 0;

		int stage	= _manager.m_fubahaUpStage;
		
		if(0<stage)
		{
			// Power 50 at stage 2 gives r = 0.75, so 100 damage loses 75; at stage 0 nothing is
			// reduced.
			float r		= ( 100.0f - AScomp.toFloat(_data.m_power) / AScomp.toFloat(stage) ) / 100.0f;
			ret			= AScomp.toInt( Mathf.Ceil( AScomp.toFloat(damage) * r   ) );
		}
		
		return ret;
	}
}
