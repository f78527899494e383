/// <summary>
/// Layers of a parade battle: the numbers of PriorityBattle's PRIO_*.
/// </summary>
public static class PARADE_PRIORITY
{
	public const int MAP		= 104;	// 追跡中の依頼の表示 (PRIO_MINIMAP)
	public const int INFO_TOP	= 113;	// 討伐完了の演出 (PRIO_CAPTION)
}
