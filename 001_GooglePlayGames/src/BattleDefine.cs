/// <summary>
/// Battle definitions: sides, hit results, damage kinds, critical types and skill categories, by the
/// numbers that the battle code and ConstDefine use.
/// </summary>
public static class BattleDefine
{
	// 陣営 (Creature.m_division)
	public const int CAMP_PLAYER	= 0;	// 味方
	public const int CAMP_ENEMY		= 1;	// 敵

	// 命中結果 (HitTypeInfo.hitType: 0 命中, 1 回避, 2 反射, 4 無効)
	public const int HIT_TYPE_HIT	= 0;	// 命中
	public const int HIT_TYPE_AVOID	= 1;	// 回避
	public const int HIT_TYPE_WEAK	= 3;	// 無害

	// ダメージの種類 (DamageInfo.m_type)
	public const int DAMAGE_TYPE_MP			= 2;	// MP減少 (DamageInfo.TYPE_MP_DAMAGE)
	public const int DAMAGE_TYPE_HPABSORB	= 5;	// 吸収, HP回復 (DamageInfo.TYPE_RESIST_ABSORB)

	// 行動中の死亡の種類 (ConstDefine.MONS_KILL_TYPE_*)
	public const int DIE_TYPE_KILL	= ConstDefine.MONS_KILL_TYPE_NORMAL;	// 撃破 (通常)

	// クリティカルの種類 (MonsterCommon.CRITICAL_TYPE_*)
	public const int DAMAGE_KILL_TYPE_NORMAL	= 0;	// 通常の抽選 (CRITICAL_TYPE_LOT_PARAM)
	public const int DAMAGE_KILL_TYPE_ZERO		= 2;	// クリティカルなし (CRITICAL_TYPE_FAILED)

	// スキルの分類 (SkillParam.m_category, ConstDefine.SKILL_CATEGORY_*)
	public const int SKILL_CATEGORY_ATTACK		= ConstDefine.SKILL_CATEGORY_ATTACK;	// 攻撃系
	public const int SKILL_CATEGORY_CONDITION	= ConstDefine.SKILL_CATEGORY_WEAKENING;	// 状態異常系
	public const int SKILL_CATEGORY_SUPPORT		= ConstDefine.SKILL_CATEGORY_HEALING;	// 補助 (回復) 系
	public const int SKILL_CATEGORY_GHOST		= ConstDefine.SKILL_CATEGORY_REVIVAL;	// 復活系
	public const int SKILL_CATEGORY_MIXED		= ConstDefine.NUM_SKILL_CATEGORY;		// 攻撃+状態異常系
	public const int SKILL_CATEGORY_REFLECT		= ConstDefine.NUM_SKILL_CATEGORY + 1;	// 反射系

	// 状態の番号 (ConditionID)
	public enum CONDI_INDEX
	{
		BLIND = ConditionID.KUROIKIRI,	// くろいきり
	}
}
