// Stands in for the game's server, which is not rebuilt: the town facilities of the area map's towns
// (their list is the area's content, ServerAreaMap.cs): the item shop's dealing (2900).
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The prices of the wares that the towns' shops deal in, as item/item_consumed.xml gives them
/// (buy, sell), by item category and id.
/// </summary>
public static class ServerShop
{
	public static readonly Dictionary<int, int[]> PRICES = new Dictionary<int, int[]> {
		{ key(ConstDefine.ITEM_CATEGORY_CONSUME, 1), new[] { 8, 4 } },	// Herb
		{ key(ConstDefine.ITEM_CATEGORY_CONSUME, 2), new[] { 30, 15 } },	// Magic Water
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
		bool ok = num > 0 && ServerShop.PRICES.TryGetValue(ServerShop.key(category, id), out price)
			&& (bSell ? have >= num && player.m_gold + price[1] * num <= ServerShop.GOLD_MAX
				: player.m_gold >= price[0] * num && have + num <= ServerShop.ITEM_NUM_MAX);
		if (ok) {
			price = ServerShop.PRICES[ServerShop.key(category, id)];
			player.m_gold += bSell ? price[1] * num : -price[0] * num;
			have = ServerShop.add(player, category, id, bSell ? -num : num);
		}
		res["aDealingItem"] = new ArrayList { new Hashtable { { "category", category }, { "id", id }, { "num", have } } };
		res["gold"] = player.m_gold;
		System.Console.WriteLine("GameServer: item " + (bSell ? "sale" : "purchase") + " " + category + "/" + id + " x" + num
			+ (ok ? ", now " + have + " held, gold " + player.m_gold : " refused, gold " + player.m_gold));
	}
}
