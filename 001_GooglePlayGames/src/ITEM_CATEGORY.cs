/// <summary>
/// Item categories (the category of an ItemSpec), as ConstDefine's ITEM_CATEGORY_*.
/// </summary>
public enum ITEM_CATEGORY
{
	CONSUME		= ConstDefine.ITEM_CATEGORY_CONSUME,	// 消費アイテム
	CHARACTER	= ConstDefine.ITEM_CATEGORY_CHARACTER,	// 仲間変換アイテム
	CARRIAGE	= ConstDefine.ITEM_CATEGORY_CARRIAGE,	// 馬車アイテム
	SEED		= ConstDefine.ITEM_CATEGORY_SEED,		// ヘナトスアイテム
	FOOD		= ConstDefine.ITEM_CATEGORY_FOOD,		// マン・モドキ
	MEAT		= ConstDefine.ITEM_CATEGORY_MEAT,		// 肉アイテム
	LURE		= ConstDefine.ITEM_CATEGORY_LURE,		// おびきだしくん
	MATERIAL	= ConstDefine.ITEM_CATEGORY_MATERIAL,	// 素材アイテム
	GARDENING	= ConstDefine.ITEM_CATEGORY_GARDENING,	// 栽培素材
	VIRTUAL		= ConstDefine.ITEM_CATEGORY_VIRTUAL,	// 仮想アイテム
	RAIDBOSS	= ConstDefine.ITEM_CATEGORY_RAIDBOSS,	// レイドボスアイテム
	IMPORTANT	= ConstDefine.ITEM_CATEGORY_IMPORTANT,	// 大切なもの
	EQUIP		= ConstDefine.ITEM_CATEGORY_EQUIP,		// 装備アイテム
}
