/// <summary>
/// Files of the item shop menu (ItemShopMenu).
/// </summary>
public static class CItemShopMenu
{
	/// <summary>
	/// The shop's list clips, which ItemShopMenu loads before it opens its sub windows.
	/// </summary>
	public static readonly string FILE_LIST_ITEM_SELL = ItemShopMenu.getFileName;
}
