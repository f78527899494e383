/// <summary>
/// Symbols of the mini area map by use: the numbers of MiniAreaMap's SYMBOL_TYPE_*.
/// </summary>
public enum MiniAreaMapSymbolType
{
	Player		= 1,	// 現在地, 一つだけ (SYMBOL_TYPE_FLAG)
	Equest		= 2,	// 依頼の目的地 (SYMBOL_TYPE_FLAG_ORDER)
	Destination	= 4,	// 移動先 (SYMBOL_TYPE_MARK)
}
