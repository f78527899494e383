/// <summary>
/// Steps of a caravan battle, as BattleBase's STEP_*.
/// </summary>
public static class BATTLE_STEP
{
	public const int BATTLE		= BattleBase.STEP_EXEC;			// 戦闘中
	public const int GAME_END	= BattleBase.STEP_GAME_END;		// 終了
	public const int RESULT		= BattleBase.STEP_RESULT;		// 集計
	public const int END		= BattleBase.STEP_FADE_OUT;		// 次画面へ
}
