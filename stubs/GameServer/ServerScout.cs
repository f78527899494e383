// Stands in for the game's server, which is not rebuilt: the field scout after a won battle. The
// wild monsters of a route may be scouted (ServerEnemy.m_scoutPer); the defeated ones are offered
// (3400), and the scout's catch (3410) is decided by a roll seeded from the player's state. A scout
// not yet done is resumed at the next login (resume type 3, until 3410 or 1018).
using System.Collections;
using System.Collections.Generic;

public partial class ServerPlayer
{
	/// <summary>
	/// The defeated monsters that the last won battle offers to scout, by their ids in the battle.
	/// </summary>
	public List<KeyValuePair<int, ServerEnemy>> m_aScoutOffer = new List<KeyValuePair<int, ServerEnemy>>();
}

public partial class ServerProtocol
{
	/// <summary>
	/// The chance in percent that a route's wild monster is scouted without food; bosses are never.
	/// </summary>
	public const int SCOUT_PER_WILD = 40;
	/// <summary>
	/// How many monsters a scout offers at most (ScoutMain.SCOUT_LIST_MAX).
	/// </summary>
	public const int SCOUT_OFFER_MAX = 2;
	/// <summary>
	/// What each food adds to the chance, by item id in the meat category (item_meat.xml, appear_av).
	/// </summary>
	private static readonly Dictionary<int, int> _hFoodScoutAv = new Dictionary<int, int> { { 0, 5 }, { 1, 10 } };

	/// <summary>
	/// Keeps the scoutable enemies among the kills of a won battle (the last ones defeated, at most
	/// SCOUT_OFFER_MAX); true when there is one, the result's bScout.
	/// </summary>
	private static bool _offerScout(ServerPlayer player, bool bWin, Hashtable req)
	{
		player.m_aScoutOffer.Clear();
		if (!bWin) {
			return false;
		}
		List<KeyValuePair<int, ServerEnemy>> aKill = _kills(player, req);
		for (int i = aKill.Count - 1; i >= 0 && player.m_aScoutOffer.Count < SCOUT_OFFER_MAX; i--) {
			KeyValuePair<int, ServerEnemy> kill = aKill[i];
			if (kill.Value.m_scoutPer > 0 && !kill.Value.m_bBoss && !player.m_aScoutOffer.Exists(o => o.Key == kill.Key)) {
				player.m_aScoutOffer.Add(kill);
			}
		}
		// A login before the scout is done resumes it (the quest has ended; LoginProcess, ScoutResumeProcess).
		if (player.m_aScoutOffer.Count > 0) {
			player.m_resumeType = EquestType.JOURNEY_END;
		}
		return player.m_aScoutOffer.Count > 0;
	}

	/// <summary>
	/// 3400: the monsters offered (ScoutMain._cbScoutDataRecieve): each as it stands and as it would
	/// join, with its chance.
	/// </summary>
	private void _scoutList(ServerPlayer player, Hashtable res, int now)
	{
		ArrayList aScoutList = new ArrayList();
		foreach (KeyValuePair<int, ServerEnemy> offer in player.m_aScoutOffer) {
			ServerMonster mons = ServerPlayer.createMonster(offer.Key, offer.Value.m_speciesId, offer.Value.m_level, now);
			aScoutList.Add(new Hashtable {
				{ "data", mons.toProfile() }, { "per", offer.Value.m_scoutPer },
				{ "futureStatus", new Hashtable {
					{ "level", mons.m_level }, { "HP", mons.m_hp }, { "MP", mons.m_mp }, { "Atk", mons.m_atk },
					{ "Def", mons.m_def }, { "Int", mons.m_int }, { "Agl", mons.m_agl },
				} },
			});
		}
		res["aScoutList"] = aScoutList;
		res["bEvent"] = false;
		res["effectType"] = 0;
		res["effectValue"] = 0;
		res["bTeamSkill"] = false;
		res["bSpTeamSkill"] = false;
	}

	/// <summary>
	/// 3410: the scout of one offered monster with the food it was given. The food is spent; the
	/// chance is the monster's plus each food's, against a roll seeded by the monster's id and the
	/// player's monster count. A caught monster joins the player (not in the party). Logs the outcome.
	/// </summary>
	private string _scoutDone(ServerPlayer player, Hashtable req, Hashtable res, int now)
	{
		int id = AScomp.toInt(req["id"]);
		KeyValuePair<int, ServerEnemy> offer = player.m_aScoutOffer.Find(o => o.Key == id);
		ArrayList aItem = new ArrayList();
		string eaten = "";
		int chance = (offer.Value != null) ? offer.Value.m_scoutPer : 0;
		if (req["aItem"] is ArrayList) {
			foreach (Hashtable food in (ArrayList)req["aItem"]) {
				ServerItem item = ServerShop.find(player, AScomp.toInt(food["category"]), AScomp.toInt(food["id"]));
				if (item == null) {
					continue;
				}
				int num = System.Math.Min(System.Math.Max(AScomp.toInt(food["num"]), 0), item.m_num);
				item.m_num -= num;
				int av;
				if (item.m_category == ConstDefine.ITEM_CATEGORY_MEAT && _hFoodScoutAv.TryGetValue(item.m_id, out av)) {
					chance += av * num;
				}
				aItem.Add(item.toProfile());
				eaten += ", food " + item.m_category + "/" + item.m_id + " x" + num + " (" + item.m_num + " left)";
			}
		}
		int roll = new System.Random(id * 31 + player.m_aMonster.Count).Next(100);
		bool bScout = offer.Value != null && roll < chance;
		res["aItem"] = aItem;
		res["bScout"] = bScout;
		if (bScout) {
			ServerMonster mons = player.addMonster(offer.Value.m_speciesId, offer.Value.m_level, false, now);
			res["scoutMons"] = mons.toProfile();
		}
		player.m_aScoutOffer.Clear();
		player.m_resumeType = EquestType.NULL;
		return "monster " + id + (bScout ? " caught" : " got away") + " (chance " + chance + ", roll " + roll + ")" + eaten + ", monsters " + player.m_aMonster.Count;
	}
}
