// Stands in for the game's server, which is not rebuilt: the other menu's protocols, gift codes
// (6000 history, 6001 item codes, 6002 keywords; a redeemed code's present goes to the mailbox) and
// friend invitation (7200 the player's own code, 7201 a friend's code).
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A gift code of the server's content and its present: gold (item id 0) or an item.
/// </summary>
public class ServerGiftCode
{
	public int m_presentId;
	public string m_code;
	public string m_name;
	public bool m_bKeyword;
	public int m_gold;
	public int m_itemCategory;
	public int m_itemId;
	public int m_itemNum;

	public ServerGiftCode(int presentId, string code, bool bKeyword, string name, int gold, int itemId, int itemNum)
	{
		m_presentId = presentId;
		m_code = code;
		m_bKeyword = bKeyword;
		m_name = name;
		m_gold = gold;
		m_itemCategory = ConstDefine.ITEM_CATEGORY_CONSUME;
		m_itemId = itemId;
		m_itemNum = itemNum;
	}

	/// <summary>
	/// The keys that PresentInfo.setXML and PresentItemInfo.setXML read.
	/// </summary>
	public Hashtable toProfile(int date)
	{
		Hashtable item = (m_gold > 0)
			? new Hashtable { { "category", ProfileItemInventory.VIRTUAL_ITEM.GOLD >> 16 }, { "id", ProfileItemInventory.VIRTUAL_ITEM.GOLD & 0xFFFF }, { "num", m_gold } }
			: new Hashtable { { "category", m_itemCategory }, { "id", m_itemId }, { "num", m_itemNum } };
		return new Hashtable {
			{ "presentId", m_presentId }, { "name", m_name }, { "requestCode", m_code },
			{ "multiFlag", false }, { "date", date }, { "aInfo", new ArrayList { item } },
		};
	}
}

public partial class ServerPlayer
{
	public const int INVITE_LIMIT = 5;
	public const int INVITE_GOLD = 300;

	/// <summary>
	/// The gift codes this server knows: item codes (letters and digits) and keywords.
	/// </summary>
	public static readonly ServerGiftCode[] GIFT_CODES = {
		new ServerGiftCode(1, "CARAVAN100", false, "Caravan gold", 100, 0, 0),
		new ServerGiftCode(2, "HERBS2024", false, "A bag of herbs", 0, 0, 10),
		new ServerGiftCode(3, "MAGICWATER", true, "Magic water", 0, 2, 3),
	};

	public Dictionary<int, int> m_hGiftCodeDate = new Dictionary<int, int>();	// present id: the time it was redeemed
	public bool m_bInviteInputed;
	public int m_inviteCount;

	/// <summary>
	/// The player's own invitation code: the eight digits of the user id.
	/// </summary>
	public string inviteCode()
	{
		return m_userId.Substring(m_userId.Length - 8);
	}
}

public partial class ServerProtocol
{
	/// <summary>
	/// Full-width letters and digits (as the client sends keywords) in their half-width form.
	/// </summary>
	private static string _halfWidth(string text)
	{
		return (ZnUtils.str2hankaku(text) ?? string.Empty).Trim();
	}

	/// <summary>
	/// 6001/6002: result 0 and the present, which goes to the mailbox; 1 for a code this server does not
	/// know (or a keyword sent as an item code and the other way round); 4 for a code already redeemed.
	/// </summary>
	private void _redeemGiftCode(ServerPlayer player, string requestCode, bool bKeyword, int now, Hashtable res)
	{
		string code = _halfWidth(requestCode).ToUpperInvariant();
		ServerGiftCode gift = System.Array.Find(ServerPlayer.GIFT_CODES, g => g.m_code == code && g.m_bKeyword == bKeyword);
		if (gift == null) {
			res["result"] = 1;
			System.Console.WriteLine("GameServer: gift code " + code + " unknown");
			return;
		}
		if (player.m_hGiftCodeDate.ContainsKey(gift.m_presentId)) {
			res["result"] = 4;
			System.Console.WriteLine("GameServer: gift code " + code + " already redeemed");
			return;
		}
		player.m_hGiftCodeDate[gift.m_presentId] = now;
		ServerMail mail = player.addMail("Caravan Guild", gift.m_name, "Your gift code " + gift.m_code + ".", (gift.m_gold > 0) ? ConstDefine.MAIL_CATEGORY_GOLD : ConstDefine.MAIL_CATEGORY_ITEM, now);
		mail.m_itemNum = (gift.m_gold > 0) ? gift.m_gold : gift.m_itemNum;
		mail.m_itemCategory = gift.m_itemCategory;
		mail.m_itemId = gift.m_itemId;
		res["result"] = 0;
		res["present"] = gift.toProfile(now);
		System.Console.WriteLine("GameServer: gift code " + code + " redeemed, mail " + mail.m_idx + " (" + gift.m_name + ")");
	}

	private void _answerOtherMenu(ServerPlayer player, int protocolId, Hashtable req, int now, Hashtable res)
	{
		switch (protocolId) {
		case ConstDefine.P_CODE_GETLIST: {
			ArrayList aPresent = new ArrayList();
			foreach (ServerGiftCode gift in ServerPlayer.GIFT_CODES) {
				int date;
				if (player.m_hGiftCodeDate.TryGetValue(gift.m_presentId, out date)) {
					aPresent.Add(gift.toProfile(date));
				}
			}
			res["aPresent"] = aPresent;
			break;
		}

		case ConstDefine.P_CODE_REQUEST:
		case ConstDefine.P_CODE_PRESENT_REQUEST:
			_redeemGiftCode(player, req["requestCode"] as string, protocolId == ConstDefine.P_CODE_PRESENT_REQUEST, now, res);
			break;

		case ConstDefine.P_INVITE_CODE_IN:
			res["inviteCode"] = player.inviteCode();
			res["bInputed"] = player.m_bInviteInputed;
			res["inviteLimit"] = ServerPlayer.INVITE_LIMIT;
			break;

		case ConstDefine.P_INVITE_CODE_INPUT: {
			// A friend's code, once a player: both get gold in the mailbox while the friend is under the limit.
			string code = _halfWidth(req["inviteCode"] as string);
			ServerPlayer friend = _server.findPlayer(p => p != player && p.inviteCode() == code);
			bool bExist = friend != null && !player.m_bInviteInputed && friend.m_inviteCount < ServerPlayer.INVITE_LIMIT;
			ArrayList aRewardInfo = new ArrayList();
			if (bExist) {
				player.m_bInviteInputed = true;
				friend.m_inviteCount++;
				player.addMail("Caravan Guild", "Invitation", "Thank you for joining a friend.", ConstDefine.MAIL_CATEGORY_GOLD, now).m_itemNum = ServerPlayer.INVITE_GOLD;
				friend.addMail("Caravan Guild", "Invitation", player.m_name + " joined with your code.", ConstDefine.MAIL_CATEGORY_GOLD, now).m_itemNum = ServerPlayer.INVITE_GOLD;
				aRewardInfo.Add(new Hashtable { { "gold", ServerPlayer.INVITE_GOLD }, { "iconId", -1 }, { "titleId", -1 }, { "gem", -1 } });
			}
			res["bExist"] = bExist;
			res["aRewardInfo"] = aRewardInfo;
			System.Console.WriteLine("GameServer: invite code " + code + (bExist ? " taken, gold to the mailbox of both" : " refused"));
			break;
		}
		}
	}
}
