/// <summary>
/// Group priorities of a news item (NewsInfo.m_groupPriority).
/// </summary>
public enum NEWS_PRIORITY
{
	ERROR = -1,	// エラー (表示しない)
}
