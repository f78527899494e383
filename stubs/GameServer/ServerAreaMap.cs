// Stands in for the game's server, which is not rebuilt: the story parade's area map. The game's
// content (one world of two areas: towns and field camps joined by routes, one route with a boss) is
// kept here in one place, with the answers that read it: the area the player stands in (1100), the wing
// move (2700) and the boss check (5300).
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One camp of an area: a town (type 1) or a field camp (type 3), the routes that leave it
/// (to camp id, route id), and for a town its facilities.
/// </summary>
public class ServerCamp
{
	public const int TYPE_TOWN = 1;
	public const int TYPE_FIELD = 3;

	public int m_id;
	public string m_name;
	public int m_type;
	public string m_icon;
	public int[][] m_aConnect;
	public ArrayList m_aFacilities = new ArrayList();
	public int[] m_move;	// a field camp's way on to another area: world, area, camp (AreaCampInField)
}

/// <summary>
/// A route between two camps: its level, waves and, for a boss route, the boss (bossInfo).
/// </summary>
public class ServerRoute
{
	public int m_id;
	public string m_name;
	public int m_level;
	public int m_waveNum;
	public int m_averageLv;
	public Hashtable m_bossInfo;
}

public class ServerArea
{
	public int m_worldId;
	public int m_areaId;
	public string m_name;
	public string m_fileName;
	public int m_areaType;	// 0 town map, 1 field map
	public int m_bgm;
	public List<ServerCamp> m_aCamp = new List<ServerCamp>();
	public List<ServerRoute> m_aRoute = new List<ServerRoute>();

	public static int placeId(int world, int area, int baseId)
	{
		return ((world & 0xff) << 16) | ((area & 0xff) << 8) | (baseId & 0xff);
	}

	public ServerCamp findCamp(int baseId)
	{
		return m_aCamp.Find(c => c.m_id == baseId);
	}

	/// <summary>
	/// The game's content: map/world_list.xml names these two areas, and parameter/areaCampList.xml
	/// their towns, field camps and routes.
	/// </summary>
	public static readonly List<ServerArea> WORLD = new List<ServerArea> {
		new ServerArea {
			m_worldId = 1, m_areaId = 1, m_name = "Harbor Coast", m_fileName = "w01_a01.swf", m_areaType = 0, m_bgm = 3,
			m_aCamp = {
				new ServerCamp { m_id = 1, m_name = "Harbor Town", m_type = ServerCamp.TYPE_TOWN, m_icon = "town01.swf",
					m_aConnect = new[] { new[] { 2, 1 } }, m_aFacilities = ServerArea.townFacilities() },
				new ServerCamp { m_id = 2, m_name = "Green Plains", m_type = ServerCamp.TYPE_FIELD, m_icon = "camp01.swf",
					m_aConnect = new[] { new[] { 1, 1 }, new[] { 3, 2 } }, m_move = new[] { 1, 2, 2 } },
				new ServerCamp { m_id = 3, m_name = "Old Well", m_type = ServerCamp.TYPE_FIELD, m_icon = "camp01.swf",
					m_aConnect = new[] { new[] { 2, 2 } }, m_move = new[] { 1, 2, 2 } },
			},
			m_aRoute = {
				new ServerRoute { m_id = 1, m_name = "Plains Road", m_level = 1, m_waveNum = 2, m_averageLv = 3 },
				new ServerRoute { m_id = 2, m_name = "Well Path", m_level = 2, m_waveNum = 1, m_averageLv = 6,
					m_bossInfo = new Hashtable { { "bossId", 1 }, { "speciesId", 3 }, { "level", 8 }, { "bShadow", false } } },
			},
		},
		new ServerArea {
			m_worldId = 1, m_areaId = 2, m_name = "Misty Hills", m_fileName = "w01_a02.swf", m_areaType = 1, m_bgm = 3,
			m_aCamp = {
				new ServerCamp { m_id = 1, m_name = "Hill Village", m_type = ServerCamp.TYPE_TOWN, m_icon = "town01.swf",
					m_aConnect = new[] { new[] { 2, 1 } }, m_aFacilities = ServerArea.townFacilities() },
				new ServerCamp { m_id = 2, m_name = "Misty Woods", m_type = ServerCamp.TYPE_FIELD, m_icon = "camp01.swf",
					m_aConnect = new[] { new[] { 1, 1 } }, m_move = new[] { 1, 1, 2 } },
			},
			m_aRoute = {
				new ServerRoute { m_id = 1, m_name = "Woods Trail", m_level = 3, m_waveNum = 2, m_averageLv = 8 },
			},
		},
	};

	/// <summary>
	/// The facilities of a town (AreaCampFacilitiesProfile.setProfile, AreaMapCityMenu): 1 item shop
	/// (its wares, price -1: the item's own price), 2 church, 4 bar, 8 inn, 9 lottery (its prizes and
	/// draw times), 10 port (its crossings).
	/// </summary>
	public static ArrayList townFacilities()
	{
		return new ArrayList {
			_facility(1, "EventBG_ItemShop001.swf", "Merchant.swf", "Merchant", new Hashtable { { "aItem", new ArrayList {
				new Hashtable { { "category", ConstDefine.ITEM_CATEGORY_CONSUME }, { "id", 0 }, { "price", -1 } },
				new Hashtable { { "category", ConstDefine.ITEM_CATEGORY_CONSUME }, { "id", 2 }, { "price", -1 } },
				new Hashtable { { "category", ConstDefine.ITEM_CATEGORY_CONSUME }, { "id", ServerLottery.TICKET_ID }, { "price", -1 } },
				new Hashtable { { "category", ConstDefine.ITEM_CATEGORY_MEAT }, { "id", 0 }, { "price", -1 } },
			} } }),
			_facility(2, "EventBG_Church001.swf", "Priest.swf", "Priest", null),
			_facility(4, "Pub.swf", "Bartender.swf", "Bartender", null),
			_facility(8, "EventBG_Inn001.swf", "Innkeeper.swf", "Innkeeper", null),
			_facility(9, "EventBG_Bar001.swf", "Arakure.swf", "Lottery Man", new Hashtable { { "lotoInfo", ServerLottery.lotoInfo() } }),
			_facility(10, "EventBG_Bar001.swf", "Arakure.swf", "Sailor", new Hashtable { { "aMove", new ArrayList {
				new Hashtable { { "id", 1 }, { "worldId", 1 }, { "areaId", 2 }, { "campId", 1 }, { "areaName", "Misty Hills" },
					{ "icon", string.Empty }, { "title", "Hill Village" }, { "periodPlaceId", -1 } },
			} } }),
		};
	}

	private static Hashtable _facility(int id, string backSwf, string charSwf, string charName, Hashtable extra)
	{
		Hashtable facility = new Hashtable { { "id", id }, { "backSwf", backSwf }, { "charSwf", charSwf }, { "charName", charName }, { "messageSetNo", 1 } };
		if (extra != null) {
			foreach (DictionaryEntry entry in extra) {
				facility[entry.Key] = entry.Value;
			}
		}
		return facility;
	}

	public static ServerArea find(int worldId, int areaId)
	{
		return WORLD.Find(a => a.m_worldId == worldId && a.m_areaId == areaId);
	}

	/// <summary>
	/// The keys that AreaProfile.setProfile reads; the player's own base camp also gets its town's
	/// details (AreaCampProfile.setProfile).
	/// </summary>
	public Hashtable toProfile(ServerPlayer player)
	{
		ArrayList aCamp = new ArrayList();
		foreach (ServerCamp camp in m_aCamp) {
			ArrayList aConnect = new ArrayList();
			foreach (int[] connect in camp.m_aConnect) {
				aConnect.Add(new Hashtable { { "id", connect[0] }, { "condition", 1 }, { "routeId", connect[1] } });
			}
			Hashtable data = new Hashtable {
				{ "id", camp.m_id }, { "name", camp.m_name }, { "condition", 1 }, { "type", camp.m_type },
				{ "moveFlag", 0 }, { "aConnect", aConnect }, { "icon", camp.m_icon },
			};
			if (camp.m_type == ServerCamp.TYPE_TOWN) {
				data["townInfo"] = new Hashtable {
					{ "chrNum", 2 }, { "chrMes", camp.m_name }, { "bgm", m_bgm }, { "image", 0 }, { "inScript", 0 },
					{ "aFacilities", camp.m_aFacilities },
				};
			}
			aCamp.Add(data);
		}
		// The field camps' ways on (AreaMoveProfile): the camp's id, where it leads, the arrow's label.
		ArrayList aMove = new ArrayList();
		foreach (ServerCamp camp in m_aCamp) {
			if (camp.m_move != null) {
				ServerArea to = ServerArea.find(camp.m_move[0], camp.m_move[1]);
				aMove.Add(new Hashtable {
					{ "id", camp.m_id }, { "worldId", camp.m_move[0] }, { "areaId", camp.m_move[1] }, { "campId", camp.m_move[2] },
					{ "areaName", to.m_name }, { "icon", "next" }, { "title", to.m_name }, { "bSameBgm", to.m_bgm == m_bgm },
				});
			}
		}
		return new Hashtable {
			{ "id", m_areaId }, { "name", m_name }, { "filename", m_fileName }, { "campImage", "areaMapCamp.swf" },
			{ "bInit", false }, { "movePrev", player.m_baseId }, { "bgm", m_bgm }, { "bDestruct", false },
			{ "areaType", m_areaType }, { "cameraType", 0 },
			{ "aCamp", aCamp }, { "aRoute", routeList(player) }, { "aDungeon", new ArrayList() }, { "aMove", aMove },
			{ "aRecovery", new ArrayList() },
		};
	}

	/// <summary>The area's routes, each with its boss while the player has not beaten it.</summary>
	public ArrayList routeList(ServerPlayer player)
	{
		ArrayList aRoute = new ArrayList();
		foreach (ServerRoute route in m_aRoute) {
			Hashtable data = new Hashtable {
				{ "id", route.m_id }, { "name", route.m_name }, { "level", route.m_level },
				{ "bEvent", false }, { "waveNum", route.m_waveNum }, { "averageLv", route.m_averageLv },
			};
			if (player.bossStands(route)) {
				data["bossInfo"] = route.m_bossInfo;
			}
			aRoute.Add(data);
		}
		return aRoute;
	}
}

public partial class ServerPlayer
{
	/// <summary>The bosses (bossId) that the player has beaten: their routes are open roads.</summary>
	public List<int> m_aBeatenBoss = new List<int>();

	/// <summary>Whether the route has a boss that the player has not beaten.</summary>
	public bool bossStands(ServerRoute route)
	{
		return route.m_bossInfo != null && !m_aBeatenBoss.Contains(AScomp.toInt(route.m_bossInfo["bossId"]));
	}

	/// <summary>
	/// The places the wing takes the carriage to: every town of the world.
	/// </summary>
	public ArrayList wingMoveList()
	{
		ArrayList list = new ArrayList();
		foreach (ServerArea area in ServerArea.WORLD) {
			foreach (ServerCamp camp in area.m_aCamp) {
				if (camp.m_type == ServerCamp.TYPE_TOWN) {
					list.Add(ServerArea.placeId(area.m_worldId, area.m_areaId, camp.m_id));
				}
			}
		}
		return list;
	}
}

public partial class ServerProtocol
{
	/// <summary>
	/// 1100: the area the player stands in, with the player's carriage, wing places and monsters.
	/// </summary>
	private void _answerAreaMap(ServerPlayer player, Hashtable res, int now)
	{
		ServerArea area = ServerArea.find(player.m_worldId, player.m_areaId);
		_addArea(player, res, now);
		_addWingMove(player, res);
		System.Console.WriteLine("GameServer: area map " + player.m_worldId + "-" + player.m_areaId + " (" + area.m_name + "), at camp " + player.m_baseId + " (" + area.findCamp(player.m_baseId).m_name + ")");
	}

	/// <summary>
	/// 2700: the wing takes the carriage to a camp of the world; a destination of -1, or one that is
	/// no camp of the world, stays where the carriage is. Within the area the answer carries the
	/// player's carriage and the area (AreaMap._cbRecieveWingMove lays it over the map); to another
	/// area it carries neither, and the next map asks for the new area (1100).
	/// </summary>
	private void _answerWingMove(ServerPlayer player, Hashtable req, Hashtable res, int now)
	{
		int world = AScomp.toInt(req["toWorld"]);
		int areaId = AScomp.toInt(req["toArea"]);
		int baseId = AScomp.toInt(req["toBp"]);
		ServerArea area = ServerArea.find(world, areaId);
		bool bSameArea = true;
		if (area != null && area.findCamp(baseId) != null) {
			bSameArea = world == player.m_worldId && areaId == player.m_areaId;
			player.m_worldId = world;
			player.m_areaId = areaId;
			player.m_baseId = baseId;
			System.Console.WriteLine("GameServer: wing move to " + world + "-" + areaId + " camp " + baseId + " (" + area.findCamp(baseId).m_name + ")");
		} else {
			System.Console.WriteLine("GameServer: wing move stays at " + player.m_worldId + "-" + player.m_areaId + " camp " + player.m_baseId);
		}
		if (bSameArea) {
			_addArea(player, res, now);
		}
		_addWingMove(player, res);
	}

	/// <summary>The area the player stands in, with the player's carriage and monsters.</summary>
	private static void _addArea(ServerPlayer player, Hashtable res, int now)
	{
		foreach (DictionaryEntry entry in ServerArea.find(player.m_worldId, player.m_areaId).toProfile(player)) {
			res[entry.Key] = entry.Value;
		}
		res["userData"] = player.userData(now);
		res["aMonsterList"] = player.monsterList();
	}

	/// <summary>The wing's places, the mini map's roads and the mail flag.</summary>
	private static void _addWingMove(ServerPlayer player, Hashtable res)
	{
		res["aWingMove"] = player.wingMoveList();
		res["miniMap"] = new Hashtable { { "aRoad", new ArrayList() } };
		res["bNewMail"] = false;
	}

	/// <summary>
	/// 5300: status true while the boss on the way to the camp still stands (the boss battle
	/// starts); once beaten, status false and the area's routes without it.
	/// </summary>
	private void _answerBossCheck(ServerPlayer player, Hashtable req, Hashtable res)
	{
		int bossId = AScomp.toInt(req["bossId"]);
		bool bStands = !player.m_aBeatenBoss.Contains(bossId);
		res["status"] = bStands;
		res["aRoute"] = bStands ? new ArrayList() : ServerArea.find(player.m_worldId, player.m_areaId).routeList(player);
		System.Console.WriteLine("GameServer: boss check, boss " + bossId + (bStands ? " stands" : " beaten") + ", to camp " + AScomp.toInt(req["toId"]));
	}
}
