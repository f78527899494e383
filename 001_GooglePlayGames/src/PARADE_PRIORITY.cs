/// <summary>
/// Layers of a parade battle, as PriorityBattle's PRIO_*.
/// </summary>
public static class PARADE_PRIORITY
{
	public const int MAP		= PriorityBattle.PRIO_MINIMAP;	// 追跡中の依頼の表示
	public const int INFO_TOP	= PriorityBattle.PRIO_CAPTION;	// 討伐完了の演出
}
