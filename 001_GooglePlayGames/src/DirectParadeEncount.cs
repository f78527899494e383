/*
 * Plays the wave-encounter sequence. The background zooms and scrolls toward the living enemies, a
 * wave message clip plays, and then background control is handed back. The constructor builds the
 * message effect and one status overlay for each living enemy. It averages the enemies' x
 * positions into a focus point, pulls that point toward the current view center and takes direct
 * control of the background. _control runs the handler for the current phase, FocusInDelay,
 * FocusIn, Stay, then FocusOut. _setPhase runs each phase's _change method once on entry. _end is
 * guarded by _bEnd, so exit() and the FocusOut phase can both reach it.
 */
using pumpkin.display;

public class DirectParadeEncount : DirectBase {
	//=========================================================================
	private enum _Phase {
		None,
		FocusInDelay,
		FocusIn,
		Stay,
		FocusOut,
	};
	
	//=========================================================================
	private	BattleParam					_battleParam;

	/// <summary>
	/// Starts as None (0), so the _setPhase(FocusInDelay) call in start() counts as a change and
	/// runs _changePreFocus.
	/// </summary>
	private	_Phase						_phase;						///< フェイズ
	private	int							_animFrame;					///< フレームカウント
	private	float						_startBgCenterX;			///< 開始背景X座標
	private	float						_startBgScale;				///< 開始背景倍率

	private	float						_forcusPosX;				///< フォーカス位置X座標
	
	private EffectOneMcAndMessage		_effectWaveMessage;			///<「mon」ｍｃ

	private	CreatureManager				_creatureManager;
	
	/// <summary>
	/// Holds one MonsterOnStatus per enemy that was alive at construction. Each one is ticked in
	/// _control and released in _end.
	/// </summary>
	private	System.Collections.ArrayList	_aEnemyStatus;

	//=========================================================================
	/**
	 *	コンストラクタ
	 */
	public	DirectParadeEncount( BattleParam battleParam, CreatureManager creatureManager, string encountMessage, string waveCountMessage )
	{
		_battleParam = battleParam;
		_creatureManager = creatureManager;

		{
			MovieClip mc = ResourceManager.getInstance().createResource("WaveMessageMc", DirectParadeEncount.getSwfPath());
			TextControl.setText(mc.getChildByTree("WaveTextMc.WaveTextDt"), waveCountMessage);
			_effectWaveMessage = new EffectOneMcAndMessage(encountMessage, mc, _battleParam.getPrioritySpr( BattleParam.LAYER._30_EFFECT ));
		}
		_forcusPosX = 0.0f;
		
		_aEnemyStatus = new System.Collections.ArrayList();
		Sprite layerMons = _battleParam.getPrioritySpr( BattleParam.LAYER._10_STATUS );
		System.Collections.ArrayList aMonster = creatureManager.getAliveMonsters( CreatureBase.DIVISION_ENEMY );
		foreach (BattleMonster mons in aMonster) {
			MonsterOnStatus mos = new MonsterOnStatus( layerMons, _creatureManager, true );
			mos.setMonster( mons );
			_aEnemyStatus.Add( mos );
			mons.m_bSelected = true;
			
			// 敵の中心を計算しておく.
			_forcusPosX += mons.m_posX;
		}
		// Turns the sum of x positions into an average. For example, enemies at x 300 and 500 give
		// 400.
		_forcusPosX /= creatureManager.getAliveMonsters( CreatureBase.DIVISION_ENEMY ).Count;
		
		// 背景の端に寄りすぎるのを防止.
		float bgOffsetCenterX = this._bgOffset2CenterX( _battleParam.m_bgManager.m_offset, _battleParam.m_bgManager.m_scale );
		// Moves the focus only 80% of the way from the current view center toward the enemy
		// average. For example, a center of 200 and an average of 400 give 200 + 200 * 0.8 = 360.
		_forcusPosX = bgOffsetCenterX + (_forcusPosX - bgOffsetCenterX) * 0.8f;
		
		_bPause = true;
		// The background stays under direct control from here until _end clears this flag.
		_battleParam.m_bgManager.m_bDirect = true;
	}
	
	public static string getSwfPath() {
		return "Caption/CaptionWaveMessage.swf";
	}
	
	//-------------------------------------------------------------------------
	/// フォーカス位置前隙時間.
	private	int		m_preFocusFrame			{ get {return 1;} }
	/// フォーカスin時間.
	private	int		m_focusInFrame			{ get {return 30;} }
	/// フォーカスin時拡大率.
	private	float	m_focusInScale			{ get {return 1.5f;} }
	/// 文字ｍｃ待機時間.
	private	int		m_stayFrame				{ get {return ASutil.Calc15FrameRateTo( 25 );} }
	/// フォーカスout時間.
	private	int		m_focusOutFrame			{ get {return ASutil.Calc15FrameRateTo( 5 );} }
	/// ポーズの時モンスターを一時止める.
	private	bool	m_bTargetPause			{ get {return false;} }

	
	/**
	 *	開始.
	 */
	public override	void	start()
	{
		base.start();
		
		_setPhase( _Phase.FocusInDelay );
	}
	
	/**
	 *	終了上書き.
	 */
	public override	void	exit()
	{
		// Releases the overlays and the message and restores the background before the base exit,
		// even when exit comes in the middle of the sequence. The _bEnd guard in _end prevents a
		// second release.
		_end();
		base.exit();
	}

	//-------------------------------------------------------------------------
	/**
	 *	コントロール
	 */
	protected override void _control()
	{
		// The None phase has no handler. After _end the phase is None, so only the overlay and
		// message ticks below would still run.
		switch (_phase) {
		case _Phase.FocusInDelay:	_controlPreFocus();	break;
		case _Phase.FocusIn:		_controlFocusIn();	break;
		case _Phase.Stay:			_controlStay();		break;
		case _Phase.FocusOut:		_controlFocusOut();	break;
		}

		// The message is null after _end has released it.
		if (_effectWaveMessage != null) {
			_effectWaveMessage.control();
		}
		foreach (MonsterOnStatus mos in _aEnemyStatus) {
			mos.control();
		}
	}
	
	//-------------------------------------------------------------------------
	/**
	 *	メニューでポーズする.
	 */
	public override void setPauseMenu( bool bPause )
	{
		// Overlays are hidden while the menu pause is on and shown again when it is lifted.
		foreach (MonsterOnStatus mos in _aEnemyStatus) {
			mos.m_bVisible = (bPause == false);
		}
	}


	//-------------------------------------------------------------------------
	//---
	//--- for phase
	//---
	//-------------------------------------------------------------------------
	private	void	_setPhase( _Phase phase )
	{
		// Requesting the phase that is already current does nothing, so its entry method never
		// runs twice in a row.
		if (_phase != phase) {
			_phase = phase;
			
			switch (_phase) {
			case _Phase.FocusInDelay:
				this._changePreFocus();
				break;
			case _Phase.FocusIn:
				this._changeFocusIn();
				break;
			case _Phase.Stay:
				this._changeStay();
				break;
			case _Phase.FocusOut:
				this._changeFocusOut();
				break;
			}
		}
	}

	private	float	_bgOffset2CenterX( float offset, float scale )
	{
		// Converts a background offset and scale into the world x at the view center. For example,
		// scroll position 0, offset 100 and scale 1 give 612.
		return _battleParam.m_bgInfo.m_scrollPos + ((offset + 512.0f) / scale);
	}
	private	float	_bgCenterX2Offset( float centerX, float scale )
	{
		// Inverse of _bgOffset2CenterX, clamped so the offset is never negative. For example,
		// center 612, scroll position 0 and scale 1.5 give 918 - 512 = 406.
		float offset = ((centerX - _battleParam.m_bgInfo.m_scrollPos) * scale) - 512.0f;
		offset = ZnUtils.maxNumber( offset, 0.0f );
		return offset;
	}
	
	
	private	void	_changePreFocus()
	{
		_animFrame = 0;
	}
	
	//-------------------------------------------------------------------------
	/**
	 *	コントロール.フォーカス前隙間.
	 */
	private	void	_controlPreFocus()
	{
		this._animFrame += ASutil.GetProgressFrame();
		if (_animFrame > m_preFocusFrame) {
			// 終わったらフォーカスin状態へ.
			_setPhase( _Phase.FocusIn );
		}
	}
	
	//-------------------------------------------------------------------------
	/// フォーカスin状態に変更.
	private	void	_changeFocusIn()
	{
		this._animFrame = 0;
		this._startBgScale = _battleParam.m_bgManager.m_scale;
		// Records the view as it is when the zoom begins, so the interpolation starts from the
		// current view and does not jump.
		this._startBgCenterX = this._bgOffset2CenterX( _battleParam.m_bgManager.m_offset, this._startBgScale );
	}
	
	//-------------------------------------------------------------------------
	/**
	 *	コントロール.フォーカスin状態.
	 */
	private	void	_controlFocusIn()
	{
		_animFrame += ASutil.GetProgressFrame();
		
		float targetCenterX = _forcusPosX;
		
		// 拡大＆スクロール情報を更新.
		float centerX = Interpolate.GetF( 0, m_focusInFrame, _startBgCenterX, targetCenterX, (targetCenterX - _startBgCenterX) / 4.0f, _animFrame );
		float scale   = Interpolate.GetF( 0, m_focusInFrame, _startBgScale,   m_focusInScale, (m_focusInScale - _startBgScale) / 4.0f, _animFrame );
		// The offset is rebuilt from the interpolated center at the new scale, so zooming does not
		// shift the focus point.
		float offset  = this._bgCenterX2Offset( centerX, scale );
		_battleParam.m_bgManager.setScaleAndOffset( scale, offset );

		if (_animFrame >= m_focusInFrame) {
			// 遷移が終わったので終わり
			_setPhase( _Phase.Stay );
		}
	}
	
	//-------------------------------------------------------------------------
	/// 文字ｍｃ再生で待機状態に変更.
	private	void	_changeStay()
	{
		// The message starts once, on entry to Stay. _controlStay then waits for its end label
		// before moving to FocusOut.
		_effectWaveMessage.playIn();
	}
	
	//-------------------------------------------------------------------------
	/**
	 *	コントロール.文字ｍｃ待機状態.
	 */
	private	void	_controlStay()
	{
		if (_effectWaveMessage.isEndLabel()) {
			_setPhase( _Phase.FocusOut );
		}
	}
	
	//-------------------------------------------------------------------------
	/// フォーカスout状態に変更.
	private	void	_changeFocusOut()
	{
	}
	
	//-------------------------------------------------------------------------
	/**
	 *	コントロール.フォーカスout状態.
	 */
	private	void	_controlFocusOut()
	{
		// FocusOut ends on its first tick. The background is not zoomed back here. _end gives it
		// back through setupAccelOffset instead.
		_end();
	}
	
	//-------------------------------------------------------------------------
	/// 終了.
	private	void	_end()
	{
		if (_bEnd == false) {
			// 敵若干を消去.
			foreach (MonsterOnStatus mos in _aEnemyStatus) {
				mos.release();
			}
			_aEnemyStatus.Clear();
			
			// 文字ｍｃも消去.
			if (_effectWaveMessage != null) {
				_effectWaveMessage.release();
			}
			_effectWaveMessage = null;
			
			// Hands the background back, then gives it a starting offset acceleration and stops
			// the battle scroll.
			_battleParam.m_bgManager.m_bDirect = false;
			_battleParam.m_bgManager.setupAccelOffset( -24.0f );
			
			_battleParam.StopScroll();
			
			_bEnd = true;
			
			// Set after _bEnd, so _setPhase(None) leaves _control with no phase handler to run.
			_setPhase( _Phase.None );
		}
	}

	//-------------------------------------------------------------------------
	/// 敵モンスターのポーズ状態を変更.
	private	void	_setPauseMonster( bool bPause )
	{
	}

}
