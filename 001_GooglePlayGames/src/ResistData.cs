/// <summary>
/// Resist ids of a skill (ConstDefine's RESIST_TYPE_* 0 to 27).
/// </summary>
public static class ResistData
{
	public const int RESIST_ID_NONE = -1;	// 耐性なし
}
