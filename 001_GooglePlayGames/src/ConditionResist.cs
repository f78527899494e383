/*
 * Condition whose resist stage is its data's power for every resistType; the managers sum these
 * across active conditions.
 */
using UnityEngine;

public class ConditionResist : Condition
{
	
	public ConditionResist(ConditionManager manager, int conditionId) : base(manager , conditionId)
	{
		
	}
	
	public override void release()
	{
		base.release();
	}
	
	public int getResistStage(int resistType)
	{
		return this._data.m_power;
	}
}
