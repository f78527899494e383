/// <summary>
/// Ids of the sales events sent to the analytics plugin (FoxPlugin.sendLtv; 5972 name input,
/// 5974 gem purchase).
/// </summary>
public static class Bi
{
	public const int DASHBOARD_7_5973 = 5973;	// 派遣
}
