/// <summary>
/// Trait definitions shared by the ability code.
/// </summary>
public class TraitManager
{
	/// <summary>
	/// Trait types as TraitParam.m_traitType holds them (the @traitType of the trait table,
	/// ConstDefine.TRAIT_TYPE_*). AbilityFactory picks the trait class by these.
	/// </summary>
	public static class TraitTypeId
	{
		public const int JUKURENNORIECHI			= 0;	// こころえ
		public const int CLASS_KILLER				= 1;	// キラー
		public const int SKILL_GIKO					= 2;	// コツ
		public const int AVOID_CONDITION			= 3;	// つかいて
		public const int COMBO						= 4;	// れんぞく
		public const int GUARD_WEAKNESS				= 12;	// ダメージ軽減率
		public const int GUARD_CONDITION_RESIST		= 13;	// 防御確率
		public const int GUARD						= 14;	// 防御確率上昇
		public const int RESIST_ADD					= 15;	// 状態異常抵抗上昇
		public const int DAMAGE_CUT					= 16;	// ダメージ軽減
	}
}
