/*
 * Periodic healing condition: on each repeat it heals maximum HP divided by the data's power,
 * adjusted by the monster's passive skills and powerLimit, then trimmed to the HP actually
 * missing.
 */
using UnityEngine;

public class ConditionRehoimi : Condition
{
	public ConditionRehoimi(ConditionManager manager,int conditionId) : base(manager,conditionId)
	{
		AsSoundManager.getInstance().playSe(38, 1.0f, 2, 0);//! スキル成功&詠唱キャンセル
	}

	public override void release()
	{
		base.release();
	}

	protected override void _procRepeat()
	{
		BattleMonster mons		= this._manager.m_mons;
		
		// m_hpMax 300 with power 10 gives 30; with m_hp at 290, the trim below lowers it to 10.
		int heal	= ZnUtils.limit(AScomp.toInt( mons.m_hpMax / this._data.m_power ) , 1, 999999);
		
		DamageInfo damageInfo	= new DamageInfo(mons.m_profMons.m_uniqId, mons.m_profMons.m_uniqId, 1, heal,2);
		damageInfo.m_conditionId	= this._id;
		damageInfo.m_useSkillId		= 65;	//! 自動回復。
		
		damageInfo				= mons.calcConditionPassiveSkill(damageInfo,this.m_id);
		damageInfo.m_value		= _calcPowerLimit(damageInfo.m_value);
		
		if( mons.m_hp + damageInfo.m_value > mons.m_hpMax )
		{
			damageInfo.m_value	= mons.m_hpMax - mons.m_hp;
		}

		mons.addDamage(mons,damageInfo, 0, false, false, 1, 1, true);
	}

}
