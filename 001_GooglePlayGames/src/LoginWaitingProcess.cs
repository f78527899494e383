/*
 * A screen process that blacks the screen out instantly and waits until the resource manager
 * reports loaded. It then shows the GameStartMain title, which it ticks every frame. When the
 * title exits with selection 1, it fades to black, shows the loading display and reaches END,
 * where control() returns false. m_nextProcessId reports LOGIN, so a new login follows;
 * LoginProcess sends play here when patching did not succeed.
 */
using UnityEngine;
using pumpkin.display;

public class LoginWaitingProcess : ProcessBase
{
	//============================================================
	// define
	//============================================================
	private const int _PHASE_NONE = 0;
	private const int _PHASE_WAIT_LOAD = 4;
	private const int _PHASE_FADE_OUT = 5;
	private const int _PHASE_END = 99;
	private const int _PHASE_TITLE = 20;
	
	//============================================================
	// member
	//============================================================
	private TimeLogger.TimeLog  _timelog;
	/// <summary>
	/// Next process id reported by m_nextProcessId; only the constructor sets it.
	/// </summary>
	private int _nextPhase;
	private int _phase;
	private GameStartMain _title;
	private bool _bResume;
	
	//============================================================
	// constructor
	//============================================================
	public LoginWaitingProcess() {
		_nextPhase = (int)ProcessMain.PROCESS_ID.LOGIN;
		_setPhase(_PHASE_WAIT_LOAD);
		
		ProcessMain.getInstance().fadeOut(0, Fade.FadeType.Black);
	}
	public override void release() {
		if(_title != null) {
			_title.release();
		}
		_title = null;
		if(parent != null) {
			parent.removeChild(this);
		}
		
		base.release();
	}
	public override int m_processId {
		get {
			return (int)ProcessMain.PROCESS_ID.LOGINWAITING;
		}
	}
	public override int m_nextProcessId {
		get {
			return _nextPhase;
		}
	}
	public override bool control() {
		switch(_phase) {
			case _PHASE_WAIT_LOAD:
				_controlWaitCommonResourceLoad();
				break;
			case _PHASE_FADE_OUT:
				_controlFadeOut();
				break;
			case _PHASE_TITLE:
				_controlTitle();
				break;
			case _PHASE_END:
				return false;
		}
		// The title is ticked after the phase handler on every frame, including during the
		// fade-out.
		if(_title != null) {
			_title.control();
		}
		return true;
	}
	public void _setPhase(int phase) {
		if(_phase != phase) {
			_phase = phase;
			switch(phase) {
				case _PHASE_WAIT_LOAD:
					_changeWaitCommonResourceLoad();
					break;
				case _PHASE_FADE_OUT:
					_changeFadeOut();
					break;
				case _PHASE_TITLE:
					_changeTitle();
					break;
				case _PHASE_END:
					_changeEnd();
					break;
			}
		}
	}
	private void _changeWaitCommonResourceLoad() {
	}
	private void _controlWaitCommonResourceLoad() {
		if(ResourceManager.getInstance().isLoaded(string.Empty)) {
			_setPhase(_PHASE_TITLE);
		}
	}
	private void _changeEnd() {
		AsSoundManager.getInstance().fadeOutBgm(21, false);
	}
	private void _changeFadeOut() {
		ProcessMain.getInstance().fadeOut(Config.DEFAULT_FADE_FRAME, Fade.FadeType.Black);
	}
	private void _controlFadeOut() {
		if(ProcessMain.getInstance().isFadeStop()) {
			// Once the fade has stopped, the loading display is shown and ignoreProcessRelease is
			// called on it before ending.
			LoadingDisp.getInstance().show(false, true);
			LoadingDisp.getInstance().ignoreProcessRelease();
			_setPhase(_PHASE_END);
		}
	}
	private void _changeTitle() {
		ProfileSystem.getInstance().m_bNetRetryCancelToTitle = true;
		_title = new GameStartMain(_bResume);
		addChild(_title);
	}
	private void _controlTitle() {
		// Only selection 1 leads on; any other non-zero selection after exit leaves the phase
		// unchanged.
		if(_title != null && _title.m_bExit && _title.m_selectPhase != 0) {
			int phase = _title.m_selectPhase;
			switch(phase) {
				case 1:
					_setPhase(_PHASE_FADE_OUT);
					break;
			}
		}
	}
}
