/// <summary>
/// Holds one attack against one target: the attacker and target ids, whether it hit, the frame it
/// lands on and its hit type.
/// </summary>
public class HitInfo
{
	public	int		monsId;		// 攻撃側id
	public	int		targetId;	// 攻撃対象のid
	public	bool	bHit;		// 命中
	public	int		frame;		// 攻撃タイミングフレーム
	public	int		hitType;		// ダメージタイプ
};

/// <summary>
/// Gives other names to the ConstDefine hit-type values. TYPE groups them again, with DEFENCE
/// sharing the none value and MAHOTORA taken from the resist types.
/// </summary>
public class HitTypeInfo
{
	// hitType（ConstDefine.SKILL_HITTYPE_*）
	public const int _SUCCESS = ConstDefine.SKILL_HITTYPE_HIT;
	public const int _FAILURE = ConstDefine.SKILL_HITTYPE_MISS;
	public const int _REFLECT = ConstDefine.SKILL_HITTYPE_REFLECT;
	public const int _INVALID = ConstDefine.SKILL_HITTYPE_NONE;
	public static class TYPE {
		public const int NORMAL = ConstDefine.SKILL_HITTYPE_HIT;
		public const int MISS = ConstDefine.SKILL_HITTYPE_MISS;
		public const int DEFENCE = ConstDefine.SKILL_HITTYPE_NONE;		// 防御としてふるまう（効果なし）
		public const int MAHOTORA = ConstDefine.RESIST_TYPE_MAHOTORA;	// 耐性の種類
	}
	public	int		hitType;
	public	int		value;
	public	int		resistLevel = -1;	// 等倍(固定)はない。

	/// <summary>
	/// True only when resistLevel is 0; the default of -1 gives false.
	/// </summary>
	public	bool	bDispPlusWeakEffect
	{
		get
		{
			return ( ( resistLevel == 0 ) ? true : false );
		}
	}
}
