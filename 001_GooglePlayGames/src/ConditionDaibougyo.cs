/*
 * Condition that cuts incoming damage by a percentage given by the data's power. It queues its own
 * removal after an action in which it cut damage, or when condition 1, 2, 3, 4, 5, 10 or 16 is
 * added.
 */
using UnityEngine;

public class ConditionDaibougyo : Condition
{
	protected bool _bUse;
	public ConditionDaibougyo(ConditionManager manager, int conditionId) : base(manager, conditionId)
	{
		_bUse		= false;
	}
	public override void release()
	{
		base.release();
	}

	public override void addNewCondition(int id)
	{
		if(_checkRemove(id))
		{
			_manager.removeCondition(_data.m_id);
			return;
		}
	}

	public override void actionEnd()
	{
		if(_bUse)
		{
			_manager.removeCondition(_data.m_id);
			return;
		}
	}

	public override DamageInfo calcDamageDeffence(DamageInfo dmg,AbilityParam ability)
	{
		if( ! _checkValid(ability as SkillParam) ){return dmg;}

		// Reduction is ceil(damage × power / 100), floored at zero, so 150 damage with power 50
		// loses 75; computing it marks the condition as used.
		dmg.m_value		-= _calcDamageDaibougyo(dmg.m_value);
		dmg.m_value		= Mathf.Max(dmg.m_value, 0);

		return dmg;
	}

	protected bool _checkValid(SkillParam skill)
	{
		// A null skill counts as valid; otherwise only categories 0 and 1 apply, and skill ids 33
		// and 34 are excluded.
		if(skill==null){return true;}
		if(skill.m_category != 0 && skill.m_category != 1){return false;}

		switch( skill.m_id )
		{
			case 33:	//! 銀狼の牙 物理
			case 34:	//! 暗黒の顎 魔法
				return false;
		}
		return true;
	}

	protected int _calcDamageDaibougyo(int damage)
	{
		_bUse	= true;
		return AScomp.toInt(Mathf.Ceil( AScomp.toFloat(damage) * ( AScomp.toFloat(_data.m_power) / 100.0f ) ) );
	}

	protected bool _checkRemove(int addCondition)
	{
		switch(addCondition)
		{
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 10:
			case 16:
				return true;
		}
		return false;
	}
}
