/// <summary>
/// The message window symbols a one-message screen shows, as CharaWnd.changeWindow takes them.
/// </summary>
public static class CMD_OneMessageWindowSymbol
{
	/// <summary>
	/// The breeding screen speaks through the large window with the character on the right.
	/// </summary>
	public const int COUPLE = 0;	// CharaWnd.TYPE_LARGE_RIGHT
}
