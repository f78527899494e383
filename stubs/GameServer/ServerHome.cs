// Stands in for the game's server, which is not rebuilt: the home screen's status bar, the player's
// profile window with its character icons and titles (the ids of parameter/IconList.xml and Title.xml).
using System.Collections;
using System.Collections.Generic;

public partial class ServerPlayer
{
	/// <summary>
	/// The character icons and titles the player has, with the time each was got.
	/// </summary>
	public Dictionary<int, int> m_hIcon = new Dictionary<int, int>();
	public Dictionary<int, int> m_hTitle = new Dictionary<int, int>();
	public int m_iconListOpenTime;
	public int m_titleListOpenTime;

	/// <summary>
	/// The keys that PlayerProfileInfo.setPlayerProfile and PlayerProfileControl read.
	/// </summary>
	public Hashtable profile(uint inquiryId)
	{
		return new Hashtable {
			{ "name", m_name }, { "level", m_level }, { "honor", 0 }, { "charaIcon", m_characterIconId },
			{ "titleId", m_titleId }, { "exp", m_exp }, { "nextExp", expOfLevel(m_level + 1) }, { "bBlock", false },
			{ "introduction", m_introduction }, { "inquiryId", (int)inquiryId },
			{ "gem", new Hashtable { { "pay", 0 }, { "free", m_gem } } },
		};
	}

	public static ArrayList gotList(Dictionary<int, int> got)
	{
		ArrayList list = new ArrayList();
		foreach (KeyValuePair<int, int> pair in got) {
			list.Add(new Hashtable { { "id", pair.Key }, { "getDate", pair.Value } });
		}
		return list;
	}
}

public partial class ServerProtocol
{
	/// <summary>
	/// The profile window's protocols; false for another id.
	/// </summary>
	private bool _answerProfile(ServerSession session, ServerPlayer player, int protocolId, Hashtable req, Hashtable res, int now)
	{
		switch (protocolId) {
		case ConstDefine.P_PLAYER_PROFILE:
			foreach (DictionaryEntry field in player.profile(_inquiryId(session))) {
				res[field.Key] = field.Value;
			}
			break;

		case ConstDefine.P_CHARACTER_ICON_LIST:
			res["aCharacterIcon"] = ServerPlayer.gotList(player.m_hIcon);
			res["lastOpenDate"] = player.m_iconListOpenTime;
			player.m_iconListOpenTime = now;
			break;

		case ConstDefine.P_TITLE_LIST:
			res["aTitle"] = ServerPlayer.gotList(player.m_hTitle);
			res["lastOpenDate"] = player.m_titleListOpenTime;
			res["nowTitleId"] = player.m_titleId;
			player.m_titleListOpenTime = now;
			break;

		case ConstDefine.P_SET_CHARACTER_ICON:
			// Only an icon that the player has.
			if (player.m_hIcon.ContainsKey(AScomp.toInt(req["characterIconId"]))) {
				player.m_characterIconId = AScomp.toInt(req["characterIconId"]);
			}
			res["characterIconId"] = player.m_characterIconId;
			break;

		case ConstDefine.P_SET_TITLE:
			if (player.m_hTitle.ContainsKey(AScomp.toInt(req["titleId"]))) {
				player.m_titleId = AScomp.toInt(req["titleId"]);
			}
			break;

		case ConstDefine.P_PROFILE_INTRODUCTION:
			player.m_introduction = req["introduction"] as string ?? string.Empty;
			res["result"] = 0;
			break;

		default:
			return false;
		}
		return true;
	}
}
