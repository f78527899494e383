/// <summary>
/// Layers of a team member battle, as PriorityBattle's PRIO_*.
/// </summary>
public static class DepthPriority
{
	public const int DEPTH_WND_STRATEGY	= PriorityBattle.PRIO_FORMATION_COMMAND;	// 作戦指令
	public const int DEPTH_EFFECT_WND	= PriorityBattle.PRIO_CAPTION;				// 対戦・終了の演出
}
