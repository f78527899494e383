/// <summary>
/// A message string paired with a label, both possibly null.
/// </summary>
public class MessageLabel
{
	// メッセージID（message_*.xml）: チーム画面の見出し・メニュー・確認文
	public const int LABEL_COLON = 2500;
	public const int LABEL_QUEST = 2501;
	public const int LABEL_TEAM_LEADER_NAME = 2502;
	public const int LABEL_TEAM_QUEST_NUM = 2503;
	public const int LABEL_TEAM_MENU_MEMBER = 2504;
	public const int LABEL_TEAM_COMMENT = 2505;
	public const int LABEL_TEAM_ID = 2506;
	public const int LABEL_TEAM_LEVEL = 2507;
	public const int LABEL_TEAM_MEMBER_NUM = 2508;
	public const int LABEL_TEAM_SLOGAN = 2509;
	public const int LABEL_TEAM_CREATE_DATE = 2510;
	public const int LABEL_TEAM_PASSWORD_VIEW = 2511;
	public const int LABEL_TEAM_ACCEPT_FILTER = 2512;
	public const int LABEL_TEAM_MENU_INVITE = 2513;
	public const int LABEL_TEAM_MENU_DROPOUT = 2514;
	public const int LABEL_TEAM_MENU_INVITE_SUB = 2515;
	public const int LABEL_TEAM_MENU_DETAIL = 2516;
	public const int LABEL_TEAM_MENU_CHANGE = 2517;
	public const int LABEL_TEAM_MENU_QUEST = 2518;
	public const int LABEL_TEAM_MENU_BOARD = 2519;
	public const int LABEL_TEAM_MENU_SHOP = 2520;
	public const int LABEL_TEAM_MENU_SHOP_BUY = 2521;
	public const int LABEL_TEAM_MENU_SHOP_BOUGHT = 2522;
	public const int LABEL_TEAM_MENU_INVITE_LINE = 2523;
	public const int LABEL_TEAM_MENU_INVITE_TWITTER = 2524;
	public const int LABEL_TEAM_MENU_INVITE_FRIEND = 2525;
	public const int LABEL_TEAM_MENU_INVITE_LINE_BASE = 2526;
	public const int LABEL_TEAM_MENU_INVITE_LINE_PASS = 2527;
	public const int LABEL_TEAM_MENU_INVITE_TWITTER_BASE = 2528;
	public const int LABEL_TEAM_MENU_INVITE_TWITTER_PASS = 2529;
	public const int LABEL_TEAM_PRE_INVITE_KANRYO = 2530;
	public const int LABEL_TEAM_MENU_DETAIL_CHECK = 2531;
	public const int LABEL_TEAM_MENU_CHANGE_FILTER = 2532;
	public const int LABEL_TEAM_MENU_BREAKUP = 2533;
	public const int LABEL_TEAM_CHANGE_INTRODUCTION_ERROR = 2534;
	public const int LABEL_TEAM_CHANGE_FILTER_NORMAL_CONFIRM = 2535;
	public const int LABEL_TEAM_CHANGE_FILTER_REFUSE_CONFIRM = 2536;
	public const int LABEL_TEAM_CHANGE_FILTER_PASSWORD_OFF = 2537;
	public const int LABEL_TEAM_CHANGE_FILTER = 2538;
	public const int LABEL_TEAM_CHANGE_FILTER_PASSWORD_CONFIRM = 2539;
	public const int LABEL_TEAM_PASSWORD_ERROR = 2540;
	public const int LABEL_TEAM_BREAKUP_MESSAGE = 2541;
	public const int LABEL_TEAM_BREAKUP_MESSAGE_SECOND = 2542;
	public const int LABEL_TEAM_BREAKUP_RESULT = 2543;
	public const int LABEL_TEAM_RULE_NAME = 2544;
	public const int LABEL_TEAM_DROPOUT_MESSAGE = 2545;
	public const int LABEL_TEAM_DROPOUT_MESSAGE_SECOND = 2546;
	public const int LABEL_TEAM_DROPOUT_RESULT = 2547;
	public const int LABEL_TEAM_WRITE_COMMENT = 2548;
	public const int LABEL_TEAM_ANNIVESARY_SIGN_WEER = 2549;
	public const int LABEL_TEAM_ANNIVESARY_SIGN_MONTH = 2550;
	public const int LABEL_TEAM_ANNIVESARY_SIGN_YEAR = 2551;

	public string m_message;

	public string m_label;

	public MessageLabel(string message = null, string label = null)
	{
		m_message = message;
		m_label = label;
	}

	public MessageLabel clone()
	{
		return new MessageLabel(m_message, m_label);
	}
}
