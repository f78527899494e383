/// <summary>
/// Holds integer IDs for the text shown by several camp facilities: bar, caravan, church, inn, item
/// shop, lottery and port. Each facility has a short title or keyword sequence and a separate
/// message sequence, and both start again at zero. Equal values therefore occur across groups and
/// within them, so a number means nothing without its group. Because these are const fields, their
/// values are copied into calling code at compile time, and changing one requires rebuilding every
/// caller.
/// </summary>
public class FacilityMessageId
{
	//--------------------------------------------------
	//洒場メッセージ
	public const int BAR_KEYWORD_LOOK_QUEST = 0;
	/// <summary>
	/// The keyword sequence runs 0 through 5 with no gaps, so a new keyword takes 6 rather than
	/// reusing a number.
	/// </summary>
	public const int BAR_KEYWORD_QUIT = 1;
	public const int BAR_KEYWORD_INSTRUCTION = 2;
	public const int BAR_KEYWORD_QUESTLIST_TITLE = 3;
	public const int BAR_KEYWORD_QUESTLIST_TITLE2 = 4;
	public const int BAR_KEYWORD_TITLE = 5;

	/// <summary>
	/// Starts a second sequence at 0 that overlaps BAR_KEYWORD_LOOK_QUEST. Passing a keyword
	/// constant where a message number is expected compiles without complaint, since both are plain
	/// int.
	/// </summary>
	public const int BAR_MSG_WELLCOME = 0;
	public const int BAR_MSG_GOODBYE = 1;
	public const int BAR_MSG_DO_NOT_RECEIVE_REWARD = 2;
	public const int BAR_MSG_RECEIVE_REWARD = 3;
	public const int BAR_MSG_NOT_QUEST = 4;
	public const int BAR_MSG_END_QUEST_LIST = 5;
	public const int BAR_MSG_INSTRUCTION = 6;
	public const int BAR_MSG_NOT_HAVE_ENOUGH_MONEY = 7;

	//--------------------------------------------------
	//キャンプキャラバンメッセージ
	public const int CAMP_CARRIAGE_WELCOME = 0;

	//--------------------------------------------------
	//キャンプ教会メッセージ
	public const int CHURCH_TITLE = 0;
	/// <summary>
	/// Church menu and label IDs continue from CHURCH_TITLE at 0 up to 4.
	/// </summary>
	public const int CHURCH_MENU_WISH = 1;
	public const int CHURCH_MENU_ALL_REVIVE = 2;
	public const int CHURCH_MENU_GAME_EXIT = 3;
	public const int CHURCH_LABEL_MONSTER_REVIVE = 4;

	/// <summary>
	/// Church messages form their own run from 0 to 14. The WISH and HOPE entries each come as a
	/// prompt followed by separate yes and no replies.
	/// </summary>
	public const int CHURCH_MSG_WELLCOME = 0;
	public const int CHURCH_MSG_MENU = 1;
	public const int CHURCH_MSG_RETURN = 2;
	public const int CHURCH_MSG_RESTART = 3;
	public const int CHURCH_MSG_WISH_START = 4;
	public const int CHURCH_MSG_WISH_END = 5;
	public const int CHURCH_MSG_WISH_END2 = 6;
	public const int CHURCH_MSG_WISH_YES = 7;
	public const int CHURCH_MSG_WISH_NO = 8;
	public const int CHURCH_MSG_INSTRUCTION = 9;
	public const int CHURCH_MSG_REVIVE = 10;
	public const int CHURCH_MSG_NO_DEAD = 11;
	public const int CHURCH_MSG_HOPE = 12;
	public const int CHURCH_MSG_HOPE_YES = 13;
	public const int CHURCH_MSG_HOPE_NO = 14;

	//--------------------------------------------------
	//宿屋メッセージ
	public const int INN_TITLE = 0;

	/// <summary>
	/// InnMenu passes the literals 0, 2, 4, 5 and 1 when it builds messages. These equal
	/// INN_MSG_WELLCOME, INN_MSG_STAY_YN, INN_MSG_CHECKIN, INN_MSG_CHECKOUT and INN_MSG_END, but
	/// renumbering these constants does not change what InnMenu shows.
	/// </summary>
	public const int INN_MSG_WELLCOME = 0;
	public const int INN_MSG_END = 1;
	public const int INN_MSG_STAY_YN = 2;
	public const int INN_MSG_NONE_RECOVER_STAY_YN = 3;
	public const int INN_MSG_CHECKIN = 4;
	public const int INN_MSG_CHECKOUT = 5;
	public const int INN_MSG_NONE_PARTY = 6;

	//--------------------------------------------------
	//アイテム屋メッセージ
	public const int ITEMSHOP_TITLE = 0;
	/// <summary>
	/// Item shop screen labels run 1 to 6 after ITEMSHOP_TITLE and cover buying, two kinds of
	/// selling, and equipment fitting.
	/// </summary>
	public const int ITEMSHOP_BUY = 1;
	public const int ITEMSHOP_ITEM_SELL = 2;
	public const int ITEMSHOP_EQUIP_SELL = 3;
	public const int ITEMSHOP_EQUIP_FITTING = 4;
	public const int ITEMSHOP_EQUIP_SET = 5;
	public const int ITEMSHOP_SET_EQUIP_RESULT = 6;

	/// <summary>
	/// Item shop messages run 0 to 20 without gaps. Buying entries come first, and selling starts
	/// at ITEMSHOP_MSG_WHAT_SELL, which is 15.
	/// </summary>
	public const int ITEMSHOP_MSG_WELLCOME = 0;
	public const int ITEMSHOP_MSG_MENU = 1;
	public const int ITEMSHOP_MSG_WHAT_BUY = 2;
	public const int ITEMSHOP_MSG_WHAT_BUY_OTHER = 3;
	public const int ITEMSHOP_MSG_BUY_SELL = 4;
	public const int ITEMSHOP_MSG_SELL_EQUIP = 5;
	public const int ITEMSHOP_MSG_SHOTAGE_GOLD = 6;
	public const int ITEMSHOP_MSG_ITEM_FULL = 7;
	public const int ITEMSHOP_MSG_BUY_YN = 8;
	public const int ITEMSHOP_MSG_BUY_AFTER = 9;
	public const int ITEMSHOP_MSG_EQUIP_BUY_AFTER = 10;
	public const int ITEMSHOP_MSG_EQUIP_BUY_END = 11;
	public const int ITEMSHOP_MSG_NO_BUY = 12;
	public const int ITEMSHOP_MSG_END = 13;
	public const int ITEMSHOP_MSG_MAX_GOLD = 14;
	public const int ITEMSHOP_MSG_WHAT_SELL = 15;
	public const int ITEMSHOP_MSG_WHAT_SELL_OTHER = 16;
	public const int ITEMSHOP_MSG_SELL_YN = 17;
	public const int ITEMSHOP_MSG_SELL_AFTER = 18;
	public const int ITEMSHOP_MSG_NO_SELL = 19;
	public const int ITEMSHOP_MSG_HAS_NOT_SELL_ITEM = 20;

	//--------------------------------------------------
	//宝くじメッセージ
	public const int LOTTERY_TITLE = 0;

	/// <summary>
	/// Lottery uses one long run from 0 to 55 that mixes prompts, result texts, button captions and
	/// keywords. The other facilities split titles from messages instead.
	/// </summary>
	public const int LOTTERY_MSG_WELLCOME = 0;
	public const int LOTTERY_MSG_GOODBYE = 1;
	public const int LOTTERY_MSG_MAINMENU = 2;
	public const int LOTTERY_MSG_NOT_HAVE_LOTTERY_TICKET = 3;
	public const int LOTTERY_MSG_SELECT_PLAY_LOTTERY = 4;
	public const int LOTTERY_MSG_SELECT_LOOK_PRIZE = 5;
	public const int LOTTERY_MSG_NOT_HAVE_TRADE_TICKET = 6;
	public const int LOTTERY_MSG_SELECT_TRADE_TIKET = 7;
	public const int LOTTERY_MSG_LISTEN_HELP = 8;
	public const int LOTTERY_MSG_DO_YOU_PLAY_LOTTERY = 9;
	public const int LOTTERY_MSG_DO_YOU_PLAY_GOLD_LOTTERY = 10;
	public const int LOTTERY_MSG_DO_YOU_PLAY_SILVER_LOTTERY = 11;
	public const int LOTTERY_MSG_DO_YOU_PLAY_BRONZE_LOTTERY = 12;
	public const int LOTTERY_MSG_DO_YOU_PLAY_LIMITED_LOTTERY = 13;
	public const int LOTTERY_MSG_DO_YOU_PLAY_EGG_LOTTERY = 14;
	public const int LOTTERY_MSG_DO_YOU_PLAY_TEAM_LOTTERY = 15;
	public const int LOTTERY_MSG_PLAY_LOTTERY = 16;
	public const int LOTTERY_MSG_LOTTERY_RESULT_DELUX = 17;
	public const int LOTTERY_MSG_LOTTERY_RESULT_12 = 18;
	public const int LOTTERY_MSG_LOTTERY_RESULT_345 = 19;
	public const int LOTTERY_MSG_LOTTERY_RESULT_6 = 20;
	public const int LOTTERY_MSG_LOTTERY_RESULT_ALL = 21;
	public const int LOTTERY_MSG_LOTTERY_RESULT_SELL = 22;
	public const int LOTTERY_MSG_LOTTERY_TIMEOVER = 23;
	public const int LOTTERY_MSG_DO_YOU_REPLAY_LOTTERY = 24;
	public const int LOTTERY_MSG_LOOK_PRIZE = 25;
	public const int LOTTERY_MSG_LOOK_GOLD_PRIZE = 26;
	public const int LOTTERY_MSG_LOOK_SILVER_PRIZE = 27;
	public const int LOTTERY_MSG_LOOK_BRONZE_PRIZE = 28;
	public const int LOTTERY_MSG_LOOK_LIMITED_PRIZE = 29;
	public const int LOTTERY_MSG_LOOK_EGG_PRIZE = 30;
	public const int LOTTERY_MSG_FAIL_TRADE_TICKET = 31;
	public const int LOTTERY_MSG_ASK_TRADE_TICKET = 32;
	public const int LOTTERY_MSG_TRADE_TICKET = 33;
	public const int LOTTERY_MSG_TRADE_FULL_TICKET = 34;
	/// <summary>
	/// From here the names drop the MSG part but stay in the same numbering, so
	/// LOTTERY_LOOK_PRIZE_TITLE is 35 and follows LOTTERY_MSG_TRADE_FULL_TICKET at 34.
	/// </summary>
	public const int LOTTERY_LOOK_PRIZE_TITLE = 35;
	public const int LOTTERY_LOOK_PRIZE_TICKET_NUM = 36;
	public const int LOTTERY_WARNING = 37;
	public const int LOTTERY_SELECT_NUM_MESSAGE = 38;
	public const int LOTTERY_SELECT_NUM = 39;
	public const int LOTTERY_SELECT_TEXT = 40;
	public const int LOTTERY_SELECT_COUNT_TAG = 41;
	public const int LOTTERY_SELECT_NUM_TAG = 42;
	/// <summary>
	/// Sits at 43, far from the other play prompts at 9 to 15, so numeric order does not keep
	/// related texts together.
	/// </summary>
	public const int LOTTERY_MSG_DO_YOU_PLAY_LOTTERYS = 43;
	public const int LOTTERY_RESULT_SELL_FAIL = 44;
	public const int LOTTERY_RESULT_SELL_YN = 45;
	public const int LOTTERY_RESULT_SELL_END = 46;
	public const int LOTTERY_RESULT_SELL_BUTTON = 47;
	public const int LOTTERY_RESULT_CLOSE_BUTTON = 48;
	public const int LOTTERY_RESULT_WARNING = 49;
	public const int LOTTERY_RESULT_TITLE = 50;
	public const int LOTTERY_SELL_PRICE = 51;
	public const int LOTTERY_SELL_ALL_PRICE = 52;
	public const int LOTTERY_KEYWORD_GOLD_LOTTERY = 53;
	public const int LOTTERY_KEYWORD_EGG_LOTTERY = 54;
	public const int LOTTERY_KEYWORD_TEAM_LOTTERY = 55;

	//--------------------------------------------------
	//キャンプ港メッセージ
	public const int PORT_TITLE = 0;

	/// <summary>
	/// Port messages use the CAMP_PORT prefix while the title uses PORT_TITLE. Both start at 0, and
	/// the messages run to 8.
	/// </summary>
	public const int CAMP_PORT_WELCOME = 0;
	public const int CAMP_PORT_SELECT = 1;
	public const int CAMP_PORT_YN = 2;
	public const int CAMP_PORT_OK_EXIT = 3;
	public const int CAMP_PORT_CANCEL_EXIT = 4;
	public const int CAMP_PORT_MENU = 5;
	public const int CAMP_PORT_TO = 6;
	public const int CAMP_PORT_TIME_OVER = 7;
	public const int CAMP_PORT_WAIT_FOR_DEPARTURE = 8;
}
