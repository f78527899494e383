/// <summary>
/// Character ids of the character window (parameter/CharaWndId.xml) for the team screens.
/// </summary>
public static class ROYAL_HAND
{
	public const int SMALL = 745;	// 案内役 (CharaWnd の既定)
}
