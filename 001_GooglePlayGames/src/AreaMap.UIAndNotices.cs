/*
 * Toggles the area map's UI, runs several phases and their notices, and searches camp links for
 * the route to the player's base. Phases move on through _step: each _stepX sets up a window or
 * state, and the matching _controlX polls it each frame until it ends, then calls _step or
 * _stepRestart. Most exits set _nextProcess first and then fade out. The base search walks camp
 * connections depth-first, and its recursive calls share _aAdjacentCheck, which records the depth
 * at which each camp was reached.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public partial class AreaMap : ProcessBase
{
	/// <summary>
	/// Returns whatever _nextProcess the exit paths below set before stepping to PHASE_FADE_OUT.
	/// </summary>
	public override int m_nextProcessId
	{
		get { return _nextProcess; }
	}
	
	delegate AreaIconBase EquestCreateCallback(Equest quest);
	
	/// <summary>
	/// Etc icons other than type 5 are cast to AreaIconExtra to toggle their buttons; a second pass
	/// then enables or disables every etc icon, type 5 included.
	/// </summary>
	void _enableFieldIcon(bool bEnable)
	{
		foreach (AreaIconBase icon in _aIcon) {
			icon.enable(bEnable);
		}

		_areaMenuUIMc.visible = bEnable;

		_iconButtonInfoEnable(bEnable);
		
		foreach (AreaIconBase icon in _aEtcIcon) {
			if (icon.m_iconType != 5) {
				AreaIconExtra extra = icon as AreaIconExtra;
				extra.btnEnable(bEnable);
			}
		}
		foreach (AreaIconBase icon in _aEtcIcon) {
			icon.enable(bEnable);
		}
	}
	
	/// <summary>
	/// 全ＵＩ有効・無効
	/// </summary>
	/// <param name="bEnable"></param>
	void _enableAllUI(bool bEnable)
	{
		// Disabling also stops the field; enabling leaves the field as it is.
		if (bEnable == false) {
			_field.stop();
		}
		_enableButton(bEnable);
		_visibleSystemMenu(bEnable);
	}

	/// <summary>
	/// Counts monsters flagged for the carriage party; with none, the requested process is replaced
	/// by PROCESS_ID_AREA_MAP, so for example 0 carriage monsters reloads the area map instead. It
	/// fades out in both cases.
	/// </summary>
	void _setQuestMode(int nextProcess)
	{
		int nCarImons = 0;
		foreach (ProfileMonster monster in ProfileSystem.m_profileUser.m_aMonsterList) {
			if (monster.m_bCarriageParty) {
				nCarImons++;
			}
		}
		if (nCarImons > 0) {
			_nextProcess = nextProcess;
		} else {
			_nextProcess = PROCESS_ID_AREA_MAP;
		}
		_step(PHASE_FADE_OUT, true);
	}
	
	/// <summary>
	/// Returns the first icon whose id and type both match, or null.
	/// </summary>
	AreaIconBase _getAreaIconAsIdType(int id, int type)
	{
		foreach (AreaIconBase icon in _aIcon) {
			if (icon.m_id == id && icon.m_iconType == type) {
				return icon;
			}
		}
		return null;
	}


	/// <summary>
	/// 近い拠点
	/// </summary>
	System.Collections.ArrayList _getAdjacentBaseSub(AreaCampProfile camp, int id, int num, int cutNum = -1)
	{
		// Depth is counted before the checks, so the starting camp is depth 1 when called with 0.
		// On reaching the base, the result is the id of the camp it was entered from, paired with
		// the depth.
		num++;
		if (camp.m_id == ProfileSystem.m_profileUser.m_baseId) {
			return new System.Collections.ArrayList(new int[]{id,num});
		}
		// The camp is recorded before the cutoff test, so pruned camps still count as visited at
		// this depth.
		_aAdjacentCheck.Add(new System.Collections.ArrayList(new int[]{camp.m_id, num}));
		// Once a route is found its length becomes cutNum, and any branch at least that deep is
		// abandoned. A cutNum of 0 or less sets no limit.
		if (cutNum > 0 && num >= cutNum) {
			return new System.Collections.ArrayList(new int[]{-1,0});
		}
		System.Collections.ArrayList aResult = new System.Collections.ArrayList();
		System.Collections.ArrayList chek = new System.Collections.ArrayList();
		foreach (AreaCampConnectProfile connect in camp.m_aConnect) {
			// Skips the link back to the camp this call came from.
			if (connect.m_id != id) {
				bool bCheck = false;
				// Only the first entry recorded for the neighbour is checked, and the neighbour is
				// skipped only if that entry's depth is smaller than the current one.
				foreach (System.Collections.ArrayList current in _aAdjacentCheck) {
					if (AScomp.toInt(current[0]) == connect.m_id) {
						if (AScomp.toInt(current[1]) < num) {
							bCheck = true;
						}
						break;
					}
				}
				if (bCheck == false) {
					chek = _getAdjacentBaseSub(_getCampProfile(connect.m_id), camp.m_id, num, cutNum);
					// -1 marks a branch that found no base; each success also tightens the limit
					// for the remaining sibling links.
					if (AScomp.toInt(chek[0]) != -1) {
						aResult.Add(chek);
						cutNum = AScomp.toInt(chek[1]);
					}
				}
			}
		}
		// Picks the shortest route found, keeping the earliest on ties, or {-1,0} when no branch
		// reached the base.
		chek = new System.Collections.ArrayList(new int[]{-1,0});
		if (aResult.Count > 0) {
			chek = aResult[0] as System.Collections.ArrayList;;
			foreach (System.Collections.ArrayList current2 in aResult) {
				if (AScomp.toInt(chek[1]) > AScomp.toInt(current2[1])) {
					chek = current2;
				}
			}
		}
		return chek;
	}

	/// <summary>
	/// Resets the shared visit list and returns the camp next to the base on the shortest route
	/// found, or -1. Example: start A with link A→C→Base gives C; if A links to Base directly it
	/// gives A. A cutNum of 0 sets no depth limit.
	/// </summary>
	int _getAdjacentBase(AreaCampProfile camp, int id, int cutNum = 0)
	{
		_aAdjacentCheck = new System.Collections.ArrayList();
		System.Collections.ArrayList aRoute = _getAdjacentBaseSub(camp, id, 0, cutNum);
		return AScomp.toInt(aRoute[0]);
	}
	
	/// <summary>
	/// Linear lookup; null when no camp has that id.
	/// </summary>
	AreaCampProfile _getCampProfile(int id)
	{
		foreach (AreaCampProfile profile in _areaProfile.m_aCamp) {
			if (profile.m_id == id) {
				return profile;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first connection in aConnect with that id, or null.
	/// </summary>
	AreaCampConnectProfile _getConnectProfile(int id, System.Collections.ArrayList aConnect)
	{
		foreach (AreaCampConnectProfile connect in aConnect) {
			if (connect.m_id == id) {
				return connect;
			}
		}
		return null;
	}

	void _visibleSystemMenu(bool bVisible)
	{
		// The buttons may show only when both requested and allowed by _bSystemMenuEventEnable,
		// and system switch 5 keeps them hidden. They are touched only when that allowed state
		// changes.
		bool bVisibleable = (bVisible == true && _bSystemMenuEventEnable == true);
		bool bSwitch = ProfileSystem.getInstance().isSystemSwitch(5);
		if (_bSystemMenuVisible != bVisibleable) {
			_rulerBtn.visible(bVisibleable && !bSwitch);
			_eventBtn.visible(bVisibleable && !bSwitch);
		}
		_bSystemMenuVisible = bVisibleable;
	}
	
	void _visibleCarriage(bool bVisible)
	{
		_carriageIconMc.visible = bVisible;
		// Showing the carriage replays its base clip from "_start"; monster icons follow the
		// carriage's visibility.
		if (bVisible) {
			ZnUtils.playLabel(_carriageIconMc.getChildByName("base"), "_start");
		}
		_visibleMonsterIcon(bVisible);
	}
	
	void _visibleMonsterIcon(bool bVisible)
	{
		foreach (MonsterIconProf pf in _aMonsterIcon) {
			pf.m_bVisible = bVisible;
		}
	}
	
	/// <summary>
	/// Runs every monster icon's control. Then, while the carriage is on stage, it lines up dead
	/// carriage-party monsters behind it and removes all other icons from their parents.
	/// </summary>
	void _controlMonster()
	{
		if (_aMonsterIcon == null) {
			return;
		}
		foreach (MonsterIconProf profile in _aMonsterIcon) {
			profile.control();
		}
		if (_carriageIcon != null && _aMonsterIcon.Count > 0) {
			if (_carriageIcon.m_bStage) {
				Rectangle galRect = _carriageIcon.m_globalRect;
				// The sign of scaleX gives the facing. Facing right starts from the rect's left
				// edge and each icon is placed a further icon width to the left; facing left
				// mirrors this from the right edge.
				int carriageDir = _carriageIconMc.scaleX >= 0? 1: -1;
				AsPoint pt = new AsPoint();
				pt.x = (_carriageIconMc.scaleX >= 0)? galRect.left: galRect.right;
				pt.y = _carriageIcon.m_posY;
				foreach (MonsterIconProf profile in _aMonsterIcon) {
					if (profile.m_profMons.m_bDead && profile.m_profMons.m_bCarriageParty) {
						profile.m_iconSize = 96f;
						AsPoint current = new AsPoint(pt.x, pt.y);
						// Converts to carriage-local coordinates, pulls back 24 px against the
						// facing, and sets y to 0.
						current = new AsPoint(_carriageIconMc.globalToLocal(current.v));
						current.x -= carriageDir * 24;
						current.y = 0;
						profile.m_pos = current.clone();
						_carriageIconMc.addChild(profile.getMc());
						// Measured against the stage, so the next icon is offset by this one's
						// on-screen width.
						Rectangle bounds = profile.getMc().getBounds(this.stage);
						pt.x -= carriageDir * bounds.width;
					} else {
						if (profile.getMc().parent != null) {
							profile.getMc().parent.removeChild(profile.getMc());
						}
					}
				}
			}
		}
	}
	
	void _stepAreaNameBefore()
	{
		// If the event script manager starts an event, the event-script phase runs and its result
		// callback moves on to the caption. Otherwise the caption phase follows at once. The
		// filter accepts an event whose first parameter is -1 or names a place spec inside the
		// player's current area.
		if (EventScriptManager.getInstance().checkStart(
			delegate(int result) {
				_step(PHASE_AREA_NAME_CAPTION, true);
			}, 231,
			delegate(uint eventId, System.Collections.ArrayList aParam) {
				if (AScomp.toInt(aParam[0]) == -1) {
					return true;
			}
			PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
			return ProfileSystem.m_profileUser.m_placeSpec.isArea(spec);
			}, null))
		{
			_step(PHASE_EVENT_SCRIPT, true);
		} else {
			_step(PHASE_AREA_NAME_CAPTION, true);
		}
	}
	
	void _controlAreaNameBefore()
	{
	}
	
	void _stepAreaNameCaption()
	{
		// The caption appears only when diffWorldArea holds for the current world and area;
		// otherwise it goes straight to phase 5.
		if (AreaNameCaption.diffWorldArea(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId) == false) {
 			_step(5, true);
			return;
		}
		// An empty caption image stays empty rather than gaining the path prefix.
		_areaNameCaption = new AreaNameCaption((_areaProfile.m_captionImage == string.Empty)? string.Empty: "map/AreaMap/" + _areaProfile.m_captionImage);
		(_priority.getPriorityMc(PriorityAreaMap.PRIO_SYSTEM_MENU) as DisplayObjectContainer).addChild(_areaNameCaption);
		_areaNameCaption.start();
	}
	
	void _controlAreaNameCaption()
	{
		// Polls until Control returns false, then releases and detaches the caption before going
		// to phase 5.
		if (_areaNameCaption.Control() == false) {
			_areaNameCaption.Release();
			if (_areaNameCaption.parent != null) {
				_areaNameCaption.parent.removeChild(_areaNameCaption);
			}
			_areaNameCaption = null;
			_step(5, true);
		}
	}
	
	void _cbTeamButton()
	{
		_enableAllUI(false);
		_nextProcess = PROCESS_ID_TEAM;
		_step(PHASE_FADE_OUT, true);
	}
	
	void _stepTeamNotice()
	{
		// The notice window lives in the system-menu layer until control sees m_bEnd, then goes to
		// phase 8.
		_teamNotice = new TeamNoticeWindow(_priority.getPriorityMc(PriorityAreaMap.PRIO_SYSTEM_MENU), null);
	}
	void _controlTeamNotice()
	{
		_teamNotice.control();
		if (_teamNotice.m_bEnd == true) {
			_teamNotice.release();
			_teamNotice = null;
			_step(8, true);
		}
	}
	
	void _stepAchievement()
	{
		// Reports queued achievements; the callback keeps only those the wrapper lists as errors,
		// then goes to phase 8.
		SocialWrapper.getInstance().ReportAchievementList(PlayerProfileManager.getInstance().m_aNewAchievement, _cbAchievement);
	}
	
	void _controlAchievement()
	{
	}
	void _cbAchievement()
	{
		PlayerProfileManager.getInstance().m_aNewAchievement = SocialWrapper.getInstance().m_aErrorAchievements;
		_step(8, true);
	}
	
	void _stepShop()
	{
		_enableAllUI(false);
		_field.stop();
	}
	
	void _controlShop()
	{
	}
	
	void _cbShopOpen(CEvent cevent)
	{
		// The shop opens only from PHASE_EXEC, ignoring open events during other phases.
		if (_phase == PHASE_EXEC)
			_step(PHASE_SHOP, true);
	}

	void _cbShopClose(CEvent cevent)
	{
		// Close events outside the shop phase are ignored.
		if (_phase == PHASE_SHOP /* shopから戻る */)
			_stepRestart();
	}

	void _stepBackHome()
	{
		_enableAllUI(false);
		_field.stop();
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addYesNoButton(1, 2);
		config.addTexts(new int[]{ 2096 });
		_backhomeWindow = new WindowYesNoWindow(config);
	}
	
	void _controlBackHome()
	{
		if (_backhomeWindow.m_bClosed) {
			// The answer is read before release, because the window is dropped right after.
			bool bYes = _backhomeWindow.m_bWasYes;

			_backhomeWindow.release();
			_backhomeWindow = null;
			
			// Yes fades out to the home menu; no resumes the map through _stepRestart.
			if (bYes) {
				_nextProcess = PROCESS_ID_HOME_MENU;
				_step(PHASE_FADE_OUT, true);
			} else {
				_stepRestart();
			}
		}
	}
	
	void _stepImageSetting()
	{
		_enableAllUI(false);
		_field.stop();
		// Opens the status bar profile; _controlImageSetting polls until it closes, then restarts.
		ProcessMain.getInstance().openStatusBarProfile();
	}
	
	void _controlImageSetting()
	{
		if (ProcessMain.getInstance().isStatusBarProfileClosed()) {
			_stepRestart();
		}
	}

	public static string[] m_aPreloadFileName
	{
		get
		{
			// A new array is built on every access.
			return new string[]{ 
				"Monster/Hitokuibako.swf", 
				"Event/howToWindow.swf", 
				"UserInterface/UI_GrandMenu.swf", 
				"map/AreaMap/areaMapMenu.swf", 
				"map/miniAreaMap/areamap_w01_green.swf", 
				"map/AreaMap/w01_green.swf", 
				"map/AreaMap/icon/ship_normal.swf", 
				"map/AreaMap/areaMapBtn.swf", 
				"map/AreaMap/areaMapEtcMask.swf", 
				"map/miniAreaMap/w01_minimap.swf", 
				"map/AreaMap/areaname_w01_green.swf", 
				"UserInterface/CartIcon.swf", 
				"Event/Chr/Hand.swf", 
				"Event/Chr/Player.swf", 
				"map/AreaMap/icon/village.swf", 
				"map/AreaMap/icon/koya.swf", 
				"map/AreaMap/icon/izumi.swf", 
				"map/AreaMap/icon/map_camp.swf", 
				"map/AreaMap/icon/church.swf", 
				"map/AreaMap/icon/yasiki.swf", 
				"map/AreaMap/icon/bridge_maruta.swf", 
				"map/AreaMap/icon/taki_small.swf", 
				"map/AreaMap/icon/bunkiten.swf", 
				"map/AreaMap/icon/town_minato.swf", 
				"map/AreaMap/icon/ido_kareta.swf", 
				"map/AreaMap/icon/map_camp_kinoko.swf", 
				"map/AreaMap/icon/town.swf", 
				"map/AreaMap/icon/bridge_kareki.swf", 
				"map/AreaMap/icon/toride_sensi.swf", 
				"map/AreaMap/icon/siro_green.swf", 
				"map/AreaMap/icon/map_camp_sea.swf", 
				"map/AreaMap/icon/beach_sea.swf", 
				"Carriage/carriage_base.swf", 
				"Carriage/carriage_normal.swf", 
				"Carriage/carriage_avatar.swf", 
				"map/miniAreaMap/minimapBase.swf", 
				"main/UI_QuestList.swf", 
				"UserInterface/UI_SystemMenu.swf", 
				"UserInterface/UI_Function.swf", 
				"boss/CaptionBossEncount.swf", 
				"se/SE_CAMP_OPEN.akb", 
				"se/SE_GRAB_END.akb", 
				"se/SE_ITEM_GET.akb", 
				"se/SE_OPEN_TREASURE.akb", 
				"se/SE_RASTER_2.akb", 
				"se/SE_RASTER_1.akb", 
				"se/SE_SHIP.akb", 
				"se/SE_GYARO_FLIGHT.akb", 
				"se/SE_STARIS.akb", 
				"se/SE_ROOT_OPEN.akb", 
				"se/SE_WARP_IN.akb", 
				"se/SE_WARP_OUT.akb", 
				"se/SE_CHIMERAS_WING.akb", 
				"se/SE_RESULT_MARK.akb", 
				"se/SE_CARRIAGE.akb", 
				"se/SE_EQUEST_INFO_OPEN.akb", 
				"se/SE_EQUEST_INFO_CLOSE.akb", 
				"se/SE_INFORMATION2.akb", 
				"se/SE_MVP_NONE.akb", 
				"se/SE_SWITCH_ON.akb", 
			};
		}
	}
}
