/// <summary>
/// AI commands (AIProfile.m_aiCommand): the strategies of ConstDefine's MONS_STRATEGY_*, then
/// the commands that no strategy picks.
/// </summary>
public static class AIConsts
{
	public const int AI_COM_NORMAL	= ConstDefine.MONS_STRATEGY_BATCHIRI_GANBARE;	// ガンバレ
	public const int AI_COM_GANGAN	= ConstDefine.MONS_STRATEGY_GANGAN_IKOUZE;		// いこうぜ
	public const int AI_COM_HEAL	= ConstDefine.MONS_STRATEGY_INOCHI_DAIJINI;		// 大事に
	public const int AI_COM_ESCAPE	= ConstDefine.MONS_STRATEGY_MP_TSUKAUNA;		// MP使うな (蘇生しない)

	// 作戦以外のコマンド (イベント・ボス用)
	public const int COMMAND_TYPE_FIXED_TARGET	= ConstDefine.NUM_STRATEGY;		// 決まった相手を狙う
	public const int COMMAND_TYPE_THIS_ATTACK	= ConstDefine.NUM_STRATEGY + 1;	// この攻撃をする
	public const int FOUNDER_WAIT				= ConstDefine.NUM_STRATEGY + 2;	// 待機 (主)
	public const int NORMAL_WAIT				= ConstDefine.NUM_STRATEGY + 3;	// 待機
}
