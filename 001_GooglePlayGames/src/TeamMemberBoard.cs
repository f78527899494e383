/*
 * A team bulletin board window that is driven once per frame through control(), which dispatches
 * on the current phase. _setPhase runs a one-time entry handler whenever the phase changes, and
 * the per-phase control methods poll until the condition for the next phase is met. The board
 * loads its SWF and builds the UI, then fetches, posts or deletes messages through NetMediator
 * requests. Each request callback passes the result code to a TeamReceiveErrorNotifier, whose
 * success or error callback refreshes the list from the shared team profile and returns to MAIN.
 * _nextPhase holds the phase that _updateMessage enters after a refresh.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;

public class TeamMemberBoard : ITeamWindowComponent
{
	/// <summary>
	/// The four *_RECIVE phases have entry handlers but no control handler, so the board stays idle
	/// in them until a network callback moves it on.
	/// </summary>
	private enum PHASE
	{
		RECIVE = 0,
		INPUT_RECIVE = 1,
		DELETE_RECIVE = 2,
		UPDATE_RECIVE = 3,
		LOAD = 4,
		INIT = 5,
		MAIN = 6,
		INPUT = 7,
		LIST_IN = 8,
		LIST_OUT = 9,
		DELETE_MESSAGE = 10,
		MESSAGE = 11,
		END = 12
	}

	/// <summary>
	/// Records whether startTypeLevel is active without a matching endTypeLevel, so _startTypeLevel
	/// and release never start or end the level twice.
	/// </summary>
	private bool _bStartTypeLevel;

	private ButtonManager _buttonManager;

	private PHASE _phase;

	private PHASE _nextPhase;

	/// <summary>
	/// 0 requests from the last message index (periodic reload). Any other value is the scroll
	/// list's request type and requests from the start index.
	/// </summary>
	private int _requestType;

	private bool _bInit;

	private bool _bTeamOut;

	/// <summary>
	/// Passed to setListItem. It is set to 1 on open or when an update returns messages, 2 after a
	/// post, and reset to -1 after each list refresh.
	/// </summary>
	private int _updateType;

	/// <summary>
	/// Set by close() and release(). The network callbacks check it so a response arriving after
	/// closing leaves the released UI untouched.
	/// </summary>
	private bool _bIsOrderedClose;

	/// <summary>
	/// True while an update-list request is outstanding. m_bClosed stays false until it clears, so
	/// the owner waits for that callback.
	/// </summary>
	private bool _bWaitUpdate;

	private DisplayObjectContainer _parent;

	private MovieClip _baseMc;

	/// <summary>
	/// Messages copied from the team profile and waiting to be handed to the scroll list.
	/// </summary>
	private ArrayList _addMessageList;

	private WindowYesNoWindow _ynWnd;

	private ButtonBase _backBtn;

	private ButtonBase _inputBtn;

	private TeamInputBoard _inputBoard;

	protected TeamReceiveErrorNotifier _errorNotifier;

	private TeamMemberBoardScrollList _scrollView;

	private AndroidBackKey _backkey;

	private bool _bControlledGrandmenu;

	/// <summary>
	/// Message id and the phase to enter once the message window closes. Both are filled by
	/// _setMessage before entering MESSAGE.
	/// </summary>
	private int _msgId;

	private PHASE _msgNextPhaseId;

	public bool m_bClosed
	{
		get
		{
			return m_bEnd && !_bWaitUpdate;
		}
	}

	/// <summary>
	/// Input level 4 is shared by the button manager, scroll list, back key and the input type
	/// level.
	/// </summary>
	private int m_inputLevel
	{
		get
		{
			return 4;
		}
	}

	/// <summary>
	/// Created lazily on first access, so release can still reach it even if INIT never ran.
	/// </summary>
	private ButtonManager m_buttonManager
	{
		get
		{
			if (_buttonManager == null)
			{
				_buttonManager = new ButtonManager();
				_buttonManager.initialize(m_inputLevel);
				_buttonManager.enable(true);
			}
			return _buttonManager;
		}
	}

	/// <summary>
	/// Disables global input until release re-enables it. The board attaches to priority layer 6
	/// and starts loading immediately.
	/// </summary>
	public TeamMemberBoard(bool bControlledGrandmenu)
	{
		InputManager.getInstance().inputEnable(false);
		_bControlledGrandmenu = bControlledGrandmenu;
		_parent = ProcessMain.getInstance().getPriority(6);
		_setPhase(PHASE.LOAD);
	}

	/// <summary>
	/// Marking the board closed first makes pending network callbacks ignore their results after
	/// the children below are released.
	/// </summary>
	public void release()
	{
		InputManager.getInstance().inputEnable(true);
		_bIsOrderedClose = true;
		if (_backBtn != null)
		{
			m_buttonManager.delButton(_backBtn, true);
		}
		_backBtn = null;
		if (_inputBtn != null)
		{
			m_buttonManager.delButton(_inputBtn, true);
		}
		_inputBtn = null;
		if (_inputBoard != null)
		{
			_inputBoard.release();
		}
		_inputBoard = null;
		if (_errorNotifier != null)
		{
			_errorNotifier.release();
		}
		_errorNotifier = null;
		if (_ynWnd != null)
		{
			_ynWnd.release();
		}
		_ynWnd = null;
		if (_scrollView != null)
		{
			_scrollView.release();
		}
		_scrollView = null;
		if (_baseMc != null && _baseMc.parent != null)
		{
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc = null;
		if (_backkey != null)
		{
			_backkey.release();
		}
		_backkey = null;
		if (_bStartTypeLevel)
		{
			_bStartTypeLevel = false;
			InputManager.getInstance().endTypeLevel(m_inputLevel);
		}
	}

	public void control()
	{
		switch (_phase)
		{
		case PHASE.INIT:
			_controlInit();
			break;
		case PHASE.LOAD:
			_controlLoad();
			break;
		case PHASE.MAIN:
			_controlMain();
			break;
		case PHASE.INPUT:
			_controlInput();
			break;
		case PHASE.LIST_IN:
			_controlListIn();
			break;
		case PHASE.LIST_OUT:
			_controlListOut();
			break;
		case PHASE.MESSAGE:
			_controlMessage();
			break;
		case PHASE.DELETE_MESSAGE:
			_controlDeleteMessage();
			break;
		}
		// The notifier runs regardless of phase, so a result dialog keeps progressing while the
		// board waits in a *_RECIVE phase.
		if (_errorNotifier != null)
		{
			_errorNotifier.control();
		}
		if (_scrollView != null)
		{
			_scrollView.control();
			// A delete selection is only acted on in MAIN. In other phases it stays pending until
			// MAIN resumes.
			if (_phase == PHASE.MAIN && _scrollView.m_deleteSelectItem != null)
			{
				_setPhase(PHASE.DELETE_MESSAGE);
			}
		}
	}

	/// <summary>
	/// If the board was never received, it fetches first. Otherwise it shows the cached messages
	/// and _updateMessage enters LIST_IN.
	/// </summary>
	private void _open()
	{
		_updateType = 1;
		_enableBoard(false);
		if (!_teamInfo.m_bBoardReceived)
		{
			_setPhase(PHASE.RECIVE);
			return;
		}
		_nextPhase = PHASE.LIST_IN;
		_updateMessage();
		_setUpdateTimeText();
	}

	/// <summary>
	/// Only the first call has an effect. When _bInit is false the board jumps straight to END;
	/// otherwise it disables input and plays the out animation.
	/// </summary>
	public void close()
	{
		if (!_bIsOrderedClose)
		{
			_bIsOrderedClose = true;
			if (!_bInit)
			{
				_setPhase(PHASE.END);
				return;
			}
			_enableBoard(false);
			_setPhase(PHASE.LIST_OUT);
		}
	}

	public bool m_bEnd
	{
		get
		{
			return _phase == PHASE.END;
		}
	}

	public bool m_bTeamOut
	{
		get
		{
			return _bTeamOut;
		}
	}

	private ProfileTeamInfo _teamInfo
	{
		get
		{
			return ProfileSystem.m_profileUser.m_team;
		}
	}

	/// <summary>
	/// Entry handlers run only when the phase actually changes, so repeating the current phase does
	/// nothing.
	/// </summary>
	private void _setPhase(PHASE phase)
	{
		if (_phase != phase)
		{
			_phase = phase;
			switch (_phase)
			{
			case PHASE.RECIVE:
				_phaseRecive();
				break;
			case PHASE.INPUT_RECIVE:
				_phaseInputRecive();
				break;
			case PHASE.DELETE_RECIVE:
				_phaseDeleteRecive();
				break;
			case PHASE.UPDATE_RECIVE:
				_phaseUpdateRecive();
				break;
			case PHASE.LOAD:
				_phaseLoad();
				break;
			case PHASE.INIT:
				_phaseInit();
				break;
			case PHASE.MAIN:
				_phaseMain();
				break;
			case PHASE.INPUT:
				_phaseInput();
				break;
			case PHASE.LIST_IN:
				_phaseListIn();
				break;
			case PHASE.LIST_OUT:
				_phaseListOut();
				break;
			case PHASE.DELETE_MESSAGE:
				_phaseDeleteMessage();
				break;
			case PHASE.MESSAGE:
				_phaseMessage();
				break;
			case PHASE.END:
				_phaseEnd();
				break;
			}
		}
	}

	/// <summary>
	/// The initial fetch uses a fresh index and type 0. Recording the request time restarts the
	/// periodic reload timer checked in _controlMain.
	/// </summary>
	private void _phaseRecive()
	{
		_enableBoard(false);
		NetMediator.getInstance().request(new NetTaskTeamBoardList(_cbRecive, new TeamMessageIndex(), 0));
		_teamInfo.m_lastBoardRequestTime = ProfileSystem.getInstance().getNowEpochTime();
		_nextPhase = PHASE.LIST_IN;
	}

	private void _cbRecive(NetResult ret)
	{
		if (!_bIsOrderedClose)
		{
			_enableBoard(true);
			_setUpdateTimeText();
			int num = AScomp.toInt(ret.data["result"]);
			_errorNotifier = new TeamReceiveErrorNotifier(num, _parent, _cbNotifyReceiveSuccess, _cbNotifyError);
		}
	}

	protected void _cbNotifyReceiveSuccess()
	{
		_errorNotifier.release();
		_errorNotifier = null;
		_teamInfo.m_lastBoardRequestTime = ProfileSystem.getInstance().getNowEpochTime();
		_updateTeamInfo();
		_updateMessage();
		_setPhase(PHASE.MAIN);
	}

	/// <summary>
	/// Must run while _inputBoard still exists, because it reads the entered text. _updateType 2 is
	/// used for the list refresh after a successful post.
	/// </summary>
	private void _phaseInputRecive()
	{
		_enableBoard(false);
		string text = _inputBoard.m_setText;
		NetMediator.getInstance().request(new NetTaskTeamBoardInput(_cbInputRecive, text));
		_updateType = 2;
		_nextPhase = PHASE.MAIN;
	}

	private void _cbInputRecive(NetResult ret)
	{
		if (!_bIsOrderedClose)
		{
			int num = AScomp.toInt(ret.data["result"]);
			// For any result other than these four codes, the post cooldown restarts from now.
			if (num != 100 && num != 102 && num != 101 && num != 11)
			{
				_teamInfo.m_lastInputBoardTime = ProfileSystem.getInstance().getNowEpochTime();
			}
			_enableBoard(true);
			_setUpdateTimeText();
			_errorNotifier = new TeamReceiveErrorNotifier(num, _parent, _cbNotifyReceiveSuccess, _cbNotifyError);
		}
	}

	private void _phaseDeleteRecive()
	{
		_enableBoard(false);
		// The pending item is taken and cleared before the request, so control() does not re-enter
		// DELETE_MESSAGE.
		TeamMemberBoardScrollItem deleteSelectItem = _scrollView.m_deleteSelectItem;
		_scrollView.m_deleteSelectItem = null;
		NetMediator.getInstance().request(new NetTaskTeamBoardDelete(_cbDeleteRecive, deleteSelectItem.m_message.m_index));
		_nextPhase = PHASE.MAIN;
		_teamInfo.m_lastBoardRequestTime = ProfileSystem.getInstance().getNowEpochTime();
	}

	private void _cbDeleteRecive(NetResult ret)
	{
		if (!_bIsOrderedClose)
		{
			_enableBoard(true);
			_setUpdateTimeText();
			int num = AScomp.toInt(ret.data["result"]);
			_errorNotifier = new TeamReceiveErrorNotifier(num, _parent, _cbNotifyReceiveSuccess, _cbNotifyError);
		}
	}

	private void _phaseUpdateRecive()
	{
		_bWaitUpdate = true;
		_enableBoard(false);
		// Type 0 (periodic reload) asks from the last known index; scroll requests ask from the
		// start index.
		TeamMessageIndex index = ((_requestType != 0) ? _teamInfo.getStartMessageIndex() : _teamInfo.getLaseMessageIndex());
		NetMediator.getInstance().request(new NetTaskTeamBoardList(_cbUpdateRecive, index, _requestType));
		_nextPhase = PHASE.MAIN;
		_teamInfo.m_lastBoardRequestTime = ProfileSystem.getInstance().getNowEpochTime();
	}

	private void _cbUpdateRecive(NetResult ret)
	{
		// Cleared even when closed, so m_bClosed can become true once the response arrives.
		_bWaitUpdate = false;
		if (!_bIsOrderedClose)
		{
			_enableBoard(true);
			_setUpdateTimeText();
			ArrayList arrayList = new ArrayList();
			if (ret.data["aMessage"] != null)
			{
				arrayList = ret.data["aMessage"] as ArrayList;
			}
			// When new messages arrive and the user is not scrolling, the list is told to jump to
			// the bottom.
			if (arrayList.Count > 0)
			{
				_updateType = 1;
				if (!_scrollView.m_bScroll)
				{
					_scrollView.m_bBottomList = true;
				}
			}
			int num = AScomp.toInt(ret.data["result"]);
			_errorNotifier = new TeamReceiveErrorNotifier(num, _parent, _cbNotifyReceiveSuccess, _cbNotifyError);
		}
	}

	private void _phaseLoad()
	{
		_enableBoard(false);
		ResourceManager.getInstance().load("Team/UI_bulletinBoard.swf");
	}

	private void _controlLoad()
	{
		if (ResourceManager.getInstance().isLoaded("Team/UI_bulletinBoard.swf"))
		{
			_enableBoard(true);
			_setPhase(PHASE.INIT);
		}
	}

	/// <summary>
	/// Builds the window from the SWF. The back button stays disabled until _enableBoard(true). The
	/// trailing _open moves the phase on, which is why _controlInit has nothing to do.
	/// </summary>
	private void _phaseInit()
	{
		_addMessageList = new ArrayList();
		_baseMc = ResourceManager.getInstance().createResource("BoardMc", "Team/UI_bulletinBoard.swf");
		_parent.addChild(_baseMc);
		_scrollView = new TeamMemberBoardScrollList(_baseMc.getChildByTree("windowMc.listMc") as MovieClip, m_inputLevel);
		_inputBtn = m_buttonManager.createButton(_baseMc.getChildByTree("windowMc.decideBtn"), _cbInputButton);
		TextControl.setIdText(_baseMc.getChildByTree("windowMc.decideBtn.textMc.textDt"), 2201);
		TextControl.setIdText(_baseMc.getChildByTree("windowMc.textMc.textDt"), 2166);
		_updateTeamInfo();
		TextControl.setIdText(_baseMc.getChildByTree("windowMc.backBtn.textMc.textDt"), 3);
		_backBtn = new ButtonBase(_baseMc.getChildByTree("windowMc.backBtn"), _cbBackButton);
		m_buttonManager.addButton(_backBtn);
		_backBtn.enable(false);
		_backkey = new AndroidBackKey(this, m_inputLevel);
		_backkey.addBackKeyButton(_backBtn);
		_backkey.setButtonManager(m_buttonManager);
		_enableBoard(false);
		_open();
	}

	private void _controlInit()
	{
	}

	private void _updateTeamInfo()
	{
		TextControl.setText(_baseMc.getChildByTree("windowMc.titleMc.textDt"), MessageManager.getInstance().getMessage(2200).Replace("/teamName/", ProfileSystem.m_profileUser.m_team.m_teamName));
	}

	private void _phaseMain()
	{
		_enableBoard(true);
	}

	/// <summary>
	/// Re-enabling the input button each frame lets it come back once the post cooldown expires.
	/// Example: with reload time 30 and last request at 1000, a reload fires at 1031. No request is
	/// made while the mouse is held down.
	/// </summary>
	private void _controlMain()
	{
		if (_inputBtn != null && !_inputBtn.isEnable())
		{
			_inputButtonEnable(true);
		}
		if (!InputManager.getInstance().m_bMouseDown)
		{
			int num = ProfileSystem.getInstance().getNowEpochTime();
			if (num - _teamInfo.m_lastBoardRequestTime > _teamInfo.m_bbsReloadTime)
			{
				_requestType = 0;
				_setPhase(PHASE.UPDATE_RECIVE);
			}
			else if (_scrollView.isRequest())
			{
				_teamInfo.m_lastScrollRequestTime = num;
				_requestType = _scrollView.m_requestType;
				_setPhase(PHASE.UPDATE_RECIVE);
			}
		}
	}

	private void _phaseInput()
	{
		_enableBoard(false);
		_inputBoard = new TeamInputBoard(_parent, string.Empty, _bControlledGrandmenu);
	}

	/// <summary>
	/// errorMsgId -1 means the text is acceptable and is posted. Any other id shows that message
	/// and then returns to MAIN, and cancel goes straight to MAIN. Release comes after _setPhase,
	/// because _phaseInputRecive reads the entered text synchronously.
	/// </summary>
	private void _controlInput()
	{
		if (_inputBoard != null)
		{
			_inputBoard.control();
			if (_inputBoard.m_bEnd)
			{
				_enableBoard(true);
				if (!_inputBoard.m_bCancel)
				{
					if (_inputBoard.m_errorMsgId == -1)
					{
						_setPhase(PHASE.INPUT_RECIVE);
					}
					else
					{
						_setMessage(_inputBoard.m_errorMsgId, PHASE.MAIN);
						_setPhase(PHASE.MESSAGE);
					}
				}
				else
				{
					_setPhase(PHASE.MAIN);
				}
				_inputBoard.release();
				_inputBoard = null;
			}
		}
	}

	private void _phaseListIn()
	{
		ZnUtils.playLabel(_baseMc, "in");
	}

	/// <summary>
	/// Polls the animation until it reaches the "stay" label.
	/// </summary>
	private void _controlListIn()
	{
		if (_baseMc.currentLabel == "stay")
		{
			_setPhase(PHASE.MAIN);
		}
	}

	private void _phaseListOut()
	{
		_enableBoard(false);
		ZnUtils.playLabel(_baseMc, "out");
	}

	/// <summary>
	/// Polls the animation until it reaches the "end" label.
	/// </summary>
	private void _controlListOut()
	{
		if (_baseMc.currentLabel == "end")
		{
			_setPhase(PHASE.END);
		}
	}

	/// <summary>
	/// Drops the board messages held in the team profile.
	/// </summary>
	private void _phaseEnd()
	{
		_teamInfo.removeBoardMessage();
	}

	private void _phaseDeleteMessage()
	{
		_enableBoard(false);
		string message = MessageManager.getInstance().getMessage(2203);
		_ynWnd = new WindowYesNoWindow(new WindowYesNoWindowConfig().addParent(_parent).addYesNoButton().addTexts(message).addAutoClose());
	}

	/// <summary>
	/// On Yes the delete request is sent. Otherwise the selected item is re-enabled and the
	/// selection cleared before returning to MAIN.
	/// </summary>
	private void _controlDeleteMessage()
	{
		if (_ynWnd == null)
		{
			return;
		}
		_ynWnd.control();
		if (_ynWnd.m_bClosed)
		{
			if (_ynWnd.m_bWasYes)
			{
				_setPhase(PHASE.DELETE_RECIVE);
				return;
			}
			_scrollView.m_deleteSelectItem.enable(true);
			_scrollView.m_deleteSelectItem = null;
			_setPhase(PHASE.MAIN);
		}
	}

	private void _setMessage(int msgId, PHASE nextPhase)
	{
		_msgId = msgId;
		_msgNextPhaseId = nextPhase;
	}

	private void _phaseMessage()
	{
		_enableBoard(false);
		string message = MessageManager.getInstance().getMessage(_msgId);
		_ynWnd = new WindowYesNoWindow(new WindowYesNoWindowConfig().addParent(_parent).addCloseButton().addTexts(message).addAutoClose());
	}

	/// <summary>
	/// The next phase is entered before the window is released and nulled.
	/// </summary>
	private void _controlMessage()
	{
		if (_ynWnd != null)
		{
			_ynWnd.control();
			if (_ynWnd.m_bClosed)
			{
				_setPhase(_msgNextPhaseId);
				_ynWnd.release();
				_ynWnd = null;
			}
		}
	}

	/// <summary>
	/// Hands all collected messages to the scroll list with the current _updateType, then clears
	/// them and resets the type to -1.
	/// </summary>
	private void _updateScrollList()
	{
		if (_addMessageList.Count > 0)
		{
			_scrollView.setListItem(_addMessageList, _updateType);
			_addMessageList.Clear();
		}
		_updateType = -1;
	}

	private void _addScrollList()
	{
		if (_addMessageList.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < _addMessageList.Count; i++)
		{
			TeamBoardMessage message = _addMessageList[i] as TeamBoardMessage;
			_scrollView.addListItem(message);
		}
		_addMessageList.Clear();
	}

	public void enable(bool bEnable)
	{
		_enableBoard(bEnable);
	}

	/// <summary>
	/// Also toggles the grand menu when this board controls it, and starts or ends the input type
	/// level to match.
	/// </summary>
	private void _enableBoard(bool bEnable)
	{
		if (_scrollView != null)
		{
			_scrollView.enable(bEnable);
		}
		if (_backBtn != null)
		{
			_backBtn.enable(bEnable);
		}
		_inputButtonEnable(bEnable);
		if (_bControlledGrandmenu)
		{
			ProcessMain.getInstance().m_grandmenu.enable(bEnable);
		}
		_startTypeLevel(bEnable);
	}

	private void _startTypeLevel(bool bStart)
	{
		if (bStart && !_bStartTypeLevel)
		{
			InputManager.getInstance().startTypeLevel(m_inputLevel);
			_bStartTypeLevel = true;
		}
		else if (!bStart && _bStartTypeLevel)
		{
			InputManager.getInstance().endTypeLevel(m_inputLevel);
			_bStartTypeLevel = false;
		}
	}

	/// <summary>
	/// The button is usable only when last post time + cooldown − now ≤ 0. Example: last post at
	/// 1000, cooldown 60, now 1045 gives 15 remaining, so the button stays disabled and message
	/// 2326 is shown with 15.
	/// </summary>
	private void _inputButtonEnable(bool bEnable)
	{
		int num = ProfileSystem.getInstance().getNowEpochTime();
		bool flag = ProfileSystem.m_profileUser.m_team.m_lastInputBoardTime + ProfileSystem.m_profileUser.m_team.m_bbsInputTime - num <= 0;
		if (_inputBtn == null)
		{
			return;
		}
		_inputBtn.enable(bEnable && flag);
		if (flag)
		{
			TextControl.setText(_inputBtn.movie.getChildByTree("waitTimeMc.textDt"), string.Empty);
		}
		else
		{
			int remaining = _teamInfo.m_lastInputBoardTime + _teamInfo.m_bbsInputTime - num;
			string text = Printf.printf(MessageManager.getInstance().getMessage(2326), remaining);
			TextControl.setText(_inputBtn.movie.getChildByTree("waitTimeMc.textDt"), text);
		}
	}

	/// <summary>
	/// Shows the empty-board text only when the profile holds no messages.
	/// </summary>
	private void _visibleNotMessageText()
	{
		if (_baseMc != null && _baseMc.getChildByTree("windowMc.textMc") != null)
		{
			if (_teamInfo.m_aBoardMessage.Count == 0)
			{
				_baseMc.getChildByTree("windowMc.textMc").visible = true;
			}
			else
			{
				_baseMc.getChildByTree("windowMc.textMc").visible = false;
			}
		}
	}

	/// <summary>
	/// Shows the reload interval in the wait-time text.
	/// </summary>
	private void _setUpdateTimeText()
	{
		string text = Printf.printf(MessageManager.getInstance().getMessage(2327), _teamInfo.m_bbsReloadTime);
		TextControl.setText(_baseMc.getChildByTree("windowMc.waitTimeMc.textDt"), text);
	}

	private void _cbBackButton(ButtonBase btn, AsPoint pos)
	{
		close();
	}

	/// <summary>
	/// Presses are ignored outside MAIN, so input cannot open during a request or dialog.
	/// </summary>
	private void _cbInputButton(ButtonBase btn, AsPoint pos)
	{
		if (_phase != PHASE.MAIN)
		{
			return;
		}
		_setPhase(PHASE.INPUT);
	}

	/// <summary>
	/// Copies the profile's messages into the pending list and refreshes the display, then enters
	/// _nextPhase. Callers must set _nextPhase first.
	/// </summary>
	private void _updateMessage()
	{
		_enableBoard(true);
		_addMessageList = new ArrayList(_teamInfo.m_aBoardMessage.ToArray());
		_updateScrollList();
		_visibleNotMessageText();
		_setPhase(_nextPhase);
	}

	/// <summary>
	/// When the player is out of the team: from RECIVE the board ends at once, since the list never
	/// animated in; otherwise close() plays the out animation. Result 17 refreshes the list from
	/// the cache. In every case other than team-out, the board returns to MAIN.
	/// </summary>
	private void _cbNotifyError(int result)
	{
		_enableBoard(true);
		_bTeamOut = false;
		if (_errorNotifier.m_bTeamOut)
		{
			_bTeamOut = true;
			if (_phase == PHASE.RECIVE)
			{
				_setPhase(PHASE.END);
			}
			else
			{
				close();
			}
		}
		else if (result == 17)
		{
			_updateMessage();
		}
		_errorNotifier.release();
		_errorNotifier = null;
		if (!_bTeamOut)
		{
			_setPhase(PHASE.MAIN);
		}
	}
}
