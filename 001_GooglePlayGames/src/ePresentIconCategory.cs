/// <summary>
/// Item categories of a mailed present by kind, as ConstDefine's ITEM_CATEGORY_*.
/// </summary>
public static class ePresentIconCategory
{
	public const int EQUIP = 12;	// 装備アイテム (ITEM_CATEGORY_EQUIP)
}
