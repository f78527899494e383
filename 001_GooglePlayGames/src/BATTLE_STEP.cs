/// <summary>
/// Steps of a caravan battle: the numbers of BattleBase's STEP_*.
/// </summary>
public static class BATTLE_STEP
{
	public const int BATTLE		= 14;	// 戦闘中 (STEP_EXEC)
	public const int GAME_END	= 30;	// 終了 (STEP_GAME_END)
	public const int RESULT		= 40;	// 集計 (STEP_RESULT)
	public const int END		= 41;	// 次画面へ (STEP_FADE_OUT)
}
