/*
 * Runs a paged message window as a step machine, driven by control() each frame and by mouse
 * clicks routed through InputManager. startMessage builds or reuses the window clip and picks its
 * name frame, then either plays the open animation or, if the window is already open, starts the
 * first page at once. TextControl types each page, and clicks fast-forward, turn pages or confirm
 * the end. After the last page the window sits in the wait step, having called the end callback,
 * until close() detaches it. _stepNo, _msgIndex and _textControl are shared by every step, and
 * state must change through _step because it also runs the entry handler.
 */
using System.Collections;
using UnityEngine;

public class MessageWindow2
{
	/// <summary>
	/// Step codes held in _stepNo; _STEP_NONE means closed, and every other value counts as open
	/// for isOpen, the close steps included.
	/// </summary>
	protected const int _STEP_NONE = 0;
	protected const int _STEP_OPEN = 1;
	protected const int _STEP_WORK = 2;
	protected const int _STEP_PAGE = 3;
	protected const int _STEP_STAY = 4;
	protected const int _STEP_NEXT = 5;
	protected const int _STEP_WAIT = 6;
	protected const int _STEP_CLOSE = 7;
	protected const int _STEP_CLOSE_FAST = 8;
	/// <summary>
	/// When true, a click while a page is being typed fast-forwards it; see _procMouseClickWork.
	/// </summary>
	private bool _bMessageWait;

	protected int _stepNo;
	protected pumpkin.display.MovieClip _windowMc;
	protected pumpkin.display.DisplayObjectContainer _parent;
	protected bool _bWindowSe;
	protected AsPoint _pos;
	protected bool _bNoBack;
	protected ArrayList _aMsg;
	/// <summary>
	/// Index of the current page; _endMessage advances it as a page ends, so during the page-wait
	/// step it already points at the next page.
	/// </summary>
	protected int _msgIndex;
	protected CallbackFunc _cbOpen;
	protected CallbackFunc _cbClose;
	protected ZnCallback.DefaultCallback _cbMessageEnd;
	protected TextControl _textControl;
	protected bool _bAddMouseCallback;
	protected int _voiceSeId;
	protected bool _bWaitKey;
	protected bool _bOpen;
	protected bool _bName;
	protected bool _bCusorMark;
	protected bool _bNextMark;
	protected int _align;
	/// <summary>
	/// Read only when the mouse callback is registered in _stepOpen, so changing it after the
	/// window has opened leaves the current registration as it was.
	/// </summary>
	protected int _inputLevel;
	/// <summary>
	/// Set by clearMessage after it empties the text, and reset to false whenever _changeWindow
	/// rebuilds the TextControl.
	/// </summary>
	protected bool _bClear;

	public bool m_bMessageWait
	{
		get
		{
			return _bMessageWait;
		}
		set
		{
			_bMessageWait = value;
		}
	}

	public MessageWindow2(pumpkin.display.DisplayObjectContainer parent)
	{
		_align = 0;
		_parent = parent;
		_aMsg = new ArrayList();
		_bClear = false;

		_bMessageWait = false;
		_bWindowSe = true;

		_inputLevel = 0;
	}

	// 破棄
	public void release()
	{
		_delMouseCallback();
		_parent = null;
		_cbClose = null;
		_cbOpen = null;
		_bName = true;
		_releaseWnd();
	}

	// 開いているか
	public bool isOpen()
	{
		return (_stepNo != _STEP_NONE) ? true : false;
	}

	// 閉じているか
	public bool isClosed()
	{
		return (_stepNo == _STEP_NONE) ? true : false;
	}

	// 文章表示完了待ち状態になっているか
	public bool isMessageEnd()
	{
		return (_stepNo == _STEP_WAIT) ? true : false;
	}

	public UnityEngine.Object m_bWindowSe
	{
		set { _bWindowSe = (bool)value; }
	}

	public void dispKeyMark(bool bDisp)
	{
		// Shows the cursor stopped on its "close" label, or hides it.
		if (bDisp)
		{
			_windowMc.getChildByTree("windowMc.cursorMc").visible = true;
			ZnUtils.StopLabel(_windowMc.getChildByTree("windowMc.cursorMc"), "close");
			return;
		}
		_windowMc.getChildByTree("windowMc.cursorMc").visible = false;
	}

	public int m_inputLevel
	{
		set { _inputLevel = value; }
	}

	// メッセージを表示
	public void startMessage(AsPoint pos, bool bNoBack, string name, ArrayList aMsg, int se, bool bWaitKey, ZnCallback.DefaultCallback cbMessageEnd = null, CallbackFunc cbOpen = null)
	{
		// These options hold until the next startMessage; _bWaitKey can still be turned off by a
		// <noKeyWait> tag when a page is decoded.
		_pos = pos != null ? pos.clone() : null;
		_bNoBack = bNoBack;
		_cbOpen = cbOpen;
		_cbMessageEnd = cbMessageEnd;
		_voiceSeId = se;
		_bWaitKey = bWaitKey;

		_setMessage(name, aMsg);
	}

	// メッセージを閉じる
	public void close(CallbackFunc cbClose = null)
	{
		_cbClose = cbClose;

		_step(_STEP_CLOSE_FAST);
	}

	public void setAlign(int align)
	{
		_align = align;
	}

	public void clearMessage()
	{
		if (_textControl != null)
		{
			// _changeWindow rebuilds the TextControl and resets _bClear, so the text is emptied
			// and _bClear is set only after it.
			_changeWindow(string.Empty);
			_textControl.setText(string.Empty);
			_bClear = true;
		}
	}

	// 毎回呼ぶ関数
	public bool control()
	{
		// Only the current step's handler runs, and _STEP_NONE has none; the TextControl still
		// gets its own update afterwards whenever it exists.
		switch (_stepNo)
		{
			case _STEP_OPEN:
				_controlOpen();
				break;
			case _STEP_WORK:
				_controlWork();
				break;
			case _STEP_PAGE:
				_controlPage();
				break;
			case _STEP_STAY:
				_controlStay();
				break;
			case _STEP_NEXT:
				_controlNext();
				break;
			case _STEP_WAIT:
				_controlWait();
				break;
			case _STEP_CLOSE:
				_controlClose();
				break;
			case _STEP_CLOSE_FAST:
				_controlCloseFast();
				break;
		}
		if (_textControl != null)
		{
			_textControl.control();
		}
		return true;
	}

	// メッセージを設定
	protected void _setMessage(string name, ArrayList aMsg)
	{
		// A closed window, even one whose clip is still held, is rebuilt from the resource; an
		// open one is reused.
		if (!isOpen())
		{
			_createWindow();
		}
		_changeWindow(name);
		_aMsg = aMsg;
		_msgIndex = 0;
		// With the window already showing, the open animation is skipped and the first page starts
		// at once; otherwise _stepOpen starts it.
		if (_bOpen)
		{
			_startMessage();
			_step(_STEP_WORK);
			return;
		}
		_step(_STEP_OPEN);
	}

	// ウィンドウを生成
	protected void _createWindow()
	{
		// Any clip left from an earlier open is detached and released before the field is
		// replaced.
		_releaseWnd();
		_windowMc = ResourceManager.getInstance().createResource("MessageWndMc", "UserInterface/UI_MessageWindow.swf");
		_windowMc.getChildByTree("windowMc.cursorMc").visible = false;
		_bName = true;
		_textControl = new TextControl(_windowMc.getChildByTree("windowMc.textMc.textDt"), true, 3, null);
	}

	// ウィンドウを移行
	protected void _changeWindow(string name)
	{
		bool flag;

		string currentLabel = ((pumpkin.swf.MovieClipPlayer)(_windowMc.getChildByName("windowMc") as pumpkin.display.MovieClip)).currentLabel;
		// No-background mode takes precedence over the name; a name is drawn only when the
		// background is shown and the name is neither null nor empty. Example: bNoBack false and
		// name "" give the "noname" frame and _bName false.
		if (_bNoBack)
		{
			ZnUtils.StopLabel(_windowMc, "noback");
			// The inner clip's label, read before the outer clip changed frame, is applied again
			// so it keeps showing the same label after the switch.
			ZnUtils.StopLabel(_windowMc.getChildByName("windowMc"), currentLabel);
			flag = false;
		}
		else if (((name == null) || (name == "")))
		{
			ZnUtils.StopLabel(_windowMc, "noname");
			ZnUtils.StopLabel(_windowMc.getChildByName("windowMc"), currentLabel);
			flag = false;
		}
		else
		{
			ZnUtils.StopLabel(_windowMc, "name");
			ZnUtils.StopLabel(_windowMc.getChildByName("windowMc"), currentLabel);
			TextControl.setText(_windowMc.getChildByTree("windowMc.nameMc.textDt"), name, false, true, null);
			flag = true;
		}
		// The TextControl is rebuilt on the text field after the frame change; on a fresh window
		// this replaces the one _createWindow just made.
		if (_textControl != null)
		{
			_textControl.release();

			_textControl = new TextControl(_windowMc.getChildByTree("windowMc.textMc.textDt"), true, 3, null);

			_bClear = false;
			_bName = flag;
		}
		_windowMc.getChildByTree("windowMc.cursorMc").visible = false;
	}

	// ウィンドウを破棄
	protected void _releaseWnd()
	{
		if (_windowMc != null)
		{
			_textControl.release();
			_textControl = null;
			if (_windowMc.parent != null)
			{
				_windowMc.parent.removeChild(_windowMc);
			}
			_windowMc = null;
		}
	}

	// 入力コールバックを追加
	protected void _addMouseCallback()
	{
		if (!_bAddMouseCallback)
		{
			_bAddMouseCallback = true;
			// Registers _cbMouseClick at _inputLevel, with the other handler slots left null.
			InputManager.getInstance().addMouseCallback(this, _inputLevel, null, _cbMouseClick, null, null, 0);
		}
	}

	// 入力コールバックを削除
	protected void _delMouseCallback()
	{
		if (_bAddMouseCallback)
		{
			_bAddMouseCallback = false;
			InputManager.getInstance().delMouseCallback(this);
		}
	}

	// 入力コールバック
	protected bool _cbMouseClick(pumpkin.events.CEvent cevent)
	{
		// Steps without a click handler leave bNoInput true, so this returns false for them and
		// true for WORK, PAGE and STAY, whose handlers all return false.
		bool bNoInput = true;
		switch (_stepNo)
		{
			case _STEP_WORK:
				bNoInput = this._procMouseClickWork(cevent);
				break;
			case _STEP_PAGE:
				bNoInput = this._procMouseClickPage(cevent);
				break;
			case _STEP_STAY:
				bNoInput = this._procMouseClickStay(cevent);
				break;
		}
		return !bNoInput;
	}

	// 指定ステップを実行
	protected void _step(int sStep)
	{
		// The step number is stored before the entry handler runs, so a handler that calls _step
		// again leaves the later step in place.
		_stepNo = sStep;
		switch (_stepNo)
		{
			case _STEP_OPEN:
				_stepOpen();
				break;
			case _STEP_WORK:
				_stepWork();
				break;
			case _STEP_PAGE:
				_stepPage();
				break;
			case _STEP_STAY:
				_stepStay();
				break;
			case _STEP_NEXT:
				_stepNext();
				break;
			case _STEP_WAIT:
				_stepWait();
				break;
			case _STEP_CLOSE:
				_stepClose();
				break;
			case _STEP_CLOSE_FAST:
				_stepCloseFast();
				break;
		}
	}

	// オープン開始
	protected void _stepOpen()
	{
		// The clip is added to its parent only here; both close paths detach it again.
		_parent.addChild(_windowMc);
		if (_pos != null)
		{
			_windowMc.x = _pos.x;
			_windowMc.y = _pos.y;
		}
		_addMouseCallback();
		// The first page is handed to the TextControl here, before the step reaches WORK.
		_startMessage();
		_bOpen = true;
		ZnUtils.playLabel(_windowMc.getChildByName("windowMc"), "in");
		if (!_bNoBack && _bWindowSe)
		{
			AsSoundManager.getInstance().playSe(42, 1f, 2);
		}
	}

	// オープン中
	protected void _controlOpen()
	{
		// The open animation counts as finished once the inner clip reaches its "stay" label.
		if (((pumpkin.swf.MovieClipPlayer)(_windowMc.getChildByName("windowMc") as pumpkin.display.MovieClip)).currentLabel == "stay")
		{
			_step(_STEP_WORK);
			if (_cbOpen != null)
			{
				// The field is cleared before the call, so the callback fires once even if it
				// starts a new message or closes the window.
				CallbackFunc d = _cbOpen;
				_cbOpen = null;
				d(this);
			}
		}
	}

	// メッセージを進める
	protected void _stepWork()
	{
	}

	// メッセージ本文処理中
	protected void _controlWork()
	{
		// nextMessage is called once per frame; a false result ends the page.
		if (!_textControl.nextMessage())
		{
			_endMessage();
		}
	}

	// 入力コールバック メッセージ本文処理中
	protected bool _procMouseClickWork(pumpkin.events.CEvent cevent)
	{
		if (_bMessageWait)
		{
			// Advances the text repeatedly within this one click, running the TextControl update
			// each time, and stops early if scrolling starts so the scroll can play out in later
			// frames; the per-frame calls then finish the page.
			while (_textControl.nextMessage())
			{
				if (_textControl.isScroll())
				{
					break;
				}
				_textControl.control();
			}
			if (!_textControl.isScroll())
			{
				_endMessage();
			}
		}
		return false;
	}

	// 改ページ等の待ち移行
	protected void _endMessage()
	{
		// Pre-increments the index. With 3 pages, ending page 0 gives 1 < 3 and PAGE; ending page
		// 2 gives 3, not < 3, so STAY when waiting for a key, NEXT otherwise.
		AsSoundManager.getInstance().stopTalkSe();
		if (_aMsg.Count > ++_msgIndex)
		{
			_step(_STEP_PAGE);
		}
		else
		{
			if (_bWaitKey)
			{
				_step(_STEP_STAY);
			}
			else
			{
				_step(_STEP_NEXT);
			}
		}
		_textControl.adjustScroll();
	}

	// 改ページ待ち開始
	protected void _stepPage()
	{
		_windowMc.getChildByTree("windowMc.cursorMc").visible = true;
		ZnUtils.StopLabel(_windowMc.getChildByTree("windowMc.cursorMc"), "next");
	}

	// 改ページ待ち
	protected void _controlPage()
	{
	}

	// 入力コールバック 改ページ待ち
	protected bool _procMouseClickPage(pumpkin.events.CEvent cevent)
	{
		_windowMc.getChildByTree("windowMc.cursorMc").visible = false;
		// _msgIndex was already advanced by _endMessage, so this starts the following page.
		_startNextMessage();
		return false;
	}

	// 完了待ち開始
	protected void _stepStay()
	{
		// The marks come from the last decoded page: "end" if it had an <end> tag, "close"
		// otherwise, and no cursor if it had <endNoneMark>.
		if (_bCusorMark)
		{
			_windowMc.getChildByTree("windowMc.cursorMc").visible = true;
			ZnUtils.StopLabel(_windowMc.getChildByTree("windowMc.cursorMc"), (!_bNextMark) ? "close" : "end");
		}
	}

	// 完了待ち
	protected void _controlStay()
	{
	}

	// 入力コールバック 完了待ち
	protected bool _procMouseClickStay(pumpkin.events.CEvent cevent)
	{
		AsSoundManager.getInstance().playSe(17, 1f, 2);
		_windowMc.getChildByTree("windowMc.cursorMc").visible = false;
		// The click only moves on to NEXT; the window stays until close is called.
		_step(_STEP_NEXT);
		return false;
	}

	// 次のステップへ移
	protected void _stepNext()
	{
	}

	// 次のステップへ移中
	protected void _controlNext()
	{
		// Waits for any running scroll before declaring the message finished.
		if (!_textControl.isScroll())
		{
			_step(_STEP_WAIT);
		}
	}

	// メッセージが終わるのを待っている状態
	protected void _stepWait()
	{
		// Runs once on entering WAIT, which is also when isMessageEnd turns true.
		if (_cbMessageEnd != null)
		{
			_cbMessageEnd();
		}
	}

	// メッセージが終わるのを待っている状態
	protected void _controlWait()
	{
	}

	// メッセージのデコード
	protected string _decodeMessage(string orgText)
	{
		RegexPack ts = new RegexPack("\n", "gi");

		string msg = orgText;

		// Only windows with a name clip get speech formatting: the text colour is set to
		// uint.MaxValue, a 「 is prepended and a full-width space follows every newline, so "A\nB"
		// becomes 「A, newline, full-width space, B.
		if (_windowMc.getChildByTree("windowMc.nameMc") != null)
		{
			_textControl.m_color = uint.MaxValue;
			msg = "「" + msg;
			msg = AScomp.replace(msg, ts, "\n\u3000");
		}

		// Tags are looked for in the original text and only set flags; they are not removed from
		// the returned string.
		int pos = AScomp.indexOf(orgText, "<end>");
		_bNextMark = (pos == -1) ? false : true;

		pos = AScomp.indexOf(orgText, "<endNoneMark>");
		_bCusorMark = (pos == -1) ? true : false;

		// Turning _bWaitKey off lasts until the next startMessage, so one tagged page skips the
		// final key wait for the whole set of pages.
		pos = AScomp.indexOf(orgText, "<noKeyWait>");
		if (pos != -1)
		{
			_bWaitKey = false;
		}

		return msg;
	}

	// メッセージ開始
	protected void _startMessage()
	{
		// Any non-zero alignment also switches the TextControl to line alignment mode.
		_textControl.m_bAlignLineMode = (_align == 0) ? false : true;
		_textControl.m_align = _align;
		_textControl.startMessage(_decodeMessage((string)_aMsg[_msgIndex]));
	}

	// 次メッセージ開始
	protected void _startNextMessage()
	{
		// Alignment is not applied again here; it relies on the values _startMessage set on the
		// current TextControl.
		_textControl.startMessage(_decodeMessage((string)_aMsg[_msgIndex]));
		AsSoundManager.getInstance().playSe(17, 1f, 2);
		_step(_STEP_WORK);
	}

	// クローズ開始
	protected void _stepClose()
	{
		// Animated close: input stops at once, and _controlClose waits for the "out" animation to
		// reach "end".
		_delMouseCallback();
		_bOpen = false;
		ZnUtils.playLabel(_windowMc.getChildByName("windowMc"), "out");
	}

	// クローズ中
	protected void _controlClose()
	{
		if (((pumpkin.swf.MovieClipPlayer)(_windowMc.getChildByName("windowMc") as pumpkin.display.MovieClip)).currentLabel == "end")
		{
			// The clip is only detached, not released, so a later startMessage rebuilds it through
			// _createWindow.
			if (_windowMc.parent != null)
			{
				_windowMc.parent.removeChild(_windowMc);
			}
			_step(_STEP_NONE);
			if (_cbClose != null)
			{
				CallbackFunc d = _cbClose;
				_cbClose = null;
				d(this);
			}
		}
	}

	// 高速クローズ
	protected void _stepCloseFast()
	{
		// Fast close finishes within this call: the inner clip jumps to "end", the clip is
		// detached, the step becomes NONE and the close callback runs, so control() never reaches
		// _controlCloseFast.
		_delMouseCallback();
		_bOpen = false;
		ZnUtils.StopLabel(_windowMc.getChildByName("windowMc"), "end");
		if (_windowMc.parent != null)
		{
			_windowMc.parent.removeChild(_windowMc);
		}
		_step(_STEP_NONE);
		if (_cbClose != null)
		{
			CallbackFunc d = _cbClose;
			_cbClose = null;
			d(this);
		}
	}

	// 高速クローズ 中
	protected void _controlCloseFast()
	{
	}
	
	/// <summary>
	/// Signature of the open and close callbacks; the window passes itself.
	/// </summary>
	public delegate void CallbackFunc(MessageWindow2 wnd);
}
