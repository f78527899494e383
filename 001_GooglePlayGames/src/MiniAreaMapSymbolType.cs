/// <summary>
/// Symbols of the mini area map by use, as MiniAreaMap's SYMBOL_TYPE_*.
/// </summary>
public enum MiniAreaMapSymbolType
{
	Player		= MiniAreaMap.SYMBOL_TYPE_FLAG,			// 現在地 (一つだけ)
	Equest		= MiniAreaMap.SYMBOL_TYPE_FLAG_ORDER,	// 依頼の目的地
	Destination	= MiniAreaMap.SYMBOL_TYPE_MARK,			// 移動先
}
