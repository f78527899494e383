/// <summary>
/// AI commands given to a group in stadium battles. They follow the six strategies
/// (ConstDefine.MONS_STRATEGY_*, 0 to 5), so a command value is never both.
/// </summary>
public class AIProfGroup
{
	public const int COMMAND_TYPE_FIXED_TARGET = 6;
	public const int COMMAND_TYPE_THIS_ATTACK = 7;
}
