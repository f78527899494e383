using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class CaravanBattle : BattleBase
{
	// 配置オフセットＸ
	protected const float _PLAYER_FORMATION_OFFSET_X = -460.8f;
	
	// 配置スケールＸ
	protected const float _PLAYER_FORMATION_SCALE_X = 0.4f;
	
	// EMの配置オフセットＸ
	protected const float _ENEMY_FORMATION_OFFSET_X = 460.8f;
	
	// EMの配置スケールＸ
	protected const float _ENEMY_FORMATION_SCALE_X = -0.4f;
	
	// 開始フェーズ　何もなし
	protected const int _START_PHASE_NONE = 0;
	
	// 開始フェーズ　画面切り替え
	protected const int _START_PHASE_FADE_IN = 1;

	// 開始フェーズ　相手プロフィール表示
	protected const int _START_PHASE_VS = 2;
	
	// 開始フェーズ　登場
	protected const int _START_PHASE_STAGE_IN = 3;
	
	// 開始フェーズ　スタートアナウンス
	protected const int _START_PHASE_START_CAPTION = 4;
	
	// 開始フェーズ　デフォルトの数
	protected const int _START_PHASE_NUM = 5;
	
	// 終了フェーズ　何もなし
	protected const int _GAME_END_PHASE_NONE = 0;
	
	// 終了フェーズ　勝ち
	protected const int _GAME_END_PHASE_WIN = 1;
	
	// 終了フェーズ　負け
	protected const int _GAME_END_PHASE_LOSE = 2;
	
	// 終了フェーズ　引き分け
	protected const int _GAME_END_PHASE_DRAW = 3;
	
	// 終了フェーズ　リタイア
	protected const int _GAME_END_PHASE_RETIRE = 4;

	// 終了フェーズ　画面はけ
	protected const int _GAME_END_PHASE_STAGE_OUT = 5;
	
	// 終了フェーズ　ネットでフェーズ変化する
	protected const int _GAME_END_PHASE_NET = 6;
	
	// 終了フェーズ　デフォルトの数
	protected const int _GAME_END_PHASE_DEFAULT_NUM = 7;
	
	// 戦闘結果の種類　勝ち
	protected const int _CAPTION_VICTORY = 0;

	// 戦闘結果の種類　勝ち　勝利回数１回目
	protected const int _CAPTION_VICTORY_COUNT = 1;
	
	// 戦闘結果の種類　負け
	protected const int _CAPTION_DEFEAT = 2;
	
	// 戦闘結果の種類　引き分け
	protected const int _CAPTION_DRAW = 3;

	// 戦闘結果の種類　リタイア
	protected const int _CAPTION_RUNAWAY = 4;

	// 戦闘結果の種類　スタート
	protected const int _CAPTION_START = 5;
	
	// 戦闘結果の種類　制限時間勝ち
	protected const int _CAPTION_TIMEUP_V = 6;
	
	// 戦闘結果の種類　制限時間負け
	protected const int _CAPTION_TIMEUP_L = 7;
	
	// 敵殲滅フェーズ なし
	protected const int _DESTROY_ENEMY_PHASE_NONE = 0;
	
	// 敵殲滅フェーズ 勝ちジングル
	protected const int _DESTROY_ENEMY_PHASE_WIN_JINGLE = 1;
	
	// キャラバン
	protected TeamOtherPlayerProfile _enemyCaravanData;

	// 演出確認用のスクロール　未使用
	protected float _STAGE_OUT_MOVE_SPEED = 6.0f;
	
	// 演出確認用のスクロールフレーム数　未使用
	protected int _STAGE_OUT_WIN_MOVE_FRAME = 120;
	
	// 退場演出のフェードアウトフレーム数
	protected int _STAGE_OUT_FADE_OUT_FRAME = 15;

	// 戦闘中かどうかフラグ
	protected bool _bBattle;

	// タイマー
	protected CaravanBattleTimerDisp _timerDisp;
	
	// タイマーを使うかどうかフラグ
	protected bool _bUseTimer;

	// VS演出のエフェクト
	protected EffectGhostEncountVs _effectVs;

	// タイマー用リタイア関数
	protected ZnCallback.DefaultCallback _cbRetireFunc;
	
	// 隊列の中心位置
	protected float _formationMapCenterX;

	// プレイヤー側隊列の配置用RECT
	protected Rectangle _formationMapRectPlayer;
	
	// 敵側隊列の配置用RECT
	protected Rectangle _formationMapRectEnemy;
	
	// 視点移動で止めて動いているか
	protected bool _bDirectStop;
	
	// 背景のスケール演出のON/OFF
	protected bool _bBgScale;

	// 開始フェーズ
	protected int			_startPhase;
	
	// 開始フェーズのフレーム数
	protected int			_startFrame;
	
	// スタートアナウンスのエフェクト
	protected EffectOneMc	_effectStartCaption;

	// 終了フェーズ
	protected int			_gameEndPhase;
	
	// 終了フェーズのフレーム数
	protected int			_gameEndFrame;
	
	// キャプション再生機のリスト
	protected ArrayList _aCaptionName;
	
	// 戦闘終了時キャプションのエフェクト
	protected EffectCaption _effectCaptionGameEnd;

	// 敵殲滅フェーズ
	protected int			_destroyEnemyPhase;
	
	// 敵殲滅フェーズのフレーム数
	protected int			_destroyEnemyFrame;

	// コンストラクタ
	public CaravanBattle() : base()
	{
		// Marks both the shared battle profile and this battle's parameters as PvP; release()
		// clears the profile flag again. The caption list order must match the _CAPTION_*
		// constants, because _captionName indexes it directly; for example _CAPTION_START = 5
		// selects "BattleStartMc".
		_enemyCaravanData		= null;
		_bDirectStop			= false;
		_cbRetireFunc			= null;
		ProfileSystem.m_profileBattle.m_bPvp = true;
		_battleParam.m_bPvp		= true;
		_bUseTimer				= true;
		ProfileSystem.m_profileBattle.setParadeAccelerate(1);
		_aCaptionName			= new ArrayList(new string[]{ "BattleVictoryMc", "VictoryCountMc", "BattleDefeatMc", "BattleDrawMc", "BattleRunAwayMc", "BattleStartMc", "BattleTimeUpVMc", "BattleTimeUpLMc" });
	}

	// 解放
	public override void release()
	{
		// The shared profile flag is reset before the base teardown runs.
		ProfileSystem.m_profileBattle.m_bPvp = false;
		base.release();
		_effectStartCaption = null;
	}

	// 毎フレームの処理
	public override bool control()
	{
		// データ管理
		bool ret = base.control();
		// 背景のスケール
		if(_bBgScale) {
			// The background scale follows _bBattle, which is true from _execStart until
			// _cbBattleEnd. It is only applied while _bBgScale is set, and _start turns that flag
			// on.
			_controlBgScaleOffset(_bBattle, true);
		}
		
		return ret;
	}
	
	protected virtual int _getMapScrollX()
	{
		// Horizontal scroll count added to the background in _start before the monsters are
		// placed.
		return 1024;
	}
	
	protected bool _getEnablePickup()
	{
		return true;
	}
	
	protected bool _getEnableHomete()
	{
		return true;
	}
	
	/// <summary>
	/// Passed to the timer as its start value in seconds by _createUi.
	/// </summary>
	protected int _getTimeLimit()
	{
		return 60;
	}
	
	// データ読み込みの開始
	protected override void _load()
	{
		_bgLoad();
		ArrayList extraList = new ArrayList();
		extraList.Add(_captionSwfPath);
		ResourceManager.getInstance().loadArray(extraList);
		
		AsSoundManager.getInstance().loadBgmResource(10);
		// When the tutorial resource set is being loaded, this first group of sound effects is
		// skipped. The group after the block is always requested.
		if (!ResourceManager.getInstance().m_bTutorialResourceLoad)
		{
			AsSoundManager.getInstance().loadSeResource(36, false);
			AsSoundManager.getInstance().loadSeResource(26, false);
			AsSoundManager.getInstance().loadSeResource(127, false);
			AsSoundManager.getInstance().loadSeResource(131, false);
			AsSoundManager.getInstance().loadSeResource(67, false);
			AsSoundManager.getInstance().loadSeResource(80, false);
			AsSoundManager.getInstance().loadSeResource(39, false);
			AsSoundManager.getInstance().loadSeResource(28, false);
			AsSoundManager.getInstance().loadSeResource(132, false);
			AsSoundManager.getInstance().loadSeResource(133, false);
			AsSoundManager.getInstance().loadSeResource(134, false);
			AsSoundManager.getInstance().loadSeResource(25, false);
			AsSoundManager.getInstance().loadSeResource(68, false);
			AsSoundManager.getInstance().loadSeResource(EffectGhostEncountVs.m_seId, false);
		}
		AsSoundManager.getInstance().loadSeResource(65, false);
		AsSoundManager.getInstance().loadSeResource(141, false);
		AsSoundManager.getInstance().loadSeResource(38, false);
		AsSoundManager.getInstance().loadSeResource(78, false);
		AsSoundManager.getInstance().loadSeResource(53, false);
		AsSoundManager.getInstance().loadSeResource(27, false);
		AsSoundManager.getInstance().loadSeResource(35, false);
		AsSoundManager.getInstance().loadSeResource(138, false);
		AsSoundManager.getInstance().loadSeResource(30, false);
		AsSoundManager.getInstance().loadSeResource(49, false);
		AsSoundManager.getInstance().loadSeResource(32, false);
		AsSoundManager.getInstance().loadSeResource(31, false);
		AsSoundManager.getInstance().loadSeResource(118, false);
		AsSoundManager.getInstance().loadSeResource(179, false);
		
		// Queues monster and skill data for every enemy in the encounter. Player-side monsters are
		// not loaded here.
		_loadMonsterAndSkill( _battleParam.m_profCaravanEncount.m_aEnemyMons );
	}

	/// 初期化の前処理
	protected override void _preInitialize()
	{
		base._preInitialize();
	}

	/// 初期化
	protected override void _initialize()
	{
		// 20 * 0.025 gives a player knockback ratio of 0.5.
		base._initialize();
		// ログ出力用の設定
		_creatureManager.setLogFunction(null, null);
		//ノックバック率を設定する
		_creatureManager.m_nockBackRatioPlayer = 20*0.025f;
	}

	protected override void _initializeCreature()
	{
		// Provisional center; _start replaces it with 512 divided by the screen scale.
		_formationMapCenterX = 512;

		_formationMapRectPlayer = new Rectangle();
		_formationMapRectPlayer.x = _PLAYER_FORMATION_OFFSET_X;
		_formationMapRectPlayer.y = 317;
		// 819.2 * 0.4 gives a width of 327.68. The enemy rect below uses the same size, with x and
		// width negated to -460.8 wide and -327.68.
		_formationMapRectPlayer.width = 819.2f * _PLAYER_FORMATION_SCALE_X;
		_formationMapRectPlayer.height = 975f * 0.2f;

		_formationMapRectEnemy = new Rectangle();
		_formationMapRectEnemy.x = _ENEMY_FORMATION_OFFSET_X;
		_formationMapRectEnemy.y = 317;
		_formationMapRectEnemy.width = 819.2f * _ENEMY_FORMATION_SCALE_X;
		_formationMapRectEnemy.height = 975f * 0.2f;

		// Player monsters come from m_aCarriageMons and the enemy monsters from the encounter
		// profile. Each monster gets the side-specific callback that converts formation
		// coordinates to map coordinates.
		foreach (ProfileMonster prof in m_aCarriageMons)
		{
			BattleMonster monster = _creatureManager.createMonster( prof, (int)MONSTER_SIDE.PLAYER, false );
			monster.setCalcFormationPosCallback( _cbCalcFormationPosPlayer );
		}
		_creatureManager.resetPlayerMonsterTacticalFormation( true, false );

		foreach (ProfileMonster prof in _battleParam.m_profCaravanEncount.m_aEnemyMons)
		{
			BattleMonster monster = _creatureManager.createMonster(prof, (int)MONSTER_SIDE.EM, false);
			monster.setCalcFormationPosCallback( _cbCalcFormationPosEnemy );
		}
		_creatureManager.resetEnemyMonsterTacticalFormation( true );
		
		// 探索、逃げるともに無効
		_creatureManager.m_aiManager.setConfigSearchCarriage((int)MONSTER_SIDE.EM,false);
		// Enemy AI is told neither to search for the carriage nor to escape, so enemies stay in
		// the fight.
		_creatureManager.m_aiManager.setConfigAllowEscape((int)MONSTER_SIDE.EM, false);

	}

	/// プレイヤー側の配置計算用コールバック
	protected AsPoint _cbCalcFormationPosPlayer(AsPoint pos, bool bBackward)
	{
		// Forward mode maps the formation point into the player rect and then shifts it by the
		// center. Backward mode undoes these steps in reverse order, removing the center first and
		// then unmapping.
		AsPoint posNew = pos.clone();
		if( !bBackward )
		{
			posNew = ProfileMonster.mapFormationPos( posNew, _formationMapRectPlayer );
			posNew.x += _formationMapCenterX;
		}
		else
		{
			posNew.x -= _formationMapCenterX;
			posNew = ProfileMonster.unmapFormationPos( posNew, _formationMapRectPlayer );
		}
		return( posNew );
	}

	/// 敵側の配置計算用コールバック
	protected AsPoint _cbCalcFormationPosEnemy( AsPoint pos, bool bBackward )
	{
		// Enemy positions also add the background scroll position, so they sit relative to the
		// scrolled map. Backward conversion is not supported here: it only logs a warning and
		// returns an unchanged copy.
		AsPoint posNew = pos.clone();
		if( !bBackward )
		{
			posNew = ProfileMonster.mapFormationPos( posNew, _formationMapRectEnemy );
			posNew.x += _battleParam.m_bgInfo.m_scrollPos + _formationMapCenterX;
		}
		else
		{
			DebugUtil.printf( "WARNING : GhostEncountBattle._cbCalcFormationPosEnemy が逆算で呼ばれた" );
		}
		return( posNew );
	}
	
	/// 視点移動クリック
	protected override void _cbDirectFadeIn(CEvent cevent)
	{
		base._cbDirectFadeIn(cevent);
		
		// The timer is paused while a view move is in progress. The flag also feeds into _pause,
		// so closing the pause menu does not resume the timer during a view move.
		_bDirectStop = true;
		if(_bUseTimer) { _timerDisp.setPause(_bDirectStop); }
	}
	
	/// 視点移動終了
	protected override void _cbDirectFadeEnd(CEvent cevent)
	{
		_bDirectStop = false;
		if(_bUseTimer) { _timerDisp.setPause(_bDirectStop); }
	}
	
	/// 視点移動クリックキャンセル
	protected override void _cbDirectFadeCancel(CEvent cevent)
	{
		_cbDirectFadeEnd(null);
	}
	
	/// 開始演出
	protected override void _start()
	{
		// ゴースト戦　とBGM
		AsSoundManager.getInstance().playBgm(10, 1000);

		// 背景のカウントをあげておく
		_battleParam.StopScroll();
		// Scrolling is stopped first, so the count added here is not changed by the scroll while
		// the monsters are being placed.
		_battleParam.m_bgInfo.addCount( _getMapScrollX() );

		// 画面切り替え演出に合わせて微修正
		_formationMapCenterX = 512f / _battleParam.m_bgInfo.m_screenScale;
		
		// Every monster is put in direct mode and parked at x = -512 with AI disabled. From here
		// the presentation controls movement, until _execStart and changeBattleMode.
		foreach( BattleMonster monster in _creatureManager.getMonsterList() )
		{
			monster.setDirectMode( true );
			monster.m_posX   = -512f;
		}
		_creatureManager.bEnableAI = false;
		
		_bBgScale = true;

		// 開始演出
		_setStartPhase(_START_PHASE_FADE_IN);
	}

	/// 開始演出フェーズを設定
	protected void _setStartPhase(int phase)
	{
		// The early return for an unchanged phase keeps entry handlers from running twice. Phases
		// without a case, including _START_PHASE_NONE, go to the option hook.
		if(_startPhase != phase) {
			_startPhase = phase;
			switch(_startPhase) {
				case _START_PHASE_FADE_IN:
					_changeStartFadeIn();
					break;
				case _START_PHASE_VS:
					_changeStartVs();
					break;
				case _START_PHASE_STAGE_IN:
					_changeStartStageIn();
					break;
				case _START_PHASE_START_CAPTION:
					_changeStartStartCaption();
					break;
				default:
					_setStartPhaseOption(_startPhase);
					break;
			}
		}
	}
	
	/// 開始演出
	protected override void _controlStart()
	{
		// Called every frame during the start step; each handler decides for itself when to
		// advance.
		switch(_startPhase) {
			case _START_PHASE_FADE_IN:
				_controlStartFadeIn();
				break;
			case _START_PHASE_VS:
				_controlStartVs();
				break;
			case _START_PHASE_STAGE_IN:
				_controlStartStageIn();
				break;
			case _START_PHASE_START_CAPTION:
				_controlStartStartCaption();
				break;
			default:
				_controlStartPhaseOption();
				break;
		}
	}
	
	protected void _setStartPhaseOption(int phase)
	{
		
	}
	
	protected void _controlStartPhaseOption()
	{
		
	}

	/// 開始フェード
	protected void _changeStartFadeIn()
	{
		ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);
	}
	
	/// 開始フェード
	protected void _controlStartFadeIn()
	{
		// Advances as soon as the wipe started in _changeStartFadeIn has finished.
		if(ProcessMain.getInstance().isWipeStop()) {
			_setStartPhase(_START_PHASE_VS);
		}
	}

	/// キャラ紹介
	protected virtual void _changeStartVs()
	{
		// The VS effect gets the encounter profile and the player's carriage monsters, plus
		// _cbVsCancel for a tap.
		var effectMc = _priority.getPriorityMc(113);
		_effectVs = new EffectGhostEncountVs(effectMc, _battleParam.m_profCaravanEncount, m_aCarriageMons, _cbVsCancel);
		_effectManager.addEffect(_effectVs);
	}
	
	/// キャラ紹介
	protected void _controlStartVs()
	{
		// Moves on once the VS effect has asked to be released.
		if(_effectVs.m_bRequestRelease) {
			_setStartPhase(_START_PHASE_STAGE_IN);
		}
	}
	
	/// タップで演出終了
	protected void _cbVsCancel()
	{
		// A tap during the VS presentation jumps straight to BATTLE_STEP.END instead of continuing
		// into the battle.
		_setStep(BATTLE_STEP.END);
	}

	/// モンスター登場演出用の関数待機時間
	protected virtual int m_walkFrame
	{
		// Frame count passed to both walk-in directions; subclasses can override it.
		get { return 90; }
	}

	/// 登場演出
	protected void _changeStartStageIn()
	{
		// The formations are reset again, so the walk-ins start from fresh tactical positions
		// after the -512 parking done in _start.
		_creatureManager.resetPlayerMonsterTacticalFormation(true, true);
		_creatureManager.resetEnemyMonsterTacticalFormation(true);
		int walkFrame = m_walkFrame;
		_directManager.addDirect(new DirectMonsterWalkIn(_creatureManager, (int)MONSTER_SIDE.PLAYER, -512f, walkFrame));
		_directManager.addDirect(new DirectMonsterWalkIn(_creatureManager, (int)MONSTER_SIDE.EM, 512f, walkFrame));
	
	}
	
	/// 登場演出
	protected void _controlStartStageIn()
	{
		// Waits until every queued direction, including both walk-ins, has finished.
		if(!_directManager.isPlaying()) {
			_setStartPhase(_START_PHASE_START_CAPTION);
		}
	}
	
	/// スタートアナウンス
	protected void _changeStartStartCaption()
	{
		var effectMc = _priority.getPriorityMc(113);
		var captionMc = ResourceManager.getInstance().createResource(_captionName(_CAPTION_START), _captionSwfPath);
		_effectStartCaption = new EffectOneMc(captionMc, effectMc, Config.SCREEN_CENTER_POS, false);
		_effectManager.addEffect(_effectStartCaption);

		// 「スタートアナウンス」時の叫びSE再生
		AsSoundManager.getInstance().playSe(179, 1f, 2);
	}
	
	/// スタートアナウンス
	protected void _controlStartStartCaption()
	{
		// A null caption effect counts as finished, so the phase still advances. Setting NONE
		// before BATTLE leaves _controlStart in its empty default branch from then on.
		if(_effectStartCaption == null || _effectStartCaption.m_bRequestRelease) {
			_setStartPhase(_START_PHASE_NONE);
			_setStep(BATTLE_STEP.BATTLE);

			// 開始演出で下がった緊張をUPさせる。
			_addPassiveEncountTension( (int)MONSTER_SIDE.PLAYER );
			_addPassiveEncountTension( (int)MONSTER_SIDE.EM );
		}
	}
	
	/// 開始演出
	protected override void _execStart()
	{
		// UI出現
		_setUiShow(true);
		_setUiEnable(true);
		// Pause input is accepted only from this point on; before it, the opening presentation
		// cannot be paused.
		_setPauseAccept(true);	// ここからポーズ受け付け開始
		
		// ゲーム開始
		_creatureManager.procGameStart();
		_creatureManager.m_bEnablePickup = _getEnablePickup();
		_creatureManager.m_bHometeEnable = _getEnableHomete();
		
		// タイマー開始
		if(_bUseTimer) { _timerDisp.start(); }
		_bBattle = true;
		
		_creatureManager.changeBattleMode();
		
		_bBgScaleOff = false;
	}
	
	/// ゲーム実行
	protected override void _exec()
	{
		// During the battle step, the only per-frame work here is the enemy-wipe jingle sequence.
		_controlDestroyEnemy();
	}
	
	/// ポーズ on/off
	protected override bool _pause(bool bPause, bool bIgnoreAccept=false, bool bSystemPause=false)
	{
		// When the base refuses the pause change, the timer is left as it is.
		if(!base._pause(bPause, bIgnoreAccept, bSystemPause)) {
			return false;
		}
		
		if(_timerDisp != null && _bUseTimer) {
			// The timer is paused if any of three sources holds a pause: the pause menu, a system
			// pause, or a view move. Releasing one of them does not restart it while another still
			// holds.
			_timerDisp.setPause(_pauseMenu.m_bPauseMenu || _systemPauseCount > 0 || _bDirectStop);
		}
		
		return true;
	}
	
	protected override bool _checkPauseGameEnable()
	{
		// Pausing is allowed only while both sides still have a monster that is not dead.
		return !_creatureManager.isDeadMonsters((int)MONSTER_SIDE.PLAYER) && !_creatureManager.isDeadMonsters((int)MONSTER_SIDE.EM);
	}
	
	/// ゲーム終了判定
	protected override void _checkGameEnd()
	{
		// The result is not evaluated while the pause menu is open.
		if(_pauseMenu.m_bPauseMenu) { return; }
		
		int res = _checkBattleResult(true);
		if(res != -1) {
			_battleParam.m_resultFlag = res;
			_setStep(BATTLE_STEP.GAME_END);
		}
	}
	
	/// 戦闘結果を返す関数（-1:未決着）  戦闘結果から思念を計算する関数にもこの関数は使われています
	protected int _checkBattleResult(bool bDraw=true)
	{
		// Returns 0 for win, 1 for loss, 2 for time-up, and -1 while undecided. With bDraw false,
		// a time-up becomes 4 or 5.
		int ret = -1;
		
		// 戦い終了時
		if(!_bBattle && !_isDoingDestroyEnemy())
		{
			// 相手モンスターが全滅した
			if (_creatureManager.isRetireMonsters((int)MONSTER_SIDE.EM) && _creatureManager.isDeadMonsters((int)MONSTER_SIDE.PLAYER) == false) {
				// Only checked after _cbBattleEnd has cleared _bBattle and any win jingle has
				// finished. This is how a win waits for the jingle.
				ret = 0;
			}
			
			// 自分のモンスターが全滅した（復活チェックが無い）
			if (!_battleParam.m_bRevivalCheck && _creatureManager.isRetireMonsters((int)MONSTER_SIDE.PLAYER)) {
				// Checked after the win test, so a total player wipe overrides ret = 0 unless a
				// revival check is pending.
				ret = 1;
			}
		}
		
		// 時間切れ
		if(ret == -1 && _bUseTimer && 
		   _timerDisp.m_bTimeOver && !_creatureManager.isDeadMonsters((int)MONSTER_SIDE.PLAYER) && !_creatureManager.isDeadMonsters((int)MONSTER_SIDE.EM)) {
			// A time-up counts only if no result exists yet and both sides still have a live
			// monster.
			ret = 2;
		}
		
		// 引き分けチェックなしは、引き分けだったら別の結果に変更する
		if(!bDraw && ret == 2) {
			var playerList = _creatureManager.getCreatures((int)MONSTER_SIDE.PLAYER);
			var emList = _creatureManager.getCreatures((int)MONSTER_SIDE.EM);
			// Retired counts are list sizes minus living monsters. Example: player 1 retired and
			// enemy 3 retired gives 4.
			int playerRetired = playerList.Count - _creatureManager.getAliveMonsters((int)MONSTER_SIDE.PLAYER).Count;
			int emRetired = emList.Count - _creatureManager.getAliveMonsters((int)MONSTER_SIDE.EM).Count;
			if(playerRetired < emRetired) {
				ret = 4;
			} else if (playerRetired > emRetired) {
				ret = 5;
			}
			
			if(ret == 2) {
				// On equal retire counts, damage decides. Equal damage also goes to 4.
				if(_battleParam.m_giveDamage >= _battleParam.m_sufferDamage) {
					ret = 4;
				} else {
					ret = 5;
				}
			}
		}
		
		return ret;
	}
	
	/// リタイアコールバック
	private void _cbRetire()
	{
		// Retire only takes effect during the BATTLE step. Result flag 3 is routed to the RETIRE
		// phase by _changeGameEndPhase.
		if(_phase == BATTLE_STEP.BATTLE)
		{
			_battleParam.m_resultFlag = 3;
			_setStep(BATTLE_STEP.GAME_END);
		}
	}
	
	/// ｹﾞｰﾑ終了
	protected override void _gameEnd()
	{
		// 攻撃力/ガード力の加算表示分を外す
		foreach( BattleMonster mons in _creatureManager.getCreatures( (int)MONSTER_SIDE.PLAYER ) )
		{
			// Removes the displayed skill-based attack and guard offsets from player monsters
			// before the end presentation.
			mons.clearSkillStatusOffset();
		}

		if(_bUseTimer) { _timerDisp.stop(); }

		// ゴースト戦（結果表示フェーズへ移行）
		_setGameEndPhase(_GAME_END_PHASE_NET);
	}
	
	/// 終了演出フェーズを設定
	protected void _setGameEndPhase(int phase)
	{
		// Same rule as the start machine: the entry handler runs only on a real change. NONE and
		// NET-like extras go through _changeGameEndOption.
		if(_gameEndPhase != phase) {
			_gameEndPhase = phase;
			switch(_gameEndPhase) {
				case _GAME_END_PHASE_WIN:
					_changeGameEndWin();
					break;
				case _GAME_END_PHASE_LOSE:
					_changeGameEndLose();
					break;
				case _GAME_END_PHASE_DRAW:
					_changeGameEndDraw();
					break;
				case _GAME_END_PHASE_RETIRE:
					_changeGameEndRetire();
					break;
				case _GAME_END_PHASE_STAGE_OUT:
					_changeGameEndStageOut();
					break;
				case _GAME_END_PHASE_NET:
					_changeGameEndNet();
					break;
				default:
					_changeGameEndOption(phase);
					break;
			}
		}
	}
	
	protected virtual void _changeGameEndOption(int phase)
	{
	}
	
	/// 終了演出
	protected override void _controlGameEnd()
	{
		// There is no NET case, so a phase left at NET is handled by _controlGameEndOption.
		switch(_gameEndPhase) {
			case _GAME_END_PHASE_WIN:
				_controlGameEndWin();
				break;
			case _GAME_END_PHASE_LOSE:
				_controlGameEndLose();
				break;
			case _GAME_END_PHASE_DRAW:
				_controlGameEndDraw();
				break;
			case _GAME_END_PHASE_RETIRE:
				_controlGameEndRetire();
				break;
			case _GAME_END_PHASE_STAGE_OUT:
				_controlGameEndStageOut();
				break;
			default:
				_controlGameEndOption(_gameEndPhase);
				break;
		}
	}
	
	protected virtual void _controlGameEndOption(int phas)
	{
	}
	
	protected static string _captionSwfPath
	{
		get { return "Caption/CaptionGhostEncount.swf"; }
	}
	
	protected string _captionName(int val)
	{
		// Indexes the list built in the constructor. Any value outside 0 to 7 is outside the list.
		return _aCaptionName[val] as string;
	}
	
	protected void _nextWndOpen(AsPoint pos, ZnCallback.DefaultCallback cbEnd)
	{
		// A null position keeps the NEXT button where it already is.
		if(pos != null)
		{
			_nextBtnMc.x = pos.x;
			_nextBtnMc.y = pos.y;
		}
		var btnInfo = new ArrayList(new BtnClipInfo[]{ 
			new BtnClipInfo(0, _nextBtnMc.getChildByName("AnimBtn")) 
		});
		// When the button is pressed, the window is closed before cbEnd runs.
		_nextWnd.Open(btnInfo, delegate(InOutWnd wnd) 
		{
			wnd.Close(null);
			cbEnd();
		});
	}
	
	protected void _nextWndOpenWithPosMc(DisplayObject posMc, ZnCallback.DefaultCallback cbEnd)
	{
		AsPoint pos = null;
		if(posMc != null)
		{
			// The origin of posMc is converted to global coordinates, so the button lands on the
			// marker wherever the caption is placed.
			pos = new AsPoint(posMc.localToGlobal(new Vector2(0, 0)));
		}
		_nextWndOpen(pos, cbEnd);
	}

	/// 勝ったときのSE
	protected virtual void _playSeGameEndWin()
	{
		AsSoundManager.getInstance().playMe(1, 1.0f);
	}
	
	/// 勝ち
	protected virtual void _changeGameEndWin()
	{
		// 勝利
	}
	
	/// 勝ち
	protected virtual void _controlGameEndWin()
	{
		// The WIN phase has no presentation of its own here and moves to STAGE_OUT on its first
		// control frame. The same applies to LOSE and RETIRE.
		_setGameEndPhase(_GAME_END_PHASE_STAGE_OUT);
	}
	
	/// 負けたときのSE
	protected virtual void _playSeGameEndLose()
	{
		AsSoundManager.getInstance().playMe( 0 );
	}
	
	/// 負け
	protected virtual void _changeGameEndLose()
	{
		// 敗北
	}
	
	/// 負け
	protected virtual void _controlGameEndLose()
	{
		_setGameEndPhase(_GAME_END_PHASE_STAGE_OUT);
	}
	
	/// 引き分け報酬なし
	protected virtual void _changeGameEndDraw()
	{
		AsSoundManager.getInstance().playSe(53, 1f, 2);
		
		// キャラバンの「敗北キャプション」は流石に無いので「引き分けキャプション」で誤魔化す

		AsSoundManager.getInstance().fadeOutBgm(ZnUtils.ms2frame(600), false);
		
		var effectMc 	= _battleParam.getPrioritySpr(113);
		var captionStr 	= MessageManager.getInstance().getMessage(2383);
		
		var captionMc		= ResourceManager.getInstance().createResource(_captionName(_CAPTION_DRAW), _captionSwfPath);
		
		// Fills the caption's text field with message 2383. _gameEndFrame = 0 starts the countdown
		// to the NEXT button in _controlGameEndDraw.
		TextControl.setText(captionMc.getChildByTree("defeatTextMc.textDt"), captionStr);
		_effectCaptionGameEnd = new EffectCaption(captionMc, effectMc, Config.SCREEN_CENTER_POS, -1);
		_effectManager.addEffect(_effectCaptionGameEnd);
		
		// Other directions are stopped so they do not run over the draw caption.
		_directManager.exitChild();
		
		// NEXTボタン表示
		_gameEndFrame = 0;
	}
	
	protected virtual void _controlGameEndDraw()
	{
		if(_gameEndFrame >= 0)
		{
			// Frames are counted with the actual progress per tick. After 60, the NEXT window
			// opens at the caption's btnPos marker. _gameEndFrame = -1 keeps it from opening
			// again.
			_gameEndFrame += ASutil.GetProgressFrame();
			if(_gameEndFrame >= 60)
			{
				_nextWndOpenWithPosMc(_effectCaptionGameEnd.m_mcEffect.getChildByName("btnPos"), delegate() 
				{
					_effectCaptionGameEnd.playOut();
				});
				_gameEndFrame = -1;
			}
		}
		// The NEXT window is updated every frame, both before and after it opens.
		_nextWnd.Control();
		
		// Pressing NEXT plays the caption out. Once the caption asks to be released, the stage-out
		// follows.
		if(_effectCaptionGameEnd.m_bRequestRelease) {
			_setGameEndPhase(_GAME_END_PHASE_STAGE_OUT);
		}
	}
	
	/// リタイア
	protected virtual void _changeGameEndRetire()
	{
	}
	
	/// リタイア
	protected virtual void _controlGameEndRetire()
	{
		_setGameEndPhase(_GAME_END_PHASE_STAGE_OUT);
	}
	
	/// 画面はけ演出
	protected virtual void _changeGameEndStageOut()
	{
		// 勝ちのときは退場演出しない
		if(_battleParam.m_resultFlag != BattleParam.RESULT_WIN)
		{
			// Both sides walk out with their fade-out length set to _STAGE_OUT_FADE_OUT_FRAME (15
			// frames).
			_directManager.addDirect(new DirectMonsterWalkOut(_creatureManager, (int)MONSTER_SIDE.PLAYER, 0, true, _STAGE_OUT_FADE_OUT_FRAME));
			_directManager.addDirect(new DirectMonsterWalkOut(_creatureManager, (int)MONSTER_SIDE.EM, 0, true, _STAGE_OUT_FADE_OUT_FRAME));
		}
	}
	
	/// 画面はけ演出
	protected virtual void _controlGameEndStageOut()
	{
		// Setting NONE calls the empty option hook; the step then advances to RESULT.
		if(!_directManager.isPlaying()) {
			_setGameEndPhase(_GAME_END_PHASE_NONE);
			_setStep(BATTLE_STEP.RESULT);
		}
	}
	
	/// ネットでフェーズ変化する場合の演出
	protected virtual void _changeGameEndNet()
	{
		_changeGameEndPhase();
	}
	
	/// ゲーム終了フェーズ変更
	protected void _changeGameEndPhase()
	{
		// Result flags from _checkBattleResult and _cbRetire are mapped to phases. Flags 4 and 5
		// have no case and leave the phase at NET.
		switch(_battleParam.m_resultFlag)
		{
			case 0:
				_setGameEndPhase( _GAME_END_PHASE_WIN );
				break;
			case 1:
				_setGameEndPhase( _GAME_END_PHASE_LOSE );
				break;
			case 2:
				_setGameEndPhase( _GAME_END_PHASE_DRAW );
				break;
			case 3:
				_setGameEndPhase( _GAME_END_PHASE_RETIRE );
				break;
		}
	}
	
	/// リザルト計算
	protected override void _stepResult()
	{
	}
	
	/// リザルト
	protected override void _controlResult()
	{
		// Nothing is calculated in the result step, so it moves to END on the first frame.
		_setStep(BATTLE_STEP.END);
	}
	
	/// 戦いが始まる
	protected override void _cbBattleStart()
	{
		base._cbBattleStart();
	}
	
	/// 戦いが終わる
	protected override void _cbBattleEnd(int status)
	{
		// The UI is disabled and the timer stopped with its retire button disabled, so no retire
		// can come after the battle is over.
		base._cbBattleEnd(status);
		_setUiEnable(false);
		
		if(_bUseTimer) {
			_timerDisp.stop();
			_timerDisp.buttonEnable(false);
		}
		
		// Clearing _bBattle allows _checkBattleResult to evaluate the wipe results.
		_bBattle = false;
		switch(status)
		{
			case 1:		// 勝ち
				// Status 1 starts the win jingle. The wipe result is held back until
				// _controlDestroyEnemyWinJingle returns to NONE.
				_setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_WIN_JINGLE);			// 勝ちジングル再生
				break;
			case 0:		// 負け
				// 負けジングル再生はキャプションの方に一回で行う
				break;
		}
	}
	
	/// 敵殲滅演出中
	private bool _isDoingDestroyEnemy()
	{
		return (_destroyEnemyPhase != _DESTROY_ENEMY_PHASE_NONE);
	}
	
	/// 敵殲滅フェーズ設定
	protected void _setDestroyEnemyPhase(int phase)
	{
		if(_destroyEnemyPhase != phase)
		{
			_destroyEnemyPhase = phase;
			switch(_destroyEnemyPhase)
			{
				case _DESTROY_ENEMY_PHASE_WIN_JINGLE:
					_changeDestroyEnemyWinJingle();
					break;
			}
		}
	}
	
	/// 敵殲滅演出実行
	protected void _controlDestroyEnemy()
	{
		// The jingle sequence is frozen while the menu pause is active.
		if(_battleParam.m_bMenuPause)
		{
			return;
		}
		
		switch(_destroyEnemyPhase)
		{
			case _DESTROY_ENEMY_PHASE_WIN_JINGLE:
				_controlDestroyEnemyWinJingle();
				break;
		}
	}
	
	/// 勝ち殲滅時のSE
	protected virtual void _playSeDestroyEnemy()
	{
		AsSoundManager.getInstance().playMe(13);
	}

	/// 勝ちジングル再生開始
	protected void _changeDestroyEnemyWinJingle()
	{
		_playSeDestroyEnemy();
		// The encounter win is recorded when the jingle starts, not when it ends.
		_battleParam.winOneEncount();
		_destroyEnemyFrame = 0;
	}
	
	/// 勝ち殲滅演出
	protected void _controlDestroyEnemyWinJingle()
	{
		// Waits until the music effect started by _playSeDestroyEnemy has stopped.
		if(!AsSoundManager.getInstance().isPlayMe())
		{
			_setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_NONE);
		}
	}
	
	/// 登録を行うUIのリストを返す
	protected override ArrayList _getUiRegisterFilePathAry()
	{
		ArrayList aRet = base._getUiRegisterFilePathAry();
		// The timer's asset file is added to the base UI list, so it is registered before
		// _createUi builds the timer.
		aRet.AddRange(CaravanBattleTimerDisp.getRegisterFilePathAry());
		return aRet;
	}
	
	/// UI生成
	protected override void _createUi()
	{
		base._createUi();
		
		// The pause menu's retire option uses _cbRetire, which only acts during BATTLE.
		_pauseMenu.setRetireCallback(_cbRetire);
		_pauseMenu.m_retireYnMessageId = 2389;
		if(_bUseTimer)
		{
			// If _cbRetireFunc is still null here, the timer hides its retire button.
			_timerDisp = new CaravanBattleTimerDisp(_priority.getPriorityMc(104), _cbRetireFunc);
			_timerDisp.setStartSecond(_getTimeLimit());
		}
	}
	
	/// UI破棄
	protected override void _releaseUi()
	{
		// The timer is released before the base UI teardown and cleared, so later null checks skip
		// it.
		if(_bUseTimer && _timerDisp != null)
		{
			_timerDisp.release();
			_timerDisp = null;
		}
		
		base._releaseUi();
	}
	
	/// UI毎フレーム
	protected override void _controlUi()
	{
		base._controlUi();
		
		if(_bUseTimer && _timerDisp != null) {
			_timerDisp.control();
		}
	}
	
	/// モンスター退場演出開始
	protected override void _procUiStageOut()
	{
		base._procUiStageOut();
	}
	
	/// ポーズ on/off
	protected override void _procUiPauseMenu(bool bPause)
	{
		base._procUiPauseMenu(bPause);
	}
	
	/// UI表示／非表示設定
	protected override void _setUiShow(bool bShow)
	{
		base._setUiShow(bShow);
		// Assumes _timerDisp exists whenever _bUseTimer is set, so this requires _createUi to have
		// run first.
		if(_bUseTimer) { _timerDisp.setShow(bShow); }
	}
	
	protected override void _setUiEnable(bool bEnable)
	{
		base._setUiEnable(bEnable);
	}
	
	protected override void _setUiEventMode(bool bEventMode)
	{
		base._setUiEventMode(bEventMode);
	}
	
	protected override void _dragStartMonster()
	{
		base._dragStartMonster();
		// The battle UI stays disabled while a monster is being dragged.
		_setUiEnable(false);
	}
	
	protected override void _landingMonster()
	{
		base._landingMonster();
		// The UI is enabled again only once no drag is still in progress.
		if(!_bMonsterDrag)
		{
			_setUiEnable(true);
		}
	}
}

public class CaravanBattleTimerDisp : BattleTimerBase
{
	/// リタイアボタン
	protected ButtonBase _btnRetire;
	
	/// リタイアボタンコールバック
	protected ZnCallback.DefaultCallback _cbRetire;
	
	/// コンストラクタ
	public CaravanBattleTimerDisp(DisplayObjectContainer parent, ZnCallback.DefaultCallback cbRetire=null) : base (parent)
	{
		// The callback must be stored before _initRetireButton, because that method decides on it
		// whether to create the button.
		_cbRetire = cbRetire;
		_initRetireButton();
	}
	
	/// 解放
	public override void release()
	{
		if(_btnRetire != null) {
			// The button is removed from the button manager before the base timer is released.
			ButtonManager.getInstance().delButton(_btnRetire, true);
		}
		_btnRetire = null;
		
		base.release();
	}
	
	/// リソースファイルリストを取得
	public static ArrayList getRegisterFilePathAry()
	{
		var ret = new ArrayList(new string[]{ _timerSwfPath });
		return ret;
	}
	
	/// ボタンの有効化
	public void buttonEnable(bool enable)
	{
		if(_btnRetire != null)
		{
			_btnRetire.enable(enable);
		}
	}
	
	protected static string _timerSwfPath
	{
		get { return "Caption/CaptionGhostEncount.swf"; }
	}
	
	/// タイマー用クリップを生成
	protected override MovieClip _createTimerMc()
	{
		return ResourceManager.getInstance().createResource("TimeLimitMc", _timerSwfPath);
	}
	
	/// リタイアボタンコールバック
	protected void _cbBtnRetire(ButtonBase btn, AsPoint pt)
	{
		// The button is disabled before the callback is forwarded.
		buttonEnable(false);
		// キャラバンのリタイアボタンコールバック保持
		if(_cbRetire != null)
		{
			_cbRetire();
		}
	}
	
	/// リタイアボタンに関する初期化
	protected void _initRetireButton()
	{
		// リタイアボタン
		if(_cbRetire != null) {
			// The button wraps the retireBtn child of the timer clip. Without a callback, that
			// child is hidden instead and _btnRetire stays null, so buttonEnable and release skip
			// it.
			_btnRetire = ButtonManager.getInstance().createButton(
				_timerIsoc.m_mc.getChildByName("retireBtn"),
				delegate(ButtonBase btn, AsPoint pt) { _cbBtnRetire(btn, pt); }
			);
		} else {
			_btnRetire = null;
			_timerIsoc.m_mc.getChildByName("retireBtn").visible = false;
		}
	}
}
