// Stands in for the game's server, which is not rebuilt: the party that the formation screen decides
// (protocol 1021), kept on the player's monsters.
using System.Collections;

public partial class ServerPlayer
{
	/// <summary>
	/// The party as NetTaskFormationSend lists it (ProfileMonster.getFormationObject): the listed
	/// monsters are the party, each with its place, strategy and equipment; the others leave it.
	/// </summary>
	public void setParty(ArrayList aFormation)
	{
		foreach (ServerMonster mons in m_aMonster) {
			mons.m_bParty = false;
		}
		ArrayList members = new ArrayList();
		foreach (Hashtable formation in aFormation ?? new ArrayList()) {
			ServerMonster mons = findMonster(AScomp.toInt(formation["id"]));
			if (mons == null) {
				continue;
			}
			mons.m_bParty = true;
			mons.m_formationX = AScomp.toInt(formation["formationX"]);
			mons.m_formationY = AScomp.toInt(formation["formationY"]);
			mons.m_strategy = AScomp.toInt(formation["strategy"]);
			mons.m_equipId = AScomp.toInt(formation["equipId"]);
			mons.m_aPermit = (formation["aPermit"] as ArrayList) ?? new ArrayList();
			members.Add(mons.m_id + " at " + mons.m_formationX + "," + mons.m_formationY);
		}
		System.Console.WriteLine("GameServer: party of monsters " + string.Join(", ", members.ToArray()));
	}
}
