/// <summary>
/// Special ability types of an equipment: 0 none, 1 to 34 the augment effects of
/// EquipCommon's table, and SP a monster skill (the value is a skill id).
/// </summary>
public enum SpecialUpTYpe
{
	NONE	= 0,	// なし
	SP		= 35,	// スキル
}
