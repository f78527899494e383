/// <summary>
/// Resist ids. An ability's resist list marks an unused slot with RESIST_ID_NONE, which the guard
/// and damage cut code skip (-1).
/// </summary>
public class ResistData
{
	public const int RESIST_ID_NONE = -1;
}
