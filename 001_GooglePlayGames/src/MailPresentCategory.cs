/// <summary>
/// Present categories of a mail (MailInfo.m_presentCategory), as ConstDefine's MAIL_CATEGORY_*.
/// </summary>
public enum MailPresentCategory
{
	PRESETN_TEAM_PRIZE	= ConstDefine.MAIL_CATEGORY_TEAM,	// チーム報酬
	PRESENT_OPERATION	= ConstDefine.MAIL_CATEGORY_TEAM_INVITATION + 1,	// 運営からのプレゼント
}
