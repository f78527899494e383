/*
 * Runs the pause-menu screen that lists up to five of the player's monsters with their strategies
 * and lets the player change the strategy of one monster or of all of them at once. The phase
 * number selects an entry handler from _phaseList, which setPhase runs once, and a per-frame
 * handler from _controlList, which control runs. The owner must call control every frame after
 * open. The flow goes from open to monster select, then to operation select through the
 * BattlePauseMenuOperationSelect sub-window and back, and finally to close and end. Each change
 * and the final close are queued as Hashtable records, which the owner collects with peekMessage.
 */
using pumpkin.display;
using pumpkin.geom;
using System.Collections;
using System.Collections.Generic;

public class BattlePauseMenuOperations
{
	public BattlePauseMenuOperations(DisplayObjectContainer parent, ArrayList aMyMonsName, ArrayList aMyMonsStrategy)
	{
		this._spr = new Sprite();
		parent.addChild(this._spr);
		// The sub-window gets the same parent, so its stage sits beside this window's sprite, not
		// inside it.
		this._select = new BattlePauseMenuOperationSelect(parent);
		this._baseMc = ResourceManager.getInstance().createResource("OperationsWinMc", "UserInterface/UI_ParadeMenu.swf");
		this._isoMc = new InStayOutClip(this._baseMc, false);
		// setParent also attaches the sub-window's stage, so both are on screen from construction.
		this.setParent();
		TextControl.setIdText(this._baseMc.getChildByTree("MenuWinMc.TitleTextMc.textDt"), 688, false, true);
		this._aMyMonsName = aMyMonsName;
		// The strategy list is kept by reference, so strategyChange also writes new strategies
		// into the caller's ArrayList.
		this._aMyMonsStrategy = aMyMonsStrategy;
		this._aResult = new ArrayList();
		this.createButton();
		// Both lists are indexed by the PHASE_ constants, so their order must match them. Slot 0
		// is PHASE_NULL and has no handlers, and PHASE_END has no per-frame handler.
		this._phaseList = new List<ZnCallback.DefaultCallback>();
		this._phaseList.Add(null);
		this._phaseList.Add(new ZnCallback.DefaultCallback(this.phaseOpen));
		this._phaseList.Add(new ZnCallback.DefaultCallback(this.phaseMonsterSelect));
		this._phaseList.Add(new ZnCallback.DefaultCallback(this.phaseOperationSelect));
		this._phaseList.Add(new ZnCallback.DefaultCallback(this.phaseClose));
		this._phaseList.Add(new ZnCallback.DefaultCallback(this.phaseEnd));
		this._controlList = new List<ZnCallback.DefaultCallback>();
		this._controlList.Add(null);
		this._controlList.Add(new ZnCallback.DefaultCallback(this.controlOpen));
		this._controlList.Add(new ZnCallback.DefaultCallback(this.controlMonsterSelect));
		this._controlList.Add(new ZnCallback.DefaultCallback(this.controlOperationSelect));
		this._controlList.Add(new ZnCallback.DefaultCallback(this.controlClose));
		this._controlList.Add(null);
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
		this._phaseList = null;
		this._controlList = null;
		this.removeParent();
		if (null != this._select)
		{
			this._select.release();
		}
		this._select = null;
		if (null != this._backBtn)
		{
			ButtonManager.getInstance().delButton(this._backBtn, true);
		}
		this._backBtn = null;
		if (null != this._allOperation)
		{
			ButtonManager.getInstance().delButton(this._allOperation, true);
		}
		this._allOperation = null;
		if (null != this._aMonsterBtn)
		{
			foreach (ButtonBase btn in this._aMonsterBtn)
			{
				ButtonManager.getInstance().delButton(btn, true);
			}
		}
		if (this._isoMc != null)
		{
			this._isoMc.release();
		}
		this._isoMc = null;
	}

	public void control()
	{
		// _phase starts at 0, so nothing runs until open moves it to PHASE_OPEN.
		if (null != this._controlList[this._phase])
		{
			this._controlList[this._phase]();
		}
	}

	public void open()
	{
		this.setPhase(PHASE_OPEN);
	}

	public void setParent()
	{
		this.removeParent();
		this._spr.addChild(this._baseMc);
		this._select.setParent();
	}

	public void removeParent()
	{
		this._spr.removeAllChildren();
		this._select.removeParent();
	}

	public ArrayList peekMessage()
	{
		// Returns the records queued so far and starts a new queue, so each record is handed out
		// only once. Clone copies the list, not the Hashtables in it.
		ArrayList result = this._aResult.Clone() as ArrayList;
		this._aResult = new ArrayList();
		return result;
	}

	private void setPhase(int phase)
	{
		// Asking for the current phase again is ignored. For example, the
		// setPhase(PHASE_MONSTER_SELECT) in controlOperationSelect does nothing after
		// strategyChange has already made that change.
		if (this._phase == phase)
		{
			return;
		}
		this._phase = phase;
		if (null != this._phaseList[this._phase])
		{
			this._phaseList[this._phase]();
		}
	}

	private void phaseOpen()
	{
		this._isoMc.startIn(null, false);
		// The back button and the all-at-once button register with id 0; the monster buttons use
		// the list index that createButton gave them.
		ButtonManager.getInstance().addButton(this._backBtn, 0, false);
		ButtonManager.getInstance().addButton(this._allOperation, 0, false);
		foreach (ButtonBase btn in this._aMonsterBtn)
		{
			ButtonManager.getInstance().addButton(btn, btn.m_id, false);
		}
	}

	private void controlOpen()
	{
		// Moves on only once the in-animation has reached its stay state.
		if (this._isoMc.m_bStay)
		{
			this.setPhase(PHASE_MONSTER_SELECT);
		}
	}

	private void phaseMonsterSelect()
	{
		this._selectMonsIdx = -1;
		this.setEnable(true);
		this.updateMonsterOparetionText();
	}

	private void controlMonsterSelect()
	{
	}

	private void phaseOperationSelect()
	{
		if (-1 != this._selectMonsIdx)
		{
			int strategy = -1;
			// For the all-team pick (ALL_STRATEGY_CHANGE) this check fails, so strategy stays -1 and no option
			// shows a check mark.
			if (this._aMyMonsStrategy.Count >= this._selectMonsIdx)
			{
				strategy = AScomp.toInt(this._aMyMonsStrategy[this._selectMonsIdx]);
			}
			this.setEnable(false);
			this._select.open(strategy);
		}
		else
		{
			// With no monster chosen, the phase is set back directly, without running
			// phaseMonsterSelect again.
			this._phase = PHASE_MONSTER_SELECT;
		}
	}

	private void controlOperationSelect()
	{
		// strategyChange must run before _select.close, because close resets m_strategyId to -1.
		if (-1 != this._select.m_strategyId)
		{
			this.strategyChange();
			this._select.close();
		}
		// This also covers the sub-window being closed by its own close button without a pick:
		// nothing is recorded and the monster list becomes active again.
		if (this._select.m_bEnd)
		{
			this.setPhase(PHASE_MONSTER_SELECT);
		}
	}

	private void phaseClose()
	{
		this._isoMc.startOut(null, false);
	}

	private void controlClose()
	{
		if (this._isoMc.m_bEnd)
		{
			this.setPhase(PHASE_END);
		}
	}

	/// <summary>
	/// Queued once, after the close animation has ended. bIsClosed true tells the owner the menu is
	/// finished; the other fields carry no change.
	/// </summary>
	private void phaseEnd()
	{
		Hashtable hashtable = new Hashtable();
		hashtable["bIsClosed"] = true;
		hashtable["bIsExecChangeStrategy"] = false;
		hashtable["monsIndex"] = -1;
		hashtable["strategy"] = -1;
		this._aResult.Add(hashtable);
	}

	private void updateMonsterOparetionText()
	{
		// Walks the buttons, so index i must match the monster index in _aMyMonsStrategy, as
		// createButton set it. Unlike createButton, it writes the plain message without the "%-9s"
		// formatting.
		for (int i = 0; i < this._aMonsterBtn.Count; i++)
		{
			ButtonBase btn = this._aMonsterBtn[i] as ButtonBase;
			int num = AScomp.toInt(this._aMyMonsStrategy[i]);
			string message = MessageManager.getInstance().getMessage(MonsterCommon.A_STRATEGY_MSG_ID[num]);
			TextControl.setText(btn.movie.getChildByTree("OperationsTextMc.textDt"), message, false, true, null);
			ZnUtils.StopLabel(btn.movie.getChildByTree("iconMc"), MonsterCommon.A_STRATEGY_ICON_LABEL[num]);
		}
	}

	private void createButton()
	{
		//	戻るボタン.
		this._backBtn = new ButtonBase(this._baseMc.getChildByTree("MenuWinMc.backBtn"), new ZnCallback.ButtonCallback(this.cbCloseButton), null, null, null);
		TextControl.setIdText(this._baseMc.getChildByTree("MenuWinMc.backBtn.textMc.textDt"), 10, false, true);
		//	全員一括で設定ボタン.
		this._allOperation = new ButtonBase(this._baseMc.getChildByTree("MenuWinMc.OperationsAllBtn"), new ZnCallback.ButtonCallback(this.cbAllOparetionChange), null, null, null);
		TextControl.setIdText(this._baseMc.getChildByTree("MenuWinMc.OperationsAllBtn.NameTextMc.textDt"), 687, false, true);

		this._aMonsterBtn = new ArrayList();
		for (int i = 0; i < LIST_MAX; i++)
		{
			string childName = "OperationsBtn" + (i + 1);
			MovieClip movieClip = this._baseMc.getChildByTree("MenuWinMc." + childName) as MovieClip;
			// A slot is used only if a monster exists for it and its clip is found; other slots
			// are hidden. With 3 monsters, OperationsBtn1 to 3 become buttons with ids 0 to 2, and
			// OperationsBtn4 and 5 are hidden.
			if (this._aMyMonsName.Count > i && null != movieClip)
			{
				int num = AScomp.toInt(this._aMyMonsStrategy[i]);
				string text = (string)this._aMyMonsName[i];
				// The strategy name is left-aligned in a 9-character field by "%-9s" and then
				// passed through ZnUtils.str2zenkaku.
				string text2 = ZnUtils.str2zenkaku(Printf.printf(new object[]
				{
					"%-9s",
					MessageManager.getInstance().getMessage(MonsterCommon.A_STRATEGY_MSG_ID[num])
				}));
				ButtonBase buttonBase = new ButtonBase(movieClip, new ZnCallback.ButtonCallback(this.cbOperationCHange), null, null, null);
				buttonBase.setId(i);
				TextControl.setText(movieClip.getChildByTree("NameTextMc.textDt"), text, false, true, null);
				TextControl.setText(movieClip.getChildByTree("OperationsTextMc.textDt"), text2, false, true, null);
				ZnUtils.StopLabel(movieClip.getChildByTree("iconMc"), MonsterCommon.A_STRATEGY_ICON_LABEL[num]);
				this._aMonsterBtn.Add(buttonBase);
			}
			else
			{
				movieClip.visible = false;
			}
		}
	}

	private void setEnable(bool bEnable)
	{
		foreach (object obj in this._aMonsterBtn)
		{
			ButtonBase buttonBase = (ButtonBase)obj;
			buttonBase.enable(bEnable);
		}
		if (null != this._backBtn)
		{
			this._backBtn.enable(bEnable);
		}
		if (null != this._allOperation)
		{
			this._allOperation.enable(bEnable);
		}
	}

	private void strategyChange()
	{
		Hashtable hashtable = new Hashtable();
		int strategy = this._select.m_strategyId;
		// ALL_STRATEGY_CHANGE applies the strategy to every monster with one record each. With 3 monsters that
		// gives three records, with monsIndex 0, 1 and 2.
		if (this._selectMonsIdx == ALL_STRATEGY_CHANGE)
		{
			for (int i = 0; i < this._aMyMonsName.Count; i++)
			{
				hashtable = new Hashtable();
				hashtable["bIsClosed"] = false;
				hashtable["bIsExecChangeStrategy"] = true;
				hashtable["monsIndex"] = i;
				hashtable["strategy"] = strategy;
				this._aResult.Add(hashtable);
				// Each record also updates the stored strategy, so the list text and the next
				// check mark in the sub-window show the new value.
				this._aMyMonsStrategy[i] = strategy;
			}
		}
		else
		{
			hashtable["bIsClosed"] = false;
			hashtable["bIsExecChangeStrategy"] = true;
			hashtable["monsIndex"] = this._selectMonsIdx;
			hashtable["strategy"] = strategy;
			this._aResult.Add(hashtable);
			this._aMyMonsStrategy[AScomp.toInt(hashtable["monsIndex"])] = strategy;
		}
		this.updateMonsterOparetionText();
		// Returning to monster select runs phaseMonsterSelect, which clears the selected index and
		// enables this window's buttons again.
		this.setPhase(PHASE_MONSTER_SELECT);
	}

	private void cbAllOparetionChange(ButtonBase btn, AsPoint pos)
	{
		// Unlike cbOperationCHange, this checks only the phase, not the clip's stay state.
		if (this._phase == PHASE_MONSTER_SELECT)
		{
			this._selectMonsIdx = ALL_STRATEGY_CHANGE;
			this.setPhase(PHASE_OPERATION_SELECT);
		}
	}

	private void cbOperationCHange(ButtonBase btn, AsPoint pos)
	{
		if (this._isoMc.m_bStay && this._phase == PHASE_MONSTER_SELECT)
		{
			this._selectMonsIdx = btn.m_id;
			this.setPhase(PHASE_OPERATION_SELECT);
		}
	}

	private void cbCloseButton(ButtonBase btn, AsPoint pos)
	{
		if (this._phase == PHASE_MONSTER_SELECT)
		{
			this.setEnable(false);
			this.setPhase(PHASE_CLOSE);
		}
	}

	private const int PHASE_NULL = 0;

	private const int PHASE_OPEN = 1;

	private const int PHASE_MONSTER_SELECT = 2;

	private const int PHASE_OPERATION_SELECT = 3;

	private const int PHASE_CLOSE = 4;

	private const int PHASE_END = 5;

	private const int _MENU_ID_STRATEGY_CHANGE_MONS_BASE = 1000;

	private const int _MENU_ID_STRATEGY_CHANGE_ALL = 2000;

	/// <summary>
	/// Marks the all-at-once pick in _selectMonsIdx. It lies outside the monster indexes 0 to 4 and
	/// differs from -1, the value for no selection.
	/// </summary>
	private const int ALL_STRATEGY_CHANGE = 999;

	/// <summary>
	/// Number of monster slots in the window, OperationsBtn1 to OperationsBtn5.
	/// </summary>
	private const int LIST_MAX = 5;

	private Sprite _spr;

	private int _phase;

	private int _selectMonsIdx;

	private MovieClip _baseMc;

	private InStayOutClip _isoMc;

	private List<ZnCallback.DefaultCallback> _phaseList;

	private List<ZnCallback.DefaultCallback> _controlList;

	private ArrayList _aMyMonsName;

	private ArrayList _aMyMonsStrategy;

	private ArrayList _aResult;

	private ArrayList _aMonsterBtn;

	private BattlePauseMenuOperationSelect _select;

	private ButtonBase _backBtn;

	private ButtonBase _allOperation;
}
