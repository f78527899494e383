/*
 * Runs the area map's wing-move travel, the event-script phases and the binding of script commands
 * to handlers. A server reply to a wing move picks a travel effect from _scriptWingMoveEffect,
 * stores it in _direct and records where to go next in _nextPhase and _nextProcess. _controlDirect
 * then plays that effect frame by frame and steps to the stored phase. Event-script phases stop
 * the field, and when the script manager shuts down, _exitEventScript reads _scriptEndCall, which
 * the command callbacks below set, to choose the next phase. _initEvent binds script command ids
 * to handlers, and _releaseEvent removes them again by id.
 */
using pumpkin.display;
using pumpkin.text;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class AreaMap : ProcessBase
{
	/// <summary>
	/// Handles the server reply to a wing move. It branches on the effect code: 4 jumps straight to
	/// the area move, 2 places the carriage at once and runs scripts, and 1, 3 or an area type of 0
	/// play a travel effect. Any other case fades out and reloads the area map process. Boss icons
	/// are pruned afterwards in every branch, including the early return for effect 4, which skips
	/// the pruning.
	/// </summary>
	void _cbRecieveWingMove(NetResult res)
	{
		// A destination set by a script wins over the player's choice. For example, with
		// _scriptWingMove at -1 the id comes from _wingMove.m_placeId; with 1203 it comes from the
		// script.
		int placeId = (_scriptWingMove != -1) ? _scriptWingMove : _wingMove.m_placeId;
		PlaceSpec wingMove = PlaceSpec.getSpecFromId(placeId);

		// Effect 4 skips the travel animation and the profile reload entirely and jumps straight
		// to PHASE_AREA_MOVE with mapInMode set to 1.
		if (_scriptWingMoveEffect == 4)
		{
			mapInMode = 1;
			_step(PHASE_AREA_MOVE, true);
			return;
		}
		else if (_scriptWingMoveEffect == 2)
		{
			// Effect 2 applies the new profile and loads its data before touching icons, so the
			// destination camp icon looked up next already belongs to the new profile.
			_setAreaProfile(res.data, true);

			_profileDataLoad(wingMove.baseId);

			// The destination base must have a type-0 icon that is an AreaCamp. Otherwise the cast
			// yields null and the next line throws.
			AreaCamp campExit = _getAreaIconAsIdType(wingMove.baseId, 0) as AreaCamp;
			MovieClip mcExit = campExit.getIconMc();
			// The carriage clip is inserted into the camp clip at the index currently held by its
			// "CarriageNull" child, so it appears at the camp with no travel animation.
			mcExit.addChildAt(_carriageIconMc, mcExit.getChildIndex(mcExit.getChildByName("CarriageNull")));

			_step(PHASE_WING_MOVE_SCRIPT, true);
		}
		else if (_areaProfile.m_areaType == 0 ||
				_scriptWingMoveEffect == 1 ||
				_scriptWingMoveEffect == 3)
		{
			// 移動成分
			bool bAreaMove = (wingMove.area == ProfileSystem.m_profileUser.m_areaId);

			// どの移動エフェクトつかうんだよコラー？
			switch(_scriptWingMoveEffect)
			{
			case 0:
				// Effect 0 animates the carriage from the previous camp to the destination camp.
				// It calls _cbWingMoveOutEffect, and only this effect type receives that callback.
				AreaEffectWingMove waw = new AreaEffectWingMove(_field, _carriageIconMc,
					_getAreaIconAsIdType(_areaProfile.m_movePrev, 0) as AreaCamp,
					_getAreaIconAsIdType(wingMove.baseId, 0) as AreaCamp, _cbWingMoveOutEffect); 
				// エフェクトジャンプ
				if (!bAreaMove)
				{
					// When the destination lies in another area, the effect is told to end on a
					// jump, because the carriage leaves this map.
					waw.m_jumpEnd = true;
				}
				_direct = waw;
				break;
			case 1:
				_direct = new AreaEffectMove(_field, _carriageIconMc,
					_getAreaIconAsIdType(_areaProfile.m_movePrev, 0) as AreaCamp,
					_getAreaIconAsIdType(wingMove.baseId, 0) as AreaCamp); 
				break;
			case 3:
                _direct = new AreaEffectGoto(_field, _carriageIconMc,
                    _getAreaIconAsIdType(_areaProfile.m_movePrev, 0) as AreaCamp,
                    _getAreaIconAsIdType(wingMove.baseId, 0) as AreaCamp);
                break;
			}
			// The code is reset only after the switch has read it, so the next wing move defaults
			// to effect 0 unless a script sets it again.
			_scriptWingMoveEffect = 0;

			// 同じエリアでのスクリプトWing
			if (bAreaMove)
			{
				// For a move within the same area, the profile is swapped now and the
				// finished-quest list cleared. Once the effect ends, _controlDirect steps into
				// PHASE_WING_MOVE_SCRIPT on the reloaded data.
				_setAreaProfile(res.data, true);
				_aEQuestFinish.Clear();

				_profileDataLoad(PlaceSpec.getSpecFromId(placeId).baseId);

				_nextPhase = PHASE_WING_MOVE_SCRIPT;
			}
			else
			{
				// This flag stays set until _stepDirectInWait clears it.
				ProfileSystem.getInstance().m_bWingMoveIn = true;

				// Leaving the area hands control to PROCESS_ID_AREA_MAP after the direct phase finishes,
				// and m_bWingMoveIn tells the next map that a wing arrival is in progress.
				_nextProcess = PROCESS_ID_AREA_MAP;// Gotoの場合、エリアを跨ぐのでset
				_nextPhase = PHASE_FADE_OUT;
			}
			// Entering PHASE_DIRECT starts the effect chosen above; _nextPhase is only used once
			// that effect reports it is finished.
			_step(PHASE_DIRECT, true);
		}
		else
		{
			// Here there is no travel effect: the map fades out and the area map process is
			// entered again.
			_nextProcess = PROCESS_ID_AREA_MAP;
			_step(PHASE_FADE_OUT, true);
		}

		// モンスター情報破棄
		if (_aBossIcon.Count > 0)
		{
			// Each route of the current profile is checked against the boss icons. An icon is
			// removed from the field and the list when its route no longer carries boss info. The
			// index is looked up again for every route, so earlier removals cannot leave it stale.
			foreach(AreaRouteProfile route in _areaProfile.m_aRoute)
			{
				int index = _getBossIconIndex(route.m_id);
				if (index != -1)
				{
					if (route.m_bossInfo == null)
					{
						AreaIconBoss boss = _aBossIcon[index] as AreaIconBoss;
						_field.delIcon(boss);
						// This removes exactly the one entry at index from _aBossIcon, keeping the
						// list aligned with the icons still on the field.
						AScomp.splice(_aBossIcon, index, 1, null);
					}
				}
			}

		}

	}

	/// <summary>
	/// Runs when the wing effect's carriage leaves. It sets the field sound to id 84 and clears the
	/// carriage icon image by passing an empty name.
	/// </summary>
	void _cbWingMoveOutEffect()
	{
		_moveFieldSe = 84;
		_carriageIcon.changeIcon(string.Empty);
	}

	void _stepWingMoveScript()
	{
		_updateCampArrowButton();
		// Each arrival phase gets a fresh list, so scripts that ran on an earlier arrival may
		// start again.
		_aInitEventId = new List<uint>();
	}

	void _controlWingMoveScript()
	{
		// Only events fired with trigger 1000 are considered. The filter accepts each event id
		// once per list, so when this phase runs again after a script, started ids are refused.
		// For example, with events 5 and 7 both matching, the first pass starts 5, the next starts
		// 7, and a third pass finds none and goes to PHASE_WING_MOVE_END.
		if (EventScriptManager.getInstance().checkStart(null, 1000, delegate(uint eventId, ArrayList aParam)
			{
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
			_step(PHASE_WING_MOVE_END, true);
		}
	}

	void _stepWingMoveEnd()
	{
	}

	void _controlWingMoveEnd()
	{
		// Polled every frame; nothing moves on until ResourceManager.isLoaded returns true.
		if (ResourceManager.getInstance().isLoaded(string.Empty))
		{
			// _bWingMove is set before either exit path, so the restart or the focus-out phase can
			// tell that a wing move just ended.
			_bWingMove = true;
			if (_field.m_bZoom)
			{
				// A zoomed field goes to PHASE_FOCUS_OUT first instead of restarting directly.
				_step(PHASE_FOCUS_OUT, true);
			}
			else
			{
				_stepRestart();							
			}
		}
	}

	void _stepDungeonOut()
	{
		_field.stop();
		// The field is stopped while the dialog is open. _controlDungeonOut polls it until it
		// closes.
		_charWnd.open(MessageManager.getInstance().getMessage(140), 49, 1, 0, true, null);
	}

	void _controlDungeonOut()
	{
		if (_charWnd.isClosed())
		{
			// A selection of 0 goes on to the wing move; any other choice restarts the map without
			// moving.
			if (_charWnd.getSelectId() == 0)
			{
				_step(PHASE_WING_MOVE_START, true);
			}
			else
			{
				_stepRestart();
			}
		}
	}

	void _stepGotoCamp()
	{
		_field.stop();

		// Only events fired with trigger 219 whose first parameter names the user's current place
		// may start. If one starts, the map enters the script phase. Otherwise the phase stays,
		// and _controlGotoCamp moves on to PHASE_WING_MOVE_START on the next update.
		if (EventScriptManager.getInstance().checkStart(null, 219, delegate(uint eventId, ArrayList aParam)
			{
				PlaceSpec place = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
				return place.isEqual(ProfileSystem.m_profileUser.m_placeSpec);
			}, null))
		{
			_step(PHASE_EVENT_SCRIPT, true);
		}
	}

	void _controlGotoCamp()
	{
		_step(PHASE_WING_MOVE_START, true);
	}
	

	void _stepDirect()
	{
		// _direct must have been set by _cbRecieveWingMove before this phase is entered; the wait
		// timer is zeroed with each new effect.
		_direct.start();

		_landWait = 0.0f;
	}

	void _stepDirectInWait()
	{
		// Ends the in-progress wing arrival flagged by _cbRecieveWingMove when the map was left
		// for another area.
		ProfileSystem.getInstance().m_bWingMoveIn = false;
		_landWait = 0.0f;
	}

	void _controlDirect()
	{
		// Control returns false once the effect is done. After that, _landWait is counted down by
		// 0.033 per update before release. For example, 0.1 gives 0.067, 0.034, 0.001 and -0.032,
		// so release happens on the fifth update after the effect ends.
		if (_direct.Control() == false)
		{
			if (_landWait > 0.0f)
			{
				_landWait -= 0.033f;
			}else
			{
				_direct.Release();
				// _direct is cleared before stepping so that the next wing move cannot reuse a
				// released effect.
				_direct = null;
				_step(_nextPhase, true);
			}
		}
	}

	void _stepEventScript()
	{
		// These defaults mean a script that sets nothing returns to the previous phase (end call
		// 0), with no scripted destination (-1) and the move-help list cleared on exit.
		_scriptEndCall = 0;
		_scriptWingMove = -1;
		_bMoveHelp = false;
		_field.stop();
		_enableFieldIcon(false);
	}

	void _controlEventScript()
	{
		// Polled every frame; the script ends when the manager reports shutdown, and the return
		// value of _exitEventScript is not used here.
		if (EventScriptManager.getInstance().isShutdown())
		{
			_exitEventScript();
		}

		// A price menu opened by a script keeps updating while the script phase runs.
		if (_itemMenuPrice != null)
		{
			_itemMenuPrice.control();
		}
	}

	/// <summary>
	/// Chooses the phase after a script from _scriptEndCall, then detaches any cinema clip and
	/// resets the script manager. It returns false only when the tutorial-patch branch takes over.
	/// </summary>
	bool _exitEventScript()
	{
		AreaCamp camp;

		switch (_scriptEndCall)
		{
		case 0:
			// Case 0 returns to the phase that was active before the script; PHASE_EXEC also has to
			// restart the field that _stepEventScript stopped.
			_phase = _prevPhase;
			// Only PHASE_EXEC needs the field restarted; any other previous phase resumes with the
			// field still stopped.
			switch(_phase)
			{
			case PHASE_EXEC:
				_field.start();
				break;
			}
			break;
		// Set by _cbChangeArea and _cbAreaMapJumpBattleJourney, which have already chosen the next
		// process.
		case 3:
			_step(PHASE_FADE_OUT, true);
			break;
		case 1: // カンパ内のどこでも自由の間
			_visibleSystemMenu(false);
			_enableButton(false);

			// The camp at the user's current base must exist as an AreaCamp icon; the map focuses
			// into it with menus and buttons hidden.
			camp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
			_forcusInCity(camp);
			break;

		// 開放
		case 2:
			_step(PHASE_WING_MOVE_START, true);
			break;
		// Set by the boss callbacks. A _bossMoveCampId of -1 from _cbAreaBossBattle starts the
		// boss phase; a camp id from _cbAreaBossBattleDirect steps to phase 60.
		case 4:
			if (_bossMoveCampId == -1)
			{
				_step(PHASE_BOSS_START, true);				
			}
			else
			{
				_step(60, true);
			}
			break;
		case 5:
			_step(8, true);
			break;
		}

		// ムービー破棄
        if (_cinemaMc != null)
        {
			// The clip is detached from its parent before the reference is dropped, so it no
			// longer shows on screen.
			if (_cinemaMc.parent != null)
			{
				_cinemaMc.parent.removeChild(_cinemaMc);
			}
            _cinemaMc = null;
        }

		// The manager is reset only after the switch has read the state the script left.
		EventScriptManager.getInstance().reset();
		// The move-help list survives only when the script set _bMoveHelp, since _stepEventScript
		// cleared it on entry.
		if (_bMoveHelp == false)
		{
			_aMoveHelpEventId = new List<uint>();
		}
		// A pending tutorial patch overrides the step chosen above. The flag is consumed so this
		// runs once, the map steps to phase 91 with end call 6, and the method returns false.
		if (ProfileSystem.getInstance().m_bTutorialPatchEnd == true)
		{
			ProfileSystem.getInstance().m_bTutorialPatchEnd = false;
			_scriptEndCall = 6;
			_step(91, true);
			return false;
		}
		return true;
	}

	// パッチ当てチェックして終ろう
	void _stepEventTutorialEnd()
	{
		// Device priority is raised while the patcher runs and lowered again only after it
		// finishes.
		ProcessMain.getInstance().changeDevicePrioHigh(true);
		_patcherMain = new PatcherMain(true);
	}

	void _controlEventTutorialEnd()
	{
		// control returns true while patching is still in progress, so this phase repeats until it
		// returns false.
		if(_patcherMain.control() == true)
		{
			return;
		}

		_patcherMain.release();
		_patcherMain = null;
		
        ProcessMain.getInstance().changeDevicePrioHigh(false);

		// After patching, the map fades out into the login-waiting process.
		_nextProcess = PROCESS_ID_LOGIN_WAITING;
		_step(PHASE_FADE_OUT, true);
	}

	void _cbPairingEvent(NetResult res)
	{
		// A value of -1 means the town welcome script is left unchanged.
		if (AScomp.toInt(res.data["changeTownWelcome"]) != -1)
		{
			_areaProfile.changeWelcomeScriptId(AScomp.toInt(res.data["changeTownWelcome"]));
		}
	}

	protected override void _initEvent()
	{
		// The base class binds its own handlers first; _releaseEvent reverses this by unbinding
		// these before calling the base.
		base._initEvent();

		// Pairing results from scripts are routed to _cbPairingEvent until _releaseEvent clears
		// the callback.
		EventScriptManager.getInstance().setPairingCallback(_cbPairingEvent);

		//エリア移動イベント
		EventScriptManager.getInstance().registerExternalCommandCallBack(267,_cbChangeArea);
		EventScriptManager.getInstance().registerExternalCommandCallBack(251,_cbAreaMapRouteButtonOn);
		EventScriptManager.getInstance().registerExternalCommandCallBack(252,_cbAreaMapRouteButtonOff);
		EventScriptManager.getInstance().registerExternalCommandCallBack(253,_cbAreaMapRouteButtonOnlyOn);
		EventScriptManager.getInstance().registerExternalCommandCallBack(254,_cbAreaMapRouteButtonOnlyOff);
		EventScriptManager.getInstance().registerExternalCommandCallBack(255,_cbAreaMapBaseButtonOn);
		EventScriptManager.getInstance().registerExternalCommandCallBack(256,_cbAreaMapBaseButtonOff);
		EventScriptManager.getInstance().registerExternalCommandCallBack(257,_cbAreaMapDispNamePlate);
		EventScriptManager.getInstance().registerExternalCommandCallBack(258,_cbAreaMapChangeCampName);
		EventScriptManager.getInstance().registerExternalCommandCallBack(259,_cbAreaMapJumpBattleJourney);
		EventScriptManager.getInstance().registerExternalCommandCallBack(260,_cbAreaMapenableBGM);
		EventScriptManager.getInstance().registerExternalCommandCallBack(261,_cbAreaMapDispCarriage);
		EventScriptManager.getInstance().registerExternalCommandCallBack(262,_cbAreaMapCarriageIcon);
		EventScriptManager.getInstance().registerExternalCommandCallBack(263,_cbAreaMapCarriageIconAnime);
		EventScriptManager.getInstance().registerExternalCommandCallBack(264,_cbAreaMapMoveFieldSe);
		EventScriptManager.getInstance().registerExternalCommandCallBack(265,_cbAreaMapDispMenu);
		EventScriptManager.getInstance().registerExternalCommandCallBack(268,_cbAreaMapSetMoveHelpMessage);
		EventScriptManager.getInstance().registerExternalCommandCallBack(269,_cbAreaMapCampNameDisp);
		EventScriptManager.getInstance().registerExternalCommandCallBack(270,_cbAreaMapEnableArrivelMessage);
		EventScriptManager.getInstance().registerExternalCommandCallBack(271,_cbAreaMapTownInMessage);
		EventScriptManager.getInstance().registerExternalCommandCallBack(272,_cbAreaMapOpenRoadCamp);
		EventScriptManager.getInstance().registerExternalCommandCallBack(273,_cbAreaMapDispOffCamp);
		EventScriptManager.getInstance().registerExternalCommandCallBack(275,_cbAreaMapOpenCamp);
		EventScriptManager.getInstance().registerExternalCommandCallBack(276,_cbAreaMapOpenDungeon);
		EventScriptManager.getInstance().registerExternalCommandCallBack(289,_cbAreaMapSetPosOnOpenedDungeon);
		EventScriptManager.getInstance().registerExternalCommandCallBack(274,_cbAreaMapOpenCapiton);
		EventScriptManager.getInstance().registerExternalCommandCallBack(277,_cbAreaMapMoveCamp);
		EventScriptManager.getInstance().registerExternalCommandCallBack(278,_cbAreaMapMoveDungeon);
		EventScriptManager.getInstance().registerExternalCommandCallBack(279,_cbAreaMapChangeCameraLimit);
		EventScriptManager.getInstance().registerExternalCommandCallBack(280,_cbAreaMapFacilitiesOut);
		EventScriptManager.getInstance().registerExternalCommandCallBack(266, _cbAreaMapChangeDispStamina);
		EventScriptManager.getInstance().registerExternalCommandCallBack(283, _cbAreaMapTownIn);
		EventScriptManager.getInstance().registerExternalCommandCallBack(284, _cbAreaMapTownBgEnable);
		EventScriptManager.getInstance().registerExternalCommandCallBack(285, _cbAreaMapWingMove);
		EventScriptManager.getInstance().registerExternalCommandCallBack(286, _cbAreaMapPortalMove);
		EventScriptManager.getInstance().registerExternalCommandCallBack(287, _cbAreaMapChangeCamp);
		EventScriptManager.getInstance().registerExternalCommandCallBack(288, _cbAreaMapToolSellEnable);
		EventScriptManager.getInstance().registerExternalCommandCallBack(290, _cbAreaMapGetAreaType);
		EventScriptManager.getInstance().registerExternalCommandCallBack(291, _cbAreaMapGetAreaId);
		EventScriptManager.getInstance().registerExternalCommandCallBack(292, _cbAreaMapGetBaseId);
		EventScriptManager.getInstance().registerExternalCommandCallBack(293, _cbAreaMapIsPerson);
		EventScriptManager.getInstance().registerExternalCommandCallBack(294, _cbAreaBossBattle);
		EventScriptManager.getInstance().registerExternalCommandCallBack(295, _cbAreaBossBattleDirect);
		EventScriptManager.getInstance().registerExternalCommandCallBack(296, _cbAreaMapAnimeGimik);
		EventScriptManager.getInstance().registerExternalCommandCallBack(297, _cbAreaMapSetGimik);
		EventScriptManager.getInstance().registerExternalCommandCallBack(298, _cbAreaMapRouteBoss);
		EventScriptManager.getInstance().registerExternalCommandCallBack(299, _cbAreaMapSetPosRouteBoss);
		EventScriptManager.getInstance().registerExternalCommandCallBack(300, _cbAreaMapSetDestination);
		EventScriptManager.getInstance().registerExternalCommandCallBack(301, _cbAreaMapStartPhase);
		EventScriptManager.getInstance().registerExternalCommandCallBack(303, _cbAreaMapDojoCancel);
		EventScriptManager.getInstance().registerExternalCommandCallBack(304, _cbAreaMapChangeCampIcon);
		EventScriptManager.getInstance().registerExternalCommandCallBack(305, _cbAreaMapSetMonsterInCamp);
		EventScriptManager.getInstance().registerExternalCommandCallBack(306, _cbAreaMapResetMonsterInCamp);
		EventScriptManager.getInstance().registerExternalCommandCallBack(307, _cbAreaMapIgnoreEventAreaMapStart);
		// 3209 エリアマップ上にポータルを追加する
		EventScriptManager.getInstance().registerExternalCommandCallBack(325, _cbAreaMapSetExtraIcon);
		// 3210 設定したポータルアイコンを表示する
		EventScriptManager.getInstance().registerExternalCommandCallBack(326, _cbAreaMapDispExtraIcon);
		// 3211 設定したポータルアイコンに移動する
		EventScriptManager.getInstance().registerExternalCommandCallBack(327, _cbAreaMapMoveExtraIcon);
		// 3212 設定したポータルアイコンのアニメーションをプレイする
		EventScriptManager.getInstance().registerExternalCommandCallBack(328, _cbAreaMapAnimeExtraIcon);
		// 3004	エリアマップに宝箱を設置する
		EventScriptManager.getInstance().registerExternalCommandCallBack(335, _cbAreaMapSetTreasureBox);
		// 3005	エリアマップの宝箱を開ける
		EventScriptManager.getInstance().registerExternalCommandCallBack(336, _cbAreaMapOpenTreasureBox);
		//ステータスバー表示  3902
		//ステータスバー非表示  3903
		EventScriptManager.getInstance().registerExternalCommandCallBack(308, _cbAreaMapVisibleStatusBar);

		EventScriptManager.getInstance().registerExternalCommandCallBack(309, _cbItemShopAddBuyItem);
		EventScriptManager.getInstance().registerExternalCommandCallBack(310, _cbItemShopDelBuyItem);
		// 2173 ItemShopのリストを表示する
		EventScriptManager.getInstance().registerExternalCommandCallBack(311, _cbItemShopListShow);
		// 2703 ItemShopのリストを非表示にする
		EventScriptManager.getInstance().registerExternalCommandCallBack(312, _cbItemShopListClose);
	}


	protected override void _releaseEvent()
	{
		// The pairing callback is cleared first so no script result reaches this map after release
		// begins.
		EventScriptManager.getInstance().setPairingCallback(null);

		//エリア移動イベント
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(267);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(251);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(252);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(253);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(254);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(255);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(256);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(257);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(258);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(259);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(260);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(261);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(262);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(263);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(264);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(265);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(268);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(269);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(270);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(271);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(272);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(273);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(275);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(276);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(289);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(274);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(277);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(278);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(279);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(280);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(266);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(283);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(284);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(285);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(286);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(287);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(288);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(290);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(291);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(292);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(293);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(294);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(295);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(296);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(297);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(298);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(299);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(300);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(301);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(302);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(303);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(304);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(305);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(306);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(307);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(325);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(326);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(327);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(328);
		// 3004	エリアマップに宝箱を設置する
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(335);
		// 3005	エリアマップの宝箱を開ける
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(336);
		//ステータスバー表示、非表示
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(308);

		EventScriptManager.getInstance().unregisterExternalCommandCallBack(309);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(310);
		// 2173 ItemShopのリストを表示する
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(311);
		// 2703 ItemShopのリストを非表示にする
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(312);

		// The base release runs last, the reverse of the order used in _initEvent.
		base._releaseEvent();

	}

	///
	// 3102	ダンジョンに移動する
	// context: 半角数字５桁。0x0000AAAA（事典ID）
	//   A: ダイレクト移動先のバトルジャーニーのダンジョンID。(DungeonSpecがない場合もあるため事典ID直指定)
	///
	protected override EventScriptReturnObject _cbChangeArea(ArrayList aParam)
	{
		// The step is taken first and then _phase is forced to the event phase, so the map stays
		// in script mode until _exitEventScript runs case 3 and steps to PHASE_FADE_OUT.
		_step(PHASE_AREA_MOVE, true);
		_prevPhase = 10;
		_phase = PHASE_EVENT_SCRIPT;
		AsSoundManager.getInstance().playSe(33, 1.0f, 2, 0);
		_scriptEndCall = 3;
		return null;
	}
	
	///
	// ダンジョンへ強制移動する
	// context:半角数字５桁。0x0000AABB（ダンジョンのＩＤ[事典ＩＤ]）
	// 注：ピコッっいてバトルジャーニーに移動する。
	///
	protected EventScriptReturnObject _cbAreaBossBattle(ArrayList aParam)
	{
		// ボス移動開始しますよ
		_bossMoveCampId = -1;
		// A camp id of -1 makes _exitEventScript choose PHASE_BOSS_START rather than phase 60.
		_scriptEndCall = 4;

		ProfileSystem.m_profileBattle.m_bNextParadeAccelerateForceOff = true;
		return null;
	}

	///
	// ダンジョンへ強制移動する 4372
	// context:数値 (移動先キャンプのbase_id)
	// context:数値 (移動先に移動前のエリアのboss_idが存在し移動先のキャンプが不明な場合に強制移動を行うエフェクト表示タイミングを自らのゲーム開始[EVENT_AREA_MAP_START]から設定するときに使用する)
	///
	protected EventScriptReturnObject _cbAreaBossBattleDirect(ArrayList aParam)
	{
		// The first parameter is taken as the target camp's base id; any value other than -1 makes
		// _exitEventScript step to phase 60.
		_bossMoveCampId = AScomp.toInt(aParam[0]);
		_scriptEndCall = 4;

		ProfileSystem.m_profileBattle.m_bNextParadeAccelerateForceOff = true;
		return null;
	}

	bool _areaSetEventMode() 
	{
		// The current button state is pushed before buttons are disabled. _areaExitEventMode pops
		// it and re-enables buttons only when the map is back in PHASE_EXEC.
		ButtonManager.getInstance().push();
		_enableButton(false);
		return false;
	}

	void _areaExitEventMode() 
	{
		ButtonManager.getInstance().pop();
		if (_phase == PHASE_EXEC)
		{
			_enableButton(true);
		}
	}

	void _wakeUpScript()
	{
		EventScriptManager.getInstance().wakeup(null);
	}

	void _ebableAreaCampInfoButton(bool bEnable)
	{
		// Towns (type 1) other than the one the user stands in get their info button toggled. Each
		// such id must have a type-0 icon that is an AreaCampTown.
		foreach(AreaCampProfile profile in _areaProfile.m_aCamp)
		{
			if (profile.m_id != ProfileSystem.m_profileUser.m_baseId &&
				profile.m_type == 1)
			{
				AreaCampTown camptown = _getAreaIconAsIdType(profile.m_id, 0) as AreaCampTown;
				camptown.enableInfoButton(bEnable);
			}
		}
	}

	// 解放済みのカンパ
	ArrayList _getConnectCamp(int id, ArrayList aIgnore)
	{
		// A depth-first search from id to the nearest bases flagged m_bCamp. aIgnore is shared and
		// grows across the recursion, so cycles end and each id is visited once. For example, with
		// A leading to B (camp) and to C, and C leading to B, the result is [B]: B is ignored by
		// the time C is searched. The caller must pass a non-null list. If id itself is a camp, it
		// is returned alone.
		AreaCampProfile profile = _getCampProfile(id);

		if (profile.m_bCamp)
		{
            aIgnore.Add(profile.m_id);
            return new ArrayList { profile.m_id };
		}
		else
		{
            aIgnore.Add(profile.m_id);

			ArrayList aCamp = new ArrayList();
			foreach(AreaCampConnectProfile connect in profile.m_aConnect)
			{
				if (AScomp.indexOf(aIgnore, connect.m_id) == -1)
				{
					aCamp.AddRange(_getConnectCamp(connect.m_id, aIgnore));
				}
			}
			return aCamp;
		}
	}

	/// <summary>
	/// Hides the arrow from the current camp toward the destination's base and also disables other
	/// towns' info buttons; the Only variants below leave info buttons untouched.
	/// </summary>
	EventScriptReturnObject _cbAreaMapRouteButtonOff(ArrayList aParam)
	{
		PlaceSpec destPlace =  PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));

		{
			AreaCamp camp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
			camp.enableArrowButton(false, destPlace.baseId);
			_ebableAreaCampInfoButton(false);
		}
		return null;
	}

	EventScriptReturnObject _cbAreaMapRouteButtonOn(ArrayList aParam)
	{
		PlaceSpec destPlace =  PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));

		{
			AreaCamp camp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
			camp.enableArrowButton(true, destPlace.baseId);
			_ebableAreaCampInfoButton(true);
		}
		return null;
	}
	EventScriptReturnObject _cbAreaMapRouteButtonOnlyOff(ArrayList aParam)
	{
		PlaceSpec destPlace =  PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));

		{
			AreaCamp camp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
			camp.enableArrowButton(false, destPlace.baseId);
		}
		return null;
	}
	EventScriptReturnObject _cbAreaMapRouteButtonOnlyOn(ArrayList aParam)
	{
		PlaceSpec destPlace =  PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));

		{
			AreaCamp camp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
			camp.enableArrowButton(true, destPlace.baseId);
		}
		return null;
	}


	EventScriptReturnObject _cbAreaMapBaseButtonOff(ArrayList aParam)
	{
		{
			// The camp at the user's current base must be a type-0 AreaCamp icon, as in each
			// button callback here.
			AreaCamp camp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
			camp.enableCampButton(false);
		}
		return null;
	}

	EventScriptReturnObject _cbAreaMapBaseButtonOn(ArrayList aParam)
	{
		{
			AreaCamp camp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;
			camp.enableCampButton(true);
		}
		return null;
	}

	// 3112	カンパ・タウンの名前を表示する
	// DataType:数値[0 or 1]0:カンパ,1:タウン
	EventScriptReturnObject _cbAreaMapDispNamePlate(ArrayList aParam)
	{
		// The second parameter shows the plate only when it is exactly 1; any other value hides
		// it. Places outside the user's area are ignored.
		int placeId = AScomp.toInt(aParam[0]);
		int bDisp = AScomp.toInt(aParam[1]);
		PlaceSpec place = PlaceSpec.getSpecFromId(placeId);

		if (place.isArea(ProfileSystem.m_profileUser.m_placeSpec))
		{
			AreaCamp camp = _getAreaIconAsIdType(place.baseId, 0) as AreaCamp;
			camp.visibleName((bDisp == 1));
		}
		return null;
	}

	// 3113	カンパ・タウンの名前を切り替える
	// DataType:数値[0 or 1]0:カンパ,1:タウン
	EventScriptReturnObject _cbAreaMapChangeCampName(ArrayList aParam)
	{
		// Every icon of type 0 or 1 whose id matches the place's base is renamed, and the current
		// camp's arrow toward that base gets the same label from the second parameter.
		int placeId = AScomp.toInt(aParam[0]);
		PlaceSpec place = PlaceSpec.getSpecFromId(placeId);

		if (place.isArea(ProfileSystem.m_profileUser.m_placeSpec))
		{
			AreaCamp camp = _getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0) as AreaCamp;

			foreach(AreaIconBase icon in _aIcon)
			{
				if (icon.m_id == place.baseId)
				{
					if (icon.m_iconType == 0 || icon.m_iconType == 1)
					{
						AreaSymbol symbol = icon as AreaSymbol;
						symbol.changeName(((string)aParam[1]));
						camp.changeArrowName(place.baseId, ((string)aParam[1]));
					}
				}
			}
		}
		return null;
	}
	// 3213	バトルジャーニー画面へ遷移する
	// Table:数値占領地place_id
	EventScriptReturnObject _cbAreaMapJumpBattleJourney(ArrayList aParam)
	{
		// The same pattern as _cbChangeArea applies: step to PHASE_FADE_OUT now, but stay in the
		// event phase until the script ends, then go on to PROCESS_ID_BATTLE_JOURNEY.
		_step(PHASE_FADE_OUT, true);
		_prevPhase = 10;
		_phase = PHASE_EVENT_SCRIPT;

		// The target base is recorded in the profile; if it has an icon on this map, the carriage
		// also moves along the course toward it.
		PlaceSpec place = PlaceSpec.getSpecFromId(AScomp.toInt(aParam[0]));
		ProfileSystem.m_profileUser.m_toBaseId = place.baseId;
        AreaIconBase icon = _getAreaIconAsIdType(place.baseId, 0);
        if (icon != null)
        {
            _moveCource(icon);
        }

		// After the fade-out, control passes to the battle journey process instead of the area
		// map.
		_nextProcess = PROCESS_ID_BATTLE_JOURNEY;
		_scriptEndCall = 3;

		ProfileSystem.m_profileBattle.m_bNextParadeAccelerateForceOff = true;
		return null;
	}

	EventScriptReturnObject _cbAreaMapSetMoveHelpMessage(ArrayList aParam)
	{
		// The first parameter must be a string, since it is cast directly.
		_changeAreaMenuText((string)aParam[0]);
		return null;
	}

	///
	// 3510 到着演出メッセージ表示する
	// context:数値 0:表示しない 1:表示する , format:ブール
	///
	EventScriptReturnObject _cbAreaMapEnableArrivelMessage(ArrayList aParam)
	{
		// 主人公が移動したら表示する
		_bArribalMessage = (AScomp.toInt(aParam[0]) != 0);

		return null;
	}

	///
	// 3511 街に移動したら表示するメッセージを設定する
	// context:数値ＣＳＶのリソースＩＤ＋行数２桁。XXXXXYY(ＣＳＶリソースＩＤ＋行番号。上位５桁ＣＳＶリソースＩＤ、下位２桁行数)
	///
	EventScriptReturnObject _cbAreaMapTownInMessage(ArrayList aParam)
	{
		// 主人公が移動したら表示する
        AreaMapCityMenu.g_townInCharId = AScomp.toInt(aParam[0]);
        // The character id and message are stored in static fields of AreaMapCityMenu, so they
        // outlast this map and can be read when a town is entered.
        AreaMapCityMenu.g_townInMessage = EventScriptManager.getInstance().convertParamToMessage((string)aParam[1]);

		return null;
	}
}
