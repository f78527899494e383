// Stands in for the game's server, which is not rebuilt: the reinforce menu's answers, monster
// synthesis (2301, 2300), breeding (5901, 5900, 5902) and equipment synthesis (3300, 3301, 3302).
using System.Collections;
using System.Collections.Generic;

public partial class ServerProtocol
{
	// The rates that 2301 hands the client, and the exp a material of each rank gives: as
	// parameter/monsterSynth.xml, which the client's own formula reads.
	public const int SYNTH_EXP_RATE_PER = 50;
	public const int SYNTH_SAME_BONUS_PER = 20;
	public static readonly int[] SYNTH_RANK_EXP = { 100, 200, 400, 800, 1600, 3200, 6400, 12800 };

	/// <summary>
	/// 2301: the rates of this server (no campaign, no team, no metal bonus), and the monsters when asked.
	/// </summary>
	private void _answerSynthesizeIn(ServerPlayer player, Hashtable req, Hashtable res)
	{
		if (AScomp.toBoolean(req["bAllMonster"])) {
			res["aMonsterList"] = player.monsterList();
		}
		res["eventRatio"] = 1.0;
		res["teamRatio"] = 1.0;
		res["teamGreatSuccessProb"] = 0.0;
		res["aMetalExp"] = new ArrayList();
		res["expRatePer"] = SYNTH_EXP_RATE_PER;
		res["sameBonusPer"] = SYNTH_SAME_BONUS_PER;
	}

	/// <summary>
	/// 2300: the base gains the materials' exp (MonsterSynthesizeParamAdd's formula) and the levels
	/// it reaches; the materials are gone. Ratios other than this server's are refused.
	/// </summary>
	private void _answerSynthesize(ServerPlayer player, Hashtable req, Hashtable res)
	{
		bool bEventValid = AScomp.toDouble(req["eventRatio"]) == 1.0;
		bool bTeamValid = AScomp.toDouble(req["teamRatio"]) == 1.0;
		res["bEventRatioValid"] = bEventValid;
		res["bTeamRatioValid"] = bTeamValid;
		res["eventRatio"] = 1.0;
		res["teamRatio"] = 1.0;
		res["teamGreatSuccessProb"] = 0.0;
		res["bGreatSuccess"] = false;
		ServerMonster mons = player.findMonster(AScomp.toInt(req["baseId"]));
		List<ServerMonster> aMaterial = new List<ServerMonster>();
		foreach (object id in (req["aAddId"] as ArrayList) ?? new ArrayList()) {
			ServerMonster material = player.findMonster(AScomp.toInt(id));
			if (material != null && material != mons && !material.m_bLock && !aMaterial.Contains(material)) {
				aMaterial.Add(material);
			}
		}
		if (mons == null || aMaterial.Count == 0 || !bEventValid || !bTeamValid) {
			System.Console.WriteLine("GameServer: synthesis refused");
			return;
		}
		int exp = 0;
		foreach (ServerMonster material in aMaterial) {
			double gain = SYNTH_RANK_EXP[0] + material.m_exp * SYNTH_EXP_RATE_PER / 100.0;
			if (material.m_speciesId == mons.m_speciesId) {
				gain *= 1 + SYNTH_SAME_BONUS_PER / 100.0;
			}
			exp += (int)System.Math.Ceiling(System.Math.Round(gain, 3));
			player.m_aMonster.Remove(material);
		}
		res["levelUpMonster"] = _gainExp(mons, exp);
		mons.m_nowHp = mons.m_hp;
		mons.m_nowMp = mons.m_mp;
		res["monster"] = mons.toProfile();
		System.Console.WriteLine("GameServer: synthesis, monster " + mons.m_id + " +" + exp + " exp to level " + mons.m_level + ", " + aMaterial.Count + " material(s) gone");
	}

	/// <summary>
	/// 5901: the monsters when asked (the pairing list reads the whole farm).
	/// </summary>
	private void _answerCoupleIn(ServerPlayer player, Hashtable req, Hashtable res)
	{
		if (AScomp.toBoolean(req["bAllMonster"])) {
			res["aMonsterList"] = player.monsterList();
		}
		res["totalMonster"] = player.m_aMonster.Count;
	}

	/// <summary>
	/// 5900: two parents of one family at level 10 or more, of either sex, become a child of the
	/// one the client shows (baseId) at the higher level, with the parents' traits the client kept;
	/// its level cap rises by one a pairing (maxLevel, numCouple). The parents are gone and their
	/// equipment comes off. The level the client computed must be the higher one.
	/// </summary>
	private void _answerCouple(ServerPlayer player, Hashtable req, Hashtable res, int now)
	{
		ServerMonster female = player.findMonster(AScomp.toInt(req["breedId1"]));
		ServerMonster male = player.findMonster(AScomp.toInt(req["breedId2"]));
		ServerMonster look = player.findMonster(AScomp.toInt(req["baseId"]));
		if (female == null || male == null || female == male || (look != female && look != male)
				|| female.m_level < 10 || male.m_level < 10 || female.m_bLock || male.m_bLock
				|| female.m_speciesId != male.m_speciesId) {
			System.Console.WriteLine("GameServer: pairing refused");
			return;
		}
		int level = System.Math.Max(female.m_level, male.m_level);
		res["bAfterLevelValid"] = AScomp.toInt(req["afterLevel"]) == level;
		if (!AScomp.toBoolean(res["bAfterLevelValid"])) {
			System.Console.WriteLine("GameServer: pairing refused, level " + req["afterLevel"] + " is not " + level);
			return;
		}
		res["aEquip"] = new ArrayList { female.m_equipId, male.m_equipId };
		res["lastMaxLevel"] = _levelCapOf(female, male);
		player.m_aMonster.Remove(female);
		player.m_aMonster.Remove(male);
		ServerMonster child = ServerPlayer.createMonster(ServerPlayer.newMonsterId(), look.m_speciesId, level, now);
		child.m_numCouple = System.Math.Max(female.m_numCouple, male.m_numCouple) + 1;
		player.m_aMonster.Add(child);
		res["newMonster"] = child.toProfile();
		// The parents have no traits here, so none is inherited and none is new.
		res["aInheritTrait"] = new ArrayList();
		res["aNewTrait"] = new ArrayList();
		res["bAwakeLatentTrait"] = false;
		System.Console.WriteLine("GameServer: pairing, monsters " + female.m_id + " and " + male.m_id + " gone, monster " + child.m_id + " born at level " + level + ", level cap " + (ServerPlayer.MONSTER_LEVEL_MAX + child.m_numCouple));
	}

	private static int _levelCapOf(ServerMonster a, ServerMonster b)
	{
		return ServerPlayer.MONSTER_LEVEL_MAX + System.Math.Max(a.m_numCouple, b.m_numCouple);
	}

	/// <summary>
	/// 5902: the traits fixed for a newborn; the parents had none, so it keeps none. The monster as it stands.
	/// </summary>
	private void _answerCoupleTrait(ServerPlayer player, Hashtable req, Hashtable res)
	{
		ServerMonster mons = player.findMonster(AScomp.toInt(req["monsId"]));
		if (mons == null) {
			System.Console.WriteLine("GameServer: pairing traits refused");
			return;
		}
		res["mons"] = mons.toProfile();
		System.Console.WriteLine("GameServer: pairing traits, monster " + mons.m_id + " keeps " + ((req["aFixTraitId"] as ArrayList) ?? new ArrayList()).Count + " trait(s)");
	}

	// Equipment synthesis: which equipment (by its item id) may be the material of which bases, and
	// the status that each piece raises (hp, mp, atk, def, agl, int), as item/item_equip.xml gives
	// them (aSyntheEquipId; hpUp ... intUp).
	public static readonly Dictionary<int, int[]> EQUIP_SYNTHE_BASES = new Dictionary<int, int[]> { { 1, new[] { 1 } } };
	public static readonly Dictionary<int, int[]> EQUIP_STATUS_UP = new Dictionary<int, int[]> { { 1, new[] { 5, 0, 0, 3, 0, 0 } } };
	public const int EQUIP_AUGMENT_MAX = 3;

	/// <summary>
	/// The price of a synthesis (EquipSynthesisItemSelect.phaseCheck): 500 gold below +3, 1000 from there.
	/// </summary>
	public static int equipSynthePrice(ServerEquip equip)
	{
		return equip.m_aAugment.Count < 3 ? 500 : 1000;
	}

	/// <summary>
	/// 3300: the material goes into the base, which gains the material's highest status raise as an
	/// augment (a +1); the price is paid. A fourth augment is held over (overAugId, overAugValue)
	/// until 3301 says which one to drop.
	/// </summary>
	private void _answerEquipSynthesize(ServerPlayer player, Hashtable req, Hashtable res)
	{
		ServerEquip equip = player.findEquip(AScomp.toInt(req["baseId"]));
		ServerEquip material = player.findEquip(AScomp.toInt(req["addId"]));
		int[] aBase;
		if (equip == null || material == null || equip == material || player.m_overAugment != null
				|| !EQUIP_SYNTHE_BASES.TryGetValue(material.m_itemId, out aBase) || System.Array.IndexOf(aBase, equip.m_itemId) < 0
				|| player.m_gold < equipSynthePrice(equip)) {
			System.Console.WriteLine("GameServer: equipment synthesis refused");
			return;
		}
		int price = equipSynthePrice(equip);
		player.m_gold -= price;
		player.m_aEquip.Remove(material);
		foreach (ServerMonster mons in player.m_aMonster) {
			if (mons.m_equipId == material.m_id) {
				mons.m_equipId = -1;
			}
		}
		int[] up = EQUIP_STATUS_UP[material.m_itemId];
		int type = 0;
		for (int i = 1; i < up.Length; i++) {
			if (up[i] > up[type]) {
				type = i;
			}
		}
		int[] augment = { type, up[type] };
		res["overAugId"] = -1;
		res["overAugValue"] = -1;
		if (equip.m_aAugment.Count < EQUIP_AUGMENT_MAX) {
			equip.m_aAugment.Add(augment);
		} else {
			player.m_overAugment = augment;
			player.m_overAugmentEquipId = equip.m_id;
			res["overAugId"] = augment[0];
			res["overAugValue"] = augment[1];
		}
		res["createEquip"] = equip.toProfile();
		res["gold"] = player.m_gold;
		System.Console.WriteLine("GameServer: equipment synthesis, equipment " + material.m_id + " gone into equipment " + equip.m_id + " (+" + equip.m_aAugment.Count + "), " + price + " gold spent, " + player.m_gold + " left");
	}

	/// <summary>
	/// 3301: removes the augments at the given indexes from the base at 500 gold each; after a
	/// synthesis with a fourth augment held over (bOverAug), the one index says which of the four
	/// goes, free.
	/// </summary>
	private void _answerEquipSynthesizeReset(ServerPlayer player, Hashtable req, Hashtable res)
	{
		ServerEquip equip = player.findEquip(AScomp.toInt(req["baseId"]));
		bool bOverAug = AScomp.toBoolean(req["bOverAug"]);
		List<int> aIndex = new List<int>();
		foreach (object index in (req["aDeleteIdx"] as ArrayList) ?? new ArrayList()) {
			aIndex.Add(AScomp.toInt(index));
		}
		List<int[]> aAugment = equip == null ? null : new List<int[]>(equip.m_aAugment);
		if (bOverAug && equip != null && player.m_overAugmentEquipId == equip.m_id && player.m_overAugment != null) {
			aAugment.Add(player.m_overAugment);
		}
		int price = bOverAug ? 0 : 500 * aIndex.Count;
		if (equip == null || aIndex.Count == 0 || (bOverAug && aAugment.Count <= EQUIP_AUGMENT_MAX) || player.m_gold < price
				|| aIndex.Exists(i => i < 0 || i >= aAugment.Count)) {
			System.Console.WriteLine("GameServer: equipment augment removal refused");
			return;
		}
		aIndex.Sort();
		for (int i = aIndex.Count - 1; i >= 0; i--) {
			aAugment.RemoveAt(aIndex[i]);
		}
		equip.m_aAugment = aAugment;
		player.m_overAugment = null;
		player.m_gold -= price;
		res["createEquip"] = equip.toProfile();
		res["gold"] = player.m_gold;
		System.Console.WriteLine("GameServer: equipment augment removal, equipment " + equip.m_id + " keeps " + aAugment.Count + " augment(s), " + price + " gold spent");
	}

	/// <summary>
	/// 3302: the augment held over by the last synthesis, for the choice of the one to drop.
	/// </summary>
	private void _answerEquipSynthesizeResume(ServerPlayer player, Hashtable res)
	{
		if (player.m_overAugment == null) {
			System.Console.WriteLine("GameServer: equipment synthesis resume refused, nothing held over");
			return;
		}
		res["uniqId"] = player.m_overAugmentEquipId;
		res["overAugId"] = player.m_overAugment[0];
		res["overAugValue"] = player.m_overAugment[1];
		System.Console.WriteLine("GameServer: equipment synthesis resume, equipment " + player.m_overAugmentEquipId);
	}
}

/// <summary>
/// A piece of equipment in the bag: its item id (item_equip.xml) and its augments (type, value).
/// </summary>
public class ServerEquip
{
	public int m_id;
	public int m_itemId;
	public int m_getDate;
	public List<int[]> m_aAugment = new List<int[]>();

	/// <summary>
	/// The keys that ProfileEquip.setProfile reads.
	/// </summary>
	public Hashtable toProfile()
	{
		ArrayList aAugment = new ArrayList();
		foreach (int[] augment in m_aAugment) {
			aAugment.Add(new Hashtable { { "type", augment[0] }, { "value", augment[1] } });
		}
		return new Hashtable { { "uniqueId", m_id }, { "equipInfoId", m_itemId }, { "aAugments", aAugment }, { "getDate", m_getDate } };
	}
}

public partial class ServerPlayer
{
	public List<ServerEquip> m_aEquip = new List<ServerEquip>();
	public int m_nextEquipId = 1;
	// The augment that the last synthesis could not fit, until 3301 says which one goes.
	public int[] m_overAugment;
	public int m_overAugmentEquipId;

	public ServerEquip addEquip(int itemId, int now)
	{
		ServerEquip equip = new ServerEquip { m_id = m_nextEquipId++, m_itemId = itemId, m_getDate = now };
		m_aEquip.Add(equip);
		return equip;
	}

	public ServerEquip findEquip(int id)
	{
		return m_aEquip.Find(e => e.m_id == id);
	}

	public ArrayList equipList()
	{
		ArrayList list = new ArrayList();
		foreach (ServerEquip equip in m_aEquip) {
			list.Add(equip.toProfile());
		}
		return list;
	}
}
