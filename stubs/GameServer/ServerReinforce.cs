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
