/// <summary>
/// Monster ranks, as ConstDefine's MONS_RANK_*.
/// </summary>
public enum MonsterRankType
{
	/// <summary>
	/// Ranks are written from F to SS here, but comparing two ranks compares the ConstDefine
	/// numbers, not this order.
	/// </summary>
	RANK_F	= ConstDefine.MONS_RANK_F,
	RANK_E	= ConstDefine.MONS_RANK_E,
	RANK_D	= ConstDefine.MONS_RANK_D,
	RANK_C	= ConstDefine.MONS_RANK_C,
	RANK_B	= ConstDefine.MONS_RANK_B,
	RANK_A	= ConstDefine.MONS_RANK_A,
	RANK_S	= ConstDefine.MONS_RANK_S,
	RANK_SS	= ConstDefine.MONS_RANK_SS,
}
