/*
 * Condition carrying a stage from 0 to STAGE_VALUE_MAX that starts at 1; ConditionManager raises
 * or lowers it.
 */
using UnityEngine;

public class ConditionStage : Condition
{
	public const int STAGE_VALUE_MAX		= 2;
	private int _stageValue;
	public ConditionStage(ConditionManager manager, int conditionId) : base(manager , conditionId)
	{
		_stageValue		= 1;
	}
	
	public override void release()
	{
		base.release();
	}
	
	public int m_stageValue
	{
		get{return _stageValue;}
	}
	
	public void addStageValue(int val)
	{
		// The stage is clamped, so 2 + 1 stays 2, and 1 − 1 gives 0, at which the manager removes
		// the condition.
		_stageValue	= ZnUtils.limit(_stageValue+val,0,STAGE_VALUE_MAX);
	}
}
