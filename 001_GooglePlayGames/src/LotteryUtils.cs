using System.Collections;

/// <summary>
/// Each lookup below maps a ticket type (0, 1 or 4) to its own value, and all of them must be
/// updated together when a type is added.
/// </summary>
public class LotteryUtils
{
	/// <summary>
	/// くじ券の表示順番を返却
	/// 予定ないが変わる時用＆カクレクマ券の場所が要望あったの後々から設定できるようにしておく
	/// </summary>
	public static ArrayList getLotteryTypeOrder()
	{
		// Type 4 is left out of the display order even though every lookup handles it.
		return new ArrayList(new int[]{
			0,
			1
		});
	}

	/// <summary>
	/// 対象のくじ券アイテムのアイテムIDを取得
	/// </summary>
	public static int getTicketItemId(int lotteryType)
	{
		switch(lotteryType)
		{
		// 福引き券Lv3（ダートスパ）
		case 0:
			return 1;
		// 福引き券Lv3（カクレクマバン）
		case 4:
			return 5;
		// 福引券（LAG合宿所）
		case 1:
			return 6;
		default:
			break;
		}
		// An unknown type returns -1. getLotteryTitle and getPlayLotteryMessageId use the same
		// value.
		return -1;
	}

	/// <summary>
	/// 福引き名のメッセージIDを取得
	/// </summary>
	public static int getLotteryTitle(int lotteryType)
	{
		switch(lotteryType)
		{
		// 福引きLv3（ダートスパ）
		case 0:
			return 53;
		// 福引きLv3（カクレクマバン）
		case 4:
			return 54;
		// 福引券（LAG合宿所）
		case 1:
			return 55;
		default:
			break;
		}
		return -1;
	}

	/// <summary>
	/// くじ券の色記号のシンボルライブラリを取得
	/// </summary>
	public static string getLotteryColorSymbol(int lotteryType)
	{
		switch(lotteryType)
		{
		// 赤
		case 0:
		case 4:
			// Types 0 and 4 share the same red symbol.
			return "fukubikiLv3Mc";
		// 銀
		case 1:
			return "fukubikiTeamMc";
		default:
			break;
		}
		// An unknown type returns an empty symbol name instead of -1.
		return "";
	}
	
	/// <summary>
	/// 「くじを引くんだったら▽▽」のメッセージ用ID
	/// </summary>
	public static int getPlayLotteryMessageId(int lotteryType)
	{
		switch(lotteryType)
		{
		// ダートスパ
		case 0:
			return 10;
		// カクレクマバン
		case 4:
			return 14;
		// LAG合宿所
		case 1:
			return 15;
		default:
			break;
		}
		return -1;
	}
}
