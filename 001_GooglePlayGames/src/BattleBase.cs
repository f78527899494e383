/*
 * Runs one battle as a step machine driven once per frame, from the start request through loading,
 * initialization, live play, end, results and fade-out. _setStep runs a step's one-time entry
 * method only when the step changes, and control() calls the matching per-step method every frame
 * before it updates the shared managers, depth sorting, background and UI. The managers share one
 * BattleParam and one PriorityBattle layer stack. Events they raise come back here as callbacks,
 * which queue death and critical effects, add up gold and items, and spawn called or split
 * monsters. A counted pause system keeps user, system, bulletin-board and instant pauses balanced.
 * Release tears the UI down first and the managers after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;
/// <summary>
/// Base battle process; subclasses fill in the empty virtual hooks (_load, _exec, _checkGameEnd,
/// _gameEnd, the result steps) while this class owns setup, per-frame updating, pausing and
/// teardown.
/// </summary>
public class BattleBase : ProcessBase
{
	/// <summary>
	/// Step ids passed to _setStep. They are not contiguous, so a step's order comes from which
	/// method calls _setStep next, not from the numbers.
	/// </summary>
	public const int	STEP_NONE						= 0;
	public const int	STEP_RECIEVE					= 1;				//受信待ち
	public const int	STEP_LOADING					= 2;				//ローディング
	public const int	STEP_INITIALIZE					= 3;				//初期化
	public const int	STEP_START						= 10;				//実行前動作
	public const int	STEP_EXEC						= 14;				//実行
	public const int	STEP_END_WAIT					= 29;				//終了(終了待ち)
	public const int	STEP_GAME_END					= 30;				//終了
	public const int	STEP_RESUME_END					= 31;				//終了(集計画面前対応用)
	public const int	STEP_RESULT						= 40;				//集計
	public const int	STEP_FADE_OUT					= 41;				//次画面へ
	public const int	STEP_DONE						= 50;				//完了

	/// <summary>
	/// Outcome codes for a battle result.
	/// </summary>
	public const int	RESULT_NONE						= 0;				//未決定
	public const int	RESULT_SUCCESS					= 1;				//成功(アイテム情報を取得可)
	public const int	RESULT_FAILED					= 2;				//失敗(アイテム情報を取得可)

	protected const string _NEXT_BTN_SWF 				= "UI_OneButton.swf";

	/// <summary>
	/// Shared layer container. It is handed to BattleParam, BGManager and the UI, and later added
	/// as a child so every layer draws in front of what this object already holds.
	/// </summary>
	protected PriorityBattle	_priority						= null;

	protected BGManager			_bgManager						= null;
	protected EffectManager		_effectManager					= null;
	protected DirectManager		_directManager					= null;
	protected ItemManager		_itemManager					= null;
	protected FieldManager		_fieldManager					= null;
	protected BattleParam		_battleParam					= null;
	protected CreatureManager	_creatureManager				= null;	//モンスター一覧

	/// <summary>
	/// Current step. control() dispatches on it each frame, and _setStep only reacts when the new
	/// value differs from it.
	/// </summary>
	protected int				_phase							= STEP_NONE;

	protected bool				_bEventMode						= false;	//イベント中か
	protected bool				_bTargetCursorHideByEvent		= false;	//イベントのためターゲットカーソルを非表示にしているか
	protected bool				_bEventCameraStop				= false;	//イベント開始時に操作カメラがゲームを操作することを止める
																			// 一度セットしたらイベント自体が終わるまで解除されることはない(ここでは)

	protected bool				_bBattleStop					= false;


	protected bool				_bPauseAccept					= false;	//ポーズの受付を開始/終了させる
	protected int				_pauseCount						= 0;		//ポーズカウント
	protected int				_systemPauseCount				= 0;		//システムポーズカウント

	protected EffectOneMc		_effectCaption					= null;
	protected DirectDeadMonster	_directDeadMonster				= null;
	protected DirectCriticalMonster		_directCriticalMonster	= null;
	protected DirectCriticalDeadMonster	_directCriticalDeadMonster = null;

	protected MovieClip			_nextBtnMc						= null;		//次へボタン
	protected InOutWnd			_nextWnd						= null;		//次へウィンドウ
	/// <summary>
	/// Screen position given to the "next" button when _stepInitialize creates it.
	/// </summary>
	protected static AsPoint	_NEXT_BTN_POS					= new AsPoint(512, 500);

	protected bool				_bBgScaleOff					= false;

	protected BattlePauseMenu	_pauseMenu						= null;
	protected BattleGoldDisp	_goldDisp						= null;
	protected BattleLogDisp		_logDisp						= null;
	protected HpAlmostCommand	_hpAlmostCommand				= null;

	/// <summary>
	/// Pools of monster profiles used by _addMonsBySkill when a skill calls or splits a monster;
	/// each match is removed from the pool as it is used.
	/// </summary>
	protected ArrayList			_aCallMonster					= null;
	protected ArrayList			_aSplitMonster					= null;
	protected ArrayList			_aFieldObject					= null;

	protected BattleRingStrategy	_battleRingStrategy			= null;
	protected bool				_bMonsterDrag					= false;
	/// <summary>
	/// Enables keyboard handling; set true when STEP_EXEC begins and false in _endStopGame.
	/// </summary>
	bool							_bKeyboard					= false;
	protected bool				_bInstantPause					= false;
	/// <summary>
	/// Frames left on an instant pause; _controlInstantPause counts it down and releases the pause
	/// at zero or below.
	/// </summary>
	protected int				_instantPauseFrame				= 0;

	// BBS
	protected int				_bbsPauseCount					= 0;


	/// <summary>
	/// Because the constructor calls the virtual _createBattleParam and _setStep, a subclass's
	/// overrides of these run before that subclass's own constructor body does.
	/// </summary>
	public BattleBase() {
		ButtonManager.getInstance().enable(true);

		_bPauseAccept		= false;
		_pauseCount			= 0;
		_systemPauseCount	= 0;

		_aFieldObject = new ArrayList();

		_priority = new PriorityBattle();

		// _battleParam must exist before any step runs, because step and pause code use it without
		// checking for null.
		_createBattleParam();

		ProcessMain p = ProcessMain.getInstance();
		p.addEventListener(AppEvent.APPEVENT_OPTION_WND_START_OPEN,		_onOptWndStartOpen);
		p.addEventListener(AppEvent.APPEVENT_OPTION_WND_END_CLOSE,		_onOptWndEndClose);
		p.addEventListener(AppEvent.APPEVENT_BATTLE_OPTION_WND_START_OPEN,	_onBattleOptWndStartOpen);
		p.addEventListener(AppEvent.APPEVENT_BATTLE_OPTION_WND_END_CLOSE,	_onBattleOptWndEndClose);


		TargetCursor.getInstance().setCharCursorVisible(true, TargetCursor.USER_APP_ID.BASE);

		// Parade speed comes from the saved setting (2 when accelerated, otherwise 1). A one-shot
		// force-off flag overrides it back to 1 and is cleared so it only affects this battle.
		ProfileSystem.m_profileBattle.setParadeAccelerate(SavedSetting.getInstance().m_bParadeAccelerated ? 2 : 1);
		if (ProfileSystem.m_profileBattle.m_bNextParadeAccelerateForceOff) {
			ProfileSystem.m_profileBattle.m_bNextParadeAccelerateForceOff = false;
			ProfileSystem.m_profileBattle.setParadeAccelerate(1);
		}

		// Entering STEP_RECIEVE calls _stepRecieve. With the base _requestNetTaskBattleStart
		// returning true, that moves straight on to STEP_LOADING inside this constructor.
		_setStep(STEP_RECIEVE);
	}

	/// <summary>
	/// Monster list used by the battle; subclasses can override it to supply a list received for
	/// this specific battle.
	/// </summary>
	virtual protected ArrayList		m_aMonsterList {	// モンスター一覧
		get { return ProfileSystem.m_profileUser.m_aMonsterList; }	//個別に必要があれば戦闘内容に応じて受信して変数にセットしておく
	}

	virtual protected ArrayList		m_aCarriageMons {	// 同行モンスター（荷台の者）
		get { return ProfileSystem.m_profileUser.m_aPartyMonster; }
	}

	//派生クラスで生成を行う
	virtual protected void	_createBattleParam() {	//パラメータクラスを生成
		// Subclasses override this to build a specialised parameter object sharing the same
		// _priority.
		_battleParam = new BattleParam(_priority);	//わざと派生へ
	}

	/// <summary>
	/// Teardown order: mouse callbacks and field objects go first, then the battle parameters, then
	/// the app-level option window listeners added in the constructor. The target cursor is reset
	/// next, then every manager and UI part in _removeClass, then the event script caches.
	/// Detaching from the parent comes last.
	/// </summary>
	override public void	release() {
		base.release();

		InputManager.getInstance().delMouseCallback(this);

		foreach(FieldObject fieldObj in _aFieldObject) {
			fieldObj.release();
		}

		_aFieldObject = null;

		if(_battleParam != null) {
			_battleParam.release();
			_battleParam = null;
		}

		{
			ProcessMain p = ProcessMain.getInstance();
			p.removeEventListener(AppEvent.APPEVENT_OPTION_WND_START_OPEN,	_onOptWndStartOpen);
			p.removeEventListener(AppEvent.APPEVENT_OPTION_WND_END_CLOSE,		_onOptWndEndClose);
			p.removeEventListener(AppEvent.APPEVENT_BATTLE_OPTION_WND_START_OPEN,	_onBattleOptWndStartOpen);
			p.removeEventListener(AppEvent.APPEVENT_BATTLE_OPTION_WND_END_CLOSE,	_onBattleOptWndEndClose);
		}

		TargetCursor.getInstance().setPickupObject(null, TargetCursor.USER_APP_ID.BASE, true, null);
		TargetCursor.getInstance().setCatchStandby(false, TargetCursor.USER_APP_ID.BASE);


		_removeClass();

		_teardownEventSystem();

		ButtonManager.getInstance().SetCallback(null, null, null, false);

		if(parent != null) {
			parent.removeChild(this);
		}
	}

	override public int m_nextProcessId {
		get { return 6; }
	}

	//リムーブ
	virtual protected void	_removeClass() {
		// UI parts are released before the managers they were built from (creature manager, battle
		// param, priority layers).
		_releaseUi();

		if(_creatureManager != null) {
			_creatureManager.release();
			if(_creatureManager.parent != null) { _creatureManager.parent.removeChild(_creatureManager); }
		}
		_creatureManager = null;

		if(_fieldManager != null) {
			_fieldManager.release();
		}
		_fieldManager = null;

		if(_itemManager != null) {
			_itemManager.release();
		}
		_itemManager = null;

		if(_directManager != null) {
			_directManager.release();
		}
		_directManager = null;

		if(_effectManager != null) {
			_effectManager.release();
		}
		_effectManager = null;

		if(_bgManager != null) {
			_bgManager.release();
		}
		_bgManager = null;

		if(_priority != null) {
			_priority.release();
		}
		_priority = null;

		TargetCursor.getInstance().resetPosition();

		//実行条件マネージャのデータクリア
		ConditionDataManager.getInstance().release();
	}

	//コントロール
	virtual protected void	_setStep(int phase) {
		// Entry actions run only on a real change, so calling _setStep with the current step does
		// nothing. Entry methods may call _setStep themselves, which chains steps within a single
		// call.
		if(_phase != phase) {
			_phase = phase;

			switch(_phase) {
			case STEP_RECIEVE:		_stepRecieve();			break;
			case STEP_LOADING:		_stepLoading();			break;
			case STEP_INITIALIZE:	_stepInitialize();		break;
			case STEP_START:		_stepStart();			break;
			case STEP_EXEC:			_stepExec();			break;
			case STEP_END_WAIT:		_stepEndWait();			break;
			case STEP_GAME_END:		_stepGameEnd();			break;
			case STEP_RESUME_END:	_stepResumeEnd();		break;
			case STEP_RESULT:		_stepResult();			break;
			case STEP_FADE_OUT:		_stepFadeOut();			break;
			case STEP_DONE:			_stepDone();			break;
			}
		}
	}

	/// <summary>
	/// Step-specific logic runs first. STEP_DONE returns false at once and skips all later updates.
	/// </summary>
	override public bool	control() {
		switch(_phase) {
		case STEP_RECIEVE:		_controlRecieve();			break;
		case STEP_LOADING:		_controlLoading();			break;
		case STEP_INITIALIZE:	_controlInitialize();		break;
		case STEP_START:		_controlStart();			break;
		case STEP_EXEC:			_controlExec();				break;
		case STEP_END_WAIT:		_controlEndWait();			break;
		case STEP_GAME_END:		_controlGameEnd();			break;
		case STEP_RESUME_END:	_controlResumeEnd();		break;
		case STEP_RESULT:		_controlResult();			break;
		case STEP_FADE_OUT:		_controlFadeOut();			break;
		case STEP_DONE:			return false;
		}


		// Manager updates wait until _creatureManager exists, which happens in _stepInitialize.
		// Before that, only the background, UI and frame timing are updated.
		if(_creatureManager != null) {
			_battleParam.control();

			_creatureManager.control();
			_itemManager.control(_creatureManager.getCreatures(0), _creatureManager.getCarriage());
			_effectManager.control();


			_effectManager.adjustScrollObject(_battleParam.m_bgInfo);


			_controlInstantPause();


			_directControl();
			_battleParam.m_bDirectPause = _directManager.isPauseMode();

			// Creatures, field objects and items are merged into one list so the depth field can
			// z-sort and draw them together each frame.
			ArrayList list = _creatureManager.getCreatureList();
			list.AddRange(_aFieldObject);
			list.AddRange(_itemManager.getItemList());


			_battleParam.m_depthField.zSortAndDraw(list);

			foreach(FieldObject fieldObj in _aFieldObject) {
				fieldObj.control();
			}
		}

		if(_bgManager != null) {
			_bgManager.control();
		}

		_controlUi();

		// Called on every frame, in every step except STEP_DONE.
		_controlCheckFps();

		return true;
	}

	/// <summary>
	/// Timing sample state for _controlCheckFps: start time of the current window, smallest
	/// per-call average seen so far (starting at 90), and calls counted in the window.
	/// </summary>
	protected double		_fpsTime	= new AsDate().getTime();
	protected double		_fps		= 90.0;
	protected int			_fpsCount	= 0;
	/// <summary>
	/// Every 100 calls, divides the time elapsed since the window began by 100 and keeps the
	/// smaller of that average and the stored value. It then starts a new window. For example, 1500
	/// time units over 100 calls gives 15, which replaces 90.
	/// </summary>
	protected void	_controlCheckFps() {
		//90fpsか調査
		_fpsCount++;
		if(_fpsCount == 100) {
			AsDate t = new AsDate();

			// The average is computed in the units returned by AsDate.getTime; the smallest value
			// seen is kept, not the latest one.
			float nowFps = ((float) (t.getTime() - _fpsTime)) / _fpsCount;
			if(_fps > nowFps) { _fps = nowFps; }
			_fpsTime = t.getTime();
			_fpsCount = 0;
		}
	}

	//受信待ち
	virtual protected void	_stepRecieve() {
		// If the start request does not finish synchronously, the step stays at STEP_RECIEVE. A
		// subclass must then advance it later, for example from _controlRecieve.
		if(_requestNetTaskBattleStart()) {
			_setStep(STEP_LOADING);
		}
	}
	virtual protected void	_controlRecieve() {}

	/// <summary>
	/// The base class needs no network exchange before loading, so it reports success at once.
	/// </summary>
	virtual protected bool	_requestNetTaskBattleStart() {
		return true;
	}

	/// <summary>
	/// Builds a new array on every access. Battle files for the current party monsters come first,
	/// followed by the fixed list of shared UI, sound, effect and parameter files.
	/// </summary>
	public static string[] m_aPreloadFileName {
		get {
			string[] aPreloadFileName = {
				"Event/Chr/Hand.swf",
				"UserInterface/UI_BriefingWindow.swf",
				//sound
				"se/SE_ARROW.akb",
				"se/SE_ATTACK_ENEMY.akb",
				"se/SE_ATTACK_PLAYER.akb",
				"se/SE_BOARD_ROTATE.akb",
				"se/SE_DAMAGE_ENEMY.akb",
				"se/SE_DAMAGE_ENEMY2.akb",
				"se/SE_DAMAGE_PLAYER.akb",
				"se/SE_DAMAGE_PLAYER2.akb",
				"se/SE_DASH.akb",
				"se/SE_DOWN.akb",
				"se/SE_ENCHANT.akb",
				"se/SE_ENCHANT2.akb",
				"se/SE_ENCOUNT.akb",
				"se/SE_EQUEST_INFO_OPEN.akb",
				"se/SE_ESCAPE_ENEMY.akb",
				"se/SE_EXP_UP.akb",
				"se/SE_GOLD_DROP.akb",
				"se/SE_GOLD_GET.akb",
				"se/SE_GRAB_END.akb",
				"se/SE_GRAB_START.akb",
				"se/SE_HAPPY.akb",
				"se/SE_HEAL.akb",
				"se/SE_HOMETA.akb",
				"se/SE_HOMETE.akb",
				"se/SE_INTENSIVE.akb",
				"se/SE_ITEM_GET.akb",
				"se/SE_MAGIC_BARRETT.akb",
				"se/SE_MISS_ENEMY.akb",
				"se/SE_MISS_PLAYER.akb",
				"se/SE_OPEN_TREASURE.akb",
				"se/SE_PARALYSIS.akb",
				"se/SE_POISON.akb",
				"se/SE_RESULT_COUNTUP.akb",
				"se/SE_RESULT_ITEM.akb",
				"se/SE_RESULT_MARK.akb",
				"se/SE_ROCKET_FINISH.akb",
				"se/SE_SKL_005.akb",
				"se/SE_SKL_030.akb",
				"se/SE_SKL_040.akb",
				"se/SE_SKL_043.akb",
				"se/SE_SKL_090.akb",
				"se/SE_SKL_188.akb",
				"se/SE_SLEEP.akb",
				"se/SE_TARGET.akb",
				"se/SE_TENSION.akb",
				"se/SE_TREASURE_DROP.akb",
				"se/SE_TREASURE_GET.akb",
				"se/SE_TS_RARE.akb",
				"se/SE_WANT_HERB.akb",
				"se/SE_WHISTLE.akb",
				//ui
				"UserInterface/UI_MonsIconProf.swf",
				"UserInterface/longtapMeter.swf",
				"Monster/kanoke.swf",
				"Effect/mystifyEffect.swf",
				"UserInterface/UI_SystemMenu.swf",
				"UserInterface/UI_Window.swf",

				//carriage
				"Carriage/carriage_avatar.swf",
				"Carriage/carriage_base.swf",
				"Carriage/carriage_normal.swf",

				//その他
				"parameter/condition.xml",


				//必須リソース
				"main/UI_monster_gauge.swf",
				"UserInterface/UI_ParadeMenu.swf",
				"UserInterface/UI_HUD.swf",

				//誰もが何度も使うエフェクトはここに入れておく
				"Effect/ParadeEffect.swf",
				"Caption/CaptionParadeTargetIcon.swf",
				"Caption/CaptionWaveMessage.swf",
				"Monster/MonsterShadow.png",
				"Caption/CaptionLevelUp.swf",
				"Effect/StateChange.swf",
				"Caption/CaptionCart.swf",
				"main/UI_OneButton.swf",
				"Caption/CaptionEncountMessage.swf",
				"Effect/SkillAreaEffect.swf",
				"Effect/RecoveryEffect.swf",
				"Effect/ReviveEffect.swf",
				"Effect/tensionuploopEffect.swf",
				"Effect/chantEffect.swf",

				"se/SE_EXCLAMATION.akb",
				"main/UI_OpenTreasureBox.swf",
				"main/UI_ItemGet.swf",
				"UserInterface/UI_result.swf",
				"item/gold.swf",
				"item/gold_big.swf",

				"UserInterface/UI_MonsGrowList.swf",
				"Monster/Hitokuibako.swf",
				"Caption/CaptionTreasureBoxIcon.swf",
				"Caption/CaptionQuestFailed.swf",
				"Caption/CaptionQuestRunAway.swf",

				"BattleFormation/BattleFormation.swf",

				"item/drop_item.swf",

				"Caption/CaptionParade.swf",

				"bgm/BGM_BATTLE.akb",
				"bgm/BGM_GAME_2.akb",

				"Effect/TraitEffect.swf",

				"parameter/QuestFailedTipsInfo.xml",
			};

			// Party monster files are listed ahead of the fixed names.
			List<string>		aPreload = MonsterCommon.makeBattleMonsterFileNameList(ProfileSystem.m_profileUser.m_aPartyMonster);
			aPreload.AddRange(aPreloadFileName);
			return aPreload.ToArray();
		}
	}

	/// <summary>
	/// Queues every resource the battle needs and starts event script bytecode loads.
	/// _controlLoading then waits for all of these, and for the background, before initializing.
	/// </summary>
	virtual protected void	_stepLoading() {
		_loadingTips();

		//ロード開始（プログレス表示を始める）

		ArrayList	uiList = new ArrayList();
		// Condition data, UI, hit and status effect files are always queued. The larger set below
		// is skipped while the tutorial resource flag is set.
		uiList.Add(ConditionDataManager.getRegistFileName());
		uiList.AddRange(_getUiRegisterFilePathAry());
		uiList.AddRange(EffectHit.getSwfPath());
		uiList.AddRange(EffectHomerun.getSwfPath());
		uiList.Add(MonsterOnStatus.getSwfPath());
		uiList.Add(BattleLogDisp.getSwfPath());
		uiList.Add(EffectTargetMarker.getSwfPath());
		uiList.Add(DirectParadeEncount.getSwfPath());
		uiList.Add(EffectMystify.getSwfPath());
		uiList.Add(MCMonster.getShadowImagePath());

		// Everything inside this branch is loaded only when the tutorial resource flag is off.
		if(!ResourceManager.getInstance().m_bTutorialResourceLoad) {
			uiList.AddRange(EffectLevelup.getSwfPath());
			uiList.AddRange(EffectPopupMessage.getSwfPath());
			uiList.AddRange(MCBattleMonster.getSwfPath());
			uiList.AddRange(CreatureCarriage.getSwfPath());
			uiList.Add("main/UI_OneButton.swf");
			uiList.AddRange(DirectQuestOutBreak.getSwfPath());
			uiList.AddRange(DirectQuestSplitMons.getSwfPath());
			uiList.AddRange(EffectReflect.getSwfPath());
			uiList.AddRange(EffectSkillBound.getSwfPath());
			uiList.Add(EffectHomete.getSwfPath());
			uiList.Add(EffectPraise.getSwfPath());
			uiList.Add(EffectHerbHeal.getSwfPath());
			uiList.Add(EffectRevive.getSwfPath());
			uiList.Add(EffectReviveSkill.getSwfPath());
			uiList.Add(EffectBadtemper.getSwfPath());
			uiList.Add(EffectTension.getSwfPath());
			uiList.Add(EffectMagicCritical.getSwfPath());
			uiList.AddRange(EffectChant.getSwfPath());
			uiList.AddRange(EffectHpMpHeal.getRegistFileNameArray());

			// Sound effect ids; each is turned into a bundle file name by
			// SoundData.selectSeBandleFileName and queued for loading.
			int[] aSound = {
				129, 23, 22, 52, 19, 20, 18, 21, 66, 134,
				26, 127, 27, 68, 39, 49, 135, 136, 35, 34,
				65, 38, 78, 141, 36, 29, 130, 128, 24, 25,
				132, 131, 32, 139, 31, 30, 142, 168, 175, 177,
				80, 213, 133, 118, 67, 28, 137, 124, 138, 53,
			};

			// These sound bundles and the file names below are loaded one at a time, separately
			// from the uiList batch.
			foreach(int i in aSound) {
				ResourceManager.getInstance().load(SoundData.selectSeBandleFileName(i));
			}

			{
				string[] aLoad = {
					"UserInterface/UI_MonsIconProf.swf",
					"UserInterface/longtapMeter.swf",
					"Monster/kanoke.swf",
					"Effect/mystifyEffect.swf",

					"UserInterface/UI_MonsIconProf.swf",
					"UserInterface/UI_SystemMenu.swf",

					"Carriage/carriage_avatar.swf",
					"Carriage/carriage_base.swf",
					"Carriage/carriage_normal.swf",
				};

				foreach(string s in aLoad) {
					ResourceManager.getInstance().load(s);
				}
			}
		}

		// The accumulated UI and effect list is queued as one batch.
		ResourceManager.getInstance().loadArray(uiList);

		AsSoundManager soundManager = AsSoundManager.getInstance();
		// Sound effect resources prepared for every battle; the second block below adds more only
		// outside the tutorial.
		soundManager.loadSeResource(18,		false);
		soundManager.loadSeResource(19,		false);
		soundManager.loadSeResource(20,		false);
		soundManager.loadSeResource(21,		false);
		soundManager.loadSeResource(22,		false);
		soundManager.loadSeResource(23,		false);
		soundManager.loadSeResource(24,		false);
		soundManager.loadSeResource(27,		false);
		soundManager.loadSeResource(30,		false);
		soundManager.loadSeResource(32,		false);
		soundManager.loadSeResource(34,		false);
		soundManager.loadSeResource(35,		false);
		soundManager.loadSeResource(36,		false);
		soundManager.loadSeResource(49,		false);
		soundManager.loadSeResource(66,		false);
		soundManager.loadSeResource(128,	false);
		soundManager.loadSeResource(135,	false);
		soundManager.loadSeResource(136,	false);
		soundManager.loadSeResource(138,	false);
		soundManager.loadSeResource(37,		false);

		// Same tutorial gate as above, applied to the extra sound effects.
		if(!ResourceManager.getInstance().m_bTutorialResourceLoad) {
			soundManager.loadSeResource(26,		false);
			soundManager.loadSeResource(127,	false);
			soundManager.loadSeResource(25,		false);
			soundManager.loadSeResource(28,		false);
			soundManager.loadSeResource(29,		false);
			soundManager.loadSeResource(38,		false);
			soundManager.loadSeResource(39,		false);
			soundManager.loadSeResource(65,		false);
			soundManager.loadSeResource(67,		false);
			soundManager.loadSeResource(78,		false);
			soundManager.loadSeResource(129,	false);
			soundManager.loadSeResource(130,	false);
			soundManager.loadSeResource(131,	false);
			soundManager.loadSeResource(132,	false);
			soundManager.loadSeResource(133,	false);
			soundManager.loadSeResource(134,	false);
			soundManager.loadSeResource(137,	false);
			soundManager.loadSeResource(139,	false);
			soundManager.loadSeResource(141,	false);
			soundManager.loadSeResource(52,		false);
		}

		// Requests the bytecode for each event registered as temporary, so the scripts are cached
		// before play begins. _controlLoading waits until all of them are done.
		ArrayList aEventId = EventScriptManager.getInstance().getEventIdArryByTemporaryInfos();
		for(int i = 0; i < aEventId.Count; i++) {
			uint		eventId		= AScomp.toUint(aEventId[i]);
			string		fileName	= EventScriptManager.createScriptFilenameByEventID(eventId);
			EventScriptManager.getInstance().loadRequestByteCodeCache(fileName, eventId);
		}

		// Subclass hook for battle-specific loads.
		_load();
	}

	virtual protected void _loadingTips()
	{
		LoadingDisp.getInstance().show(true, true, 0);
	}

	virtual protected void	_load()	{
	}

	/// <summary>
	/// Creates the background manager and registers it with the battle params, then starts loading
	/// the map named by the field info. _controlLoading reads _bgManager without a null check, so
	/// this must have run before loading is polled, for example from a subclass's _load.
	/// </summary>
	virtual protected void	_bgLoad() {	//BGのロード開始
		//BGManagerを生成
		_bgManager = new BGManager(_priority, _battleParam.m_bgInfo);
		_battleParam.setBgManager(_bgManager);

		//ロード開始
		_bgManager.loadInfo(_battleParam.m_fieldInfo.m_mapPath);
	}

	/// <summary>
	/// Queues the swf and battle files for the monsters on the carriage plus any added profiles.
	/// The carriage list is cloned first so adding the extra members does not change the profile's
	/// own list.
	/// </summary>
	virtual protected void	_loadMonsterAndSkill(ArrayList aAddedProfMons) {
		ArrayList	allMons = m_aCarriageMons.Clone() as ArrayList;		// 現在荷台にいるモンスター
		if(aAddedProfMons != null) {	//追加メンバ
			allMons.AddRange(aAddedProfMons);
		}

		ArrayList	loadRegistFileName = new ArrayList();
		loadRegistFileName.AddRange(MonsterCommon.getMonsterSwfPathAry(allMons, true));					// 必要なモンスターをロード配列に追加する
		loadRegistFileName.AddRange(MonsterCommon.makeBattleMonsterFileNameList(allMons).ToArray());
		ResourceManager.getInstance().loadArray(loadRegistFileName);
	}

	/// <summary>
	/// Polled each frame during STEP_LOADING. It leaves only when the event bytecode, the resource
	/// manager and the background all report loaded. The bytecode check comes first and returns
	/// early.
	/// </summary>
	virtual protected void	_controlLoading() {
		bool bAllLoadDoneByteCodeCache = EventScriptManager.getInstance().isAllLoadDoneByteCodeCache();
		// While event bytecode is still loading, resources and background are not even checked.
		if(!bAllLoadDoneByteCodeCache) { return; }

		//ロード中ならBGなどの初期化はしない
		if(ResourceManager.getInstance().isLoaded(string.Empty)
		&& _bgManager.isLoaded()
		) {
			// Hides the loading display opened by _loadingTips before initialization starts.
			LoadingDisp.getInstance().hide();
			_setStep(STEP_INITIALIZE);
		}
	}

	/// <summary>
	/// Builds the whole battle scene in dependency order. Condition data and layers come first,
	/// then the creature manager and its event wiring, then the item, effect, direct and field
	/// managers, the optional next button and the event system. The creature setup and _initialize
	/// hooks, which create the UI, run last.
	/// </summary>
	virtual protected void	_stepInitialize() {	//初期化宣言
		ConditionDataManager.getInstance().initialize();

		//初期化動作
		//プライオリティの前面に配置
		addChild(_priority);

		// Depth field area spans the full 1024 width, from y 317 down to 512.
		_battleParam.m_depthField.initialize(new pumpkin.geom.Rectangle(0.0f, 317.0f, 1024.0f, 195.0f), 0.75f, 1.0f);


		// Created through a virtual factory so subclasses can supply their own creature manager.
		_createCreatureManager();

		addChild(_creatureManager);
		// Start and end callbacks come back through _cbBattleStart and _cbBattleEnd.
		_creatureManager.initialize(
			_cbBattleStart,
			_cbBattleEnd
		);

		_creatureManager.addEventListener(BattleEvent.BATEVENT_EFFECT_FADE_START,		_cbDirectFadeIn);
		_creatureManager.addEventListener(BattleEvent.BATEVENT_EFFECT_FADE_END,			_cbDirectFadeEnd);
		_creatureManager.addEventListener(BattleEvent.BATEVENT_EFFECT_FADE_CANCEL,		_cbDirectFadeCancel);
		_creatureManager.addEventListener(BattleEvent.BATEVENT_SET_BACK_COLOR,			_onSetBackColor);

		_creatureManager.addEventListener(AppEvent.APPEVENT_MESSAGE,					_cbMessage);

		_creatureManager.addEventListener(BattleEvent.BATEVENT_MONSTER_DEAD,			_cbDeadMonster);

		_creatureManager.addEventListener(BattleEvent.BATEVENT_MONSTER_CRITICAL,		_cbCriticalMonster);

		_creatureManager.addEventListener(BattleEvent.BATEVENT_MONSTER_CRITICAL_DEAD,	_cbCriticalDeadMonster);

		_creatureManager.addEventListener(BattleEvent.BATEVENT_INSTANT_PAUSE,			_onInstantPause);

		_creatureManager.addEventListener(BattleEvent.BATEVENT_EFFECT_ACTION_START,		_cbActionStart);
		_creatureManager.addEventListener(BattleEvent.BATEVENT_EFFECT_ACTION_END,		_cbActionEnd);

		_creatureManager.addEventListener(AppEvent.APPEVENT_DRAG_START,					_cbMonsStartDrag);
		_creatureManager.addEventListener(AppEvent.APPEVENT_DRAG_END,					_cbMonsEndDrag);

		_creatureManager.addEventListener(BattleEvent.BATEVENT_MONSTER_LANDING_END,		_cbMonsEndLanding);

		//アイテム管理
		_itemManager = new ItemManager(_battleParam);
		// Item pickups are routed to _cbItemGet, which adds gold or records items and treasure
		// boxes.
		_itemManager.addEventListener(BattleEvent.BATEVENT_ITEM_GET, _cbItemGet);

		//エフェクト管理
		_effectManager = new EffectManager();
		_battleParam.m_effectManager = _effectManager;

		//演出管理
		_directManager = new DirectManager();
		_directManager.addEventListener(BattleEvent.BATEVENT_DIRECT_PAUSE,			_cbDirectPause);
		_directManager.addEventListener(BattleEvent.BATEVENT_DIRECT_END,			_cbDirectEnd);
		_directManager.addEventListener(BattleEvent.BATEVENT_DIRECT_COLOR_TRANS,	_cgDirectColorTrans);

		//フィールド管理
		_fieldManager = new FieldManager(_battleParam);

		//次表示ボタン
		if(ResourceManager.getInstance().isLoaded("main/UI_OneButton.swf")) {
			// The next button exists only when its swf finished loading; otherwise _nextBtnMc and
			// _nextWnd stay null.
			_nextBtnMc = ResourceManager.getInstance().createResource("OneButtonMc", "main/UI_OneButton.swf");

			_priority.getPriorityMc(114).addChild(_nextBtnMc);
			_nextBtnMc.x = _NEXT_BTN_POS.x;
			_nextBtnMc.y = _NEXT_BTN_POS.y;

			TextControl.setText(_nextBtnMc.getChildByTree("AnimBtn.TextMc.TextDt") as TextField, MessageManager.getInstance().getMessage(14));

			_nextWnd = new InOutWnd(_nextBtnMc);
		}

		// Event system setup runs after every manager exists, since events may switch event mode,
		// which touches the creature and field managers.
		_setupEventSystem();

		TargetCursor.getInstance().setCatchStandby(true, TargetCursor.USER_APP_ID.BASE);

		// Hook order is fixed: pre-initialize, then creature placement, then the base-level
		// _initialize that creates the UI.
		_preInitialize();

		_initializeCreature();
		_initialize();
	}

	/// <summary>
	/// Subclasses override this to create a specialised creature manager.
	/// </summary>
	virtual protected void	_createCreatureManager() {
		_creatureManager = new CreatureManager(_battleParam);	//わざと派生へ
	}

	virtual protected void	_initialize() {	//初期化動作(派生先)
		// Registers the mouse handlers; release() removes them through delMouseCallback.
		InputManager.getInstance().addMouseCallback(this, 0, _cbMouseMove, null, _cbMouseUP, _cbMouseDown, 0);

		_creatureManager.addEventListener("BATEVENT_CALL_MONSTER",		_cbCallMons);
		_creatureManager.addEventListener("BATEVENT_SPLIT_MONSTER",		_cbSplitMons);

		_creatureManager.addEventListener(BattleEvent.BATEVENT_RETURN_EXCLUDE,	_cbReturnExclude);		// 復帰を通知する
		_creatureManager.addEventListener(BattleEvent.BATEVENT_MONSTER_REVIVAL,	_cbRevive);				// 蘇生を通知する

		_createUi();
	}

	/// <summary>
	/// Completion path for an event run before start: leaving event mode and moving to STEP_START
	/// in one call.
	/// </summary>
	virtual protected void	_cbEndPreStartEvent() {	//前処理のイベント終了
		_setEventMode(false);
		_setStep(STEP_START);
	}

	/// <summary>
	/// Stays in STEP_INITIALIZE while an event is running, and starts the battle on the first frame
	/// with event mode off.
	/// </summary>
	virtual protected void	_controlInitialize() {
		if(!_bEventMode) {
			_setStep(STEP_START);
		}
	}


//戦闘開始前の動作
	virtual protected void	_stepStart() {	//開始動作
		_start();
	}
	/// <summary>
	/// Starts the wipe-in and applies the parade speed scale. STEP_DONE puts the scale back to 1.
	/// </summary>
	virtual protected void	_start() {
		ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);
		ASutil.GetMainBehaviour().accelerateFrame = ProfileSystem.m_profileBattle.m_paradeAccelerateScale;
	}

	/// <summary>
	/// Waits for the wipe to finish before real play begins.
	/// </summary>
	virtual protected void	_controlStart() {
		if(ProcessMain.getInstance().isWipeStop()) {
			_setStep(STEP_EXEC);
		}
	}

//戦闘中の動作
	virtual protected void	_stepExec() {	//実行動作
		// The subclass hook runs before treasure pickup, the battle ring and keyboard input are
		// enabled.
		_execStart();

		_battleParam.m_bEnableTakeBox = true;

		if(_battleRingStrategy != null) {
			_battleRingStrategy.m_bEnabled = true;
		}
		_bKeyboard = true;
	}

	virtual protected void _execStart() {}

	/// <summary>
	/// Per-frame play: subclass logic, then the revival check, pause menu enablement, and the
	/// game-end check.
	/// </summary>
	virtual protected void	_controlExec() {
		_exec();

		_checkRevival();

		if(_pauseMenu != null) {
			_pauseMenu.setGameEnable(_checkPauseGameEnable());
		}

		// The end check is skipped while the pause menu is open, while any system pause is held,
		// or during an event, so the battle cannot end underneath these.
		if(_pauseMenu == null || !_pauseMenu.m_bPauseMenu) {	//ポーズメニュー表示中は終了しない
			if(_systemPauseCount == 0 && !_bEventMode) {
				_checkGameEnd();
			}
		}
	}

	virtual protected void	_exec() {}

	virtual protected bool	_checkPauseGameEnable() {
		return true;
	}

	virtual protected void	_checkGameEnd() {}

	/// <summary>
	/// Asks about revival once per request flag. The flag stays set, and the check repeats every
	/// frame, while the pause menu is open or while no monster is retired. If a revival item exists
	/// and a monster can be revived, the pause menu is opened and the flag still stays set. In any
	/// other case the flag is cleared.
	/// </summary>
	virtual protected void	_checkRevival() {
		if(!_battleParam.m_bRevivalCheck) {
			return;
		}

		// Without a pause menu the flag is simply cleared.
		if(_pauseMenu != null) {
			if(_pauseMenu.m_bPauseMenu
			|| !_creatureManager.isRetireMonsters(0)
			) {
				return;
			}

			// Opens the pause menu so the player can choose to revive; nothing is revived here.
			if(ProfileSystem.m_profileUser.isHaveRevivalItem()
			&& _creatureManager.getRevivableMonsters(0).Count > 0
			) {
				_pauseMenu.changePause(true);
				return;
			}
		}

		_battleParam.m_bRevivalCheck = false;
	}

//戦闘後の動作
	virtual protected void	_stepEndWait() {}
	virtual protected void	_controlEndWait() {}

	/// <summary>
	/// Ends play in order. A paused battle ring is resumed and cancelled, treasure pickup is
	/// disabled, field gold is collected, input and UI are shut down, and revive-connect is flagged
	/// if any monster in the user's list is dead. The subclass _gameEnd hook runs last.
	/// </summary>
	virtual protected void	_stepGameEnd() {
		//ゲーム終了後の戦闘体演出
		if(_battleRingStrategy != null) {
			//戦闘体操作中にゲームオーバーになった場合は戦闘再開
			if(_battleRingStrategy.m_bPaused) {
				_pause(false);
			}

			// Resuming before the cancel keeps the pause counter from staying raised by the ring's
			// own pause.
			_battleRingStrategy.forceCancel();
		}
		_battleParam.m_bEnableTakeBox = false;

		//ゲーム終了後の宝箱演出
		_itemManager.clearTreasure();
		// Remaining field gold is collected automatically once the game has ended.
		_itemManager.fieldGoldAllGet();

		_endStopGame();

		//気絶したモンスターが残っている場合は蘇生接続を有効にする
		if(!ProfileSystem.m_profileUser.m_bReviveConnect) {
			// Stops at the first dead monster; the flag is only ever set here, never cleared.
			foreach(ProfileMonster l_mon in ProfileSystem.m_profileUser.m_aMonsterList) {
				if(l_mon.m_bDead) {
					ProfileSystem.m_profileUser.m_bReviveConnect = true;
					break;
				}
			}
		}


		// Subclass hook; it runs after all base cleanup.
		_gameEnd();
	}

	virtual protected void	_gameEnd() {}

	/// <summary>
	/// Game end lasts exactly one frame before results begin.
	/// </summary>
	virtual protected void	_controlGameEnd() {
		_setStep(STEP_RESULT);
	}

	/// <summary>
	/// Freezes the battle for the end sequence. Pauses held by the HP command and the bulletin
	/// board are released, then keyboard, cursor catching, creature actions, running effects and
	/// the UI are shut down, and pause requests are refused.
	/// </summary>
	virtual protected void	_endStopGame() {
		// Only unpauses when the HP command reports that it cancelled and a pause is actually
		// held, so the counter does not go below zero here.
		if(_hpAlmostCommand != null && _hpAlmostCommand.forceCancelEndStopGame() && _pauseCount > 0)
		{
			_pause(false);
		}

		// Bulletin board is disabled and hidden before its net pause count is reset, so it cannot
		// add new pauses afterwards.
		ProcessMain.getInstance().m_teamBBS.enable(false).show(false);
		// Must run while pause requests are still accepted; _setPauseAccept(false) comes
		// afterwards, and from then on _pause returns false without changing the counters.
		_adjustBBSPauseCount();

		_bKeyboard = false;
		TargetCursor.getInstance().setCatchStandby(false, TargetCursor.USER_APP_ID.BASE);
		_creatureManager.procGameEnd();
		_directManager.stopAll();
		_setUiShow(false);
		_setPauseAccept(false);
	}

	virtual protected void	_stepResumeEnd() {}

	virtual protected void	_controlResumeEnd() {}

	virtual protected void	_stepResult() {}

	virtual protected void	_controlResult() {}

	/// <summary>
	/// Starts the wipe-out and fades out the BGM; _controlFadeOut moves on to STEP_DONE once the
	/// wipe stops.
	/// </summary>
	virtual protected void	_stepFadeOut() {	//次画面へ
		ProcessMain.getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME);
		AsSoundManager.getInstance().fadeOutBgm(21, false);
	}

	virtual protected void	_controlFadeOut() {
		if(ProcessMain.getInstance().isWipeStop()) {
			_setStep(STEP_DONE);
		}
	}

	/// <summary>
	/// Resets frame acceleration to 1 so the parade speed does not carry into the next process.
	/// </summary>
	virtual protected void	_stepDone() { 
		AsSoundManager.getInstance().fadeOutBgm(21, false);
		ASutil.GetMainBehaviour().accelerateFrame = 1;
	}

	virtual protected void	_controlDone() {}

//---------------------------------------------------------
// 演出関係
//---------------------------------------------------------
	virtual protected void	_preInitialize() {}

	virtual protected void	_initializeCreature() {}

	/// <summary>
	/// Effects run only when there is no instant pause and the pause menu exists and is closed.
	/// Before _createUi there is no menu, so no effects run at all.
	/// </summary>
	virtual protected bool	_isExecDirect() {
		return !_bInstantPause && _pauseMenu != null && !_pauseMenu.m_bPauseMenu;
	}

	/// <summary>
	/// Queued death and critical effects are handed to the direct manager only when effects may
	/// run. Otherwise they stay pending, and the manager is not updated that frame.
	/// </summary>
	virtual protected void	_directControl() {
		if(!_isExecDirect()) {
			return;
		}

		//死亡演出開始の監視
		if(_directDeadMonster != null) {
			// Each pending effect is cleared after it is handed over, so the next event of that
			// kind starts a new one.
			_directManager.addDirect(_directDeadMonster);
			_directDeadMonster = null;
		}

		if(_directCriticalMonster != null) {
			_directManager.addDirect(_directCriticalMonster);
			_directCriticalMonster = null;
		}

		if(_directCriticalDeadMonster != null) {
			_directManager.addDirect(_directCriticalDeadMonster);
			_directCriticalDeadMonster = null;
		}

		_directManager.control();
	}

//---------------------------------------------------------
// マウス/キーボード
//---------------------------------------------------------
	virtual protected bool	_cbRightClick(CEvent cevent) {
		return _cbMouseUP(cevent);
	}

	/// <summary>
	/// Outside events, the pointer is clamped to 1024 by 576 and passed to the creatures. During
	/// STEP_EXEC the battle ring can then consume it.
	/// </summary>
	virtual protected bool	_cbMouseMove(CEvent cevent) {
		if(!_bEventMode) {
			MouseEvent	me	= cevent as MouseEvent;
			// Clamping keeps a pointer dragged outside the stage within bounds.
			AsPoint	mousePos	= new AsPoint(
				Mathf.Max(0.0f, Mathf.Min(1024.0f, me.stageX)),
				Mathf.Max(0.0f, Mathf.Min(576.0f, me.stageY)));

			_creatureManager.mouseMove(mousePos);

			if(_battleRingStrategy != null) {
				if(_phase == STEP_EXEC) {
					return _battleRingStrategy.mouseMove(_creatureManager);
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Decides whether a press goes to the creatures (skill selection), to the battle ring, or to
	/// both. Only presses in STEP_EXEC, off any button and in the left half of the screen can reach
	/// the ring.
	/// </summary>
	virtual protected bool	_cbMouseDown(CEvent cevent) {
		AsPoint				mousePos		= TargetCursor.getInstance().m_cursorPos;
		// The monster lookup uses the target cursor position, while creature mouseDown below uses
		// the clamped stage position of the event.
		BattleMonster		monster			= _creatureManager.searchMouseOnMonster(mousePos, null, true, false, false, true);
		// Battle ring area is the left half of the 1024 by 576 stage.
		pumpkin.geom.Rectangle	battleRingRect	= new pumpkin.geom.Rectangle(0, 0, 512, 576);
		bool				bMouseFocus		= _phase == STEP_EXEC && !ButtonManager.getInstance().m_bOnButton && battleRingRect.contains(mousePos.x, mousePos.y) == true;
		// A press is a ring hit only when it has focus and the ring's own hit test passes.
		bool				bRingHitTest	= bMouseFocus == true && _battleRingStrategy != null && _battleRingStrategy.hitTest() == true;

		// When the ring was not hit, the press goes to the creatures, and ring focus is dropped if
		// a monster is under the cursor.
		if(bRingHitTest == false) {
			if(_phase == STEP_EXEC) {
				if(_bPause || ButtonManager.getInstance().m_bOnButton) {	//ボタンの上ならスキル選択を開始しない
					return false;
				}

				MouseEvent	me	= cevent as MouseEvent;
				AsPoint	mousePos_	= new AsPoint(ZnUtils.limitNumber(me.stageX, 0, 1024.0f), ZnUtils.limitNumber(me.stageY, 0, 576.0f));

				_creatureManager.mouseDown(mousePos_);
			}
			// For example, a press on a monster inside the left half loses ring focus here, so the
			// monster press wins over the ring.
			bMouseFocus = bMouseFocus && monster == null;
		}

		//バトル動作体操作
		if(_battleRingStrategy != null && bMouseFocus == true) {
			// The ring receives the press when focus survived, even if it was not a hit.
			return _battleRingStrategy.mouseDown(_creatureManager);
		}

		return false;
	}

	/// <summary>
	/// Creatures always get the release, even during events, so a drag cannot stay stuck. Items and
	/// the battle ring only get it outside events.
	/// </summary>
	virtual protected bool	_cbMouseUP(CEvent cevent) {
		MouseEvent	me	= cevent as MouseEvent;
		AsPoint	mousePos	= new AsPoint(
			Mathf.Max(0.0f, Mathf.Min(1024.0f, me.stageX)),
			Mathf.Max(0.0f, Mathf.Min(576.0f, me.stageY)));

		_creatureManager.mouseUp(mousePos);

		if(!_bEventMode) {
			_itemManager.mouseUp(mousePos);

			if(_phase == STEP_EXEC && _battleRingStrategy != null) {
				return _battleRingStrategy.mouseUp(_creatureManager);
			}
		}

		return false;
	}

	virtual protected void	_stopMotion() {}
	virtual protected void	_playMotion() {}

	/// <summary>
	/// Option windows count as system pauses. With bIgnoreAccept false, an open or close that
	/// arrives while pauses are refused leaves the counters unchanged, so opens and closes only
	/// balance when both happen in the same acceptance state.
	/// </summary>
	virtual protected void _onOptWndStartOpen(pumpkin.events.CEvent cevent) {	//オプションウィンドウ開始でポーズ
		_pause(true, false, true);
	}
	virtual protected void _onOptWndEndClose(pumpkin.events.CEvent cevent) {	//オプションウィンドウ終了でポーズ解除
		_pause(false, false, true);
	}
	virtual protected void _onBattleOptWndStartOpen(pumpkin.events.CEvent cevent) {	//オプションウィンドウ開始でポーズ
		_pause(true, false, true);
	}
	virtual protected void	_onBattleOptWndEndClose(pumpkin.events.CEvent cevent) {	//オプションウィンドウ終了でポーズ解除
		_pause(false, false, true);
	}
	virtual protected void	_onDQTwitterWndStartOpen(pumpkin.events.CEvent cevent) {	//つぶやきウィンドウ開始でポーズ
		_pause(true, false, true);
	}
	virtual protected void	_onDQTwitterWndEndClose(pumpkin.events.CEvent cevent) {	//つぶやきウィンドウ終了でポーズ解除
		_pause(false, false, true);
	}

//---------------------------------------------------------
//ポーズ関係
//---------------------------------------------------------
	virtual protected void _setPauseAccept(bool bAccept) {	//ポーズ受け入れの状態を設定
		// Acts only on a change. On disable it first drops any instant pause and every held system
		// pause while acceptance is still on. This order matters: once _bPauseAccept is false,
		// _pause returns false without decrementing, and the while loop would never finish.
		if(_bPauseAccept != bAccept) {
			if(!bAccept) {
				_cancelInstantPause();

				if(_systemPauseCount > 0) {
					while(_systemPauseCount > 0) {
						_pause(false, false, true);
					}
				}
			}

			// Set only after the releases above, since those calls need acceptance still on.
			_bPauseAccept = bAccept;

			if(_bPauseAccept) {
				bool bPause = false;
				if(bPause) { _pause(true, false, true); }
			} else {
			}
		}
	}

	/// <summary>
	/// Reference-counted pause. Each true adds one and each false removes one, with system pauses
	/// also counted separately, and _bPause reads the total. Every accepted call passes the flag to
	/// the battle params, creatures, items and effects, whatever the count. When pauses are not
	/// accepted and bIgnoreAccept is false, it returns false and changes nothing.
	/// </summary>
	virtual protected bool _pause(bool bPause, bool bIgnoreAccept = false, bool bSystemPause = false) {	//ポーズ/再生のセット
		if(!bIgnoreAccept && !_bPauseAccept) {
			return false;
		}

		// For example, an options pause plus a pause menu pause gives a count of 2; closing the
		// menu leaves 1, so _bPause stays true.
		if(bPause) {
			_pauseCount++;

			if(bSystemPause) {
				_systemPauseCount++;
			}
		} else {
			_pauseCount--;

			if(bSystemPause) {
				_systemPauseCount--;
			}
		}

		_battleParam.pause(bPause);
		_creatureManager.pause(bPause);
		_itemManager.pause(bPause);
		_effectManager.pause(bPause);

		return true;
	}

	/// <summary>
	/// True while any pause of any kind is held.
	/// </summary>
	virtual protected bool	_bPause {
		get { return _pauseCount > 0; }
	}

//---------------------------------------------------------
// 演出
//---------------------------------------------------------
	virtual protected void	_cbDirectPause(CEvent cevent) {
		// Effect pauses ignore the acceptance flag, so effects can pause play even when other
		// pause requests are refused.
		_pause(true, true);
	}

	virtual protected void	_cbDirectEnd(CEvent cevent) {
		// Only effects that paused the battle release a pause when they end, which keeps the count
		// balanced.
		if((((cevent as BattleEvent).param) as DirectBase).m_bPause) {
			_pause(false, true);
		}
	}

	/// <summary>
	/// Applies an effect's colour change to the creatures and to the background layer of the
	/// sending effect. A null colour is replaced by a default-constructed ColorTransform.
	/// </summary>
	virtual protected void	_cgDirectColorTrans(CEvent cevent) {
		ColorTransform	colorTrans	= (cevent as BattleEvent).param as ColorTransform;
		// Null arrives when the effect clears its colour.
		if(colorTrans == null) {
			colorTrans = new ColorTransform();
		}

		_creatureManager.setColorTransform(colorTrans);

		_bgManager.setColorTransform(cevent.target, colorTrans, 100);
	}

	/// <summary>
	/// Changes the background colour of the object given in the event to the transform in paramSub.
	/// </summary>
	virtual protected void	_onSetBackColor(CEvent cevent) {
		BattleEvent	be	= cevent as BattleEvent;
		object		obj	= be.param;
		ColorTransform	dest	= be.paramSub as ColorTransform;

		_bgManager.setColorTransform(obj, dest, 0);
	}


//---------------------------------------------------------
// バトル進行
//---------------------------------------------------------
	//スクロールを開始する
	virtual protected void	_scrollStart() {
		_battleParam.StartScroll();
	}

	//スクロールを戦闘開始付近で止める
	virtual protected void	_scrollBattleStop() {
		// Records that scrolling stopped at the battle start point.
		_battleParam.StopScroll();
		_bBattleStop = true;
	}

	//背景のスケール調整と、スケールをリセットした事によるズレを調整する
	virtual protected void	_controlBgScaleOffset(bool bBattling, bool bChangeScale) {
		// Does nothing until the background is loaded and creatures exist, and also while the
		// homete event check is active.
		if(_bgManager == null || !_bgManager.isLoaded() || _creatureManager == null
		|| _battleParam.m_bCheckHometeEvent
		) {
			return;
		}

		// In battle, the offset follows the spread of the monsters. Outside battle, the view
		// scales toward group 0's field position and the offset returns to 0.
		if(bBattling) {
			_bgManager.setOffset(_calcBattleBgScaleOffset(bChangeScale));
		} else {
			//まんなか指定（味方中）
			float	pos	= _creatureManager.getMonsterGlobalFieldLength(0);

			// Outside battle this zooms toward the group 0 monster's position.
			if(bChangeScale) {
				_changeGameScreenScale(pos, false, false);	//指定中の味方へ寄せる
			}

			_bgManager.setOffset(0.0f);
		}
	}

	//背景オフセット計算
	virtual protected float	_calcBattleBgScaleOffset(bool bChangeScale) {
		// The offset is the monsters' centre minus 1.2 times the road centre, clamped at 0. When
		// asked, the screen scale is also fitted to the monsters' width.
		ArrayList	aMinMax		= _creatureManager.getMonsterGlobalMinMax();
		float		monsCenter	= _creatureManager.getMonsterCenter();

		// Width is the distance between the extremes plus a 48 margin; for example, extremes of
		// 100 and 400 give 348.
		float		monsWidth	= AScomp.toFloat(aMinMax[1]) - AScomp.toFloat(aMinMax[0]) + 48.0f;
		if(bChangeScale) {
			_changeGameScreenScale(monsWidth, true, true);
		}

		float	roadPos	= _bgManager.getCenterRoad();
		float	monsCenterConv	= monsCenter - (roadPos * 1.2f);

		//左端ならば左端へ寄せる
		if(monsCenterConv < 0.0f) {
			// A negative offset would scroll past the left edge, so it pins to 0.
			monsCenterConv = 0.0f;
		}

		return monsCenterConv;
	}

	/// <summary>
	/// Sets the background scale from a width or position. The camera does not move while an event
	/// has stopped it or the homete check is active.
	/// </summary>
	virtual protected void	_changeGameScreenScale(float pos, bool bOutScreen, bool bBattling) {
		if(_bEventCameraStop || _battleParam.m_bCheckHometeEvent) {
			return;
		}

		// pos is clamped to 307.2–921.6 and shifted down, so limitWidth lies between 0 and 614.4.
		float	limitWidth	= Mathf.Max(307.2f, Mathf.Min(921.6f, pos)) - 307.2f;
		// param comes from Interpolate.GetF over the integer range 0 to 614, with limitWidth
		// truncated to an int.
		float	param	= Interpolate.GetF(0, AScomp.toInt(614.4), 0.0f, 1.0f, 0.0f, AScomp.toInt(limitWidth));

		// With background scaling turned off, the factor is pinned to a small constant instead of
		// following the width.
		if(_bBgScaleOff) {
			param = 0.02f;
		}

		// For example, param 1 gives 1 × 0.3 × 0.8 = 0.24, and 0.36 off screen. In battle the
		// scale is then 1.5 − 0.36 = 1.14; param 0 keeps 1.5 in battle or 1.25 outside it.
		float	scale	= param * 0.3f;
		scale *= 0.8f;//ズレ調整
		if(bOutScreen) {
			scale *= 1.5f;
		}

		_bgManager.setScale( ( bBattling ? 1.5f : 1.25f ) - scale);
	}

	virtual protected string	_decideEncountName(ArrayList aProfMons) {
		return _creatureManager.decideEncountName(aProfMons, -1);
	}

	virtual protected ArrayList	_monsKillInfoEncod(ArrayList aKillInfo) {
		return _creatureManager.monsKillInfoEncod(aKillInfo);
	}


//--------------------------------------------------
//コールバック関数
//--------------------------------------------------
	virtual protected void	_cbBattleStart() {
		// Resets the item log counters when the creature manager reports the battle start.
		_itemManager.LogParamInit();
	}

	virtual protected void	_cbBattleEnd(int status) {}

	/// <summary>
	/// Creature messages go into the battle log.
	/// </summary>
	virtual protected void	_cbMessage(CEvent cevent) {
		AppEvent	ae	= cevent as AppEvent;
		addLogMessage(ae.param as string);
	}

	/// <summary>
	/// Requires _logDisp, which exists only between _createUi and _releaseUi.
	/// </summary>
	public void addLogMessage(string message)
	{
		_logDisp.addMessage(message);
	}


	/// <summary>
	/// Tracks whether a monster is being dragged and passes the start and end to subclass hooks.
	/// </summary>
	virtual protected void	_cbMonsStartDrag(CEvent cevent) {
		_bMonsterDrag = true;
		_dragStartMonster();
	}
	virtual protected void	_cbMonsEndDrag(CEvent cevent) {
		_bMonsterDrag = false;
		_dragEndMonster();
	}
	virtual protected void	_cbMonsEndLanding(CEvent cevent) {
		_landingMonster();
	}

	virtual protected void	_dragStartMonster() {}
	virtual protected void	_dragEndMonster() {}

	virtual protected void	_landingMonster() {
	}

	/// <summary>
	/// Collects kills into one pending death effect that _directControl hands off. A kill that
	/// arrives during a pause effect with nothing pending gets no effect, while later kills join
	/// the pending one.
	/// </summary>
	public void	_cbDeadMonster(CEvent cevent) {	//モンスターが死んだので死亡演出の監視を開始
		BattleEvent	be	= cevent as BattleEvent;

		if(_directDeadMonster == null) {
			// No effect is created for kills during a pause effect, so none is queued to play
			// after it.
			if(_directManager.isPauseMode()){ return; }		//ポーズ演出中にキルが発生したとき、死亡演出を作らないように

			_directDeadMonster = new DirectDeadMonster(_creatureManager, be.param as BattleMonster, be.paramSub as BattleMonster);
		}
		else {
			//死亡演出の集計中に誰かが死んだので監視対象に加える
			_directDeadMonster.addMonster(be.param as BattleMonster, be.paramSub as BattleMonster);
		}
	}

	/// <summary>
	/// Only the first critical is kept until _directControl hands it off; later criticals in the
	/// meantime are dropped.
	/// </summary>
	public void	_cbCriticalMonster(CEvent cevent) {
		BattleEvent	be	= cevent as BattleEvent;

		// Unlike a death, a critical is not merged into the pending effect.
		if(_directCriticalMonster == null) {
			_directCriticalMonster = new DirectCriticalMonster(_creatureManager, be.param as BattleMonster, be.paramSub as BattleMonster);
		}
	}

	/// <summary>
	/// Critical kills collect like ordinary deaths but are not skipped during pause effects.
	/// </summary>
	public void	_cbCriticalDeadMonster(CEvent cevent) {
		BattleEvent	be	= cevent as BattleEvent;

		if(_directCriticalDeadMonster == null) {
			_directCriticalDeadMonster = new DirectCriticalDeadMonster(_creatureManager, be.param as BattleMonster, be.paramSub as BattleMonster);
		}
		else {
			//死亡演出の集計中に誰かが死んだので監視対象に加える
			_directCriticalDeadMonster.addMonster(be.param as BattleMonster, be.paramSub as BattleMonster);
		}
	}

	/// <summary>
	/// Makes the acting monster wait while its action effect plays.
	/// </summary>
	virtual protected void	_cbActionStart(CEvent cevent) {
		BattleEvent	be	= (cevent as BattleEvent);
		_creatureManager.waitAction(be.param as BattleMonster);
	}
	virtual protected void	_cbActionEnd(CEvent cevent) {}

	/// <summary>
	/// Queues a fade wait effect for the monster. paramSub is converted with AScomp.toInt, and the
	/// monster is held with waitAction when the effect calls back.
	/// </summary>
	virtual protected void	_cbDirectFadeIn(CEvent cevent) {
		// The delegate captures cevent and reads the monster from it again when called back.
		DirectFadeWait	direct	= new DirectFadeWait(
			_creatureManager,
			(cevent as BattleEvent).param as BattleMonster,
			AScomp.toInt((cevent as BattleEvent).paramSub),
			delegate () {
				_creatureManager.waitAction((cevent as BattleEvent).param as BattleMonster);
			}
		);
		_directManager.addDirect(direct);
	}
	virtual protected void	_cbDirectFadeEnd(CEvent cevent) {}
	virtual protected void	_cbDirectFadeCancel(CEvent cevent) {}


	/// <summary>
	/// Shows a pickup effect, then sorts the item. Gold is checked first, so an item flagged both
	/// gold and treasure is only counted as gold.
	/// </summary>
	virtual protected void	_cbItemGet(CEvent cevent) {
		BattleEvent	be	= cevent as BattleEvent;

		ItemBase	item	= be.param as ItemBase;

		_effectManager.addEffect(new EffectItemGet(_battleParam.m_sprEffectFront, item.m_globalPos, item.m_info.m_bTreasure));

		// Gold adds to the result total and gets no log line.
		if(item.m_info.m_bGold) {
			_battleParam.m_resultParam.m_gold += item.m_info.m_numGold;
		} else if(item.m_info.m_bTreasure) {
			_addTreasureBox(item);
		} else {
			_addItem(item);
		}
	}

	virtual protected void	_addItem(ItemBase item) {
		//結果データに格納
		_battleParam.m_resultParam.m_aItemList.Add(item.m_info);

		//使用アイテムが出た場合の処理
		{
			// The item's name is put into the message text through AScomp.replace before it is
			// logged.
			string	message	= MessageManager.getInstance().getMessage(1009);
			message	= AScomp.replace(message, new RegexPack("/item/", "g"), ProfileSystem.m_pItemDataManager.getItemNameFromSpec(item.m_info.m_spec));
			addLogMessage(message);
		}
	}

	/// <summary>
	/// Records a field treasure box for the results and logs a fixed message.
	/// </summary>
	virtual protected void	_addTreasureBox(ItemBase item) {
		//結果データに格納
		_battleParam.m_resultParam.m_aFieldTreasureBox.Add(item.m_info);

		//宝箱が出た場合の処理
		{
			string	message	= MessageManager.getInstance().getMessage(1010);
			addLogMessage(message);
		}
	}


	//イベントシステムのセットアップ(派生クラスでセットアップ処理を記述する
	virtual protected void	_setupEventSystem() {}


	// EventScriptManagerの【一時登録者解除】【バイトコードのキャッシュ解放】はバトル終了時に実行する
	virtual protected void	_teardownEventSystem() {
		// Clears temporary registrations and cached bytecode at battle end, which pairs with the
		// loads queued in _stepLoading.
		EventScriptManager.getInstance().allUnregisterTemporaryInfos();
		EventScriptManager.getInstance().allClearByteCodeCache();
	}


	/// <summary>
	/// Shared completion for event scripts: clears the homete check and leaves event mode.
	/// </summary>
	virtual protected void	_cbEndEventScriptCommon(int value) {
		_battleParam.m_bCheckHometeEvent = false;
		_setEventMode(false);
	}

	/// <summary>
	/// On a real change, event mode switches everything together. The camera stops, treasure pickup
	/// and encounters are disabled, and creatures and UI go into event mode. Leaving event mode
	/// reverses all of this.
	/// </summary>
	virtual protected void	_setEventMode(bool val) {
		// Entering and leaving event mode both go through this guard, so repeated calls with the
		// same value do nothing.
		if(_bEventMode != val) {
			_bEventMode = val;

			_bEventCameraStop = val;
			_battleParam.m_bEnableTakeBox = !_bEventMode;

			_creatureManager.setEventMode(_bEventMode);
			_fieldManager.setEnableEncount(!_bEventMode);

			_setUiEventMode(_bEventMode);
			// Events run at normal speed; the parade speed scale comes back when the event ends.
			ASutil.GetMainBehaviour().accelerateFrame = !_bEventMode ? ProfileSystem.m_profileBattle.m_paradeAccelerateScale : 1;
		}
	}


	// キーボードイベント
	private bool	_cbKeyBoardUp(CEvent cevent) {
		// Key handling is ignored outside the window in which _bKeyboard is true. The return value
		// is always false.
		KeyboardEventArk	ke	= cevent as KeyboardEventArk;

		if(!_bKeyboard) {
			return false;
		}

		_keyUp(ke.keyCode, ke.ctrlKey);
		return false;
	}

	private bool	_cbKeyBoardDown(CEvent cevent) {
		KeyboardEventArk	ke	= cevent as KeyboardEventArk;

		if(!_bKeyboard) {
			return false;
		}

		_keyDown(ke.keyCode, ke.ctrlKey);
		return false;
	}


	//キーup発生
	virtual protected void _keyUp(KeyCode keyCode, bool ctrlKey) {
		// Space sends changePause(false) to the pause menu.
		switch(keyCode) {
		case KeyCode.Space:
			//ポーズ
			if(_pauseMenu != null) {
				_pauseMenu.changePause(false);
			}
			break;
		}
	}

	//キーdown発生
	virtual protected void _keyDown(KeyCode keyCode, bool ctrlKey) {}



//intaractiveフィールド用システム
	virtual protected void _onInstantPause(CEvent cevent) {
		// The event param is the number of frames to pause.
		BattleEvent be = cevent as BattleEvent;
		_requestInstantPause(AScomp.toInt(be.param));
	}
	/// <summary>
	/// Only records the length; the pause itself starts on the next _controlInstantPause.
	/// </summary>
	virtual protected void _requestInstantPause(int frame) {
		_instantPauseFrame = frame;
	}
	/// <summary>
	/// Called every frame once creatures exist. A non-zero request starts one pause, and positive
	/// counts go down by the frames elapsed. At zero or below the pause is released. For example,
	/// 10 frames with 4 elapsed per update releases on the third update, at −2, which is reset to
	/// 0.
	/// </summary>
	virtual protected void	_controlInstantPause() {
		// Any non-zero value starts the pause, including a negative one.
		if(!_bInstantPause && _instantPauseFrame != 0) {
			_bInstantPause = true;
			_pause(true);	//ゲーム側でポーズさせる
		}

		// A negative count is never decremented, so that pause lasts until _cancelInstantPause.
		if(_bInstantPause && _instantPauseFrame >= 0) {
			_instantPauseFrame -= ASutil.GetProgressFrame();

			if(_instantPauseFrame <= 0) {
				_bInstantPause		= false;
				_instantPauseFrame	= 0;
				_pause(false);
			}
		}
	}
	/// <summary>
	/// Releases a running instant pause and clears any request that has not started yet.
	/// </summary>
	virtual protected void	_cancelInstantPause() {
		if(_bInstantPause) {
			_bInstantPause = false;
			_pause(false);
		}
		_instantPauseFrame = 0;
	}

	/// <summary>
	/// Hides the listed priority layers, calls dispEnable(false) on the depth field, shows the
	/// layers again and returns a newly created empty sprite.
	/// </summary>
	virtual protected pumpkin.display.Sprite	_createCaptureResult() {
		pumpkin.display.Sprite	resultSpr	= new pumpkin.display.Sprite();

		ArrayList	aPriority	= new ArrayList(new int[]{
			3,
			4,
			5,
			6,
			7,
			8,
			9,
			10,
			13,
			14,
		});
		//非表示
		foreach(int i in aPriority) {
			_priority.getPriorityMc(i).visible = false;
		}

		//描画
		_battleParam.m_depthField.dispEnable(false);

		//表示
		foreach(int i in aPriority) {
			_priority.getPriorityMc(i).visible = true;
		}

		return resultSpr;
	}


// Ui
	virtual protected ArrayList	_getUiRegisterFilePathAry() {
		// File lists for the pause menu, HP command and log display; _stepLoading adds them to its
		// load batch.
		ArrayList	fileList	= new ArrayList();
		fileList.AddRange(BattlePauseMenu.getRegistFileNameArray());
		fileList.AddRange(HpAlmostCommand.getRegistFileNames());
		fileList.Add(BattleLogDisp.getSwfPath());
		return fileList;
	}

	/// <summary>
	/// The pause menu is created first because the gold display receives it.
	/// </summary>
	virtual protected void	_createUi() {
		_createPauseMenu();
		_goldDisp = new BattleGoldDisp(_battleParam, _pauseMenu);
		_logDisp = new BattleLogDisp(_priority.getPriorityMc(103));
		_hpAlmostCommand = new HpAlmostCommand(_priority.getPriorityMc(112), _battleParam.getPrioritySpr(118), new ZnCallback.BoolCallback(_cbAlmostCommand), _battleParam.m_profJourney.m_bUseHeal);
		ProcessMain.getInstance().m_teamBBS.start(_priority.getPriorityMc(113), ButtonManager.getInstance(), ProcessMain.TeamBBSAdapter.DISP_TYPE.PARADE, _cbBBSChangePauseMenu);
		ProcessMain.getInstance().m_teamBBS.enable(false);
	}

	/// <summary>
	/// Builds the battle ring on the given clip; pause changes it triggers go through
	/// _cbChangePauseMenu.
	/// </summary>
	virtual protected void	_createStrategy(MovieClip baseMc) {
		_battleRingStrategy = new BattleRingStrategy(baseMc, _priority.getPriorityMc(120), _priority.getPriorityMc(10), _battleParam.m_sprField, _cbChangePauseMenu);
	}

	virtual protected void _createPauseMenu() {
		_pauseMenu = new BattlePauseMenu(_battleParam, _creatureManager, _cbChangePauseMenu);
	}

	/// <summary>
	/// Releases each UI part and nulls it, so releasing twice is harmless. The next button is only
	/// detached, not released.
	/// </summary>
	virtual protected void	_releaseUi() {
		ProcessMain.getInstance().m_teamBBS.release();

		if(_battleRingStrategy != null) {
			_battleRingStrategy.release();
			_battleRingStrategy = null;
		}
		if(_logDisp != null) {
			_logDisp.release();
			_logDisp = null;
		}
		if(_goldDisp != null) {
			_goldDisp.release();
			_goldDisp = null;
		}
		if(_hpAlmostCommand != null) {
			_hpAlmostCommand.release();
			_hpAlmostCommand = null;
		}
		if(_pauseMenu != null) {
			_pauseMenu.release();
			_pauseMenu = null;
		}

		if(_nextWnd != null) {
			_nextWnd.Release();
			_nextWnd = null;
		}
		if(_nextBtnMc != null) {
			if(_nextBtnMc.parent != null) { _nextBtnMc.parent.removeChild(_nextBtnMc); }
			_nextBtnMc = null;
		}
	}

	/// <summary>
	/// Updates each UI part that exists; parts not yet created or already released are skipped.
	/// </summary>
	virtual protected void	_controlUi() {
		if(_pauseMenu != null) {
			_pauseMenu.control();
		}
		if(_hpAlmostCommand != null) {
			_hpAlmostCommand.control();
		}
		if(_goldDisp != null) {
			_goldDisp.control();
		}
		if(_logDisp != null) {
			_logDisp.control();
		}
		if(_battleRingStrategy != null) {
			_battleRingStrategy.control();
		}
	}

	virtual protected void _procUiStageOut() {
	}

	/// <summary>
	/// Pausing disables the UI, and resuming enables it.
	/// </summary>
	virtual protected void	_procUiPauseMenu(bool bPause) {
		_setUiEnable(!bPause);
	}


	/// <summary>
	/// The HP command is shown only when bShow is set and the rules allow the item with id 0.
	/// Hiding also force-closes the battle ring.
	/// </summary>
	virtual protected void	_setUiShow(bool bShow) {
		_pauseMenu.showPauseButton(bShow);
		_hpAlmostCommand.m_bShow = bShow && _battleParam.m_paradeRule.canUseHerb(ItemSpec.getSpecFromId(0));
		if(_battleRingStrategy != null && !bShow) { _battleRingStrategy.forceClose(); }

		ProcessMain.getInstance().m_teamBBS.show(bShow);
	}

	/// <summary>
	/// Same herb gate as _setUiShow. The ring's enabled flag is left alone while the ring has
	/// changed the pause itself.
	/// </summary>
	virtual protected void	_setUiEnable(bool bEnable) {
		_pauseMenu.setEnable(bEnable);
		_hpAlmostCommand.m_bEnable = bEnable && _battleParam.m_paradeRule.canUseHerb(ItemSpec.getSpecFromId(0));
		if(_battleRingStrategy != null && !_battleRingStrategy.m_bPauseChanged) { _battleRingStrategy.m_bEnabled = bEnable; }

		ProcessMain.getInstance().m_teamBBS.enable(bEnable);
	}

	/// <summary>
	/// The bulletin board is hidden during events.
	/// </summary>
	virtual protected void	_setUiEventMode(bool bEventMode) {
		_pauseMenu.setEventMode(bEventMode);
		_hpAlmostCommand.m_bEventMode = bEventMode;
		if(_battleRingStrategy != null && !_battleRingStrategy.m_bPauseChanged) { _battleRingStrategy.m_bEnabled = !bEventMode; }

		ProcessMain.getInstance().m_teamBBS.show(!bEventMode);
	}

	/// <summary>
	/// Single entry for pause menu changes from the menu, the battle ring, the bulletin board and
	/// the HP command. Changes during end wait and game end are ignored.
	/// </summary>
	virtual protected void	_cbChangePauseMenu(bool bPause) {
		if(_phase == BattleBase.STEP_END_WAIT || _phase == BattleBase.STEP_GAME_END) {
			return;
		}

		_procUiPauseMenu(bPause);
		_battleParam.m_bMenuPause = bPause;
		// A null position makes the creatures finish a held action selection when the pause
		// starts.
		_creatureManager.mouseUp(null);	//行動選択のマウスキープ中に、ポーズしたら、マウス座標を処理させる
		_directManager.setPauseMenu(bPause);

		// On resume the team bulletin board is restarted, shown and enabled again.
		if(!bPause) {
			ProcessMain.getInstance().m_teamBBS.start(_priority.getPriorityMc(113), ButtonManager.getInstance(), ProcessMain.TeamBBSAdapter.DISP_TYPE.PARADE, _cbBBSChangePauseMenu).show(true).enable(true);
		}

		// Goes through the counted, acceptance-checked pause, so every true must be matched by a
		// false.
		_pause(bPause);

		// The parade speed scale only applies while not paused.
		ASutil.GetMainBehaviour().accelerateFrame = !bPause ? ProfileSystem.m_profileBattle.m_paradeAccelerateScale : 1;
	}

	/// <summary>
	/// Keeps the bulletin board's net pause balance so _adjustBBSPauseCount can undo it at game
	/// end.
	/// </summary>
	virtual protected void	_cbBBSChangePauseMenu(bool bPause) {
		_bbsPauseCount += bPause == true ? 1 : -1;
		_cbChangePauseMenu(bPause);
	}

	/// <summary>
	/// Undoes the bulletin board's net pauses. For example, two opens and one close leave 1, which
	/// produces one _pause(false); a negative balance is undone with _pause(true) instead. The
	/// balance always ends at 0.
	/// </summary>
	virtual protected void	_adjustBBSPauseCount() {
		if(0 < _bbsPauseCount) {
			while(0 < _bbsPauseCount) {
				_pause(false);
				_bbsPauseCount--;
			}
		} else {
			while(_bbsPauseCount < 0) {
				_pause(true);
				_bbsPauseCount++;
			}
		}
		_bbsPauseCount = 0;
	}

	private void	_cbAlmostCommand(bool bExec) {
		// With bExec true, the HP action is applied to the living group 0 monsters. Success pauses
		// through the pause menu path; failure re-enables the command if the herb rule allows it.
		if(bExec) {
			if(_hpAlmostCommand.doHpAlmost(_creatureManager.getAliveMonsters(0), _creatureManager, _battleParam, _effectManager)) {
				_cbChangePauseMenu(true);
			} else {
				_hpAlmostCommand.m_bEnable = true && _battleParam.m_paradeRule.canUseHerb(ItemSpec.getSpecFromId(0));
			}
		} else {
			// With bExec false, the pause is released.
			_cbChangePauseMenu(false);
		}
	}

	/// <summary>
	/// Spawns a called monster taken from _aCallMonster. If none matches, it logs a message and
	/// returns. The monster is placed at a random point on the right half of the screen, converted
	/// to field coordinates by adding the current scroll position.
	/// </summary>
	virtual protected void	_cbCallMons(CEvent cevent) {
		BattleEvent 	be	= cevent as BattleEvent;
		int			id	= AScomp.toInt(be.param);
		// No level is given, so any level of the species matches.
		ProfileMonster		prof_mon	= _addMonsBySkill(_aCallMonster, id);

		if(prof_mon == null) {
			string msg = Printf.printf(MessageManager.getInstance().getMessage(441));
			_cbMessage(new AppEvent(AppEvent.APPEVENT_MESSAGE, msg));
			return;
		}

		// ランダム座標に呼び出す
		AsPoint	pAsPoint	= new AsPoint(512.0f + 512.0f * UnityEngine.Random.value, 288.0f + 224.0f * UnityEngine.Random.value);
		// Random.value gives x from 512 to 1024 and y from 288 to 512; for example, 0.5 gives
		// (768, 400) before scroll is added.
		prof_mon.m_formationPos = new AsPoint(pAsPoint.x + _battleParam.m_bgInfo.m_scrollPos, pAsPoint.y);

		_setCallMonsterParam(_creatureManager.createEnemyMonster(prof_mon, true));

		string		name	= prof_mon.m_nick;
		string		nameVal	= AScomp.replace(name, " ", "");
		string		msgPara	= Printf.printf(MessageManager.getInstance().getMessage(440), nameVal);

		// The outbreak effect shows the arrival with the nickname, spaces removed, in the message.
		_directManager.addDirect(new DirectQuestOutBreak(_creatureManager, new ArrayList(new ProfileMonster[]{prof_mon}), msgPara));
	}

	/// <summary>
	/// Spawns a split copy with the same species and level from _aSplitMonster. If none matches,
	/// nothing happens.
	/// </summary>
	virtual protected void	_cbSplitMons(CEvent cevent) {
		BattleEvent 	be		= cevent as BattleEvent;
		BattleMonster	monster	= be.param as BattleMonster;
		int			id		= monster.m_profMons.m_profSpecies.m_speciesId;
		ProfileMonster		prof_mon	= _addMonsBySkill(_aSplitMonster, id, monster.m_level);

		if(prof_mon == null) {
			return;
		}

		BattleMonster	battleMonster	= _creatureManager.createEnemyMonster(prof_mon, true);
		// The copy starts at the source's position and HP and is moved 2 pixels down so the two do
		// not overlap exactly.
		battleMonster.m_pos	= monster.m_pos;	//分裂したモンスターと同じ場所に配置

		battleMonster.m_status.m_hp	= monster.m_hp;	//分裂したモンスターと同じ値を設定
		battleMonster.m_posY		+= 2;			//重なってると厳しいので2px下げる

		_setCallMonsterParam(battleMonster);

		string		name	= monster.m_nick;
		string		nameVal	= AScomp.replace(name, " ", "");
		string		msgPara	= Printf.printf(MessageManager.getInstance().getMessage(442), nameVal);

		_directManager.addDirect(new DirectQuestSplitMons(_creatureManager, prof_mon, msgPara));
	}

	// 復帰の通知
	virtual protected void	_cbReturnExclude(CEvent cevent) {
		// A returning monster gets a floating message over it through its own manager's effect
		// manager.
		BattleEvent	be	= cevent as BattleEvent;
		BattleMonster monster = be.param as BattleMonster;

		DebugUtil.assert(monster != null, "復帰モンスターの情報が無い - BattleBase._cbReturnExclude");

		string	message	= MessageManager.getInstance().getMessage(1018);

		EffectMonsMessage	eff	= new EffectMonsMessage(	// 解説
			monster,
			monster.m_manager.m_battleParam.m_sprEffectFront,
			message,
			0.0f,
			Config.CONDITION_MSG_FRAME
		);
		monster.m_manager.m_effectManager.addEffect(eff);
	}

	// 蘇生の通知
	virtual protected void	_cbRevive(CEvent cevent) {
		// Queues a revival effect built from the parameters in the event.
		BattleEvent	be	= cevent as BattleEvent;
		DirectQuestReviveParam param = be.param as DirectQuestReviveParam;

		DebugUtil.assert(param != null, "蘇生の為の情報がない - BattleBase");
		_directManager.addDirect(new DirectQuestRevive(param));
	}




	virtual protected void	_setCallMonsterParam(BattleMonster monster) {}


	//指定したidのモンスターの情報を返し、リストから除外する
	virtual protected ProfileMonster	_addMonsBySkill(ArrayList aMons, int id, int lv = -1) {
		// Only the first entry with the given species is examined. If lv is given and that entry's
		// level differs, null is returned even when a later entry would match. A match is removed
		// from the list by AScomp.splice.
		ProfileMonster	pm	= null;
		for(int i=0; i<aMons.Count; i++) {
			if((aMons[i] as ProfileMonster).m_speciesId == id) {
				// lv -1 means any level.
				if(lv == -1 || lv == (aMons[i] as ProfileMonster).m_level) {
					pm = aMons[i] as ProfileMonster;
					AScomp.splice(aMons, i, 1, null);
				}
				// The loop stops at the first species match whether or not it was taken.
				break;
			}
		}
		return pm;
	}

	/// <summary>
	/// When passive skills are enabled, each living monster in the group gets the difference
	/// between its passive-adjusted encounter tension and its current tension. For example, tension
	/// 10 that the skill raises to 15 gives +5.
	/// </summary>
	virtual protected void	_addPassiveEncountTension(int division) {
		if(_battleParam.m_bEnablePassiveSkill) {
			ArrayList	aLivingMons	= _creatureManager.getAliveMonsters(division);
			foreach(BattleMonster	mon in aLivingMons) {
				int	tensionAdd	= mon.m_tensionValue;
				// The skill returns a total, so subtracting the current value gives the amount to
				// add.
				tensionAdd = mon.m_profMons.m_passiveSkill.calcEncountTension(tensionAdd, mon, aLivingMons) - tensionAdd;
				mon.addTension(tensionAdd);
			}
		}
	}
}
