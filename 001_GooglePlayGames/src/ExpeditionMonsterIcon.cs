/*
 * Shows a monster figure that drops into place. It wraps a MonsterIcon in a sprite, plays that
 * icon's "stay" motion, and can mirror it. setFall() starts a delayed fall from y -150 with a
 * fade-in. Each control() call eases position and alpha until _END_FRAME, then snaps to the end
 * values, spawns an effect and a sound, and returns to the wait phase reported by m_bFallEnd.
 * control() also drives the MonsterIcon's own animation every frame, whatever the phase.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class ExpeditionMonsterIcon {
	/// <summary>
	/// The fall length in frames, computed once from 3 by ASutil.Calc15FrameRateTo. This makes it
	/// shorter than the meat icon's fall.
	/// </summary>
	private static readonly int _END_FRAME	= ASutil.Calc15FrameRateTo( 3 );
	
	private const float _START_POS	= -150.0f;
	private const float _END_POS	= 0.0f;
	
	private const int _PHASE_WAIT	= 0;
	private const int _PHASE_FALL	= 1;
	
	private int _phase;
	
	public bool m_bFallEnd {
		get { return( _phase == _PHASE_WAIT ); }
	}
	
	////////////////////////////////////////
	private DisplayObjectContainer	_parent;
	private Sprite					_sprBase;
	
	private int _animFrame;
	private int _waitFrame;
	
	private MovieClip _mcEff;
	
	private MonsterIcon _icon;
	
	////////////////////////////////////////
	public ExpeditionMonsterIcon( DisplayObjectContainer parent, bool bFlipX = false ) {
		_parent		= parent;
		_sprBase	= new Sprite();
		
		setParent( _parent );
		
		// The icon is parented to the sprite, so the sprite's y and alpha move and fade it.
		_icon	= new MonsterIcon( 445, false );
		_icon.setParent( _sprBase );
		_icon.setMotion( "stay", false, false );
		_icon.m_bIcon = false;
		 
		// Mirroring is set only when it is asked for, so a false argument leaves MonsterIcon's
		// default unchanged.
		if( bFlipX ) {
			_icon.m_bFlipX = bFlipX;
		}
		
	}
	
	
	
	//////////////////////////////////////////////////
	// public 
	//////////////////////////////////////////////////
	public void resetPos() {
		// Replaces the icon's position with a freshly constructed AsPoint inside the sprite.
		_icon.m_pos	= new AsPoint();
	}

	public void setParent( DisplayObjectContainer parent ) {
		_parent	= parent;
		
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
		if( _icon != null ) { _icon.release(); }
		_icon = null;
		
		_parent = null;
	}
	
	////////////////////////////////////////
	// private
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
		
		// This runs outside the phase switch, so the figure keeps animating while it waits and
		// after it lands.
		_icon.control();
	}
	
	////////////////////////////////////////
	public void setFall( int wait ) {
		_waitFrame	= wait;
		
		_setPhase( _PHASE_FALL );
	}
	
	////////////////////////////////////////
	private void _phaseFall() {
		_sprBase.y		= _START_POS;
		_sprBase.alpha	= 0.0f;
	}
	
	private void _controlFall() {
		_waitFrame	-= ASutil.GetProgressFrame();
		// While the delay lasts, the sprite stays at y -150 and alpha 0 as _phaseFall left it.
		if( _waitFrame > 0 ) { return; }
		
		_sprBase.y		= Interpolate.GetF( 0, _END_FRAME, _START_POS, 0.0f, _START_POS / ( _END_FRAME - 1 ), _animFrame );
		// Unlike the meat icon, alpha here reaches its target over a fixed span of frames 0 to 2,
		// whatever _END_FRAME is.
		_sprBase.alpha	= Interpolate.GetF( 0, 2, 0.0f, 1.0f, 0.0f, _animFrame );
		_animFrame	+= ASutil.GetProgressFrame();
		// The end values are computed at exactly _END_FRAME, because the elapsed-frame step can
		// overshoot it.
		if( _animFrame > _END_FRAME ) {
			_sprBase.y		= Interpolate.GetF( 0, _END_FRAME, _START_POS, 0.0f, _START_POS / ( _END_FRAME - 1 ), _END_FRAME );
			_sprBase.alpha	= Interpolate.GetF( 0, 2, 0.0f, 1.0f, 0.0f, _END_FRAME );
			
			// エフェクト
			_mcEff	= ResourceManager.getInstance().createResource( "MystifyEffectMc", "Effect/mystifyEffect.swf" );
			_mcEff.scaleX	= 0.5f;
			_mcEff.scaleY	= 0.5f;
			_parent.addChild( _mcEff );
			AsSoundManager.getInstance().playSe( 35, 1.0f, 2, 0 );
			
			_setPhase( _PHASE_WAIT );
		}
	}
}
