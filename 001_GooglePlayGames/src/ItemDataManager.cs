/// <summary>
/// Icon kinds for the size argument of ProfileItemDataManager's file name lookups. NORMAL is the
/// value the callers pass as 0 (ProfileItemDataManager.SIZE_S).
/// </summary>
public class ItemDataManager
{
	public static class ICON_TYPE
	{
		public const int NORMAL			= 0;	// 通常
		public const int NO_BACKGROUND	= 1;	// 背景なし
	}
}
