/*
 * Drives a MovieClip through an in, stay, out, end label cycle and reports when each transition
 * finishes. startIn plays "in", and the per-frame handler treats reaching "stay" as the end of it.
 * startOut plays "out" and treats reaching "end" as its finish, then hides the clip unless
 * _bOffVisible is set. m_bInAnim and m_bOutAnim record which transition is running. Each start
 * call stores a one-shot callback that _callEndFunc fires and clears, while m_bStay, moveStay and
 * moveEnd jump to a state without animating.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;

public class InStayOutClip {
	public delegate void EndCallback( InStayOutClip clip );
	
	protected MovieClip		_mc;
	protected bool			_bAutoRemoveChild;
	protected EndCallback	_cbEnd;
	protected bool			_bOn;
	protected bool			_bOffVisible;
	
	public InStayOutClip( DisplayObject mc, bool bAutoRemoveChild = false ) {
		_mc = mc as MovieClip;
		_bAutoRemoveChild = bAutoRemoveChild;
		_bOffVisible = false;
		_mc.visible = _bOffVisible;
		// The clip starts parked on "end" and hidden, so the first transition is normally startIn.
		ZnUtils.StopLabel( _mc, "end" );
		_bOn = false;
		m_bInAnim = false;
		m_bOutAnim = false;
		_mc.addEventListener( CEvent.ENTER_FRAME, _onEnterFrame );
	}
	
	public void release() {
		if( _mc != null ) {
			_mc.removeEventListener( CEvent.ENTER_FRAME, _onEnterFrame );
			if( _bAutoRemoveChild && _mc.parent != null ) {
				_mc.parent.removeChild( _mc );
			}
			_mc = null;
		}
	}
	
	public MovieClip m_mc { get { return _mc; } }
	
	public bool m_bStay {
		get {
			return _mc.visible && _mc.currentLabel == "stay";
		}
		set {
			m_bInAnim = false;
			m_bOutAnim = false;
			if( value ) {
				if( !m_bStay ) {
					_mc.visible = true;
					ZnUtils.playLabel( _mc, "stay" );
					_bOn = true;
				}
			} else {
				_mc.visible = _bOffVisible;
				ZnUtils.StopLabel( _mc, "end" );
				_bOn = false;
			}
		}
	}
	
	public bool m_bOn {
		get { return _bOn; }
		set {
			if( _bOn != value ) {
				_bOn = value;
				if( _bOn ) {
					// Setting m_bOn forces the transition even mid-animation and passes no
					// callback, so any callback stored by an earlier start call is replaced with
					// null.
					startIn( null, true );
				} else {
					startOut( null, true );
				}
			}
		}
	}
	
	public bool m_bOffVisible {
		get { return _bOffVisible; }
		set {
			if( _bOffVisible != value ) {
				_bOffVisible = value;
				// A new value shows at once only while the clip sits on "end"; otherwise it
				// applies when the next out transition finishes.
				if( _mc.currentLabel == "end" ) {
					_mc.visible = _bOffVisible;
				}
			}
		}
	}
	
	public bool m_bAnim { get { return m_bInAnim || m_bOutAnim; } }
	
	public bool m_bEnd { get { return _mc.currentLabel == "end"; } }
	
	public void startIn( EndCallback cbEnd = null, bool bForce = false ) {
		// The callback is replaced even when nothing starts; in that case it fires at once below,
		// so startIn while already on "stay" calls back immediately.
		_cbEnd = cbEnd;
		if( bForce || ( !m_bStay && !m_bInAnim ) ) {
			m_bInAnim = true;
			m_bOutAnim = false;
			_mc.visible = true;
			ZnUtils.playLabel( _mc, "in" );
		} else {
			_callEndFunc();
		}
	}
	
	public void startOut( EndCallback cbEnd = null, bool bForce = false ) {
		_cbEnd = cbEnd;
		if( bForce || ( m_bStay && !m_bOutAnim ) ) {
			m_bOutAnim = true;
			m_bInAnim = false;
			_mc.visible = true;
			ZnUtils.playLabel( _mc, "out" );
		} else {
			_callEndFunc();
		}
	}
	
	public void moveStay() {
		ZnUtils.StopLabel( _mc, "stay" );
		m_bInAnim = m_bOutAnim = false;
	}
	
	public void moveEnd() {
		ZnUtils.StopLabel( _mc, "end" );
		m_bInAnim = m_bOutAnim = false;
	}
	
	public int getStayFrameNum() {
		foreach( FrameLabel frameLabel in _mc.currentLabels ) {
			if( frameLabel.name == "stay" ) {
				return frameLabel.frame;
			}
		}
		// Returns 1 when the clip has no "stay" label.
		return 1;
	}
	
	public bool m_bInAnim { get; private set; }
	public bool m_bOutAnim { get; private set; }
	
	public bool m_bCanInAnim { get { return m_bOutAnim || m_bEnd; } }
	public bool m_bCanOutAnim { get { return m_bInAnim || m_bStay; } }
	
	protected void _onEnterFrame( CEvent cevent ) {
		if( m_bInAnim && _mc.currentLabel == "stay" ) {
			m_bInAnim = false;
			_callEndFunc();
		}
		if( m_bOutAnim && _mc.currentLabel == "end" ) {
			m_bOutAnim = false;
			_mc.visible = _bOffVisible;
			ZnUtils.StopLabel( _mc, "end" );
			_callEndFunc();
		}
	}
	
	protected void _callEndFunc() {
		if( _cbEnd != null ) {
			// Cleared before the call so the callback can start another transition and store a new
			// callback without it being wiped afterwards.
			EndCallback cb = _cbEnd;
			_cbEnd = null;
			cb( this );
		}
	}
}
