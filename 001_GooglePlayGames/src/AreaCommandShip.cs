/// <summary>
/// Area symbol built on a new PriorityAreaMap, with _command set to 9.
/// </summary>
class AreaCommandShip : AreaSymbol
{
	public AreaCommandShip()
		: base(null, new PriorityAreaMap(), null)
	{
		_command = 9;
	}
}
