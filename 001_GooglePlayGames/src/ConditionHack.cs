/*
 * Condition with base behaviour only; release just resets the end-time scale.
 */
using UnityEngine;

public class ConditionHack : Condition
{
	public ConditionHack(ConditionManager manager, int conditionId) : base(manager , conditionId)
	{
		
	}
	public override void release()
	{
		base.release();
	}
}
