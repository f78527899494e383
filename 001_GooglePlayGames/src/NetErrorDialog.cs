/*
 * Shows a network error dialog whose text comes from the ErrorMessageData table and whose buttons
 * depend on the error number and on whether cancelling a retry leads back to the title. The
 * constructor loads the clip into a priority layer, starts an input level and builds the buttons
 * before opening. Every button shares one click handler, which either opens a URL in the browser,
 * leaving the dialog up, or releases the dialog and returns to the title.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.geom;
using UnityEngine;

public class NetErrorDialog : WindowInStayOut
{
	private ButtonManager _btnMgr;
	private ButtonBase _leftBtn;
	private ButtonBase _rightBtn;
	private ButtonBase _centerBtn;
	private int _pid;
	private int _errorNo;

	public NetErrorDialog(int pid, int errorNo)
		: base(10)
	{
		this._pid = pid;
		this._errorNo = errorNo;
		pumpkin.display.Sprite priority = ProcessMain.getInstance().getPriority(16);
		pumpkin.display.MovieClip resource = ResourceManager.getInstance().createResource("ErrorDialogLightMc", "UserInterface/UI_ErrorDialog.swf");
		priority.addChild(resource);
		this._setWndMc(resource);
		InputManager.getInstance().startTypeLevel(base._inputType);
		this._btnMgr = new ButtonManager();
		this._btnMgr.initialize(base._inputType);
		this._btnMgr.enable(true);
		this._setupWnd();
		this._openCore();
	}

	public override void release()
	{
		this._teardownWnd();
		base.release();
	}

	private void _setupWnd()
	{
		Hashtable hashtable = this._findErrorMessageData(this._errorNo);
		pumpkin.display.MovieClip movieClip = this._wndMc.getChildByName("windowMc") as pumpkin.display.MovieClip;
		MessageManager instance = MessageManager.getInstance();
		string text = string.Empty;
		// With no matching table entry the text stays empty.
		if (hashtable != null)
		{
			text = (string)hashtable["msg"];
		}
		// The <goto_title> placeholder becomes a newline plus message 2102 only in
		// retry-cancel-to-title mode; otherwise it is removed.
		if (ProfileSystem.getInstance().m_bNetRetryCancelToTitle)
		{
			text = text.Replace("<goto_title>", "\n" + instance.getMessage(2102));
		}
		else
		{
			text = text.Replace("<goto_title>", string.Empty);
		}
		// The code is inserted only when the entry has a bDispCode value; the pattern's two %04d
		// fields take the pid and the error number in that order.
		if (hashtable != null && hashtable["bDispCode"] != null)
		{
			string str = Printf.printf(new object[3]
			{
				"DQDMP-%04d-%04d",
				this._pid,
				this._errorNo
			});
			text = text.Replace("<error_code>", str);
		}
		TextControl.setText(movieClip.getChildByTree("messageMc.textDt"), text, false, true, null);
		// All three buttons start hidden, and the branches below show and register only the ones
		// this error uses: left and right for 7000 in title mode; the centre one for 7000 outside
		// it, for 8004, or for any other error in title mode; none for any other error outside
		// title mode.
		this._leftBtn = new ButtonBase(movieClip.getChildByName("buttonLMc"), this._cbCloseBtn,null, null, null);
		this._leftBtn.visibleAndEnable(false);
		this._rightBtn = new ButtonBase(movieClip.getChildByName("buttonRMc"), this._cbCloseBtn,null, null, null);
		this._rightBtn.visibleAndEnable(false);
		this._centerBtn = new ButtonBase(movieClip.getChildByName("buttonCMc"), this._cbCloseBtn,null, null, null);
		this._centerBtn.visibleAndEnable(false);
		if (this._errorNo == 7000)
		{
			if (ProfileSystem.getInstance().m_bNetRetryCancelToTitle)
			{
				TextControl.setIdText(this._leftBtn.movie.getChildByTree("textMc.textDt"), 2098, false, true);
				this._leftBtn.visibleAndEnable(true);
				this._btnMgr.addButton(this._leftBtn, 0, false);
				TextControl.setIdText(this._rightBtn.movie.getChildByTree("textMc.textDt"), 2101, false, true);
				this._rightBtn.visibleAndEnable(true);
				this._btnMgr.addButton(this._rightBtn, 0, false);
			}
			else
			{
				TextControl.setIdText(this._centerBtn.movie.getChildByTree("textMc.textDt"), 2101, false, true);
				this._centerBtn.visibleAndEnable(true);
				this._btnMgr.addButton(this._centerBtn, 0, false);
			}
		}
		else if (this._errorNo == 8004)
		{
			TextControl.setIdText(this._centerBtn.movie.getChildByTree("textMc.textDt"), 1, false, true);
			this._centerBtn.visibleAndEnable(true);
			this._btnMgr.addButton(this._centerBtn, 0, false);
		}
		else if (ProfileSystem.getInstance().m_bNetRetryCancelToTitle)
		{
			TextControl.setIdText(this._centerBtn.movie.getChildByTree("textMc.textDt"), 2098, false, true);
			this._centerBtn.visibleAndEnable(true);
			this._btnMgr.addButton(this._centerBtn, 0, false);
		}
	}

	private Hashtable _findErrorMessageData(int errorNo)
	{
		Hashtable result = null;

		// Returns the first entry whose "no" matches; failing that, the last entry seen with a
		// negative "no", or null if there is none. Example: entries -1 and 5 give entry 5 for
		// error 5 and entry -1 for error 9.
		foreach(Hashtable item in ErrorMessageData.m_aData)
		{
			if (errorNo == AScomp.toInt(item["no"]))
			{
				return item;
			}
			if (AScomp.toInt(item["no"]) < 0)
			{
				result = item;
			}
		}
		return result;
	}

	private void _teardownWnd()
	{
		if (this._wndMc != null)
		{
			if (this._wndMc.parent != null)
			{
				this._wndMc.parent.removeChild(this._wndMc);
			}
		}
		this._wndMc = null;
		// Button and input-level teardown runs only while _btnMgr is set, and it is cleared at the
		// end, so a second call skips it.
		if (this._btnMgr != null)
		{
			if (this._leftBtn != null)
			{
				this._btnMgr.delButton(this._leftBtn, true);
			}
			this._leftBtn = null;
			if (this._rightBtn != null)
			{
				this._btnMgr.delButton(this._rightBtn, true);
			}
			this._rightBtn = null;
			if (this._centerBtn != null)
			{
				this._btnMgr.delButton(this._centerBtn, true);
			}
			this._centerBtn = null;
			this._btnMgr.finalize();
			this._btnMgr = null;
			InputManager.getInstance().endTypeLevel(base._inputType);
			// Once this dialog's buttons are gone, the shared ButtonManager is told to update its
			// on-mouse state.
			ButtonManager.getInstance().updateOnMouse();
		}
	}

	private void _cbCloseBtn(ButtonBase btn, AsPoint pos)
	{
		if (this._errorNo == 7000)
		{
			// For 7000 only the left button in title mode goes to the title; the right or centre
			// button opens a web page and leaves the dialog open.
			if (ProfileSystem.getInstance().m_bNetRetryCancelToTitle && this._leftBtn == btn)
			{
				this._gotoTitle();
			}
			else
			{
				Application.OpenURL("http://game-support.example/");
			}
		}
		else if (this._errorNo == 8004)
		{
			string url = string.Empty;
			url = "https://play.google.com/store/apps/details?id=APP_ID_PLACEHOLDER";
			Application.OpenURL(url);
		}
		else
		{
			this._gotoTitle();
		}
	}

	private void _gotoTitle()
	{
		// The network manager is restarted unless the error number is an in-app payment error
		// code, and the dialog is released before the switch to the title.
		if (!InAppPaymentErrorCode.isInAppPaymentErrorCode(this._errorNo))
		{
			NetManager.getInstance().restart();
		}
		this.release();
		ProcessMain.getInstance().gotoTitle();
	}
}
