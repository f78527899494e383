/// <summary>
/// Kinds of a reward item ("type" of a reward); the same numbers as ConstDefine's
/// EQUEST_REWARD_TYPE_*.
/// </summary>
public enum ItemType
{
	ITEM		= ConstDefine.EQUEST_REWARD_TYPE_ITEM,			// 道具
	GOLD		= ConstDefine.EQUEST_REWARD_TYPE_GOLD,			// ゴールド
	CHARACTER	= ConstDefine.EQUEST_REWARD_TYPE_MONSTER,		// モンスター
	ICON		= ConstDefine.EQUEST_REWARD_TYPE_PROFILE_ICON,	// プロフィールアイコン
	EMBLEM		= ConstDefine.EQUEST_REWARD_TYPE_TITLE,			// 称号
	GEM			= ConstDefine.EQUEST_REWARD_TYPE_GEM,			// ジェム
	EQUIP		= ConstDefine.EQUEST_REWARD_TYPE_EQUIP,			// 装備
}
