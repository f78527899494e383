/// <summary>
/// Modes for the damage calculation's critical argument (MonsterStatus.calcPhysicalDamageCore).
/// CALC_EXPECT_PWR estimates the expected power of an attack, so no critical is drawn; it is the
/// value the tension-up skill passes for its estimate (2).
/// </summary>
public class StatusParam
{
	public const int CALC_EXPECT_PWR = 2;
}
