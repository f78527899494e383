/*
 * Describes one lottery ticket type for display. The constructor resolves the item ID, item name,
 * type title, symbol name and play-message ID once from the type through LotteryUtils and caches
 * them. The owned count and inventory entry are instead read from the user profile on every call.
 * checkValidPeriod tests a time against the optional schedule, and the message builders combine
 * the cached type title with conversation messages.
 */
using pumpkin.display;

public class LotteryTicketInfo
{
	// メッセージセット
	protected AreaCampFacilitiesConversation _messageSet;
	// 種類
	private int _type;
	// アイテムID
	private int _id;
	// 名前
	private string _name;
	// 名前（種類）
	private string _typeName;
	// シンボルのライブラリ名
	private string _symbol;
	// くじを引くときのメッセージID
	private int _playLotteryMsgId;
	// 有効期限
	private LotterySchedule _schedule;

	public LotteryTicketInfo(int type, LotterySchedule schedule , AreaCampFacilitiesConversation messageSet)
	{
		_messageSet = messageSet;
		_type = type;

		_schedule = schedule;

		// Each lookup is keyed by type, e.g. type 0 gives item 1, type 4 gives 5 and type 1 gives
		// 6; any other type yields -1 here, and the name and symbol are derived from these values.
		_id = LotteryUtils.getTicketItemId(type);
		_name = ProfileSystem.m_pItemDataManager.getItemNameFromSpec(ItemSpec.getSpecFromId(_id));
		_typeName = _messageSet.getMessage(LotteryUtils.getLotteryTitle(_type));
		_symbol = LotteryUtils.getLotteryColorSymbol(type);

		_playLotteryMsgId = LotteryUtils.getPlayLotteryMessageId(_type);
	}

	/// <summary>
	/// 取得：種類
	/// </summary>
	public int m_type
	{
		get { return _type; }
	}
	
	/// <summary>
	/// 取得：アイテムID
	/// </summary>
	public int m_id
	{
		get { return _id; }
	}

	/// <summary>
	/// 取得：アイテム数
	/// </summary>
	public int m_num
	{
		// Not cached: the count is re-read from the profile each time, so it reflects tickets
		// gained or spent after construction.
		get { return ProfileSystem.m_profileUser.getItemNumById(_id); }
	}
	
	/// <summary>
	/// 取得：名前
	/// </summary>
	public string m_name
	{
		get { return _name; }
	}

	/// <summary>
	/// 取得：名前（種類）
	/// </summary>
	public string m_typeName
	{
		get { return _typeName; }
	}

	/// <summary>
	/// 取得：シンボルのライブラリ名
	/// </summary>
	public string m_symbol
	{
		get { return _symbol; }
	}
	
	/// <summary>
	/// 取得：アイテムデータ
	/// </summary>
	public ProfileItemInventory getItemData()
	{
		return ProfileSystem.m_profileUser.getProfileItemInventoryBySpec(ItemSpec.getSpecFromId(_id));
	}

	/// <summary>
	/// 引き換え有効かを判定
	/// </summary>
	/// <returns>0:期間内 1:開始前 2:終了後</returns>
	public int checkValidPeriod(int type, int checkTime)
	{
		// 期限取得
		if (_schedule != null)
		{
			//--- 開始を判定
			if (_schedule.m_startTime != -1 && _schedule.m_startTime > checkTime)
			{
				// 期間外
				return 1;
			}
			//---- 終了を判定
			if (_schedule.m_endTime != -1 && _schedule.m_endTime < checkTime)
			{
				// 期間外
				return 2;
			}
		}

		// A null schedule or a bound of -1 leaves that side open, and equal times count as inside;
		// e.g. start 100, end 200: 50 gives 1, 250 gives 2, 100 or 150 gives 0.
		return 0;
	}

	/// <summary>
	/// くじを引くんだったらを取得
	/// </summary>
	private string _getPlayLotteryAddMessage()
	{
		// The leading newline puts the play-lottery hint on its own line after the main message.
		return "\n" + _messageSet.getMessage(_playLotteryMsgId);
	}

	/// <summary>
	/// くじ券を指定個数入手したメッセージ
	/// </summary>
	public string getMsgDoPlayLotteryNum(int num)
	{
		// Message 43 is filled with the type title and count, converted to full-width characters,
		// passed through printf once more with no arguments, and then the play-lottery hint is
		// appended.
		return Printf.printf(
			ZnUtils.str2zenkaku(Printf.printf(
					_messageSet.getMessage(43),
					_typeName,
					num)))
			+ _getPlayLotteryAddMessage();
	}

	/// <summary>
	/// くじを引くメッセージ
	/// </summary>
	public string m_msgPlay
	{
		get { return Printf.printf(ZnUtils.str2zenkaku(Printf.printf(
					_messageSet.getMessage(16),
					_typeName))); }
	}


}
