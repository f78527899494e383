/*
 * Runs the phase handlers of the area map's state machine. _getStartPhase picks the first phase
 * when the map resumes by checking pending notices in a fixed order. Each phase pairs a _stepX
 * method, run when the phase is entered through _step, with a _controlX method polled every frame
 * that calls _step to advance. Shared fields such as _selectIcon, _nextPhase, _eventRetPhase,
 * _count and the menu objects carry state between a step, its control and the callbacks from
 * menus, event scripts and network replies. Movement runs through _moveField, which leads to a
 * route journey, a boss check or a move to another area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using Vector3 = UnityEngine.Vector3;
public partial class AreaMap : ProcessBase
{
	//==============================
	//初期化
	//==============================
	private int _getStartPhase()
	{
		//==============================
		//ログイン時制御初期化
		//==============================
		if (ProfileSystem.getInstance().m_bLogin)
		{
			// The login flag is cleared before returning, so the hint phase is chosen only once
			// per login and later calls fall through to the checks below.
			ProfileSystem.getInstance().m_bLogin = false;
			return PHASE_HINT;
		}

		// The first matching check wins. For example, a pending login bonus hides a team notice
		// until a later call after the bonus flag has changed.
		if (ProfileSystem.getInstance().m_profileLoginBonus.m_bChange) return PHASE_LOGIN_BONUS;

		// Recovery is offered only when the flag is set and the user has at least one recovery
		// entry. The flag is cleared only in that case, so with an empty list it stays set for
		// later calls.
		if (_bDungeonRecovery)
		{
			//再戦可能チェック
			if (ProfileSystem.m_profileUser.m_aRecovery.Count > 0)
			{
				_bDungeonRecovery = false;
				return PHASE_DUNGEON_RECOVERY_LOAD;
			}
		}

		// m_movePrev is updated before the arrival check, so each change of base yields at most
		// one arrival message, even when arrival messages are off or the base is not a camp.
		if (ProfileSystem.m_profileUser.m_baseId != _areaProfile.m_movePrev)
		{
			_areaProfile.m_movePrev = ProfileSystem.m_profileUser.m_baseId;

			if (_bArribalMessage)
			{
				AreaCampProfile profile = _getCampProfile(ProfileSystem.m_profileUser.m_baseId);

				if (profile.m_bCamp) return PHASE_ARRIVAL_MESSAGE;
			}
		}

		if (PlayerProfileManager.getInstance().m_newTitleCount > 0) return PHASE_NEW_TITLE;

		//依頼完了チェック
		if (_checkFinishEquest()) return PHASE_EQUEST_RESULT;

		// Reached only when every earlier check fell through. The carriage icon's base clip is
		// restarted from "_start" unless it already sits on the "_wait" label.
		if (AScomp.currentFrameLabel(_carriageIconMc.getChildByName("base")) != "_wait")
		{
			ZnUtils.playLabel(_carriageIconMc.getChildByName("base"), "_start");
		}

		foreach (AreaCampProfile profile in _areaProfile.m_aCamp)
		{
			// Any single camp with the new-point bit set in its condition is enough to show new
			// roads; other bits in the condition are ignored.
			if ((profile.m_condition & AreaCampProfile.CNDITION_NEW_POINT) != 0) return PHASE_NEWROAD;
		}

		if (PlayerProfileManager.getInstance().m_aNewAchievement.Count > 0) return PHASE_ACHIEVEMENT;

		if (ProfileSystem.m_profileUser.m_team.m_bHasNotice) return PHASE_TEAM_NOTICE;
		
		// With nothing pending, the map opens in the city phase.
		return PHASE_CITY;
	}

	/// <summary>
	/// Puts the map back into its interactive state: news, icon info, buttons, system menu, field
	/// and grand menu are all enabled, and the area menu is attached to the menu layer.
	/// </summary>
	private void _stepExec()
	{
		_newsEnableController.enableNews(true);

		_createEquest();

		_iconButtonInfoEnable(true);
		_enableButton(true);
		_visibleSystemMenu(true);
		// Entry 0 of _aRegistFileName is the resource file used for icons here and for resources
		// created elsewhere in this class.
		_field.iconUpdate((string)_aRegistFileName[0]);

		_field.start();
		_priority.getPriorityMc(PriorityAreaMap.PRIO_MENU).addChild(_areaMenuUIMc);

		//帰還時の行ってないメッセージは再戦にまわす
		_bStartOnce = false;

		ProcessMain.getInstance().m_grandmenu.enable(true);

		// The status bar profile is shown only while the camp system switch is off.
		bool bCamp = ProfileSystem.getInstance().isSystemSwitch(ProfileSystem.SYSTEM_SWITCH_CAMP);
		ProcessMain.getInstance().enableStatusBarProfile(!bCamp);
	}

	//==============================
	//実行
	//==============================
	private void _controlExec()
	{
		//ステータスバー表示
		if (ProcessMain.getInstance().isStatusBarProfileOpen())
		{
			// While idle, the only transition this control makes is to image setting, once the
			// status bar profile has been opened.
			_step(PHASE_IMAGE_SETTING);
		}
	}

	private void _endExec()
	{
	}

	//==============================
	//道中開始
	//==============================
	private void _stepJourneyStart()
	{
		// Fatigue is the move points left after paying for the route. For example, 10 moves and a
		// route cost of 3 give 7.
		AreaRouteProfile profile = _areaProfile.getRouteProfileFormToBaseId(ProfileSystem.m_profileUser.m_baseId, _selectIcon.m_id);
		int fatigue = ProfileSystem.m_profileUser.m_move - profile.m_needPoint;

		// Only scripts whose first parameter is at least the fatigue qualify. If one starts, the
		// phase waits in the event script and the journey begins from the script's end callback.
		// Otherwise it begins at once, so _journeyStart runs once on either path.
		if (EventScriptManager.getInstance().checkStart(
			delegate(int result) { _exitEventScript(); _journeyStart(); },
			EventScriptManager.MSG_AREAONLY_START,
			delegate(uint eventId, ArrayList aParam) { return (fatigue <= AScomp.toInt(aParam[0])); },
			null)) _step(PHASE_EVENT_SCRIPT);
		else _journeyStart();
	}

	private void _journeyStart()
	{
		_moveCource(_selectIcon);

		// Resetting _count after the move starts lets _controlJourneyStart measure frames from the
		// start of the move.
		_count = 0;
	}

	private void _controlJourneyStart()
	{
		// Progress frames can exceed 1 per call when frames are dropped, which is why the check
		// below uses >= rather than equality.
		_count += ASutil.GetProgressFrame();

		// Waits both for _fadeFrame, whose length _moveCource chose by move status, and for any
		// playing ME. The stay-out path plays its sound as an ME, so it also waits for that sound
		// to end.
		if (_count >= _fadeFrame && !AsSoundManager.getInstance().isPlayMe())
		{
			AreaRouteProfile profile = _areaProfile.getRouteProfileFormToBaseId(ProfileSystem.m_profileUser.m_baseId, _selectIcon.m_id);

			// The route is looked up again at the end of the move. A boss on it selects boss quest
			// mode, and any other route selects field mode.
			if (profile.m_bossInfo != null) _setQuestMode(ProfileSystem.QUEST_MODE_BOSS);
			else _setQuestMode(ProfileSystem.QUEST_MODE_FIELD);

			ProfileSystem.getInstance().m_bExploration = false;

			ProfileSystem.m_profileUser.m_toBaseId = _selectIcon.m_id;
		}
	}

	//==============================
	//ボス討伐可能状態チェック
	//==============================
	private void _stepBossBattleCheck()
	{
		AreaRouteProfile profile = _areaProfile.getRouteProfileFormToBaseId(ProfileSystem.m_profileUser.m_baseId, _selectIcon.m_id);

		Hashtable data = new Hashtable();
		// The boss id and destination go into the request. The reply arrives in
		// _cbRecieveBossCheck.
		data["bossId"] = profile.m_bossInfo.m_bossId;
		data["toId"] = _selectIcon.m_id;

		NetMediator.getInstance().request(new NetTaskBossCheck(_cbRecieveBossCheck, data));
	}

	private void _cbRecieveBossCheck(NetResult res)
	{
		// A true "status" sends the player to the boss battle script. Otherwise local routes are
		// refreshed from the reply before the battle starts.
		bool bDefeat = Convert.ToBoolean(res.data["status"]);

		if (bDefeat)
		{
			//敗戦
			_step(PHASE_BOSS_BATTLE_SCRIPT);
		}
		else
		{
			//開始通知
			int iRoute = 0;
			ArrayList aRoute = _areaProfile.m_aRoute;
			ArrayList aChangeRoute = new ArrayList();

			// Each local route is updated in place from the reply entry at the same index, so the
			// reply's order must match m_aRoute. The list is then replaced by a new list holding
			// the same route objects.
			if ((res.data["aRoute"] as ArrayList).Count > 0)
			{
				foreach (AreaRouteProfile route in aRoute)
				{
					Hashtable update = (res.data["aRoute"] as ArrayList)[iRoute] as Hashtable;
					route.setProfile(update);
					aChangeRoute.Add(route);

					iRoute++;
				}

				_areaProfile.m_aRoute = aChangeRoute;
			}

			//ロード
			ArrayList aLoad = new ArrayList();

			// After the refresh, every route that still has a boss queues its monster file.
			// Loading is started only if at least one was queued.
			foreach (AreaRouteProfile route in _areaProfile.m_aRoute)
			{
				if (route.m_bossInfo != null) aLoad.Add(MonsterCommon.getMonsterSwfPathBySpeciesId(route.m_bossInfo.m_speciesId));
			}

			if (aLoad.Count > 0) ResourceManager.getInstance().loadArray(aLoad);

			_step(PHASE_BOSS_BATTLE_START);
		}
	}

	//==============================
	//ボス討伐不可警告
	//==============================
	private void _stepBossBattleErrorMessage()
	{
		AreaRouteProfile profile = _areaProfile.getRouteProfileFormToBaseId(ProfileSystem.m_profileUser.m_baseId, _selectIcon.m_id);

		// When the route costs more than the moves left, the phase becomes 17. Otherwise the boss
		// icon is removed and message 1118 is shown as a yes/no window.
		if (profile.m_needPoint > ProfileSystem.m_profileUser.m_move) _step(17);
		else
		{
			_deleteBoss();
			_updateCampArrowButton();

			string msg = MessageManager.getInstance().getMessage(1118);
			_charWnd.open(msg, CharManager.CHARID_TERESA, CharaWnd.S_TYPE_SINRI, CharaWnd.S_POS_LEFT, true, null);
		}
	}

	private void _controlBossBattleErrorMessage()
	{
		// Waits until the window has closed and the resource manager reports loading finished
		// before reading the answer.
		if (_charWnd.isClosed() && ResourceManager.getInstance().isLoaded(""))
		{
			int result = _charWnd.getSelectId();

			// Yes sets sound 84 and goes to the boss battle script. Any other answer recreates the
			// boss icon removed in _stepBossBattleErrorMessage and returns to the city phase.
			if (result == CharaWnd.S_ID_YES)
			{
				_playSeId = 84;
				_step(PHASE_BOSS_BATTLE_SCRIPT);
			}
			else
			{
				_createBoss();
				_updateCampArrowButton();

				_step(PHASE_CITY);
			}
		}
	}

	private void _moveCource(AreaIconBase icon)
	{
		// _moveField sets the status. Normal moves use a shorter wait, a 180 argument and a sound
		// effect. Stay-out moves play the entry effect if one exists and use a longer wait, a 360
		// argument and an ME, which _controlJourneyStart waits on.
		switch (_moveFieldStatus)
		{
		case MOVEFIELD_STATUS_NORMAL:
			_fadeFrame = JOURNEY_MOVE_WAIT;
			_field.startMoveToIcon(icon, null, 0.7f, 180, 2);
			AsSoundManager.getInstance().playSe(_playSeId, 1.0f, AsSoundPlayer.SE_THREAD_TYPE_ALL_STOP, 0);
			break;

		case MOVEFIELD_STATUS_STAYOUT:
			if (_bossInStayOutEffect != null) _bossInStayOutEffect.playIn();
			_fadeFrame = BOSS_BATTLE_MOVE_WAIT;
			_field.startMoveToIcon(icon, null, 0.7f, 360, 2);
			AsSoundManager.getInstance().playMe(_playSeId, 1.0f);
			break;
		}
	}

	private void _stepMoveLimit()
	{
		// The filter accepts every script for this message. If one starts,
		// _cbMoveLimitEventScriptEnd resumes the map; otherwise the built-in message is shown.
		if (EventScriptManager.getInstance().checkStart(_cbMoveLimitEventScriptEnd, EventScriptManager.MSG_AREAONLY_MOVECOUNT_LIMIT, delegate(uint eventId, ArrayList aParam) { return true; }, null)) _step(PHASE_EVENT_SCRIPT);
		else _startMoveLimit();
	}

	private void _startMoveLimit()
	{
		string msg = MessageManager.getInstance().getMessage(127);
		// Message 127 is split on "@\n" into pages. The click callback is cleared, so the end is
		// detected only by _controlMoveLimit polling isClosed.
		_charWnd.openMessages(AScomp.split(msg, "@\n"), CharManager.CHARID_NONAME2, CharaWnd.S_TYPE_SINRI2, CharaWnd.S_POS_LEFT, true, null);
		_charWnd.setClickCallback(null);
	}

	private void _controlMoveLimit()
	{
		if (_charWnd.isClosed())
		{
			_stepRestart();
		}
	}

	private void _cbMoveLimitEventScriptEnd(int result)
	{
		_exitEventScript();
		_stepRestart();
	}

	private void _stepFadeOut()
	{
		// The field is stopped only if it is running, and a wipe is started only when none is
		// showing, so a wipe already on screen is not started again.
		if (_field.isExec()) _field.stop();
		if (!ProcessMain.getInstance().isWipeShow()) ProcessMain.getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME);

		// _startMoveArea clears _bExitFadeOutBGM for moves that keep the same BGM, which skips
		// this fade.
		if (_bExitFadeOutBGM) AsSoundManager.getInstance().fadeOutBgm(21, false);
	}

	private void _controlFadeOut()
	{
		// PHASE_END is entered only after the wipe has stopped.
		if (ProcessMain.getInstance().isWipeStop()) _step(PHASE_END);
	}

	private void _stepWaitSubWindow()
	{
	}

	private void _controlWaitSubWindow()
	{
		if (_waitSubWindow.isEnd()) _step(_waitSubWindowNext);
	}

	/// <summary>
	/// A generic wait: the window and the phase to follow are stored, and _controlWaitSubWindow
	/// polls isEnd before stepping to that phase.
	/// </summary>
	private void _setWaitSubWindow(WindowMenu subWindow, int phase)
	{
		_waitSubWindow = subWindow;
		_waitSubWindowNext = phase;
		_step(PHASE_WAIT_SUB_WINDOW);
	}

	private void _stepEnd()
	{
		// bReturnScroll is false only when the next process is the world map, a dungeon or a world
		// map town. The camera's look point is saved to returnPoint.
		bReturnScroll = (_nextProcess != ProcessMain.UI_WORLDMAP && _nextProcess != ProcessMain.UI_DUNGEON && _nextProcess != ProcessMain.UI_WORLDMAP_TOWN);

		returnPoint.Set(_field.m_look.x, _field.m_look.y, _field.m_look.z);
	}

	private void _forcusInIconNext(AreaIconBase icon, int nextPhase, bool bWait = true)
	{
		// Zooms toward the icon and then hands off to _startFocusInNext.
		_field.startZoomAnimeToIcon(icon);
		_startFocusInNext(nextPhase, bWait);
	}

	private void _forcusInPointNext(Vector3 pt, int nextPhase, bool bWait = true)
	{
		_field.startZoomAnimeToPoint(pt);
		_startFocusInNext(nextPhase, bWait);
	}

	private void _startFocusInNext(int nextPhase, bool bWait = true)
	{
		// Buttons and the system menu stay disabled during the transition. _nextPhase is shared
		// with the move helpers, so only one focus transition can be pending at a time.
		_enableButton(false);
		_visibleSystemMenu(false);
		_nextPhase = nextPhase;

		// With bWait false, the target phase is entered at once while the zoom is still running.
		if (bWait) _step(PHASE_FOCUS_IN_NEXT);
		else _step(_nextPhase);
	}

	private void _stepFocusInNext()
	{
	}

	private void _controlFocusInNext()
	{
		if (!_field.isZoomIn())
		{
			_step(_nextPhase);
		}
	}

	private void _stepFocusOut()
	{
		// Reverses the zoom. _controlFocusOut restarts the map once zoom-out has finished.
		_field.endZoomAnime(false);
	}

	private void _controlFocusOut()
	{
		if (!_field.isZoomOut())
		{
			_stepRestart();
		}
	}

	private void _forcusMoveIconNext(AreaIconBase icon, int nextPhase)
	{
		// Unlike the zoom helpers, the move helpers always wait in PHASE_FOCUS_MOVE_NEXT until the
		// camera stops moving.
		_field.startMoveToIcon(icon, null);
		_startFocusMoveNext(nextPhase);
	}

	private void _forcusMovePointNext(Vector3 pt, int nextPhase)
	{
		_field.startMoveToPoint(pt, null);
		_startFocusMoveNext(nextPhase);
	}

	private void _startFocusMoveNext(int nextPhase)
	{
		_enableButton(false);
		_visibleSystemMenu(false);
		_nextPhase = nextPhase;
		_step(PHASE_FOCUS_MOVE_NEXT);
	}

	private void _stepFocusMoveNext()
	{
	}

	private void _controlFocusMoveNext()
	{
		if (!_field.isMove())
		{
			_step(_nextPhase);
		}
	}

	//周回から帰還時情報ロード
	private void _stepDungeonRecoveryLoad()
	{
		// Loads the recovery list UI file. _controlDungeonRecoveryLoad polls until loading is done
		// before the menu is built.
		ResourceManager.getInstance().load("main/UI_rulaList.swf");
	}

	private void _controlDungeonRecoveryLoad()
	{
		if (ResourceManager.getInstance().isLoaded(""))
		{
			_step(PHASE_DUNGEON_RECOVERY);
		}
	}

	//周回ポイントチェック
	private void _stepDungeonRecovery()
	{
		_dungeonRecoveryMenu2 = new AreaRecoveryPointMenu2(_priority.getPriorityMc(PriorityAreaMap.PRIO_MENU));
	}

	private void _controlDungeonRecovery()
	{
		if (_dungeonRecoveryMenu2 != null)
		{
			_dungeonRecoveryMenu2.control();

			// Acts only once the menu has ended with a result. A place id of -1 steps to phase 8.
			// Any other id builds a move profile from the place spec, with empty icon and title
			// and bSameBgm true so the BGM fade is skipped.
			if (_dungeonRecoveryMenu2.m_bEnd&&  _dungeonRecoveryMenu2.m_result != null)
			{
				AreaMapRecoveryInfo info = _dungeonRecoveryMenu2.m_result;

				if (info.m_placeId == -1) _step(8);
				else
				{
					PlaceSpec spec = PlaceSpec.getSpecFromId(info.m_placeId);

					AreaMoveProfile profile = new AreaMoveProfile();
					Hashtable root = new Hashtable() 
					{
						{ "_id", spec.m_placeId },
						{ "worldId", spec.world },
						{ "areaId", spec.area },

						{ "campId", spec.baseId },

						{ "areaName", info.m_areaName },
						{ "icon", string.Empty },
						{ "title", string.Empty },

						{ "bSameBgm", true }
					};
					profile.setProfile(root);

					_startMoveArea(profile);
				}

				// In both cases the menu is released and the recovery list set to empty, so
				// _getStartPhase will not offer recovery again.
				_dungeonRecoveryMenu2.release(); _dungeonRecoveryMenu2 = null;
				ProfileSystem.m_profileUser.setRecovery(new ArrayList());
			}
		}
	}

	//到着メッセージ
	private void _stepArrivalMessage()
	{
		AreaCampProfile profile = _getCampProfile(ProfileSystem.m_profileUser.m_baseId);

		//高速進行時は切る
		_charWnd.enableSe(!_bStartOnce);
		// Message 133 is formatted with the camp's name.
		_charWnd.open(Printf.printf(MessageManager.getInstance().getMessage(133), profile.m_name),
					CharManager.CHARID_NONAME1, CharaWnd.S_TYPE_SINRI2, CharaWnd.S_POS_LEFT, true);
	}

	private void _controlArrivalMessage()
	{
		if (_charWnd.isClosed())
		{
			_charWnd.enableSe(true);

			_areaProfile.m_movePrev = ProfileSystem.m_profileUser.m_baseId;
			_step(8);
		}
	}

	//拠点から
	private void _stepCityMenu()
	{
		// The city menu is built once and reused. It is started again each time this phase is
		// entered and released only on exit game or after city out.
		if (_cityMenu == null)
		{
			_cityMenu = new AreaMapCityMenu(_areaProfile, _selectIcon as AreaCamp, _charWnd, _cbCityScript, _priority, (string)_aRegistFileName[0], (string)_aRegistFileName[5], _bDefaultBGM, _aEQuestFinish);
		}

		_cityMenu.start();
	}

	private void _controlCityMenu()
	{
		_cityMenu.control();

		// Exit game releases the menu and switches to the title. Otherwise a map-out request first
		// creates the ship using the menu's move profile, and the menu is left alive for
		// _controlCityOut to finish.
		if (_cityMenu.m_bOut)
		{
			if (_cityMenu.m_bExitGame)
			{
				_cityMenu.release();
				_cityMenu = null;

				_nextProcess = ProcessMain.UI_TITLE;
				_step(PHASE_CHANGE_WAIT);
			}
			else
			{
				if (_cityMenu.m_bMapOut)
				{
					_shipAreaMoveProfile = _cityMenu.m_areaMoveProfile;
					_createShip(true);
				}
				_step(PHASE_CITY_OUT);
			}
		}
	}

	/// <summary>
	/// 街シナリオ
	/// </summary>
	/// <param name="id">シナリオを発動したトリガーのID</param>
	private bool _cbCityScript(int id)
	{
		//IDは0 or 1を渡す
		if (id == 0) _step(PHASE_EVENT_SCRIPT);
		else
		{
			_exitEventScript();

			//拠点から抜ける場合
			if (_scriptEndCall == 0) return true;
		}

		//拠点から抜けない
		return false;
	}

	//街内背景アニメ待ち
	private void _stepScriptCityBGWait()
	{

	}

	private void _controlScriptCityBGWait()
	{
		// Waits for the town background animation and for the script to be sleeping. It then wakes
		// the script and writes _eventRetPhase straight into _phase rather than calling _step.
		if (_cityMenu.isBgAnimeEnd() && EventScriptManager.getInstance().isSleep())
		{
			_wakeUpScript();
			_phase = _eventRetPhase;
		}
	}

	private void _stepCityOut()
	{
		// Fades the BGM, plays sound 33 and zooms out. _count starts at 30 for the countdown in
		// _controlCityOut.
		AsSoundManager.getInstance().fadeOutBgm(15, false);
		AsSoundManager.getInstance().playSe(33, 1.0f, AsSoundPlayer.SE_THREAD_TYPE_ALL_STOP, 0);

		_field.endZoomAnime(false);

		_count = 30;
	}

	private void _controlCityOut()
	{
		// The countdown runs first. Only after it does the control wait for the zoom-out to
		// finish.
		if (0 < _count)
		{
			_count -= ASutil.GetProgressFrame();
		}
		else if (!_field.isZoomOut())
		{
			// The city menu keeps being controlled until it reports m_bEnd, and only then is it
			// released.
			_cityMenu.control();
			if (!_cityMenu.m_bEnd) return;

			_cityMenu.release();
			_cityMenu = null;

			// A profile left by map-out switches to wing mode and moves area. Otherwise the map
			// restarts.
			if (_shipAreaMoveProfile != null)
			{
				mapInMode = MAPMODE_WING;
				_startMoveArea(_shipAreaMoveProfile);
			}
			else
			{
				_stepRestart();
			}
		}
	}

	private void _stepCityInfo()
	{
		AreaCampTown camp = _selectIcon as AreaCampTown;
		// _controlCityInfo does nothing, so this phase advances only through _cbExitInfo.
		camp.infoStart(_cbExitInfo);
	}

	private void _controlCityInfo()
	{

	}

	private void _cbExitInfo(bool bExist, bool bMove)
	{
		AreaCampTown camp = _selectIcon as AreaCampTown;
		camp.infoEnd();

		// bExist moves to the base adjacent to the camp and follows the usual field move. If
		// bExist is false and bMove is false, the map stops. If bExist is false and bMove is true,
		// a wing move starts toward the selected icon in the current world and area.
		if (bExist)
		{
			int toBaseId = _getAdjacentBase(camp.m_profile, -1, 0);

			_selectIcon = _getAreaIconAsIdType(toBaseId, AreaProfile.ICON_TYPE.PLACE);

			ProfileSystem.m_profileUser.m_toBaseId = toBaseId;

			_moveField();
		}
		else if (!bMove)
		{
			_step(PHASE_STOP);
		}
		else
		{
			ProfileSystem.m_profileUser.m_toBaseId = _selectIcon.m_id;

			_wingMove = new PlaceSpec(ProfileSystem.m_profileUser.m_worldId,
										ProfileSystem.m_profileUser.m_areaId,
										_selectIcon.m_id);

			_step(PHASE_WING_MOVE_START);
		}
	}

	//ボスから
	private void _stepBossInfo()
	{
		AreaIconBoss boss = _selectIcon as AreaIconBoss;
		boss.open(_cbExitBossInfo);
	}

	private void _controlBossInfo()
	{
	}

	private void _cbExitBossInfo()
	{
		// The boss panel is closed only if the phase is not already PHASE_STOP, so it is not
		// closed twice. The phase always ends as PHASE_STOP.
		if (_phase != PHASE_STOP)
		{
			AreaIconBoss boss = _selectIcon as AreaIconBoss;
			boss.close();
		}

		_step(PHASE_STOP);
	}

	//移動エリア選択メニュー
	private void _cbMoveYesNo(CharaWnd pWnd)
	{
		pWnd.close(null);
	}

	private void _moveField()
	{
		// Returns before any state is changed when the time-limited area check applies.
		if (_checkEndTimeArea()) return;

		bool bMoveField = false;
		bool bBossInfo = false;
		// The status and sound are reset on every call, so earlier boss settings do not carry
		// over.
		_moveFieldStatus = MOVEFIELD_STATUS_NORMAL;
		_playSeId = _moveFieldSe;

		int placeId = ProfileSystem.m_profileUser.m_placeSpec.m_placeId;
		// Takes the spec for the current place and sets its base to the destination, giving the
		// destination place id. The first sound entry matching that route wins.
		PlaceSpec spec = PlaceSpec.getSpecFromId(placeId);
		spec.baseId = ProfileSystem.m_profileUser.m_toBaseId;
		int toPlaceId = spec.m_placeId;

		foreach (AreaMoveFieldSe profile in _aMoveFieldSe)
		{
			if (profile.isRoute(placeId, toPlaceId))
			{
				_playSeId = profile.getSe();
				break;
			}
		}

		// An m_toBaseId of -1 means no destination has been chosen. A boss route below forces a
		// field move anyway.
		if (ProfileSystem.m_profileUser.m_toBaseId != -1) bMoveField = true;

		if (_selectIcon != null)
		{
			AreaRouteProfile profile = _areaProfile.getRouteProfileFormToBaseId(ProfileSystem.m_profileUser.m_baseId, _selectIcon.m_id);

			if (profile != null)
			{
				if (profile.m_bossInfo != null)
				{
					// A boss route replaces any route-specific sound with sound 16 and goes
					// through the boss check instead of the journey start.
					_playSeId = 16;
					_bossInStayOutEffect = new EffectInStayOut(ResourceManager.getInstance().createResource("AreaAbruptlyLineMc", (string)_aRegistFileName[0]), _priority.getPriorityMc(PriorityAreaMap.PRIO_UI));
					bMoveField = true;
					bBossInfo = true;
					_moveFieldStatus = MOVEFIELD_STATUS_STAYOUT;
				}
			}
		}

		if (bMoveField)
		{
			//ルートが引かれているため、カメラ移動
			AreaCamp camp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, AreaProfile.ICON_TYPE.PLACE) as AreaCamp;
			// In a field move, the camera first pans to the current camp. After the pan, the map
			// goes to journey start, or to boss check for a boss route.
			_field.startMoveToIcon(camp, null);

			int nextFocusInPhase = PHASE_JOURNEY_START;
			if (bBossInfo) nextFocusInPhase = PHASE_BOSS_CHECK;

			_startFocusMoveNext(nextFocusInPhase);
		}
		else
		{
			AreaCamp camp = _selectIcon as AreaCamp;

			// Without a field move, the selected icon is treated as a camp, and the move profile
			// with its id starts an area move. If no id matches, nothing happens.
			foreach (AreaMoveProfile profile in _areaProfile.m_aMove)
			{
				if (profile.m_id == camp.m_profile.m_id)
				{
					_startMoveArea(profile);
					break;
				}
			}
		}
	}

	//フィールド移動モードで開始
	private void _startMoveArea(AreaMoveProfile moveProfile)
	{
		// Only a same-BGM move clears the fade flag; it is never set back here.
		if (moveProfile.m_bSameBgm) _bExitFadeOutBGM = false;

		_enableButton(false);
		_field.stop();

		bDisableAreaMapInEvent = false;
		_aControlEventId = new List<uint>();

		// Records the current world and area for the name caption before moveArea replaces them.
		AreaNameCaption.setPrevWorldArea(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId);

		_areaProfile.m_movePrev = ProfileSystem.m_profileUser.m_baseId;
		// The user profile is moved before the request is sent. The map is parked in phase 0 until
		// the reply callback steps to PHASE_AREA_MOVE.
		ProfileSystem.m_profileUser.moveArea(moveProfile.m_worldId, moveProfile.m_areaId, moveProfile.m_campId);

		//周回データ取得
		PlaceSpec spec = new PlaceSpec(moveProfile.m_worldId, moveProfile.m_areaId, moveProfile.m_campId);
		NetMediator.getInstance().request(new NetTaskWingMove(new ZnCallback.NetResultCallback(
		delegate(NetResult res)
		{
			_step(PHASE_AREA_MOVE);
		}), spec.m_placeId, false));
		_step(0);
	}

	//依頼依頼へ
	private void _stepEquestInfo()
	{
		_field.stop();

		_enableButton(false);
		_visibleSystemMenu(false);

		AreaIconQuestBase quest = _selectIcon as AreaIconQuestBase;
		// The quest panel calls _cbExitEquestInfo when it closes, and that callback ends this
		// phase.
		quest.open(_cbExitEquestInfo);
	}

	private void _controlEquestInfo()
	{
	}

	private void _cbExitEquestInfo()
	{
		if (_phase != PHASE_STOP)
		{
			AreaIconQuestBase quest = _selectIcon as AreaIconQuestBase;
			quest.close();
		}

		_step(PHASE_STOP);
	}

	private void _stepAreaMove()
	{
		//移動中
		ProfileSystem.getInstance().m_bAreaMove = true;

		//ハーちゃんから抜けるため
		_nextProcess = ProcessMain.UI_WORLDMAP;

		// mapInMode chooses how the map is left. Any mode not listed plays sound 33 and waits for
		// the process change to the world map set above.
		switch (mapInMode)
		{
		case MAPMODE_START_AREA:
			_step(PHASE_AREA_MOVE_AREA_PARAM);
			break;

		case MAPMODE_WING:
			_step(56);
			break;

		case MAPMODE_DUNGEON:
			_step(PHASE_DIVE_OUT);
			break;

		default:
			AsSoundManager.getInstance().playSe(33, 1.0f, AsSoundPlayer.SE_THREAD_TYPE_ALL_STOP, 0);
			_step(PHASE_CHANGE_WAIT);
			break;
		}
	}

	//==============================
	//死んだ移動
	//==============================
	private void _stepDestructIn()
	{
		// Fades in while the carriage moves from the destination base back to the current base,
		// with the current camp selected.
		ProcessMain.getInstance().fadeIn(Config.DEFAULT_FADE_FRAME);

		_enableButton(false);
		_visibleSystemMenu(false);

		_carriageMoveIn(ProfileSystem.m_profileUser.m_toBaseId, ProfileSystem.m_profileUser.m_baseId, Config.DEFAULT_FADE_FRAME);

		_selectIcon = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, AreaProfile.ICON_TYPE.PLACE) as AreaCamp;

		// The first zoom is driven to completion within this call by stepping the field until it
		// stops zooming. A second zoom toward the same icon is then started and runs normally.
		_field.startZoomAnimeToIcon(_selectIcon);
		while (_field.isZoomIn()) _field.control();

		_field.startZoomAnimeToIcon(_selectIcon);

		// Arrival messages are turned off for this return.
		_bArribalMessage = false;
	}

	private void _controlDestructIn()
	{
		if (ProcessMain.getInstance().isFadeStop())
		{
			// If the carriage still has ground to cover, the map goes to the carriage move phase;
			// otherwise it goes straight to the out phase.
			if (ProfileSystem.m_profileUser.m_baseId != ProfileSystem.m_profileUser.m_toBaseId)
			{
				_step(PHASE_DESTRUCT_CARRIAGE_MOVE);
			}
			else
			{
				_step(PHASE_DESTRUCT_OUT);
			}
		}
	}

	private void _stepDestructMove()
	{

	}

	private void _controlDestructMove()
	{
		// Moves the carriage every frame until _moveCarriage clears _bCarrageMoveIn.
		_moveCarriage(Config.DEFAULT_WIPE_FRAME);

		if (!_bCarrageMoveIn)
		{
			_step(PHASE_DESTRUCT_OUT);
		}
	}

	private void _stepDestructOut()
	{
		// Resets the carriage icon to the origin and fades the BGM before jumping out.
		_carriageIconMc.x = 0;
		_carriageIconMc.y = 0;

		AsSoundManager.getInstance().fadeOutBgm(15, false);

		_step(PHASE_JUMP_OUT);
	}

	private void _controlDestructOut()
	{
	}

	//==============================
	//未解放ルート表示
	//==============================
	private void _stepNewRoad()
	{
	}

	private void _controlNewRoad()
	{
		// Once the new-road display ends, the profile and arrows are refreshed. A sleeping script
		// resumes at the phase saved by _startNewRoadCamp; otherwise the phase becomes 8.
		if (!_field.isNewRoad())
		{
			_changedAreaProfile();
			_updateCampArrowButton();

			//街イベントで飛んできた場合はスクリプトスリープから復帰する
			if (EventScriptManager.getInstance().isSleep())
			{
				_wakeUpScript();
				_phase = _eventRetPhase;
			}
			else
			{
				_step(8);
			}
		}
	}

	//新拠点表示に移動
	private void _startNewRoadCamp(bool bCamera, ArrayList aRoad)
	{
		_enableAllUI(false);
		_field.dispNewRoadCamp(bCamera, aRoad);

		// The current phase is saved before stepping, so the new-road and gimmick controls can
		// return to it when the script wakes.
		_eventRetPhase = _phase;
		_step(PHASE_NEWROAD, false);
	}

	//==============================
	//任意のギミックアニメ待ち
	//==============================
	private void _stepGimikAnime()
	{

	}

	private void _controlGimikAnime()
	{
		// Waits until the field is idle, then wakes the script and returns to the saved phase.
		if (_field.isWait())
		{
			_wakeUpScript();
			_phase = _eventRetPhase;
		}
	}

	private void _startGimikAnime(string name, bool bMove)
	{
		// Mode 3 is used when bMove is set and mode 2 otherwise.
		int mode = (bMove) ? 3 : 2;

		_enableAllUI(false);
		_field.dispGimikAnime(_areaNamePath, name, mode);

		_eventRetPhase = _phase;
		_step(PHASE_GIMIKANIME, false);
	}

	//==============================
	//フィールド移動・目的地設定
	//==============================
	private void _stepMoveArrow()
	{
		_field.stop();
		_enableButton(false);

		// A script qualifies when its first parameter names the current place and its second names
		// a place whose base is the destination. Its end callback restarts the map only when the
		// result is 0. If no script starts, the phase stays here and _controlMoveArrow decides on
		// the next frame.
		if (EventScriptManager.getInstance().checkStart(
			delegate(int result) {
				_exitEventScript();

				//強制進行不可
				if (result == 0)
				{
					_stepRestart();
				}
			},
			EventScriptManager.MSG_AREAONLY_COURCE_START,
			delegate(uint eventId, ArrayList aParam) { return (PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0])).isEqual(ProfileSystem.m_profileUser.m_placeSpec))
				&& (PlaceSpec.getSpecFromId(AScomp.toInt(aParam[1])).baseId == ProfileSystem.m_profileUser.m_toBaseId); },
			null)) _step(PHASE_EVENT_SCRIPT);
	}

	private void _controlMoveArrow()
	{
		//移動先決定
		if (ProfileSystem.m_profileUser.m_toBaseId != -1)
		{
			_step(PHASE_BRIEFING);
		}
		else
		{
			_goArrow();
		}
	}

	//==============================
	//パレードブリーフィング
	//==============================
	private void _stepBriefing()
	{
		ProfileBriefing profile = ProfileSystem.getInstance().m_paradeBriefingInfo;

		Sprite uiMc = _priority.getPriorityMc(PriorityAreaMap.PRIO_UI);

		// With no parade briefing pending, the briefing comes from the current camp for the
		// destination. A pending parade instead fades in, sets parade mode, takes its destination
		// from the parade data and clears that data, so the next briefing comes from the camp
		// again.
		if (profile == null)
		{
			AreaCamp camp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, AreaProfile.ICON_TYPE.PLACE) as AreaCamp;
			profile = camp.getProfileBriefing(ProfileSystem.m_profileUser.m_toBaseId);
		}
		else
		{
			_stepFadeIn();

			//キャンプに移動時の情報を削除
			mapInMode = MAPMODE_PARADE;
			ProfileSystem.m_profileUser.m_toBaseId = ProfileSystem.getInstance().m_paradeBriefingBaseId;
			ProfileSystem.getInstance().clearParadeBriefingData();
		}

		AreaCamp targetCamp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_toBaseId, AreaProfile.ICON_TYPE.PLACE) as AreaCamp;

		// Any earlier briefing is released before the new one replaces it.
		if (_briefing != null) _briefing.release();
		_briefing = new ParadeBriefing(uiMc, profile, targetCamp.m_campInfo);
	}

	private void _controlBriefing()
	{
		_briefing.control();

		if (_briefing.isEnd())
		{
			bool bWing = _briefing.m_bWingMode;
			bool bCancel = _briefing.m_bCancel;
			int iCommad = _briefing.m_exitCommand;

			// Wing mode takes precedence over the exit commands. The command branches leave
			// _briefing alive. Only the last branch releases it, then restarts on cancel or goes
			// on toward the destination.
			if (bWing)
			{
				_wingMove = new PlaceSpec(ProfileSystem.m_profileUser.m_worldId,
											ProfileSystem.m_profileUser.m_areaId,
											ProfileSystem.m_profileUser.m_toBaseId);

				_step(PHASE_WING_MOVE_START);
			}
			else if (iCommad == ParadeBriefing.COMMAND_VILLAGE)
			{
				_nextProcess = ProcessMain.UI_VILLAGEMENU;
				_step(PHASE_CHANGE_WAIT);
			}
			else if (iCommad == ParadeBriefing.COMMAND_TICKET)
			{
				_nextProcess = ProcessMain.UI_METAL;
				_step(PHASE_CHANGE_WAIT);
			}
			else if (iCommad == ParadeBriefing.COMMAND_GACHA)
			{
				_nextProcess = ProcessMain.UI_GACHA;
				_step(PHASE_CHANGE_WAIT);
			}
			else if (iCommad == ParadeBriefing.COMMAND_STATUS)
			{
				_nextProcess = ProcessMain.UI_STATUS;
				_step(PHASE_CHANGE_WAIT);
			}
			else
			{
				_briefing.release(); _briefing = null;

				if (bCancel)
				{
					_stepRestart();
				}
				else
				{
					_goArrow();
				}
			}
		}
	}

	private void _goArrow()
	{
		// With no destination set, _selectIcon keeps its current value before _moveField runs.
		if (ProfileSystem.m_profileUser.m_toBaseId != -1) _selectIcon = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_toBaseId, AreaProfile.ICON_TYPE.PLACE);

		_moveField();
	}

	//==============================
	//別エリア移動メニュー初期化
	//==============================
	private void _stepWingMoveMenuIn()
	{
		_enableAllUI(false);
	}

	private void _controlWingMoveMenuIn()
	{
		// The menu-in phase passes straight to selection on its first control frame.
		_step(PHASE_WING_MOVE_SELECT);
	}

	private void _stepWingMoveSelect()
	{
		_field.stop();

		_areaWingMoveMenu = new AreaWingMoveMenu(_priority.getPriorityMc(PriorityAreaMap.PRIO_MENU), (string)_aRegistFileName[0]);
	}

	private void _controlWingMoveSelect()
	{
		_areaWingMoveMenu.control();

		// No selection restarts the map, and a selection starts the wing move. The menu is
		// released after either outcome.
		if (_areaWingMoveMenu.isDone())
		{
			if (_areaWingMoveMenu.m_selectedAreaCamp == null)
			{
				_stepRestart();
			}
			else
			{
				_startWingMove(_areaWingMoveMenu.m_selectedAreaCamp);
			}

			_areaWingMoveMenu.release();
			_areaWingMoveMenu = null;
		}
	}

	private void _cbEndWingMoveSelect(AreaCampListParam placeParam)
	{
	}

	private void _startWingMove(AreaCampListParam campParam)
	{
		_bWingMove = true;
		_wingMove = campParam.m_place;

		//解放チェック(拠点からは必ず移動可能)
		if (!ProfileSystem.m_profileUser.isEnableArea(_wingMove, -1))
		{
			_charWnd.openMessages(new ArrayList(new string[] { 
					MessageManager.getInstance().getMessage(139)
			}), CharManager.CHARID_ROSE, 2, CharaWnd.S_POS_CENTER, true);

			_charWnd.setClickCallback(delegate() { _stepRestart(); });

			_step(0);
		}
		else
		{
			_step(PHASE_WING_MOVE_START);
		}
	}

	private string _getBaseName(int baseId)
	{
		AreaCampProfile profile = _getCampProfile(baseId);
		string name = string.Empty;

		// Ship bases show message 955 instead of their own name.
		if (profile.m_type != AreaCampProfile.TYPE_ID_SHIP) name = profile.m_name;
		else name = MessageManager.getInstance().getMessage(955); 

		return name;
	}

	//空へ
	private void _stepWingMoveStart()
	{
		_enableButton(false);
		_visibleSystemMenu(false);

		bDisableAreaMapInEvent = false;
		_aControlEventId = new List<uint>();

		AreaNameCaption.setPrevWorldArea(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId);

		// A script-driven wing move, where _scriptWingMove is not -1, sends -1 instead of the
		// chosen place id.
		int iPlaceId = (_scriptWingMove != -1) ? -1 : _wingMove.m_placeId;

		// The reply is handled by _cbRecieveWingMove. m_movePrev is recorded right after the
		// request is sent.
		NetMediator.getInstance().request(new NetTaskWingMove(new ZnCallback.NetResultCallback(_cbRecieveWingMove), iPlaceId, true));

		_areaProfile.m_movePrev = ProfileSystem.m_profileUser.m_baseId;

		// Clears the static town-entry character and message used by the city menu.
		AreaMapCityMenu.g_townInCharId = -1;
		AreaMapCityMenu.g_townInMessage = null;
	}

	private void _controlWingMoveStart()
	{

	}
}
