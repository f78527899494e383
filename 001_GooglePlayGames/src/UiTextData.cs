/// <summary>
/// Message ids of fixed button texts. BACK is the back button label (message 3), as the other
/// title bars set it.
/// </summary>
public class UiTextData
{
	public enum FIXED_TEXT_ID
	{
		BACK = 3,
	}
}
