/*
 * Shows a meat item icon that drops into place. The constructor centres the rare or normal bitmap
 * inside a sprite and attaches that sprite to the parent. setFall() moves the sprite to y -150 at
 * alpha 0 and enters the fall phase. After that, each control() call counts down the wait, then
 * eases position and alpha until the animation ends. At the end it snaps to the final values, adds
 * a one-shot effect clip and sound, and returns to the wait phase, which m_bFallEnd reports.
 * control() also removes the effect once its timeline reaches "end".
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class ExpeditionMeatIcon {
	/// <summary>
	/// The length of the fall animation in frames, computed once from 5 by
	/// ASutil.Calc15FrameRateTo.
	/// </summary>
	private static readonly int _END_FRAME	= ASutil.Calc15FrameRateTo( 5 );
	
	private const float _START_POS	= -150.0f;
	private const float _END_POS	= 0.0f;
	
	private const int _PHASE_WAIT	= 0;
	private const int _PHASE_FALL	= 1;
	
	private int _phase;
	
	public bool m_bFallEnd {
		// _phase starts at 0 (_PHASE_WAIT), so this is also true before setFall() has ever been
		// called.
		get { return( _phase == _PHASE_WAIT ); }
	}
	
	////////////////////////////////////////
	private DisplayObjectContainer	_parent;
	private Sprite					_sprBase;
	private Bitmap					_bmp;
	
	private int _waitFrame;
	private int _animFrame;
	
	private MovieClip _mcEff;
	
	////////////////////////////////////////
	public ExpeditionMeatIcon( DisplayObjectContainer parent, int expeditionType ) {
		_parent	= parent;
		_sprBase	= new Sprite();
		_animFrame	= 0;
		
		setParent( _parent );
		setIcon( expeditionType );
	}
	
	
	
	//////////////////////////////////////////////////
	// public 
	//////////////////////////////////////////////////

	public void setParent( DisplayObjectContainer parent ) {
		_parent	= parent;
		
		// A null parent detaches the sprite; a non-null parent adds the sprite to that parent.
		if( parent == null ) {
			if( _sprBase.parent != null ) {
				_sprBase.parent.removeChild( _sprBase );
			}
		}
		else {
			_parent.addChild( _sprBase );
		}
	}
	
	public void release() {
		// The effect is released first, then the bitmap, then the sprite, each one detached only
		// if it still has a parent.
		if( _mcEff != null ) {
			if( _mcEff.parent != null ) {	_mcEff.parent.removeChild( _mcEff );	}
			_mcEff = null;
		}
		
		if( _bmp != null && _bmp.parent != null ) {	_bmp.parent.removeChild( _bmp );	}
		_bmp = null;
		
		if( _sprBase != null && _sprBase.parent != null ) {	_sprBase.parent.removeChild( _sprBase );	}
		_sprBase = null;
	}
	
	////////////////////////////////////////
	// private
	
	private void setIcon( int expeditionType ) {
		
		if( expeditionType == ExpeditionInfoParam.ID_RARE ) {
			_bmp	= ResourceManager.getInstance().createBitmap( "item/Icon/meat_003s.png" );
		}
		if( expeditionType == ExpeditionInfoParam.ID_NORMAL ) {
			_bmp	= ResourceManager.getInstance().createBitmap( "item/Icon/meat_001s.png" );
		}
		
		// Shifts the bitmap by half its size, so the sprite's origin is the icon's centre. For
		// example, a 64×64 bitmap sits at (-32, -32).
		_bmp.x	= -_bmp.width * 0.5f;
		_bmp.y	= -_bmp.height * 0.5f;
		
		_sprBase.addChild( _bmp );
	}
	
	////////////////////////////////////////
	public void setFall( int wait ) {
		// The number of frames, counted by ASutil.GetProgressFrame, to hold the icon hidden at its
		// start position before it begins moving.
		_waitFrame	= wait;
		
		_setPhase( _PHASE_FALL );
	}
	
	////////////////////////////////////////
	private void _setPhase( int phase ) {
		_phase	= phase;
		switch( _phase ) {
		case _PHASE_WAIT:	break;
		case _PHASE_FALL:	_phaseFall();	break;
		}
	}
	
	public void control() {
		if( _mcEff != null && _mcEff.currentLabel == "end" ) {
			if( _mcEff.parent != null ) {	_mcEff.parent.removeChild( _mcEff );	}
			_mcEff = null;
		}
		
		switch( _phase ) {
		case _PHASE_WAIT:			break;
		case _PHASE_FALL:		_controlFall();	break;
		}
	}
	
	private void _phaseFall() {
		// The icon is placed above its final spot and made invisible. It stays this way for the
		// whole wait.
		_sprBase.y		= _START_POS;
		_sprBase.alpha	= 0.0f;
	}
	
	private void _controlFall() {
		_waitFrame	-= ASutil.GetProgressFrame();
		// Once this passes, the rest of this method still runs on the same frame the wait runs
		// out.
		if( _waitFrame > 0 ) { return; }
		
		// _animFrame is read before it is advanced, so the first visible frame uses frame 0, which
		// gives the start position and zero alpha. The alpha curve runs over only the first half
		// of _END_FRAME.
		_sprBase.y		= Interpolate.GetF( 0, _END_FRAME, _START_POS, 0.0f, -37.5f, _animFrame );
		_sprBase.alpha	= Interpolate.GetF( 0, _END_FRAME / 2, 0.0f, 1.0f, 0.0f, _animFrame );
		_animFrame	+= ASutil.GetProgressFrame();
		// Stepping by the elapsed frames can skip past _END_FRAME, so the end state is computed at
		// exactly _END_FRAME to finish on the same values every time.
		if( _animFrame > _END_FRAME ) {
			_sprBase.y		= Interpolate.GetF( 0, _END_FRAME, _START_POS, 0.0f, -37.5f, _END_FRAME );
			_sprBase.alpha	= Interpolate.GetF( 0, _END_FRAME / 2, 0.0f, 1.0f, 0.0f, _END_FRAME );
			
			// エフェクト
			_mcEff	= ResourceManager.getInstance().createResource( "MystifyEffectMc", "Effect/mystifyEffect.swf" );
			_mcEff.scaleX	= 0.5f;
			_mcEff.scaleY	= 0.5f;
			// The effect is added to the parent rather than the sprite, so its position does not
			// follow the sprite's y.
			_parent.addChild( _mcEff );
			AsSoundManager.getInstance().playSe( 28, 1.0f, 2, 0 );
			
			_setPhase( _PHASE_WAIT );
		}
	}
}
