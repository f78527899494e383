/// <summary>
/// Event-script triggers watched by the result screens. BATTLE_RESULT is the battle result trigger
/// that BattleResultBase also checks (150).
/// </summary>
public class ObserverParam
{
	public enum OBSERVER_TYPE
	{
		BATTLE_RESULT = 150,
	}
}
