/// <summary>
/// Kinds of base on an area map, as ConstDefine's AREA_TYPE_*.
/// </summary>
public class MapInfo
{
	public enum TYPE
	{
		CAMP	= ConstDefine.AREA_TYPE_FIELD,		// 街・キャンプ
		DANGEON	= ConstDefine.AREA_TYPE_DUNGEON,	// ダンジョン
	}
}
