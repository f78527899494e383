/// <summary>
/// Sides of a battle (Creature.m_division), as BattleDefine's CAMP_*.
/// </summary>
public enum DIVISION
{
	PLAYER	= BattleDefine.CAMP_PLAYER,	// 味方
	ENEMY	= BattleDefine.CAMP_ENEMY,	// 敵
	DEFENCE	= ENEMY,					// 守備側 (敵)
}
