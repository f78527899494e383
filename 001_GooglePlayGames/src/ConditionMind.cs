/*
 * Condition with only base behaviour; release just resets its end-time scale.
 */
using UnityEngine;

public class ConditionMind : Condition
{
	public ConditionMind(ConditionManager manager, int conditionId) : base(manager , conditionId)
	{
		
	}
	
	public override void release()
	{
		base.release();
	}
}
