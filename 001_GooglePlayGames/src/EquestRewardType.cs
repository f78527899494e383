/// <summary>
/// Kinds of an equest reward (EquestRewardData.m_rewardType), by ConstDefine's EQUEST_REWARD_TYPE_*.
/// </summary>
public enum EquestRewardType
{
	Item		= ConstDefine.EQUEST_REWARD_TYPE_ITEM,
	Gold		= ConstDefine.EQUEST_REWARD_TYPE_GOLD,
	Monster		= ConstDefine.EQUEST_REWARD_TYPE_MONSTER,
	ProfileIcon	= ConstDefine.EQUEST_REWARD_TYPE_PROFILE_ICON,
	Title		= ConstDefine.EQUEST_REWARD_TYPE_TITLE,
	Gem			= ConstDefine.EQUEST_REWARD_TYPE_GEM,
	Equip		= ConstDefine.EQUEST_REWARD_TYPE_EQUIP,
}
