/// <summary>
/// Critical types of a monster's physical attack. _CRITICALTYPE_NORMAL draws the critical from the
/// attacker's critical rate (MonsterCommon.CRITICAL_TYPE_LOT_PARAM, the 0 the normal attack passes).
/// </summary>
public class StatusMonsterParam
{
	public const int _CRITICALTYPE_NORMAL = 0;
}
