/*
 * Builds, updates and releases the area map's icons: camps from the area profile, bosses on
 * routes, accepted quests, the carriage and carriage monsters, plus the system menu buttons.
 * Clicks on these icons and buttons end up as calls to _step with a PHASE_ constant or as camera
 * focus calls. Startup checks event scripts first and falls back to normal flow only when none
 * starts. Camp and quest icons share _aIcon, and current-base lookups use _getAreaIconAsIdType
 * with type 0. So camp icons must exist before the carriage, arrow, fade-in and start methods run.
 */
using System;
using System.Collections;
using Ionic.Zlib;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using UnityEngine;

public partial class AreaMap : ProcessBase
{
	/// <summary>
	/// Tries event types 201, 200 and 1000 in that order, and only the first one that starts moves
	/// to PHASE_EVENT_SCRIPT. The camp data change and _initialStart run only when none of them
	/// starts.
	/// </summary>
	private void _controlInitScript()
	{
		// 出現イベント
		if (EventScriptManager.getInstance().checkStart(null, 201, delegate (uint eventId, ArrayList aParam) {
			// Appearance events fire only once per map session, because the id is recorded in
			// _aInitEventId once the place matches; a non-matching event is not marked as seen.
			PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
			if (_aInitEventId.IndexOf(eventId) == -1) {
				if (spec.world == ProfileSystem.m_profileUser.m_worldId && spec.area == ProfileSystem.m_profileUser.m_areaId) {
					_aInitEventId.Add(eventId);
					return true;
				}
			}

			return false;
		}, null))
		{
			_step(PHASE_EVENT_SCRIPT, true);
		}
		// 基地イベント
		else if (EventScriptManager.getInstance().checkStart(null, 200, delegate (uint eventId, ArrayList aParam) {
			PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
			// A base event matches the current place spec, or any place when its first parameter,
			// read as uint, equals -1 read as uint.
			bool bEqual = spec.isEqual(ProfileSystem.m_profileUser.m_placeSpec) || AScomp.toUint(aParam[0]) == AScomp.toUint(-1);
			if (bEqual && _aInitEventId.IndexOf(eventId) == -1)
			{
				_aInitEventId.Add(eventId);
				return true;
			}

			return false;
		}, null))
		{
			_step(PHASE_EVENT_SCRIPT, true);
		}
		// デバッグ入室イベント
		else if (EventScriptManager.getInstance().checkStart(null, 1000, delegate (uint eventId, ArrayList aParam) {
			// The debug entry event has no place condition; recording its id in _aInitEventId
			// limits it to one start per id.
			if (_aInitEventId.IndexOf(eventId) == -1)
			{
				_aInitEventId.Add(eventId);
				return true;
			}

			return false;
		}, null))
		{
			_step(PHASE_EVENT_SCRIPT, true);
		}
		else
		{
			// Camp data is adjusted from script state before _initialStart, so the start flow sees
			// the updated camps.
			_changeDataFromScript();
			_initialStart();
		}
	}
	
	// 店舗のデータを変更する（イベント情報にあわせて）
	private void _changeDataFromScript()
	{
		foreach (AreaIconBase icon in _aIcon)
		{
			// Icon type 0 marks camp icons, which are cast to AreaCamp.
			if (icon.m_iconType == 0)
			{
				AreaCamp camp = icon as AreaCamp;
				camp.changeDataFromScript();
				// The carriage clip is attached under the current base's "CarriageNull" child
				// unless a wing move-in is in progress. This relies on _carriageIconMc having been
				// created first.
				if (camp.m_profile.m_id == ProfileSystem.m_profileUser.m_placeSpec.baseId && ProfileSystem.getInstance().m_bWingMoveIn == false)
				{
					MovieClip mc = camp.getIconMc();
					(mc.getChildByName("CarriageNull") as DisplayObjectContainer).addChild(_carriageIconMc);
				}
			}
		}
	}
	
	// エリア情報を更新する
	private void _changedAreaProfile()
	{
		// Bit value 4 in m_condition marks the current location. The warp target camp is set to 2
		// before the loop, so it no longer carries that bit.
		_areaProfile.m_movePrev = ProfileSystem.m_profileUser.m_baseId;

		// ワープ先の基地情報を制御から通常に変更する
		AreaCampProfile campWarp = _getCampProfile(ProfileSystem.m_profileUser.m_baseId);
		campWarp.m_condition = 2;
		
		foreach (AreaCampProfile camp in _areaProfile.m_aCamp)
		{
			// 現在地
			if ((camp.m_condition & 4) != 0)
			{
				// 一度見たのを抜いて、その他は見えるように
				camp.m_condition &= 3;
				if (camp.m_condition == 0)
				{
					camp.m_condition = 1;
				}
			}
			
			// 現在の基地に繋がっているルート
			foreach (AreaCampConnectProfile connect in camp.m_aConnect)
			{
				// Any route connection carrying bit 4 is replaced outright by 1, dropping its
				// other bits.
				if ((connect.m_condition & 4) != 0)
				{
					// 制御を通常に変更する
					connect.m_condition = 1;
				}
			}
		}
		
		foreach (AreaDungeonProfile dungeon in _areaProfile.m_aDungeon)
		{
			// 現在地
			if ((dungeon.m_condition & 4) != 0)
			{
				// 一度見たのを抜いて、その他は見えるように
				dungeon.m_condition &= 3;
				if (dungeon.m_condition == 0)
				{
					dungeon.m_condition = 1;
				}
			}
		}

		// Clearing m_bInit marks the profile as already processed by this update.
		_areaProfile.m_bInit = false;
	}
	
	// 基地の矢印をクリック出来る状態に設定する
	private void _updateCampArrowButton()
	{
		// Every camp receives the current base's m_nullName, taken from the camp icon at the
		// user's base id.
		AreaCamp select = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
		
		ArrayList aCamp = new ArrayList();
		foreach (AreaIconBase icon in _aIcon)
		{
			if (icon.m_iconType == 0)
			{
				aCamp.Add(icon);
			}
		}
		// Arrows are cleared in a separate pass, so every camp starts empty before any update call
		// runs.
		foreach (AreaCampProfile camp in _areaProfile.m_aCamp)
		{
			AreaCamp areaCamp = _getAreaIconAsIdType(camp.m_id, 0) as AreaCamp;
			areaCamp.clearArrow();
		}
		foreach (AreaCampProfile camp in _areaProfile.m_aCamp)
		{
			AreaCamp areaCamp = _getAreaIconAsIdType(camp.m_id, 0) as AreaCamp;
		
			areaCamp.update(camp, _aRegistFileName, aCamp, _areaProfile.m_aMove, select.m_nullName);
		}
	}
	
	// 基地のアイコンを作成する
	private void _createCampIcon()
	{
		// The switch picks the icon subclass from m_type: 1 town, 3 field, 4 door, 2 plain camp, 5
		// area-move-only camp.
		foreach (AreaCampProfile camp in _areaProfile.m_aCamp)
		{
			AreaCamp icon = null;
			
			// 基地のタイプ
			switch (camp.m_type)
			{
				// 町
				case 1:
					icon = new AreaCampTown(_areaProfile, camp, _priority, _cbClickIcon, _aRegistFileName);
					break;
				// 野外
				case 3:
					icon = new AreaCampInField(_areaProfile, camp, _priority, _cbClickIcon, _aRegistFileName);
					break;
				// 扉
				case 4:
					icon = new AreaCampDoor(_areaProfile, camp, _priority, _cbClickIcon, _aRegistFileName);
					break;
				// それ以外
				case 2:
					icon = new AreaCamp(_areaProfile, camp, _priority, _cbClickIcon, _aRegistFileName);
					break;
				// エリア移動専用
				case 5:
					icon = new AreaCampGoto(_areaProfile, camp, _priority, _cbClickIcon, _aRegistFileName);
					break;
			}
			
			_aIcon.Add(icon);
		}
	}
	
	// 基地のアイコンを再作成する
	private void _setupCampIcon()
	{
		// This does the same update as _updateCampArrowButton, but it does not clear arrows first.
		// It also passes each icon's own stored profile instead of looking camps up from
		// _areaProfile.
		AreaCamp select = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
		
		ArrayList aCamp = new ArrayList();
		foreach (AreaIconBase icon in _aIcon)
		{
			if (icon.m_iconType == 0)
			{
				aCamp.Add(icon);
			}
		}
		
		foreach (AreaCamp camp in aCamp)
		{
			camp.update(camp.m_profile, _aRegistFileName, aCamp, _areaProfile.m_aMove, select.m_nullName);
		}
	}
	
	// アイコンを開放
	private void _releaseIcon()
	{
		// 基地アイコン
		if (_aIcon != null)
		{
			// Each icon is released before the list is spliced, so no released icon stays
			// reachable through _aIcon.
			foreach (AreaIconBase icon in _aIcon)
			{
				icon.release();
			}
			
			AScomp.splice(_aIcon, 0, -1, null);
		}
		
		// その他のエリアアイコン
		if (_aEtcIcon != null)
		{
			foreach (AreaIconBase icon in _aEtcIcon)
			{
				icon.release();
			}
			
			AScomp.splice(_aEtcIcon, 0, -1, null);
		}
	}
	
	// 基地以外のエリアアイコンを作成
	private void _createEtcAreaIcon()
	{
	}
	
	// アイコンクリックイベント
	private bool _cbClickIcon(AreaIconBase iconbase, object data)
	{
		// The return value tells the caller whether the click was handled; it is false whenever
		// the field refuses clicks.
		AreaSymbol symbol = iconbase as AreaSymbol;
		
		// クリック良し？
		if (_field.isEnableClick())
		{
			_runCommand(symbol, data);
			return true;
		}
		
		return false;
	}
	
	// エリアボス情報出力
	private bool _cbBossClickIcon(AreaIconBase iconbase, object param)
	{
		// The current base's connections are searched for the boss's route. On a match, the
		// destination becomes that connection's base and the camera focuses toward the briefing
		// phase. Without a match, only the boss info is shown. Both paths return true.
		_selectIcon = iconbase;
		
		AreaIconBoss bossIcon = iconbase as AreaIconBoss;
		
		// 現在の基地から、その情報が出力される基地をサーチ
		AreaCamp current = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
		foreach (AreaCampConnectProfile prof in current.m_profile.m_aConnect)
		{
			if (prof.m_routeId == bossIcon.m_routeId)
			{
				// 移動先と選択先を同じ基地にする
				ProfileSystem.m_profileUser.m_toBaseId = prof.m_id;
				
				// カメラがフォーカスする
				_forcusMoveIconNext(_selectIcon, PHASE_BRIEFING);
				return true;
			}
		}
		
		// カメラがフォーカスする
		_forcusInIconNext(_selectIcon, PHASE_BOSS_INFO, true);
		
		return true;
	}
	
	// エクエスト情報
	private bool _cbEquestInfo(AreaIconBase iconbase)
	{
		_selectIcon = iconbase;
		
		// Sound effect 17 plays before switching to the quest info phase.
		AsSoundManager.getInstance().playSe(17, 1.0f, 2, 0);
		_step(PHASE_EQUEST_INFO, true);
		
		return true;
	}
	
	// アイコンクリックで呼ばれる
	private void _runCommand(AreaSymbol symbol, object data = null)
	{
		// エリア出現時間中は進入を阻害する
		if (_checkEndTimeArea())
		{
			return;
		}
		
		// 命令で分岐
		int command = symbol.m_command;
		// The command number selects the behavior. mapInMode is set to 0 for a normal move, 1 for
		// a dungeon entrance, 2 for a dungeon exit and 3 for the jump-down move.
		switch (command)
		{
			// クリック移動
			case 4:
				
				_selectIcon = symbol;
				_step(PHASE_MOVE_ARROW, true);
				break;
			
			// 基地に入る
			case 3:
			
				_enableButton(false);
				_forcusInCity(symbol);
				break;
			
			// 出口に入る
			case 5:

				_selectIcon = symbol;
				_forcusInIconNext(_selectIcon, PHASE_CITY_INFO, true);
				break;
				
			// エリア移動
			case 7:
				
				AreaMoveProfile profile = data as AreaMoveProfile;
				switch (profile.m_title)
				{
					// Mode 3 is chosen only when the move's title equals this exact string; every
					// other title gives mode 0.
					case "飛び降りる": mapInMode = 3; break;
					default: mapInMode = 0; break;
				}
				_startMoveArea(profile);
				break;

			// ダミーエリア移動
			case 10:
				profile = data as AreaMoveProfile;
				// The dummy move does not call _startMoveArea. It stores the target in _wingMove
				// with effect 3 and goes through PHASE_GOTO_CAMP instead.
				_wingMove = new PlaceSpec(profile.m_worldId, profile.m_areaId, profile.m_campId);
				_scriptWingMoveEffect = 3;
				_step(PHASE_GOTO_CAMP, true);
				break;
				
			// ダンジョン入口へ移動
			case 8:
				profile = data as AreaMoveProfile;
				mapInMode = 1;
				_startMoveArea(profile);
				break;
				
			// ダンジョン出口へ移動
			case 9:
				profile = data as AreaMoveProfile;
				mapInMode = 2;
				_startMoveArea(profile);
				break;
				
			// 目的地へフォーカス
			case 14:
				// The focus returns to the current _phase, so this command moves the camera
				// without changing the phase.
				_forcusMoveIconNext(symbol, _phase);
				break;
				
			// 何もしない
			default:
				break;
		}
	}

	// 基地に入る
	private void _forcusInCity(AreaSymbol symbol)
	{
		_selectIcon = symbol;
		// The BGM fade starts before the entry sound effect. Callers disable buttons before this
		// runs, as case 3 does.
		AsSoundManager.getInstance().fadeOutBgm(15, false);
		AsSoundManager.getInstance().playSe(33, 1.0f, 2, 0);
		_forcusInIconNext(_selectIcon, PHASE_CITY_MENU, false);
	}
	
	// アイテムメニュー作成・開放
	private void _createSystemMenu()
	{
		// ページメニュー
		_createMenu();
		// The menu starts hidden but with its events enabled.
		_bSystemMenuVisible = false;
		_bSystemMenuEventEnable = true;

		// XY座標表示部
		_areaMenuUIMc = ResourceManager.getInstance().createResource("UIAreaMenuBtn", _aRegistFileName[0] as string);
		_changeAreaMenuText(MessageManager.getInstance().getMessage(709));
		
		_areaMapUIMc = ResourceManager.getInstance().createResource("StatusBarMc", "UserInterface/UI_Function.swf");
		ProcessMain.getInstance().openStatusBar(_areaMapUIMc);
		ProcessMain.getInstance().setTeamBtnCallBack(_cbTeamButton);
		
		(_priority.getPriorityMc(PriorityAreaMap.PRIO_STATSUBAR) as DisplayObjectContainer).addChild(_areaMapUIMc);

		// マップコンパスボタン作成
		_areaMapBtnMc = ResourceManager.getInstance().createResource("areaMapBtnMc", _aRegistFileName[4] as string);
		(_priority.getPriorityMc(PriorityAreaMap.PRIO_UI) as DisplayObjectContainer).addChild(_areaMapBtnMc);
		
		// Area type 0, the world map, selects the ruler label, button and text id 154; any other
		// type selects the riremito ones with text id 156.
		ZnUtils.StopLabel((_areaMapBtnMc.getChildByName("rulerBtnSetMc") as DisplayObject), (_areaProfile.m_areaType == 0) ? "ruler" : "riremito");
		if (_areaProfile.m_areaType == 0)
		{
			_rulerBtn = new ButtonWithPriority(_areaMapBtnMc.getChildByTree("rulerBtnSetMc.rulerBtnMc"), 0, _cbRulerButton);
		}
		else
		{
			_rulerBtn = new ButtonWithPriority(_areaMapBtnMc.getChildByTree("rulerBtnSetMc.riremitoBtnMc"), 0, _cbRulerButton);
		}
		
		ButtonManager.getInstance().addButton(_rulerBtn, 0);
		
		if (_areaProfile.m_areaType == 0)
		{
			TextControl.setIdText(_areaMapBtnMc.getChildByTree("rulerBtnSetMc.rulerBtnMc.textMc.textDt"), 154);
		}
		else
		{
			TextControl.setIdText(_areaMapBtnMc.getChildByTree("rulerBtnSetMc.riremitoBtnMc.textMc.textDt"), 156);
		}

		// SVイベントボタン作成
		_eventBtn = new FestivalButton(_areaMapBtnMc.getChildByName("eventBtnLayNull") as DisplayObjectContainer, _cbEventButton);
		// Both buttons are registered with ButtonManager here, and _releaseSystemMenu removes them
		// again.
		ButtonManager.getInstance().addButton(_eventBtn, 0);
	}

	// ルーラーボタン
	private void _cbRulerButton(ButtonBase button, AsPoint pt)
	{
		// 世界地図なら移動モードに
		if (_areaProfile.m_areaType == 0)
		{
			// On the world map the button opens wing-move mode. Elsewhere it takes a clone of the
			// current place spec as the target and leaves through the dungeon-out phase.
			_step(PHASE_WING_MOVE_MENUIN, true);
		}
		else
		{
			_wingMove = ProfileSystem.m_profileUser.m_placeSpec.clone();
			_step(PHASE_DUNGEON_OUT, true);
		}
		// Buttons are disabled and the system menu hidden on both branches.
		_enableButton(false);
		_visibleSystemMenu(false);
	}

	// START EventButton
	private void _cbEventButton(ButtonBase button, AsPoint pt)
	{
		_step(PHASE_EVENT_LIST, true);
	}
	
	private void _cbFestivalDecide()
	{
		// Choosing a festival leads to the same event list phase as the event button.
		_step(PHASE_EVENT_LIST, true);
	}
	// END EventButton
	
	// アイテムメニュー開放
	private void _releaseSystemMenu()
	{
		// Each button is removed from ButtonManager before release, and its field is then set to
		// null. A second call therefore does nothing.
		if (_rulerBtn != null)
		{
			ButtonManager.getInstance().delButton(_rulerBtn, true);
			_rulerBtn.release();
			_rulerBtn = null;
		}

		if (_eventBtn != null)
		{
			ButtonManager.getInstance().delButton(_eventBtn, true);
			_eventBtn.release();
			_eventBtn = null;
		}
	}

	// システムメニューの行き先情報を変更
	private void _changeAreaMenuText(String str)
	{
		TextControl.setText(_areaMenuUIMc.getChildByTree("messageMc.textMc.textDt"), str, false);
	}
	
	// 馬車を作成
	private void _createCarriage()
	{
		// The carriage is scaled to 0.3, held on its "stop" motion at the origin of the clip's
		// "base" child, and attached to the current base camp.
		_carriageIconMc = ResourceManager.getInstance().createResource("CartIconMc", "UserInterface/CartIcon.swf");
		ZnUtils.StopLabel(_carriageIconMc, "cartNull");
		
		// 馬車アイコン
		_carriageIcon = new CarriageIcon();
		_carriageIcon.m_iconScale = 0.3f;
		_carriageIcon.setMotion("stop");
		_carriageIcon.setParent(_carriageIconMc.getChildByName("base"));
		_carriageIcon.m_pos = new AsPoint(0,0);
		_carriageIcon.m_bVisible = true;
		_carriageIcon.control();
		
		AreaCamp camp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
		MovieClip mc = camp.getIconMc();
		(mc.getChildByName("CarriageNull") as DisplayObjectContainer).addChild(_carriageIconMc);
	}
	
	// 馬車を開放
	private void _releaseCarriage()
	{
		// The clip is detached from its parent first so it leaves the display tree. A second call
		// does nothing because both fields are null-checked.
		if (_carriageIconMc != null)
		{
			if (_carriageIconMc.parent != null)
			{
				_carriageIconMc.parent.removeChild(_carriageIconMc);
			}
			_carriageIconMc = null;
		}
		
		if (_carriageIcon != null)
		{
			_carriageIcon.release();
		}
		_carriageIcon = null;
	}
	
	// モンスターアイコンを作る
	private void _createMonster()
	{
		// The list is rebuilt on each call. It only holds monsters that are both in the carriage
		// party and marked dead, each shown at icon size 32.
		_aMonsterIcon = new ArrayList();
		foreach (ProfileMonster monster in ProfileSystem.m_profileUser.m_aMonsterList)
		{
			if (monster.m_bCarriageParty && monster.m_bDead == true)
			{
				MonsterIconProf iconMonster = new MonsterIconProf(monster);
				iconMonster.m_iconSize = 32f;
				_aMonsterIcon.Add(iconMonster);
			}
		}
	}
	
	// モンスターアイコンを開放
	private void _releaseMonster()
	{
		// Release keeps the list object and only empties it.
		if (_aMonsterIcon == null)
		{
			return;
		}
		
		foreach (MonsterIconProf monster in _aMonsterIcon)
		{
			monster.release();
		}
		
		_aMonsterIcon.Clear();
	}
	
	
	// ボスアイコンを作成
	private void _createBoss()
	{
		ArrayList aRoute = _areaProfile.m_aRoute;
		foreach (AreaRouteProfile route in aRoute)
		{
			// Routes without boss info are skipped. A route that already has a boss icon (index
			// not -1) is also skipped, so repeated calls do not duplicate icons.
			if (route.m_bossInfo != null)
			{
				int idx = _getBossIconIndex(route.m_id);
				
				// 現在地からなら
				if (idx == -1)
				{
					AreaIconBase baseIcon = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0);
					// Each new boss icon is anchored to the current base camp icon and is added
					// both to _aBossIcon and to the field.
					AreaIconBoss boss = new AreaIconBoss(route.m_bossInfo, route.m_id, _priority, _aRegistFileName, _cbBossClickIcon, baseIcon);
					boss.setUpName(route.m_fromId, route.m_toId);
					_aBossIcon.Add(boss);

					_field.addIcon(boss);
				}
			}
		}
	}
	
	// ボスアイコンを削除
	private void _deleteBoss()
	{
		// A null profile means loading has not finished, and there is nothing to remove yet.
		if (_areaProfile == null)
		{
			// まだロードが終わっていない
			return;
		}

		ArrayList aRoute = _areaProfile.m_aRoute;
		foreach (AreaRouteProfile route in aRoute)
		{
			int idx = _getBossIconIndex(route.m_id);
			
			// 現在地からなら
			if (idx != -1)
			{
				AreaIconBoss boss = _aBossIcon[idx] as AreaIconBoss;
				_field.delIcon(boss);
				AScomp.splice(_aBossIcon, idx, 1, null);
			}
		}
	}
	
	// ボスアイコンをフェードアウト
	private void _fadeoutBoss(int id)
	{
		int idx = _getBossIconIndex(id);
		
		// いなければおかしいが
		if (idx != -1)
		{
			AreaIconBoss boss = _aBossIcon[idx] as AreaIconBoss;
			
			// Each call lowers alpha by 0.05. From full alpha of 1 it takes about twenty calls
			// before the icon is removed from the field and the list.
			boss.getIconMc().alpha -= 0.05f;
			
			// 見えなくなったら
			if (boss.getIconMc().alpha <= 0f)
			{
				_field.delIcon(boss);
				AScomp.splice(_aBossIcon, idx, 1, null);
			}
		}
	}
	
	// 目的のボスアイコンのインデックスを返す
	private int _getBossIconIndex(int routeId)
	{
		// 現在地からなら
		for (int ii = 0; ii < _aBossIcon.Count; ++ii)
		{
			AreaIconBoss boss = _aBossIcon[ii] as AreaIconBoss;
			
			if (boss.m_routeId == routeId)
			{
				return ii;
			}
		}
		
		return -1;
	}
	
	// ボスアイコンのボタンオンオフ
	private void _iconButtonInfoEnable(bool val)
	{
		// ボスアイコン
		foreach (AreaIconBoss icon in _aBossIcon)
		{
			icon.btnEnable(val);
		}
		// エクエストアイコン
		foreach (AreaIconHuntQuest questHunt in _aEquestHuntInfo)
		{
			questHunt.btnEnable(val);
		}
		foreach (AreaIconMoveQuest questMove in _aEquestMoveInfo)
		{
			questMove.btnEnable(val);
		}
	}
	
	// エクエストアイコンの作成・削除
	private void _createEquest()
	{
		ArrayList aEquest = EquestManager.getInstance().getAcceptHuntQuest(ProfileSystem.m_profileUser.m_placeSpec);
		// A clone is passed as aOld, so _verifyEquestClass can remove matched entries from it. The
		// field is then replaced by the returned list.
		_aEquestHuntInfo = _verifyEquestClass(aEquest, _aEquestHuntInfo.Clone() as ArrayList, _cbCreateHuntIcon);
		
		aEquest = EquestManager.getInstance().getAcceptMoveQuest(ProfileSystem.m_profileUser.m_placeSpec);
		_aEquestMoveInfo = _verifyEquestClass(aEquest, _aEquestMoveInfo.Clone() as ArrayList, _cbCreateMoveIcon);
	}
	
	// エクエスト狩猟アイコン作成
	private AreaIconHuntQuest _cbCreateHuntIcon(Equest quest)
	{
		FieldSpec field = EquestManager.getInstance().getFieldSpec(quest);
		AreaCampProfile from = _areaProfile.findCampProfile(field.fromBase);
		AreaCampProfile to = _areaProfile.findCampProfile(field.toBase);
		// A hunt icon is created only when both end camps have a non-zero condition. It is also
		// added to _aIcon, so _releaseIcon releases it.
		if (from.m_condition != 0 && to.m_condition != 0)
		{
			// 作成
			AreaIconHuntQuest questIcon = new AreaIconHuntQuest(quest, _priority, _aRegistFileName[0] as string, _cbEquestInfo);
			_aIcon.Add(questIcon);
			return questIcon;
		}
		
		return null;
	}

	// エクエスト移動アイコン作成
	private AreaIconMoveQuest _cbCreateMoveIcon(Equest quest)
	{
		PlaceSpec targetSpec = null;
		// Attain type 1 reads the target from move data and type 2 from delivery data.
		switch (quest.m_currentPhaseData.m_attainData.m_attainType)
		{
		// 指定地点に行け
		case 1:
			targetSpec = (quest.m_currentPhaseData.m_attainData as EquestAttainMoveData).m_placeSpec;
			break;
		
		// 配達しろ
		case 2:
			targetSpec = (quest.m_currentPhaseData.m_attainData as EquestAttainDeliveryData).m_placeSpec;
			break;
		}
		
		AreaCampProfile to = _areaProfile.findCampProfile(targetSpec.baseId);
		// A move icon is created only when the target camp's condition is non-zero; otherwise null
		// is returned and the quest gets no icon.
		if (to.m_condition != 0)
		{
			// 作成
			AreaIconMoveQuest questIcon = new AreaIconMoveQuest(quest, _priority, _aRegistFileName[0] as string, _cbEquestInfo);
			_aIcon.Add(questIcon);
			return questIcon;
		}
	
		return null;
	}
	
	// エクエストアイコンを整合性を取って、新規作成
	// 引数：作成するクエストObjectのArrayList
	// 引数：クエストアイコンのArrayList（作成後必要が無いものは削除される）
	// 引数：新規作成のとき呼ばれる関数
	// 戻り値：作成したクエストアイコンのArrayList
	private ArrayList _verifyEquestClass(ArrayList aEquest, ArrayList aOld, EquestCreateCallback _cbCreateQuestClass)
	{
		ArrayList newArray = new ArrayList();
		// For example, with old icons for quests 3 and 5 and accepted quests 5 and 7, icon 5 is
		// reused, 7 is created, and 3 is released.
		foreach (Equest quest in aEquest)
		{
			bool bCreate = true;
			foreach (AreaIconQuestBase icon in aOld)
			{
				if (icon.m_quest.m_id == quest.m_id)
				{
					newArray.Add(icon);
					// The break right after Remove matters, because continuing to enumerate an
					// ArrayList after changing it throws.
					aOld.Remove(icon);
					bCreate = false;
					break;
				}
			}
			
			// 新規作成
			if (bCreate)
			{
				AreaIconBase addIcon = _cbCreateQuestClass(quest);
				// Null results from the callback, meaning the camps are hidden, are left out of
				// the new list.
				if (addIcon != null)
				{
					newArray.Add(addIcon);
				}
			}
		}
		
		// 使わないものを削除
		foreach (AreaIconQuestBase icon in aOld)
		{
			icon.release();
			_aIcon.Remove(icon);
		}
		
		return newArray;
	}
	
	// 基地のIDに、対応する基地のエリアマップアイコンを返す　どこでも
	private AreaIconBase _cbGetAreaCampIcon(int baseId)
	{
		return _getAreaIconAsIdType(baseId, 0);
	}
	
	// システムメニューを開いて、フィールドが使えるように
	private void _cbSystemMenuEnableFieldIcon()
	{
		// 待機状態？
		if (_field.isWait() && _phase == PHASE_EXEC)
		{
			_enableFieldIcon(true);
			_field.start();
		}
	}
	
	// システムメニューを開いて、フィールドが使えない用に
	private void _cbSystemMenuDisableFieldIcon()
	{
		_enableFieldIcon(false);
		_field.stop();
	}
	
	// ページメニュー作成
	private void _createMenu()
	{
	}
	
	// ワールドマップメニューのボタンを使ったり使えなかったり
	private void _cbEnableUI(bool bEnable)
	{
		// One flag drives both the buttons and the menu's visibility.
		_enableButton(bEnable);
		_visibleSystemMenu(bEnable);
	}

	// ワイプ時、カートの向きを決めておく
	private void _stepFadeIn()
	{
		// Fadeイン
		ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);

		AreaCamp camp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
		if (ProfileSystem.m_profileUser.m_bParadeSuccess)
		{
			// 基地のすぐ横（1時間くらい）の場合同じ方向を向くようにする
			if (camp.getBeforePos().x > camp.getIconBaseMc().localToGlobal(new Vector2(0, 0)).x)
			{
				_carriageIconMc.scaleX *= -1;
			}
			ProfileSystem.m_profileUser.m_bParadeSuccess = false;
			_count = ASutil.Calc15FrameRateTo(5);
		}
		else
		{
			// パレードの続きの場合
			camp.animeBeforeMove("stay");
			_count = 0;
		}
	}
	
	// フェードアウトが終わるまで待っていたい処理
	private void _controlFadeIn()
	{
		// The countdown is reduced by the frames elapsed, and "in" plays once it reaches zero or
		// below. A _count of 0 skips this.
		AreaCamp camp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
		if (_count > 0)
		{
			_count -= ASutil.GetProgressFrame();
			if (_count <= 0)
			{
				camp.animeBeforeMove("in");
			}
		}
		// The carriage is placed at the previous position minus the icon base's position, which
		// gives its offset relative to the icon.
		Vector2 carriagePos = camp.getBeforePos();
		carriagePos.x -= camp.getIconBaseMc().x;
		carriagePos.y -= camp.getIconBaseMc().y;
		_carriageIconMc.x = carriagePos.x;
		_carriageIconMc.y = carriagePos.y;
		
		// Fade 終わったら
		if (ProcessMain.getInstance().isWipeStop() && camp.isAnimeBeforeMove())
		{
			// 街に十分近い場合はそのまま
			if (0 > _carriageIconMc.scaleX)
			{
				_carriageIconMc.scaleX *= -1;
			}
			
			// 街への入場時
			if (ProfileSystem.getInstance().m_bWingMoveIn)
			{
				_nextPhase = PHASE_AREA_NAME_BEFORE;
				_step(PHASE_DIRECT_IN_WAIT, true);
			}
			else
			{
				_step(PHASE_AREA_NAME_BEFORE, true);
			}
		}
	}
	
	
	// 馬車が戻ってくる
	private void _carriageMoveIn(int prevId, int nextId, int frame)
	{
		// camp is looked up before prevId is reassigned, so the flip test below still uses the
		// original previous camp.
		AreaCamp camp = _getAreaIconAsIdType(prevId, 0) as AreaCamp;
		AreaCamp nextCamp = _getAreaIconAsIdType(nextId, 0) as AreaCamp;

		// 同じ場所じゃなければ
		if (prevId != nextId)
		{
			// ポイントを作る
			prevId = _getAdjacentBase(camp.m_profile, -1, 5);
			string pointPath = (ProcessMain.getInstance().m_currentProcess as AreaMap).m_areaNamePath + ".enemyPoint.enemy";
			// For example, with prevId 3 and nextId 12 the name ends "enemy003_012". The reversed
			// "enemy012_003" is used when the first name is not on the map.
			string str = pointPath + Printf.printf("%03d_%03d", prevId, nextId);
			if (MapManager.GetInstance().HasMapObject(str) == false)
			{
				str = pointPath + Printf.printf("%03d_%03d", nextId, prevId);
			}
			
			_prevIconPos = MapManager.GetInstance().GetMapObjectPosition(str);
			
			// 現在の箇所を覚えておく
			_selectIcon = _getAreaIconAsIdType(nextId, 0);
			
			// ポイント座標
			Vector2 newPos = _carriageIconMc.globalToLocal((Vector2)ASutil.GetMainDriver().getScreenPoint(_prevIconPos));
			_carriageIconMc.x = newPos.x;
			_carriageIconMc.y = newPos.y;
			
			_bCarrageMoveIn = true;
			// The move lasts frame plus Calc15FrameRateTo(4) frames, counted down by
			// _moveCarriage.
			_count = frame + ASutil.Calc15FrameRateTo(4);
			
			// 現在の場所の方が右にあれば
			if (camp.getIconBaseMc().x > nextCamp.getIconBaseMc().x)
			{
				_carriageIconMc.scaleX *= -1;
			}
		}
		else
		{
			// 同じ場所だったら、その場のワイプアイン演出だけでいい
			_bCarrageMoveIn = false;
		}
	}

	// 馬車を動かし続ける
	private void _moveCarriage(int frame)
	{
		if (_bCarrageMoveIn)
		{
			// rate equals _count divided by frame, which scales the offset from the selected icon
			// toward zero as the count falls. For example, with frame 30 and _count 15 the
			// carriage is at half the offset.
			_count -= ASutil.GetProgressFrame();
			if (_count <= 0)
			{
				_bCarrageMoveIn = false;
				
				// 引っかかり防止に再初期化に似せた処理を毎回行う
				if (0 > _carriageIconMc.scaleX)
				{
					_carriageIconMc.scaleX *= -1;
				}
			}
			
			Vector2 newPos = (Vector2)ASutil.GetMainDriver().getScreenPoint(_prevIconPos);
			// Screen y is mirrored against 576 before the icon's position is subtracted.
			newPos.y = 576f - newPos.y;
			float rate = (_count / (float)frame);
			newPos.x = (newPos.x - _selectIcon.getIconBaseMc().x) * rate;
			newPos.y = (newPos.y - _selectIcon.getIconBaseMc().y) * rate;
			_carriageIconMc.x = newPos.x;
			_carriageIconMc.y = newPos.y;
		}
	}
	
	// 単一ステップ
	private void _stepSystemInfo()
	{
		_startSystemInfo();
	}

	// 単一ステップ
	private void _stepStartInFirst()
	{
		_startInFirst();
	}
	
	// 単一ステップ
	private void _stepStartInEvent()
	{
		_startInEvent();
	}
	
	/// スタート
	private void _stepStart()
	{
		// Buttons are enabled even when the end-time check returns early.
		ButtonManager.getInstance().enable(true);
		
		if (_checkEndTimeArea())
		{
			return;
		}

		// 基地に直接飛ばされたら
		if (bDisableAreaMapInEvent == false)
		{
			// Because of the short-circuiting ||, event 212 is checked only when 203 does not
			// start. Both are skipped while bDisableAreaMapInEvent is set.
			if (EventScriptManager.getInstance().checkStart(_cbStartEventScriptEnd, 203, delegate (uint eventId, ArrayList aParam) {
				PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
				return spec.isEqual(ProfileSystem.m_profileUser.m_placeSpec);
			}, null) ||
			EventScriptManager.getInstance().checkStart(_cbStartEventScriptEnd, 212, delegate (uint eventId, ArrayList aParam) {
				// The delegate reads and clears _bOpenDungeon, so a pending dungeon-open flag
				// counts as true at most once.
				bool bOpenDungeon = _bOpenDungeon;
				_bOpenDungeon = false;
				return bOpenDungeon;
			}, null))
			{
				ProfileSystem.getInstance().m_bLogin = false;
				_bArribalMessage = false;
				_step(PHASE_EVENT_SCRIPT, true);
				return;
			}
		}
		
		if (EventScriptManager.getInstance().checkStart(_cbStartEventScriptEnd, 225, delegate (uint eventId, ArrayList aParam) {
			PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
			return spec.isEqual(ProfileSystem.m_profileUser.m_placeSpec);
		}, null) )
		{
			ProfileSystem.getInstance().m_bLogin = false;
			_bArribalMessage = false;
			_step(PHASE_EVENT_SCRIPT, true);
			return;
		}
		
		// ムーブヘルプ
		if (EventScriptManager.getInstance().checkStart(_cbStartEventScriptEnd, 215, delegate (uint eventId, ArrayList aParam) {
			// Move-help events are recorded in _aMoveHelpEventId, so each id starts at most once;
			// _bMoveHelp is set after stepping.
			if (_aMoveHelpEventId.IndexOf(eventId) == -1)
			{
				_aMoveHelpEventId.Add(eventId);
				return true;
			}
			
			return false;
		}, null))
		{
			_step(PHASE_EVENT_SCRIPT, true);
			_bMoveHelp = true;
			return;
		}
			
		// ワールド戻ってきたら、ＢＧＭ再開始
		if (_bDefaultBGM)
		{
			AsSoundManager.getInstance().playBgm(_areaProfile.m_bgm, 1000);
		}
		
		// 残留パレードのアニメを止めない
		AreaCamp camp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
		// The carriage is reattached to the current base before any later phase runs.
		MovieClip mc = camp.getIconMc();
		(mc.getChildByName("CarriageNull") as DisplayObjectContainer).addChild(_carriageIconMc);
		
		EventScriptManager.getInstance().clearIgnoreTemp();

		// Event 226 is checked only for PHASE_EXEC; when ignore is set the event fires once per
		// id, and current limits it to the exact place, while -1 means any place and otherwise it
		// matches the same area.
		int phase = _getStartPhase();
		if (phase == PHASE_EXEC && EventScriptManager.getInstance().checkStart(_cbStartEventScriptEnd, 226, delegate (uint eventId, ArrayList aParam) {
			bool ignore = System.Convert.ToBoolean(aParam[0]);
			bool current = System.Convert.ToBoolean(aParam[1]);
			PlaceSpec spec = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[2]));
			if ((ignore && _aControlEventId.IndexOf(eventId) == -1) || ignore == false)
			{
				if (ignore)
				{
					_aControlEventId.Add(eventId);
				}

				if (current)
				{
					return spec.isEqual(ProfileSystem.m_profileUser.m_placeSpec);
				}
				else if (AScomp.toUint(aParam[2]) == AScomp.toUint(-1))
				{
					return true;
				}
				else
				{
					return spec.isArea(ProfileSystem.m_profileUser.m_placeSpec);
				}
			}
			
			return false;
		}, null))
		{
			_step(PHASE_EVENT_SCRIPT, true);
			return;
		}		
		else
		{
			// 新しい道のフォーカス
			if (phase == PHASE_NEWROAD)
			{
				// The camera focuses on the first camp that has new road ids; if none has any, no
				// step is taken here.
				foreach (AreaCampProfile campProfile in _areaProfile.m_aCamp)
				{
					if (_field.getNewRoadIds(campProfile.m_id).Count > 0)
					{
						_forcusMoveIconNext(_getAreaIconAsIdType(campProfile.m_id, 0), phase);
						break;
					}
				}
			}
			// それ以外
			else
			{
				_step(phase, true);
			}
		}

		// _bStartOnce is cleared only on paths where no event script started.
		_bStartOnce = false;
	}
	
	// スタートのスクリプト終了後
	private void _cbStartEventScriptEnd(int result)
	{
		// When the script has exited and _scriptEndCall is 0, _stepStart runs again and repeats
		// every check; the recorded id lists keep once-only events from restarting.
		if (_exitEventScript() == false)
		{
			return;
		}
		
		if (_scriptEndCall == 0)
		{
			_stepStart();
		}
	}
}
