// Stands in for the game's server, which is not rebuilt: the answers to the client's protocol ids,
// with the fields that its NetTask*.receive and the processes behind them read, built from the request
// and the player's state.
using System.Collections;

public class ServerSession
{
	public uint m_sessionId;
	public uint m_cryptKey;
	public string m_nativeToken = string.Empty;
	public string m_nativeSessionId = string.Empty;
	public string m_sharedSecurityKey = string.Empty;
	public ServerPlayer m_player;
}

public partial class ServerProtocol
{
	private GameServer _server;

	public ServerProtocol(GameServer server)
	{
		_server = server;
	}

	/// <summary>
	/// The answer to one request; protocol ids that are not known here answer an empty table.
	/// </summary>
	public Hashtable answer(ServerSession session, int protocolId, Hashtable req)
	{
		int now = GameServer.now();
		ServerPlayer player = session.m_player;
		Hashtable res = new Hashtable();

		switch (protocolId) {
		case ConstDefine.P_PRELOGIN:
			res["systemStatus"] = new Hashtable { { "epochTime", now } };
			res["waitingSec"] = 0;
			res["sessionId"] = (int)session.m_sessionId;
			res["nativeToken"] = session.m_nativeToken;
			res["firstResourceVer"] = GameServer.RESOURCE_VERSION;
			res["netTimeOutSec"] = GameServer.NET_TIMEOUT_SEC;
			res["bUseFox"] = false;
			break;

		case ConstDefine.P_SESSION_UPDATE:
			res["newGame"] = player.m_name.Length == 0;
			break;

		case ConstDefine.P_LOGIN:
			// A player without a name resumes at name input (resume type 14, ResumeChecker).
			res["resumeType"] = (player.m_name.Length == 0) ? 14 : player.m_resumeType;
			res["aSystemSwitch"] = player.systemSwitchList();
			res["aEquest"] = _takenQuests(player, now);
			res["resourceVersion"] = GameServer.RESOURCE_VERSION;
			res["gem"] = player.m_gem;
			res["urlSchemeLauncherUrl"] = string.Empty;
			res["bInitialize"] = false;
			player.addProfile(res, now);
			res["aEventBanner"] = eventBannerList();
			res["aWingMove"] = new ArrayList();
			res["bid"] = AES.encrypt(player.m_userId);
			res["inquiryId"] = (int)_inquiryId(session);
			res["aPeriodWorldArea"] = new ArrayList();
			res["battleOptionSpeed"] = player.m_battleSpeed;
			res["bBattleOptionMp"] = player.m_bBattleMpFull;
			res["shopUrl"] = _server.m_baseUrl + "shop";
			player.m_deviceToken = req["token"] as string;
			_addScriptEvents(player, res);
			_answerHome(session, player, protocolId, req, res, now);
			break;

		case ConstDefine.P_SET_USER_NAME: {
			string name = (req["name"] as string ?? string.Empty).Trim();
			bool ok = name.Length > 0 && name.Length <= ServerPlayer.NAME_LENGTH_MAX;
			if (ok) {
				player.m_name = name;
			}
			res["bResult"] = ok ? 0 : 1;
			res["name"] = ok ? name : string.Empty;
			break;
		}

		case ConstDefine.P_HOME:
			res["epochTime"] = now;
			res["mailBoxUnreadCount"] = player.unreadMailCount();
			res["gem"] = player.m_gem;
			res["informationUnreadCount"] = 0;
			res["bPlantCompletion"] = false;
			_addScriptEvents(player, res);
			player.m_bHomeVisited = true;
			_addAchievements(player, req, res);
			break;

		case ConstDefine.P_HOME_STATUS_UPDATE:
			// The monsters' HP, MP and death as the client saw them (ProfileMonster.getUpdateStatusObject).
			if (req["aMonster"] is ArrayList) {
				foreach (Hashtable status in (ArrayList)req["aMonster"]) {
					ServerMonster mons = player.findMonster(AScomp.toInt(status["id"]));
					if (mons != null) {
						mons.m_nowHp = AScomp.toInt(status["HP"]);
						mons.m_nowMp = AScomp.toInt(status["MP"]);
						mons.m_bDead = AScomp.toBoolean(status["bDead"]);
					}
				}
			}
			break;

		case ConstDefine.P_RESUME_BATTLE_CLEAR:
			// The login's offer to go back was refused: a journey left in battle is dropped (its stamina stays spent).
			System.Console.WriteLine("GameServer: resume (type " + player.m_resumeType + ") refused" + (player.m_resumeType == EquestType.JOURNEY ? ", journey to camp " + player.m_journeyToBaseId + " dropped" : string.Empty));
			if (player.m_resumeType == EquestType.JOURNEY) {
				_dropBattle(player);
			}
			player.m_resumeType = 0;
			break;

		case ConstDefine.P_DEPOSIT_LIST:
			_answerDeposit(player, protocolId, req, res);
			break;

		case ConstDefine.P_TEAM_SEARCH:
			_answerTeam(session, protocolId, req, res, now);
			break;

		case ConstDefine.P_FORMATION_ST:
		case ConstDefine.P_FARM_IN:
			res["aMonsterList"] = player.monsterList();
			break;

		case ConstDefine.P_FORMATION_END:
			player.setParty(req["aMonster"] as ArrayList);
			break;

		case ConstDefine.P_INN:
			// The inn heals every monster and brings the fallen back.
			foreach (ServerMonster mons in player.m_aMonster) {
				mons.m_bDead = false;
				mons.m_nowHp = mons.m_hp;
				mons.m_nowMp = mons.m_mp;
			}
			res["aMonsterList"] = player.monsterList();
			System.Console.WriteLine("GameServer: inn restores " + player.m_aMonster.Count + " monsters");
			break;

		case ConstDefine.P_SET_MONSTER_NICK: {
			ServerMonster mons = player.findMonster(AScomp.toInt(req["monsId"]));
			string nick = req["nick"] as string ?? string.Empty;
			bool ok = mons != null && nick.Length <= ServerPlayer.NAME_LENGTH_MAX;
			if (ok) {
				mons.m_nick = nick;
			}
			res["bResult"] = ok ? 0 : 1;
			break;
		}

		case ConstDefine.P_MONSTER_LOCK: {
			ServerMonster mons = player.findMonster(AScomp.toInt(req["id"]));
			if (mons != null) {
				mons.m_bLock = AScomp.toBoolean(req["bLock"]);
			}
			break;
		}

		case ConstDefine.P_CHECK_DATE: {
			// 1 while now lies in the period [before, after] that the event script asks about.
			long before = (long)AScomp.toUint(req["before"]);
			long after = (long)AScomp.toUint(req["after"]);
			res["result"] = (before <= now && now <= after) ? 1 : 0;
			break;
		}

		case ConstDefine.P_SEND_TUTORIAL_OFF:
			player.m_bTutorialOff = true;
			break;

		case ConstDefine.P_PAIRING_EVENT:
			// An event script that ended: kept with its pairing value; it changes no monster here.
			player.m_hEndEvent[AScomp.toUint(req["hash"])] = AScomp.toInt(req["value"]);
			System.Console.WriteLine("GameServer: story event " + AScomp.toUint(req["hash"]) + " ended, value " + AScomp.toInt(req["value"]));
			_addScriptEvents(player, res);
			((Hashtable)res["scriptEv"])["aEndId"] = new ArrayList { AScomp.toInt(req["hash"]) };
			res["aSystemSwitch"] = player.systemSwitchList();
			res["aVerifyMons"] = new ArrayList();
			res["aDelMons"] = new ArrayList();
			break;

		case ConstDefine.P_AREA_MAP:
			_answerAreaMap(player, res, now);
			_addScriptEvents(player, res);
			_addAchievements(player, req, res);
			break;

		case ConstDefine.P_WING_MOVE:
			_answerWingMove(player, req, res, now);
			break;

		case ConstDefine.P_CHURCH_REVIVAL: {
			// The church brings the fallen back with full HP; the answer lists the monsters it revived.
			ArrayList aRevived = new ArrayList();
			foreach (ServerMonster mons in player.m_aMonster) {
				if (mons.m_bDead) {
					mons.m_bDead = false;
					mons.m_nowHp = mons.m_hp;
					aRevived.Add(mons.toProfile());
				}
			}
			res["aMons"] = aRevived;
			System.Console.WriteLine("GameServer: church revives " + aRevived.Count + " monsters");
			break;
		}

		case ConstDefine.P_GET_AGE:
			res["age"] = player.age();
			break;

		case ConstDefine.P_SET_BIRTH_YEAR_MONTH: {
			// "2001-04" as ShopAgeConfirmWindow.getNetAgeString writes it.
			string[] birth = (req["birthYearMonth"] as string ?? string.Empty).Split('-');
			if (birth.Length == 2) {
				player.m_birthYear = AScomp.toInt(birth[0]);
				player.m_birthMonth = AScomp.toInt(birth[1]);
			}
			res["age"] = player.age();
			break;
		}

		case ConstDefine.P_BREAKUP:
			// The monsters said goodbye to leave the player.
			player.bye(req["aSellId"] as ArrayList, res);
			break;

		case ConstDefine.P_EVENT_GET_LIST:
			res["aEventList"] = _eventList();
			res["aPreEventList"] = new ArrayList();
			break;

		case ConstDefine.P_TEAM_IN:
			_answerTeam(session, protocolId, req, res, now);
			break;

		case ConstDefine.P_GET_GEM_PRICE:
			res["staminaRecoverPrice"] = GameServer.PRICE_STAMINA_RECOVER;
			res["farmExtendPrice"] = GameServer.PRICE_EXTEND;
			res["equipExtendPrice"] = GameServer.PRICE_EXTEND;
			res["expeditionCouponPrice"] = GameServer.PRICE_EXPEDITION_COUPON;
			break;

		case ConstDefine.P_GEM_STAMINA_RECOVER:
			if (_payGems(player, req, GameServer.PRICE_STAMINA_RECOVER, res)) {
				player.m_move = player.m_limitMove;
			}
			res["stamina"] = player.m_move;
			break;

		case ConstDefine.P_GEM_EXTEND: {
			// Extend type 0 widens the farm (monsters), 2 the equipment bag, by 5 each.
			int extendType = AScomp.toInt(req["extendType"]);
			if (_payGems(player, req, GameServer.PRICE_EXTEND, res)) {
				if (extendType == 0) {
					player.m_monsterExtend += 5;
				} else {
					player.m_equipExtend += 5;
				}
			}
			res["extendType"] = extendType;
			res["extendMax"] = (extendType == 0) ? player.monsterMax() : player.equipMax();
			break;
		}

		case ConstDefine.P_GEM_BUY_ITEM:
			// An expedition pass.
			if (_payGems(player, req, GameServer.PRICE_EXPEDITION_COUPON, res)) {
				player.m_numCoupon++;
			}
			res["expedition"] = _expeditionProfile(player);
			break;

		case ConstDefine.P_DEVICE_REGISTRATION:
			player.m_deviceToken = req["token"] as string;
			break;

		// home
		case ConstDefine.P_PLAYER_PROFILE:
		case ConstDefine.P_CHARACTER_ICON_LIST:
		case ConstDefine.P_TITLE_LIST:
		case ConstDefine.P_SET_CHARACTER_ICON:
		case ConstDefine.P_SET_TITLE:
		case ConstDefine.P_PROFILE_INTRODUCTION:
		case ConstDefine.P_BRIDGE_INFOMATION:
		case ConstDefine.P_MISSION_CLEAR:
			_answerHome(session, player, protocolId, req, res, now);
			break;

		// area map
		case ConstDefine.P_BOSS_BATTLE_CHECK:
			_answerBossCheck(player, req, res);
			break;

		case ConstDefine.P_EQUEST_CLEAR_CHECK:
			_answerQuestClearCheck(player, res, now);
			break;

		// battle
		case ConstDefine.P_JOURNEY_START: {
			// A journey begun and not ended is resumed at the next login (resume type 1): the same quest
			// again, its stamina not spent twice.
			int toBaseId = AScomp.toInt(req["toBaseId"]);
			if (player.m_resumeType == EquestType.JOURNEY && player.m_battleQuest != null && player.m_journeyToBaseId == toBaseId) {
				_startBattle(player, player.m_battleQuest, res, now, true);
				System.Console.WriteLine("GameServer: journey resumed on " + player.m_battleQuest.m_name + " to camp " + toBaseId + " from wave " + AScomp.toInt(req["startIdx"]) + ", stamina " + player.m_move);
				break;
			}
			ServerRoute route;
			ServerQuest quest = routeQuest(player, toBaseId, out route);
			if (quest != null) {
				_startBattle(player, quest, res, now);
				player.m_journeyToBaseId = toBaseId;
				player.m_journeyRoute = route;
				player.m_resumeType = EquestType.JOURNEY;
				System.Console.WriteLine("GameServer: journey on " + route.m_name + " to camp " + player.m_journeyToBaseId + ", stamina " + player.m_move);
			}
			break;
		}

		case ConstDefine.P_SCOUT_ST:
			_scoutList(player, res, now);
			System.Console.WriteLine("GameServer: scout list, " + ((ArrayList)res["aScoutList"]).Count + " offered");
			break;

		case ConstDefine.P_SCOUT_END:
			System.Console.WriteLine("GameServer: scout, " + _scoutDone(player, req, res, now));
			break;

		case ConstDefine.P_JOURNEY_END: {
			// A won journey reaches its camp, and beats the route's boss if it had one.
			bool bWin = AScomp.toInt(req["questResult"]) == 0;
			ServerRoute route = player.m_journeyRoute;
			bool bArrived = bWin && player.m_journeyToBaseId >= 0;
			string teamQuests = _countTeamQuests(player, req, bArrived);
			if (bArrived) {
				player.m_baseId = player.m_journeyToBaseId;
				if (route != null && player.bossStands(route)) {
					player.m_aBeatenBoss.Add(AScomp.toInt(route.m_bossInfo["bossId"]));
				}
			}
			player.m_resumeType = EquestType.NULL;
			System.Console.WriteLine("GameServer: journey end, " + _endBattle(player, req, res, now) + ", at camp " + player.m_baseId + teamQuests + _attainQuests(player));
			break;
		}

		case ConstDefine.P_EVENT_BOSS_BATTLE_START:
			// The story's event boss, fought where it stands (the map's script, mb1004).
			if (ServerArea.placeId(player.m_worldId, player.m_areaId, player.m_baseId) == EVENT_BOSS_PLACE) {
				_startBattle(player, EVENT_BOSS_QUEST, res, now);
				System.Console.WriteLine("GameServer: event boss battle at " + EVENT_BOSS_QUEST.m_name + ", stamina " + player.m_move);
			}
			break;

		case ConstDefine.P_EVENT_BOSS_BATTLE_END: {
			// The boss that falls ends its story event: the map's script is not offered again.
			string ended = _endBattle(player, req, res, now);
			if (AScomp.toInt(req["questResult"]) == 0) {
				player.m_hEndEvent[EVENT_BOSS] = 1;
				_addScriptEvents(player, res);
				((Hashtable)res["scriptEv"])["aEndId"] = new ArrayList { (int)EVENT_BOSS };
			}
			System.Console.WriteLine("GameServer: event boss battle end, " + ended);
			break;
		}

		// formation

		// parade events
		case ConstDefine.P_EVENT_PARADE_CHECK: {
			// 0 while the event is held and the player's level reaches the level's; the level is kept for 2101.
			ServerEvent ev;
			ServerEventLevel level = _findEventLevel(req, out ev);
			bool ok = level != null && ev.m_startTime <= now && now < ev.m_endTime && player.m_level >= level.m_useLevel;
			player.m_checkedEvent = ok ? ev : null;
			player.m_checkedLevel = ok ? level : null;
			res["result"] = ok ? 0 : 1;
			break;
		}

		case ConstDefine.P_EVENT_PARADE_START:
			if (player.m_checkedLevel != null) {
				_startBattle(player, player.m_checkedLevel.m_quest, res, now);
				System.Console.WriteLine("GameServer: event battle " + player.m_checkedLevel.m_quest.m_name + ", stamina " + player.m_move);
			}
			break;

		case ConstDefine.P_EVENT_PARADE_END: {
			string teamQuests = _countTeamQuests(player, req, false);
			System.Console.WriteLine("GameServer: event battle end, " + _endBattle(player, req, res, now) + teamQuests);
			break;
		}

		// facilities
		case ConstDefine.P_CHURCH_PRAY:
			// A prayer changes nothing on the player.
			System.Console.WriteLine("GameServer: church prayer heard");
			break;

		case ConstDefine.P_LOTTERY_START:
			_answerLotteryStart(player, req, res, now);
			break;

		case ConstDefine.P_ITEM_DEALING:
			_answerItemDealing(player, req, res);
			break;

		case ConstDefine.P_EQUEST_ORDER_ENTRY:
			_answerQuestOrder(player, req, res, now);
			break;

		case ConstDefine.P_EQUEST_CLEAR:
			_answerQuestClear(player, req, res, now);
			break;


		// farm

		// book
		case ConstDefine.P_REFERENCE_BOOK_GET:
			_answerBook(player, res, now);
			break;

		// reinforce
		case ConstDefine.P_SYNTHESIZE_IN:
			_answerSynthesizeIn(player, req, res);
			break;

		case ConstDefine.P_SYNTHESIZE:
			_answerSynthesize(player, req, res);
			break;

		case ConstDefine.P_COUPLE_IN:
			_answerCoupleIn(player, req, res);
			break;

		case ConstDefine.P_COUPLE_START:
			_answerCouple(player, req, res, now);
			break;

		case ConstDefine.P_COUPLE_TRAIT:
			_answerCoupleTrait(player, req, res);
			break;

		case ConstDefine.P_EQUIP_SYNTHESIZE:
			_answerEquipSynthesize(player, req, res);
			break;

		case ConstDefine.P_EQUIP_SYNTHESIZE_RESET:
			_answerEquipSynthesizeReset(player, req, res);
			break;

		case ConstDefine.P_EQUIP_SYNTHESIZE_RESUME:
			_answerEquipSynthesizeResume(player, res);
			break;

		// expedition
		case ConstDefine.P_EXPEDITION_TOP_INFO:
			_expeditionTopInfo(player, res);
			break;

		case ConstDefine.P_EXPEDITION_START:
			_expeditionDraw(player, req, res, now);
			break;

		// shop
		case ConstDefine.P_GET_AGE_LIMIT:
		case ConstDefine.P_DEPOSIT_START:
		case ConstDefine.P_DEPOSIT_END:
			_answerDeposit(player, protocolId, req, res);
			break;

		// other menu
		case ConstDefine.P_CODE_GETLIST:
		case ConstDefine.P_CODE_REQUEST:
		case ConstDefine.P_CODE_PRESENT_REQUEST:
		case ConstDefine.P_INVITE_CODE_IN:
		case ConstDefine.P_INVITE_CODE_INPUT:
			_answerOtherMenu(player, protocolId, req, now, res);
			break;

		// mailbox
		case ConstDefine.P_MAIL:
		case ConstDefine.P_MAIL_OPEN:
		case ConstDefine.P_MAIL_RECEIVE:
		case ConstDefine.P_MAIL_DELETE:
		case ConstDefine.P_MAIL_GET_MONSTER:
		case ConstDefine.P_MAIL_ARRANGEMENT:
			_answerMailbox(player, protocolId, req, res);
			break;

		// team
		case ConstDefine.P_TEAM_CREATE:
		case ConstDefine.P_TEAM_DISPERSE:
		case ConstDefine.P_CHANGE_TEAM_NAME:
		case ConstDefine.P_CHANGE_TEAM_INTRODUCTION:
		case ConstDefine.P_CHANGE_TEAM_SLOGAN:
		case ConstDefine.P_CHANGE_TEAM_ACCEPT:
		case ConstDefine.P_TEAM_INVITATION:
		case ConstDefine.P_TEAM_JOIN:
		case ConstDefine.P_TEAM_PRE_INVITATION:
		case ConstDefine.P_TEAM_LEAVE:
		case ConstDefine.P_TEAM_KICK:
		case ConstDefine.P_TEAM_AUTHORITY_SETTING:
		case ConstDefine.P_TEAM_AUTHORITY_TRANSFER:
		case ConstDefine.P_TEAM_AUTHORITY_RETURN:
		case ConstDefine.P_TEAM_AUTHORITY_REMOVE:
		case ConstDefine.P_TEAM_BBS_LOOK:
		case ConstDefine.P_TEAM_BBS_SEND:
		case ConstDefine.P_TEAM_BBS_DELETE:
		case ConstDefine.P_TEAM_OTHER_HOME_IN:
		case ConstDefine.P_TEAM_GET_ITEM_LIST:
		case ConstDefine.P_TEAM_BID_MONEY_ITEM:
		case ConstDefine.P_TEAM_NOTICE_END:
		case ConstDefine.P_TEAM_GET_MVP_LIST:
		case ConstDefine.P_TEAM_NEW_ICON_END:
		case ConstDefine.P_TEAM_GET_QUEST_LIST:
		case ConstDefine.P_TEAM_NEW_SHOP_ITEM_END:
		case ConstDefine.P_TEAM_NEW_BOUGHT_ITEM_END:
		case ConstDefine.P_TEAM_CHANGE_COMMENT:
		case ConstDefine.P_TEAM_OPEN_TREASURE:
		case ConstDefine.P_TEAM_LOTTERY_IN:
		case ConstDefine.P_CARAVAN_BATTLE_START:
		case ConstDefine.P_CARAVAN_BATTLE_END:
			_answerTeam(session, protocolId, req, res, now);
			break;

		// story events

		// title
		case ConstDefine.P_ACHIEVEMENT_VIEW:
			_viewAchievements(player, req);
			break;

		// returning player
		}
		_addHomeUpdates(player, protocolId, req, res, now);
		return res;
	}

	/// <summary>
	/// Takes the price in gems when the client asked at the server's price and the player has the
	/// gems (result 0); result 1 when the gems do not reach.
	/// </summary>
	private bool _payGems(ServerPlayer player, Hashtable req, int price, Hashtable res)
	{
		bool bPriceValid = AScomp.toInt(req["price"]) == price;
		bool ok = bPriceValid && player.m_gem >= price;
		if (ok) {
			player.m_gem -= price;
		}
		res["bPriceValid"] = bPriceValid;
		res["result"] = ok ? 0 : 1;
		res["gem"] = player.m_gem;
		return ok;
	}
}
