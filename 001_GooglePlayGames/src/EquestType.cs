/// <summary>
/// Kinds of equest: the kind of an equest's data (EquestData.m_type), and the kind of quest in
/// progress that a login resumes (ProfileSystem.m_resumeType; LoginProcess: 1 battle, 3 quest
/// ended, 8 and 16 other screens).
/// </summary>
public static class EquestType
{
	// 依頼の種類
	public const int Main	= ConstEquest.EQUEST_TYPE_MAIN;
	public const int Sub	= ConstEquest.EQUEST_TYPE_ORDINARY;
	public const int System	= ConstEquest.EQUEST_TYPE_SYSTEM;

	// 再開するクエストの種類
	public const int NULL			= 0;	// 再開なし
	public const int JOURNEY		= 1;	// バトルの途中
	public const int JOURNEY_END	= 3;	// クエストが終了している
	public const int ORDER			= 4;	// 注文クエスト
	public const int JOURNEY_START	= 5;	// クエスト開始
}
