/// <summary>
/// External command codes that event scripts call back into the client with.
/// COMMAND_RETURN_AREAMAP is the code MonsterSynthesizeProcess registers for its return to the
/// area map (322).
/// </summary>
public static class ExternalCommand
{
	public static class Body
	{
		public const int COMMAND_RETURN_AREAMAP = 322;
	}
}
