/*
 * Periodic damage condition: each repeat deals the data's power as a percentage of maximum HP for
 * ids 1 and 2, clamped to 1–999999 and then to powerLimit.
 */
using UnityEngine;

public class ConditionPoison : Condition
{
	public ConditionPoison(ConditionManager manager,int conditionId) : base(manager,conditionId)
	{
		AsSoundManager.getInstance().playSe(131, 1.0f, 2, 0);	// 状態変化
	}

	public override void release()
	{
		base.release();
	}

	
	protected override void _procRepeat()
	{
		BattleMonster mons		= this._manager.m_mons;

		int damage = 1;
		if (this._id == 1) // 厄
		{
			// Power 10 with m_hpMax 250 gives 25; any other id would deal 1.
			damage = ZnUtils.limit(AScomp.toInt( this._data.m_power * mons.m_hpMax / 100 ), 1, 999999); 
		}		
		if (this._id == 2) // 猛獰
		{
			damage = ZnUtils.limit(AScomp.toInt( this._data.m_power * mons.m_hpMax / 100 ), 1, 999999);
		}
		
		damage = _calcPowerLimit(damage);
		
		mons.addDamagePoison( damage, this._id );
	}
}
