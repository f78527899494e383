/// <summary>
/// Process ids by short name, the same numbers as ProcessDefine.
/// </summary>
public class PROCESS_ID
{
	public const int INITIAL_LOADING	= ProcessDefine.PROCESS_ID_INITAL;
	public const int WORLD_MAP			= ProcessDefine.PROCESS_ID_AREAMAP;
	public const int TEAM_MEMBER_BATTLE	= ProcessDefine.PROCESS_ID_TEAM_MEMBER_BATTLE;
	// チームメイトバトルの戻り先: メンバー一覧のある他チームのホーム
	public const int TEAM_MEMBER_LIST	= ProcessDefine.PROCESS_ID_TEAM_OTHER_HOME;
}
