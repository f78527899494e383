/// <summary>
/// Codes of the external event script commands shared by screens.
/// </summary>
public static class ExternalCommand
{
	public static class Body
	{
		public const int COMMAND_RETURN_AREAMAP = 322;	// エリアマップへ戻る (MonsterSynthesizeProcess と同じ)
	}
}
