/// <summary>
/// Condition that plays sound effect 133 when created and otherwise keeps all base behaviour.
/// </summary>
public class ConditionSleep : Condition
{
	public ConditionSleep(ConditionManager manager, int conditionId) : base(manager , conditionId)
	{
		AsSoundManager.getInstance().playSe(133, 1.0f, 2, 0);	// 状態変化
	}
	
	public override void release()
	{
		base.release();
	}
}
