/// <summary>
/// Kinds of a physical hit, passed to BattleMonster.hitAttackToTarget as its critical type
/// (MonsterCommon.CRITICAL_TYPE_*). A reflected hit rolls its critical as a plain hit does
/// (CRITICAL_TYPE_LOT_PARAM, 0).
/// </summary>
public class HitAttackParticle
{
	public enum WORLD_LIDUCTION_TYPE
	{
		REFLECT = 0,
	}
}
