/// <summary>
/// Message ids of the yes and no buttons of a yes/no window.
/// </summary>
public static class YesNoButtonPos
{
	public const int Yes	= 1;	// はい
	public const int No		= 2;	// いいえ
}
