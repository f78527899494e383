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
		res["levelUpMonster"] = player.gainExp(mons, exp);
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
		ServerMonster child = ServerPlayer.createMonster(player.m_nextMonsterId++, look.m_speciesId, level, now);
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
}

public partial class ServerPlayer
{
	/// <summary>
	/// Adds exp to a monster and raises its level (and status) by each threshold it passes; the
	/// level-up that ProfileMonsterLevelup.setNetData reads.
	/// </summary>
	public Hashtable gainExp(ServerMonster mons, int exp)
	{
		int level = mons.m_level;
		ArrayList aExpNext = new ArrayList { expOfLevel(level) };
		mons.m_exp += exp;
		while (mons.m_level < MONSTER_LEVEL_MAX && mons.m_exp >= expOfLevel(mons.m_level + 1)) {
			mons.m_level++;
			aExpNext.Add(expOfLevel(mons.m_level));
		}
		aExpNext.Add(expOfLevel(mons.m_level + 1));
		int up = mons.m_level - level;
		// The same growth a level as addMonster's.
		mons.m_hp += up * 6;
		mons.m_mp += up * 2;
		mons.m_atk += up * 3;
		mons.m_def += up * 2;
		mons.m_agl += up * 2;
		mons.m_int += up * 2;
		mons.m_nowHp = mons.m_hp;
		mons.m_nowMp = mons.m_mp;
		return new Hashtable {
			{ "id", mons.m_id }, { "exp", exp }, { "aExpNext", aExpNext }, { "level", up },
			{ "HP", up * 6 }, { "MP", up * 2 }, { "Atk", up * 3 }, { "Def", up * 2 }, { "Int", up * 2 }, { "Agl", up * 2 },
			{ "rank", 0 }, { "maxLevel", 0 }, { "synthe", 0 },
		};
	}
}
