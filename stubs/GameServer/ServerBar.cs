// Stands in for the game's server, which is not rebuilt: the towns' bar quests. The quests are the
// game's content (their definitions are quest/eq*.xml); the server offers each at its town's bar
// (aAddEquest), takes the order (3200), lists the taken quests at login (aEquest), finds a move quest
// attained where the player stands at its goal (a journey's end, the clear check), reports the attained
// quests in the clear check (3230) and pays a quest's reward when it is cleared (3250).
using System.Collections;
using System.Collections.Generic;

/// <summary>One bar quest: its id, definition file, the town that offers it, its goal and reward.</summary>
public class ServerBarQuest
{
	public int m_id;
	public string m_fileName;
	public int[] m_place;	// world, area, camp of the bar
	public int[] m_goalCamp;	// a move quest's goal: world, area, camp (null for a hunt)
	public int m_gold;

	/// <summary>The game's content: quest/eq0001.xml and quest/eq0002.xml, both at Harbor Town's bar.</summary>
	public static readonly List<ServerBarQuest> ALL = new List<ServerBarQuest> {
		new ServerBarQuest { m_id = 1, m_fileName = "eq0001.xml", m_place = new[] { 1, 1, 1 }, m_goalCamp = new[] { 1, 1, 3 }, m_gold = 50 },
		new ServerBarQuest { m_id = 2, m_fileName = "eq0002.xml", m_place = new[] { 1, 1, 1 }, m_gold = 80 },
	};

	/// <summary>Whether the player's town offers the quest and the player has not taken it.</summary>
	public bool isOfferedTo(ServerPlayer player)
	{
		return !player.m_hQuestState.ContainsKey(m_id) && player.isAt(m_place);
	}

	/// <summary>The quest info that Equest.setEquestInfo reads.</summary>
	public Hashtable info(int state, int now)
	{
		return new Hashtable {
			{ "id", m_id }, { "fileName", m_fileName }, { "state", state }, { "phase", 0 }, { "phaseProgress", 0 },
			{ "isNew", state == ConstDefine.EQUEST_STATE_PRE_ACCEPT }, { "symbol", 0 }, { "startDate", now }, { "endDate", -1 },
			{ "expireDate", -1 }, { "clearNum", 0 }, { "worldId", m_place[0] }, { "areaId", m_place[1] }, { "baseId", m_place[2] },
		};
	}
}

public partial class ServerPlayer
{
	/// <summary>The quests taken at a bar, by id: their state (ConstDefine.EQUEST_STATE_*).</summary>
	public Dictionary<int, int> m_hQuestState = new Dictionary<int, int>();

	/// <summary>Whether the player stands at the camp (world, area, camp); false for none.</summary>
	public bool isAt(int[] camp)
	{
		return camp != null && camp[0] == m_worldId && camp[1] == m_areaId && camp[2] == m_baseId;
	}
}

public partial class ServerProtocol
{
	/// <summary>The quests that the player's town offers and the player has not taken.</summary>
	private static ArrayList _offeredQuests(ServerPlayer player, int now)
	{
		ArrayList aQuest = new ArrayList();
		foreach (ServerBarQuest quest in ServerBarQuest.ALL) {
			if (quest.isOfferedTo(player)) {
				aQuest.Add(quest.info(ConstDefine.EQUEST_STATE_PRE_ACCEPT, now));
			}
		}
		return aQuest;
	}

	/// <summary>The quests that the player has taken, with their state (the login's aEquest); only those in onlyState unless -1.</summary>
	private static ArrayList _takenQuests(ServerPlayer player, int now, int onlyState = -1)
	{
		ArrayList aQuest = new ArrayList();
		foreach (ServerBarQuest quest in ServerBarQuest.ALL) {
			int state;
			if (player.m_hQuestState.TryGetValue(quest.m_id, out state) && (onlyState == -1 || state == onlyState)) {
				aQuest.Add(quest.info(state, now));
			}
		}
		return aQuest;
	}

	/// <summary>
	/// A taken move quest is attained once the player stands at its goal camp (a journey's end there,
	/// or the clear check there); the log's words for those attained now ("" for none).
	/// </summary>
	private static string _attainQuests(ServerPlayer player)
	{
		string log = "";
		foreach (ServerBarQuest quest in ServerBarQuest.ALL) {
			int state;
			if (player.m_hQuestState.TryGetValue(quest.m_id, out state) && state == ConstDefine.EQUEST_STATE_ACCEPT && player.isAt(quest.m_goalCamp)) {
				player.m_hQuestState[quest.m_id] = ConstDefine.EQUEST_STATE_ATTAIN;
				log += ", quest " + quest.m_id + " attained";
			}
		}
		return log;
	}

	/// <summary>
	/// 3230: the attained quests (aQuestInfo: the client marks each as cleared and runs its end, whose
	/// script sends 3250) and the town's quests not yet taken (aAddEquest).
	/// </summary>
	private void _answerQuestClearCheck(ServerPlayer player, Hashtable res, int now)
	{
		string log = _attainQuests(player);
		ArrayList aInfo = _takenQuests(player, now, ConstDefine.EQUEST_STATE_ATTAIN);
		res["aQuestInfo"] = aInfo;
		res["aAddEquest"] = _offeredQuests(player, now);
		System.Console.WriteLine("GameServer: quest check, " + aInfo.Count + " attained, " + ((ArrayList)res["aAddEquest"]).Count + " offered" + log);
	}

	/// <summary>3200: takes a quest that the player's town offers; bResult false for any other.</summary>
	private void _answerQuestOrder(ServerPlayer player, Hashtable req, Hashtable res, int now)
	{
		int id = AScomp.toInt(req["questId"]);
		ServerBarQuest quest = ServerBarQuest.ALL.Find(q => q.m_id == id);
		bool ok = quest != null && quest.isOfferedTo(player);
		if (ok) {
			player.m_hQuestState[id] = ConstDefine.EQUEST_STATE_ACCEPT;
			res["equest"] = quest.info(ConstDefine.EQUEST_STATE_ACCEPT, now);
		}
		res["bResult"] = ok;
		res["bItemFull"] = false;
		res["aRentalItem"] = new ArrayList();
		System.Console.WriteLine("GameServer: quest order " + id + (ok ? " taken" : " refused"));
	}

	/// <summary>3250: an attained quest is cleared and pays its gold; the answer gives its new state.</summary>
	private void _answerQuestClear(ServerPlayer player, Hashtable req, Hashtable res, int now)
	{
		int id = AScomp.toInt(req["questId"]);
		ServerBarQuest quest = ServerBarQuest.ALL.Find(q => q.m_id == id);
		int state;
		bool ok = quest != null && player.m_hQuestState.TryGetValue(id, out state) && state == ConstDefine.EQUEST_STATE_ATTAIN;
		if (ok) {
			player.m_hQuestState[id] = ConstDefine.EQUEST_STATE_CLEAR;
			player.m_gold = System.Math.Min(player.m_gold + quest.m_gold, ServerShop.GOLD_MAX);
			res["questInfo"] = quest.info(ConstDefine.EQUEST_STATE_CLEAR, now);
		}
		res["aRentalItem"] = new ArrayList();
		res["aDeliveryItem"] = new ArrayList();
		System.Console.WriteLine("GameServer: quest clear " + id + (ok ? ", gold " + player.m_gold : " refused, not attained"));
	}
}
