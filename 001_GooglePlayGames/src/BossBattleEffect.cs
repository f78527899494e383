/*
 * Plays the boss presentations as a phase machine driven by BossBattle. startEncount zooms the
 * background camera, plays the entrance direction, then shows the title, turns AI back on, calls
 * the wait callback and returns the camera. After that, startSuccess, startFailed or startEscape
 * show victory or defeat captions, and each leads into stage-out and the end phase. _setPhase runs
 * a phase's change method only when the phase differs, and control() runs the current phase's
 * per-frame method. isEncountEnd and isStageOutEnd compare phase numbers, so their order matters.
 */
using System;
using UnityEngine;
using System.Collections;
using pumpkin.display;

class BossBattleEffect
{
	/// <summary>
	/// Phase numbers are compared with &gt;=, so the encounter phases (1–4) must stay below the
	/// end-of-game phases (10–21).
	/// </summary>
	protected const int _PHASE_NONE				= 0;					// 処理無し
	
	//遭遇演出
	protected const int _PHASE_ENCOUNT_START			= 1;			// ボス遭遇開始
	protected const int _PHASE_ENCOUNT_CAPTION			= 2;			// ボス遭遇演出
	protected const int _PHASE_ENCOUNT_WAIT				= 3;			// 遭遇終了処理

	protected const int _PHASE_ENCOUNT_END				= 4;			// 遭遇後処理

	//勝利
	protected const int _PHASE_SUCCESS_START			= 10;
	//失敗
	protected const int _PHASE_FAILED_START				= 11;
	//踏み倒し
	protected const int _PHASE_ESCAPE_START				= 12;

	//退場
	protected const int _PHASE_STAGE_OUT				= 20;					// ステージアウト
	//終了
	protected const int _PHASE_END						= 21;					// 終了
	

	
	
	/// <summary>
	/// Failure reason passed to the failure or escape boss caption.
	/// </summary>
	private BattleFailedCaption.FAIL_STATE	_failedStatus;	

	protected int _phase;
	protected CreatureManager _manager;	
	protected DirectManager _directManager;
	protected waitCallbackFunc _cbWait;
	protected calcBattleBgScaleOffset _calcBgScaleOffset;

	protected int _bossId;
	protected string _bossName;
	/// <summary>
	/// Filled in when the encounter starts; later captions reuse the name and level.
	/// </summary>
	protected string _bossLv;

	protected DirectBossEntrance _directEntrance;
	protected BossEncountEffect _bossEncountCamera;

	//演出
	protected EffectInStayOut _titleCapBoss;
	protected EffectCaptionBossVictory _effectCapGameEnd;
	protected EffectCaptionBoss _effectCapBoss;

	protected MovieClip _nextBtnMc;
	protected InOutWnd _nextWnd;

	/// <summary>
	/// Frame countdown, set to 60 in the success, failure and escape change methods.
	/// </summary>
	protected int _gameEndFrame;

	//ウルド専用
	protected bool _bEscapeBoss;

	//================================================================================================================
	// 定義
	//================================================================================================================
	// 演出更新状態
	protected static string m_capMiddleBossNameSwfPath { get{ return "boss/CaptionBoss.swf"; } }				//キャラ名表示
	protected static string m_capMiddleBossTitleSwfPath { get{ return "boss/CaptionBoss.swf"; } }			//タイトル表示
	protected static string m_capBossVictorySwfPath { get{ return "boss/CaptionBoss.swf"; } }			//タイトル表示
	protected static string m_capBossDefeatSwfPath { get{ return "boss/CaptionBoss.swf"; } }

	/// <summary>
	/// Four entries for preloading; all four properties currently return the same path, so the list
	/// repeats it.
	/// </summary>
	public static ArrayList getSwfPath()
	{
		ArrayList resourceArray = new ArrayList( new string[]{
			m_capMiddleBossNameSwfPath,m_capMiddleBossTitleSwfPath,
			m_capBossVictorySwfPath,m_capBossDefeatSwfPath,
		} );

		return resourceArray;
	}

	//================================================================================================================
	//================================================================================================================
	public static void loadSe()
	{
		AsSoundManager.getInstance().loadSeResource(117 , false );
	}

	//================================================================================================================
	// 関数
	//================================================================================================================
	public BossBattleEffect( int bossId, CreatureManager creatureManager, DirectManager directManager, waitCallbackFunc cbWait, calcBattleBgScaleOffset calcBgScaleOffset){
		_manager = creatureManager;
		_directManager = directManager;
		_cbWait = cbWait;
		_calcBgScaleOffset = calcBgScaleOffset;


		_bossId = bossId;
		_bossName = "";
		_bossLv = "";

		//演出リセット
		_titleCapBoss = null;
		_effectCapGameEnd = null;
		_effectCapBoss = null;

		_nextBtnMc = null;
		_nextWnd = null;

		_gameEndFrame = 0;

		// No phase runs until a start method is called.
		_phase = _PHASE_NONE;
	}

	// 終了
	public void release(){
		// _directEntrance is nulled once its direction finishes, so after the encounter this only
		// releases the captions.
		if(_effectCapBoss != null){
			_effectCapBoss.release();
			_effectCapBoss = null;
		}
		if(_effectCapGameEnd != null){
			_effectCapGameEnd.release();
			_effectCapGameEnd = null;
		}
		if(_titleCapBoss != null){
			_titleCapBoss.release();
			_titleCapBoss = null;
		}
		if(_directEntrance != null){
			_directEntrance.release();
			_directEntrance = null;
		}
	}

	//遭遇
	public void startEncount(){
		_setPhase(_PHASE_ENCOUNT_START);
	}

	//終了
	public bool isEncountEnd(){
		// Also true in the success, failure and stage-out phases, because those numbers are
		// higher.
		return _phase >= _PHASE_ENCOUNT_END;
	}

	//勝利
	public void startSuccess()
	{
		_setPhase( _PHASE_SUCCESS_START );
	}
	//失敗
	public void startFailed(MovieClip btnMc, InOutWnd nextWnd, bool bEscapeBoss, BattleFailedCaption.FAIL_STATE failedStatus)
	{
		// The button movie and window are needed by _controlFailedStart, which opens the window
		// when its countdown ends.
		_nextBtnMc = btnMc;
		_nextWnd = nextWnd;
		_bEscapeBoss = bEscapeBoss;

		_failedStatus = failedStatus;

		_setPhase( _PHASE_FAILED_START );
	}
	//踏み倒し
	public void startEscape(MovieClip btnMc, InOutWnd nextWnd)
	{
		_nextBtnMc = btnMc;
		_nextWnd = nextWnd;

		_setPhase( _PHASE_ESCAPE_START );
	}

	//退場
	public void startStageOut(){
		_setPhase(_PHASE_STAGE_OUT);
	}
	//終了
	public bool isStageOutEnd(){
		// True only once _controlStageOut has reached the end phase.
		return _phase >= _PHASE_END;
	}
	





	//フェーズ変更
	protected void _setPhase( int phase )
	{
		// Repeated calls with the current phase do nothing, so change methods run once per entry.
		if( _phase == phase ){
			return;
		}

		_phase = phase;
		switch( _phase ){
		case _PHASE_ENCOUNT_START:
			_changeEncountStart();
			break;
		case _PHASE_ENCOUNT_CAPTION:
			_changeEncountCaption();
			break;
		case _PHASE_ENCOUNT_WAIT:
			_changeEncountWait();
			break;

		case _PHASE_SUCCESS_START:
			_changeSuccessStart();
			break;
		case _PHASE_FAILED_START:
			_changeFailedStart();
			break;
		case _PHASE_ESCAPE_START:
			_changeEscapeStart();
			break;


		case _PHASE_STAGE_OUT:
			_changeStageOut();
			break;
		}
	}



	public void control(){
		// Phases with no case, such as none, encounter end and end, do nothing here.
		switch( _phase ){
		case _PHASE_ENCOUNT_START:
			_controlEncountStart();
			break;
		case _PHASE_ENCOUNT_CAPTION:
			_controlEncountCaption();
			break;
		case _PHASE_ENCOUNT_WAIT:
			_controlEncountWait();
			break;

		case _PHASE_SUCCESS_START:
			_controlSuccessStart();
			break;

		case _PHASE_FAILED_START:
			_controlFailedStart();
			break;
		// Escape shares the failure control: it waits for the caption, counts down, then opens the
		// next window.
		case _PHASE_ESCAPE_START:
			_controlFailedStart();
			break;

		case _PHASE_STAGE_OUT:
			_controlStageOut();
			break;
		}
	}
	
	//------------ 
	protected void _changeEncountStart(){
		// 背景移動停止
		_manager.m_battleParam.StopScroll();
		// Freezes scrolling, AI and pickup while the camera and entrance play; _controlEncountWait
		// turns the background direction and pickup back on.
		_manager.bEnableAI = false;
		_manager.m_battleParam.m_bgManager.m_bDirect = true;
		_manager.m_bEnablePickup = false;
		AsSoundManager.getInstance().playSe( 27 , 1f , 2 , 0 );

		ArrayList aEnemy = _manager.getCreatures(1);	//エンカウント後のモンスター情報
		
		BattleMonster bossMonster = _manager.getMonster( _bossId );
		//ボスの情報
		_bossName = bossMonster.m_profMons.m_profSpecies.m_name.Replace(" ", "");

		// Spaces are removed from the species name before it is shown.
		_bossLv = bossMonster.m_level.ToString();

		// Shifts the whole enemy group so the boss lands at 1228.8 plus the scroll position. For
		// example, scroll 100 and boss x 1000 give offX 1328.8 and a shift of +328.8 for every
		// enemy.
		float offX = 1228.8f + _manager.m_battleParam.m_bgInfo.m_scrollPos;
		float moveAmount = offX - bossMonster.m_posX;

		foreach( BattleMonster mons in aEnemy ){
			mons.addFormationPos(moveAmount,0);
			mons.m_posX += moveAmount;
		}

		_directEntrance = new DirectBossEntrance(_bossId, aEnemy, _manager.m_effectManager , _manager.m_battleParam.getPrioritySpr(113)
		);
		// The camera zooms toward 1.3 and the offset the entrance direction computes.
		_bossEncountCamera = new BossEncountEffect( _manager.m_battleParam.m_bgManager, BossEncountEffect.MOVE_SCALE_OFFSET, 1.3f, _directEntrance.calcTargetOffset() );
		_bossEncountCamera.startEffect();

		// The title caption is built here but only played in when the wait phase starts.
		MovieClip mc = ResourceManager.getInstance().createResource("BossTitle", m_capMiddleBossNameSwfPath);
		TextControl.setText(mc.getChildByTree("bossTitleMc.textMc.textDt"), _bossName + MessageManager.getInstance().getMessage(1117), false, true, null);
		_titleCapBoss = new EffectInStayOut(mc , _manager.m_battleParam.getPrioritySpr(105) ,null);

	}
	
	protected void _controlEncountStart(){
		_bossEncountCamera.control();
		// The entrance direction starts only after the camera zoom finishes.
		if( !_bossEncountCamera.isMove() ){
			_setPhase( _PHASE_ENCOUNT_CAPTION );
		}
	}
//------------------
	protected void _changeEncountCaption(){
		// The direct manager plays the entrance in the caption phase.
		_directManager.addDirect( _directEntrance );
	}
	
	protected void _controlEncountCaption(){
		if( !_directManager.isPlaying() ){
			// The reference is dropped once played, so release() does not release it again.
			_directEntrance = null;
			_setPhase( _PHASE_ENCOUNT_WAIT );
		}
	}
//------------
	protected void _changeEncountWait()
	{
		// The title plays in, AI resumes and BossBattle's callback gives back UI input, all at the
		// start of the wait phase.
		_titleCapBoss.playIn();

		_manager.bEnableAI = true;
		if(_cbWait != null){
			_cbWait();
		}

		// The callback supplies the background offset to return to.
		_bossEncountCamera.returnEffect( _calcBgScaleOffset(true) );
	}
	
	protected void _controlEncountWait()
	{
		_bossEncountCamera.control();
		if( !_bossEncountCamera.isMove() ){
			// Background direction and pickup are restored only after the camera has fully
			// returned.
			_manager.m_battleParam.m_bgManager.m_bDirect = false;

			_manager.m_bEnablePickup = true;

			_setPhase( _PHASE_ENCOUNT_END );
		}
	}

	//---------------------

	protected void _changeSuccessStart()
	{
		// The title may be absent if the game ended before the encounter set it up.
		if(_titleCapBoss != null){
			_titleCapBoss.playOut();
		}

		MessageManager msgMng = MessageManager.getInstance();
		
		// The victory caption and boss caption are added and played in immediately; stage-out
		// follows after 60 frames.
		AsSoundManager.getInstance().playMe(1, 1, true , false);
		_effectCapGameEnd = new EffectCaptionBossVictory( ResourceManager.getInstance().createResource("BossVictoryMc", m_capBossVictorySwfPath), _manager.m_battleParam.getPrioritySpr(113) ,90);
		_manager.m_effectManager.addEffect(_effectCapGameEnd);
		
		_effectCapBoss = new EffectCaptionBoss(ResourceManager.getInstance().createResource("BossDefeat1", m_capMiddleBossNameSwfPath) , _manager.m_battleParam.getPrioritySpr(113) 
		  ,_bossName ,msgMng.getMessage(1578)+_bossLv ,msgMng.getMessage(1114)
		  ,msgMng.getMessage(1120) ,ASutil.Calc15FrameRateTo(25) , BattleFailedCaption.FAIL_STATE.NONE, null);
		_manager.m_effectManager.addEffect(_effectCapBoss);
		_effectCapBoss.playIn();

		// At one progress frame per call this is 60 calls; at two it is 30.
		_gameEndFrame = 60;
	}
	
	//勝利
	protected void _controlSuccessStart()
	{
		//一定時間経過したら退場
		_gameEndFrame -= ASutil.GetProgressFrame();
		if(_gameEndFrame <= 0){
			_setPhase( _PHASE_STAGE_OUT );
		}
	}
	//---------------------

	protected void _changeFailedStart()
	{
		if(_titleCapBoss != null){
			_titleCapBoss.playOut();
		}



		//画像、BossDefeatMc
		MessageManager msgMng = MessageManager.getInstance();
		// Failure and escape share ME 0.
		AsSoundManager.getInstance().playMe(0, 1, true , false);

		_effectCapGameEnd = new EffectCaptionBossVictory( ResourceManager.getInstance().createResource("BossDefeatMc", m_capBossDefeatSwfPath), _manager.m_battleParam.getPrioritySpr(113) ,60);
		_manager.m_effectManager.addEffect(_effectCapGameEnd);

		// The escape case picks its own text IDs and movie symbol; otherwise the leave variants
		// are used.
		int txt1 = _bEscapeBoss ? 1116 : 1115;
		int txt2 = _bEscapeBoss ? 1119 : 1120;

		string symbol = _bEscapeBoss ? "BossEscapeMc" : "BossLeave1";

		_effectCapBoss = new EffectCaptionBoss(ResourceManager.getInstance().createResource(symbol, m_capMiddleBossNameSwfPath) , _manager.m_battleParam.getPrioritySpr(113) 
		                                       ,_bossName ,msgMng.getMessage(1578)+_bossLv ,msgMng.getMessage(txt1)
		                                       ,msgMng.getMessage(txt2) ,-1 , _failedStatus, null
		                                       );
		// Unlike success, the boss caption is not added yet; _controlFailedStart adds it after the
		// first caption finishes and this countdown ends.
		_gameEndFrame = 60;
	}
	
	//失敗
	protected void _controlFailedStart()
	{
		//出現演出待ち
		if( _effectCapGameEnd.m_bRequestRelease ){
			// Runs only while the count is positive, so the boss caption is added and played in
			// exactly once.
			if(_gameEndFrame > 0){
				_gameEndFrame -= ASutil.GetProgressFrame();
				if(_gameEndFrame <= 0){
					_effectCapBoss.countSttart();
					_effectCapBoss.playIn();
					_manager.m_effectManager.addEffect(_effectCapBoss);
		         }
			}

			// The next window opens only after the countdown, with no window already open and the
			// music finished; the IsOpen check stops it reopening every frame.
			if ( _gameEndFrame <= 0 && !_nextWnd.IsOpen() && !AsSoundManager.getInstance().isPlayMe() ){
				ArrayList aBtn = new ArrayList( new BtnClipInfo[]{
					new BtnClipInfo(0,_nextBtnMc.getChildByName("AnimBtn") as MovieClip,null)
				});

				// Pressing the button plays out the boss caption, closes the window and moves to
				// stage-out.
				_nextWnd.Open( aBtn, delegate(InOutWnd wnd){
					_effectCapBoss.playOut();
					wnd.Close(null);


					_setPhase( _PHASE_STAGE_OUT );
				} );
			}

			// The window is updated every frame once the first caption has asked to be released.
			_nextWnd.Control();
		}
	}
	//---------------------
	protected void _changeEscapeStart()
	{
		if(_titleCapBoss != null){
			_titleCapBoss.playOut();
		}

		//逃げられる時BGM
		//踏み逃げ演出
   		MessageManager msgMng = MessageManager.getInstance();

		AsSoundManager.getInstance().playMe(0, 1, true , false);
		
		//踏み倒し演出１
		_effectCapGameEnd = new EffectCaptionBossVictory( ResourceManager.getInstance().createResource("BossFailureMc", m_capBossDefeatSwfPath), _manager.m_battleParam.getPrioritySpr(113) ,60);
		// Like failure, but with the failure movie and the escape texts, and the boss caption
		// waits for _controlFailedStart.
		_manager.m_effectManager.addEffect(_effectCapGameEnd);
		
		//踏み倒し演出２
		_effectCapBoss = new EffectCaptionBoss(ResourceManager.getInstance().createResource("BossEscapeMc", m_capMiddleBossNameSwfPath) , _manager.m_battleParam.getPrioritySpr(113) 
		                                       ,_bossName ,msgMng.getMessage(1578)+_bossLv ,msgMng.getMessage(1116)
		                                       ,msgMng.getMessage(1119) ,-1 ,  _failedStatus, null);

		// Same 60-frame countdown that _controlFailedStart uses before the boss caption.
		_gameEndFrame = 60;
	}
	
	//---------------------
	//アウトゲーム：退場ただし、移動停止ならないので
	protected void _changeStageOut()
	{
		// A result flag of 0 gets the normal quest-out direction, or the running carriage when
		// scrolling is stopped. Any other result plays the failure exit.
		if( _manager.m_battleParam.m_resultFlag == 0 ){
			if (!_manager.m_battleParam.m_bgInfo.m_bStopScroll){
				_directManager.addDirect(new DirectQuestOut( _manager , _manager.m_battleParam.m_bgManager ));
			}	
			else{
				_manager.getCarriage().changeMotion(0);		//キャリッジを前進走
				_manager.setMotion(0,"stay");
			}
		}
		else{
			_directManager.addDirect(new DirectQuestOutFailue( _manager ));
		}

		// Result flag 2 also plays out the title if it is still shown.
		if(_manager.m_battleParam.m_resultFlag == 2 && _titleCapBoss != null){
			_titleCapBoss.playOut();
		}
	}
	
	protected void _controlStageOut()
	{
		// When the game-end caption reports its out phase, the boss caption's count is started.
		if(_effectCapGameEnd != null && _effectCapGameEnd._PhaseOut()){
			_effectCapBoss.countSttart();
		}

		// The presentation ends only when the direct manager has finished the exit direction.
		if(!_directManager.isPlaying()){
			_setPhase(_PHASE_END);
		}
	}

	//================================================================================================================
	//================================================================================================================
	public delegate void waitCallbackFunc();
	/// <summary>
	/// Receives true from _changeEncountWait and returns the background offset to go back to.
	/// </summary>
	public delegate float calcBattleBgScaleOffset(bool bChangeScale);
}
