/// <summary>
/// AI commands (AIProfile.m_aiCommand), the strategies of ConstDefine's MONS_STRATEGY_*.
/// </summary>
public static class AIConsts
{
	public const int AI_COM_NORMAL	= ConstDefine.MONS_STRATEGY_SUPPORT_TANOMUZE;	// 支援たのむぜ
	public const int AI_COM_GANGAN	= ConstDefine.MONS_STRATEGY_GANGAN_IKOUZE;		// いこうぜ
	public const int AI_COM_HEAL	= ConstDefine.MONS_STRATEGY_INOCHI_DAIJINI;		// 大事に
	public const int AI_COM_ESCAPE	= ConstDefine.MONS_STRATEGY_MP_TSUKAUNA;		// MP使うな (蘇生しない)
}
