/// <summary>
/// Where a damage record came from, as kept in DamageInfo.m_root (skill 1, condition 2, trait 3,
/// reflect 4, instant death 5). Reflected damage is the counter damage.
/// </summary>
public class DamageFactor
{
	public enum Root
	{
		CounterDamage = 4,
	}
}
