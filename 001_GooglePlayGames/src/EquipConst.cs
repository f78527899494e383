/// <summary>
/// Indexes of an equipment's normal parameters (EquipCommon.getEquipParams order), the same
/// numbers as ConstDefine's EQUIP_AUGMENT_HP to EQUIP_AUGMENT_DDG.
/// </summary>
public static class EquipConst
{
	public const int PARAM_HP	= ConstDefine.EQUIP_AUGMENT_HP;
	public const int PARAM_MP	= ConstDefine.EQUIP_AUGMENT_MP;
	public const int PARAM_ATK	= ConstDefine.EQUIP_AUGMENT_ATK;
	public const int PARAM_DEF	= ConstDefine.EQUIP_AUGMENT_DEF;
	public const int PARAM_AGL	= ConstDefine.EQUIP_AUGMENT_AGL;
	public const int PARAM_INT	= ConstDefine.EQUIP_AUGMENT_INT;
	public const int PARAM_CRT	= ConstDefine.EQUIP_AUGMENT_CRI;
	public const int PARAM_DDG	= ConstDefine.EQUIP_AUGMENT_DDG;
	public const int MAX_PARAM	= PARAM_DDG + 1;	// パラメータ数
}
