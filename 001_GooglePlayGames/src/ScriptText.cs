/// <summary>
/// Message ids of the interface texts, named after their number in the message table.
/// </summary>
public class ScriptText
{
	public enum KEY
	{
		UI_TEXT_2097 = 2097,	// ゲームを終了しますか？
	}
}
