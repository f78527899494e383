/// <summary>
/// Outcomes of a team member battle (BattleParam.m_resultFlag: 0 win, 1 lose, 2 draw, 3 retire).
/// </summary>
public static class HUMAN_DOWN_TYPE
{
	public const int UNKNOWN	= 0;	// 相手が倒れた (勝ち)
	public const int BOARD		= 1;	// 馬車に乗り込まれた (負け)
	public const int DEAD		= 3;	// 全滅 (リタイア)
}
