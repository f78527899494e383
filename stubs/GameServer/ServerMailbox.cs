// Stands in for the game's server, which is not rebuilt: the player's mailbox (protocols 4001-4006),
// mails with presents of gold, gems, items or monsters, as MailInfo.setXML reads them.
using System.Collections;
using System.Collections.Generic;

public class ServerMail
{
	public const int STATUS_UNREAD = 0;
	public const int STATUS_RECEIVED = 2;
	public const int STATUS_BOX_FULL = 3;	// MailDetailHelper: the present could not be taken (message 1285)
	public const int RECEIVE_DAYS = 30;	// a present waits this long to be received

	public int m_idx;
	public string m_sender;
	public string m_subject;
	public string m_body;
	public int m_presentCategory = ConstDefine.MAIL_CATEGORY_NONE;
	public int m_itemCategory;
	public int m_itemId;
	public int m_itemNum;
	public ServerMonster m_monster;
	public int m_status = STATUS_UNREAD;
	public int m_sendTime;
	public bool m_bNew = true;

	/// <summary>
	/// The keys that MailInfo.setXML reads.
	/// </summary>
	public Hashtable toProfile()
	{
		Hashtable mail = new Hashtable {
			{ "idx", m_idx }, { "sender", m_sender }, { "subject", m_subject }, { "body", m_body },
			{ "presentCategory", m_presentCategory }, { "itemCategory", m_itemCategory }, { "itemId", m_itemId },
			{ "itemNum", m_itemNum }, { "latestAdd", m_sendTime }, { "receiveExpireTime", m_sendTime + RECEIVE_DAYS * 86400 },
			{ "sendTime", m_sendTime }, { "status", m_status }, { "isNew", m_bNew }, { "iconId", 0 },
			{ "isImportant", false },
		};
		if (m_monster != null) {
			mail["monster"] = m_monster.toProfile();
		}
		return mail;
	}
}

public partial class ServerPlayer
{
	/// <summary>
	/// What the server pays for an item present sold from the mailbox (4006), by item category and id.
	/// </summary>
	public static readonly Dictionary<int, int> SELL_PRICE = new Dictionary<int, int> { { ConstDefine.ITEM_CATEGORY_CONSUME << 16 | 1, 4 }, { ConstDefine.ITEM_CATEGORY_CONSUME << 16 | 2, 15 } };

	public List<ServerMail> m_aMail = new List<ServerMail>();
	public int m_nextMailIdx = 1;

	public ServerMail addMail(string sender, string subject, string body, int presentCategory, int now)
	{
		ServerMail mail = new ServerMail();
		mail.m_idx = m_nextMailIdx++;
		mail.m_sender = sender;
		mail.m_subject = subject;
		mail.m_body = body;
		mail.m_presentCategory = presentCategory;
		mail.m_sendTime = now;
		m_aMail.Add(mail);
		return mail;
	}

	/// <summary>
	/// A new player's welcome mails: gold, a few herbs and a monster.
	/// </summary>
	public void addWelcomeMails(int now)
	{
		addMail("Caravan Guild", "Welcome, traveller", "Welcome to the caravan! Here is some gold for the road.", ConstDefine.MAIL_CATEGORY_GOLD, now).m_itemNum = 1000;
		ServerMail herbs = addMail("Caravan Guild", "Herbs for the road", "Keep your monsters healthy.", ConstDefine.MAIL_CATEGORY_ITEM, now);
		herbs.m_itemCategory = ConstDefine.ITEM_CATEGORY_CONSUME;
		herbs.m_itemId = 0;
		herbs.m_itemNum = 5;
		// The monster waits in the mail, not in the farm, until it is received.
		ServerMonster rabbit = addMonster(3, 1, false, now);
		m_aMonster.Remove(rabbit);
		addMail("Caravan Guild", "A new companion", "This rabbit wants to join you.", ConstDefine.MAIL_CATEGORY_MONSTER, now).m_monster = rabbit;
	}

	public ServerMail findMail(int idx)
	{
		return m_aMail.Find(m => m.m_idx == idx);
	}

	public int unreadMailCount()
	{
		return m_aMail.FindAll(m => m.m_status != ServerMail.STATUS_RECEIVED).Count;
	}

	/// <summary>
	/// Opens a mail and hands its present to the player: received (status 2), or status 3 while a
	/// monster finds no room in the farm. A received mail stays as it is.
	/// </summary>
	public void receiveMail(ServerMail mail)
	{
		mail.m_bNew = false;
		if (mail.m_status == ServerMail.STATUS_RECEIVED) {
			return;
		}
		switch (mail.m_presentCategory) {
		case ConstDefine.MAIL_CATEGORY_ITEM:
			ServerShop.add(this, mail.m_itemCategory, mail.m_itemId, mail.m_itemNum);
			break;
		case ConstDefine.MAIL_CATEGORY_GOLD:
			m_gold += mail.m_itemNum;
			break;
		case ConstDefine.MAIL_CATEGORY_GEM:
			m_gem += mail.m_itemNum;
			break;
		case ConstDefine.MAIL_CATEGORY_MONSTER:
			if (m_aMonster.Count >= monsterMax()) {
				mail.m_status = ServerMail.STATUS_BOX_FULL;
				return;
			}
			m_aMonster.Add(mail.m_monster);
			break;
		}
		mail.m_status = ServerMail.STATUS_RECEIVED;
	}

	/// <summary>
	/// The price of a mail's present when it is sold: items by the server's price list, a monster by
	/// its level.
	/// </summary>
	public int mailSellPrice(ServerMail mail)
	{
		if (mail.m_monster != null) {
			return mail.m_monster.m_level * 10;
		}
		int price;
		SELL_PRICE.TryGetValue(mail.m_itemCategory << 16 | mail.m_itemId, out price);
		return (mail.m_presentCategory == ConstDefine.MAIL_CATEGORY_ITEM) ? price * mail.m_itemNum : 0;
	}

	public ArrayList mailList()
	{
		ArrayList list = new ArrayList();
		foreach (ServerMail mail in m_aMail) {
			list.Add(mail.toProfile());
		}
		return list;
	}
}

public partial class ServerProtocol
{
	/// <summary>
	/// The mails named by the request's aMailIdx that the player has.
	/// </summary>
	private List<ServerMail> _requestedMails(ServerPlayer player, Hashtable req)
	{
		List<ServerMail> mails = new List<ServerMail>();
		if (req["aMailIdx"] is ArrayList) {
			foreach (object idx in (ArrayList)req["aMailIdx"]) {
				ServerMail mail = player.findMail(AScomp.toInt(idx));
				if (mail != null) {
					mails.Add(mail);
				}
			}
		}
		return mails;
	}

	private void _answerMailbox(ServerPlayer player, int protocolId, Hashtable req, Hashtable res)
	{
		switch (protocolId) {
		case ConstDefine.P_MAIL:
			res["aMails"] = player.mailList();
			res["teamId"] = string.Empty;
			res["joinWaitTime"] = 0;
			foreach (ServerMail mail in player.m_aMail) {
				mail.m_bNew = false;
			}
			break;

		case ConstDefine.P_MAIL_OPEN: {
			ServerMail mail = player.findMail(AScomp.toInt(req["mailIdx"]));
			if (mail != null) {
				player.receiveMail(mail);
				res["status"] = mail.m_status;
				res["mail"] = mail.toProfile();
				System.Console.WriteLine("GameServer: mail open " + mail.m_idx + " status " + mail.m_status + ", gold " + player.m_gold + ", unread " + player.unreadMailCount());
			}
			break;
		}

		case ConstDefine.P_MAIL_RECEIVE: {
			ArrayList aMails = new ArrayList();
			foreach (ServerMail mail in _requestedMails(player, req)) {
				player.receiveMail(mail);
				aMails.Add(mail.toProfile());
			}
			res["aMails"] = aMails;
			System.Console.WriteLine("GameServer: mail receive " + aMails.Count + " mails, gold " + player.m_gold + ", monsters " + player.m_aMonster.Count + ", unread " + player.unreadMailCount());
			break;
		}

		case ConstDefine.P_MAIL_DELETE:
			foreach (ServerMail mail in _requestedMails(player, req)) {
				player.m_aMail.Remove(mail);
			}
			System.Console.WriteLine("GameServer: mail delete, " + player.m_aMail.Count + " mails left");
			break;

		case ConstDefine.P_MAIL_GET_MONSTER: {
			ServerMail mail = player.findMail(AScomp.toInt(req["mailIdx"]));
			if (mail != null && mail.m_monster != null) {
				res["monster"] = mail.m_monster.toProfile();
			}
			break;
		}

		case ConstDefine.P_MAIL_ARRANGEMENT:
			// The presents are sold instead of received: the mails go, their price comes in.
			foreach (ServerMail mail in _requestedMails(player, req)) {
				if (mail.m_status != ServerMail.STATUS_RECEIVED) {
					player.m_gold += player.mailSellPrice(mail);
				}
				player.m_aMail.Remove(mail);
			}
			res["gold"] = player.m_gold;
			System.Console.WriteLine("GameServer: mail sell, gold " + player.m_gold);
			break;
		}
	}
}
