// Stands in for the game's server, which is not rebuilt: the reference book's answer (4100), the
// species the player has met, from its monsters (no battle records its kills here yet).
using System.Collections;
using System.Collections.Generic;

public class ServerBookEntry
{
	public int m_entryTime;
	public int m_killNum;
	public bool m_bScout;
}

public partial class ServerPlayer
{
	public Dictionary<int, ServerBookEntry> m_hBook = new Dictionary<int, ServerBookEntry>();
	public int m_referenceListLastTime;

	/// <summary>
	/// A species met at the given time: defeated (bKill) or brought into the player's monsters (bScout).
	/// </summary>
	public ServerBookEntry meetSpecies(int speciesId, int now, bool bKill, bool bScout)
	{
		ServerBookEntry entry;
		if (!m_hBook.TryGetValue(speciesId, out entry)) {
			entry = new ServerBookEntry();
			entry.m_entryTime = now;
			m_hBook[speciesId] = entry;
		}
		if (bKill) {
			entry.m_killNum++;
		}
		entry.m_bScout |= bScout;
		return entry;
	}

	/// <summary>
	/// The keys that ReferenceBookCatalog.create reads from each met species.
	/// </summary>
	public ArrayList bookList()
	{
		foreach (ServerMonster mons in m_aMonster) {
			meetSpecies(mons.m_speciesId, mons.m_bornTime, false, true);
		}
		ArrayList list = new ArrayList();
		foreach (KeyValuePair<int, ServerBookEntry> pair in m_hBook) {
			list.Add(new Hashtable { { "id", pair.Key }, { "entryTime", pair.Value.m_entryTime }, { "killNum", pair.Value.m_killNum }, { "isScout", pair.Value.m_bScout } });
		}
		return list;
	}
}

public partial class ServerProtocol
{
	/// <summary>
	/// 4100: the met species, and the time the book was last opened (the species met after it are new).
	/// </summary>
	private void _answerBook(ServerPlayer player, Hashtable res, int now)
	{
		res["aMons"] = player.bookList();
		res["referenceListLastTime"] = player.m_referenceListLastTime;
		player.m_referenceListLastTime = now;
		System.Console.WriteLine("GameServer: book, " + player.m_hBook.Count + " species met");
	}
}
