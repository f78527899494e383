// Stands in for the game's server, which is not rebuilt: the achievements of the games service.
// The player earns them by progress; while the client signs in to the games service, its home and
// area requests ask for them (bAchievementOn) and the answers list those earned and not yet shown
// (aAchievement, read by NetTask._receiveCommon); 3823 records the ones the client reported.
using System.Collections;
using System.Collections.Generic;

public partial class ServerPlayer
{
	public bool m_bHomeVisited;
	public HashSet<int> m_hViewedAchievement = new HashSet<int>();
}

public partial class ServerProtocol
{
	public const int ACHIEVEMENT_FIRST_HOME = 1;
	public const int ACHIEVEMENT_OPENING = 2;

	/// <summary>
	/// The achievements that the player's progress earned: {manageId, achievementIdName}.
	/// </summary>
	public static ArrayList earnedAchievements(ServerPlayer player)
	{
		ArrayList list = new ArrayList();
		if (player.m_bHomeVisited) {
			list.Add(new Hashtable { { "manageId", ACHIEVEMENT_FIRST_HOME }, { "achievementIdName", "achievement_first_home" } });
		}
		if (player.m_hEndEvent.ContainsKey(EVENT_OPENING)) {
			list.Add(new Hashtable { { "manageId", ACHIEVEMENT_OPENING }, { "achievementIdName", "achievement_opening" } });
		}
		return list;
	}

	/// <summary>
	/// When the request asks for them, the earned achievements that the client has not reported yet.
	/// </summary>
	private static void _addAchievements(ServerPlayer player, Hashtable req, Hashtable res)
	{
		if (!AScomp.toBoolean(req["bAchievementOn"])) {
			return;
		}
		ArrayList list = new ArrayList();
		foreach (Hashtable achievement in earnedAchievements(player)) {
			if (!player.m_hViewedAchievement.Contains(AScomp.toInt(achievement["manageId"]))) {
				list.Add(achievement);
			}
		}
		res["aAchievement"] = list;
	}

	/// <summary>
	/// 3823: the achievements that the games service took; they are not listed again.
	/// </summary>
	private static void _viewAchievements(ServerPlayer player, Hashtable req)
	{
		if (req["aViewId"] is ArrayList) {
			foreach (object id in (ArrayList)req["aViewId"]) {
				player.m_hViewedAchievement.Add(AScomp.toInt(id));
				System.Console.WriteLine("GameServer: achievement " + AScomp.toInt(id) + " reported");
			}
		}
	}
}
