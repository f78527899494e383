/// <summary>
/// Damage kinds as the battle messages read them from DamageInfo.m_type. Kind 0 is a plain HP hit
/// and kind 1 has its own message pair, next to the plain one.
/// </summary>
public static class Damage
{
	public const int DAMAGE_TYPE_NORMAL = DamageInfo.TYPE_HP_DAMAGE;
	public const int DAMAGE_TYPE_CRITICAL = DamageInfo.TYPE_HP_HEAL;
}
