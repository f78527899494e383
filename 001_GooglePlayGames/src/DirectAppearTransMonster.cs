/*
 * Plays the entrance of a transforming monster on top of the focus-zoom flow of
 * DirectFocusMonster, adding two phases after the stay. When the stay starts, it begins a colour
 * fade that leaves the focused monster untinted, shows the caption clip through EffectInStayOut
 * and plays a sound effect. After 60 stay frames the caption phase waits until the clip reaches
 * the "end" label. The caption-end phase then plays the effect out, fades back, and after a short
 * wait enables transformation on the alive monsters that have m_bTrans before handing off to the
 * base zoom-out. Status displays built in the constructor are driven every frame and freed in
 * release.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;


/**
 * 転生モンスター登場演出クラス.
 */
public class DirectAppearTransMonster : DirectFocusMonster {
	/** キャプション. */
	protected const int ID_CAPTION_TENSEI_ENCOUNT = 0;

	// フェーズ.
	private const int _PHASE_CAPTION_END = 5;
	private const int _PHASE_CAPTION = 6;
	/// <summary>
	/// Moving to the base zoom-out phase returns control to the parent flow once the caption is
	/// done.
	/// </summary>
	private const int _PHASE_WAIT_END = _PHASE_ZOOM_OUT;	// キャプション後：ズームを戻して完了

	private static readonly int _FADE_IN_OUT_FRAME = ASutil.Calc15FrameRateTo( 10 );
	/// <summary>
	/// Both frame counts come from ASutil.Calc15FrameRateTo, applied to 10 and to 5.
	/// </summary>
	private static readonly int _CAPTION_END_WAIT_FRAME = ASutil.Calc15FrameRateTo( 5 );
	
	// ステータス.
	protected ArrayList _aEnemyStatus;
	
	// フェードインアウト.
	private DirectFadeInOut _directFade;
	
	// キャプション.
	private MovieClip _captionMc;
	
	// EffectInStayOut.
	private EffectInStayOut _effectInStayOut;

	
	/** 利用予定のアセット. */
	public static ArrayList getSwfPath() {
		ArrayList pathList = new ArrayList( new string[]
		{
			"Caption/CaptionEncountMessage.swf"
		} );
		
		return pathList;
	}
	
	
	/** コンストラクタ. */
	public DirectAppearTransMonster( BattleParam battleParam, CreatureManager creatureManager, BattleMonster mons ) : base( battleParam, creatureManager, mons ) {
		// ステータス.
		_aEnemyStatus = new ArrayList();
		Sprite baseMc = battleParam.getPrioritySpr( 107 );
		// One MonsterOnStatus is created on priority sprite 107 for each monster that
		// getAliveMonsters(1) returns.
		ArrayList aMonster = creatureManager.getAliveMonsters( 1 );
		foreach( BattleMonster mons0 in aMonster ) {
			MonsterOnStatus sta = new MonsterOnStatus( baseMc, creatureManager, true );
			sta.setMonster( mons0 );
			_aEnemyStatus.Add( sta );
		}
	}
	
	
	/** ズームインの時間. */
	protected override int m_zoomInFrame {
		get {
			return DirectFocusMonster._ZOOM_IN_FRAME * 2;
		}
	}
	
	/** トランス前の停止時間取得. */
	protected override int m_preZoomFrame {
		get {
			return 0;
		}
	}
	
	
	/** ステイ時間取得. */
	protected override int m_stayFrame {
		get {
			return _STAY_FRAME_APPEAR;
		}
	}
	private const int _STAY_FRAME_APPEAR = 60;


	/** ズームインで表示するスケール値を返す */
	protected override float m_zoomInScale { get { return _battleParam.m_bgManager.m_bgInfo.m_screenScale; } }
	
	/** ターゲットモンスターを一時停止させるかどうか取得 */
	protected override bool m_bTargetPause {
		get {
			return true;
		}
	}
	
	/** フェーズを変更 */
	protected override void _setPhase( int phase ) {
		// The base handles its own phase entry first; only the two phases added here get extra
		// entry work.
		base._setPhase( phase );
		
		if( _phase == _PHASE_CAPTION_END ) {
			_changeCaptionEnd();
		}
		else if( _phase == _PHASE_CAPTION ) {
			_changeCaption();
		}
	}
	
	/** 開放 */
	public override void release() {
		foreach( MonsterOnStatus sta in _aEnemyStatus ) {
			sta.release();
		}
		_aEnemyStatus.Clear();
		
		// キャプション.
		_captionMc = null;
		
		// フェードイン・アウト.
		if( _directFade != null ) {
			_directFade.release();
			_directFade = null;
		}
		
		// エフェクト.
		if( _effectInStayOut != null ) {
			_effectInStayOut.release();
			_effectInStayOut = null;
		}
		
		base.release();
	}
	
	/** 制御 */
	protected override void _control() {
		// The base phase logic runs first; the fade and the status displays then advance every
		// frame whatever the phase.
		base._control();
		
		// 完了待ち.
		if( _phase == _PHASE_CAPTION_END ) {
			_controlCaptionEnd();
		}
		// キャプション.
		else if( _phase == _PHASE_CAPTION ) {
			_controlCaption();
		}
		
		// フェードインアウト.
		if( _directFade != null ) {
			_directFade.control();
		}
		
		foreach( MonsterOnStatus sta in _aEnemyStatus ) {
			sta.control();
		}
	}
	
	/** 完了 */
	protected override void _end() {
		base._end();
	}
	
	/** ステイ開始 */
	protected override void _changeStay() {
		base._changeStay();
		
		//フェードイン.
		if( _directFade != null ) {
			// Any earlier fade is released before a new one is made, so a repeated stay does not
			// leave two fades dispatching colour events.
			_directFade.release();			//リセット的なものではないので、ココに書く方が理にかなっているが、削除したほうがいいかモ。
			_directFade = null;
		}
		
		BattleMonster monster = _creatureManager.getMonster( _monsUniqId );
		if( monster != null ) {
			// The fade exists only if the focused monster is still found; later steps check it for
			// null.
			_directFade = new DirectFadeInOut( _creatureManager, monster.m_uniqId, _FADE_IN_OUT_FRAME );
			_directFade.addEventListener( "BATEVENT_DIRECT_COLOR_TRANS", _cbColorTrans );
			_directFade.start();
		}
		
		//エフェクト初期化.
		Sprite baseMc = _battleParam.getPrioritySpr( 113 );
		// Index 0 of getSwfPath is the caption swf; the clip is kept so _controlCaption can poll
		// its label.
		_captionMc = ( MovieClip ) ResourceManager.getInstance().createResource( "captionTenseiMc", ( string ) getSwfPath()[ 0 ] );
		_effectInStayOut = new EffectInStayOut( _captionMc, baseMc, null );
		_battleParam.m_effectManager.addEffect( _effectInStayOut );
		_effectInStayOut.playIn();
		
		//SE.
		AsSoundManager.getInstance().playSe( 221 );
	}
	
	/** カラートランスのイベント */
	private void _cbColorTrans( CEvent cevent ) {
		BattleEvent cmsEvent = cevent as BattleEvent;
		dispatchEvent( new BattleEvent( "BATEVENT_DIRECT_COLOR_TRANS", cmsEvent.param ) );
	}

	/** ステイの間の制御 */
	protected override void _controlStay() {
		_animFrame += ASutil.GetProgressFrame();
		
		if( m_stayFrame <= _animFrame ) {
			// This replaces the base stay handling without calling it: once the accumulated frames
			// reach m_stayFrame (60), the caption phase begins.
			_setPhase( _PHASE_CAPTION );
		}
	}
	
	/** キャプション待機開始 */
	protected void _changeCaption() {
	}
	
	/** キャプション制御 */
	protected void _controlCaption() {
		// Advances only when the clip's current label is "end"; _captionMc was created in
		// _changeStay, which comes before this phase.
		if( _captionMc.currentLabel == "end" ) {
			_setPhase( _PHASE_CAPTION_END );
		}
	}
	
	/** キャプション終了開始 */
	protected void _changeCaptionEnd() {
		// The frame counter restarts so _controlCaptionEnd can measure its own wait.
		_animFrame = 0;
		
		//エフェクト終了
		_effectInStayOut.playOut();
		
		//フェードアウト.
		if( _directFade != null ) {
			_directFade.fadeEnd();
		}
	}
	
	/** キャプション終了制御 */
	protected void _controlCaptionEnd() {
		_animFrame += ASutil.GetProgressFrame();
		
		if( _CAPTION_END_WAIT_FRAME <= _animFrame ) {
			// 戻し.
			ArrayList monsterList = _creatureManager.getAliveMonsters( 1 );
			foreach( BattleMonster mons in monsterList ) {
				if( mons.m_profMons.m_bTrans == true ) {
					// Only the monsters whose profile has m_bTrans set are switched, after the
					// caption-end wait has passed.
					mons.enableTransMonster();
				}
			}
			
			// 完了.
			_setPhase( _PHASE_WAIT_END );
		}
	}
}
