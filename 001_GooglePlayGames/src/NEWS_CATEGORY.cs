/// <summary>
/// Categories of a news item (NewsInfo.m_category), as ConstDefine's NEWS_CATEGORY_*.
/// </summary>
public enum NEWS_CATEGORY
{
	GAMEPLAYER_USER		= ConstDefine.NEWS_CATEGORY_USER,		// メンバーの投稿
	GAMEPLAYER_TEAM		= ConstDefine.NEWS_CATEGORY_TEAM,		// 活動結果通知
	GAMEPLAYER_QUEST	= ConstDefine.NEWS_CATEGORY_MISSION,	// 称号・ノルマ報奨通知
}
