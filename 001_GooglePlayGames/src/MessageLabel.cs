/// <summary>
/// Holds the message ids for the team screen's headings, menu items and confirmation texts as
/// integer constants. As an instance, it holds a pair of strings, a message and a label, that can
/// be built empty and duplicated with clone.
/// </summary>
public class MessageLabel
{
	// メッセージID（message_*.xml）: チーム画面の見出し・メニュー・確認文
	public const int LABEL_COLON = 3100;
	/// <summary>
	/// Each id is a lookup key, not display text; the ids run one apart from 3100 at LABEL_COLON to
	/// 3151 at the end of the list, so a value added to this block must not reuse one of them.
	/// </summary>
	public const int LABEL_QUEST = 3101;
	public const int LABEL_TEAM_LEADER_NAME = 3102;
	public const int LABEL_TEAM_QUEST_NUM = 3103;
	public const int LABEL_TEAM_MENU_MEMBER = 3104;
	public const int LABEL_TEAM_COMMENT = 3105;
	public const int LABEL_TEAM_ID = 3106;
	public const int LABEL_TEAM_LEVEL = 3107;
	public const int LABEL_TEAM_MEMBER_NUM = 3108;
	public const int LABEL_TEAM_SLOGAN = 3109;
	public const int LABEL_TEAM_CREATE_DATE = 3110;
	public const int LABEL_TEAM_PASSWORD_VIEW = 3111;
	public const int LABEL_TEAM_ACCEPT_FILTER = 3112;
	public const int LABEL_TEAM_MENU_INVITE = 3113;
	public const int LABEL_TEAM_MENU_DROPOUT = 3114;
	public const int LABEL_TEAM_MENU_INVITE_SUB = 3115;
	public const int LABEL_TEAM_MENU_DETAIL = 3116;
	public const int LABEL_TEAM_MENU_CHANGE = 3117;
	public const int LABEL_TEAM_MENU_QUEST = 3118;
	public const int LABEL_TEAM_MENU_BOARD = 3119;
	public const int LABEL_TEAM_MENU_SHOP = 3120;
	public const int LABEL_TEAM_MENU_SHOP_BUY = 3121;
	public const int LABEL_TEAM_MENU_SHOP_BOUGHT = 3122;
	public const int LABEL_TEAM_MENU_INVITE_LINE = 3123;
	public const int LABEL_TEAM_MENU_INVITE_TWITTER = 3124;
	public const int LABEL_TEAM_MENU_INVITE_FRIEND = 3125;
	public const int LABEL_TEAM_MENU_INVITE_LINE_BASE = 3126;
	public const int LABEL_TEAM_MENU_INVITE_LINE_PASS = 3127;
	public const int LABEL_TEAM_MENU_INVITE_TWITTER_BASE = 3128;
	public const int LABEL_TEAM_MENU_INVITE_TWITTER_PASS = 3129;
	public const int LABEL_TEAM_PRE_INVITE_KANRYO = 3130;
	public const int LABEL_TEAM_MENU_DETAIL_CHECK = 3131;
	public const int LABEL_TEAM_MENU_CHANGE_FILTER = 3132;
	public const int LABEL_TEAM_MENU_BREAKUP = 3133;
	public const int LABEL_TEAM_CHANGE_INTRODUCTION_ERROR = 3134;
	public const int LABEL_TEAM_CHANGE_FILTER_NORMAL_CONFIRM = 3135;
	public const int LABEL_TEAM_CHANGE_FILTER_REFUSE_CONFIRM = 3136;
	public const int LABEL_TEAM_CHANGE_FILTER_PASSWORD_OFF = 3137;
	public const int LABEL_TEAM_CHANGE_FILTER = 3138;
	public const int LABEL_TEAM_CHANGE_FILTER_PASSWORD_CONFIRM = 3139;
	public const int LABEL_TEAM_PASSWORD_ERROR = 3140;
	public const int LABEL_TEAM_BREAKUP_MESSAGE = 3141;
	public const int LABEL_TEAM_BREAKUP_MESSAGE_SECOND = 3142;
	public const int LABEL_TEAM_BREAKUP_RESULT = 3143;
	public const int LABEL_TEAM_RULE_NAME = 3144;
	public const int LABEL_TEAM_DROPOUT_MESSAGE = 3145;
	public const int LABEL_TEAM_DROPOUT_MESSAGE_SECOND = 3146;
	public const int LABEL_TEAM_DROPOUT_RESULT = 3147;
	public const int LABEL_TEAM_WRITE_COMMENT = 3148;
	public const int LABEL_TEAM_ANNIVESARY_SIGN_WEER = 3149;
	public const int LABEL_TEAM_ANNIVESARY_SIGN_MONTH = 3150;
	public const int LABEL_TEAM_ANNIVESARY_SIGN_YEAR = 3151;

	/// <summary>
	/// Text of the message; null when the constructor got no argument for it.
	/// </summary>
	public string m_message;

	/// <summary>
	/// Label text paired with m_message; also null by default.
	/// </summary>
	public string m_label;

	/// <summary>
	/// Both parameters are optional, so new MessageLabel() gives an instance whose two fields are
	/// null.
	/// </summary>
	public MessageLabel(string message = null, string label = null)
	{
		m_message = message;
		m_label = label;
	}

	/// <summary>
	/// Returns a separate instance holding the same two strings; because C# strings are immutable,
	/// assigning a field on the copy later leaves the original unchanged.
	/// </summary>
	public MessageLabel clone()
	{
		return new MessageLabel(m_message, m_label);
	}
}
