/*
 * Runs a battle against a single boss. An encounter timer counts down, the boss group spawns, and
 * the code steps through its own boss phases while a BossBattleEffect plays the encounter,
 * victory, failure and stage-out presentations. control() runs the handler for the current boss
 * phase, then the effect, then the base battle loop. _BossStep runs a phase's entry step only when
 * the phase actually changes. The battle-end callback, creature-manager state and _battleEnd
 * together decide the result flag. The end-of-game steps move to STEP_RESULT only once the
 * effect's stage-out and the network result are both finished.
 */
using System;
using UnityEngine;
using System.Collections;
using pumpkin.events;
using pumpkin.display;

/**
ボス専用バトル
*/
public class BossBattle : BattleJourney
{
	/// <summary>
	/// Boss phase values. _BossStep runs the matching _step* entry method once, and control() runs
	/// the matching _control* method every frame. BOSS_PHASE_NONE has neither.
	/// </summary>
	const int BOSS_PHASE_NONE = 0;
	const int BOSS_PHASE_ENCOUNT_START = 10;
	const int BOSS_PHASE_ENCOUNT_END = 11;
	const int BOSS_PHASE_ESCAPE = 99;

	//--------------------------------------------------------------------------------------------------------

	float _encountTime;		//遭遇タイミング
	protected float _battleTime;
	ProfileMonster _profBoss;

	/// <summary>
	/// Stays -1 until decided. It becomes 0 when the battle ends with status 1 and the enemy side
	/// was not released, 3 when it was released or the boss escaped, and 1 on status 0 or 2.
	/// _decideResultFlagBoss reads it.
	/// </summary>
	int _battleEnd = -1;

	/// <summary>
	/// Set when the encounter starts. From then on, pausing also requires the enemy side to be
	/// alive.
	/// </summary>
	bool _bBattleStart;		//バトル開始シグナル

	/// <summary>
	/// Current boss phase; only _BossStep changes it.
	/// </summary>
	int _bossPhase;

	int _frame = 0;

	/// <summary>
	/// Created only when the encounter starts, so it is null before then. release and the stage-out
	/// handlers test for null.
	/// </summary>
	BossBattleEffect _bossBattleEffect = null;

	//================================================================================================================
	/**
	 *  関数
	 */
	//================================================================================================================
	public BossBattle()
	{
		_bBattle = false;
		_bEncount = false;

		// Stays true through the intro until _execStart clears it.
		_bBgScaleOff = true;
		_bBgChangeScale = true;
		_aDispHuntEquest = new ArrayList();
	}

	public override void release(){
		// The effect is released before the base class tears down the battle it draws into.
		if(_bossBattleEffect != null){
			_bossBattleEffect.release();
			_bossBattleEffect = null;
		}

		base.release();
	}

	protected override void _load()
	{
		base._load();

		// Preloads the boss caption movies and sounds that BossBattleEffect and _stepEscape play
		// later.
		ResourceManager.getInstance().loadArray(BossBattleEffect.getSwfPath());
		BossBattleEffect.loadSe();
		AsSoundManager.getInstance().loadSeResource(39, false);		//逃げるな！
		AsSoundManager.getInstance().loadSeResource(27, false);		//出現SE
	}
	
	//初期化
	protected override void _initialize() {
		base._initialize();

		// The boss always comes from the first group of the first area, the same group
		// _bossEncount later spawns.
		ProfileJourneyArea courceArea = _battleParam.m_profJourney.m_aArea[0] as ProfileJourneyArea;
		ProfileJourneyGroup courceGroup = courceArea.m_aGroup[0] as ProfileJourneyGroup;

		ArrayList aMons = courceGroup.m_aMonster;

		// bBossmonsの最初の要素がboss//
		_profBoss = null;
		// Takes the first monster flagged as boss. For [A, B(boss), C(boss)] this gives B. With
		// none flagged it falls back to the first entry, so the group must not be empty.
		for (int i = 0 ; i < aMons.Count ; i++) {
			ProfileMonster mons = aMons[i] as ProfileMonster;
			if(mons.m_bBoss){
				_profBoss = mons;
				break;
			}
		}

		if(_profBoss == null){
			_profBoss = (ProfileMonster)courceGroup.m_aMonster[0];
		}

		// Encounter countdown start. _checkBossEncount reduces it while the game is not paused.
		_encountTime = 3f;
	}

	/// <summary>
	/// Ignores a request for the phase already set, so each entry step runs once per change even
	/// though callers request it every frame.
	/// </summary>
	private void _BossStep( int phase ){

		if( _bossPhase == phase ){
			return;
		}

		_bossPhase = phase;

		switch( _bossPhase ){
		case BOSS_PHASE_ENCOUNT_START:
			_stepEncountStart();
			break;
		case BOSS_PHASE_ENCOUNT_END:
			_stepEncountEnd();
			break;
		case BOSS_PHASE_ESCAPE:
			_stepEscape(); 
			break;
		}
	}

	//--------------------------------------------------------------------------------------------------------

	public override bool control() {
		bool bRet = true;

		// The phase handler runs before the effect and the base loop, so a phase change made here
		// is reflected in the same frame's effect update.
		switch( _bossPhase ){
		case BOSS_PHASE_ENCOUNT_START:
			_controlEncountStart();
			break;
		case BOSS_PHASE_ENCOUNT_END:
			_controlEncountEnd();
			break;
		case BOSS_PHASE_ESCAPE:
			_controlEscape();
			break;
		}

		if(_bossBattleEffect != null){
			_bossBattleEffect.control();
		}

		// The result of base.control is passed straight through; bRet's initial true is always
		// overwritten.
		bRet = base.control();
		return bRet;
	}

	protected override void _start()
	{
		base._start();
		
		_battleTime = 120;
	}

	//ボスバトルのBGM
	protected override void _playMainBgm()
	{
		AsSoundManager.getInstance().stopBgm();
		AsSoundManager.getInstance().playBgm(_battleParam.m_fieldInfo.m_bgmBattle , 0);
	}

	//アウトゲームフェードイン
	protected override void _changeStartStageIn() {
		ProcessMain.getInstance().fadeIn( Config.DEFAULT_FADE_FRAME );

		// With scrolling, a quest-in direction plays for 120. With scrolling stopped, the carriage
		// and side 0 are just set to their running and stay motions.
		if (!_battleParam.m_bgInfo.m_bStopScroll) {
			_directManager.addDirect(new DirectQuestIn( _creatureManager, 120 ));
		}
		else
		{
			_creatureManager.getCarriage().changeMotion(0);		//キャリッジを前進走
			_creatureManager.setMotion(0,"stay");
		}
		// AI stays off during the fade-in; _execStart starts it through procGameStart.
		_creatureManager.bEnableAI = false;
	}
	
	//アウトゲームフェードイン処理
	protected override void _controlStartStageIn() {
		// Waits for the quest-in direction to finish before moving to the start phase and STEP_EXEC.
		if(!_directManager.isPlaying()){
			_setStartPhase(_START_PHASE_NONE);
			_setStep(STEP_EXEC);
		}
	}
	
	//ボス生成
	protected void _createBossMonster( ProfileJourneyGroup group )
	{
		// The formation is looked up by the species name of the group's first monster.
		ProfileMonsterSpecies prof = ProfileMonsterSpeciesManager.getInstance().getSpeciesData((group.m_aMonster[0] as ProfileMonster).m_speciesId);
		string formation = prof.m_name;

		ArrayList aMons = _creatureManager.encount(group.m_aMonster , formation, true);

		_setupEnemyFormationPos(group , aMons);
	}
	
	//NET:	ゲームスタート処理 ここから//---------->>
	protected override void _execStart()
	{
		_setUiShow(true);
		_setUiEnable(true);
		_setPauseAccept(true);
		
		_battleParam.m_bEnableTakeBox = true;
		
		//全員のAIを開始
		_creatureManager.procGameStart();
		
		// Scrolling starts here and is stopped in _exec as soon as the battle is active.
		_battleParam.StartScroll();
		
		_bBgScaleOff = false;
	}

	//NET:	ゲーム中 ここから//================================================================================================================
	protected override void _exec()
	{
		// Stops the background once the battle is active, so it does not scroll during the boss
		// fight.
		if (_bBattle && _battleParam.m_bgInfo.isScroll()){
			_battleParam.StopScroll();
		}

		//経過時間計算
		if(_checkTimeUp()){
			_BossStep( BOSS_PHASE_ESCAPE );
		}

		_checkEventBattleJourneyHomete();
		
		//ボス強制遭遇
		if (_checkBossEncount()){
			_bossEncount();
		}
		
		_controlDestroyEnemy();		//敵討伐演出更新
	}
	
	//ここまで//================================================================================================================
	//<<----------	NET:	ゲーム中 ここまで
	
	//	NET:	ゲーム開始・終了処理 ここから//---------->>
	
	protected override bool _checkPauseGameEnable()
	{
		// Before the encounter only side 0 must be alive. After it, both sides must have survivors
		// for pause to be allowed.
		if ( _bBattleStart ){
			return !_creatureManager.isDeadMonsters(0) && !_creatureManager.isDeadMonsters(1);
		}

		return !_creatureManager.isDeadMonsters(0);
	}
	
	//ゲーム終了判定
	protected override void _checkGameEnd()
	{
		// The result is decided only when no battle or encounter is running and no destroy-enemy
		// presentation is in progress.
		if ( !_bBattle && !_bEncount && !_isDoingDestroyEnemy() ){
			int resultFlag = _decideResultFlagBoss();
			
			if (resultFlag != -1) {
				_battleParam.m_resultFlag = resultFlag;
				_setStep(STEP_GAME_END);
			}
		}
	}
	
	/// <summary>
	/// Returns 0 for a clear, 1 for a failure, or -1 while undecided. For example, the enemy side
	/// retired, side 0 alive and _battleEnd 0 gives 0 if the boss was killed and 1 otherwise.
	/// </summary>
	protected int _decideResultFlagBoss()
	{
		//バトルが終了してボスがエスケープした
		if (_creatureManager.isRetireMonsters(1) && !_creatureManager.isDeadMonsters(0)) {
			// _battleEnd values 1 and -1 fall through to the checks below.
			switch( _battleEnd ){
			case 0:
				//後出しでボスを倒した時にクリア
				return _isBossKilled() ? 0 : 1;
			case 3:		//踏み倒し
				return 1;
			}
		}

		// Side 0 retiring counts as a failure only when no revival check is pending.
		if (!_battleParam.m_bRevivalCheck && _creatureManager.isRetireMonsters(0)) {
			return 1;
		}

		//馬車が倒された
		if(_creatureManager.getCarriage().m_bDead){
			// Records why the battle failed so the failure caption can show it.
			_failedStatus = BattleFailedCaption.FAIL_STATE.CARRIAGE_DAMEGED;
			return 1;
		}
		
		// -1 keeps the game running; _checkGameEnd then does not change the step.
		return -1;
	}
	
	protected override void _gameEnd() 
	{
		base._gameEnd();
	}

	//ゲーム終了処理：成功時 ここから//---------->>
	protected override void _changeGameEndSuccess()
	{
		// Relies on the effect created at the encounter.
		_bossBattleEffect.startSuccess();
	}

	//ゲーム終了処理：成功時
	protected override void _controlGameEndSuccess()
	{
		if(_isResultChange()){
			_setStep(STEP_RESULT);
		}
	}
	
	//ゲーム終了処理：失敗時 ここから//---------->>
	protected override void _changeGameEndFailed()
	{
		// The escape presentation is chosen only when the boss survived, side 0 did not retire and
		// the carriage is intact. Any other failure uses the leave presentation.
		bool bBossEscape = !_isBossKilled() && !_creatureManager.isRetireMonsters(0) && !_creatureManager.getCarriage().m_bDead;
		_bossBattleEffect.startFailed( _nextBtnMc, _nextWnd, bBossEscape, _failedStatus );
	}
	
	//ゲーム終了処理：失敗時
	protected override void _controlGameEndFailed()
	{
		if(_isResultChange()){
			_setStep(STEP_RESULT);
		}
	}

	//アウトゲームフェードアウト処理
	protected override void _changeGameEndStageOut() {
		// Without an effect, for example if the game ends before the encounter, the base stage-out
		// is used instead.
		if( _bossBattleEffect != null ){
			_bossBattleEffect.startStageOut();
		}
		else{
			base._changeGameEndStageOut();
		}
	}

	//アウトゲームフェードアウト
	protected override void _controlGameEndStageOut() {
		if( _bossBattleEffect != null ){
			if(_isResultChange()){
				_setStep(STEP_RESULT);
			}
		}
		else{
			base._controlGameEndStageOut();
		}
	}

	private bool _isResultChange()
	{
		// Both the effect's stage-out and the network result must finish before STEP_RESULT.
		return _bossBattleEffect.isStageOutEnd() && _bNetResultFinished;
	}



	
	/* ***********************************************************
	 * 遭遇
	 */
	//フェードアウト開始処理
	private void _stepEncountStart() {
		// UI input is off and both flags are set during the encounter, which blocks _checkGameEnd
		// until the battle ends.
		_setUiEnable( false );
		_bEncount = true;
		_bBattleStart = true;

		// _cbWait and _calcBattleBgScaleOffset are handed to the effect, which calls them when its
		// encounter reaches the wait phase.
		_bossBattleEffect = new BossBattleEffect( _profBoss.m_uniqId, _creatureManager, _directManager, _cbWait, _calcBattleBgScaleOffset);

		_bossBattleEffect.startEncount();
	}

	//フェードアウト処理
	private void _controlEncountStart() {
		if( _bossBattleEffect.isEncountEnd() ){
			_BossStep( BOSS_PHASE_ENCOUNT_END );
		}
	}

	/* ***********************************************************
	 * 遭遇終了
	 */
    //Encount 終了１
    private void _cbWait(){
		_setUiEnable(true);
		
		// Called back by the effect when the encounter presentation reaches its wait phase, giving
		// input back to the player.
		_paradeRuleView.down();
	}

	//ボス遭遇演出開始直前
	private void _stepEncountEnd() {
		

		//敵チームの名前を通常に戻す
		ArrayList aMons = _creatureManager.getCreatures(1);
		// Clears the encounter name display that _bossEncount turned on.
		foreach(BattleMonster bMons in aMons){
			bMons.m_bDispEncountName = false;
		}

		_addPassiveEncountTension(0);
	}
	
	/* ***********************************************************
	 * 遭遇
	 */
	//表示演出準備状態
	private void _controlEncountEnd() {
		_BossStep(BOSS_PHASE_NONE);
	}
	
	//---------------------------
	private void _stepEscape()
	{
		// Stops the game, halts all directions and releases any drag before the escape message
		// plays.
		_creatureManager.procGameEnd();
		
		_directManager.stopAll();	// ダメージ状態で更新が止まらない対応
		
		//ドラッグを決まった位置で離させる
		_creatureManager.mouseUp(null);

		//攻撃モーションなどによるAI停止を解除する
		_creatureManager.bEnableAI = false;
		
		
		// A fresh monster for the boss profile on side 1 gives the escape message something to
		// anchor to.
		BattleMonster monster = new BattleMonster(_creatureManager, 1, _profBoss);
		string strMsg = MessageManager.getInstance().getMessage(969);
		// Replaces every occurrence of the monster placeholder in message 969 with the boss
		// nickname.
		strMsg = AScomp.replace(strMsg , new RegexPack("/monster/","g") , _profBoss.m_nick);
		EffectMonsMessage effect = new EffectMonsMessage(monster, _creatureManager.m_battleParam.m_sprEffectFront, strMsg, 0f, Config.ESCAPE_MSG_FRAME);
		_creatureManager.m_battleParam.m_effectManager.addEffect(effect);
		
		AsSoundManager.getInstance().playSe(39, 1f, 2, 0);
		// Marks the ending as the boss escaping, so _decideResultFlagBoss returns 1.
		_battleEnd = 3;

		_setUiEnable(false);
	}
	
	private void _controlEscape()
	{
		//out走り始めから開始
		if (_bBattle && _bEncount) {
			ArrayList aEnemy = _creatureManager.getCreatures(1);
			foreach(BattleMonster enemy in aEnemy) {
				//フェードアウトするファイルのフェードアウトを実行
				MovieClip srcMc = enemy.getMc();
				// Lowers each enemy's alpha by 0.05 per frame; from 1 it reaches 0 after about 20
				// frames.
				srcMc.alpha -= 0.05f;
				
				// Ends only after the fade is done and the escape sound has stopped. It then sets
				// a failure result and moves to STEP_GAME_END.
				if ((enemy.getMc() as MCBattleMonster).alpha <= 0 && !AsSoundManager.getInstance().isPlaySe(39)) {	// フェードアウトが完了し、逃げる音が終了している
					(enemy.getMc() as MCBattleMonster).visible = false;
					(enemy.getMc() as MCBattleMonster).m_shadowLayer = null;
					//フェードアウトが完了したら
					_bBattle = false;
					_bEncount = false;
					_battleParam.m_resultFlag = 1;
					_setStep(STEP_GAME_END);
				}
			}
		}
	}
	
	//指定時間経過？ここから//---------->>
	protected bool _checkBossEncount()
	{
		// Counts down only while not paused. Setting the value to -1 stops further countdown, so
		// this returns true at most once.
		if (_encountTime > 0 && !_bPause) {
			_encountTime -= ASutil.GetProgressFrame() * _SECONDPF;
			
			if (_encountTime <= 0) {
				_encountTime = -1;
				return true;
			}
		}
		
		return false;
	}
	
	//指定時間を超えた またはメダルを集めた ＝遭遇
	private void _bossEncount(bool bCompulsion = false)
	{
		//新しいモンスターに対して、すでにマウスドラッグを行っていた場合は
		//マウスドラッグを解除する
		_creatureManager.mouseUp(null);

		// Spawns from the same first group that _initialize searched for the boss.
		ProfileJourneyArea courceArea = _battleParam.m_profJourney.m_aArea[0] as ProfileJourneyArea;
		ProfileJourneyGroup courceGroup = courceArea.m_aGroup[0] as ProfileJourneyGroup;
		
		_createBossMonster( courceGroup );
		
		//敵の名前表示モードに変更
		ArrayList aMons = _creatureManager.getCreatures(1);
		foreach(BattleMonster mons in aMons){
			mons.m_bDispEncountName = true;
		}
		
		// The call and split monster lists are taken from the boss group before the encounter
		// phase starts.
		_setAiConfig();
		//モンスター情報リセット
		_aCallMonster = courceGroup.m_aCallMons;
		_aSplitMonster = courceGroup.m_aSplitMons;

		_BossStep( BOSS_PHASE_ENCOUNT_START );
	}
	
	protected virtual void _setAiConfig()
	{
		// Applies the AI search setting for side 1 with false; subclasses can override this
		// method.
		_creatureManager.m_aiManager.setConfigSearchCarriage( 1 , false );
	}
	
	//ボスタイムアップ
	protected bool _checkTimeUp() {
		return false;
	}

	//ボス戦用バトル終了コールバック関数
	protected override void _cbBattleEnd( int status ) {
		
		// Ending the battle clears both flags, which lets _checkGameEnd evaluate the result.
		_bBattle = false;
		_bEncount = false;
		switch ( status ) {
		case 1:
			// A win with the enemy side released counts like an escape (3); otherwise it is a
			// normal defeat of the boss (0). Either way the destroy-enemy presentation starts with
			// the win jingle.
			_battleEnd = _creatureManager.isReleaseMonsters(1) ? 3 : 0;

			//討伐演出を準備する
			_setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_WIN_JINGLE);
			break;
		case 0:
		case 2:
			// Statuses 0 and 2 become 1; any other status leaves _battleEnd unchanged.
			_battleEnd = 1;
			break;
		}
	}
	
	
	
	// 敵討伐演出の流れを更新
	protected override void _controlDestroyEnemyWinJingle()
	{
		bool bNext = false;
		
		//倒しきったリザルトを出す場合は
		if ( !_creatureManager.m_bLevelupNowEncount ) {
			//敵を倒し演出時間が1秒
			if( (DateTime.Now - _destroyEnemyDate).TotalMilliseconds > 1000 )	{
				// With no level-up pending, the jingle phase is cut short after one second.
				bNext = true;
			}
		}
		
		// Once the music stops, the phase advances regardless of elapsed time.
		if(!AsSoundManager.getInstance().isPlayMe()){
			bNext = true;
		}
		
		if( bNext ){
			_setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_LEVELUP_JINGLE);
		}
	}
	
	
	// 敵討伐演出の流れ更新[レベルアップ対象をエフェクトリストに追加]
	protected override void _changeDestroyEnemyLevelupJingle()
	{
		// If any level-up is displayed, it plays ME 10 and restarts the timer for the 1.5 s wait.
		// Otherwise the level-up phase is skipped and the presentation goes straight to the end
		// phase.
		bool bChk = _creatureManager.dispLevelupNowEncount();
		
		if(bChk){
			AsSoundManager.getInstance().playMe( 10, 1, false , false);
			_destroyEnemyDate = DateTime.Now;
		}
		else{
			_setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_END);
			return;
		}
	}
	
	
	// 敵討伐演出の流れ更新[レベルアップ対象をエフェクトリストに追加]
	protected override void _controlDestroyEnemyLevelupJingle()
	{
		bool bNext = false;

		if ( !_creatureManager.m_bLevelupNowEncount ) {
			// 敵を倒し演出時間が1.5秒経過
			if ( (DateTime.Now - _destroyEnemyDate).TotalMilliseconds > 1500 )	{
				bNext = true;
			}
		}
		
		// Advances as soon as the music stops, even before 1.5 s.
		if(!AsSoundManager.getInstance().isPlayMe()){
			bNext = true;
		}
		
		if(bNext){
			_setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_END);
		}
	}
	
	//敵討伐演出の流れ更新[終了処理]
	protected override void _changeDestroyEnemyEnd()
	{
		// Allows taking boxes again once the destroy presentation ends.
		_battleParam.m_bEnableTakeBox = true;
	}
	
	//敵討伐演出の流れ更新[終了処理]
	protected override void _controlDestroyEnemyEnd()
	{
		// Returns to no destroy phase only once the music has stopped.
		if( !AsSoundManager.getInstance().isPlayMe() )
		{
			_setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_NONE);
		}
	}
}
