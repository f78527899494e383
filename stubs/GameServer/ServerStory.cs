// Stands in for the game's server, which is not rebuilt: the story events. Each answer names the
// event scripts (quest/script/mb<id>.mbb) that the player has not finished, with their triggers
// (scriptEv.aEventInfo, read by NetTask._receiveCommon); a script's pairing call (3000) ends it, and
// that answer lists it in scriptEv.aEndId, so each runs once. The event boss's script ends when its
// boss falls (5501), and is offered at its place until then.
using System.Collections;

public partial class ServerProtocol
{
	public const uint EVENT_OPENING = 1001;	// after name input (EventProcess, trigger 50)
	public const uint EVENT_TOWN = 1002;	// entering the town the caravan starts at (trigger 204)
	public const uint EVENT_HOME = 1003;	// home once the town's script ended (trigger 1400)
	public const uint EVENT_BOSS = 1004;	// the map opened at the event boss's place (trigger 202): its battle (5500), until the boss falls (5501)

	/// <summary>
	/// The scripts that the player's progress opens and that have not ended.
	/// </summary>
	public static ArrayList storyEvents(ServerPlayer player)
	{
		ArrayList list = new ArrayList();
		if (!player.m_hEndEvent.ContainsKey(EVENT_OPENING)) {
			list.Add(_eventInfo(EVENT_OPENING, EventTriggerID.EVENT_PROCESS));
		}
		if (!player.m_hEndEvent.ContainsKey(EVENT_TOWN)) {
			// PlaceSpec.m_placeId of the town the caravan sets out from
			list.Add(_eventInfo(EVENT_TOWN, EventTriggerID.TOWN_IN, ServerArea.placeId(player.m_worldId, player.m_areaId, player.m_baseId)));
		} else if (!player.m_hEndEvent.ContainsKey(EVENT_HOME)) {
			list.Add(_eventInfo(EVENT_HOME, EventTriggerID.FIRST_HOME_IN));
		}
		if (!player.m_hEndEvent.ContainsKey(EVENT_BOSS)) {
			list.Add(_eventInfo(EVENT_BOSS, EventTriggerID.AREAMAP_IN, EVENT_BOSS_PLACE));
		}
		return list;
	}

	private static Hashtable _eventInfo(uint id, int trigger, params int[] aParam)
	{
		return new Hashtable { { "id", (int)id }, { "trigger", trigger }, { "aParam", new ArrayList(aParam) } };
	}

	/// <summary>
	/// Names the open scripts in an answer.
	/// </summary>
	private static void _addScriptEvents(ServerPlayer player, Hashtable res)
	{
		res["scriptEv"] = new Hashtable { { "aEventInfo", storyEvents(player) } };
	}
}
