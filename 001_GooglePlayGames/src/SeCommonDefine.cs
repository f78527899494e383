/// <summary>
/// Common sound effect ids (positions in sound/SoundData.xml) of field items.
/// </summary>
public static class SeCommonDefine
{
	public enum SE_COMMON
	{
		ITEM_GET			= 70,	// アイテム取得
		ITEM_GET_COIN		= 71,	// ゴールド取得
		ITEM_LANDING		= 72,	// アイテム着地
		ITEM_LANDING_METAL	= 73,	// アイテム着地 (金属)
		FIELD_TAKE_BOX		= 74,	// 宝箱を取る
	}
}
