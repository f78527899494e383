/// <summary>
/// Bits of a camp or dungeon m_condition on the area map. Bits 1, 2 and 8 are the shown states
/// (AreaCamp hides a symbol with none of them); 1 is a discovered symbol; 4 marks one that is new
/// and not yet reached; 0 is hidden.
/// </summary>
public static class AreaSymbolProfile
{
	public const int CONDITION_HIDE = 0;
	public const int CONDITION_CLOSE = 1;
	public const int CONDITION_NEW = 4;
	public const int CONDITION_VISIBLE = 1 | 2 | 8;
}
