// Stands in for the game's server, which is not rebuilt: the battles. The game's quests (the enemy
// waves of a route, of a parade event's level or of the story's event boss) and parade events; the
// quest answer that starts a battle (journey 1010, event 2101, event boss 5500) and the result that
// ends it (1011, 2102, 5501).
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One enemy of a quest's wave: its species, level, and what defeating it gives.
/// </summary>
public class ServerEnemy
{
	public int m_speciesId;
	public int m_level;
	public int m_exp;
	public int m_gold;
	public bool m_bBoss;
	/// <summary>
	/// The chance in percent that it is scouted once defeated; 0 when it may not be scouted.
	/// </summary>
	public int m_scoutPer;

	public ServerEnemy(int speciesId, int level, int exp, int gold, bool bBoss = false)
	{
		m_speciesId = speciesId;
		m_level = level;
		m_exp = exp;
		m_gold = gold;
		m_bBoss = bBoss;
	}
}

/// <summary>
/// A quest: the field it runs on and its waves of enemies (one group a wave).
/// </summary>
public class ServerQuest
{
	public string m_infoPath;
	public string m_name;
	public int m_level;
	public int m_stamina;
	public bool m_bUseHeal = true;
	public List<ServerEnemy[]> m_aWave = new List<ServerEnemy[]>();

	public ServerQuest(string infoPath, string name, int level, int stamina, params ServerEnemy[][] aWave)
	{
		m_infoPath = infoPath;
		m_name = name;
		m_level = level;
		m_stamina = stamina;
		m_aWave.AddRange(aWave);
	}
}

/// <summary>
/// A parade event level: a quest of type normal (0) or boss (1).
/// </summary>
public class ServerEventLevel
{
	public int m_type;
	public int m_useLevel;
	public ServerQuest m_quest;

	public ServerEventLevel(int type, int useLevel, ServerQuest quest)
	{
		m_type = type;
		m_useLevel = useLevel;
		m_quest = quest;
	}
}

public class ServerEvent
{
	public int m_eventId;
	public string m_name;
	public int m_eventKind;
	public int m_startTime;
	public int m_endTime;
	public List<ServerEventLevel> m_aLevel = new List<ServerEventLevel>();
}

public partial class ServerPlayer
{
	/// <summary>
	/// The quest of the battle under way (started by 1010 or 2101), the enemies it sent by their ids,
	/// and the event level last checked (2103), which 2101 starts.
	/// </summary>
	public ServerQuest m_battleQuest;
	public Dictionary<int, ServerEnemy> m_hBattleEnemy = new Dictionary<int, ServerEnemy>();
	public ServerEvent m_checkedEvent;
	public ServerEventLevel m_checkedLevel;
	/// <summary>
	/// Where the journey under way heads (1010), and the boss of its route; -1 and null in an event battle.
	/// </summary>
	public int m_journeyToBaseId = -1;
	public ServerRoute m_journeyRoute;
}

public partial class ServerProtocol
{
	/// <summary>
	/// Enemy ids in a quest answer start here, apart from the player's monsters' ids.
	/// </summary>
	public const int ENEMY_ID_BASE = 100000;
	public const int EVENT_DAYS = 14;
	/// <summary>
	/// The carriage's speed on a field: the plain wheels' (item_cart.xml, spd), which every player drives.
	/// </summary>
	public const int CARRIAGE_MOVE_SPEED = 2;
	/// <summary>
	/// What a monster gains with each level (ServerPlayer.addMonster's growth).
	/// </summary>
	public const int LEVELUP_HP = 6, LEVELUP_MP = 2, LEVELUP_ATK = 3, LEVELUP_DEF = 2, LEVELUP_INT = 2, LEVELUP_AGL = 2;

	/// <summary>
	/// The story's event boss (EVENT_BOSS, mb1004): its place on the map (Old Well, 1-1 camp 3, beyond
	/// the Well Path's boss) and its quest, one wave led by the boss.
	/// </summary>
	public static readonly int EVENT_BOSS_PLACE = ServerArea.placeId(1, 1, 3);
	public static readonly ServerQuest EVENT_BOSS_QUEST = new ServerQuest("field01_bg_info.xml", "Old Well", 3, 2,
		new[] { new ServerEnemy(4, 6, 30, 20, true) });

	/// <summary>
	/// The parade events held on this server (ServerProtocol is made once a server).
	/// </summary>
	public List<ServerEvent> m_aEvent = _createEvents(GameServer.now());

	private static List<ServerEvent> _createEvents(int now)
	{
		ServerEvent harvest = new ServerEvent { m_eventId = 1, m_name = "Harvest Parade", m_eventKind = 2, m_startTime = now - 86400, m_endTime = now + EVENT_DAYS * 86400 };
		harvest.m_aLevel.Add(new ServerEventLevel(0, 1, new ServerQuest("field01_bg_info.xml", "Jelly Meadow", 1, 3,
			new[] { new ServerEnemy(1, 1, 4, 2), new ServerEnemy(1, 1, 4, 2) },
			new[] { new ServerEnemy(1, 2, 6, 3) })));
		harvest.m_aLevel.Add(new ServerEventLevel(1, 1, new ServerQuest("field01_bg_info.xml", "Guardian Gate", 2, 5,
			new[] { new ServerEnemy(4, 8, 40, 30, true) })));
		// An event that ended an hour ago: the list still shows it, and 2103 refuses its level.
		ServerEvent spring = new ServerEvent { m_eventId = 2, m_name = "Spring Parade", m_eventKind = 2, m_startTime = now - EVENT_DAYS * 86400, m_endTime = now - 3600 };
		spring.m_aLevel.Add(new ServerEventLevel(0, 1, new ServerQuest("field01_bg_info.xml", "Blossom Path", 1, 3,
			new[] { new ServerEnemy(1, 1, 4, 2) })));
		return new List<ServerEvent> { harvest, spring };
	}

	private ArrayList _eventList()
	{
		ArrayList list = new ArrayList();
		foreach (ServerEvent ev in m_aEvent) {
			ArrayList aLevel = new ArrayList();
			for (int i = 0; i < ev.m_aLevel.Count; i++) {
				ServerEventLevel level = ev.m_aLevel[i];
				ServerEnemy boss = level.m_quest.m_aWave[level.m_quest.m_aWave.Count - 1][0];
				aLevel.Add(new Hashtable {
					{ "type", level.m_type }, { "level", i + 1 }, { "name", level.m_quest.m_name },
					{ "stamina", level.m_quest.m_stamina }, { "bClear", false }, { "bUseHeal", level.m_quest.m_bUseHeal },
					{ "enemyLevel", level.m_quest.m_aWave[0][0].m_level }, { "waveNum", level.m_quest.m_aWave.Count },
					{ "enemyName", boss.m_bBoss ? _speciesName(boss.m_speciesId) : string.Empty }, { "useLevel", level.m_useLevel },
				});
			}
			list.Add(new Hashtable {
				{ "eventId", ev.m_eventId }, { "name", ev.m_name }, { "image", string.Empty }, { "mapImage", "event_" + ev.m_eventId + ".png" },
				{ "startTime", ev.m_startTime }, { "endTime", ev.m_endTime }, { "eventKind", ev.m_eventKind },
				{ "comment", string.Empty }, { "partyComment", string.Empty }, { "enemyComment", string.Empty },
				{ "aLevel", aLevel }, { "bTeamEvent", false }, { "spType", -1 },
			});
		}
		return list;
	}

	/// <summary>
	/// The quest of the route from the player's camp to the camp the journey heads for (1010): its
	/// waves of wild monsters about the route's average level, the last wave led by the route's boss
	/// while it stands. Null when no route joins the two camps.
	/// </summary>
	public static ServerQuest routeQuest(ServerPlayer player, int toBaseId, out ServerRoute found)
	{
		found = null;
		ServerArea area = ServerArea.find(player.m_worldId, player.m_areaId);
		ServerCamp camp = (area != null) ? area.findCamp(player.m_baseId) : null;
		if (camp == null) {
			return null;
		}
		foreach (int[] connect in camp.m_aConnect) {
			if (connect[0] == toBaseId) {
				found = area.m_aRoute.Find(r => r.m_id == connect[1]);
			}
		}
		if (found == null) {
			return null;
		}
		int level = System.Math.Max(1, found.m_averageLv - 2);
		List<ServerEnemy[]> aWave = new List<ServerEnemy[]>();
		for (int wave = 0; wave < found.m_waveNum; wave++) {
			aWave.Add(new[] { new ServerEnemy(1 + wave % 2, level, 4 + level, 2 + level) { m_scoutPer = SCOUT_PER_WILD } });
		}
		if (player.bossStands(found)) {
			int bossLevel = AScomp.toInt(found.m_bossInfo["level"]);
			aWave[aWave.Count - 1] = new[] { new ServerEnemy(AScomp.toInt(found.m_bossInfo["speciesId"]), bossLevel, 10 * bossLevel, 5 * bossLevel, true) };
		}
		return new ServerQuest("field01_bg_info.xml", found.m_name, found.m_level, 1, aWave.ToArray());
	}

	/// <summary>
	/// The banners of the events held (FestivalBannerInfo, a banner list): the home screen's parade
	/// menu shows them in turn.
	/// </summary>
	public ArrayList eventBannerList()
	{
		ArrayList list = new ArrayList();
		foreach (ServerEvent ev in m_aEvent) {
			list.Add(new Hashtable {
				{ "id", ev.m_eventId }, { "startTime", ev.m_startTime }, { "endTime", ev.m_endTime },
				{ "fileName", "event_" + ev.m_eventId + ".png" }, { "bTeamEvent", false },
			});
		}
		return list;
	}

	private static string _speciesName(int speciesId)
	{
		switch (speciesId) {
		case 4: return "Stone Guard";
		default: return string.Empty;
		}
	}

	/// <summary>
	/// The answer that starts a battle on the quest (ProfileJourney.setQuestProfile, BattleParam.setupJourney):
	/// the stamina is spent (not again when the battle is resumed), and the enemies are kept by id for the result.
	/// </summary>
	private void _startBattle(ServerPlayer player, ServerQuest quest, Hashtable res, int now, bool bResume = false)
	{
		if (!bResume) {
			player.m_move -= quest.m_stamina;
		}
		player.m_battleQuest = quest;
		player.m_hBattleEnemy.Clear();
		ArrayList aArea = new ArrayList();
		int enemyId = ENEMY_ID_BASE;
		for (int wave = 0; wave < quest.m_aWave.Count; wave++) {
			ArrayList aMonster = new ArrayList();
			foreach (ServerEnemy enemy in quest.m_aWave[wave]) {
				ServerMonster mons = ServerPlayer.createMonster(enemyId, enemy.m_speciesId, enemy.m_level, now);
				Hashtable profile = mons.toProfile();
				profile["bBoss"] = enemy.m_bBoss;
				profile["strategy"] = ConstDefine.MONS_STRATEGY_GANGAN_IKOUZE;	// enemies go all out
				aMonster.Add(profile);
				player.m_hBattleEnemy[enemyId++] = enemy;
			}
			Hashtable group = new Hashtable {
				{ "y_min", 0.0 }, { "y_max", 1.0 }, { "tact", 0 }, { "unit", new Hashtable { { "monster", aMonster } } },
				{ "aCallMons", new ArrayList() }, { "aSplitMons", new ArrayList() },
			};
			aArea.Add(new Hashtable { { "encountPos", 200 + wave * 500 }, { "group", new ArrayList { group } } });
		}
		Hashtable infoLevel = new Hashtable {
			{ "world", player.m_worldId }, { "area", player.m_areaId }, { "base", player.m_baseId }, { "toBase", player.m_baseId },
			{ "level", quest.m_level }, { "bgmMain", 1 }, { "bgmBattle", 1 }, { "bgmBoss", 1 },
			{ "routeName", quest.m_name }, { "fromName", string.Empty }, { "fromIconFile", string.Empty },
			{ "toName", string.Empty }, { "toIconFile", string.Empty }, { "bgMaxLength", 1224 + quest.m_aWave.Count * 500 },
		};
		res["quest"] = new Hashtable { { "info_path", quest.m_infoPath }, { "info_level", infoLevel }, { "aArea", aArea }, { "bUseHeal", quest.m_bUseHeal } };
		res["partyStatus"] = new Hashtable { { "moveSpeed", CARRIAGE_MOVE_SPEED } };
		// The levels each party monster may reach on the way (ProfileJourneyLevelup), as _gainExp raises them.
		ArrayList aLevelup = new ArrayList();
		foreach (ServerMonster mons in player.m_aMonster) {
			if (!mons.m_bParty) {
				continue;
			}
			ArrayList aLevel = new ArrayList();
			for (int level = mons.m_level + 1; level <= System.Math.Min(mons.m_level + 5, ServerPlayer.MONSTER_LEVEL_MAX); level++) {
				aLevel.Add(new Hashtable {
					{ "level", level }, { "exp", ServerPlayer.expOfLevel(level) }, { "HP", LEVELUP_HP }, { "MP", LEVELUP_MP },
					{ "Atk", LEVELUP_ATK }, { "Def", LEVELUP_DEF }, { "Int", LEVELUP_INT }, { "Agl", LEVELUP_AGL },
				});
			}
			aLevelup.Add(new Hashtable { { "id", mons.m_id }, { "aLevelup", aLevel } });
		}
		res["aLevelup"] = aLevelup;
		res["effectBG"] = 0;
		res["aMonsterList"] = player.monsterList();
		Hashtable userData = player.userData(now);
		res["userData"] = userData;
		res["move"] = player.m_move;
		res["moveRecoverTime"] = userData["moveRecoverTime"];
	}

	/// <summary>
	/// Takes the result that the client reports (monsters' HP, MP and death, the kills, the gold) and
	/// answers what ProfileJourneyResult reads: the enemies defeated (aDeadMonster, the result's kill
	/// count and icons), exp of the defeated enemies to the player and to each party monster that
	/// stands, what the cart gained (ProfileUser.setCarriageLevelup adds it), the player's new state.
	/// Logs what changed.
	/// </summary>
	private string _endBattle(ServerPlayer player, Hashtable req, Hashtable res, int now)
	{
		bool bWin = AScomp.toInt(req["questResult"]) == 0;
		int exp = 0;
		int gold = 0;
		ArrayList aDeadMonster = new ArrayList();
		string defeated = string.Empty;
		foreach (KeyValuePair<int, ServerEnemy> kill in _kills(player, req)) {
			exp += kill.Value.m_exp;
			gold += kill.Value.m_gold;
			aDeadMonster.Add(new Hashtable { { "uniqueId", kill.Key }, { "speciesId", kill.Value.m_speciesId } });
			defeated += " " + kill.Value.m_speciesId;
		}
		// The client reports the gold it picked up; no more than its kills can give.
		gold = System.Math.Min(System.Math.Max(AScomp.toInt(req["gold"]), 0), gold);
		int fallen = 0;
		List<ServerMonster> aStanding = new List<ServerMonster>();
		if (req["aMonsBattleResult"] is ArrayList) {
			foreach (Hashtable status in (ArrayList)req["aMonsBattleResult"]) {
				ServerMonster mons = player.findMonster(AScomp.toInt(status["id"]));
				if (mons == null) {
					continue;
				}
				mons.m_nowHp = System.Math.Min(System.Math.Max(AScomp.toInt(status["HP"]), 0), mons.m_hp);
				mons.m_nowMp = System.Math.Min(System.Math.Max(AScomp.toInt(status["MP"]), 0), mons.m_mp);
				mons.m_bDead = AScomp.toBoolean(status["bDead"]);
				if (mons.m_bDead) {
					fallen++;
				} else {
					aStanding.Add(mons);
				}
			}
		}
		ArrayList aLevelUpMonster = new ArrayList();
		foreach (ServerMonster mons in aStanding) {
			if (exp > 0) {
				aLevelUpMonster.Add(_gainExp(mons, exp));
			}
		}
		// The cart's figures before the player's exp (the party's exp is in already).
		Hashtable before = player.userData(now);
		ArrayList aCartExp = new ArrayList { ServerPlayer.expOfLevel(player.m_level) };
		player.m_exp += exp;
		while (player.m_exp >= ServerPlayer.expOfLevel(player.m_level + 1)) {
			player.m_level++;
			aCartExp.Add(ServerPlayer.expOfLevel(player.m_level));
		}
		aCartExp.Add(ServerPlayer.expOfLevel(player.m_level + 1));
		player.m_gold += gold;
		bool bScout = _offerScout(player, bWin, req);
		_dropBattle(player);

		Hashtable userData = player.userData(now);
		res["userData"] = userData;
		res["exp"] = exp;
		res["stamina"] = player.m_move;
		int[] gain = new int[4];
		string[] aKey = { "level", "cost", "entryMax", "limitMove" };
		for (int i = 0; i < aKey.Length; i++) {
			gain[i] = AScomp.toInt(userData[aKey[i]]) - AScomp.toInt(before[aKey[i]]);
		}
		res["cart"] = new Hashtable {
			{ "aExpNext", aCartExp }, { "level", gain[0] }, { "cost", gain[1] }, { "entryMax", gain[2] }, { "move", gain[3] },
		};
		res["rank"] = 0;
		res["bScout"] = bScout;
		res["aLevelUpMonster"] = aLevelUpMonster;
		res["aGetItem"] = new ArrayList();
		res["aTreasure"] = new ArrayList();
		res["aTreasureEffect"] = new ArrayList();
		res["aGetEquip"] = new ArrayList();
		res["aDeadMonster"] = aDeadMonster;
		res["aMonsterList"] = player.monsterList();
		return (bWin ? "won" : "lost") + ", exp +" + exp + ", gold +" + gold + " (" + player.m_gold + "), defeated " + aDeadMonster.Count + " (species" + defeated + "), level " + player.m_level
			+ " (cart +" + gain[0] + ", cost +" + gain[1] + ", entries +" + gain[2] + ", stamina cap +" + gain[3] + "), fallen " + fallen + (bScout ? ", scout offered" : string.Empty);
	}

	/// <summary>
	/// The enemies of the battle under way that the client reports defeated (aMonsKillInfo), in its
	/// order, by their ids.
	/// </summary>
	private static List<KeyValuePair<int, ServerEnemy>> _kills(ServerPlayer player, Hashtable req)
	{
		List<KeyValuePair<int, ServerEnemy>> aKill = new List<KeyValuePair<int, ServerEnemy>>();
		if (req["aMonsKillInfo"] is ArrayList) {
			foreach (Hashtable kill in (ArrayList)req["aMonsKillInfo"]) {
				ServerEnemy enemy;
				int id = AScomp.toInt(kill["uniqId"]);
				if (player.m_hBattleEnemy.TryGetValue(id, out enemy)) {
					aKill.Add(new KeyValuePair<int, ServerEnemy>(id, enemy));
				}
			}
		}
		return aKill;
	}

	/// <summary>
	/// The battle under way is over: its quest, enemies and journey are forgotten.
	/// </summary>
	private static void _dropBattle(ServerPlayer player)
	{
		player.m_battleQuest = null;
		player.m_hBattleEnemy.Clear();
		player.m_journeyToBaseId = -1;
		player.m_journeyRoute = null;
	}

	/// <summary>
	/// Adds exp to a monster, raising its level as the exp passes each level's mark; the entry of
	/// aLevelUpMonster (ProfileMonsterLevelup.setNetData): the levels and status it gained.
	/// </summary>
	private static Hashtable _gainExp(ServerMonster mons, int exp)
	{
		ArrayList aExpNext = new ArrayList { ServerPlayer.expOfLevel(mons.m_level) };
		int[] before = { mons.m_level, mons.m_hp, mons.m_mp, mons.m_atk, mons.m_def, mons.m_int, mons.m_agl };
		mons.m_exp += exp;
		while (mons.m_level < ServerPlayer.MONSTER_LEVEL_MAX && mons.m_exp >= ServerPlayer.expOfLevel(mons.m_level + 1)) {
			mons.m_level++;
			mons.m_hp += LEVELUP_HP;
			mons.m_mp += LEVELUP_MP;
			mons.m_atk += LEVELUP_ATK;
			mons.m_def += LEVELUP_DEF;
			mons.m_int += LEVELUP_INT;
			mons.m_agl += LEVELUP_AGL;
			aExpNext.Add(ServerPlayer.expOfLevel(mons.m_level));
		}
		aExpNext.Add(ServerPlayer.expOfLevel(mons.m_level + 1));
		return new Hashtable {
			{ "id", mons.m_id }, { "exp", exp }, { "aExpNext", aExpNext },
			{ "level", mons.m_level - before[0] }, { "HP", mons.m_hp - before[1] }, { "MP", mons.m_mp - before[2] },
			{ "Atk", mons.m_atk - before[3] }, { "Def", mons.m_def - before[4] }, { "Int", mons.m_int - before[5] }, { "Agl", mons.m_agl - before[6] },
			{ "rank", 0 }, { "maxLevel", 0 }, { "synthe", 0 },
		};
	}

	/// <summary>
	/// The event and level that a request names; null when there is none.
	/// </summary>
	private ServerEventLevel _findEventLevel(Hashtable req, out ServerEvent found)
	{
		found = m_aEvent.Find(e => e.m_eventId == AScomp.toInt(req["eventId"]));
		int level = AScomp.toInt(req["level"]);
		return (found != null && level >= 1 && level <= found.m_aLevel.Count) ? found.m_aLevel[level - 1] : null;
	}
}
