/// <summary>
/// Names of the item categories held in the item lists; each value is the category number that
/// ProfileItem.m_category and the item tables use (ConstDefine.ITEM_CATEGORY_*).
/// </summary>
public class ProfileItemList
{
	public enum CATEGORY
	{
		CONSUME		= 0,
		CHARACTER	= 1,
		CARRIAGE	= 2,
		SEED		= 3,
		FOOD		= 4,
		MEAT		= 5,
		LURE		= 6,
		MATERIAL	= 7,
		GARDENING	= 8,
		VIRTUAL		= 9,
		RAIDBOSS	= 10,
		IMPORTANT	= 11,
		EQUIP		= 12,
	}
}
