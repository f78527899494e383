/*
 * Implements the map callbacks that event scripts invoke, plus the phase helpers that run the
 * login bonus, information window, quest results, new title and event list. Each callback receives
 * the script's parameters as an ArrayList. Most return null; the area, place and passenger queries
 * return an integer. Callbacks that start an animation or load first call
 * EventScriptManager.sleep, and their completion delegate resumes the script through _wakeUpScript
 * or wakeup. Many callbacks share state with the main map loop, such as _scriptEndCall,
 * _scriptWingMove, _scriptWingMoveEffect, _cinemaMc, _openDungeonSpec and _aEtcIcon. The phase
 * helpers follow a step/control/release pattern: the step creates a task, the control polls it,
 * and on finish the task is released and _step moves to the next phase.
 */
using UnityEngine;

using System.Collections;

using MovieClip = pumpkin.display.MovieClip;
using Sprite = pumpkin.display.Sprite;

public partial class AreaMap : ProcessBase
{
	/// <summary>
	/// ルート上のキャンプを開く
	/// </summary>
	private EventScriptReturnObject _cbAreaMapOpenRoadCamp(ArrayList aParam)
	{
		// The first parameter is taken off the list, so the loop below sees only road ids.
		bool bAirShipRoute = System.Convert.ToBoolean(AScomp.shift(aParam));
		
		ArrayList aRoadParam = new ArrayList();
		// For each road id, every camp on that road and its connections are updated, and the road
		// is collected for the route animation.
		foreach(int roadId in aParam) {
			AreaRoiuteListParam road = ProfileSystem.getInstance().m_areaCampList.getRoadParam(roadId);
			foreach(int f in road.m_aCamp) {
				PlaceSpec spec = PlaceSpec.getSpecFromId(f);
				AreaCampProfile profile = _getCampProfile(spec.baseId);
				// Camps that are already ENABLE or DISABLE keep their condition, and any other
				// camp becomes ROAD_ONLY. For example, a camp that is neither enabled nor disabled
				// becomes reachable only by this road.
				if(profile.m_condition != AreaProfile.Condition.ENABLE &&
				profile.m_condition != AreaProfile.Condition.DISABLE) {
					profile.m_condition = AreaProfile.Condition.ROAD_ONLY;
				}
				// A connection is marked ROAD_ONLY only when its destination is also on this road.
				// Connections that lead off the road keep their condition.
				foreach (AreaCampConnectProfile area in profile.m_aConnect) {
					// The full place id is rebuilt from the user's current world and area plus the
					// connection id, so it can be compared with the ids stored in m_aCamp.
					PlaceSpec conSpec = new PlaceSpec(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId, area.m_id);
					ArrayList aRoad = road.m_aCamp;
					if(AScomp.indexOf(aRoad, conSpec.m_placeId) != -1) {
						area.m_condition = AreaProfile.Condition.ROAD_ONLY;
					}
				}
			}
			aRoadParam.Add(road);
			// The mini map records the road as well, so it shows the same route as the field.
			ProfileSystem.m_profileUser.m_miniMap.setRoad(road);
		}
		
		_openCinema();
		// The route animation gets both the airship flag and every collected road, and the script
		// then sleeps until it is woken again.
		_startNewRoadCamp(bAirShipRoute, aRoadParam);
		EventScriptManager.getInstance().sleep();
		return null;
	}
	private void _openCinema()
	{
		// The cinema overlay is created only once. While _cinemaMc is set, further calls do
		// nothing, so the UI is disabled only on the first call. The caption callback clears
		// _cinemaMc, which lets a later call build a new overlay.
		if(_cinemaMc == null) {
			_enableAllUI(false);
			_cinemaMc = ResourceManager.getInstance().createResource("cinemaMc", (string)_aRegistFileName[0]);
			_priority.getPriorityMc(PriorityAreaMap.PRIO_POPUP).addChild(_cinemaMc);
			ZnUtils.playLabel(_cinemaMc, "in");
		}
	}
	/// <summary>
	/// キャンプを開く
	/// </summary>
	private EventScriptReturnObject _cbAreaMapOpenCamp(ArrayList aParam)
	{
		PlaceSpec placeSpec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
		AreaSymbol symbol = _getAreaIconAsIdType(placeSpec.baseId, AreaProfile.ICON_TYPE.PLACE) as AreaSymbol;
		_openCinema();
		// The script sleeps before the symbol animation starts, and the animation's completion
		// delegate wakes it.
		EventScriptManager.getInstance().sleep();
		_field.openSymbol(symbol, delegate() { _wakeUpScript(); });
		return null;
	}
	/// <summary>
	/// マップイベント：特定のキャンプ表示OFF
	/// </summary>
	private EventScriptReturnObject _cbAreaMapDispOffCamp(ArrayList aParam)
	{
		_field.setDispCamp(AScomp.toInt(aParam[0]), false);
		return null;
	}
	/// <summary>
	/// ダンジョンを開く
	/// </summary>
	private EventScriptReturnObject _cbAreaMapOpenDungeon(ArrayList aParam)
	{
		PlaceSpec placeSpec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
		AreaSymbol symbol = _getAreaIconAsIdType(placeSpec.baseId, AreaProfile.ICON_TYPE.DUNGEON) as AreaSymbol;
		_openCinema();
		EventScriptManager.getInstance().sleep();
		_field.openSymbol(symbol, delegate() { _wakeUpScript(); });
		// The opened dungeon is remembered so that _cbAreaMapSetPosOnOpenedDungeon can find its
		// icon later.
		_bOpenDungeon = true;
		_openDungeonSpec = placeSpec;
		return null;
	}
	/// <summary>
	/// ギミックアニメ再生指定
	/// </summary>
	private EventScriptReturnObject _cbAreaMapAnimeGimik(ArrayList aParam)
	{
		_startGimikAnime(
			(string)aParam[0],
			System.Convert.ToBoolean(aParam[1])
			);
		EventScriptManager.getInstance().sleep();
		return null;
	}
	/// <summary>
	/// ギミックアニメ表示
	/// </summary>
	private EventScriptReturnObject _cbAreaMapSetGimik(ArrayList aParam)
	{
		_field.dispGimikAnime(_areaNamePath, (string)aParam[0], AScomp.toInt(aParam[1]));
		return null;
	}
	/// <summary>
	/// 開いたダンジョン位置指定
	/// </summary>
	private EventScriptReturnObject _cbAreaMapSetPosOnOpenedDungeon(ArrayList aParam)
	{
		// このイベントはDungeonOpenの後になければならない。※パラメータで渡す場所を使ってないのはそのため
		if(_openDungeonSpec != null) {
			// The parameters are a script clip id and a pixel offset. If no dungeon has been
			// opened, the method returns without sleeping and the script simply continues.
			int clipId = AScomp.toInt(aParam[0]);
			int offsetX = AScomp.toInt(aParam[1]);
			int offsetY = AScomp.toInt(aParam[2]);
			AreaSymbol dungeon = _getAreaIconAsIdType(_openDungeonSpec.baseId, AreaProfile.ICON_TYPE.DUNGEON) as AreaSymbol;
			EventScriptManager.getInstance().sleep();
			_field.moveSymbol(dungeon, delegate() {
				// After the camera move finishes, the origin of the icon's base clip is converted
				// to global coordinates and then shifted by the offset.
				AsPoint pos = new AsPoint(dungeon.getIconBaseMc().localToGlobal(new AsPoint().v));
				_setScriptMcPos(clipId, pos, offsetX, offsetY);
				_wakeUpScript();
			});
		}
		return null;
	}
	/// <summary>
	/// 指定したルート上のボスアイコンの位置指定
	/// </summary>
	private EventScriptReturnObject _cbAreaMapSetPosRouteBoss(ArrayList aParam)
	{
		int clipId = AScomp.toInt(aParam[0]);
		int offsetX = AScomp.toInt(aParam[1]);
		int offsetY = AScomp.toInt(aParam[2]);
		// Only the first boss icon is used, because the loop breaks after one pass. With no boss
		// icons nothing happens.
		foreach(AreaIconMonster icon in _aBossIcon) {
			AsPoint pos = new AsPoint(icon.getIconBaseMc().localToGlobal(new AsPoint().v));
			_setScriptMcPos(clipId, pos, offsetX, offsetY);
			break;
		}
		return null;
	}
	/// <summary>
	/// 目的地指定
	/// </summary>
	private EventScriptReturnObject _cbAreaMapSetDestination(ArrayList aParam)
	{
		ArrayList aDest = new ArrayList();
		// The whole destination list is replaced by a single new entry made from the first two
		// parameters.
		ProfileDestination dest = new ProfileDestination(AScomp.toInt(aParam[0]), AScomp.toInt(aParam[1]));
		aDest.Add(dest);
		ProfileSystem.m_profileUser.m_aDestination = aDest;
		return null;
	}
	/// <summary>
	/// マップイベント：移動したときと同じフェーズに飛ぶ
	/// </summary>
	private EventScriptReturnObject _cbAreaMapStartPhase(ArrayList aParam)
	{
		// The value is stored in _scriptEndCall for when the script ends. Other callbacks here use
		// 1 (town entry) and 2 (wing, portal and camp moves).
		_scriptEndCall = 5;
		return null;
	}
	protected void _setScriptMcPos(int clipId, AsPoint pos, float offsetX, float offsetY)
	{
		// A null position is ignored. Otherwise the offset is added to the point in place, and the
		// coordinates are converted to int before the clip is moved.
		if(pos != null) {
			pos.offset(offsetX, offsetY);
			EventScriptManager.getInstance().m_clipManager.moveClip(clipId, AScomp.toInt(pos.x), AScomp.toInt(pos.y), 0, 1);
		}
	}
	/// <summary>
	/// タイトル表示
	/// </summary>
	private EventScriptReturnObject _cbAreaMapOpenCapiton(ArrayList aParam)
	{
		// The caption clip comes from the sixth registered file name. Its route seat is masked by
		// MaskMc, and the first parameter is written into the title text.
		MovieClip caption = ResourceManager.getInstance().createResource("openCaptionMc", (string)_aRegistFileName[5]);
		(caption.getChildByTree("routeSeatMc") as MovieClip).setMask(caption.getChildByTree("MaskMc"));
		TextControl.setText(caption.getChildByTree("routeSeatMc.routeTiitleMc.textDt") as MovieClip,
		                    (string)aParam[0], false, true, null);
		// The caption controller is given the cinema clip. When it finishes, it releases itself,
		// clears _cinemaMc so that _openCinema can create a fresh overlay, and wakes the script.
		new AreaMapCaption(caption, _cinemaMc, delegate(AreaMapCaption areaCaption) {
			areaCaption.release();
			_cinemaMc = null;
			_wakeUpScript();
		});
		addChild(caption);
		EventScriptManager.getInstance().sleep();
		return null;
	}
	/// <summary>
	/// キャンプ移動イベント
	/// </summary>
	private EventScriptReturnObject _cbAreaMapMoveCamp(ArrayList aParam)
	{
		PlaceSpec placeSpec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
		AreaSymbol symbol = _getAreaIconAsIdType(placeSpec.baseId, AreaProfile.ICON_TYPE.PLACE) as AreaSymbol;
		EventScriptManager.getInstance().sleep();
		_field.moveSymbol(symbol, delegate() { _wakeUpScript(); });
		return null;
	}
	/// <summary>
	/// ダンジョン移動イベント
	/// </summary>
	private EventScriptReturnObject _cbAreaMapMoveDungeon(ArrayList aParam)
	{
		PlaceSpec placeSpec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
		AreaSymbol symbol = _getAreaIconAsIdType(placeSpec.baseId, AreaProfile.ICON_TYPE.DUNGEON) as AreaSymbol;
		EventScriptManager.getInstance().sleep();
		_field.moveSymbol(symbol, delegate() { _wakeUpScript(); });
		return null;
	}
	/// <summary>
	/// ルート上のボス位置へ移動
	/// </summary>
	private EventScriptReturnObject _cbAreaMapRouteBoss(ArrayList aParam)
	{
		// Only the first boss icon is used. The script sleeps only when such an icon exists, so
		// with an empty list the script keeps running.
		foreach(AreaIconMonster icon in _aBossIcon) {
			EventScriptManager.getInstance().sleep();
			_field.startMoveToIcon(icon, delegate() {
				_wakeUpScript();
			});
			break;
		}
		return null;
	}
	/// <summary>
	/// マップカメラ制限エリア変更
	/// </summary>
	private EventScriptReturnObject _cbAreaMapChangeCameraLimit(ArrayList aParam)
	{
		_field.changeLimit((string)aParam[0]);
		return null;
	}
	/// <summary>
	/// シティメニューを強制的に退場させる
	/// </summary>
	private EventScriptReturnObject _cbAreaMapFacilitiesOut(ArrayList aParam)
	{
		// If no city menu is open, this does nothing.
		if(_cityMenu != null) {
			_cityMenu.exitFacilities();
		}
		return null;
	}
	/// <summary>
	/// スタミナ表示切替
	/// </summary>
	private EventScriptReturnObject _cbAreaMapChangeDispStamina(ArrayList aParam)
	{
		// System switch 2 stores the negation of the parameter, so passing true sets the switch to
		// false.
		ProfileSystem.getInstance().setSystemSwitch(2, !System.Convert.ToBoolean(aParam[0]));
		return null;
	}
	/// <summary>
	/// 拠点入場
	/// </summary>
	private EventScriptReturnObject _cbAreaMapTownIn(ArrayList aParam)
	{
		// アイコン位置更新のため、イベントをまたがないようにする
		_scriptEndCall = 1;
		_bArribalMessage = false;
		return null;
	}
	/// <summary>
	/// 拠点BGの有効無効
	/// </summary>
	private EventScriptReturnObject _cbAreaMapTownBgEnable(ArrayList aParam)
	{
		// This only works while the city menu exists. When the second parameter is 1, the script
		// sleeps, the current phase is saved in _eventRetPhase, and the loop moves to phase 31.
		if(_cityMenu != null) {
			_cityMenu.enableBG(AScomp.toInt(aParam[0]) == 1);
			// 前フェーズに戻る
			if(AScomp.toInt(aParam[1]) == 1) {
				EventScriptManager.getInstance().sleep();
				_eventRetPhase = _phase;
				_phase = 31;
			}
		}
		return null;
	}
	/// <summary>
	/// 飛行船で移動シナリオ用
	/// </summary>
	private EventScriptReturnObject _cbAreaMapWingMove(ArrayList aParam)
	{
		// _scriptWingMove holds the target place id and _scriptEndCall 2 starts the move.
		// _scriptWingMoveEffect selects the presentation: 0 here, 4 for the portal, and 1 or 2 for
		// a camp change.
		_scriptWingMove = AScomp.toInt(aParam[0]);
		_scriptEndCall = 2;
		_scriptWingMoveEffect = 0;
		return null;
	}
	/// <summary>
	/// ポータルで移動シナリオ用
	/// </summary>
	private EventScriptReturnObject _cbAreaMapPortalMove(ArrayList aParam)
	{
		_scriptWingMove = AScomp.toInt(aParam[0]);
		_scriptEndCall = 2;
		_scriptWingMoveEffect = 4;
		return null;
	}
	/// <summary>
	/// キャンプ移動シナリオ用
	/// </summary>
	private EventScriptReturnObject _cbAreaMapChangeCamp(ArrayList aParam)
	{
		_scriptWingMove = AScomp.toInt(aParam[0]);
		_scriptEndCall = 2;
		if(AScomp.toInt(aParam[1]) == 1) {		// エフェクト有り
			_scriptWingMoveEffect = 1;
		} else {								// エフェクト無し
			_scriptWingMoveEffect = 2;
			// Without an effect, the camp icon position is adjusted right away for the target
			// place.
			PlaceSpec placeSpec = PlaceSpec.getSpecFromId(_scriptWingMove);
			AreaCamp camp = _getAreaIconAsIdType(placeSpec.baseId, AreaProfile.ICON_TYPE.PLACE) as AreaCamp;
			_field.setIconPosition(camp);	// キャンプ位置微調整
		}
		return null;
	}
	/// <summary>
	/// アイテム売却無効（カジノ用）
	/// </summary>
	private EventScriptReturnObject _cbAreaMapToolSellEnable(ArrayList aParam)
	{
		if(_cityMenu != null) {
			_cityMenu.enableToolSell(System.Convert.ToBoolean(aParam[0]));
		}
		return null;
	}
	/// <summary>
	/// その場の場所の種類を取得
	/// </summary>
	/// <returns>AreaProfile.LOCATION_TYPE</returns>
	private EventScriptReturnObject _cbAreaMapGetAreaType(ArrayList aParam)
	{
		return EventScriptReturnObject.CreateInteger(_areaProfile.m_areaType);
	}
	/// <summary>
	/// その場のエリアIDを返す
	/// </summary>
	/// <param name="int">エリアID</param>
	private EventScriptReturnObject _cbAreaMapGetAreaId(ArrayList aParam)
	{
		// The area id is the place id built from the current world and area with 0 as the place
		// index.
		PlaceSpec spec = new PlaceSpec(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId, 0);
		return EventScriptReturnObject.CreateInteger(spec.m_placeId);
	}
	/// <summary>
	/// その場のキャンプIDを返す
	/// </summary>
	/// <param name="int">基本キャンプID</param>
	private EventScriptReturnObject _cbAreaMapGetBaseId(ArrayList aParam)
	{
		return EventScriptReturnObject.CreateInteger(ProfileSystem.m_profileUser.m_placeSpec.m_placeId);
	}
	/// <summary>
	/// 乗客判定
	/// </summary>
	/// <param name="int">（複数指定可能）搭乗者ID</param>
	/// <return>int: 0:否定 1:肯定 （複数指定の場合全てのIDが搭乗している事）</return>
	private EventScriptReturnObject _cbAreaMapIsPerson(ArrayList aParam)
	{
		// The result starts at 1 and becomes -1 as soon as one requested id is not a passenger.
		// For example, passengers [3,7] with parameters (3,7) give 1, and (3,9) give -1. An empty
		// parameter list gives 1.
		int n = 1;
		foreach(int paramId in aParam) {
			bool bFind = false;
			foreach(int id in ProfileSystem.m_profileUser.m_aPassenger) {
				if(paramId == id) {
					bFind = true;
				}
			}
			if(bFind == false) {
				n = -1;
				break;
			}
		}
		return EventScriptReturnObject.CreateInteger(n);
	}
	private EventScriptReturnObject _cbAreaMapenableBGM(ArrayList aParam)
	{
		_bDefaultBGM = (AScomp.toInt(aParam[0]) != 0);
		return null;
	}
	private EventScriptReturnObject _cbAreaMapDispCarriage(ArrayList aParam)
	{
		_visibleCarriage(AScomp.toInt(aParam[0]) != 0);
		return null;
	}
	private EventScriptReturnObject _cbAreaMapCarriageIcon(ArrayList aParam)
	{
		// An empty icon name resets the move sound to 84. Otherwise the second parameter becomes
		// the move sound.
		_moveFieldSe = ((string)aParam[0] != string.Empty) ? AScomp.toInt(aParam[1]) : 84;
		_carriageIcon.changeIcon((string)aParam[0]);
		return null;
	}
	private EventScriptReturnObject _cbAreaMapCarriageIconAnime(ArrayList aParam)
	{
		_carriageIcon.chagneIconAnime((string)aParam[0]);
		return null;
	}
	private EventScriptReturnObject _cbAreaMapMoveFieldSe(ArrayList aParam)
	{
		// A third parameter of -1 means removal: the list is rebuilt keeping only entries for
		// which isRoute on the first two parameters is false. Any other value appends a new entry.
		if(AScomp.toInt(aParam[2]) != -1) {
			AreaMoveFieldSe seData = new AreaMoveFieldSe(AScomp.toInt(aParam[0]),AScomp.toInt(aParam[1]),AScomp.toInt(aParam[2]));
			_aMoveFieldSe.Add(seData);
		} else{
			ArrayList decAreaMoveFieldSeData = new ArrayList();
			foreach(AreaMoveFieldSe seData in _aMoveFieldSe) {
				if(!seData.isRoute(AScomp.toInt(aParam[0]),AScomp.toInt(aParam[1]))) {
					decAreaMoveFieldSeData.Add(seData);
				}
			}
			_aMoveFieldSe = decAreaMoveFieldSeData;
		}
		return null;
	}
	private EventScriptReturnObject _cbAreaMapDispMenu(ArrayList aParam)
	{
		_bSystemMenuEventEnable = (AScomp.toInt(aParam[0]) != 0);
		return null;
	}
	private EventScriptReturnObject _cbAreaMapCampNameDisp(ArrayList aParam)
	{
		// Only place and dungeon icons carry names, so only those are shown or hidden.
		foreach(AreaIconBase icon in _aIcon) {
			if(icon.m_iconType == AreaProfile.ICON_TYPE.PLACE || icon.m_iconType == AreaProfile.ICON_TYPE.DUNGEON) {
				AreaSymbol iconSubType = icon as AreaSymbol;
				iconSubType.visibleName(System.Convert.ToBoolean(aParam[0]));
			}
		}
		return null;
	}
	private EventScriptReturnObject _cbAreaMapHintMessage(ArrayList aParam)
	{
		// This hint callback accepts the call and does nothing.
		return null;
	}
	private EventScriptReturnObject _cbAreaMapDojoCancel(ArrayList aParam)
	{
		_scriptEndCall = 5;
		return null;
	}
	private EventScriptReturnObject _cbAreaMapChangeCampIcon(ArrayList aParam)
	{
		PlaceSpec placeSpec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
		// The icon is changed only when the place lies in the user's current area. The change is
		// also recorded in the user profile under the full place id.
		if(ProfileSystem.m_profileUser.m_placeSpec.isArea(placeSpec)) {
			AreaCamp camp = _getAreaIconAsIdType(placeSpec.baseId, AreaProfile.ICON_TYPE.PLACE) as AreaCamp;
			camp.changeIconMc((string)aParam[1], (string)aParam[2]);
			ProfileSystem.m_profileUser.addChangeCampIcon(AScomp.toInt(aParam[0]), (string)aParam[1]);
		}
		return null;
	}
	/// <summary>
	/// キャンプにモンスター配置
	/// </summary>
	private EventScriptReturnObject _cbAreaMapSetMonsterInCamp(ArrayList aParam)
	{
		int speciesId = AScomp.toInt(aParam[0]);
		int placeId = AScomp.toInt(aParam[1]);
		float offsetX = AScomp.toFloat(aParam[2]);
		float offsetY = AScomp.toFloat(aParam[3]);
		AreaIconCampMonster existsIcon = _getAreaIconCampMonster(speciesId, placeId);
		// The same species at the same place is added only once, so a repeated call returns at
		// once.
		if(existsIcon != null) {
			return null;
		}
		// The low 8 bits of the place id are used as the base id. For example, 0x1203 looks up
		// camp 3.
		AreaCamp camp = _getAreaIconAsIdType(placeId & 0xff, AreaProfile.ICON_TYPE.PLACE) as AreaCamp;
		// bLoad detects whether the load delegate already ran during construction. If it did, the
		// script does not sleep; otherwise it sleeps and the delegate wakes it.
		bool bLoad = true;
		AreaIconCampMonster icon = new AreaIconCampMonster(
			speciesId,
			_priority,
			placeId,
			offsetX, offsetY,
			(offsetX > 0),
			(_prevPhase > 3),
			delegate() {
				bLoad = false;
				EventScriptManager.getInstance().wakeup();
		});
		_field.addIcon(icon);
		// The icon is placed relative to the camp's original point. The look point is then
		// recomputed and the field updated once, so the new icon is included.
		icon.setup(camp.m_orgPoint);
		_field.initLookPoint();
		_field.control();
		_aEtcIcon.Add(icon);
		
		if(bLoad) {
			EventScriptManager.getInstance().sleep();
		}
		return null;
	}
	/// <summary>
	/// キャンプ配置モンスターを解除
	/// </summary>
	private EventScriptReturnObject _cbAreaMapResetMonsterInCamp(ArrayList aParam)
	{
		int speciesId = AScomp.toInt(aParam[0]);
		int placeId = AScomp.toInt(aParam[1]);
		AreaIconCampMonster icon = _getAreaIconCampMonster(speciesId, placeId);
		if(icon != null) {
			// Cleanup runs after the removal animation: the icon leaves the field and _aEtcIcon,
			// the look point is recomputed, the icon is released, and the script is woken. If no
			// icon matches, the script does not sleep.
			icon.remove(delegate() {
				_field.delIcon(icon);
				_field.initLookPoint();
				_field.control();
				int index = AScomp.indexOf(_aEtcIcon, icon);
				AScomp.splice(_aEtcIcon, index, 1);
				icon.release();
				EventScriptManager.getInstance().wakeup();
			});
			EventScriptManager.getInstance().sleep();
		}
		return null;
	}
	private EventScriptReturnObject _cbAreaMapIgnoreEventAreaMapStart(ArrayList aParam)
	{
		// エリア一時無視イベントID登録
		uint id = AScomp.toUint(aParam[0]);
		EventScriptManager.getInstance().addIgnoreTemp(id);
		return null;
	}
	private AreaIconCampMonster _getAreaIconCampMonster(int speciesId, int placeId)
	{
		foreach(AreaIconBase icon in _aEtcIcon) {
			// Type 5 identifies camp monster icons in _aEtcIcon. A match requires both the species
			// and the place to be equal.
			if(icon.m_iconType == 5) {
				AreaIconCampMonster monstIcon = icon as AreaIconCampMonster;
				if(monstIcon.m_speciesId == speciesId && monstIcon.m_placeId == placeId) {
					return icon as AreaIconCampMonster;
				}
			}
		}
		return null;
	}
	/// <summary>
	/// This returns the first icon in _aEtcIcon with the given type (default 8) and id, or null if
	/// there is none.
	/// </summary>
	private AreaIconExtra _getAreaIconExtra(int id, int type = 8)
	{
		foreach(AreaIconBase icon in _aEtcIcon) {
			if(icon.m_iconType == type) {
				AreaIconExtra extraIcon = icon as AreaIconExtra;
				if(extraIcon.m_id == id) {
					return extraIcon;
				}
			}
		}
		return null;
	}
	/// <summary>
	/// エキストラアイコン追加
	/// </summary>
	private EventScriptReturnObject _cbAreaMapSetExtraIcon(ArrayList aParam)
	{
		string idType = (string)aParam[0];
		int id = AScomp.toInt(aParam[1]);
		int placeId = AScomp.toInt(aParam[2]);
		float offsetX = AScomp.toFloat(aParam[3]);
		float offsetY = AScomp.toFloat(aParam[4]);
		
		PlaceSpec placeSpec = PlaceSpec.getSpecFromId(placeId);
		// The extra icon is anchored to the camp icon of the given place, with an offset.
		AreaIconBase baseIcon = _getAreaIconAsIdType(placeSpec.baseId, AreaProfile.ICON_TYPE.PLACE);
		
		AreaIconExtra icon = new AreaIconExtra(
			idType,
			id,
			_priority,
			_field,
			baseIcon,
			offsetX, offsetY,
			delegate() {
				_wakeUpScript();
		});
		_field.addIcon(icon);
		_aEtcIcon.Add(icon);
		// The script sleeps until the new icon's delegate calls _wakeUpScript.
		EventScriptManager.getInstance().sleep();
		return null;
	}
	/// <summary>
	/// エキストラアイコン表示切替
	/// </summary>
	private EventScriptReturnObject _cbAreaMapDispExtraIcon(ArrayList aParam)
	{
		int id = AScomp.toInt(aParam[0]);
		bool bDisp = System.Convert.ToBoolean(aParam[1]);
		
		AreaIconExtra icon = _getAreaIconExtra(id);
		icon.disp(bDisp);
		return null;
	}
	/// <summary>
	/// エキストラアイコン移動
	/// </summary>
	private EventScriptReturnObject _cbAreaMapMoveExtraIcon(ArrayList aParam)
	{
		int id = AScomp.toInt(aParam[0]);
		int placeId = AScomp.toInt(aParam[1]);
		float offsetX = AScomp.toFloat(aParam[2]);
		float offsetY = AScomp.toFloat(aParam[3]);
		int frame = ASutil.Calc15FrameRateTo(AScomp.toInt(aParam[4]));
		
		PlaceSpec placeSpec = PlaceSpec.getSpecFromId(placeId);
		AreaIconBase baseIcon = _getAreaIconAsIdType(placeSpec.baseId, AreaProfile.ICON_TYPE.PLACE);
		
		Vector3 toPos = new Vector3(baseIcon.m_orgPoint.x, baseIcon.m_orgPoint.y, baseIcon.m_orgPoint.z);
		AreaIconExtra icon = _getAreaIconExtra(id);
		icon.move(toPos, offsetX, offsetY, frame, delegate() {
			// After the move, the icon's base vector is recomputed from the field, so later camera
			// updates use the new position.
			icon.m_baseVec = _field.calcIconPoint(icon);
			_wakeUpScript();
		});
		EventScriptManager.getInstance().sleep();
		return null;
	}
	/// <summary>
	/// エキストラアイコン：アニメ
	/// </summary>
	private EventScriptReturnObject _cbAreaMapAnimeExtraIcon(ArrayList aParam)
	{
		int id = AScomp.toInt(aParam[0]);
		string idTail = (string)aParam[1];
		
		AreaIconExtra icon = _getAreaIconExtra(id);
		icon.anime(idTail);
		return null;
	}
	/// <summary>
	/// 宝箱設置
	/// </summary>
	private EventScriptReturnObject _cbAreaMapSetTreasureBox(ArrayList aParam)
	{
		int id = AScomp.toInt(aParam[0]);
		int treasureId = AScomp.toInt(aParam[1]);
		int placeId = AScomp.toInt(aParam[2]);
		float offsetX = AScomp.toFloat(aParam[3]);
		float offsetY = AScomp.toFloat(aParam[4]);
		int fadeFrame = AScomp.toInt(aParam[5]);
		// A treasure id of 0 or less creates no icon, but the loaded-resource check below still
		// runs.
		if(treasureId > 0) {
			PlaceSpec placeSpec = PlaceSpec.getSpecFromId(placeId);
			AreaIconBase baseIcon = _getAreaIconAsIdType(placeSpec.baseId, AreaProfile.ICON_TYPE.PLACE);
			AreaIconTreasureBox icon = new AreaIconTreasureBox(
				id,
				treasureId,
				_priority,
				_field,
				baseIcon,
				offsetX, offsetY,
				fadeFrame,
				_cbTreasureOpen,
				delegate() {
					_wakeUpScript();
			});
			_field.addIcon(icon);
			_aEtcIcon.Add(icon);
		}
		// スクリプト上のメモリ引きこもり対策
		if(!ResourceManager.getInstance().isLoaded(string.Empty)) {
			EventScriptManager.getInstance().sleep();
		}
		return null;
	}
	/// <summary>
	/// The hash is booted as an event id. UI is disabled and a sound plays before the loop switches
	/// to the event script phase.
	/// </summary>
	private void _cbTreasureOpen(int hash)
	{
		_enableAllUI(false);
		AsSoundManager.getInstance().playSe(17);
		EventScriptManager.getInstance().bootByEventId(AScomp.toUint(hash));
		_step(PHASE_EVENT_SCRIPT);
	}
	private EventScriptReturnObject _cbAreaMapOpenTreasureBox(ArrayList aParam)
	{
		int id = AScomp.toInt(aParam[0]);
		int keyId = AScomp.toInt(aParam[1]);
		int kickId = AScomp.toInt(aParam[2]);
		AreaIconTreasureBox icon = _getAreaIconExtra(id) as AreaIconTreasureBox;
		// The icon opens with the key and kick ids and reports its item to _cbTreasureOpened. The
		// script sleeps and the buttons stay disabled until that message is clicked.
		icon.open(keyId, kickId, _cbTreasureOpened);
		EventScriptManager.getInstance().sleep();
		_enableButton(false);
		_scriptEndCall = 5;		// リスタートしないと宝箱に復帰しない
		return null;
	}
	private EventScriptReturnObject _cbAreaMapVisibleStatusBar(ArrayList aParam)
	{
		_areaMapUIMc.visible = AScomp.toBoolean(aParam[0]);
		return null;
	}
	
	private void _cbTreasureOpened(AreaIconTreasureBox icon, int itemId, int num)
	{
		string itemName = ProfileSystem.m_pItemDataManager.getItemNameFromSpec(ItemSpec.getSpecFromId(itemId)) as string;
		// Message 1414 is filled with the item name and count, then converted to full-width
		// characters for the window.
		string msg = Printf.printf(MessageManager.getInstance().getMessage(1414), itemName, num);
		_charWnd.open(ZnUtils.str2zenkaku(msg), 745, CharacterWindowJapaneseMessage.ALIGN_MODE.CENTER, 0, true);
		_charWnd.setClickCallback(delegate() {
			// On click, the script wakes first and then the icon is told it has been opened.
			EventScriptManager.getInstance().wakeup();
			icon.opended();
		});
	}
	private EventScriptReturnObject _cbItemShopAddBuyItem(ArrayList aParam)
	{
		int itemId = AScomp.toInt(aParam[0]);
		int buyFlag = AScomp.toInt(aParam[1]);
		int maxNum = AScomp.toInt(aParam[2]);
		// The shop edited here is the tool facility of the camp icon at the user's current base
		// id.
		AreaCampTown campTown = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, AreaProfile.ICON_TYPE.PLACE) as AreaCampTown;
		AreaCampFacilitiesProfile facProf = campTown.m_profile.findFacilitiesProfile(FacilitiesId.CAMP_FACILITIES_TOOL);
		ProfileItemData itemData = new ProfileItemData();
		// A copy of the master item data receives the buy flag and maximum, so the master entry
		// keeps its values.
		itemData.copy(ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(ItemSpec.getSpecFromId(itemId)));
		itemData.m_buy = buyFlag;
		itemData.m_buyMax = maxNum;
		facProf.addItem(itemData);
		return null;
	}
	private EventScriptReturnObject _cbItemShopDelBuyItem(ArrayList aParam)
	{
		int itemId = AScomp.toInt(aParam[0]);
		AreaCampTown campTown = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, AreaProfile.ICON_TYPE.PLACE) as AreaCampTown;
		AreaCampFacilitiesProfile facProf = campTown.m_profile.findFacilitiesProfile(FacilitiesId.CAMP_FACILITIES_TOOL);
		facProf.delItem(itemId);
		return null;
	}
	private EventScriptReturnObject _cbItemShopListShow(ArrayList aParam)
	{
		AreaCampTown campTown = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, AreaProfile.ICON_TYPE.PLACE) as AreaCampTown;
		AreaCampFacilitiesProfile fac = campTown.m_profile.findFacilitiesProfile(FacilitiesId.CAMP_FACILITIES_TOOL);
		// The script sleeps while the shop file loads. When loading finishes, any previous price
		// list is released before a new one is built from the facility's items and shown, and then
		// the script wakes.
		EventScriptManager.getInstance().sleep();
		ResourceManager.getInstance().load(ItemShopMenu.getFileName, delegate(ResourceManager.IResourceLoader loader) {
			if(_itemMenuPrice != null) {
				_itemMenuPrice.release();
			}
			_itemMenuPrice = new ItemMenuPrice(
				ProcessMain.getInstance().getPriority(4),
				ProcessMain.getInstance().getPriority(5),
				fac.m_aItem,
				null,
				null
			);
			_itemMenuPrice.dispItemList(1);
			EventScriptManager.getInstance().wakeup();
		});
		return null;
	}
	private EventScriptReturnObject _cbItemShopListClose(ArrayList aParam)
	{
		// If no list is open, only the field is cleared.
		if(_itemMenuPrice != null) {
			_itemMenuPrice.removeItemList();
			_itemMenuPrice.release();
		}
		_itemMenuPrice = null;
		return null;
	}
	private void _stepRestart()
	{
		// After a wing move, the field stops and the in-event start runs. Otherwise the loop goes
		// to phase 8. The wing flag is cleared in both cases.
		if(_bWingMove) {
			_field.stop();
			_startInEvent();
		} else {
			_step(8);
		}
		_bWingMove = false;
	}
	/// <summary>
	/// 移動完了時にエリアの開通している時機が終わってたら終わり判定を発生させる
	/// </summary>
	private bool _checkEndTimeArea()
	{
		// 時機終了チェックイベント
		if(EventScriptManager.getInstance().checkStart(null, 223, delegate(uint eventId, ArrayList aEventParam) {
			return !ProfileSystem.m_profileUser.isEnableArea(ProfileSystem.m_profileUser.m_placeSpec, -1);
		}, null)) {
			_step(PHASE_EVENT_SCRIPT);
			return true;
		}
		return false;
	}
	/// <summary>
	///メニューモードから抜けたか？
	/// </summary>
	/// <returns>The menu end.</returns>
	public bool isExit()
	{
		// This always returns false.
		return false;
	}
	private void _stepLoginBonus()
	{
		_field.stop();
		_loginBonus = new LoginBonus(this);
	}
	private void _controlLoginBonus()
	{
		_loginBonus.control();
		// When the login bonus ends, it is released and the loop moves to the information phase.
		// When the information window ends, the loop goes on to phase 8.
		if(_loginBonus.isEnd()) {
			_loginBonus.release();
			_loginBonus = null;
			_step(PHASE_INFORMATION);
		}
	}
	private void _releaseLoginBonus()
	{
		if(_loginBonus != null) {
			_loginBonus.release();
			_loginBonus = null;
		}
	}
	public void _stepInformation()
	{
		_information = new InformationWindow(this, InformationWindow.CACHE_USE.YES);
		_information.open();
	}
	public void _controlInformation()
	{
		_information.control();
		if(_information.isEnd) {
			_information.release();
			_information = null;
			_step(8);
		}
	}
	private void _releaseInformation()
	{
		if(_information != null) {
			_information.release();
			_information = null;
		}
	}
	private void _stepEQuestResult()
	{
		// Newly finished quest ids are added to _aEQuestFinish, so _getFinishEquest will not
		// return them again.
		ArrayList aFinishEQuest = _getFinishEquest();
		_aEQuestFinish.AddRange(aFinishEQuest);
		
		// 消す
		for (int i=0; i<aFinishEQuest.Count; i++)
		{
			int id = AScomp.toInt(aFinishEQuest[i]);
			
			// The loop runs backwards so that removing an entry does not skip the next one. A
			// matching icon is also removed from the hunt and move lists and released.
			for (int j=_aIcon.Count-1; j>=0; j--)
			{
				AreaIconBase icon = _aIcon[j] as AreaIconBase;
				if(icon is AreaIconQuestBase) {
					AreaIconQuestBase questBase = icon as AreaIconQuestBase;
					if(questBase.m_quest.m_id == id) {
						_aIcon.Remove(icon);
						_aEquestHuntInfo.Remove(questBase);
						_aEquestMoveInfo.Remove(questBase);
						icon.release();
					}
				}
			}
		}
		
		_questFinishTask = new QuestFinishTask(this);
		_questFinishTask.run(null, null);
		_field.stop();
	}
	private void _controlEQuestResult()
	{
		if(_questFinishTask != null) {
			_questFinishTask.control();
			
			// When the result task is done, it is released, the clear flag is reset, and the loop
			// returns to phase 8.
			if(_questFinishTask.isDone()) {
				_questFinishTask.release();
				_questFinishTask = null;
				EquestManager.getInstance().resetClearFlag();
				_step(8);
			}
		}
	}
	private bool _checkFinishEquest()
	{
		ArrayList aFinishEquest = _getFinishEquest();
		// This returns true when any finished quest has not yet been recorded in _aEQuestFinish.
		return (aFinishEquest.Count != 0);
	}
	/// <summary>
	/// このエリアで完了したエクエストを検索
	/// </summary>
	private ArrayList _getFinishEquest()
	{
		ArrayList aFinishEquest = EquestManager.getInstance().getFinishedEquestAry();
		ArrayList aAreaFinish = new ArrayList();
		foreach(Equest equest in aFinishEquest) {
			// Ids already in _aEQuestFinish are skipped, so each finished quest is reported only
			// once.
			if(AScomp.indexOf(_aEQuestFinish, equest.m_id) == -1) {
				aAreaFinish.Add(equest.m_id);
			}
		}
		
		return aAreaFinish;
	}
	private void _stepNewTitle()
	{
		_enableAllUI(false);
		PlayerProfileManager.getInstance().openNewTitle(this);
	}
	private void _controlNewTitle()
	{
		if(PlayerProfileManager.getInstance().newTitleEnd()) {
			_step(8);
		}
	}
	private void _stepEventList()
	{
		Sprite mapMc = _priority.getPriorityMc(PriorityAreaMap.PRIO_EVENT_LIST);
		// When the list is closed, the callback sets mapInMode to 0.
		_paradeEventList = new ParadeEventListView(mapMc, delegate() { mapInMode = 0; });
		_paradeEventList.m_bSuccesClose = false;
		_enableAllUI(false);
		_field.stop();
	}
	private void _controlEventList()
	{
		_paradeEventList.control();
		if(_paradeEventList.isEnd()) {
			// Cancel releases the list and restarts the map. Any other exit sets _nextProcess from
			// exitCommand and fades out. A command outside 1 to 5 leaves _nextProcess as it was
			// but still fades out.
			bool bCancel = _paradeEventList.m_bCancel;
			int exitCommand = _paradeEventList.m_exitCommand;
			// 戻る
			if(bCancel) {
				_releaseEventParadeList();
				_stepRestart();
			}
			// 進む
			else {
				// バトル入場
				if(exitCommand == 1) {
					ProfileEventBriefing briefing = ProfileSystem.m_profileUser.m_briefing as ProfileEventBriefing;
					// A normal boss parade goes to the boss march process, and anything else goes
					// to the normal march. Both set next process id 100, and only a battle exit
					// turns off the BGM fade-out.
					if(briefing.m_paradeType == ProfileEventBriefing.PARADE_TYPE.PARADE_TYPE_NORMAL_BOSS) {	// ボス戦パレード
						_nextProcess = PROCESS_ID_EVENT_LIST_BOSS;	// 行進演出：ボス戦
						EventListBossBattle.setNextProcessId(100);
					} else {
						_nextProcess = PROCESS_ID_EVENT_LIST_NORMAL;	// 行進演出：ランダム戦
						EventListNormalBattle.setNextProcessId(100);
					}
					_bExitFadeOutBGM = false;
				}
				// 射撃場
				if(exitCommand == 4) {
					_nextProcess = PROCESS_ID_FARM;
				}
				// 道場デュエル
				if(exitCommand == 2) {
					_nextProcess = PROCESS_ID_MONSTER_SYNTHESIZE;
				}
				// カジノ
				if(exitCommand == 3) {
					_nextProcess = PROCESS_ID_EQUIP_SYNTHESIZE;
				}
				// 財宝防衛戦
				if(exitCommand == 5) {
					_nextProcess = PROCESS_ID_FORMATION_BRIEFING;
				}
				_step(PHASE_FADE_OUT);
			}
		}
	}
	private void _releaseEventParadeList()
	{
		if(_paradeEventList != null) {
			_paradeEventList.release();
			_paradeEventList = null;
		}
	}
	private void _enableButton(bool bEnable)
	{
		_enableFieldIcon(bEnable);
		_bSystemMenuEnable = bEnable;
		ProcessMain.getInstance().m_grandmenu.enable(bEnable);
		// System switch 5 keeps the ruler and event buttons and the status bar profile and team
		// buttons disabled even when enabling. When hidden, the two buttons are also made
		// invisible, and nothing here makes them visible again.
		bool bHide = ProfileSystem.getInstance().isSystemSwitch(5);
		_rulerBtn.enable(_bSystemMenuEnable && !bHide);
		_eventBtn.enable(_bSystemMenuEnable && !bHide);
		if(bHide) {
			_rulerBtn.visible(false);
			_eventBtn.visible(false);
		}
		ProcessMain.getInstance().enableStatusBarProfile(bEnable && !bHide);
		ProcessMain.getInstance().enableStatusBarTeamButton(bEnable && !bHide);
	}
}
