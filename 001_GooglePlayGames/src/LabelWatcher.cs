/*
 * Polls a MovieClip each frame and invokes the callback on every frame its current label equals
 * _label, or differs from it when bLabelIn is false, so it fires repeatedly rather than once. The
 * ENTER_FRAME listener is attached only while a label is set, and setLabel(null) detaches it.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;

public class LabelWatcher {
	public delegate void HitCallback( LabelWatcher lw );
	
	private MovieClip	_mc;
	private string		_label;
	private bool		_bLabelIn;
	private HitCallback	_cb;
	private bool		_bAddListener;
	
	public LabelWatcher( MovieClip mc, string label = null, bool bLabelIn = true, HitCallback cb = null ) {
		_mc = mc;
		_label = label;
		_bLabelIn = bLabelIn;
		_cb = cb;
		_bAddListener = false;
		
		_updteListener();
	}
	
	public void release() {
		// The label is cleared while _mc is still set so the listener can be removed from the
		// clip.
		_label = null;
		_updteListener();
		_mc = null;
		_cb = null;
	}
	
	public MovieClip mc { get { return _mc; } }
	public string label { get { return _label; } }
	public bool bLabelIn { get { return _bLabelIn; } }
	
	public void setLabel( string label, bool bLabelIn = true ) {
		_label    = label;
		_bLabelIn = bLabelIn;
		_updteListener();
	}
	
	public HitCallback cb { set { _cb = value; } }
	
	private void _updteListener() {
		if( _label != null ) {
			if( _bAddListener == false ) {
				_bAddListener = true;
				_mc.addEventListener( CEvent.ENTER_FRAME, _onEnterFrame );
			}
		} else {
			if( _bAddListener ) {
				_bAddListener = false;
				_mc.removeEventListener( CEvent.ENTER_FRAME, _onEnterFrame );
			}
		}
	}
	
	private void _onEnterFrame( CEvent cevent ) {
		if( _bLabelIn ) {
			if( _mc.currentLabel == _label ) {
				if( _cb != null ) {
					_cb( this );
				}
			}
		} else {
			if( _mc.currentLabel != _label ) {
				if( _cb != null ) {
					_cb( this );
				}
			}
		}
	}
}
