/// <summary>
/// Modes for the damage calculation's critical argument (MonsterStatus.calcPhysicalDamageCore).
/// CALC_EXPECT_PWR estimates the expected power of an attack, so no critical is drawn
/// (MonsterCommon.CRITICAL_TYPE_FAILED, the 2 the tension-up skill passes for its estimate).
/// </summary>
public class StatusParam
{
	public const int CALC_EXPECT_PWR = 2;
}
