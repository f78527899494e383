/*
 * Shows the battle pause menu window, lets the player pick one entry, and reports the pick through
 * m_menuId; for ids 8 and 1 it also calls the decide callback. The constructor picks a two- or
 * three-choice layout depending on whether the parade rule has effects. createMenuButton then
 * creates the buttons in the same order as _menuId, so addButton can pair them by index. The
 * caller must call setParent to put the window on screen and open to register the buttons and play
 * the in-animation; the buttons stay disabled until cbIn runs when that animation ends. Picking
 * closes the window, except for id 8, which only shows its check icon.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using System;
using System.Collections;
using System.Runtime.CompilerServices;

public class BattlePauseMenuIndication
{
	public BattlePauseMenuIndication(DisplayObjectContainer parent, ZnCallback.DefaultCallback cbMenuDecide, IParadeRule paradeRule)
	{
		this.m_paradeRule = paradeRule;
		this._cbMenuDecide = cbMenuDecide;
		this._spr = new Sprite();
		parent.addChild(this._spr);
		this._baseMc = ResourceManager.getInstance().createResource("IndicationWinMc", "UserInterface/UI_ParadeMenu.swf");
		this._isoMc = new InStayOutClip(this._baseMc, false);
		string label = "2btn";
		this._menuId = new int[]
		{
			8,
			1,
			99
		};
		// With at least one effect, id 9 is placed before the close id 99, so the list becomes 8,
		// 1, 9, 99 and createMenuButton adds a fourth button for it.
		if (0 < this.m_paradeRule.m_effects.Count)
		{
			label = "3btn";
			this._menuId = new int[]
			{
				8,
				1,
				9,
				99
			};
		}
		ZnUtils.StopLabel(this._baseMc.getChildByTree("MenuWinMc"), label);
		this.createMenuButton();
	}

	public static ArrayList getRegistFileNameArray()
	{
		return new ArrayList
		{
			"UserInterface/UI_ParadeMenu.swf"
		};
	}

	public void release()
	{
		if (this._backkey != null)
		{
			this._backkey.release();
		}
		this._backkey = null;
		foreach (ButtonBase buttonBase in this._aButton)
		{
			ButtonManager.getInstance().delButton(buttonBase, true);
		}
		this._aButton = null;
		if (this._isoMc != null)
		{
			this._isoMc.release();
		}
		this._isoMc = null;
		if (null != this._baseMc && null != this._baseMc.parent)
		{
			this._baseMc.parent.removeChild(this._baseMc);
		}
		this._baseMc = null;
		this._cbMenuDecide = null;
	}

	public void control()
	{
	}

	public void reset()
	{
		this._selectMenuId = -1;
	}

	public void open()
	{
		this.reset();
		this.addButton();
		this.setEnable(false);
		this._isoMc.startIn(new InStayOutClip.EndCallback(this.cbIn), false);
		this.resetClickIcon();
	}

	public void close()
	{
		if (this._isoMc.m_bStay)
		{
			this._isoMc.startOut(null, false);
		}
		this.setEnable(false);
	}

	public void setParent()
	{
		this.removeParent();
		this._spr.addChild(this._baseMc);
	}

	public void removeParent()
	{
		if (null != this._spr)
		{
			this._spr.removeAllChildren();
		}
	}

	public void addButton()
	{
		for (int i = 0; i < this._menuId.Length; i++)
		{
			// _aButton[i] gets _menuId[i]: with two choices index 2 is the close button and gets
			// 99; with three choices index 2 gets 9 and index 3 gets 99.
			ButtonBase btn = this._aButton[i] as ButtonBase;
			int id = this._menuId[i];
			ButtonManager.getInstance().addButton(btn, id, false);
		}
	}

	public void setEnable(bool bEnable)
	{
		foreach (object obj in this._aButton)
		{
			ButtonBase buttonBase = (ButtonBase)obj;
			buttonBase.enable(bEnable);
		}
	}

	public void resetClickIcon()
	{
		foreach (object obj in this._aButton)
		{
			ButtonBase buttonBase = (ButtonBase)obj;
			if (null != buttonBase.movie.getChildByName("checkIconMc"))
			{
				buttonBase.movie.getChildByName("checkIconMc").visible = false;
			}
		}
	}

	public bool checkMenuTouch(AsPoint pos)
	{
		bool result = false;
		// Tests the whole base clip, so a touch anywhere on the window counts, not only a touch on
		// a button.
		if (AScomp.hitTestPoint(this._baseMc, pos.x, pos.y))
		{
			result = true;
		}
		return result;
	}

	public void cancelClose()
	{
		// 99 is the id registered for the close button, so to the caller a cancel looks the same
		// as picking close.
		this._selectMenuId = 99;
		this.close();
	}

	private IParadeRule m_paradeRule { get; set; }

	public bool m_end
	{
		get
		{
			return this._isoMc.m_bEnd;
		}
	}

	public int m_menuId
	{
		get
		{
			return this._selectMenuId;
		}
	}

	private void createMenuButton()
	{
		MovieClip movieClip = this._baseMc.getChildByTree("MenuWinMc") as MovieClip;
		this._aButton = new ArrayList();
		ButtonBase button = new ButtonBase(movieClip.getChildByTree("MenuSelectBtn2"), new ZnCallback.ButtonCallback(this.cbMenuButton), null, null, null);
		TextControl.setIdText(movieClip.getChildByTree("MenuSelectBtn2.textMc.textDt"), 688, false, true);
		this._aButton.Add(button);
		button = new ButtonBase(movieClip.getChildByTree("MenuSelectBtn3"), new ZnCallback.ButtonCallback(this.cbMenuButton), null, null, null);
		TextControl.setIdText(movieClip.getChildByTree("MenuSelectBtn3.textMc.textDt"), 697, false, true);
		this._aButton.Add(button);
		// Adds the extra choice only when the constructor put id 9 in _menuId, which keeps
		// _aButton in step with _menuId for addButton.
		if (-1 != Array.IndexOf(this._menuId, 9))
		{
			button = new ButtonBase(movieClip.getChildByTree("MenuSelectBtn4"), new ZnCallback.ButtonCallback(this.cbMenuButton), null, null, null);
			TextControl.setIdText(movieClip.getChildByTree("MenuSelectBtn4.textMc.textDt"), 691, false, true);
			this._aButton.Add(button);
		}
		ButtonBase button2 = new ButtonBase(movieClip.getChildByTree("MenuCloseBtn"), new ZnCallback.ButtonCallback(this.cbMenuButton), null, null, null);
		TextControl.setIdText(movieClip.getChildByTree("MenuCloseBtn.textMc.textDt"), 3, false, true);
		this._aButton.Add(button2);
		// The close button is the one bound to the Android back key.
		this._backkey = new AndroidBackKey(this, 0);
		this._backkey.addBackKeyButton(button2);
	}

	private void cbMenuButton(ButtonBase btn, AsPoint pos)
	{
		this._selectMenuId = btn.m_id;
		this.setEnable(false);
		// Id 8 keeps the window open and shows its check icon, but the buttons stay disabled until
		// the next open, because only cbIn enables them.
		if (this._selectMenuId == 8)
		{
			if (null != btn.movie.getChildByName("checkIconMc"))
			{
				btn.movie.getChildByName("checkIconMc").visible = true;
			}
		}
		else
		{
			this.close();
		}
		// Only 8 and 1 call the callback; 9 and 99 just close the window and leave the pick in
		// m_menuId for the caller to poll.
		if (this._selectMenuId == 8 || this._selectMenuId == 1)
		{
            if(_cbMenuDecide != null)
			   this._cbMenuDecide();
		}
	}

	private void cbIn(InStayOutClip iso)
	{
		this.setEnable(true);
	}

	protected bool _cbCancel()
	{
		// Acts only while the clip is in its stay state, then returns true after closing with id
		// 99; otherwise it returns false.
		if (this._isoMc != null && this._isoMc.m_bStay)
		{
			this.cancelClose();
			return true;
		}
		return false;
	}

	private Sprite _spr;

	private MovieClip _baseMc;

	private InStayOutClip _isoMc;

	private int[] _menuId;

	private ArrayList _aButton;

	private int _selectMenuId;

	private ZnCallback.DefaultCallback _cbMenuDecide;

	private AndroidBackKey _backkey;
}
