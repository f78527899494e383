/*
 * A phase machine for items that fall, land and then wait to be collected. _step runs the entry
 * hook for a new phase and then records it, and it ignores a repeat of the current phase. control
 * runs the current phase's per-frame hook and then the base position copy. Phases move on when the
 * clip reaches the frame labels drop, landing and pause, and the wait phase ends in collection.
 */
using UnityEngine;
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class ItemDropBase : ItemBase {

	protected const int PHASE_HIDE			= 2;
	protected const int PHASE_DROP			= 3;
	protected const int PHASE_DROP_END		= 4;
	protected const int PHASE_LANDING		= 5;
	protected const int PHASE_WAIT			= 6;
	protected const int PHASE_GET			= 7;

	/// <summary>
	/// Computed once, when the class is initialised.
	/// </summary>
	protected static readonly int _WAIT_FRAME = ASutil.Calc15FrameRateTo( 7 );

	protected MovieClip _baseMc;
	protected BattleMonster _absorbCreature;
	
	protected int _count;
	protected int _phase = PHASE_HIDE;
	
	public ItemDropBase( ItemManager manager, DepthField depthField ) : base( manager, depthField ) {
	}

	protected override void _get() {
		_step( PHASE_GET );
	}

	/// <summary>
	/// Entry hooks still see the old _phase, because the assignment comes after the switch. An
	/// unknown phase number is recorded all the same.
	/// </summary>
	protected void _step( int phase ) {
		if( _phase != phase ) {
			switch( phase ) {
				case PHASE_HIDE:			_stepHide();			break;
				case PHASE_DROP:			_stepDrop();			break;
				case PHASE_DROP_END:		_stepDropEnd();			break;
				case PHASE_LANDING:			_stepLanding();			break;
				case PHASE_WAIT:			_stepWait();			break;
				case PHASE_GET:				_stepGet();				break;
			}
			_phase = phase;
		}
	}

	public override void control() {
		switch( _phase ) {
			case PHASE_HIDE:			_controlHide();			break;
			case PHASE_DROP:			_controlDrop();			break;
			case PHASE_DROP_END:		_controlDropEnd();		break;
			case PHASE_LANDING:			_controlLanding();		break;
			case PHASE_WAIT:			_controlWait();			break;
			case PHASE_GET:				_controlGet();			break;
		}

		base.control();
	}

	protected virtual void _stepHide() {
	}

	protected virtual void _controlHide() {
	}

	protected virtual void _stepDrop() {
		_baseMc.playLabel( 1 );
	}

	protected virtual void _controlDrop() {
		if( _baseMc.currentFrameLabel() == "drop" ) {
			_step( PHASE_DROP_END );
		}
	}

	protected virtual void _stepDropEnd() {
		_baseMc.playLabel( "drop_out" );
	}

	protected virtual void _controlDropEnd() {
		if( _baseMc.currentFrameLabel() == "landing" ) {
			_step( PHASE_LANDING );
		}
	}

	protected virtual void _stepLanding() {
		_playLandingSe();
		_baseMc.playLabel( "landing_out" );
	}

	protected virtual void _controlLanding() {
		if( _baseMc.currentFrameLabel() == "pause" ) {
			_step( PHASE_WAIT );
		}
	}

	protected virtual void _stepWait() {
		_count = 0;
	}
	
	/// <summary>
	/// The timeout is checked first, then a cursor hit. The off-screen check runs only in a frame
	/// where neither collects the item.
	/// </summary>
	protected virtual void _controlWait() {
		_count += ASutil.GetProgressFrame();
		
		if( _count > _WAIT_FRAME ) {
			_get();
		} else if( m_bGetCursor && _isHitCursor() ) {
			_step( PHASE_GET );
		} else {
			_checkScreenOut();
		}
	}

	protected virtual void _stepGet() {
		_bGet = true;
		_bRequestRelease = true;
	}

	protected virtual void _controlGet() {
	}
}
