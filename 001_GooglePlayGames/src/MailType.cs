/// <summary>
/// Attachment kinds of a mail (MailInfo.m_divtype): 1 to 5 line up with MailboxUtility's
/// FILTER_TYPE_GEAR to FILTER_TYPE_OTHER; 6 and 7 carry no attachment name.
/// </summary>
public enum MailType
{
	MT_ATTACH_ITEM			= 1,	// ギア
	MT_ATTACH_ITEM2			= 2,	// 素材
	MT_ATTACH_PAWN			= 3,	// モンスター
	MT_ATTACH_EQUIP			= 4,	// 装備
	MT_ATTACH_STAMP			= 5,	// その他 (ゴールド・ジェムなど)
	MT_ATTACH_MONST			= 6,	// モンスターのステータス
	MT_ATTACH_TEAM_LEVELUP	= 7,	// チームレベルアップ
}
