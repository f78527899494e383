/// <summary>
/// Damage kinds as the battle messages read them from DamageInfo.m_type. Kind 0 is a plain HP hit
/// (DamageInfo.TYPE_HP_DAMAGE) and kind 1 (DamageInfo.TYPE_HP_HEAL) has its own message pair, next
/// to the plain one.
/// </summary>
public static class Damage
{
	public const int DAMAGE_TYPE_NORMAL = 0;
	public const int DAMAGE_TYPE_CRITICAL = 1;
}
