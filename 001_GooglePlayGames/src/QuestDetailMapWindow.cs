/*
 * Shows one quest's details and a mini area map inside one of two preloaded layouts, and reports
 * which button the player pressed. The caller calls open(), then calls control() every frame; a
 * phase state machine moves from loading quest data (when needed) to opening, selecting, selected,
 * closing and done. Each change of phase runs an entry hook once, and the matching control method
 * polls animation labels or the load flag. A button click records m_result and stops in SELECTED
 * until the caller chooses retrySelect() or close(). After the "out" animation ends, the close
 * callback fires and the window reaches DONE, from which open() may be called again.
 */
using pumpkin.display;

public class QuestDetailMapWindow
{
	/// <summary>
	/// Values exposed through m_result; RESULT_UNKOWN stays in place until a button is clicked
	/// while in the select phase.
	/// </summary>
	public const int RESULT_UNKOWN = -1;
	public const int RESULT_CLOSE = 0;
	public const int RESULT_ACCEPT = 1;
	public const int RESULT_CANCEL = 2;
	/// <summary>
	/// Chooses the accept-or-cancel button's label, what a click on it reports, and the quest
	/// states in which _setupEquest leaves it visible.
	/// </summary>
	public const int BUTTON_TYPE_UNKOWN = 0;
	public const int BUTTON_TYPE_ACCEPT = 1;
	public const int BUTTON_TYPE_CANCEL = 2;
	public const int BUTTON_TYPE_MAX = 3;
	/// <summary>
	/// Phase ids dispatched by _changePhase (entry hooks) and control (per-frame polling).
	/// </summary>
	const int _PHASE_UNKNOWN = -1;
	const int _PHASE_IDLE = 0;
	const int _PHASE_LOAD = 1;
	const int _PHASE_OPEN = 2;
	const int _PHASE_SELECT = 3;
	const int _PHASE_SELECTED = 4;
	const int _PHASE_CLOSE = 5;
	const int _PHASE_SCRIPT = 6;
	const int _PHASE_DONE = 7;
	const int _STATUS_HIDE = 0;
	const int _STATUS_SHOW_BOTTOM = 1;
	const int _STATUS_SHOW_TOP = 2;
	DisplayObjectContainer _parent;
	/// <summary>
	/// Holder sprite attached to the parent once; _build swaps the active layout in and out beneath
	/// it.
	/// </summary>
	Sprite _baseMcEffector;
	MovieClip _mainBaseMc;
	MovieClip _subBaseMc;
	/// <summary>
	/// The layout in use, either _mainBaseMc or _subBaseMc; null means open() had no quest data yet
	/// and must run again after loading.
	/// </summary>
	MovieClip _baseMc;
	bool _bMainQuest;
	/// <summary>
	/// Set by the load callback and polled in _control_LOAD, so loading finishes on a later frame.
	/// </summary>
	bool _bEquestDataLoadDone;
	int _result;
	int _phase;
	Equest _bottomEquest;
	Equest _topEquest;
	int _buttonType;
	MovieClip _acceptOrCancelButtonMc;
	ButtonBase _acceptOrCancelButtonBb;
	MovieClip _closeButtonMc;
	ButtonBase _closeButtonBb;
	MovieClip _wingMoveButtonMc;
	ButtonBase _wingMoveButtnBb;
	EquestDetailDisp _bottomEquestDetailDisp;
	EquestDetailDisp _topEquestDetailDisp;
	MiniAreaMap _miniAreaMap;
	ZnCallback.DefaultCallback _cbClose;
	AndroidBackKey _backkey;
	/// <summary>
	/// Both layouts are created here and reused on every open; _build only changes which one is
	/// attached.
	/// </summary>
	public QuestDetailMapWindow(DisplayObjectContainer parent)
	{
		_parent = parent;
		_baseMcEffector = new Sprite();
		_parent.addChild(_baseMcEffector);
		_mainBaseMc = ResourceManager.getInstance().createResource(
			"mainQuestWindowBMc", "main/UI_QuestList.swf");
		_subBaseMc = ResourceManager.getInstance().createResource(
			"questWindowBMc", "main/UI_QuestList.swf");
		DebugUtil.assert(_mainBaseMc != null, "QuestDetailMapWindow.as:156");
		DebugUtil.assert(_subBaseMc != null, "QuestDetailMapWindow.as:157");
		_bMainQuest = false;
		_bEquestDataLoadDone = false;
		_result = RESULT_UNKOWN;
		_phase = _PHASE_IDLE;
		_bottomEquest = null;
		_topEquest = null;
		_buttonType = BUTTON_TYPE_UNKOWN;
		_acceptOrCancelButtonMc = null;
		_acceptOrCancelButtonBb = null;
		_closeButtonMc = null;
		_closeButtonBb = null;
		_bottomEquestDetailDisp = null;
		_topEquestDetailDisp = null;
		// The mini map is built once from the profile's current world and area ids, then moved
		// into the active layout's map clip on each open.
		_miniAreaMap = new MiniAreaMap(
			ProfileSystem.m_profileUser.m_worldId,
			ProfileSystem.m_profileUser.m_areaId);
		DebugUtil.assert(_miniAreaMap != null, "QuestDetailMapWindow.as:182");
	}

	public void setCloseCallback(ZnCallback.DefaultCallback cbClose)
	{
		_cbClose = cbClose;
	}

	public int m_result
	{
		get
		{
			return _result;
		}
	}

	public void release()
	{
		if (_backkey != null)
			_backkey.release();
		_backkey = null;
		_parent = null;
		if (_baseMcEffector != null)
		{
			if (_baseMcEffector.parent != null)
				_baseMcEffector.parent.removeChild(_baseMcEffector);
			_baseMcEffector = null;
		}
		if (_mainBaseMc != null)
		{
			if (_mainBaseMc.parent != null)
				_mainBaseMc.parent.removeChild(_mainBaseMc);
			_mainBaseMc = null;
		}
		if (_subBaseMc != null)
		{
			if (_subBaseMc.parent != null)
				_subBaseMc.parent.removeChild(_subBaseMc);
			_subBaseMc = null;
		}
		_baseMc = null;
		if (_miniAreaMap != null)
		{
			if (_miniAreaMap.parent != null)
				_miniAreaMap.parent.removeChild(_miniAreaMap);
			_miniAreaMap.release();
			_miniAreaMap = null;
		}
		// Drops the back-key callbacks registered for this window.
		InputManager.getInstance().delBackKeyCallback(this);
	}

	/// <summary>
	/// Detaches the previous layout, buttons and detail displays, then attaches a layout chosen by
	/// m_data.m_type: 0 selects the main-quest layout, and 1 selects the sub-quest layout. New
	/// buttons and back-key handling are then bound to its child clips.
	/// </summary>
	void _build(Equest equest)
	{
		if (_mainBaseMc.parent != null)
			_mainBaseMc.parent.removeChild(_mainBaseMc);
		if (_subBaseMc.parent != null)
			_subBaseMc.parent.removeChild(_subBaseMc);
		_baseMc = null;
		_acceptOrCancelButtonMc = null;
		if (_acceptOrCancelButtonBb != null)
		{
			_acceptOrCancelButtonBb.release();
			_acceptOrCancelButtonBb = null;
		}
		_closeButtonMc = null;
		if (_closeButtonBb != null)
		{
			_closeButtonBb.release();
			_closeButtonBb = null;
		}

		if (_miniAreaMap.parent != null)
			_miniAreaMap.parent.removeChild(_miniAreaMap);
		if (_bottomEquestDetailDisp != null)
		{
			_bottomEquestDetailDisp.release();
			_bottomEquestDetailDisp = null;
		}
		if (_topEquestDetailDisp != null)
		{
			_topEquestDetailDisp.release();
			_topEquestDetailDisp = null;
		}
		// Masks are set again on both layouts at each build, whatever layout is picked.
		_setMask();
		if (equest != null)
		{
			DebugUtil.assert(equest.m_data != null, "QuestDetailMapWindow.as:254");
			if (equest.m_data.m_type == 0)
			{
				_baseMc = _mainBaseMc;
				_bMainQuest = true;
			}
			else if (equest.m_data.m_type == 1)
			{
				_baseMc = _subBaseMc;
				_bMainQuest = false;
			}
			else
			{
				DebugUtil.assert(false, "QuestDetailMapWindow.as:264");
			}
			_baseMcEffector.addChild(_baseMc);
			// Holds the fresh layout on its "end" frame; _changePhase_OPEN later plays "in" from
			// there.
			ZnUtils.StopLabel(_baseMc, "end");
			DebugUtil.assert(_baseMc.getChildByName("cancelBtn") != null, "QuestDetailMapWindow.as:272");
			DebugUtil.assert(_baseMc.getChildByName("closeBtn") != null, "QuestDetailMapWindow.as:273");
			_closeButtonMc = _baseMc.getChildByName("closeBtn") as MovieClip;
			_closeButtonBb = new ButtonBase(
				_closeButtonMc,
				_clickButtonCallBack);
			if (_baseMc.getChildByTree("moveBtn") != null)
				_baseMc.getChildByTree("moveBtn").visible = false;
			_acceptOrCancelButtonMc = _baseMc.getChildByName("cancelBtn") as MovieClip;
			_acceptOrCancelButtonBb = new ButtonBase(
				_acceptOrCancelButtonMc,
				_clickButtonCallBack);
			// The second info panel starts hidden, even though a top detail display is still
			// created for it.
			_baseMc.getChildByName("questInfo2Mc").visible = false;
			// Main quests get no terms clip, so their detail displays receive null; sub quests
			// bind termsMc and terms2Mc.
			if (_bMainQuest)
			{
				_bottomEquestDetailDisp = new EquestDetailDisp(
					_baseMc.getChildByName("questInfoMc") as MovieClip, null);
				_topEquestDetailDisp = new EquestDetailDisp(
					_baseMc.getChildByName("questInfo2Mc") as MovieClip, null);
			}
			else
			{
				_bottomEquestDetailDisp = new EquestDetailDisp(
					_baseMc.getChildByName("questInfoMc") as MovieClip,
					_baseMc.getChildByName("termsMc") as MovieClip);
				_topEquestDetailDisp = new EquestDetailDisp(
					_baseMc.getChildByName("questInfo2Mc") as MovieClip,
					_baseMc.getChildByName("terms2Mc") as MovieClip);
			}
			DebugUtil.assert(_miniAreaMap != null, "QuestDetailMapWindow.as:289");
			DebugUtil.assert(_baseMc.getChildByName("mapMc") != null, "QuestDetailMapWindow.as:290");
			// The back key is recreated on each build and tied to the close button, so pressing
			// back acts like pressing close.
			if (_backkey != null)
				_backkey.release();
			_backkey = new AndroidBackKey(this, 0);
			_backkey.addBackKeyButton(_closeButtonBb);
		}
		// Runs even with a null quest, which only hides the accept-or-cancel button.
		_setupEquest(equest);
	}

	public void open(Equest bottomEquest,
		Equest topEquest = null,
		int buttonType = BUTTON_TYPE_ACCEPT)
	{
		DebugUtil.assert(bottomEquest != null, "QuestDetailMapWindow.as:301");
		// Calls made in any other phase are ignored, so a window that is already showing cannot be
		// reopened until it is done.
		if (_phase == _PHASE_IDLE || _phase == _PHASE_DONE)
		{
			// Without data the layout cannot be chosen yet; load first, then open again.
			if (bottomEquest.m_data == null)
			{
				// Stores the arguments and leaves _baseMc null; _control_LOAD sees this and calls
				// open() again once the data exists.
				_baseMc = null;
				_bottomEquest = bottomEquest;
				_topEquest = topEquest;
				_buttonType = buttonType;
				_changePhase(_PHASE_LOAD);
				return;
			}
			_build(bottomEquest);
			_result = RESULT_UNKOWN;
			_bottomEquest = bottomEquest;
			_topEquest = topEquest;
			_buttonType = buttonType;
			// The label text id depends on the button type; BUTTON_TYPE_UNKOWN leaves the label as
			// it is.
			if (_buttonType == BUTTON_TYPE_ACCEPT)
				TextControl.setIdText(
					_acceptOrCancelButtonMc.getChildByTree("textMc.textDt"),
					15, false, true);
			else if (_buttonType == BUTTON_TYPE_CANCEL)
				TextControl.setIdText(
					_acceptOrCancelButtonMc.getChildByTree("textMc.textDt"),
					901, false, true);
			TextControl.setIdText(
				_closeButtonMc.getChildByTree("textMc.textDt"),
				3, false, true);
			// The top quest can still lack data after the build; since _baseMc is now set,
			// _control_LOAD then moves straight to OPEN instead of calling open() again.
			bool bNoEquestData = false;
			if (_bottomEquest != null && _bottomEquest.m_data == null)
				bNoEquestData = true;
			if (_topEquest != null && _topEquest.m_data == null)
				bNoEquestData = true;
			if (bNoEquestData)
			{
				_changePhase(_PHASE_LOAD);
			}
			else
			{
				_changePhase(_PHASE_OPEN);
			}
			return;
		}
	}
	public bool isSelected()
	{
		if (_phase == _PHASE_SELECTED)
			return true;
		return false;
	}

	/// <summary>
	/// Lets the caller reject a click and offer the buttons again; the SELECT entry hook resets the
	/// result and pushes the buttons.
	/// </summary>
	public void retrySelect()
	{
		if (_phase == _PHASE_SELECTED)
		{
			_changePhase(_PHASE_SELECT);
			return;
		}
	}

	/// <summary>
	/// Only a window waiting in SELECTED can be closed; in other phases the call does nothing.
	/// </summary>
	public void close()
	{
		if (_phase == _PHASE_SELECTED)
		{
			_changePhase(_PHASE_CLOSE);
			return;
		}
	}

	/// <summary>
	/// Also true before the first open (IDLE), whereas isEnd is true only after a full close.
	/// </summary>
	public bool isDone()
	{
		if (_phase == _PHASE_IDLE || _phase == _PHASE_DONE)
			return true;
		return false;
	}

	public bool isEnd()
	{
		return _phase == _PHASE_DONE;
	}

	/// <summary>
	/// Asking for the current phase does nothing, so each entry hook runs once per real change.
	/// </summary>
	void _changePhase(int phase)
	{
		if (_phase != phase)
		{
			_phase = phase;
			switch (_phase)
			{
				case _PHASE_IDLE:
					_changePhase_IDLE();
					break;
				case _PHASE_LOAD:
					_changePhase_LOAD();
					break;
				case _PHASE_OPEN:
					_changePhase_OPEN();
					break;
				case _PHASE_SELECT:
					_changePhase_SELECT();
					break;
				case _PHASE_SELECTED:
					_changePhase_SELECTED();
					break;
				case _PHASE_CLOSE:
					_changePhase_CLOSE();
					break;
				case _PHASE_DONE:
					_changePhase_DONE();
					break;
			}
		}
	}

	public void control()
	{
		switch (_phase)
		{
			case _PHASE_IDLE:
				_control_IDLE();
				break;
			case _PHASE_LOAD:
				_control_LOAD();
				break;
			case _PHASE_OPEN:
				_control_OPEN();
				break;
			case _PHASE_SELECT:
				_control_SELECT();
				break;
			case _PHASE_SELECTED:
				_control_SELECTED();
				break;
			case _PHASE_CLOSE:
				_control_CLOSE();
				break;
			case _PHASE_DONE:
				_control_DONE();
				break;
		}
	}

	void _changePhase_IDLE()
	{
	}

	void _control_IDLE()
	{
	}

	void _changePhase_LOAD()
	{
		// Starts one asynchronous load through EquestManager; completion only sets a flag, which
		// _control_LOAD reads.
		DebugUtil.assert(_bottomEquest != null || _topEquest != null,
			"QuestDetailMapWindow.as:423");
		_bEquestDataLoadDone = false;
		EquestManager.getInstance().loadEquestData(_equestDataLoadDoneCallback);
	}

	void _control_LOAD()
	{
		if (_bEquestDataLoadDone)
		{
			if (_baseMc == null)
			{
				// Sets the phase directly, without running a hook, so that open()'s IDLE check
				// passes; open() then builds and moves to OPEN.
				_phase = _PHASE_IDLE;
				open(_bottomEquest, _topEquest, _buttonType);
			}
			else
				_changePhase(_PHASE_OPEN);
		}
	}

	void _equestDataLoadDoneCallback(EquestManager arg)
	{
		_bEquestDataLoadDone = true;
	}

	void _changePhase_OPEN()
	{
		// データのセット
		_setupEquest(_bottomEquest);
		(_baseMc.getChildByTree("mapMc.miniAreaMapMc") as DisplayObjectContainer).addChild(_miniAreaMap);
		// Made visible again here because _control_CLOSE hides it when the window closes.
		_miniAreaMap.visible = true;
		// Fills the map from the bottom quest only; the top quest does not affect it.
		EquestUtil.setupMiniAreaMapByEquest(_miniAreaMap, _bottomEquest);
		// SEの再生
		AsSoundManager.getInstance().playSe(68, 1.0f, 2, 0);
		// アニメーションの制御
		ZnUtils.playLabel(_baseMc, "in");
	}

	void _control_OPEN()
	{
		// Waits each frame until the "in" animation reaches its "stay" label before enabling the
		// buttons.
		if (_baseMc.currentLabel == "stay")
		{
			_changePhase(_PHASE_SELECT);
		}
	}

	void _changePhase_SELECT()
	{
		// Clears any result from a rejected earlier click before selection starts again.
		_result = RESULT_UNKOWN;
		// ボタンの選択処理を開始
		_beginButtonSelect();
	}

	void _control_SELECT()
	{
	}

	void _changePhase_SELECTED()
	{
	}

	void _control_SELECTED()
	{
	}

	void _changePhase_CLOSE()
	{
		// SEの再生
		AsSoundManager.getInstance().playSe(69, 1.0f, 2, 0);
		// アニメーションの制御
		ZnUtils.playLabel(_baseMc, "out");
	}

	void _control_CLOSE()
	{
		// Waits for the "out" animation to reach "end" before tearing down and notifying the
		// caller.
		if (_baseMc.currentLabel == "end")
		{
			// Detaching the map lets the next open put it into either layout's map clip.
			_miniAreaMap.parent.removeChild(_miniAreaMap);
			_miniAreaMap.visible = false;
			// 終了コールバック呼び出し
			if (_cbClose != null)
				_cbClose();
			// The callback runs before the phase becomes DONE, so isDone() and isEnd() are still
			// false inside it.
			_changePhase(_PHASE_DONE);
		}
	}

	void _changePhase_DONE()
	{
	}

	void _control_DONE()
	{
	}

	/// <summary>
	/// Applies the same three masks to each layout: mask3Mc over questInfoMc, maskMc over
	/// questInfo2Mc and mask2Mc over mapMc. A mask is looked up only when its target clip exists.
	/// </summary>
	void _setMask()
	{
		if (_mainBaseMc != null)
		{
			MovieClip questInfoMc = _mainBaseMc.getChildByName(
				"questInfoMc") as MovieClip;
			MovieClip questInfo2Mc = _mainBaseMc.getChildByName(
				"questInfo2Mc") as MovieClip;
			MovieClip mapMc = _mainBaseMc.getChildByName(
				"mapMc") as MovieClip;
			MovieClip questInfoMc_mask = null;
			MovieClip questInfo2Mc_mask = null;
			MovieClip mapMc_mask = null;
			
			// マスクを作成
			if (questInfoMc != null)
			{
				questInfoMc_mask = _mainBaseMc.getChildByName(
					"mask3Mc") as MovieClip;
				questInfoMc_mask.setHalfTexelShift(true);
				questInfoMc.setMask(questInfoMc_mask);
			}
			if (questInfo2Mc != null)
			{
				questInfo2Mc_mask = _mainBaseMc.getChildByName(
					"maskMc") as MovieClip;
				questInfo2Mc_mask.setHalfTexelShift(true);
				questInfo2Mc.setMask(questInfo2Mc_mask);
			}
			if (mapMc != null)
			{
				mapMc_mask = _mainBaseMc.getChildByName(
					"mask2Mc") as MovieClip;
				mapMc_mask.setHalfTexelShift(true);
				mapMc.setMask(mapMc_mask);
			}
		}
		
		if (_subBaseMc != null)
		{
			MovieClip questInfoMc = _subBaseMc.getChildByName(
				"questInfoMc") as MovieClip;
			MovieClip questInfo2Mc = _subBaseMc.getChildByName(
				"questInfo2Mc") as MovieClip;
			MovieClip mapMc = _subBaseMc.getChildByName(
				"mapMc") as MovieClip;
			MovieClip questInfoMc_mask = null;
			MovieClip questInfo2Mc_mask = null;
			MovieClip mapMc_mask = null;
			
			// マスクを作成
			if (questInfoMc != null)
			{
				questInfoMc_mask = _subBaseMc.getChildByName(
					"mask3Mc") as MovieClip;
				questInfoMc_mask.setHalfTexelShift(true);
				questInfoMc.setMask(questInfoMc_mask);
			}
			if (questInfo2Mc != null)
			{
				questInfo2Mc_mask = _subBaseMc.getChildByName(
					"maskMc") as MovieClip;
				questInfo2Mc_mask.setHalfTexelShift(true);
				questInfo2Mc.setMask(questInfo2Mc_mask);
			}
			if (mapMc != null)
			{
				mapMc_mask = _subBaseMc.getChildByName(
					"mask2Mc") as MovieClip;
				mapMc_mask.setHalfTexelShift(true);
				mapMc.setMask(mapMc_mask);
			}
		}
	}

	/// <summary>
	/// Fills the bottom detail display and decides whether the accept-or-cancel button is shown.
	/// The button starts enabled and visible, and each check below can only hide it, so their order
	/// does not matter. Example: with a cancel button, m_state 1, m_type 1 and m_bCancelAccept
	/// false, the third check hides it.
	/// </summary>
	void _setupEquest(Equest equest)
	{
		_bottomEquestDetailDisp.setEquest(equest, null);
		if (equest != null)
		{
			// States 2 and 3 switch the display to its end-plot text.
			if (equest.m_state == 2 ||
				equest.m_state == 3)
			{
				_bottomEquestDetailDisp.setEndPlotText();
			}
			//ボタンを表示する
			if (_acceptOrCancelButtonBb != null)
				_acceptOrCancelButtonBb.enable(true);
			if (_acceptOrCancelButtonBb != null)
				_acceptOrCancelButtonBb.visible(true);
			if (_buttonType == BUTTON_TYPE_UNKOWN)
			{
				// 特に決定ボタンとかを作らない
			}
			else if (_buttonType == BUTTON_TYPE_ACCEPT)
			{
				// With an accept button, it stays visible only for quest state 0.
				if (equest.m_state != 0)
				{
					if (_acceptOrCancelButtonBb != null)
						_acceptOrCancelButtonBb.enable(false);
					if (_acceptOrCancelButtonBb != null)
						_acceptOrCancelButtonBb.visible(false);
				}
			}
			else if (_buttonType == BUTTON_TYPE_CANCEL)
			{
				// With a cancel button, it stays visible only when every check passes: state 1,
				// data type other than 0, m_bCancelAccept true and checkCanCancelByEquest true.
				if (equest.m_state != 1)
				{
					if (_acceptOrCancelButtonBb != null)
						_acceptOrCancelButtonBb.enable(false);
					if (_acceptOrCancelButtonBb != null)
						_acceptOrCancelButtonBb.visible(false);
				}
				
				if (equest.m_data.m_type == 0)
				{
					if (_acceptOrCancelButtonBb != null)
						_acceptOrCancelButtonBb.enable(false);
					if (_acceptOrCancelButtonBb != null)
						_acceptOrCancelButtonBb.visible(false);
				}
				
				if (!equest.m_data.m_bCancelAccept)
				{
					if (_acceptOrCancelButtonBb != null)
						_acceptOrCancelButtonBb.enable(false);
					if (_acceptOrCancelButtonBb != null)
						_acceptOrCancelButtonBb.visible(false);
				}
				
				if (!EquestUtil.checkCanCancelByEquest(equest))
				{
					if (_acceptOrCancelButtonBb != null)
						_acceptOrCancelButtonBb.enable(false);
					if (_acceptOrCancelButtonBb != null)
						_acceptOrCancelButtonBb.visible(false);
				}
			}
			else
			{
				DebugUtil.assert(false, "QuestDetailMapWindow.as:568");
			}
		}
		else
		{
			// 選択のボタンを消す
			if (_acceptOrCancelButtonBb != null)
				_acceptOrCancelButtonBb.enable(false);
			if (_acceptOrCancelButtonBb != null)
				_acceptOrCancelButtonBb.visible(false);
		}
	}

	/// <summary>
	/// Pushes a new ButtonManager layer holding only this window's buttons; the click callback pops
	/// it through _endButtonSelect, so every push is paired with one pop.
	/// </summary>
	void _beginButtonSelect()
	{
		_result = RESULT_UNKOWN;
		ButtonManager.getInstance().push();
		if (_acceptOrCancelButtonBb != null)
			ButtonManager.getInstance().addButton(_acceptOrCancelButtonBb, 1, false);
		if (_closeButtonBb != null)
			ButtonManager.getInstance().addButton(_closeButtonBb, 1, false);
		ButtonManager.getInstance().updateOnMouse();
	}

	void _endButtonSelect()
	{
		ButtonManager.getInstance().pop();
	}

	/// <summary>
	/// The accept-or-cancel button reports a result based on _buttonType. Any other button, and
	/// only the close button is registered besides it, reports RESULT_CLOSE.
	/// </summary>
	void _clickButtonCallBack(ButtonBase buttonBase, AsPoint point)
	{
		if (buttonBase == _acceptOrCancelButtonBb)
		{
			if (_buttonType == BUTTON_TYPE_ACCEPT)
				_result = RESULT_ACCEPT;
			else if (_buttonType == BUTTON_TYPE_CANCEL)
				_result = RESULT_CANCEL;
			else
				DebugUtil.assert(false, "QuestDetailMapWindow.as:603");
		}
		else
		{
			_result = RESULT_CLOSE;
		}
		// The layer is popped before the phase changes, so no further clicks arrive while the
		// caller decides what to do.
		_endButtonSelect();
		_changePhase(_PHASE_SELECTED);
	}
}
