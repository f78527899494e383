/// <summary>
/// Event script parameters: the trigger ids that a process passes to EventScriptManager.checkStart
/// (scout 300-302, formation 401, synthesis 501, home 1400, farm 1600, reference book 1700,
/// expedition 1902).
/// </summary>
public static class EventScriptParamDefine
{
	public static class Trigger
	{
		public const int TRIGGER_PROCESS_MONSTER_COUPLE = 1800;	// モンスター交配
	}
}
