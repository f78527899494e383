// Stands in for the game's server, which is not rebuilt: the teams (protocols 6300-6332) and the
// member battle (5411, 5412). The teams are the server's own, shared by every player: one team of
// the game's content ("Wanderers", led by Mira) and those that players found. Each team works at the
// team quests (parameter/teamQuest.xml): its members' journeys count towards them.
using System.Collections;
using System.Collections.Generic;

public class ServerTeamMember
{
	public ServerPlayer m_player;
	public uint m_inquiryId;
	public int m_role;
	public int m_joinTime;
	public Dictionary<int, int> m_hQuestCount = new Dictionary<int, int>();	// what the member did for each team quest

	/// <summary>
	/// The keys that TeamMemberInfo.setData reads.
	/// </summary>
	public Hashtable toInfo(int now)
	{
		return new Hashtable {
			{ "inquiryId", (int)m_inquiryId }, { "name", m_player.m_name }, { "characterIconId", m_player.m_characterIconId },
			{ "role", m_role }, { "level", m_player.m_level }, { "titleId", m_player.m_titleId },
			{ "lastLogin", now }, { "joinTime", m_joinTime }, { "treasureStatus", ConstDefine.TEAM_TREASURE_STATUS_NONE },
		};
	}
}

/// <summary>
/// A team quest of parameter/teamQuest.xml: the count that clears it and the team exp it gives.
/// </summary>
public class ServerTeamQuest
{
	public int m_id;
	public string m_name;
	public int m_maxCount;
	public int m_exp;
}

public class ServerTeam
{
	public const int MEMBER_MAX = 20;
	public const int QUEST_MOVE = 1;
	public const int QUEST_DEFEAT = 2;
	/// <summary>The game's content: the team quests of parameter/teamQuest.xml.</summary>
	public static readonly ServerTeamQuest[] QUESTS = {
		new ServerTeamQuest { m_id = QUEST_MOVE, m_name = "Walk together", m_maxCount = 100, m_exp = 30 },
		new ServerTeamQuest { m_id = QUEST_DEFEAT, m_name = "Hunt together", m_maxCount = 50, m_exp = 50 },
	};

	public string m_id;
	public string m_name;
	public string m_introduction = string.Empty;
	public string m_comment = string.Empty;
	public string m_password = string.Empty;
	public int m_slogan;
	public int m_accept = ConstDefine.TEAM_JOIN_STATUS_ACCEPT;
	public int m_level = 1;
	public int m_exp;
	public int m_createTime;
	public int m_clearQuest;
	public Dictionary<int, int> m_hQuestCount = new Dictionary<int, int>();
	public List<ServerTeamMember> m_aMember = new List<ServerTeamMember>();
	public List<Hashtable> m_aBoard = new List<Hashtable>();
	public int m_nextBoardId = 1;

	public ServerTeamMember leader()
	{
		return m_aMember.Find(m => m.m_role == ConstDefine.TEAM_LEADER_AUTH_TYPE_LEADER);
	}

	public ServerTeamMember findMember(uint inquiryId)
	{
		return m_aMember.Find(m => m.m_inquiryId == inquiryId);
	}

	public ArrayList subLeaderIds()
	{
		ArrayList list = new ArrayList();
		foreach (ServerTeamMember member in m_aMember) {
			if (member.m_role == ConstDefine.TEAM_LEADER_AUTH_TYPE_SUB_LEADER) {
				list.Add((int)member.m_inquiryId);
			}
		}
		return list;
	}

	/// <summary>
	/// The keys that TeamBasicInfo.setData (and TeamInfoBase under it) reads: a search result.
	/// </summary>
	public Hashtable toBasic()
	{
		ServerTeamMember head = leader();
		return new Hashtable {
			{ "id", m_id }, { "name", m_name }, { "introduction", m_introduction }, { "lv", m_level },
			{ "slogan", m_slogan }, { "accept", m_accept }, { "maxMember", MEMBER_MAX }, { "createTime", m_createTime },
			{ "numMember", m_aMember.Count },
			{ "leader", new Hashtable { { "name", head.m_player.m_name }, { "characterIconId", head.m_player.m_characterIconId }, { "titleId", head.m_player.m_titleId } } },
		};
	}

	/// <summary>
	/// myTeamInfo: the keys that TeamDetailInfo.setData reads, with the member list.
	/// </summary>
	public Hashtable toDetail(int now)
	{
		Hashtable info = toBasic();
		info["password"] = m_password;
		info["exp"] = m_exp;
		info["prevExp"] = ServerPlayer.expOfLevel(m_level);
		info["nextExp"] = ServerPlayer.expOfLevel(m_level + 1);
		info["clearQuest"] = m_clearQuest;
		info["maxSubLeader"] = ConstDefine.TEAM_SUB_LEADER_NUM;
		info["comment"] = m_comment;
		ArrayList aMember = new ArrayList();
		foreach (ServerTeamMember member in m_aMember) {
			aMember.Add(member.toInfo(now));
		}
		info["aMemberList"] = aMember;
		return info;
	}

	private static int _count(Dictionary<int, int> hCount, int questId)
	{
		int count;
		return hCount.TryGetValue(questId, out count) ? count : 0;
	}

	/// <summary>
	/// What a member did for a quest; the team's count reaching the quest's clears it, which gives
	/// the team its exp.
	/// </summary>
	public void countQuest(ServerTeamMember member, int questId, int count)
	{
		ServerTeamQuest quest = System.Array.Find(QUESTS, q => q.m_id == questId);
		int before = _count(m_hQuestCount, questId);
		m_hQuestCount[questId] = before + count;
		member.m_hQuestCount[questId] = _count(member.m_hQuestCount, questId) + count;
		if (before < quest.m_maxCount && before + count >= quest.m_maxCount) {
			m_clearQuest++;
			m_exp += quest.m_exp;
			while (m_exp >= ServerPlayer.expOfLevel(m_level + 1)) {
				m_level++;
			}
		}
	}

	/// <summary>
	/// The keys that TeamQuestInfo.setData reads: the team's count, the members who worked at it
	/// and, once it is cleared, those who did the most (by their ids in aAlterName, the members'
	/// inquiry ids).
	/// </summary>
	public Hashtable questInfo(ServerTeamQuest quest)
	{
		int count = _count(m_hQuestCount, quest.m_id);
		int best = 0;
		ArrayList aJoin = new ArrayList();
		foreach (ServerTeamMember member in m_aMember) {
			int done = _count(member.m_hQuestCount, quest.m_id);
			if (done > 0) {
				aJoin.Add((int)member.m_inquiryId);
				best = System.Math.Max(best, done);
			}
		}
		ArrayList aMvp = new ArrayList();
		foreach (ServerTeamMember member in m_aMember) {
			if (count >= quest.m_maxCount && best > 0 && _count(member.m_hQuestCount, quest.m_id) == best) {
				aMvp.Add((int)member.m_inquiryId);
			}
		}
		return new Hashtable {
			{ "id", quest.m_id }, { "name", quest.m_name }, { "exp", quest.m_exp }, { "count", count }, { "maxCount", quest.m_maxCount },
			{ "targetId", -1 }, { "targetValue", quest.m_maxCount }, { "targetArea", -1 }, { "targetRaffleId", -1 }, { "targetRaffleType", -1 },
			{ "aJoinMemberNameId", aJoin }, { "aMvp", aMvp }, { "replaceStr", string.Empty },
		};
	}
}

public partial class ServerPlayer
{
	public ServerTeam m_team;
	public int m_memberBattleWin;
	public int m_memberBattleContinuousWin;
	public int m_memberBattleTotal;
	public ServerPlayer m_memberBattleRival;

	/// <summary>
	/// What a member's home shows of this player (TeamOtherPlayerProfile.setProfile).
	/// </summary>
	public Hashtable homeData(uint inquiryId)
	{
		ArrayList aParty = new ArrayList();
		foreach (ServerMonster mons in m_aMonster) {
			if (mons.m_bParty) {
				aParty.Add(mons.toProfile());
			}
		}
		return new Hashtable {
			{ "inquiryId", (int)inquiryId }, { "name", m_name }, { "level", m_level },
			{ "characterIconId", m_characterIconId }, { "titleId", m_titleId },
			{ "aMonsterList", aParty }, { "aEquipList", new ArrayList() },
		};
	}
}

public partial class ServerProtocol
{
	private List<ServerTeam> _teams;
	private int _nextTeamId = 1;

	/// <summary>
	/// The team of the game's content: Wanderers, led by Mira, with Oswin as a sub-leader.
	/// </summary>
	private List<ServerTeam> _teamList()
	{
		if (_teams == null) {
			int now = GameServer.now();
			_teams = new List<ServerTeam>();
			ServerTeam team = _newTeam("Wanderers", "We walk every road together.", ConstDefine.TEAM_SLOGAN_FUN, now - 86400 * 30);
			team.m_level = 3;
			team.m_exp = ServerPlayer.expOfLevel(3);
			_addContentMember(team, "Mira", 0x100001, ConstDefine.TEAM_LEADER_AUTH_TYPE_LEADER, 12, now);
			_addContentMember(team, "Oswin", 0x100002, ConstDefine.TEAM_LEADER_AUTH_TYPE_SUB_LEADER, 8, now);
			// What they did for the team quests: Mira walked 40 times and defeated 12, Oswin walked 25 times.
			team.countQuest(team.m_aMember[0], ServerTeam.QUEST_MOVE, 40);
			team.countQuest(team.m_aMember[0], ServerTeam.QUEST_DEFEAT, 12);
			team.countQuest(team.m_aMember[1], ServerTeam.QUEST_MOVE, 25);
		}
		return _teams;
	}

	private ServerTeam _newTeam(string name, string introduction, int slogan, int now)
	{
		ServerTeam team = new ServerTeam();
		team.m_id = string.Format("{0:D6}", 100000 + _nextTeamId++);
		team.m_name = name;
		team.m_introduction = introduction;
		team.m_slogan = slogan;
		team.m_createTime = now;
		_teams.Add(team);
		return team;
	}

	private void _addContentMember(ServerTeam team, string name, uint inquiryId, int role, int level, int now)
	{
		ServerPlayer member = new ServerPlayer("npc" + inquiryId, string.Empty, now);
		member.m_name = name;
		member.m_level = level;
		member.addMonster(3 + (int)(inquiryId % 2), level, true, now);
		_joinTeam(team, member, inquiryId, role, now);
	}

	private static void _joinTeam(ServerTeam team, ServerPlayer player, uint inquiryId, int role, int now)
	{
		team.m_aMember.Add(new ServerTeamMember { m_player = player, m_inquiryId = inquiryId, m_role = role, m_joinTime = now });
		player.m_team = team;
	}

	/// <summary>
	/// The player's inquiry id, as the login answered it to this session.
	/// </summary>
	private static uint _inquiryId(ServerSession session)
	{
		return session.m_sessionId & 0x7FFFFFFF;
	}

	/// <summary>
	/// The player's own entry in his team; the inquiry id follows the session he plays in.
	/// </summary>
	private static ServerTeamMember _selfMember(ServerSession session)
	{
		ServerTeam team = session.m_player.m_team;
		if (team == null) {
			return null;
		}
		ServerTeamMember self = team.m_aMember.Find(m => m.m_player == session.m_player);
		self.m_inquiryId = _inquiryId(session);
		return self;
	}

	private ServerPlayer _findMemberPlayer(ServerPlayer player, uint inquiryId)
	{
		if (player.m_team == null) {
			return null;
		}
		ServerTeamMember member = player.m_team.findMember(inquiryId);
		return (member != null) ? member.m_player : null;
	}

	/// <summary>
	/// The answers of the team protocols; false for a protocol that is not one of them.
	/// </summary>
	private bool _answerTeam(ServerSession session, int protocolId, Hashtable req, Hashtable res, int now)
	{
		ServerPlayer player = session.m_player;
		List<ServerTeam> teams = _teamList();
		ServerTeamMember self = _selfMember(session);
		switch (protocolId) {
		case ConstDefine.P_TEAM_IN:
			res["joinWaitTime"] = 0;
			if (player.m_team != null) {
				res["myTeamInfo"] = player.m_team.toDetail(now);
			}
			_log("team in: " + ((player.m_team != null) ? player.m_team.m_name : "no team"));
			return true;

		case ConstDefine.P_TEAM_SEARCH: {
			// By id (type 1), by aim (type 0, slogan), or the pick-up (type 2): teams that take members.
			int type = AScomp.toInt(req["type"]);
			string teamId = req["teamId"] as string ?? string.Empty;
			int slogan = AScomp.toInt(req["slogan"]);
			ArrayList aTeamInfo = new ArrayList();
			foreach (ServerTeam team in teams) {
				bool hit = (type == ConstDefine.TEAM_SEARCH_TYPE_UNIQUE) ? team.m_id == teamId
					: (type == ConstDefine.TEAM_SEARCH_TYPE_NORMAL) ? team.m_slogan == slogan
					: team.m_accept != ConstDefine.TEAM_JOIN_STATUS_NO_ACCEPT;
				if (hit && team != player.m_team) {
					aTeamInfo.Add(team.toBasic());
				}
			}
			res["joinWaitTime"] = 0;
			res["aTeamInfo"] = aTeamInfo;
			_log("team search type " + type + ": " + aTeamInfo.Count + " teams");
			return true;
		}

		case ConstDefine.P_TEAM_CREATE: {
			string name = (req["teamName"] as string ?? string.Empty).Trim();
			int result = ConstDefine.RES_TEAM_SUCCESS;
			if (player.m_team != null || name.Length == 0 || name.Length > ConstDefine.TEAM_NAME_MAX_LENGTH) {
				result = ConstDefine.RES_TEAM_NG;
			} else {
				ServerTeam team = _newTeam(name, req["introduction"] as string ?? string.Empty, AScomp.toInt(req["slogan"]), now);
				team.m_accept = AScomp.toInt(req["approval"]);
				team.m_password = req["password"] as string ?? string.Empty;
				_joinTeam(team, player, _inquiryId(session), ConstDefine.TEAM_LEADER_AUTH_TYPE_LEADER, now);
			}
			res["result"] = result;
			_log("team create \"" + name + "\": result " + result);
			return true;
		}

		case ConstDefine.P_TEAM_JOIN: {
			ServerTeam team = teams.Find(t => t.m_id == (req["teamId"] as string));
			int result = ConstDefine.RES_TEAM_SUCCESS;
			if (team == null) {
				result = ConstDefine.RES_TEAM_NO_EXIST;
			} else if (player.m_team != null) {
				result = ConstDefine.RES_TEAM_NG;
			} else if (team.m_aMember.Count >= ServerTeam.MEMBER_MAX) {
				result = ConstDefine.RES_TEAM_FULL_MEMBER;
			} else if (team.m_accept == ConstDefine.TEAM_JOIN_STATUS_NO_ACCEPT) {
				result = ConstDefine.RES_TEAM_CHANGE_ACCEPT;
			} else if (team.m_accept == ConstDefine.TEAM_JOIN_STATUS_PASSWORD && (req["keyword"] as string) != team.m_password) {
				result = ConstDefine.RES_TEAM_WRONG_PASSWORD;
			} else {
				_joinTeam(team, player, _inquiryId(session), ConstDefine.TEAM_LEADER_AUTH_TYPE_MEMBER, now);
			}
			res["result"] = result;
			_log("team join " + req["teamId"] + ": result " + result);
			return true;
		}

		case ConstDefine.P_TEAM_LEAVE:
		case ConstDefine.P_TEAM_DISPERSE: {
			// Leaving: a leader hands the lead to the oldest member; the last one out ends the team.
			// Disbanding (the leader only) puts everyone out.
			int result = ConstDefine.RES_TEAM_SUCCESS;
			ServerTeam team = player.m_team;
			if (team == null) {
				result = ConstDefine.RES_TEAM_NO_EXIST;
			} else if (protocolId == ConstDefine.P_TEAM_DISPERSE && self.m_role != ConstDefine.TEAM_LEADER_AUTH_TYPE_LEADER) {
				result = ConstDefine.RES_TEAM_INVALID_ROLE;
			} else {
				List<ServerTeamMember> leaving = (protocolId == ConstDefine.P_TEAM_DISPERSE) ? new List<ServerTeamMember>(team.m_aMember) : new List<ServerTeamMember> { self };
				foreach (ServerTeamMember member in leaving) {
					team.m_aMember.Remove(member);
					member.m_player.m_team = null;
				}
				if (team.m_aMember.Count == 0) {
					teams.Remove(team);
				} else if (team.leader() == null) {
					team.m_aMember[0].m_role = ConstDefine.TEAM_LEADER_AUTH_TYPE_LEADER;
				}
			}
			res["result"] = result;
			_log(((protocolId == ConstDefine.P_TEAM_LEAVE) ? "team leave" : "team disband") + ": result " + result);
			return true;
		}

		case ConstDefine.P_CHANGE_TEAM_NAME:
		case ConstDefine.P_CHANGE_TEAM_INTRODUCTION:
		case ConstDefine.P_CHANGE_TEAM_SLOGAN:
		case ConstDefine.P_CHANGE_TEAM_ACCEPT:
		case ConstDefine.P_TEAM_CHANGE_COMMENT: {
			int result = (self == null) ? ConstDefine.RES_TEAM_NO_EXIST
				: (self.m_role == ConstDefine.TEAM_LEADER_AUTH_TYPE_MEMBER) ? ConstDefine.RES_TEAM_INVALID_ROLE : ConstDefine.RES_TEAM_SUCCESS;
			if (result == ConstDefine.RES_TEAM_SUCCESS) {
				_changeTeam(player.m_team, protocolId, req);
			}
			res["result"] = result;
			_log("team change " + protocolId + ": result " + result);
			return true;
		}

		case ConstDefine.P_TEAM_PRE_INVITATION:
		case ConstDefine.P_TEAM_INVITATION:
			// Nobody but the players of this server can be invited, and none is found by id.
			res["result"] = ConstDefine.RES_TEAM_NO_USER;
			_log("team invite " + req["inquiryId"] + ": no such player");
			return true;

		case ConstDefine.P_TEAM_KICK:
		case ConstDefine.P_TEAM_AUTHORITY_SETTING:
		case ConstDefine.P_TEAM_AUTHORITY_TRANSFER:
		case ConstDefine.P_TEAM_AUTHORITY_RETURN:
		case ConstDefine.P_TEAM_AUTHORITY_REMOVE: {
			int result = _changeRole(self, protocolId, AScomp.toUint(req["inquiryId"]));
			res["result"] = result;
			_log("team role " + protocolId + " of " + req["inquiryId"] + ": result " + result);
			return true;
		}

		case ConstDefine.P_TEAM_BBS_LOOK:
		case ConstDefine.P_TEAM_BBS_SEND:
		case ConstDefine.P_TEAM_BBS_DELETE:
			_answerBoard(session, self, protocolId, req, res, now);
			return true;

		case ConstDefine.P_TEAM_GET_ITEM_LIST:
		case ConstDefine.P_TEAM_BID_MONEY_ITEM:
			// The team shop holds no bids yet: every item is for sale at its list price.
			res["result"] = (self == null) ? ConstDefine.RES_TEAM_NO_EXIST : ConstDefine.RES_TEAM_NG;
			res["aItemList"] = new ArrayList();
			res["useGold"] = 0;
			res["bCarryOut"] = false;
			if (protocolId == ConstDefine.P_TEAM_GET_ITEM_LIST) {
				res["result"] = (self == null) ? ConstDefine.RES_TEAM_NO_EXIST : ConstDefine.RES_TEAM_SUCCESS;
			}
			_log("team shop " + protocolId + ": result " + res["result"]);
			return true;

		case ConstDefine.P_TEAM_GET_MVP_LIST:
			res["result"] = ConstDefine.RES_TEAM_NOT_ANNOUNCE_MVP;
			res["aTeamMvpInfoDetail"] = new ArrayList();
			_log("team mvp: none named yet");
			return true;

		case ConstDefine.P_TEAM_GET_QUEST_LIST: {
			// The team's quests, its members' ids and names (aAlterName), the player's own id, and the
			// team's level, exp and cleared quests (ProfileTeamInfo.verifyTeamInfo).
			res["result"] = (self == null) ? ConstDefine.RES_TEAM_NO_EXIST : ConstDefine.RES_TEAM_SUCCESS;
			ArrayList aQuestInfo = new ArrayList();
			ArrayList aAlterName = new ArrayList();
			string progress = string.Empty;
			if (self != null) {
				ServerTeam team = player.m_team;
				foreach (ServerTeamQuest quest in ServerTeam.QUESTS) {
					Hashtable info = team.questInfo(quest);
					aQuestInfo.Add(info);
					progress += ", " + quest.m_name + " " + info["count"] + "/" + quest.m_maxCount;
				}
				foreach (ServerTeamMember member in team.m_aMember) {
					aAlterName.Add(new Hashtable { { "id", (int)member.m_inquiryId }, { "name", member.m_player.m_name } });
				}
				res["alterNameMyId"] = (int)self.m_inquiryId;
				res["teamLevel"] = team.m_level;
				res["teamExp"] = team.m_exp;
				res["teamPrevExp"] = ServerPlayer.expOfLevel(team.m_level);
				res["teamNextExp"] = ServerPlayer.expOfLevel(team.m_level + 1);
				res["clearQuest"] = team.m_clearQuest;
				res["startTime"] = team.m_createTime;
			}
			res["aQuestInfo"] = aQuestInfo;
			res["aAlterName"] = aAlterName;
			_log("team quests: result " + res["result"] + progress);
			return true;
		}

		case ConstDefine.P_TEAM_OPEN_TREASURE:
			res["result"] = ConstDefine.RES_TEAM_NG;
			res["bOpen"] = false;
			_log("team treasure: none to open");
			return true;

		case ConstDefine.P_TEAM_LOTTERY_IN:
			res["result"] = (self == null) ? ConstDefine.RES_TEAM_NO_EXIST : ConstDefine.RES_TEAM_NG;
			_log("team lottery: closed");
			return true;

		case ConstDefine.P_TEAM_NOTICE_END:
		case ConstDefine.P_TEAM_NEW_ICON_END:
		case ConstDefine.P_TEAM_NEW_SHOP_ITEM_END:
		case ConstDefine.P_TEAM_NEW_BOUGHT_ITEM_END:
			res["joinWaitTime"] = 0;
			_log("team notice " + protocolId + " read");
			return true;

		case ConstDefine.P_TEAM_OTHER_HOME_IN: {
			// The first of the asked members who is still in the player's team.
			ArrayList aInquiryId = req["aInquiryId"] as ArrayList ?? new ArrayList();
			ArrayList aRemove = new ArrayList();
			ServerPlayer other = null;
			uint otherId = 0;
			foreach (object id in aInquiryId) {
				ServerPlayer found = _findMemberPlayer(player, AScomp.toUint(id));
				if (found == null) {
					aRemove.Add(id);
				} else if (other == null) {
					other = found;
					otherId = AScomp.toUint(id);
				}
			}
			res["result"] = (other != null) ? ConstDefine.RES_TEAM_SUCCESS : ConstDefine.RES_TEAM_SELF_REMOVED;
			res["aRemoveInquiryId"] = aRemove;
			if (other != null) {
				res["userData"] = other.homeData(otherId);
				res["treasureStatus"] = ConstDefine.TEAM_TREASURE_STATUS_NONE;
				player.m_memberBattleRival = other;
			}
			_log("team member home " + otherId + ": result " + res["result"]);
			return true;
		}

		case ConstDefine.P_CARAVAN_BATTLE_START:
			_answerMemberBattleStart(session, req, res, now);
			return true;

		case ConstDefine.P_CARAVAN_BATTLE_END: {
			// Result flag 0 (HUMAN_DOWN_TYPE.UNKNOWN, the rival's party fell): the player's party won.
			bool bWin = AScomp.toInt(req["result"]) == HUMAN_DOWN_TYPE.UNKNOWN;
			player.m_memberBattleTotal++;
			if (bWin) {
				player.m_memberBattleWin++;
				player.m_memberBattleContinuousWin++;
			} else {
				player.m_memberBattleContinuousWin = 0;
			}
			_addMemberBattleCounts(player, res);
			_log("member battle end: " + (bWin ? "won" : "lost") + ", " + player.m_memberBattleWin + "/" + player.m_memberBattleTotal);
			return true;
		}
		}
		return false;
	}

	/// <summary>
	/// A battle's end counts for the player's team quests: the enemies of the battle that the client
	/// reports defeated, and a journey that reached its camp as a move. What was counted, for the log.
	/// </summary>
	private static string _countTeamQuests(ServerPlayer player, Hashtable req, bool bMoved)
	{
		ServerTeam team = player.m_team;
		if (team == null) {
			return string.Empty;
		}
		int defeated = _kills(player, req).Count;
		ServerTeamMember self = team.m_aMember.Find(m => m.m_player == player);
		team.countQuest(self, ServerTeam.QUEST_MOVE, bMoved ? 1 : 0);
		team.countQuest(self, ServerTeam.QUEST_DEFEAT, defeated);
		return ", team quests: moves +" + (bMoved ? 1 : 0) + ", defeated +" + defeated;
	}

	private static void _addMemberBattleCounts(ServerPlayer player, Hashtable res)
	{
		res["win"] = player.m_memberBattleWin;
		res["continuousWin"] = player.m_memberBattleContinuousWin;
		res["battleTotal"] = player.m_memberBattleTotal;
	}

	private static void _changeTeam(ServerTeam team, int protocolId, Hashtable req)
	{
		switch (protocolId) {
		case ConstDefine.P_CHANGE_TEAM_NAME:			team.m_name = req["teamName"] as string ?? team.m_name;					break;
		case ConstDefine.P_CHANGE_TEAM_INTRODUCTION:	team.m_introduction = req["introduction"] as string ?? string.Empty;	break;
		case ConstDefine.P_CHANGE_TEAM_SLOGAN:			team.m_slogan = AScomp.toInt(req["slogan"]);							break;
		case ConstDefine.P_CHANGE_TEAM_ACCEPT:
			team.m_accept = AScomp.toInt(req["approval"]);
			team.m_password = req["password"] as string ?? string.Empty;
			break;
		case ConstDefine.P_TEAM_CHANGE_COMMENT:			team.m_comment = req["comment"] as string ?? string.Empty;				break;
		}
	}

	/// <summary>
	/// Roles: the leader names or removes sub-leaders (at most TEAM_SUB_LEADER_NUM), hands the lead
	/// over, or puts a member out; a sub-leader may put out plain members.
	/// </summary>
	private static int _changeRole(ServerTeamMember self, int protocolId, uint targetId)
	{
		if (self == null) {
			return ConstDefine.RES_TEAM_NO_EXIST;
		}
		ServerTeam team = self.m_player.m_team;
		ServerTeamMember target = team.findMember(targetId);
		if (target == null) {
			return ConstDefine.RES_TEAM_TARGET_REMOVED;
		}
		bool bLeader = self.m_role == ConstDefine.TEAM_LEADER_AUTH_TYPE_LEADER;
		switch (protocolId) {
		case ConstDefine.P_TEAM_KICK:
			if (self.m_role <= target.m_role) {
				return ConstDefine.RES_TEAM_INVALID_ROLE;
			}
			team.m_aMember.Remove(target);
			target.m_player.m_team = null;
			return ConstDefine.RES_TEAM_SUCCESS;
		case ConstDefine.P_TEAM_AUTHORITY_SETTING:
			if (!bLeader) {
				return ConstDefine.RES_TEAM_INVALID_ROLE;
			}
			if (team.subLeaderIds().Count >= ConstDefine.TEAM_SUB_LEADER_NUM) {
				return ConstDefine.RES_TEAM_FULL_SUB_LEADER;
			}
			target.m_role = ConstDefine.TEAM_LEADER_AUTH_TYPE_SUB_LEADER;
			return ConstDefine.RES_TEAM_SUCCESS;
		case ConstDefine.P_TEAM_AUTHORITY_REMOVE:
			if (!bLeader) {
				return ConstDefine.RES_TEAM_INVALID_ROLE;
			}
			target.m_role = ConstDefine.TEAM_LEADER_AUTH_TYPE_MEMBER;
			return ConstDefine.RES_TEAM_SUCCESS;
		default:
			// Handing the lead over (or back): the target leads, the old leader becomes a member.
			if (!bLeader) {
				return ConstDefine.RES_TEAM_INVALID_ROLE;
			}
			target.m_role = ConstDefine.TEAM_LEADER_AUTH_TYPE_LEADER;
			self.m_role = ConstDefine.TEAM_LEADER_AUTH_TYPE_MEMBER;
			return ConstDefine.RES_TEAM_SUCCESS;
		}
	}

	/// <summary>
	/// The board: posts of the members, newest last; a member deletes his own, a leader any.
	/// </summary>
	private void _answerBoard(ServerSession session, ServerTeamMember self, int protocolId, Hashtable req, Hashtable res, int now)
	{
		int result = (self == null) ? ConstDefine.RES_TEAM_NO_EXIST : ConstDefine.RES_TEAM_SUCCESS;
		ArrayList aDelete = new ArrayList();
		if (self != null) {
			ServerTeam team = self.m_player.m_team;
			if (protocolId == ConstDefine.P_TEAM_BBS_SEND) {
				string message = req["message"] as string ?? string.Empty;
				if (message.Trim().Length == 0) {
					result = ConstDefine.RES_TEAM_BBS_MSG_EMPTY;
				} else {
					team.m_aBoard.Add(new Hashtable {
						{ "id", team.m_nextBoardId++ }, { "type", ConstDefine.TEAM_BBS_TYPE_USER }, { "inquiryId", (int)self.m_inquiryId },
						{ "name", self.m_player.m_name }, { "characterIconId", self.m_player.m_characterIconId }, { "message", message }, { "time", now },
					});
				}
			} else if (protocolId == ConstDefine.P_TEAM_BBS_DELETE) {
				Hashtable post = team.m_aBoard.Find(p => AScomp.toInt(p["id"]) == AScomp.toInt(req["id"]));
				if (post != null && (AScomp.toUint(post["inquiryId"]) == self.m_inquiryId || self.m_role != ConstDefine.TEAM_LEADER_AUTH_TYPE_MEMBER)) {
					team.m_aBoard.Remove(post);
					aDelete.Add(post["id"]);
				} else {
					result = ConstDefine.RES_TEAM_INVALID_ROLE;
				}
			}
			res["teamName"] = team.m_name;
			res["bbs"] = new Hashtable {
				{ "bUpdate", true }, { "dispCount", team.m_aBoard.Count }, { "leaderInquiryId", (int)team.leader().m_inquiryId },
				{ "aSubLeaderInquiryId", team.subLeaderIds() }, { "aMessage", new ArrayList(team.m_aBoard) },
				{ "aDelete", aDelete }, { "aDeleteUser", new ArrayList() },
			};
		}
		res["result"] = result;
		res["aMessage"] = (self != null) ? new ArrayList(self.m_player.m_team.m_aBoard) : new ArrayList();
		res["bTeamUpdate"] = false;
		res["bbsUpdateTime"] = ConstDefine.TEAM_BBS_UPDATE_TIME;
		res["bbsInputTime"] = ConstDefine.TEAM_BBS_INPUT_TIME;
		_log("team board " + protocolId + ": result " + result + ", " + ((self != null) ? self.m_player.m_team.m_aBoard.Count : 0) + " posts");
	}

	/// <summary>
	/// The member battle: the player's party against the party of the member whose home he
	/// visits (CaravanBattle, type ghost).
	/// </summary>
	private void _answerMemberBattleStart(ServerSession session, Hashtable req, Hashtable res, int now)
	{
		ServerPlayer player = session.m_player;
		ServerPlayer rival = _findMemberPlayer(player, AScomp.toUint(req["inquiryId"])) ?? player.m_memberBattleRival;
		_addMemberBattleCounts(player, res);
		_addCaravanEncount(player, rival, AScomp.toUint(req["inquiryId"]), res);
		_log("member battle start against " + ((rival != null) ? rival.m_name : "nobody"));
	}

	/// <summary>
	/// The keys that ProfileCaravanBattle.setNetEncount reads: the player's monsters (it keeps the
	/// carriage party) and the rival's home (TeamOtherPlayerProfile).
	/// </summary>
	private static void _addCaravanEncount(ServerPlayer player, ServerPlayer rival, uint rivalId, Hashtable res)
	{
		res["aMonsterList"] = player.monsterList();
		res["enemyCaravan"] = (rival ?? player).homeData(rivalId);
	}

	private static void _log(string text)
	{
		System.Console.WriteLine("GameServer: " + text);
	}
}
