/// <summary>
/// AI commands beyond the six strategies (ConstDefine.MONS_STRATEGY_*, 0 to 5) and the two
/// stadium commands of AIProfGroup (6 and 7): the wait commands.
/// </summary>
public class AiProfileMonster
{
	public enum COMMAND
	{
		FOUNDER_WAIT = 8,
		NORMAL_WAIT = 9,
	}
}
