/// <summary>
/// Condition that plays sound effect 132 when created and otherwise keeps all base behaviour.
/// </summary>
public class ConditionParalyze : Condition
{
	public ConditionParalyze(ConditionManager manager, int conditionId) : base(manager , conditionId)
	{
		AsSoundManager.getInstance().playSe(132, 1.0f, 2, 0);	// 状態変化
	}
	
	public override void release()
	{
		base.release();
	}
}
