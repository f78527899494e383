// Stands in for the game's server, which is not rebuilt: the farewell of monsters from the farm
// (protocol 5905): they leave, their equipment goes back to the bag, their price is paid.
using System.Collections;

public partial class ServerPlayer
{
	// The price of a farewell: 10 gold times the level's coefficient, as parameter/breakup.xml
	// gives it to the client's ByeDataManager (rank and skill coefficients are 1 there).
	private static readonly int[] BYE_LEVEL = { 1, 5, 10, 20, 30, 40 };
	private static readonly int[] BYE_LEVEL_COEFFICIENT = { 1, 2, 3, 5, 8, 12 };

	public static int byePrice(ServerMonster mons)
	{
		int coefficient = 1;
		for (int i = 0; i < BYE_LEVEL.Length && mons.m_level >= BYE_LEVEL[i]; i++) {
			coefficient = BYE_LEVEL_COEFFICIENT[i];
		}
		return coefficient * 10;
	}

	/// <summary>
	/// Sends the given monsters away (a party member stays): the answer's price is what they
	/// fetched and aEquip the equipment ids they wore.
	/// </summary>
	public void bye(ArrayList aSellId, Hashtable res)
	{
		int price = 0;
		ArrayList aEquip = new ArrayList();
		foreach (object id in aSellId ?? new ArrayList()) {
			ServerMonster mons = findMonster(AScomp.toInt(id));
			if (mons == null || mons.m_bParty) {
				continue;
			}
			price += byePrice(mons);
			if (mons.m_equipId > 0) {
				aEquip.Add(mons.m_equipId);
			}
			m_aMonster.Remove(mons);
		}
		m_gold += price;
		res["price"] = price;
		res["aEquip"] = aEquip;
	}
}
