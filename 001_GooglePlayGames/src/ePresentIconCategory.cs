// メールで届くプレゼントの種別（ConstDefine.ITEM_CATEGORY_*）
public static class ePresentIconCategory
{
	/// <summary>
	/// Takes its value from ConstDefine, so both always compare equal.
	/// </summary>
	public const int EQUIP = ConstDefine.ITEM_CATEGORY_EQUIP;
}
