// Stands in for the game's server, which is not rebuilt: the expedition (scout draws for gold or gems):
// the draws on offer with their odds, a draw by those odds that charges its price and adds the drawn
// monsters to the player, and the expedition passes that make a gem draw free.
using System;
using System.Collections;

public partial class ServerPlayer
{
	public int m_numCoupon;	// expedition passes: each makes one gem draw free
}

public partial class ServerProtocol
{
	public const int EXPEDITION_GOLD = ConstDefine.EXPEDITION_TYPE_NORMAL;
	public const int EXPEDITION_GEM = ConstDefine.EXPEDITION_TYPE_GEM;
	public const int EXPEDITION_PRICE_GOLD = 100;
	public const int EXPEDITION_PRICE_GEM = 5;
	public const int EXPEDITION_REPEAT = 10;

	private static Random _expeditionRandom = new Random();

	// The draws on offer: id, price, name, the odds of each rank (percent) and the monsters of each
	// rank (rank, speciesId; the name is the species' own).
	private static readonly object[][] _EXPEDITIONS = {
		new object[] { EXPEDITION_GOLD, EXPEDITION_PRICE_GOLD, "Gold expedition",
			new double[,] { { 1, 70.0 }, { 2, 25.0 }, { 3, 5.0 } },
			new object[,] { { 1, 1, "Blue Jelly" }, { 1, 2, "Bat Wing" }, { 2, 3, "Horn Rabbit" }, { 3, 4, "Stone Guard" } } },
		new object[] { EXPEDITION_GEM, EXPEDITION_PRICE_GEM, "Gem expedition",
			new double[,] { { 2, 70.0 }, { 3, 30.0 } },
			new object[,] { { 2, 3, "Horn Rabbit" }, { 3, 4, "Stone Guard" } } },
	};

	private static object[] _expedition(int id)
	{
		return Array.Find(_EXPEDITIONS, e => (int)e[0] == id);
	}

	/// <summary>
	/// The keys that ProfileExpedition.setProfile reads: a pass is used on the next gem draw.
	/// </summary>
	private static Hashtable _expeditionProfile(ServerPlayer player)
	{
		return new Hashtable { { "bFree", false }, { "bUseCoupon", player.m_numCoupon > 0 }, { "numCoupon", player.m_numCoupon }, { "campaignId", -1 } };
	}

	/// <summary>
	/// 5202: the draws on offer (ExpeditionInfoParam.setInfo) and the player's passes.
	/// </summary>
	private void _expeditionTopInfo(ServerPlayer player, Hashtable res)
	{
		ArrayList aInfo = new ArrayList();
		foreach (object[] e in _EXPEDITIONS) {
			ArrayList aRank = new ArrayList();
			double[,] ranks = (double[,])e[3];
			for (int i = 0; i < ranks.GetLength(0); i++) {
				aRank.Add(new Hashtable { { "rank", (int)ranks[i, 0] }, { "probability", ranks[i, 1] } });
			}
			ArrayList aMonster = new ArrayList();
			object[,] monsters = (object[,])e[4];
			for (int i = 0; i < monsters.GetLength(0); i++) {
				aMonster.Add(new Hashtable { { "rank", monsters[i, 0] }, { "speciesId", monsters[i, 1] }, { "name", monsters[i, 2] } });
			}
			aInfo.Add(new Hashtable { { "id", e[0] }, { "price", e[1] }, { "name", e[2] }, { "aRank", aRank }, { "aMonster", aMonster } });
		}
		res["aBanner"] = new ArrayList();	// this server posts no banners
		res["aExpeditionInfo"] = aInfo;
		res["expedition"] = _expeditionProfile(player);
	}

	/// <summary>
	/// 5201: a draw (ten with bRepeat). A gem draw uses a pass first. Charges the price in gold or gems
	/// and adds the drawn monsters; expeditionResult 1 when the money does not reach, 2 when the
	/// farm has no room.
	/// </summary>
	private void _expeditionDraw(ServerPlayer player, Hashtable req, Hashtable res, int now)
	{
		Hashtable info = req["expeditionInfo"] as Hashtable;
		object[] e = _expedition(AScomp.toInt(info != null ? info["id"] : null));
		bool bRepeat = AScomp.toBoolean(req["bRepeat"]);
		int count = bRepeat ? EXPEDITION_REPEAT : 1;
		ArrayList aScout = new ArrayList();
		int result = 0;
		if (e == null) {
			result = 1;
		} else {
			int price = (int)e[1] * count;
			bool bCoupon = (int)e[0] == EXPEDITION_GEM && AScomp.toBoolean(req["bUseCoupon"]) && player.m_numCoupon > 0;
			if (bCoupon) {
				price -= (int)e[1];
			}
			int money = ((int)e[0] == EXPEDITION_GEM) ? player.m_gem : player.m_gold;
			if (money < price) {
				result = 1;
			} else if (player.m_aMonster.Count > player.monsterMax()) {
				result = 2;
			} else {
				if ((int)e[0] == EXPEDITION_GEM) {
					player.m_gem -= price;
				} else {
					player.m_gold -= price;
				}
				if (bCoupon) {
					player.m_numCoupon--;
				}
				for (int i = 0; i < count; i++) {
					ServerMonster mons = player.addMonster(_drawSpecies(e), 1, false, now);
					Hashtable future = new Hashtable { { "level", ServerPlayer.MONSTER_LEVEL_MAX },
						{ "HP", mons.m_hp * 4 }, { "MP", mons.m_mp * 4 }, { "Atk", mons.m_atk * 4 },
						{ "Def", mons.m_def * 4 }, { "Int", mons.m_int * 4 }, { "Agl", mons.m_agl * 4 } };
					aScout.Add(new Hashtable { { "mons", mons.toProfile() }, { "futureStatus", future } });
				}
				Console.WriteLine("GameServer: expedition " + e[0] + " drew " + count + ", paid " + price + (((int)e[0] == EXPEDITION_GEM) ? " gems" : " gold") + (bCoupon ? " and a pass" : ""));
			}
		}
		res["bridgeResult"] = 0;
		res["expeditionResult"] = result;
		res["gold"] = player.m_gold;
		res["gem"] = player.m_gem;
		res["aScout"] = aScout;
		res["expedition"] = _expeditionProfile(player);
	}

	/// <summary>
	/// A species by the draw's odds: a rank by its percent, then one of that rank's monsters.
	/// </summary>
	private static int _drawSpecies(object[] e)
	{
		double[,] ranks = (double[,])e[3];
		object[,] monsters = (object[,])e[4];
		double roll = _expeditionRandom.NextDouble() * 100.0;
		int rank = (int)ranks[ranks.GetLength(0) - 1, 0];
		for (int i = 0; i < ranks.GetLength(0); i++) {
			if (roll < ranks[i, 1]) {
				rank = (int)ranks[i, 0];
				break;
			}
			roll -= ranks[i, 1];
		}
		ArrayList aSpecies = new ArrayList();
		for (int i = 0; i < monsters.GetLength(0); i++) {
			if ((int)monsters[i, 0] == rank) {
				aSpecies.Add(monsters[i, 1]);
			}
		}
		return (int)aSpecies[_expeditionRandom.Next(aSpecies.Count)];
	}
}
