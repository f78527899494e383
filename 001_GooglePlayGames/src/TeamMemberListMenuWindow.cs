/*
 * Shows a pop-up action menu for one team member and runs each chosen action through confirmation,
 * a server request and a result message. The buttons shown, and which of them work, depend on the
 * viewer's m_teamExecutive, on whether the row is the viewer's own entry, and on the member's
 * m_leaderAuth. Each authority action follows the same chain: the click moves the phase to
 * PROCESSING, a Yes/No window asks for confirmation, NetMediator sends the request while input is
 * blocked, and a TeamReceiveErrorNotifier is handed the result. On success, local team data is
 * updated and a closing message window sets m_selectId before the phase returns to STAY. The phase
 * machine and both child windows advance only when control() is called, and close() is deferred
 * until the phase is STAY.
 */
using System.Collections;
using pumpkin.display;

public class TeamMemberListMenuWindow : TeamSelectMenuWindowBase, ITeamWindowComponent
{
	/// <summary>
	/// Values written to m_selectId once an action finishes; 1 to 5 are set by the button actions
	/// after success.
	/// </summary>
	public const int MENU_ID_TRANSFER = 1;
	public const int MENU_ID_APPOINT = 2;
	public const int MENU_ID_APPOINT_REMOVE = 3;
	public const int MENU_ID_EXPEL = 4;
	public const int MENU_ID_GOTO_PLAY = 5;

	/// <summary>
	/// Set only by _cbNotifyError: 10 when the notifier reports m_bReceived, 11 when it reports
	/// m_bTeamOut.
	/// </summary>
	public const int MENU_ID_UPDATE_TEAM_INFO = 10;
	public const int MENU_ID_QUIT_TEAM = 11;

	// 選択結果（m_selectId）をメンバー一覧側が読む名前
	public const int MENU_LEADER = MENU_ID_TRANSFER;
	public const int MENU_INVITE = MENU_ID_APPOINT;
	public const int MENU_PROFILE = MENU_ID_APPOINT_REMOVE;
	public const int MENU_KICK = MENU_ID_EXPEL;
	public const int MENU_GOTOPLAY = MENU_ID_GOTO_PLAY;
	public const int ERROR_RECEIVE_NG = MENU_ID_UPDATE_TEAM_INFO;
	public const int ERROR_TEAMOUT = MENU_ID_QUIT_TEAM;


	/// <summary>
	/// Current phase; change it only through _step so each entry handler runs once per transition.
	/// </summary>
	private _PHASE _phase = 0;
	/// <summary>
	/// Global centre of the go-to-play button, filled in on that click and exposed through
	/// m_selectPos.
	/// </summary>
	private AsPoint _selectPos;


	private TeamMemberInfo _memberInfo;
	/// <summary>
	/// Anchor point from the constructor; _changePosition places the window here unless it would
	/// run past the bounds.
	/// </summary>
	private AsPoint _pos;


	// 通常エラー確認用
	protected TeamReceiveErrorNotifier _errorNotifier;


	// Yes/No等の確認用
	protected WindowYesNoWindow _confirmWindow;

	/// <summary>
	/// Set by close(); the base close only happens when _controlStay sees this flag, so a close
	/// ordered during an action waits until the action returns to STAY.
	/// </summary>
	private bool _bOrderedClose;



	public TeamMemberListMenuWindow(DisplayObjectContainer parent, TeamMemberInfo memberInfo, AsPoint itemPos
								  , ZnCallback.IntCallback cbSelectedMenu): base(parent, null, cbSelectedMenu)
	{
		_memberInfo = memberInfo;
		_pos = itemPos;
	}

	public DisplayObject m_display
	{
		get	{	return _wndMc;	}
	}

	public AsPoint m_selectPos{	get	{	return _selectPos;		}	}

	/// <summary>
	/// Reports closed only when the base window is closed and the phase is CLOSED, so callers never
	/// see closed while a deferred close is still pending.
	/// </summary>
	public sealed override bool m_bClosed
	{
		get	{	return base.m_bClosed && (_phase == _PHASE.CLOSED);	}
	}

	/// <summary>
	/// Releases both child windows before the base so no notifier or dialog is left behind after
	/// the menu.
	/// </summary>
	public override void release()
	{
		_memberInfo = null;
		if(_errorNotifier != null)
		{
			_errorNotifier.release();
			_errorNotifier = null;
		}

		if(_confirmWindow != null)
		{
			_confirmWindow.release();
			_confirmWindow = null;
		}

		base.release();
	}

	/// <summary>
	/// Only records the request; _bOrderedClose explains when it takes effect.
	/// </summary>
	public sealed override void close()
	{
		_bOrderedClose = true;
	}

	/// <summary>
	/// Ignores a request for the current phase, so entry handlers such as _stepClose never run
	/// twice in a row.
	/// </summary>
	private void _step(_PHASE phase)
	{
		if(_phase != phase)
		{
			_phase = phase;
			switch(_phase)
			{
				case _PHASE.BEFORE_OPEN:	_stepBeforeOpen();		break;
				case _PHASE.STAY:			_stepStay();			break;
				case _PHASE.PROCESSING:		_stepProcessing();		break;
				case _PHASE.CLOSED:		 	_stepClose();			break;
			}
		}
	}



	/// <summary>
	/// Child windows are driven before the phase handler on every call.
	/// </summary>
	public override void control()
	{
		if(_errorNotifier != null)
		{
			_errorNotifier.control();
		}

		if(_confirmWindow != null)
		{
			_confirmWindow.control();
		}

		switch(_phase)
		{
			case _PHASE.BEFORE_OPEN:	_controlBeforeOpen();	break;
			case _PHASE.STAY:		 	_controlStay();			break;
			case _PHASE.PROCESSING:		_controlProcessing();	break;
			case _PHASE.CLOSED:		 	_controlClose();		break;
		}
	}

	private void _stepBeforeOpen()
	{
	}

	/// <summary>
	/// Stays in BEFORE_OPEN until the base reports the window open; a close request is not acted on
	/// before then.
	/// </summary>
	private void _controlBeforeOpen()
	{
		if(this.m_bOpened)
		{
			_step(_PHASE.STAY);
		}
	}

	private void _stepStay()
	{
	}
	/// <summary>
	/// Only STAY honours a pending close, so a close is never carried out while an action is in
	/// PROCESSING.
	/// </summary>
	private void _controlStay()
	{
		if(_bOrderedClose)
		{
			_step(_PHASE.CLOSED);
		}
	}

	private void _stepProcessing()
	{
	}

	private void _controlProcessing()
	{
	}

	/// <summary>
	/// Entry action for CLOSED; hands the close to the base so m_bClosed can become true.
	/// </summary>
	private void _stepClose()
	{
		base.close();
	}

	private void _controlClose()
	{
	}



	protected override void _setup()
	{
		MovieClip mc = ResourceManager.getInstance().createResource("memberMenuMc", "Team/UI_team.swf");
		this._setWndMc(mc);
	}

	/// <summary>
	/// Picks the button set by the viewer's m_teamExecutive: 2 gives the leader set, 1 the
	/// sub-leader set, both on the "leader" label, and 0 only the shared button on "member". Any
	/// other value asserts and the window is still positioned.
	/// </summary>
	protected override void _createBtn()
	{
		MovieClip baseMc = this._wndMc.getChildByName("windowMc") as MovieClip;
		switch(ProfileSystem.m_profileUser.m_team.m_teamExecutive)
		{
			case 2:
				_createLeaderMenuBtn(baseMc, "leader");
				break;

			case 1:
				_createSubLeaderMenuBtn(baseMc, "leader");
				break;

			case 0:
				_createCommonBtn(baseMc, "member");
				break;

			default:
				DebugUtil.assert(false, Printf.printf("定義されてない権限です　ProfileSystem.ProfileUser.m_teamExecutive %d", ProfileSystem.m_profileUser.m_team.m_teamExecutive));
				break;
		}

		_changePosition();
	}

	private void _createLeaderMenuBtn(MovieClip baseMc, string leaderAuthStr)
	{
		ZnUtils.StopLabel(baseMc, leaderAuthStr);
		// False when the row is the viewer's own entry, which disables every authority button for
		// it.
		bool bAuthEnable = _memberInfo.m_inquiryId != ProfileSystem.getInstance().m_inquiryId;
		DisplayObject buttonMc;

		// 譲渡
		buttonMc = baseMc.getChildByTree("menu1Btn");
		TextControl.setIdText(buttonMc.getChildByTree("textMc.textDt"), 2206);
		_addAuthBtn(buttonMc, _cbClickTransferBtn, bAuthEnable);

		// 役職を与える/取り消し
		buttonMc = baseMc.getChildByTree("menu2Btn");
		// menu2Btn toggles: a member whose m_leaderAuth is 1 gets the remove action, anyone else
		// the appoint action.
		if(_memberInfo.m_leaderAuth == 1)
		{
			TextControl.setIdText(buttonMc.getChildByTree("textMc.textDt"), 2209);
			_addAuthBtn(buttonMc, _cbClickRemoveAppointBtn, bAuthEnable);
		}
		else
		{
			TextControl.setIdText(buttonMc.getChildByTree("textMc.textDt"), 2208);
			// Appointing is disabled once no sub-leader slots remain; a rest count of 0 gives true
			// and greys the button.
			bool subLeaderRestFilled = 0 >= ProfileSystem.m_profileUser.m_team.getSubLeaderRestNum();
			_addAuthBtn(buttonMc, _cbClickAppointBtn, bAuthEnable && !subLeaderRestFilled);
		}

		// 除籍
		buttonMc = baseMc.getChildByTree("menu3Btn");
		TextControl.setIdText(buttonMc.getChildByTree("textMc.textDt"), 2210);
		_addAuthBtn(buttonMc, _cbClickExpelBtn, bAuthEnable);

		// 共通
		_createCommonBtn(baseMc, leaderAuthStr);
	}

	private void _createSubLeaderMenuBtn(MovieClip baseMc, string leaderAuthStr)
	{
		ZnUtils.StopLabel(baseMc, leaderAuthStr);
		bool bAuthEnable = _memberInfo.m_inquiryId != ProfileSystem.getInstance().m_inquiryId;
		bool bMemberAuth = _memberInfo.m_leaderAuth == 0;		// 自分より権限が(リーダーの次に)強い場合はfalseになる(操作不可)
		DisplayObject buttonMc;

		// 譲渡
		buttonMc = baseMc.getChildByTree("menu1Btn");
		TextControl.setIdText(buttonMc.getChildByTree("textMc.textDt"), 2207);
		// A sub-leader can transfer, appoint or expel only members whose m_leaderAuth is 0 and who
		// are not the viewer; removing an appointment only checks that the row is not the viewer's
		// own.
		_addAuthBtn(buttonMc, _cbClickTransferBtn, bAuthEnable && bMemberAuth);

		// 役職を与える/取り消し
		buttonMc = baseMc.getChildByTree("menu2Btn");
		if(_memberInfo.m_leaderAuth == 1)
		{
			TextControl.setIdText(buttonMc.getChildByTree("textMc.textDt"), 2209);
			_addAuthBtn(buttonMc, _cbClickRemoveAppointBtn, bAuthEnable);
		}
		else
		{
			TextControl.setIdText(buttonMc.getChildByTree("textMc.textDt"), 2208);
			bool subLeaderRestFilled = 0 >= ProfileSystem.m_profileUser.m_team.getSubLeaderRestNum();
			_addAuthBtn(buttonMc, _cbClickAppointBtn, bAuthEnable && bMemberAuth && !subLeaderRestFilled);
		}

		// 除籍
		buttonMc = baseMc.getChildByTree("menu3Btn");
		TextControl.setIdText(buttonMc.getChildByTree("textMc.textDt"), 2210);
		_addAuthBtn(buttonMc, _cbClickExpelBtn, bAuthEnable && bMemberAuth);

		// 共通
		_createCommonBtn(baseMc, leaderAuthStr);
	}

	/// <summary>
	/// Shared go-to-play button, added for every viewer and never greyed; it stops baseMc on the
	/// label the caller already chose.
	/// </summary>
	private void _createCommonBtn(MovieClip baseMc, string leaderAuthStr)
	{
		ZnUtils.StopLabel(baseMc, leaderAuthStr);
		DisplayObject buttonMc;

		// 遊び場へ行く
		buttonMc = baseMc.getChildByTree("menu4Btn");
		TextControl.setIdText(buttonMc.getChildByTree("textMc.textDt"), 2211);
		_addBtn(buttonMc, _cbClickGotoPlayBtn);
	}

	/// <summary>
	/// When disabled, the button only shows its "disable" label, no callback is registered and null
	/// is returned.
	/// </summary>
	protected ButtonBase _addAuthBtn(DisplayObject buttonMc, ZnCallback.ButtonCallback cbButton, bool bEnable)
	{
		if(bEnable)
		{
			return _addBtn(buttonMc, cbButton);
		}

		ZnUtils.StopLabel(buttonMc, "disable");
		return null;
	}


	/// <summary>
	/// Clamps the window so its bottom stays at or above 576 and its right edge at or left of 1024.
	/// Example: _pos.y 500 with height 120 gives 620, over 576, so y becomes 456; _pos.x 950 with
	/// width 200 gives 1150, so x becomes 824.
	/// </summary>
	protected void _changePosition()
	{
		if(_wndMc.height + _pos.y > 576f)
		{
			_wndMc.y = 576f - _wndMc.height;
		}
		else
		{
			_wndMc.y = _pos.y;
		}

		if(_pos.x + _wndMc.width > 1024)
		{
			_wndMc.x = 1024 - _wndMc.width;
		}
		else
		{
			_wndMc.x = _pos.x;
		}
	}



//==========================================================================
//  譲渡
//==========================================================================

	private void _cbClickTransferBtn(ButtonBase buttonbase, AsPoint pt)
	{
		// Enters PROCESSING and disables the menu's buttons until the dialog or request ends.
		_clickBtnInit();
		enable(false);

		// Leader and sub-leader get different confirmation texts.
		bool bLeader = ProfileSystem.m_profileUser.m_team.m_teamExecutive == 2;

		string transferMsg = MessageManager.getInstance().getMessage(bLeader ? 2232 : 2234);
		transferMsg = Printf.printf(transferMsg, _memberInfo.m_userName);

		_showYesNoWindow(transferMsg, _cbConfirmTransfer);
	}

	protected void _cbConfirmTransfer(WindowYesNoWindow window)
	{
		// Reads the answer before release, since the window is dropped right after.
		bool bYes = _confirmWindow.m_bWasYes;
		_confirmWindow.release();
		_confirmWindow = null;

		if(bYes)
		{
			// Input stays blocked until _cbReceiveTransfer re-enables it; the No branch instead
			// re-enables the menu and returns to STAY without setting m_selectId.
			InputManager.getInstance().inputEnable(false);
			NetMediator.getInstance().request(new NetTaskTeamTransferLeader(_cbReceiveTransfer, AScomp.toInt(_memberInfo.m_inquiryId)));
		}
		else
		{
			enable(true);
			_clickBtnEnd();
		}
	}
	protected void _cbReceiveTransfer(NetResult res)
	{
		InputManager.getInstance().inputEnable(true);

		int result = AScomp.toInt(res.data["result"]);

		// The notifier is handed _cbNotifyTransferSuccess and _cbNotifyError along with the parsed
		// result.
		_errorNotifier = new TeamReceiveErrorNotifier(result, _parent, _cbNotifyTransferSuccess, _cbNotifyError, true);
	}

	protected void _cbNotifyTransferSuccess()
	{
		_errorNotifier.release();
		_errorNotifier = null;

		// Both the message choice and the target's new value are read before setMyLeaderAuth(0)
		// resets the viewer. Example: a leader with 2 makes the target 2 and becomes 0; a
		// sub-leader with 1 makes the target 1 and becomes 0.
		bool bLeader = ProfileSystem.m_profileUser.m_team.m_teamExecutive == 2;

		// 自分と対象者の権限を反映しておく
		ProfileSystem.m_profileUser.m_team.setLeaderAuth(_memberInfo.m_inquiryId, ProfileSystem.m_profileUser.m_team.m_teamExecutive);
		ProfileSystem.m_profileUser.m_team.setMyLeaderAuth(0);

		string transferMsg = MessageManager.getInstance().getMessage(bLeader ? 2233 : 2235);
		transferMsg = Printf.printf(transferMsg, _memberInfo.m_userName);

		_showConfirmWindow(transferMsg, _cbResultTransfer);
	}

	/// <summary>
	/// Runs when the message window closes; only here does m_selectId become MENU_ID_TRANSFER, so
	/// the list side sees the result after the user dismisses it.
	/// </summary>
	protected void _cbResultTransfer(WindowYesNoWindow window)
	{
		if(_confirmWindow != null)
		{
			_confirmWindow.release();
			_confirmWindow = null;
		}

		m_selectId = MENU_ID_TRANSFER;
		_clickBtnEnd();
	}

//==========================================================================
//  役職を与える/取り消し
//==========================================================================

	// 与える
	private void _cbClickAppointBtn(ButtonBase buttonbase, AsPoint pt)
	{
		_clickBtnInit();
		enable(false);

		// The message is filled with the member's name and the current count of remaining
		// sub-leader slots.
		string msg = Printf.printf(MessageManager.getInstance().getMessage(2236)
								 					, _memberInfo.m_userName, ProfileSystem.m_profileUser.m_team.getSubLeaderRestNum());

		_showYesNoWindow(msg, _cbConfirmAppoint);

	}

	protected void _cbConfirmAppoint(WindowYesNoWindow window)
	{
		bool bYes = _confirmWindow.m_bWasYes;
		_confirmWindow.release();
		_confirmWindow = null;

		if(bYes)
		{
			InputManager.getInstance().inputEnable(false);
			NetMediator.getInstance().request(new NetTaskTeamSetLeaderAuth(_cbReceiveAppoint, AScomp.toInt(_memberInfo.m_inquiryId)));
		}
		else
		{
			enable(true);
			_clickBtnEnd();
		}
	}

	protected void _cbReceiveAppoint(NetResult res)
	{
		InputManager.getInstance().inputEnable(true);

		int result = AScomp.toInt(res.data["result"]);

		_errorNotifier = new TeamReceiveErrorNotifier(result, _parent, _cbNotifyAppointSuccess, _cbNotifyError, true);
	}

	protected void _cbNotifyAppointSuccess()
	{
		_errorNotifier.release();
		_errorNotifier = null;

		// Local data is updated before the message is built, so the slot count shown is the one
		// after this appointment.
		ProfileSystem.m_profileUser.m_team.setLeaderAuth(_memberInfo.m_inquiryId, 1);

		string msg = Printf.printf(MessageManager.getInstance().getMessage(2237)
								 					, _memberInfo.m_userName, ProfileSystem.m_profileUser.m_team.getSubLeaderRestNum());
		_showConfirmWindow(msg, _cbResultAppoint);
	}

	protected void _cbResultAppoint(WindowYesNoWindow window)
	{
		if(_confirmWindow != null)
		{
			_confirmWindow.release();
			_confirmWindow = null;
		}

		m_selectId = MENU_ID_APPOINT;
		_clickBtnEnd();
	}



	// 取る
	private void _cbClickRemoveAppointBtn(ButtonBase buttonbase, AsPoint pt)
	{
		_clickBtnInit();
		enable(false);

		string msg = Printf.printf(MessageManager.getInstance().getMessage(2238), _memberInfo.m_userName);
		_showYesNoWindow(msg, _cbConfirmRemoveAppoint);

	}

	protected void _cbConfirmRemoveAppoint(WindowYesNoWindow window)
	{
		bool bYes = _confirmWindow.m_bWasYes;
		_confirmWindow.release();
		_confirmWindow = null;

		if(bYes)
		{
			InputManager.getInstance().inputEnable(false);
			NetMediator.getInstance().request(new NetTaskTeamRemoveLeaderAuth(_cbReceiveRemoveAppoint, AScomp.toInt(_memberInfo.m_inquiryId)));
		}
		else
		{
			enable(true);
			_clickBtnEnd();
		}
	}

	protected void _cbReceiveRemoveAppoint(NetResult res)
	{
		InputManager.getInstance().inputEnable(true);

		int result = AScomp.toInt(res.data["result"]);

		_errorNotifier = new TeamReceiveErrorNotifier(result, _parent, _cbNotifyRemoveAppointSuccess, _cbNotifyError, true);
	}

	protected void _cbNotifyRemoveAppointSuccess()
	{
		_errorNotifier.release();
		_errorNotifier = null;

		// Sets the member back to 0 locally so the list reflects the removal without a reload.
		ProfileSystem.m_profileUser.m_team.setLeaderAuth(_memberInfo.m_inquiryId, 0);

		string msg = Printf.printf(MessageManager.getInstance().getMessage(2239)
								 					, _memberInfo.m_userName);
		_showConfirmWindow(msg, _cbResultRemoveAppoint);
	}

	protected void _cbResultRemoveAppoint(WindowYesNoWindow window)
	{
		if(_confirmWindow != null)
		{
			_confirmWindow.release();
			_confirmWindow = null;
		}

		m_selectId = MENU_ID_APPOINT_REMOVE;
		_clickBtnEnd();
	}

//==========================================================================
//  除籍
//==========================================================================

	private void _cbClickExpelBtn(ButtonBase buttonbase, AsPoint pt)
	{
		_clickBtnInit();
		enable(false);

		string msg = Printf.printf(MessageManager.getInstance().getMessage(2240), _memberInfo.m_userName);
		_showYesNoWindow(msg, _cbConfirmExpel);

	}

	protected void _cbConfirmExpel(WindowYesNoWindow window)
	{
		bool bYes = _confirmWindow.m_bWasYes;
		_confirmWindow.release();
		_confirmWindow = null;

		if(bYes)
		{
			InputManager.getInstance().inputEnable(false);
			NetMediator.getInstance().request(new NetTaskTeamRemoveMember(_cbReceiveExpel, AScomp.toInt(_memberInfo.m_inquiryId)));
		}
		else
		{
			enable(true);
			_clickBtnEnd();
		}
	}

	protected void _cbReceiveExpel(NetResult res)
	{
		InputManager.getInstance().inputEnable(true);

		int result = AScomp.toInt(res.data["result"]);

		_errorNotifier = new TeamReceiveErrorNotifier(result, _parent, _cbNotifyExpelSuccess, _cbNotifyError, true);
	}

	protected void _cbNotifyExpelSuccess()
	{
		_errorNotifier.release();
		_errorNotifier = null;

		// Removes the member from local team data before the message is shown.
		ProfileSystem.m_profileUser.m_team.removeMember(_memberInfo.m_inquiryId);

		string msg = Printf.printf(MessageManager.getInstance().getMessage(2241)
								 					, _memberInfo.m_userName);
		_showConfirmWindow(msg, _cbResultExpel);
	}

	protected void _cbResultExpel(WindowYesNoWindow window)
	{
		if(_confirmWindow != null)
		{
			_confirmWindow.release();
			_confirmWindow = null;
		}

		m_selectId = MENU_ID_EXPEL;
		_clickBtnEnd();
	}

//==========================================================================
//  遊び場に行く
//==========================================================================

	private void _cbClickGotoPlayBtn(ButtonBase buttonbase, AsPoint pt)
	{
		// Go-to-play has no confirmation step and does not disable the buttons here; it goes
		// straight to the request.
		_clickBtnInit();

		// Converts the button's local origin to global coordinates and adds half its size to get
		// its centre. Example: origin at (300, 200) with size 100 by 40 gives (350, 220).
		_selectPos = new AsPoint(buttonbase.getMc().localToGlobal(new UnityEngine.Vector2()));
		_selectPos.x += buttonbase.getMc().width / 2;
		_selectPos.y += buttonbase.getMc().height / 2;

		InputManager.getInstance().inputEnable(false);
		NetMediator.getInstance().request(new NetTaskTeamOtherHomeIn(_cbReceiveGotoPlay, new ArrayList() {AScomp.toInt(_memberInfo.m_inquiryId)}));
	}

	protected void _cbReceiveGotoPlay(NetResult res)
	{
		InputManager.getInstance().inputEnable(true);
		// Buttons are disabled only once the reply arrives; the error path re-enables them unless
		// team-out or received is reported.
		enable(false);
		int result = AScomp.toInt(res.data["result"]);

		_errorNotifier = new TeamReceiveErrorNotifier(result, _parent, _cbNotifyGotoPlaySuccess, _cbNotifyError, true);
	}

	protected void _cbNotifyGotoPlaySuccess()
	{
		// Unlike the other actions, success only sets m_selectId; no message window or local data
		// change follows.
		if(_errorNotifier != null)
		{
			_errorNotifier.release();
			_errorNotifier = null;
		}

		m_selectId = MENU_ID_GOTO_PLAY;
		_clickBtnEnd();
	}




	/// <summary>
	/// Every action starts here; while in PROCESSING a pending close is held back.
	/// </summary>
	private void _clickBtnInit()
	{
		_step(_PHASE.PROCESSING);
	}
	/// <summary>
	/// Returns to STAY, where a close ordered during the action now takes effect.
	/// </summary>
	private void _clickBtnEnd()
	{
		_step(_PHASE.STAY);
	}


	// YesNoを表示
	private void _showYesNoWindow(string msg, WindowYesNoWindowConfig.CallbackFunc cbClosed)
	{
		// Keeps the only reference in _confirmWindow, which the confirm callbacks read for
		// m_bWasYes and then release.
		_confirmWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
														.addParent(_parent)
														.addTexts(msg)
														.addYesNoButton()
														.addClosedCallback(cbClosed));
	}

	// 確認のみを表示
	private void _showConfirmWindow(string msg, WindowYesNoWindowConfig.CallbackFunc cbClosed)
	{
		// Single-button message window that replaces _confirmWindow; its closed callback finishes
		// the action.
		_confirmWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
														.addParent(_parent)
														.addTexts(msg)
														.addCloseButton(10)
														.addClosedCallback(cbClosed));
	}




	// エラー時
	protected void _cbNotifyError(int result)
	{
		// Team-out is checked before m_bReceived, so it wins when both hold. With neither,
		// m_selectId is left unchanged and the menu is re-enabled so the user can try again.
		if(_errorNotifier.m_bTeamOut)
		{
			m_selectId = MENU_ID_QUIT_TEAM;
		}
		else if(_errorNotifier.m_bReceived)
		{
			m_selectId = MENU_ID_UPDATE_TEAM_INFO;
		}
		else
		{
			enable(true);
		}

		_errorNotifier.release();
		_errorNotifier = null;
		_clickBtnEnd();
	}


	/// <summary>
	/// Phases in order: waiting to open, idle, an action in progress, closed.
	/// </summary>
	private enum _PHASE : int
	{
		BEFORE_OPEN = 0,
		STAY = 1,
		PROCESSING = 2,
		CLOSED = 3,
	}

}
