// Stands in for the game's server, which is not rebuilt: the gem purchase of the shop (2917 the
// monthly limits by age, 2918 the gem products on sale, 2921 a purchase started, 2922 a purchase
// finished with the store's receipt: the gems are added once a receipt).
using System.Collections;
using System.Collections.Generic;

public partial class ServerPlayer
{
	/// <summary>
	/// The purchases started (2921) and not yet finished, by their transaction id; the receipts
	/// already taken (2922).
	/// </summary>
	public Dictionary<string, Hashtable> m_hDepositStarted = new Dictionary<string, Hashtable>();
	public List<string> m_aDepositReceipt = new List<string>();
	public int m_nextDepositId = 1;
}

public partial class ServerProtocol
{
	/// <summary>
	/// The gem products on sale (deviceType 2: gems), as InAppPaymentItemGem reads them.
	/// </summary>
	public static readonly Hashtable[] DEPOSIT_ITEMS = {
		new Hashtable { { "itemId", "gem_10" }, { "yen", 120 }, { "coin", 10 }, { "coinFree", 0 }, { "deviceType", 2 }, { "startTime", 0 }, { "endTime", 0 } },
		new Hashtable { { "itemId", "gem_55" }, { "yen", 600 }, { "coin", 50 }, { "coinFree", 5 }, { "deviceType", 2 }, { "startTime", 0 }, { "endTime", 0 } },
	};

	private void _answerDeposit(ServerPlayer player, int protocolId, Hashtable req, Hashtable res)
	{
		switch (protocolId) {
		case ConstDefine.P_GET_AGE_LIMIT:
			// Under 16: 5,000 yen a month; under 20: 20,000 yen.
			res["aAgeLimit"] = new ArrayList {
				new Hashtable { { "age", 16 }, { "limit", 5000 } },
				new Hashtable { { "age", 20 }, { "limit", 20000 } },
			};
			break;

		case ConstDefine.P_DEPOSIT_LIST:
			res["aDepositInfo"] = new ArrayList(DEPOSIT_ITEMS);
			break;

		case ConstDefine.P_DEPOSIT_START: {
			// The product and its price as the list gave them; otherwise the transaction lacks what it needs.
			Hashtable item = System.Array.Find(DEPOSIT_ITEMS, i => (string)i["itemId"] == req["itemId"] as string);
			bool ok = item != null && AScomp.toInt(req["yen"]) == (int)item["yen"]
				&& AScomp.toInt(req["coin"]) == (int)item["coin"] && AScomp.toInt(req["coinFree"]) == (int)item["coinFree"];
			res["result"] = ok ? 0 : Consts.GEM_BUY_ERROR_TRANSACTION;
			if (ok) {
				string transId = player.m_userId + "-" + player.m_nextDepositId++;
				player.m_hDepositStarted[transId] = item;
				res["bridgeTransId"] = transId;
			}
			System.Console.WriteLine("GameServer: purchase of " + req["itemId"] + (ok ? " started" : " refused"));
			break;
		}

		case ConstDefine.P_DEPOSIT_END: {
			// A started transaction with a receipt not taken before adds the product's gems.
			string transId = req["bridgeTransId"] as string ?? string.Empty;
			string receipt = req["purchaseData"] as string ?? string.Empty;
			Hashtable item;
			int result = 0;
			if (receipt.Length == 0 || player.m_aDepositReceipt.Contains(receipt)) {
				result = 7;
			} else if (!player.m_hDepositStarted.TryGetValue(transId, out item)) {
				result = Consts.GEM_BUY_ERROR_TRANSACTION;
			} else {
				player.m_hDepositStarted.Remove(transId);
				player.m_aDepositReceipt.Add(receipt);
				player.m_gem += (int)item["coin"] + (int)item["coinFree"];
			}
			res["result"] = result;
			res["money"] = player.m_gem;
			System.Console.WriteLine("GameServer: purchase " + transId + (result == 0 ? " finished, gems " + player.m_gem : " refused (" + result + ")"));
			break;
		}
		}
	}
}
