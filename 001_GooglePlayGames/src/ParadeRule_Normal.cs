/// <summary>
/// Condition ids the parade skills test on their targets. Mamorinokiri is condition 32. Basirura
/// takes its target out of the battle as a mode (BattleMonster.startBasirura), not as a condition,
/// so its id is the first one past the condition table and is never set.
/// </summary>
public static class ParadeRule_Normal
{
	public const int CONDITION_ID_MAMORINOKIRI = ConditionID.MAMORINOKIRI;
	public const int CONDITION_ID_BASIRURA = ConditionID.NUM_ID;
}
