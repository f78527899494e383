/*
 * DirectBase is the minimal contract of a direction: control calls the virtual _control only after
 * start has set _bExec, and isEnd reports _bEnd. DirectBaseFade builds a phase machine on it.
 * start enters fade-in, which raises a tint's alpha from _startAlpha to _endAlpha over _inoutFrame
 * frames and then holds it in the exec phase. _startFadeOut lowers the alpha back again; at its
 * end the base either finishes through _end or waits. Each _fade dispatches a
 * BATEVENT_DIRECT_COLOR_TRANS event with the colour transform and then resets the monsters in
 * _aIgnoreId to a default transform.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;


/** 基本演出 */
public class DirectBase : EventDispatcherEx {
	// ポーズ管理.
	protected bool _bPause;
	// 実行フラグ.
	protected bool _bExec;
	// 実行完了フラグ.
	protected bool _bEnd;
	
	/** コンストラクタ */
	public DirectBase() {
		// With _bExec false, control does nothing until start is called.
		_bPause = false;
		_bExec = false;
		_bEnd = false;
	}
	
	/** ポーズフラグ取得 */
	public bool m_bPause { get { return _bPause; } }
	
	/** 開始 */
	public virtual void start() {
		_bExec = true;
	}
	
	/** 終了（強制終了） */
	public virtual void exit() {
	}
	
	/** 制御 */
	public virtual void control() {
		if( _bExec ) {
			_control();
		}
	}
	
	/** 制御派生 */
	protected virtual void _control() {
	}

	/** 終了フラグ取得 */
	public virtual bool isEnd() {
		return _bEnd;
	}

	/** ポーズを更新 */
	public virtual void setPauseMenu( bool bPause ) {
	}
}


/**
 * フェード操作の基本クラス.
 */
public class DirectBaseFade : DirectBase
{
	// フェーズ.
	protected const int _PHASE_NONE = 0;		// なし.
	/// <summary>
	/// Phase numbers 0 to 4 are taken here; subclasses that add phases must use other values.
	/// </summary>
	protected const int _PHASE_FADEIN = 1;		// フェードイン.
	protected const int _PHASE_EXEC = 2;		// 中身.
	protected const int _PHASE_FADEOUT = 3;		// フェードアウト.
	protected const int _PHASE_WAIT_END = 4;	// 完了待ち.
	
	// デフォルトフェードフレーム数.
	protected const int _FADE_FRAME = 15;
	
	// フェーズ.
	protected int _phase;
	
	// 怪物を管理.
	protected CreatureManager _creatureManager;
	
	// 除外リスト.
	protected ArrayList _aIgnoreId;
	
	// フェードインアウトカウント.
	protected int _fadeCount;
	/// <summary>
	/// _fadeCount counts elapsed frames against _fadeFrame, and both are reset when a fade starts.
	/// </summary>
	protected int _fadeFrame;
	
	// フェードインアウトにかけるフレーム数.
	protected int _inoutFrame;
	
	// 待機にかけるフレーム数.
	protected int _waitFrame;
	
	// 色.
	protected ColorRGBA _colorBase;
	
	// カラートランス.
	protected pumpkin.geom.ColorTransform _colorTrans;
	
	// オートエンドフラグ.
	protected bool _bAutoEnd;

	// アルファ.
	protected float _startAlpha;
	/// <summary>
	/// With the defaults (0 to 0.5), fade-in tints up to half alpha and fade-out returns to zero.
	/// </summary>
	protected float _endAlpha;

	/** コンストラクタ. */
	public DirectBaseFade( CreatureManager creatureManager ) {
		_creatureManager = creatureManager;
		
		// 基本.
		_bAutoEnd = true;
		_aIgnoreId = new ArrayList();
		_colorBase = new ColorRGBA( 1.0f, 1.0f, 1.0f, 1.0f );
		_inoutFrame = _FADE_FRAME;
		_waitFrame = _FADE_FRAME;
		
		_phase = _PHASE_NONE;
		// Setting white and then zeroing r, g and b leaves the base colour black with alpha 1,
		// until the fade overwrites the alpha.
		_colorBase.r = 0.0f;
		_colorBase.g = 0.0f;
		_colorBase.b = 0.0f;
		_startAlpha = 0.0f;
		_endAlpha = 0.5f;
	}
	
	/** 開始. */
	public override void start() {
		base.start();
		
		// 初期化.
		_fadeCount = 0;
		// Each fade length is taken from _inoutFrame at the moment it starts, so a subclass must
		// set _inoutFrame before calling start.
		_fadeFrame = _inoutFrame;
		
		// フェードイン開始.
		_phase = _PHASE_FADEIN;
	}
	
	/** 終了（強制終了） */
	public override void exit() {
		// Only a running fade is finished; calling exit again after _end finds phase NONE and
		// skips it.
		if( _phase != _PHASE_NONE ) {
			_end();
		}
		base.exit();
	}
	
	/** 制御. */
	protected override void _control() {
		// Phase NONE has no case, so control does nothing before start or after _end.
		switch( _phase ) {
			// フェードイン.
			case _PHASE_FADEIN:
				_fadeIn();
				break;
			// 実行中.
			case _PHASE_EXEC:
				_exec();
				break;
			// フェードアウト.
			case _PHASE_FADEOUT:
				_fadeOut();
				break;
			// 終了待機.
			case _PHASE_WAIT_END:
				_waitEnd();
				break;
		}
	}
	
	/** フェードイン. */
	protected void _fadeIn() {
		// カウント.
		_fadeCount += ASutil.GetProgressFrame();
		
		// 増分.
		_colorBase.a = Interpolate.GetF( 0, _fadeFrame, _startAlpha, _endAlpha, 0, _fadeCount );
		
		// フェード.
		_fade( _colorBase );
		
		// 終了.
		if( _fadeCount >= _fadeFrame ) {
			// Reached once the accumulated frames reach _fadeFrame, after Interpolate.GetF has
			// moved the alpha between _startAlpha and _endAlpha.
			_startExec();
		}
	}
	
	/** 実行中. */
	protected virtual void _exec() {
		// フェード.
		_fade( _colorBase );
	}
	
	/** フェードアウト. */
	protected virtual void _fadeOut() {
		// カウント.
		_fadeCount += ASutil.GetProgressFrame();
		
		// 増分.
		_colorBase.a = Interpolate.GetF( 0, _fadeFrame, _endAlpha, _startAlpha, 0, _fadeCount );
		
		// フェード.
		_fade( _colorBase );
		
		// 終了.
		if( _fadeCount >= _fadeFrame ) {
			// The null-parameter event is dispatched before the end or the wait, so listeners see
			// the colour change even when _bAutoEnd is false.
			_fadeEnd();
			
			// With _bAutoEnd false the phase goes to WAIT_END, where the base _waitEnd does
			// nothing and _bEnd stays false.
			if ( _bAutoEnd ) {
				_end();
			}
			else {
				//コールバックが来るまで待機.
				_phase = _PHASE_WAIT_END;
			}
		}
	}
	
	//出来る限り、派生先は、カラートランスが終了したことをコールバックで受け取って欲しい。
	//戦闘の_bAnimCancelの処理ではBattleMonsterのカラートランスを解除しているので、
	//キャンセルが体感に影響しないことが分かって欲しい。
	/** フェードアウト終了開始時に、呼ばれる. */
	protected virtual void _fadeEnd() {
		dispatchEvent( new BattleEvent( "BATEVENT_DIRECT_COLOR_TRANS", null ) );
	}
	
	/** 完了待機. */
	protected virtual void _waitEnd() {		//派生先で何か作るべきものなのだろうが、.
	}
	
	/** フェードさせる. */
	protected virtual void _fade( ColorRGBA color ) {
		// カラートランス.
		_colorTrans = ZnUtils.createColorTransform( AScomp.toUint( color.RGB & 0xffffff ), color.a );
		// The RGB is masked to 24 bits, and the alpha is passed separately to
		// ZnUtils.createColorTransform.
		dispatchEvent( new BattleEvent( "BATEVENT_DIRECT_COLOR_TRANS", _colorTrans ) );
		
		// 除外リスト.
		pumpkin.geom.ColorTransform colorNormal = new pumpkin.geom.ColorTransform();
		// Runs after the dispatch, so monsters in the ignore list end up with a default
		// ColorTransform.
		foreach( int ignoreId in _aIgnoreId ) {
			BattleMonster mons = _creatureManager.getMonster( ignoreId );
			if( mons != null ) {
				mons.setColorTransform( colorNormal );
			}
		}
	}
	
	/** 実行フェーズへ移行. */
	protected virtual void _startExec() {
		_phase = _PHASE_EXEC;
	}
	
	/** フェードアウト開始 */
	protected virtual void _startFadeOut() {
		//実行.
		_fadeCount = 0;
		// Restarts the counter so the fade-out runs a full _inoutFrame frames from where exec left
		// off.
		_fadeFrame = _inoutFrame;
		_phase = _PHASE_FADEOUT;
	}
	
	/** 完了. */
	protected virtual void _end() {
		// Dispatches one last fully transparent black transform before marking the direction as
		// ended.
		_colorBase.g = _colorBase.b = _colorBase.r = _colorBase.a = 0.0f;
		_fade( _colorBase );
		_phase = _PHASE_NONE;
		
		_bEnd = true; //終了完了.
	}
	
	/** 除外リスト内モンスターポーズ解除. */
	protected virtual void _pauseIgnoreMonster( bool bPause ) {
		// Ids with no live monster are skipped.
		foreach( int ignoreId in _aIgnoreId ) {
			BattleMonster mons = _creatureManager.getMonster( ignoreId );
			if( mons != null ) {
				mons.m_bPause = bPause;
			}
		}
	}
}
