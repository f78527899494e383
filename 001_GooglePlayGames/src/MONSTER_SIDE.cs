/// <summary>
/// Sides of a caravan battle, as BattleDefine's CAMP_*.
/// </summary>
public enum MONSTER_SIDE
{
	PLAYER	= BattleDefine.CAMP_PLAYER,	// 味方
	EM		= BattleDefine.CAMP_ENEMY,	// 敵
}
