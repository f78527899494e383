/// <summary>
/// Layers of a team member battle: the numbers of PriorityBattle's PRIO_*.
/// </summary>
public static class DepthPriority
{
	public const int DEPTH_WND_STRATEGY	= 112;	// 作戦指令 (PRIO_FORMATION_COMMAND)
	public const int DEPTH_EFFECT_WND	= 113;	// 対戦・終了の演出 (PRIO_CAPTION)
}
