/// <summary>
/// Character ids of the area map's speakers: rows of parameter/CharaWndId.xml (CharaWndId.A_CHAR_DATA).
/// </summary>
public static class CharManager
{
	public const int CHARID_TERESA = 1;
	public const int CHARID_ROSE = 2;
	public const int CHARID_NONAME1 = 3;
	public const int CHARID_NONAME2 = 4;
}
