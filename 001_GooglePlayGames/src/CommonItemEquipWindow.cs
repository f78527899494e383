/// <summary>
/// The shop windows for items and equipment.
/// </summary>
public static class CommonItemEquipWindow
{
	/// <summary>
	/// The trade a shop tab does; the values are the price types ItemMenuPrice opens its number
	/// picker with (1 buy, 2 sell).
	/// </summary>
	public enum TabType
	{
		BUY		= 1,
		SELL	= 2,
	}
}
