/*
 * Shows a character window with a fixed multi-page message on a priority display layer and drives
 * its own per-frame control through a stage ENTER_FRAME listener added in the constructor. Input
 * level 10 is started for its buttons and ended in release, which also removes the listener,
 * releases the character window and detaches the layer before the base release.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

public class NetErrorBannedUserDialog : WindowInterface
{
	private pumpkin.display.Sprite _dispLayer;
	private CharaWnd _charWnd;
	private ButtonManager _buttonManager;

	public NetErrorBannedUserDialog(int pid)
	{
		AsMain.m_initialLoadingParent.visible = false;
		ProcessMain.getInstance().stage.addEventListener(CEvent.ENTER_FRAME, _onEnterFrame);
		this._dispLayer = new pumpkin.display.Sprite();
		pumpkin.display.Sprite priority = ProcessMain.getInstance().getPriority(16);
		priority.addChild(this._dispLayer);
		InputManager.getInstance().startTypeLevel(10);
		this._buttonManager = new ButtonManager();
		this._buttonManager.initialize(10);
		this._buttonManager.enable(true);
		this._openCore();
	}

	public override void release()
	{
		ProcessMain.getInstance().stage.removeEventListener(CEvent.ENTER_FRAME, _onEnterFrame);
		if (this._charWnd != null)
		{
			this._charWnd.release();
		}
		this._charWnd = null;
		if (this._buttonManager != null)
		{
			this._buttonManager.finalize();
		}
		this._buttonManager = null;
		if (this._dispLayer != null)
		{
			if (this._dispLayer.parent != null)
			{
				this._dispLayer.parent.removeChild(this._dispLayer);
			}
		}
		this._dispLayer = null;
		InputManager.getInstance().endTypeLevel(10);
		base.release();
	}

	public override void control()
	{
		base.control();
		if (this._charWnd != null)
		{
			this._charWnd.control();
		}
	}

	protected override void _procStartOpen()
	{
		base._procStartOpen();
		this._charWnd = new CharaWnd(0, 745, this._buttonManager);
		this._charWnd.setParentAndPos(this._dispLayer, new AsPoint(930, 550));
		string text = MessageManager.getInstance().getMessage(1411);
		// Splitting on "@" followed by a newline gives one array entry per page for the character
		// window.
		ArrayList aMsg = AScomp.split(text, "@\n");
		this._charWnd.setMessage(aMsg, 0, null, false);
	}

	private void _onEnterFrame(CEvent cevent)
	{
		this.control();
	}
}
