// Stands in for the game's server, which is not rebuilt: the town facilities of the area map's towns
// (their list is the area's content, ServerAreaMap.cs): the item shop's dealing (2900).
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The prices of the wares that the towns' shops deal in, as item/item_consumed.xml and item/item_meat.xml give them
/// (buy, sell), by item category and id.
/// </summary>
public static class ServerShop
{
	public static readonly Dictionary<int, int[]> PRICES = new Dictionary<int, int[]> {
		{ key(ConstDefine.ITEM_CATEGORY_CONSUME, 0), new[] { 8, 4 } },	// Herb
		{ key(ConstDefine.ITEM_CATEGORY_CONSUME, 2), new[] { 30, 15 } },	// Magic Water
		{ key(ConstDefine.ITEM_CATEGORY_CONSUME, 6), new[] { 50, 25 } },	// Lottery Ticket
		{ key(ConstDefine.ITEM_CATEGORY_MEAT, 0), new[] { 10, 5 } },	// Field Meat (item_meat.xml)
	};
	public const int ITEM_NUM_MAX = 99;
	public const int GOLD_MAX = 99999999;

	public static int key(int category, int id)
	{
		return (category << 16) | id;
	}

	public static ServerItem find(ServerPlayer player, int category, int id)
	{
		return player.m_aItem.Find(i => i.m_category == category && i.m_id == id);
	}

	/// <summary>Adds (or with a negative count takes) items; the stack goes when none are left.</summary>
	public static int add(ServerPlayer player, int category, int id, int num)
	{
		ServerItem item = find(player, category, id);
		if (item == null) {
			item = new ServerItem(category, id, 0);
			player.m_aItem.Add(item);
		}
		item.m_num += num;
		if (item.m_num <= 0) {
			player.m_aItem.Remove(item);
			return 0;
		}
		return item.m_num;
	}
}

public partial class ServerProtocol
{
	/// <summary>
	/// 2900: type 0 buys num of the item at its price, type 1 sells num of it at its selling price.
	/// A deal that the gold, the stock or the bag does not allow changes nothing; the answer gives the
	/// item's count and the gold either way.
	/// </summary>
	private void _answerItemDealing(ServerPlayer player, Hashtable req, Hashtable res)
	{
		int category = AScomp.toInt(req["category"]);
		int id = AScomp.toInt(req["id"]);
		int num = AScomp.toInt(req["num"]);
		bool bSell = AScomp.toInt(req["type"]) == 1;
		int[] price;
		ServerItem owned = ServerShop.find(player, category, id);
		int have = (owned != null) ? owned.m_num : 0;
		bool known = ServerShop.PRICES.TryGetValue(ServerShop.key(category, id), out price);
		bool ok = num > 0 && known
			&& (bSell ? have >= num && player.m_gold + price[1] * num <= ServerShop.GOLD_MAX
				: player.m_gold >= price[0] * num && have + num <= ServerShop.ITEM_NUM_MAX);
		if (ok) {
			player.m_gold += bSell ? price[1] * num : -price[0] * num;
			have = ServerShop.add(player, category, id, bSell ? -num : num);
		}
		res["aDealingItem"] = new ArrayList { new Hashtable { { "category", category }, { "id", id }, { "num", have } } };
		res["gold"] = player.m_gold;
		System.Console.WriteLine("GameServer: item " + (bSell ? "sale" : "purchase") + " " + category + "/" + id + " x" + num
			+ (ok ? ", now " + have + " held, gold " + player.m_gold : " refused, gold " + player.m_gold));
	}
}

/// <summary>
/// The towns' lottery: one kind of draw (type 1, paid with a lottery ticket, LotteryUtils) and its
/// prizes, which go to the mailbox. Prize 1 is the consolation prize, prizes 2 to 7 the grades 1 to 6
/// (LotteryMenu); the prize list shows all seven (LotteryPrizeList), each with its chance in percent.
/// </summary>
public static class ServerLottery
{
	public const int TICKET_TYPE = 1;
	public const int TICKET_ID = 6;	// item_consumed.xml: Lottery Ticket
	private static readonly System.Random _random = new System.Random();

	// id, title, name, ratio (percent), item id, count
	private static readonly object[][] PRIZES = {
		new object[] { 1, "Consolation", "Herb", 50.0, 0, 1 },
		new object[] { 2, "Grade 1", "Magic Water x3", 20.0, 2, 3 },
		new object[] { 3, "Grade 2", "Herb x5", 12.0, 0, 5 },
		new object[] { 4, "Grade 3", "Lottery Ticket x2", 8.0, 6, 2 },
		new object[] { 5, "Grade 4", "Magic Water x5", 5.0, 2, 5 },
		new object[] { 6, "Grade 5", "Red Lottery Ticket", 3.0, 1, 1 },
		new object[] { 7, "Grade 6", "Magic Water x10", 2.0, 2, 10 },
	};

	/// <summary>lotoInfo of the lottery facility: aaLoto by draw type, aSchedule (no time limits).</summary>
	public static Hashtable lotoInfo()
	{
		ArrayList aPrize = new ArrayList();
		foreach (object[] prize in PRIZES) {
			aPrize.Add(new Hashtable { { "id", prize[0] }, { "title", prize[1] }, { "name", prize[2] }, { "ratio", prize[3] },
				{ "category", ConstDefine.MAIL_CATEGORY_ITEM },
				{ "item", new Hashtable { { "itemId", (ConstDefine.ITEM_CATEGORY_CONSUME << 16) | (int)prize[4] }, { "num", prize[5] } } } });
		}
		ArrayList aaLoto = new ArrayList();
		for (int type = 0; type < TICKET_TYPE; type++) {
			aaLoto.Add(new ArrayList());
		}
		aaLoto.Add(aPrize);
		return new Hashtable {
			{ "aaLoto", aaLoto },
			{ "aSchedule", new ArrayList { new Hashtable { { "type", TICKET_TYPE }, { "startTime", -1 }, { "endTime", -1 } } } },
		};
	}

	public static object[] draw()
	{
		double roll = _random.NextDouble() * 100;
		foreach (object[] prize in PRIZES) {
			roll -= (double)prize[3];
			if (roll < 0) {
				return prize;
			}
		}
		return PRIZES[0];
	}
}

public partial class ServerProtocol
{
	/// <summary>
	/// 4201: num draws of the ticket's kind, a ticket each; each prize is sent to the mailbox (its mail
	/// index listed under the prize). Result 1 when the tickets do not reach.
	/// </summary>
	private void _answerLotteryStart(ServerPlayer player, Hashtable req, Hashtable res, int now)
	{
		int type = AScomp.toInt(req["ticketType"]);
		int num = AScomp.toInt(req["num"]);
		ServerItem tickets = ServerShop.find(player, ConstDefine.ITEM_CATEGORY_CONSUME, ServerLottery.TICKET_ID);
		if (type != ServerLottery.TICKET_TYPE || num <= 0 || tickets == null || tickets.m_num < num) {
			res["result"] = 1;
			res["aLotoReward"] = new ArrayList();
			System.Console.WriteLine("GameServer: lottery draw x" + num + " refused, too few tickets");
			return;
		}
		int left = ServerShop.add(player, ConstDefine.ITEM_CATEGORY_CONSUME, ServerLottery.TICKET_ID, -num);
		Dictionary<int, ArrayList> aMailIdx = new Dictionary<int, ArrayList>();
		List<string> aWon = new List<string>();
		for (int i = 0; i < num; i++) {
			object[] prize = ServerLottery.draw();
			ServerMail mail = player.addMail("Lottery", (string)prize[1], "Your lottery prize: " + prize[2] + ".", ConstDefine.MAIL_CATEGORY_ITEM, now);
			mail.m_itemCategory = ConstDefine.ITEM_CATEGORY_CONSUME;
			mail.m_itemId = (int)prize[4];
			mail.m_itemNum = (int)prize[5];
			int id = (int)prize[0];
			if (!aMailIdx.ContainsKey(id)) {
				aMailIdx[id] = new ArrayList();
			}
			aMailIdx[id].Add(mail.m_idx);
			aWon.Add((string)prize[2]);
		}
		ArrayList aReward = new ArrayList();
		foreach (KeyValuePair<int, ArrayList> entry in aMailIdx) {
			aReward.Add(new Hashtable { { "id", entry.Key }, { "aMailIdx", entry.Value } });
		}
		res["result"] = 0;
		res["aLotoReward"] = aReward;
		res["ticketItem"] = new ServerItem(ConstDefine.ITEM_CATEGORY_CONSUME, ServerLottery.TICKET_ID, left).toProfile();
		System.Console.WriteLine("GameServer: lottery draw x" + num + ": " + string.Join(", ", aWon) + " to the mailbox, " + left + " tickets left");
	}
}
