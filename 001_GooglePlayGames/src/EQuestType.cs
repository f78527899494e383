/// <summary>
/// Kinds of quest in progress that a login can resume (ProfileSystem.m_resumeType).
/// 1 battle, 3 quest ended (LoginProcess), 8 and 16 other screens.
/// </summary>
public static class EQuestType
{
	public const int NULL			= 0;	// 再開なし
	public const int JOURNEY		= 1;	// バトルの途中
	public const int JOURNEY_END	= 3;	// クエストが終了している
	public const int ORDER			= 4;	// 注文クエスト
	public const int JOURNEY_START	= 5;	// クエスト開始
}
