/// <summary>
/// Kinds of equipment, as ConstDefine's EQUIP_TYPE_*.
/// </summary>
public enum EquipType
{
	WEAPON	= ConstDefine.EQUIP_TYPE_WEAPON,	// 武器
	ARMOR	= ConstDefine.EQUIP_TYPE_PROTECTOR,	// 防具
	TRINKET	= ConstDefine.EQUIP_TYPE_ACCESSORY,	// アクセサリー
	SUIT	= ConstDefine.EQUIP_TYPE_MATERIAL,	// 素材
}
