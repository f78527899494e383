/// <summary>
/// Input types of a WindowInStayOut.
/// </summary>
public static class WndType
{
	public const int MSG_WND = 0;	// メッセージウインドウ
}
