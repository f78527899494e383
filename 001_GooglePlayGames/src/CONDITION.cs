/// <summary>
/// Condition ids by effect (ConditionManager: 7 is death).
/// </summary>
public enum CONDITION
{
	DEATH = 7,	// 死
}
