/// <summary>
/// Condition ids as the AI names them. Charm is condition 10, the one ConditionManager.m_bDeActive
/// treats as charm (魅惑).
/// </summary>
public static class CreatureCondition
{
	public const int CHARM = ConditionID.MIND;
}
