/*
 * Shows the strategy list window in which one strategy is picked. open builds one button per entry
 * of MonsterCommon.A_STRATEGY_ID, wraps the base clip in a WindowYesNoWindow and marks the current
 * strategy with a check icon. A button press stores its strategy id in m_strategyId and disables
 * the buttons. The owner polls that value and calls close, which resets it to -1 and releases the
 * window, so m_bEnd turns true. Pressing the mouse on a details part opens a
 * MonsterStrategyWindowDetail, and releasing it removes that window.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using System.Collections;
using System.Collections.Generic;

public class BattlePauseMenuOperationSelect
{
	public BattlePauseMenuOperationSelect(DisplayObjectContainer parent)
	{
		this._parent = parent;
		this._stage = new Sprite();
		this._aButton = new List<ButtonBase>();
		this._baseMc = ResourceManager.getInstance().createResource("OperationsSelectWinMc", "UserInterface/UI_ParadeMenu.swf");
		// The mouse callbacks are registered once here, not in open, and are removed only in
		// release.
		InputManager.getInstance().addMouseCallback(this, 0, null, null, new InputManager.InputCallbackFunc(this._cbMouseUp), new InputManager.InputCallbackFunc(this._cbMouseDown), 0);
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
		InputManager.getInstance().delMouseCallback(this);
		if (this._strategyWindowDetail != null)
		{
			this._strategyWindowDetail.release();
		}
		this._strategyWindowDetail = null;
		foreach (ButtonBase buttonBase in this._aButton)
		{
			ButtonManager.getInstance().delButton(buttonBase, true);
		}
		if (null != this._baseMc && null != this._baseMc.parent)
		{
			this._baseMc.parent.removeChild(this._baseMc);
		}
		this._baseMc = null;
		if (null != this._baseWindow)
		{
			this._baseWindow.release();
		}
		this._baseWindow = null;
	}

	public void setParent()
	{
		this.removeParent();
		this._parent.addChild(this._stage);
	}

	public void removeParent()
	{
		if (null != this._stage.parent)
		{
			this._stage.parent.removeChild(this._stage);
		}
	}

	public void open(int nowStrategy)
	{
		// The buttons are rebuilt on each open because close deletes them from ButtonManager and
		// empties the list.
		this.createMenuButton();
		foreach (ButtonBase btn in this._aButton)
		{
			ButtonManager.getInstance().addButton(btn, btn.m_id, false);
		}
		if (null == this._baseWindow)
		{
			this._baseWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig().addCloseButton(10).addImage(this._baseMc).addParent(this._stage).addButtonPush(false).addInputLevel(0).addClosedCallback(new WindowYesNoWindowConfig.CallbackFunc(this.cbCloseButton)));
		}
		// -1 means nothing has been picked yet; _selectStrategyId only drives which check icon is
		// shown.
		this._strategyId = -1;
		this._selectStrategyId = nowStrategy;
		this.setSelectStrategy();
		this.setEnable(true);
	}

	public void close()
	{
		this._strategyId = -1;
		foreach (ButtonBase btn in this._aButton)
		{
			ButtonManager.getInstance().delButton(btn, true);
		}
		this._aButton = new List<ButtonBase>();
		this._baseWindow.release();
		this._baseWindow = null;
		this.setEnable(false);
	}

	public bool m_bEnd
	{
		get
		{
			// True after close has released the window, and also while the window reports itself
			// closed.
			return null == this._baseWindow || this._baseWindow.m_bClosed;
		}
	}

	public int m_strategyId
	{
		get
		{
			return this._strategyId;
		}
	}

	private void createMenuButton()
	{
		this._aButton = new List<ButtonBase>();
		int num = MonsterCommon.A_STRATEGY_ID.Length;
		for (int i = 0; i < num; i++)
		{
			int strategyId = MonsterCommon.A_STRATEGY_ID[i];
			// The message and icon tables are indexed by the strategy id itself, not by the button
			// position i.
			string message = MessageManager.getInstance().getMessage(MonsterCommon.A_STRATEGY_MSG_ID[strategyId]);
			string childName = "SelectBtn" + (i + 1);
			MovieClip movieClip = this._baseMc.getChildByTree(childName) as MovieClip;
			ButtonBase buttonBase = new ButtonBase(movieClip, new ZnCallback.ButtonCallback(this.cbSelectMonsterOperation), null, null, null);
			// The button id is the strategy id, so cbSelectMonsterOperation reads the pick
			// straight from btn.m_id.
			buttonBase.setId(strategyId);
			TextControl.setText(movieClip.getChildByTree("TextDt.textDt"), message, false, true, null);
			ZnUtils.StopLabel(movieClip.getChildByTree("iconMc"), MonsterCommon.A_STRATEGY_ICON_LABEL[strategyId]);
			this._aButton.Add(buttonBase);
		}
	}

	private void setSelectStrategy()
	{
		for (int i = 0; i < this._aButton.Count; i++)
		{
			ButtonBase buttonBase = this._aButton[i];
			MovieClip movie = buttonBase.movie;
			// Relies on _aButton being in A_STRATEGY_ID order, as createMenuButton builds it. If
			// the selected strategy matches no entry, for example when open is given -1, no check
			// icon shows.
			movie.getChildByName("checkIconMc").visible = (MonsterCommon.A_STRATEGY_ID[i] == this._selectStrategyId);
		}
	}

	private void setEnable(bool bEnable)
	{
		foreach (object obj in this._aButton)
		{
			ButtonBase buttonBase = (ButtonBase)obj;
			buttonBase.enable(bEnable);
		}
	}

	private void cbCloseButton(WindowYesNoWindow window)
	{
		this.close();
	}

	private void cbSelectMonsterOperation(ButtonBase btn, AsPoint pos)
	{
		this._strategyId = btn.m_id;
		this._selectStrategyId = this._strategyId;
		this.setSelectStrategy();
		// The buttons are disabled after a pick, so only one strategy is reported before the owner
		// closes the window.
		this.setEnable(false);
	}

	private bool _cbMouseDown(CEvent a)
	{
		AsPoint point = InputManager.getInstance().getPoint();
		int num = MonsterCommon.A_STRATEGY_ID.Length;
		for (int i = 0; i < num; i++)
		{
			string childName = "SelectBtn" + (i + 1);
			// Only the details part of each row is hit-tested. The first hit replaces any open
			// detail window, so at most one is shown.
			MovieClip movieClip = this._baseMc.getChildByTree(childName + ".DetailsBtnMc") as MovieClip;
			if (null != movieClip && AScomp.hitTestPoint(movieClip, point.x, point.y))
			{
				if (this._strategyWindowDetail != null)
				{
					this._strategyWindowDetail.release();
				}
				this._strategyWindowDetail = new MonsterStrategyWindowDetail(this._parent, MonsterCommon.A_STRATEGY_ID[i], movieClip);
				break;
			}
		}
		return false;
	}

	/// <summary>
	/// Any mouse up removes the detail window, so details stay visible only while the pointer is
	/// held down.
	/// </summary>
	private bool _cbMouseUp(CEvent a)
	{
		if (this._strategyWindowDetail != null)
		{
			this._strategyWindowDetail.release();
		}
		this._strategyWindowDetail = null;
		return false;
	}

	private DisplayObjectContainer _parent;

	private Sprite _stage;

	private WindowYesNoWindow _baseWindow;

	private MovieClip _baseMc;

	private List<ButtonBase> _aButton;

	private int _strategyId;

	private int _selectStrategyId;

	private MonsterStrategyWindowDetail _strategyWindowDetail;
}
