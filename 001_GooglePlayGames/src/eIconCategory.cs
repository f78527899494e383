/// <summary>
/// Item categories of a mailed item ("itemCategory"), as ConstDefine's ITEM_CATEGORY_*. The
/// upgrade items are no category of this client's item tables, so they take numbers past
/// NUM_ITEM_CATEGORY (13).
/// </summary>
public enum eIconCategory
{
	ITEM			= 0,	// 消費アイテム (ITEM_CATEGORY_CONSUME)
	FOOD			= 4,	// マン・モドキ (ITEM_CATEGORY_FOOD)
	TECIMO			= 7,	// 素材, 重なるもの (ITEM_CATEGORY_MATERIAL)
	UPGRADE_REST	= 13,	// 強化: 休息
	UPGRADE_SPEED	= 14,	// 強化: 速度
	UPGRADE_PARTY	= 15,	// 強化: パーティー
	UPGRADE_GUILD	= 16,	// 強化: ギルド
}
