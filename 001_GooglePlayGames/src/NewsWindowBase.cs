/*
 * Base for a news popup that runs its own phase machine on a movie clip timeline. open() lets the
 * subclass set up, plays the clip and records the open time; control() then watches frame labels,
 * holding the clip at "out" until at least 2.5 seconds have passed and closing when it reaches
 * "end". startOut() lets the owner begin the exit early, and the closed callback fires once on
 * reaching CLOSE. Subclasses supply the capacity and build the visuals in _setup.
 */
using System;
using System.Collections.Generic;

using pumpkin.display;
using pumpkin.events;

public abstract class NewsWindowBase : INewsWindow {
	/// <summary>
	/// Minimum time, in seconds since open, before the clip may play past its "out" label.
	/// </summary>
	private const float												_DISPLAY_MIN_SECOND = 2.5f;

	#region Private Member ----------------------------------------------------
	private enum _PHASE {
		NONE = 0,
		OPEN,
		OUT_START,
		OUT,
		CLOSE
	}
	private _PHASE										_phase;
	
	protected MovieClip									_wndMc;
	protected Sprite									_parent;
	/// <summary>
	/// Called at most once, on entering CLOSE, and cleared by release so a released window does not
	/// report closing.
	/// </summary>
	protected ZnCallback.DefaultCallback				_cbClosed;
	
	private List<NewsInfo>								_aNews = new List<NewsInfo>();
	protected DateTime									_newsOpenTime;

	protected abstract int m_dispCapacity{ get;}
	#endregion Private Member -------------------------------------------------

	#region Public Functions --------------------------------------------------
	protected						NewsWindowBase() {}
	
	public List<NewsInfo>			m_aNewsInfo {
		get { return _aNews; }
	}

	public bool						m_bOpen {
		// True in OPEN, OUT_START and OUT.
		get { return (_phase != _PHASE.CLOSE) && (_phase != _PHASE.NONE); }
	}
	public bool						m_bHaveNews {
		get { return m_aNewsInfo.Count > 0; }
	}
	public bool						m_bCap {
		// NewsManager stops adding news once this is true.
		get { return m_aNewsInfo.Count >= m_dispCapacity; }
	}
	#endregion Public Functions -----------------------------------------------
	
	#region Step Management Functions -----------------------------------------
	private void _step(_PHASE phase) {
		_phase = phase;
		switch (_phase) {
		case _PHASE.NONE:
			break;
		case _PHASE.OPEN:
			_stepOpen();
			break;
		case _PHASE.OUT_START:
			_stepOutStart();
			break;
		case _PHASE.OUT:
			_stepOut();
			break;
		case _PHASE.CLOSE:
			_stepClose();
			break;
		default:
			break;
		}
	}

	public void control() {
		switch (_phase) {
		case _PHASE.NONE:
			break;
		case _PHASE.OPEN:
			_controlOpen();
			break;
		case _PHASE.OUT_START:
			_controlOutStart();
			break;
		case _PHASE.OUT:
			_controlOut();
			break;
		case _PHASE.CLOSE:
			_controlClose();
			break;
		default:
			break;
		}
	}

	private void _stepOpen() {
		// A window opened with no news skips setup and closes at once, still firing the closed
		// callback.
		if (m_bHaveNews) {
			this._setup();
			_wndMc.play();
			_newsOpenTime = DateTime.Now;
			AsSoundManager.getInstance().playSe(NewsManager.SOUND_RESOURCE_SE_WINDOW_OPEN);
		} else {
			_step(_PHASE.CLOSE);
		}
	}

	private void _controlOpen() {
		// Example: if "out" is reached 1.0 s after open, the clip is stopped and rechecked each
		// frame; from 2.5 s on it plays toward "end".
		if( _wndMc.currentLabel == "out" ) {	// '出' 終了時
			// 経過時間が表示最低時間に満たない場合表示を継続する。
			if( ( DateTime.Now - _newsOpenTime ).TotalSeconds < _DISPLAY_MIN_SECOND ) {
				_wndMc.stop();
			} else {
				_wndMc.play();
			}
		}
		if (_wndMc.currentLabel == "end") {
			_step(_PHASE.CLOSE);
		}
	}

	private void _stepOutStart() {
	}

	private void _controlOutStart() {
		// "stay" moves to the exit animation, "end" closes, and "out" resumes only after the
		// minimum display time.
		if (_wndMc.currentLabel == "stay") {
			_step(_PHASE.OUT);
		}
			else if (_wndMc.currentLabel == "end") {
			_step(_PHASE.CLOSE);
		}
		else if (_wndMc.currentLabel == "out") {
			if( ( DateTime.Now - _newsOpenTime ).TotalSeconds >= _DISPLAY_MIN_SECOND ) {
				_wndMc.play();
			}
		}
	}

	private void _stepOut() {
		// Jumps straight to the "out" label; no minimum-time check runs in OUT, so an exit begun
		// from "stay" is not delayed.
		ZnUtils.playLabel(_wndMc, "out");
	}

	private void _controlOut() {
		if (_wndMc.currentLabel == "end") {
			_step(_PHASE.CLOSE);
		}
	}

	private void _stepClose() {
		// Clearing the callback after the call means a repeated entry into CLOSE does nothing.
		if (_cbClosed != null) {
			_cbClosed();
			_cbClosed = null;
		}
	}

	private void _controlClose() {}
	#endregion Step Management Functions --------------------------------------
	

	#region Public Functions --------------------------------------------------
	public void					open() {
		_step(_PHASE.OPEN);
	}
	
	public void					release() {
		// Removes the clip from its parent and drops the references; the phase itself is left as
		// is.
		_cbClosed = null;
		
		if (_wndMc != null) {
			ZnUtils.removeParent(_wndMc);
			_wndMc = null;
		}
		_parent = null;
	}
	
	public void					startOut() {
		// Ignored unless the window is open, so it cannot start an exit on a closed or
		// never-opened window.
		if (m_bOpen) {
			_step(_PHASE.OUT_START);
		}
	}
	
	public void					addNews(NewsInfo news) {
		// No capacity check here; callers use m_bCap to stop adding.
		m_aNewsInfo.Add(news);
	}
	#endregion Public Functions -----------------------------------------------
	#region Private Functions -------------------------------------------------
	/// <summary>
	/// Called from _stepOpen only when news exists and must create _wndMc, since the open step
	/// plays it right away.
	/// </summary>
	protected abstract void			_setup();
	#endregion Private Functions ----------------------------------------------
}
