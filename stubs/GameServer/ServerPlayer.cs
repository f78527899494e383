// Stands in for the game's server, which is not rebuilt: one player's state, kept in memory, and the
// profile tables that the client's Profile* classes read from it.
using System.Collections;
using System.Collections.Generic;

public class ServerMonster
{
	public int m_id;
	public int m_speciesId;
	public string m_nick = string.Empty;
	public int m_level = 1;
	public int m_exp;
	public int m_hp;
	public int m_mp;
	public int m_atk;
	public int m_def;
	public int m_agl;
	public int m_int;
	public int m_nowHp;
	public int m_nowMp;
	public bool m_bDead;
	public bool m_bParty;
	public bool m_bLock;
	public int m_formationX;
	public int m_formationY;
	public int m_strategy;
	public int m_bornTime;
	public int m_equipId = -1;
	public int m_numCouple;
	public ArrayList m_aPermit = new ArrayList();
	public List<int> m_aSkillId = new List<int>();

	/// <summary>
	/// The keys that ProfileMonster.setProfile reads.
	/// </summary>
	public Hashtable toProfile()
	{
		Hashtable status = _status(m_hp, m_mp, m_atk, m_def, m_agl, m_int);
		Hashtable max = _status(m_hp * 4, m_mp * 4, m_atk * 4, m_def * 4, m_agl * 4, m_int * 4);
		ArrayList aSkill = new ArrayList();
		foreach (int skillId in m_aSkillId) {
			aSkill.Add(new Hashtable { { "id", skillId }, { "level", 1 }, { "roots", 0 } });
		}
		Hashtable data = new Hashtable {
			{ "id", m_id }, { "speciesId", m_speciesId }, { "nick", m_nick },
			{ "level", m_level }, { "maxLevel", ServerPlayer.MONSTER_LEVEL_MAX + m_numCouple }, { "rank", 0 }, { "capRank", 0 },
			{ "cost", 1 + m_level / 10 }, { "sex", m_id % 2 }, { "familyId", m_speciesId },
			{ "numCouple", m_numCouple }, { "numSynthe", 0 }, { "bornTime", m_bornTime },
			{ "exp", m_exp }, { "nextExp", ServerPlayer.expOfLevel(m_level + 1) }, { "preExp", ServerPlayer.expOfLevel(m_level) },
			{ "HP", m_hp }, { "MP", m_mp }, { "Atk", m_atk }, { "Def", m_def }, { "Agl", m_agl }, { "Int", m_int },
			{ "Crt", 0.0 }, { "Ddg", 0.0 },
			{ "bonus", _status(0, 0, 0, 0, 0, 0) }, { "statusMax", max },
			{ "aParameterDetail", new ArrayList { status, _status(0, 0, 0, 0, 0, 0) } },
			{ "strategy", m_strategy }, { "formationX", (double)m_formationX }, { "formationY", (double)m_formationY },
			{ "bCarriageParty", m_bParty }, { "bDead", m_bDead }, { "bLock", m_bLock }, { "bNew", false },
			{ "bBoss", false }, { "bTrans", false }, { "bNotArrow", false }, { "bCarriageTarget", false },
			{ "bEggMons", false }, { "bSlarin", false }, { "tension", 0 },
			{ "aSkill", aSkill }, { "aPermitSkill", m_aPermit }, { "equipId", m_equipId }, { "aTrait", new ArrayList() },
			{ "nowHP", m_nowHp }, { "nowMP", m_nowMp },
		};
		return data;
	}

	private static Hashtable _status(int hp, int mp, int atk, int def, int agl, int intel)
	{
		return new Hashtable { { "HP", hp }, { "MP", mp }, { "Atk", atk }, { "Def", def }, { "Agl", agl }, { "Int", intel }, { "Crt", 0.0 }, { "Ddg", 0.0 } };
	}
}

public class ServerItem
{
	public int m_category;
	public int m_id;
	public int m_num;

	public ServerItem(int category, int id, int num)
	{
		m_category = category;
		m_id = id;
		m_num = num;
	}

	/// <summary>
	/// The keys that ProfileItemInventory.setProfile reads.
	/// </summary>
	public Hashtable toProfile()
	{
		return new Hashtable { { "category", m_category }, { "id", m_id }, { "num", m_num }, { "expireDate", 0 }, { "latestAdd", 0 } };
	}
}

public partial class ServerPlayer
{
	public const int MONSTER_LEVEL_MAX = 50;
	public const int NAME_LENGTH_MAX = 8;

	public string m_userId;
	public string m_uuid;
	public string m_name = string.Empty;
	public int m_level = 1;
	public int m_exp;
	public int m_gold = 500;
	public int m_gem;
	public int m_move = 30;
	public int m_limitMove = 30;
	public int m_worldId = 1;
	public int m_areaId = 1;
	public int m_baseId = 1;
	public int m_createTime;
	public int m_resumeType;
	public int m_battleSpeed = 1;
	public bool m_bBattleMpFull;
	public string m_deviceToken;
	public bool m_bTutorialOff;
	public int m_characterIconId;
	public int m_titleId;
	public string m_introduction = string.Empty;
	public int m_birthYear;
	public int m_birthMonth;
	public int m_monsterExtend;
	public int m_equipExtend;
	public Dictionary<uint, int> m_hEndEvent = new Dictionary<uint, int>();
	// Monster ids are the server's own, one sequence for all players as a database keeps them: a battle
	// sets the player's party against a member's (CaravanBattle), and its monsters are told apart by id.
	private static int s_nextMonsterId = 1;
	/// <summary>A new monster's id: the next of the one sequence.</summary>
	public static int newMonsterId() { return s_nextMonsterId++; }
	/// <summary>Moves the sequence past an id that a saved monster holds.</summary>
	public static void keepMonsterId(int id) { s_nextMonsterId = System.Math.Max(s_nextMonsterId, id + 1); }
	public bool[] m_aSystemSwitch = new bool[ConstDefine.NUM_SYSTEM_SWITCH];
	public int[] m_carriage = { 1, 2, 3 };	// proof, carriar, wheel (item category CARRIAGE)
	public List<ServerMonster> m_aMonster = new List<ServerMonster>();
	public List<ServerItem> m_aItem = new List<ServerItem>();

	public ServerPlayer(string userId, string uuid, int now)
	{
		m_userId = userId;
		m_uuid = uuid;
		m_createTime = now;
		// A new player sets out with two monsters in the carriage, four in the farm and a few herbs.
		addMonster(1, 5, true, now);
		addMonster(2, 3, true, now);
		// In the farm: a spare one for the party, two of one family at level 10 to breed, and one to synthesize.
		addMonster(3, 4, false, now);
		addMonster(1, 10, false, now);
		addMonster(1, 10, false, now);
		addMonster(2, 1, false, now);
		m_aItem.Add(new ServerItem(ConstDefine.ITEM_CATEGORY_CONSUME, 0, 3));	// the herb is item 0 (HpAlmostCommand)
		// Two Leather Collars, which item_equip.xml lets combine.
		addEquip(1, now);
		addEquip(1, now);
		// and the first character icons and title (parameter/IconList.xml, Title.xml).
		m_hIcon[0] = m_hIcon[1] = m_hTitle[0] = now;
		addWelcomeMails(now);
	}

	public int monsterMax()
	{
		return 20 + m_level + m_monsterExtend;
	}

	public int equipMax()
	{
		return 20 + m_equipExtend;
	}

	/// <summary>
	/// Whole years since the registered birth month; -1 while none is registered.
	/// </summary>
	public int age()
	{
		if (m_birthYear <= 0) {
			return -1;
		}
		System.DateTime today = System.DateTime.UtcNow;
		int age = today.Year - m_birthYear;
		return (today.Month < m_birthMonth) ? age - 1 : age;
	}

	public static int expOfLevel(int level)
	{
		return (level - 1) * (level - 1) * 10;
	}

	public ServerMonster addMonster(int speciesId, int level, bool bParty, int now)
	{
		ServerMonster mons = createMonster(newMonsterId(), speciesId, level, now);
		mons.m_bParty = bParty;
		// A place on the field (x before BattleMonster's tactical scaling, y between 317 and 512):
		// the first three side by side at the front, the next rows behind them.
		mons.m_formationX = 240 - 60 * (m_aMonster.Count / 3);
		mons.m_formationY = 360 + 50 * (m_aMonster.Count % 3);
		m_aMonster.Add(mons);
		return mons;
	}

	/// <summary>
	/// The skills of each species, as parameter/MonsterParameter.xml names them (defSkillIds); a species
	/// that names none (the carriage, the treasure box) is not here.
	/// </summary>
	public static readonly Dictionary<int, int[]> SPECIES_SKILLS = new Dictionary<int, int[]> {
		{ 1, new[] { 1 } }, { 2, new[] { 2 } }, { 3, new[] { 3 } }, { 4, new[] { 3 } }, { 445, new[] { 1 } },
	};

	public static ServerMonster createMonster(int id, int speciesId, int level, int now)
	{
		ServerMonster mons = new ServerMonster();
		mons.m_id = id;
		mons.m_speciesId = speciesId;
		mons.m_level = level;
		mons.m_exp = expOfLevel(level);
		// Status grows with the level from a base that the species id varies a little.
		mons.m_hp = 20 + level * 6 + speciesId;
		mons.m_mp = 5 + level * 2;
		mons.m_atk = 8 + level * 3 + speciesId % 3;
		mons.m_def = 6 + level * 2;
		mons.m_agl = 5 + level * 2 + speciesId % 2;
		mons.m_int = 4 + level * 2;
		mons.m_nowHp = mons.m_hp;
		mons.m_nowMp = mons.m_mp;
		mons.m_bornTime = now;
		int[] aSkillId;
		if (SPECIES_SKILLS.TryGetValue(speciesId, out aSkillId)) {
			mons.m_aSkillId.AddRange(aSkillId);
		}
		return mons;
	}

	public ServerMonster findMonster(int id)
	{
		return m_aMonster.Find(m => m.m_id == id);
	}

	public ArrayList systemSwitchList()
	{
		ArrayList list = new ArrayList();
		foreach (bool flag in m_aSystemSwitch) {
			list.Add(flag);
		}
		return list;
	}

	public ArrayList monsterList()
	{
		ArrayList list = new ArrayList();
		foreach (ServerMonster mons in m_aMonster) {
			list.Add(mons.toProfile());
		}
		return list;
	}

	public ArrayList itemList()
	{
		ArrayList list = new ArrayList();
		foreach (ServerItem item in m_aItem) {
			list.Add(item.toProfile());
		}
		return list;
	}

	private static Hashtable _part(int id)
	{
		return new Hashtable { { "category", ConstDefine.ITEM_CATEGORY_CARRIAGE }, { "id", id } };
	}

	/// <summary>
	/// The keys that ProfileUser.setCarriageProfile reads; toBaseId is where a journey under way heads
	/// (the journey that a login resumes sets out for it again).
	/// </summary>
	public Hashtable userData(int now)
	{
		int partyCost = 0;
		foreach (ServerMonster mons in m_aMonster) {
			if (mons.m_bParty) {
				partyCost += 1 + mons.m_level / 10;
			}
		}
		return new Hashtable {
			{ "name", m_name }, { "level", m_level }, { "honor", 0 },
			{ "entryMax", 3 + m_level / 10 }, { "monsterMax", monsterMax() }, { "cost", 10 + m_level + partyCost },
			{ "move", m_move }, { "limitMove", m_limitMove }, { "moveHealSec", 300 },
			{ "moveRecoverTime", now + (m_limitMove - m_move) * 300 },
			{ "equipMax", equipMax() }, { "gold", m_gold }, { "exp", m_exp },
			{ "nextExp", expOfLevel(m_level + 1) }, { "prevExp", expOfLevel(m_level) },
			{ "toBaseId", (m_journeyToBaseId >= 0) ? m_journeyToBaseId : m_baseId }, { "totalDays", (now - m_createTime) / 86400 + 1 },
			{ "characterIconId", m_characterIconId }, { "titleId", m_titleId }, { "createTime", m_createTime },
			{ "toolCarriage", 0 }, { "churchCarriage", 0 },
			{ "carriage", new Hashtable { { "proof", _part(m_carriage[0]) }, { "carriar", _part(m_carriage[1]) }, { "wheel", _part(m_carriage[2]) } } },
			{ "worldId", m_worldId }, { "areaId", m_areaId }, { "baseId", m_baseId },
		};
	}

	/// <summary>
	/// The keys that ProfileUser.setProfile reads, with userData for setCarriageProfile.
	/// </summary>
	public void addProfile(Hashtable res, int now)
	{
		res["userId"] = m_userId;
		res["userData"] = userData(now);
		res["aItemList"] = itemList();
		res["aEquipItem"] = equipList();
		res["aEquippedId"] = new ArrayList();
		res["aMonsterList"] = monsterList();
		res["totalMonster"] = m_aMonster.Count;
		res["miniMap"] = new Hashtable { { "aRoad", new ArrayList() } };
		// The menus this game offers (ProfileUser.getGameSetting): invitation, gift codes, licences, credits, help.
		res["aGameSetting"] = new ArrayList { true, true, true, true, true };
	}
}
