/*
 * Runs the patch-download screen as a phase state machine. The constructor fills two delegate
 * lists indexed by _PHASE; _step switches the phase and runs that phase's one-time step function,
 * and control, called repeatedly by the owner, runs the current phase's polling function. Phases
 * advance either from asynchronous callbacks (index request, yes/no close, patcher completion) or
 * from polling (resource load, clip animation, jingle, message window, message reload). While the
 * download runs, the patcher's coroutine reports through listener delegates that write
 * _progressPer and _restTimeSec, and the exec phase draws them on each control call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.text;
using pumpkin.events;
using pumpkin.geom;
using UnityEngine;

public class PatcherMain
{
	/*===========================================================================*/
	private delegate bool ControlFunc();
	/// <summary>
	/// Values double as indices into _stepList and _controlList, so this order must match the order
	/// of the Add calls in the constructor.
	/// </summary>
	private enum _PHASE
	{
		BLANK = 0,
		NETWORK,
		LOAD,
		OPEN,
		YESNO,
		EXEC,
		COMPLETE_JINGLE,
		COMPLETE_MESSAGE,
		CANCEL_MESSAGE,
		CLOSE,
		RESTART_WAIT,
		DESTROY
	}
	private delegate void StepFunc();
	/// <summary>
	/// Starts at BLANK by default, which lets the constructor's first _step(NETWORK) pass the
	/// same-phase guard.
	/// </summary>
	private _PHASE _phase;
	private const int _dispRestTimeUpdateIntervalFps = 30;
	private int _progressPer;
	private int _restTimeSec;
	private List<StepFunc> _stepList = new List<StepFunc>();
	private List<ControlFunc> _controlList = new List<ControlFunc>();
	private int _dispLevel = 12;
	private int _inputLevel = 7;
	/// <summary>
	/// Counts down once per progress callback, starting at 30 / 3 = 10. The remaining time is first
	/// drawn after ten callbacks, and since the counter is never reset it is drawn on every later
	/// exec call.
	/// </summary>
	private int _dispRestTimeUpdateCount = _dispRestTimeUpdateIntervalFps / 3;

	private DisplayObjectContainer _parent;
	private MovieClip _mc;
	private InStayOutClip _inStayOut;
	private ButtonManager _buttonManager;
	private WindowYesNoWindow _yesno;
	private MessageWindow2 _messageWindow;
	private bool _bTutorial;
	private IEnumerator _patcherUpdate;

	public PatcherMain(bool bTutorial)
	{
		// Set for the whole life of this object; release clears it again.
		ProcessMain.getInstance().m_teamInviteTester.m_bPatchDownloading = true;

		_parent = ProcessMain.getInstance().getPriority(_dispLevel);
		_bTutorial = bTutorial;

		//入力排他設定
		InputManager.getInstance().startTypeLevel(_inputLevel);

		_buttonManager = new ButtonManager();
		_buttonManager.initialize(_inputLevel);
		_buttonManager.enable(true);

		// Both lists need exactly one entry per _PHASE value in enum order. BLANK's null entries
		// make _step skip the step and make control return true.
		_stepList.Add(null);							//_PHASE.BLANK
		_stepList.Add(_stepNetRequest);					//_PHASE.NETWORK
		_stepList.Add(_stepLoad);						//_PHASE.LOAD
		_stepList.Add(_stepOpen);						//_PHASE.OPEN
		_stepList.Add(_stepYesNo);						//_PHASE.YESNO
		_stepList.Add(_stepExec);						//_PHASE.EXEC
		_stepList.Add(_stepCompleteJingle);				//_PHASE.COMPLETE_JINGLE
		_stepList.Add(_stepCompleteMessage);			//_PHASE.COMPLETE_MESSAGE
		_stepList.Add(_stepCancelMessage);				//_PHASE.CANCEL_MESSAGE
		_stepList.Add(_stepClose);						//_PHASE.CLOSE
		_stepList.Add(_stepRestartWait);				//_PHASE.RESTART_WAIT
		_stepList.Add(_stepDestroy);					//_PHASE.DESTROY

		_controlList.Add(null);							//_PHASE.BLANK
		_controlList.Add(_controlNetRequest);			//_PHASE.NETWORK
		_controlList.Add(_controlLoad);					//_PHASE.LOAD
		_controlList.Add(_controlOpen);					//_PHASE.OPEN
		_controlList.Add(_controlYesNo);				//_PHASE.YESNO
		_controlList.Add(_controlExec);					//_PHASE.EXEC
		_controlList.Add(_controlCompleteJingle);		//_PHASE.COMPLETE_JINGLE
		_controlList.Add(_controlCompleteMessage);		//_PHASE.COMPLETE_MESSAGE
		_controlList.Add(_controlCancelMessage);		//_PHASE.CANCEL_MESSAGE
		_controlList.Add(_controlClose);				//_PHASE.CLOSE
		_controlList.Add(_controlRestartWait);			//_PHASE.RESTART_WAIT
		_controlList.Add(_controlDestroy);				//_PHASE.DESTROY

		// Starts the chain; every later phase change comes from a callback or a control function.
		_step(_PHASE.NETWORK);
	}

	public void release()
	{
		// The null check makes a second release call skip ending the input level again.
		if (_buttonManager != null)
		{
			_buttonManager.finalize();
			_buttonManager = null;
			InputManager.getInstance().endTypeLevel(_inputLevel);
			ButtonManager.getInstance().updateOnMouse();
		}
		if (_yesno != null) _yesno.release();
		_yesno = null;
		if (_messageWindow != null) _messageWindow.release();
		_messageWindow = null;

		// Detaches the three handlers that _stepExec attached to the shared patcher.
		ResourceManager.getInstance().m_patcher.m_progressListener = null;
		ResourceManager.getInstance().m_patcher.m_errorListener = null;
		ResourceManager.getInstance().m_patcher.m_completeListener = null;
		if (_inStayOut != null) _inStayOut.release();
		_inStayOut = null;
		if (_mc != null && _mc.parent != null) _mc.parent.removeChild(_mc);
		_mc = null;

		// After a completed download the coroutine is left running; it is stopped only when the
		// screen is released before completion.
		if (m_bSuccessed == false)
		{
			// exit中断の時だけ
			if (_patcherUpdate != null) ASutil.GetMainDriver().StopCoroutine(_patcherUpdate);
			_patcherUpdate = null;
		}

		_parent = null;

		ProcessMain.getInstance().m_teamInviteTester.m_bPatchDownloading = false;
	}

	static MessageWindow2.CallbackFunc acs;
	static MessageWindow2.CallbackFunc act;

	/// <summary>
	/// Returns false only in DESTROY; every other phase, including BLANK, returns true.
	/// </summary>
	public bool control()
	{
		if (_controlList[(int)_phase] == null)
		{
			return true;
		}
		return _controlList[(int)_phase]();
	}

	public bool m_bSuccessed
	{
		get;
		private set;
	}

	void _step(_PHASE phase)
	{
		// Re-entering the current phase is ignored, so a step function never runs twice in a row
		// for the same phase.
		if (_phase == phase)
		{
			return;
		}
		_phase = phase;
		if (_stepList[(int)_phase] != null)
		{
			_stepList[(int)_phase]();
		}
	}

	void _stepNetRequest()
	{
		InputManager.getInstance().inputEnable(false, _inputLevel);

		// Input stays disabled until the index request's callback fires, which re-enables it and
		// moves to LOAD.
		ResourceManager.getInstance().m_patcher.requestNetGetIndexes(
			() =>
			{
				InputManager.getInstance().inputEnable(true, _inputLevel);
				_step(_PHASE.LOAD);
			}
		);
	}
	bool _controlNetRequest()
	{
		return true;
	}

	void _stepLoad()
	{
		InputManager.getInstance().inputEnable(false, _inputLevel);

		ResourceManager.getInstance().loadArray(new ArrayList() { "Download/UI_Download.swf" });
		AsSoundManager.getInstance().loadBgmResource(1);
	}
	bool _controlLoad()
	{
		// Polls on each call until the loader reports done, then restores the input that _stepLoad
		// disabled.
		if (ResourceManager.getInstance().isLoaded(string.Empty) == true)
		{
			InputManager.getInstance().inputEnable(true, _inputLevel);
			_step(_PHASE.OPEN);
		}
		return true;
	}

	void _stepOpen()
	{
		_mc = ResourceManager.getInstance().createResource("downloadMc", "Download/UI_Download.swf");
		_parent.addChild(_mc);
		_inStayOut = new InStayOutClip(_mc, false);

		_inStayOut.m_bOffVisible = true;
		_inStayOut.startIn(null);

		// The bar is stopped at frame 0 and hidden, and the text is cleared, while the
		// in-animation plays.
		MovieClip mc = _mc.getChildByName("downloadSetMc") as MovieClip;

		ZnUtils.StopLabel(mc.getChildByName("barMc") as MovieClip, 0);
		mc.getChildByName("barMc").visible = false;
		TextControl.setText(mc.getChildByTree("textMc.textDt"), string.Empty, false, true);

		_updateDisp(false);
	}
	bool _controlOpen()
	{
		// Waits for the in-animation to reach its stay state before asking the yes/no question.
		if (_inStayOut.m_bStay == true)
		{
			_step(_PHASE.YESNO);
		}
		return true;
	}

	void _stepYesNo()
	{
		MovieClip mc = _mc.getChildByName("downloadSetMc") as MovieClip;

		ZnUtils.StopLabel(mc.getChildByName("barMc") as MovieClip, 0);
		mc.getChildByName("barMc").visible = true;

		int size;
		int num;
		ResourceManager.getInstance().m_patcher.selectDownloadSizeInfo(out size, out num);

		string mes = MessageManager.getInstance().getMessage(2080);
		// The size is divided by 1024 twice and rounded up, so 5,500,000 gives about 5.25 and
		// prints 6. The result is converted to full-width characters.
		mes = ZnUtils.str2zenkaku(Printf.printf(mes, (int)Mathf.Ceil(size / 1024.0f / 1024.0f)));

		_yesno = new WindowYesNoWindow(new WindowYesNoWindowConfig()
			.addTexts(new string[] { mes })
			.addYesNoButton(	1,
								2 )
			.addParent(_parent)
			.addOffsetXY(0.0f, -18.0f)
			.addClosedCallback((WindowYesNoWindow yesno)=>{
				// Yes starts the download. No goes to the cancel message in tutorial mode and
				// straight to CLOSE otherwise.
				_step(yesno.m_bWasYes ? _PHASE.EXEC :
						_bTutorial ? _PHASE.CANCEL_MESSAGE : _PHASE.CLOSE);

				_yesno.release();
				_yesno = null;
			})
		);
	}
	bool _controlYesNo()
	{
		return true;
	}

	void _stepExec()
	{
		NetMediator.getInstance().verifyCheckVersion();

		Patcher patcher = ResourceManager.getInstance().m_patcher;

		// Listeners are attached before StartCoroutine, which runs the coroutine up to its first
		// yield at once, so early reports reach these handlers.
		patcher.m_progressListener =
			new System.Action<Patcher>(_progressHandler);
		patcher.m_errorListener =
			new System.Action<Patcher>(_errorHandler);
		patcher.m_completeListener =
			new System.Action<Patcher>(_completeHandler);

		// The enumerator is kept so release can stop it if the screen closes before completion.
		_patcherUpdate = patcher.update();
		ASutil.GetMainDriver().StartCoroutine(_patcherUpdate);
	}
	bool _controlExec()
	{
		// The remaining time is drawn only once the countdown has reached zero.
		_updateDisp(_dispRestTimeUpdateCount <= 0 ? true : false);
		return true;
	}

	/// <summary>
	/// Redraws the bar frame, percentage and fixed texts from _progressPer on every call. The time
	/// text is only rewritten when bDispRestTime is true; otherwise the previous text stays.
	/// </summary>
	void _updateDisp(bool bDispRestTime)
	{
		MovieClip mc = _mc.getChildByName("downloadSetMc") as MovieClip;

		ZnUtils.StopLabel(mc.getChildByName("barMc") as MovieClip, _progressPer);
		TextControl.setText(mc.getChildByTree("percentMc.percentDt"), _progressPer + "%", false, true);
		TextControl.setIdText(_mc.getChildByTree("downloadSetMc.textMc.textDt"), 2084, false, true);
		TextControl.setText(mc.getChildByTree("notesMc.notesDt"), MessageManager.getInstance().getMessage(2081), false, true);

		if (!bDispRestTime)
		{
			return;
		}

		// Splits seconds into minutes and seconds. For example, 125 gives 2 and 5 with the
		// two-argument message, and 45 gives 0 and 45 with the one-argument message.
		int minSec = _restTimeSec / 60;
		int sec = _restTimeSec - minSec * 60;
		string mes = MessageManager.getInstance().getMessage((0 < minSec) ? 2085 : 2086);
		string time = (0 < minSec) ?
			string.Format(mes, minSec, sec) :
			string.Format(mes, sec);

		TextControl.setText(_mc.getChildByTree("downloadSetMc.timeMc.timeDt"), time, false, true);
	}

	void _progressHandler(Patcher patcher)
	{
		// Only fields change here; the display is refreshed by _controlExec on the next control
		// call.
		--_dispRestTimeUpdateCount;
		_progressPer = patcher.m_progressPer;
		_restTimeSec = patcher.m_restTimeSec;
	}
	void _completeHandler(Patcher patcher)
	{
		// Set before the phase change, so a later release leaves the coroutine running.
		m_bSuccessed = true;

		_step(_PHASE.COMPLETE_JINGLE);
	}
	void _errorHandler(Patcher patcher)
	{
		// Shows a dialog only; the phase is left unchanged.
		ProcessMain.getInstance().dispLoadErrorDialog(MessageManager.getInstance().getMessage(2099));
	}

	void _stepCompleteJingle()
	{
		// Forces a final display of 100% and zero time, whatever the last progress report said.
		_restTimeSec = 0;
		_progressPer = 100;
		_updateDisp(true);

		AsSoundManager.getInstance().playMe(10, 1.0f, true, true);

		// Starts the message reload here; it runs through the jingle, message and close phases,
		// and RESTART_WAIT polls Isloaded for it.
		_restart();
	}
	bool _controlCompleteJingle()
	{
		if (AsSoundManager.getInstance().isPlayMe() == false)
		{
			_step(_PHASE.COMPLETE_MESSAGE);
		}
		return true;
	}

	void _stepCompleteMessage()
	{
		string mes = MessageManager.getInstance().getMessage(2083);
		// In tutorial mode, the message shown on the cancel path is appended on a new line after
		// the completion message.
		if (_bTutorial == true)
		{
			mes += ("\n" + MessageManager.getInstance().getMessage(2082));
		}

		mes += "<end>";

		_messageWindow = new MessageWindow2(_parent);
		_messageWindow.m_inputLevel = _inputLevel;
		_messageWindow.startMessage(new AsPoint(), false, string.Empty, new ArrayList() { mes }, 56, true, () =>
			{
				_messageWindow.close();
			},
			(MessageWindow2 wnd)=>{

			}
		);
	}
	bool _controlCompleteMessage()
	{
		// The window is driven from here on each call. Its finish callback closes it, and isClosed
		// detects that close.
		_messageWindow.control();

		if (_messageWindow.isClosed() == true)
		{
			_step(_PHASE.CLOSE);
		}

		return true;
	}

	void _stepCancelMessage()
	{
		_messageWindow = new MessageWindow2(_parent);
		_messageWindow.m_inputLevel = _inputLevel;
		_messageWindow.startMessage(new AsPoint(), false, string.Empty, new ArrayList(){ MessageManager.getInstance().getMessage(2082) + "<end>" }, 56, true, () =>
			{
				_messageWindow.close();
			},
			(MessageWindow2 wnd)=>{

			}
		);
	}
	bool _controlCancelMessage()
	{
		_messageWindow.control();

		if (_messageWindow.isClosed() == true)
		{
			_step(_PHASE.CLOSE);
		}

		return true;
	}

	void _stepClose()
	{
		// Fades the BGM and plays the out-animation together; _controlClose waits for both to
		// finish.
		AsSoundManager.getInstance().fadeOutBgm(21,false);
		_inStayOut.startOut(null);
	}
	bool _controlClose()
	{
		if (_inStayOut.m_bEnd == true && AsSoundManager.getInstance().isPlayBgm() == false)
		{
			_step(_PHASE.RESTART_WAIT);
		}
		return true;
	}

	void _restart()
	{
		MessageManager.getInstance().reinitialize();
	}

	void _stepRestartWait()
	{

	}

	bool _controlRestartWait()
	{
		if (MessageManager.getInstance().Isloaded())
		{
			_step(_PHASE.DESTROY);
		}

		return true;
	}

	/// <summary>
	/// Unloads patch-affected resources and restarts preloading and the status bar; _controlDestroy
	/// then returns false.
	/// </summary>
	void _stepDestroy()
	{
		ResourceManager.getInstance().forceUnloadAllWherePatchUpdate();
		ProcessMain.getInstance().firstPreload();
		ProcessMain.getInstance().restartStatusBar();
	}
	bool _controlDestroy()
	{
		return false;
	}
}
