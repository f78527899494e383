/// <summary>
/// Augment effect of an equipment's special ability; the values themselves are ConstDefine's
/// EQUIP_AUGMENT_* (EquipCommon maps SP types onto them).
/// </summary>
public enum AugmentEffectType
{
	AUG_NONE = -1,	// 効果なし
}
