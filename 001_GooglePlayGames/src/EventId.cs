/// <summary>
/// Event script trigger ids of the camp facilities (beside the process triggers of
/// EventScriptParamDefine).
/// </summary>
public static class EventId
{
	public enum ID
	{
		BAR_ENTER = 1100,	// 酒場に入った
	}
}
