// Stands in for the game's server, which is not rebuilt: the home screen's status bar, the player's
// profile window with its character icons and titles (the ids of parameter/IconList.xml and Title.xml),
// the missions (their progress counted from the player's own state), the news window (1031), the daily
// login bonus, and the mailbox's unread count that any answer carries once it changed.
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A present of the game's content, as ProfileRewardItem reads it: gold, or an item whose id holds its
/// category and id (ItemSpec.getSpecFromId).
/// </summary>
public class ServerReward
{
	public int m_type;
	public int m_id;
	public int m_num;

	public ServerReward(int type, int id, int num)
	{
		m_type = type;
		m_id = id;
		m_num = num;
	}

	public Hashtable toProfile()
	{
		return new Hashtable { { "type", m_type }, { "id", m_id }, { "num", m_num } };
	}

	/// <summary>
	/// The present sent to the player's mailbox.
	/// </summary>
	public ServerMail send(ServerPlayer player, string subject, string body, int now)
	{
		bool bGold = m_type == ConstDefine.EQUEST_REWARD_TYPE_GOLD;
		ServerMail mail = player.addMail("Caravan Guild", subject, body, bGold ? ConstDefine.MAIL_CATEGORY_GOLD : ConstDefine.MAIL_CATEGORY_ITEM, now);
		mail.m_itemCategory = bGold ? 0 : m_id >> 16;
		mail.m_itemId = bGold ? 0 : m_id & 0xFFFF;
		mail.m_itemNum = m_num;
		return mail;
	}

	public static ArrayList list(ServerReward[] aReward)
	{
		ArrayList list = new ArrayList();
		foreach (ServerReward reward in aReward) {
			list.Add(reward.toProfile());
		}
		return list;
	}
}

/// <summary>
/// A mission of the game's content: its goal, counted from the player's state (or, without a count,
/// reported done by the client with 1061), and its reward, which goes to the mailbox when it is reached.
/// </summary>
public class ServerMission
{
	public int m_id;
	public string m_title;
	public string m_help;
	public int m_goal;
	public System.Func<ServerPlayer, int> m_count;
	public ServerReward m_reward;

	public ServerMission(int id, string title, string help, int goal, System.Func<ServerPlayer, int> count, ServerReward reward)
	{
		m_id = id;
		m_title = title;
		m_help = help;
		m_goal = goal;
		m_count = count;
		m_reward = reward;
	}

	/// <summary>
	/// How far the player has come, up to the goal.
	/// </summary>
	public int progress(ServerPlayer player)
	{
		if (player.m_hMissionClear.ContainsKey(m_id)) {
			return m_goal;
		}
		return (m_count == null) ? 0 : System.Math.Min(m_count(player), m_goal);
	}

	/// <summary>
	/// The keys that ProfileMissionData.setProfile reads; the title tells the progress.
	/// </summary>
	public Hashtable toProfile(ServerPlayer player)
	{
		return new Hashtable {
			{ "id", m_id }, { "title", m_title + " (" + progress(player) + "/" + m_goal + ")" }, { "help", m_help },
			{ "bClear", player.m_hMissionClear.ContainsKey(m_id) }, { "item", m_reward.toProfile() },
		};
	}
}

public partial class ServerPlayer
{
	/// <summary>
	/// The character icons and titles the player has, with the time each was got.
	/// </summary>
	public Dictionary<int, int> m_hIcon = new Dictionary<int, int>();
	public Dictionary<int, int> m_hTitle = new Dictionary<int, int>();
	public int m_iconListOpenTime;
	public int m_titleListOpenTime;
	/// <summary>
	/// Battles won, the missions cleared (id: the time) and the state of each as the client was last told.
	/// </summary>
	public int m_numWin;
	public Dictionary<int, int> m_hMissionClear = new Dictionary<int, int>();
	public Dictionary<int, string> m_hMissionTold = new Dictionary<int, string>();
	/// <summary>
	/// The login bonus: the days got on the sheet and the day (since the epoch) of the last one.
	/// </summary>
	public int m_loginBonusDay;
	public int m_loginBonusDate;
	/// <summary>
	/// The mailbox as the client was last told: its unread count and the next mail's index.
	/// </summary>
	public int m_toldUnreadMail;
	public int m_toldMailIdx;

	/// <summary>
	/// The keys that PlayerProfileInfo.setPlayerProfile and PlayerProfileControl read.
	/// </summary>
	public Hashtable profile(uint inquiryId)
	{
		return new Hashtable {
			{ "name", m_name }, { "level", m_level }, { "honor", 0 }, { "charaIcon", m_characterIconId },
			{ "titleId", m_titleId }, { "exp", m_exp }, { "nextExp", expOfLevel(m_level + 1) }, { "bBlock", false },
			{ "introduction", m_introduction }, { "inquiryId", (int)inquiryId },
			{ "gem", new Hashtable { { "pay", 0 }, { "free", m_gem } } },
		};
	}

	public static ArrayList gotList(Dictionary<int, int> got)
	{
		ArrayList list = new ArrayList();
		foreach (KeyValuePair<int, int> pair in got) {
			list.Add(new Hashtable { { "id", pair.Key }, { "getDate", pair.Value } });
		}
		return list;
	}
}

public partial class ServerProtocol
{
	/// <summary>
	/// The ids of the missions that the server counts (the client names none of them).
	/// </summary>
	public const int MISSION_WIN_1 = 44;
	public const int MISSION_WIN_5 = 45;
	public const int MISSION_MONSTERS_10 = 46;

	/// <summary>
	/// This game's missions (ids as the client names those it reports, MissionId and ProfileUser.ClearId).
	/// </summary>
	public static readonly ServerMission[] MISSIONS = {
		new ServerMission(MissionId.ID_USE_HERB, "Use a herb in battle", "Heal a hurt monster with a herb during a battle.", 1, null,
			new ServerReward(ConstDefine.EQUEST_REWARD_TYPE_GOLD, 0, 100)),
		new ServerMission((int)ProfileUser.ClearId.ID_OPEN_PROF_STATUS, "Look at a monster's status", "Open the status screen of one of your monsters.", 1, null,
			new ServerReward(ConstDefine.EQUEST_REWARD_TYPE_ITEM, 0, 3)),
		new ServerMission(MISSION_WIN_1, "Win a battle", "Win a battle on the road or in an event.", 1, p => p.m_numWin,
			new ServerReward(ConstDefine.EQUEST_REWARD_TYPE_GOLD, 0, 300)),
		new ServerMission(MISSION_WIN_5, "Win 5 battles", "Win five battles on the road or in events.", 5, p => p.m_numWin,
			new ServerReward(ConstDefine.EQUEST_REWARD_TYPE_ITEM, 2, 3)),
		new ServerMission(MISSION_MONSTERS_10, "Keep 10 monsters", "Have ten monsters in your party and farm.", 10, p => p.m_aMonster.Count,
			new ServerReward(ConstDefine.EQUEST_REWARD_TYPE_GOLD, 0, 500)),
	};

	/// <summary>
	/// The login bonus sheet: a present for each day, herbs, gold and magic water.
	/// </summary>
	public static readonly ServerReward[] LOGIN_BONUS = {
		new ServerReward(ConstDefine.EQUEST_REWARD_TYPE_ITEM, 0, 2), new ServerReward(ConstDefine.EQUEST_REWARD_TYPE_GOLD, 0, 200),
		new ServerReward(ConstDefine.EQUEST_REWARD_TYPE_ITEM, 2, 1), new ServerReward(ConstDefine.EQUEST_REWARD_TYPE_GOLD, 0, 300),
		new ServerReward(ConstDefine.EQUEST_REWARD_TYPE_ITEM, 0, 5), new ServerReward(ConstDefine.EQUEST_REWARD_TYPE_GOLD, 0, 500),
		new ServerReward(ConstDefine.EQUEST_REWARD_TYPE_ITEM, 2, 2), new ServerReward(ConstDefine.EQUEST_REWARD_TYPE_GOLD, 0, 800),
		new ServerReward(ConstDefine.EQUEST_REWARD_TYPE_ITEM, 2, 3), new ServerReward(ConstDefine.EQUEST_REWARD_TYPE_GOLD, 0, 1000),
	};
	public const string LOGIN_BONUS_SHEET = "sheet1";

	/// <summary>
	/// The news of this server (InformationData's keys; the category is one of the client's message
	/// texts 1891-1896, which its list matches; the detail is the script that the news page runs to
	/// write it, WindowWebViewScreen.openHTML).
	/// </summary>
	public static readonly Hashtable[] NEWS = {
		_news(1, 1711929600, "News", "Welcome to the caravan!", _newsPage("Thank you for joining. Log in each day for a present.")),
		_news(2, 1714521600, "Events", "An event parade is on", _newsPage("Choose an event parade from the parade menu to take part.")),
		_news(3, 1717200000, "Updates", "Missions have arrived", _newsPage("Open the mission list on the home screen: each mission reached sends its reward to your mailbox.")),
	};

	private static string _newsPage(string text)
	{
		return "document.body.innerHTML = '<p>" + text + "</p>'";
	}

	private static Hashtable _news(int id, int startAt, string category, string title, string detail)
	{
		return new Hashtable {
			{ "id", id }, { "startAt", startAt }, { "endAt", -1 }, { "categoryStr", category }, { "title", title },
			{ "iconType", 0 }, { "detail", detail }, { "bannerUrl", string.Empty },
		};
	}

	/// <summary>
	/// A page of the news (all of it on page 0), as InformationWindow and ProfileInformation read it.
	/// </summary>
	private static void _addNews(int page, Hashtable res)
	{
		res["numBridgeInfoPages"] = 1;
		res["aBridgeInfomation"] = (page == 0) ? new ArrayList(NEWS) : new ArrayList();
		res["aBannerInfo"] = new ArrayList();
	}

	/// <summary>
	/// On the first login of a day (by the server's clock, UTC), the next day's present of the sheet
	/// goes to the mailbox, and the answer carries the sheet as ProfileLoginBonus reads it.
	/// </summary>
	private static void _addLoginBonus(ServerPlayer player, Hashtable res, int now)
	{
		int today = now / 86400;
		if (player.m_loginBonusDate == today) {
			return;
		}
		player.m_loginBonusDate = today;
		player.m_loginBonusDay = player.m_loginBonusDay % LOGIN_BONUS.Length + 1;
		ServerMail mail = LOGIN_BONUS[player.m_loginBonusDay - 1].send(player, "Login bonus", "Your present for day " + player.m_loginBonusDay + " of the sheet.", now);
		// On the sheet's last day the client shows the next sheet: the same again.
		bool bLast = player.m_loginBonusDay == LOGIN_BONUS.Length;
		res["loginBonus"] = new Hashtable {
			{ "getDay", player.m_loginBonusDay }, { "aNowList", ServerReward.list(LOGIN_BONUS) }, { "sheetName", LOGIN_BONUS_SHEET },
			{ "aNextList", bLast ? ServerReward.list(LOGIN_BONUS) : new ArrayList() }, { "nextSheetName", LOGIN_BONUS_SHEET },
		};
		System.Console.WriteLine("GameServer: login bonus day " + player.m_loginBonusDay + ", present in mail " + mail.m_idx);
	}

	/// <summary>
	/// Clears the mission once it is reached and sends its reward; false when it was cleared before.
	/// </summary>
	private static bool _clearMission(ServerPlayer player, ServerMission mission, int now)
	{
		if (player.m_hMissionClear.ContainsKey(mission.m_id)) {
			return false;
		}
		player.m_hMissionClear[mission.m_id] = now;
		ServerMail mail = mission.m_reward.send(player, "Mission: " + mission.m_title, "The mission is done. Here is your reward.", now);
		System.Console.WriteLine("GameServer: mission " + mission.m_id + " (" + mission.m_title + ") cleared, reward in mail " + mail.m_idx);
		return true;
	}

	/// <summary>
	/// What any answer carries for the home screen: a won battle counted (1011, 2102), the missions
	/// whose state the client has not been told yet (all of them at login, home and 1061) with the
	/// rewards of those reached, and the mailbox's unread count once it changed (bUpdateNewMail for a
	/// new mail).
	/// </summary>
	private void _addHomeUpdates(ServerPlayer player, int protocolId, Hashtable req, Hashtable res, int now)
	{
		if (player == null) {
			return;
		}
		if ((protocolId == ConstDefine.P_JOURNEY_END || protocolId == ConstDefine.P_EVENT_PARADE_END) && AScomp.toInt(req["questResult"]) == 0) {
			player.m_numWin++;
		}
		bool bAll = protocolId == ConstDefine.P_LOGIN || protocolId == ConstDefine.P_HOME || protocolId == ConstDefine.P_MISSION_CLEAR;
		ArrayList aUpdate = new ArrayList();
		foreach (ServerMission mission in MISSIONS) {
			if (mission.m_count != null && mission.progress(player) >= mission.m_goal) {
				_clearMission(player, mission, now);
			}
			Hashtable data = mission.toProfile(player);
			string state = data["title"] + " " + data["bClear"];
			string told;
			if (bAll || !player.m_hMissionTold.TryGetValue(mission.m_id, out told) || told != state) {
				player.m_hMissionTold[mission.m_id] = state;
				aUpdate.Add(data);
			}
		}
		if (aUpdate.Count > 0) {
			res["aUpdateMission"] = aUpdate;
		}
		int unread = player.unreadMailCount();
		if (unread != player.m_toldUnreadMail || player.m_nextMailIdx != player.m_toldMailIdx) {
			res["updateMailUnreadNum"] = unread;
			res["bUpdateNewMail"] = player.m_nextMailIdx != player.m_toldMailIdx;
			player.m_toldUnreadMail = unread;
			player.m_toldMailIdx = player.m_nextMailIdx;
		}
	}

	/// <summary>
	/// The home screen's protocols (the profile window, the news, a mission the client reports done);
	/// false for another id.
	/// </summary>
	private bool _answerHome(ServerSession session, ServerPlayer player, int protocolId, Hashtable req, Hashtable res, int now)
	{
		switch (protocolId) {
		case ConstDefine.P_LOGIN:
			_addNews(0, res);
			_addLoginBonus(player, res, now);
			break;

		case ConstDefine.P_BRIDGE_INFOMATION:
			_addNews(AScomp.toInt(req["pageNo"]), res);
			break;

		case ConstDefine.P_MISSION_CLEAR: {
			// A mission that the client reports done (the missions without a count of the server's own).
			ServerMission mission = System.Array.Find(MISSIONS, m => m.m_id == AScomp.toInt(req["id"]) && m.m_count == null);
			if (mission == null || !_clearMission(player, mission, now)) {
				System.Console.WriteLine("GameServer: mission " + AScomp.toInt(req["id"]) + " reported, nothing to clear");
			}
			break;
		}

		case ConstDefine.P_PLAYER_PROFILE:
			foreach (DictionaryEntry field in player.profile(_inquiryId(session))) {
				res[field.Key] = field.Value;
			}
			break;

		case ConstDefine.P_CHARACTER_ICON_LIST:
			res["aCharacterIcon"] = ServerPlayer.gotList(player.m_hIcon);
			res["lastOpenDate"] = player.m_iconListOpenTime;
			player.m_iconListOpenTime = now;
			break;

		case ConstDefine.P_TITLE_LIST:
			res["aTitle"] = ServerPlayer.gotList(player.m_hTitle);
			res["lastOpenDate"] = player.m_titleListOpenTime;
			res["nowTitleId"] = player.m_titleId;
			player.m_titleListOpenTime = now;
			break;

		case ConstDefine.P_SET_CHARACTER_ICON:
			// Only an icon that the player has.
			if (player.m_hIcon.ContainsKey(AScomp.toInt(req["characterIconId"]))) {
				player.m_characterIconId = AScomp.toInt(req["characterIconId"]);
			}
			res["characterIconId"] = player.m_characterIconId;
			break;

		case ConstDefine.P_SET_TITLE: {
			// A title that the player has, or -1: no title.
			int titleId = AScomp.toInt(req["titleId"]);
			if (titleId == -1 || player.m_hTitle.ContainsKey(titleId)) {
				player.m_titleId = titleId;
			}
			System.Console.WriteLine("GameServer: title " + titleId + (player.m_titleId == titleId ? " set" : " refused, not held"));
			break;
		}

		case ConstDefine.P_PROFILE_INTRODUCTION:
			player.m_introduction = req["introduction"] as string ?? string.Empty;
			res["result"] = 0;
			break;

		default:
			return false;
		}
		return true;
	}
}
