/*
 * Shows a team's details and lets the user join it, reporting the outcome through a result
 * callback. open() fills in the team card and a warning, and control() ticks the child dialogs and
 * refreshes the join-wait countdown. The join button is enabled only when no rule in _isEnableJoin
 * blocks it. A join goes through a yes/no dialog, a password prompt for teams with accept type 2,
 * a network request and an error notifier. Success updates the user's profile and reports result
 * 0, and errors other than codes 6 and 12 report result 1.
 */
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;

public class TeamJoinConfirmWindow : TeamSelectMenuWindowBase, ITeamWindowComponent
{
	public const int RESULT_ID_JOIN_SUCCESS = 0;
	public const int RESULT_ID_JOIN_FAILED = 1;

	protected TeamBasicInfo _teamInfo = null;
	protected PngImageLoader _leaderIcon = null;
	protected ButtonBase _joinBtn = null;

	protected TeamReceiveErrorNotifier _errorNotifier = null;

	protected WindowYesNoWindow _confirmWindow = null;
	protected TeamInputSimple _inputSymple = null;

	private string _myTeamId;
	private int _joinWaitTime;
	private int _mailId;
	private bool _bAlreadyAccept;

	/// <summary>
	/// -1 means no result yet; each assignment of any other value through m_resultId invokes the
	/// result callback immediately.
	/// </summary>
	private int _resultId = -1;
	public int m_resultId
	{
		get { return _resultId; }
		private set
		{
			_resultId = value;
			if (_cbResult != null && _resultId != -1)
			{
				_cbResult(_resultId);
			}
		}
	}
	private ZnCallback.IntCallback _cbResult;

	private AndroidBackKey _backkey;

	/// <summary>
	/// Falls back to the ButtonManager singleton when the constructor receives none.
	/// </summary>
	private ButtonManager _buttonManager;
	protected override ButtonManager m_buttonManager
	{
		get { return _buttonManager; }
	}

	public TeamJoinConfirmWindow(DisplayObjectContainer parent, ZnCallback.IntCallback cbResult, ZnCallback.DefaultCallback cbClosed = null, ButtonManager bm = null)
		: base(parent, cbClosed, null)
	{
		_cbResult = cbResult;
		_buttonManager = (bm == null ? ButtonManager.getInstance() : bm);
	}

	public override void release()
	{
		// Cleared first so no result can reach the owner after release.
		this._cbResult = null;

		if (_leaderIcon != null)
		{
			ZnUtils.removeParent(this._leaderIcon);
			this._leaderIcon.release();
			this._leaderIcon = null;
		}
		if (_errorNotifier != null)
		{
			_errorNotifier.release();
			_errorNotifier = null;
		}
		if (_confirmWindow != null)
		{
			_confirmWindow.release();
			_confirmWindow = null;
		}
		if (_inputSymple != null)
		{
			_inputSymple.release();
			_inputSymple = null;
		}
		this._teamInfo = null;
		this._joinBtn = null;

		if (_backkey != null)
		{
			_backkey.release();
			_backkey = null;
		}
		
		base.release();
	}

	/// <summary>
	/// Ignored unless the base reports the window as closed. _setupTeamInfo reads _wndMc, so the
	/// window clip must already exist. _setWarningMessage runs after the wait time, own team id and
	/// accept flag are stored because it reads them. myTeamId must not be null, since its Length is
	/// read.
	/// </summary>
	public void open(TeamBasicInfo teamInfo, int joinWaitTime, string myTeamId = "", bool bAlreadyAccept = false, int mailId = -1)
	{
		if (!this._bClosed)
		{
			return;
		}

		// セットアップ
		this._teamInfo = teamInfo;
		this._setupTeamInfo(teamInfo);
		this._joinWaitTime = joinWaitTime;
		this._myTeamId = myTeamId;
		this._bAlreadyAccept = bAlreadyAccept;
		this._mailId = mailId;
		this._setWarningMessage();

		base.open();
	}

	public override void control()
	{
		if (_errorNotifier != null)
		{
			_errorNotifier.control();
		}

		if (_inputSymple != null)
		{
			_inputSymple.control();
		}

		// A dialog that reports closed is released here and the field is cleared, so the next
		// dialog can take its place.
		if (_confirmWindow != null)
		{
			_confirmWindow.control();
			if (_confirmWindow.m_bClosed)
			{
				_confirmWindow.release();
				_confirmWindow = null;
			}

		}

		_updateJoinWaitTime();
	}

	/// <summary> 加入待ち残り時間の更新 </summary>
	protected void _updateJoinWaitTime()
	{
		// Does nothing while closed or when no wait is pending (-1). Otherwise the warning is
		// rewritten each tick to keep the countdown current. Once the current epoch time passes
		// the wait time (e.g. 1001 against 1000), the wait is cleared to -1 and enable is
		// reapplied with the current state so the join button can unlock.
		if (_bClosed == true)
		{
			return;
		}

		if (_joinWaitTime != -1)
		{
			_setWarningMessage();
			if (ProfileSystem.getInstance().getNowEpochTime() > _joinWaitTime)
			{
				_joinWaitTime = -1;
				this.enable(this._bEnable);
			}
		}
	}
	protected override void _setup()
	{
		// Builds the window clip from the shared team SWF and sets only the fixed labels;
		// team-specific text is filled by _setupTeamInfo.
		MovieClip wndMc = ResourceManager.getInstance().createResource("teamDetailMc", "Team/UI_teamCommon.swf");
		this._setWndMc(wndMc);
		
		TextControl.setIdText(wndMc.getChildByTree("windowMc.leaderSymbolMc.leaderMc.textDt"), 2136, false, true);
		TextControl.setIdText(wndMc.getChildByTree("windowMc.memberTextMc.textDt"), 2212, false, true);
	}

	protected void _setupTeamInfo(TeamBasicInfo teamInfo)
	{
		MessageManager mm = MessageManager.getInstance();
		MovieClip windowMc = this._wndMc.getChildByName("windowMc") as MovieClip;

		bool bTutorial = ResourceManager.getInstance().m_bTutorialResourceLoad;
		// In tutorial mode the window jumps to a tutorial label, and no leader icon is loaded.
		if (bTutorial)
		{
			ZnUtils.StopLabel(windowMc, "confirmationTutorial");
		}

		TextControl.setText(windowMc.getChildByTree("teamNameTextMc.teamNameDt"), teamInfo.m_teamName);
		TextControl.setText(windowMc.getChildByTree("teamNameTextMc.teamIdDt"), mm.getMessage(2092) + teamInfo.m_teamId);
		string prefix = mm.getMessage(2147) + mm.getMessage(2132);
		TextControl.setText(windowMc.getChildByTree("teamLevelMc.textDt"), prefix + ZnUtils.int2zen(teamInfo.m_level));
		TextControl.setText(windowMc.getChildByTree("memberTextMc.numDt"), ZnUtils.str2zenkaku(Printf.printf(mm.getMessage(2242), teamInfo.m_memberNum, teamInfo.m_memberMax)));

		// スローガン
		MovieClip sloganTextMc = windowMc.getChildByTree("sloganPosMc.sloganTextMc") as MovieClip;
		TextControl.setText(sloganTextMc.getChildByName("titleDt"), MessageManager.getInstance().getMessage(2153) + MessageManager.getInstance().getMessage(2132));
		TextControl.setText(sloganTextMc.getChildByName("textDt"), TeamUtils.getSloganTypeString(teamInfo.m_sloganType));
		// 中央配置
		sloganTextMc.x = -(sloganTextMc.width * 0.5f);

		// 設立日
		AsDate date = teamInfo.m_createdDate;
		string dateStr = mm.getMessage(2156);
		dateStr = AScomp.replace(dateStr, new RegexPack("/year/", "g"), date.fullYear);
		// The month is shifted by one, so a zero-based month 0 is shown as 1.
		dateStr = AScomp.replace(dateStr, new RegexPack("/month/", "g"), date.month + 1);
		dateStr = AScomp.replace(dateStr, new RegexPack("/day/", "g"), date.date);
		TextControl.setText(windowMc.getChildByTree("makingDayTextMc.textDt"), dateStr);
		
		// リーダー設定
		if (this._leaderIcon == null && !bTutorial)
		{
			CharacterIconBase icon = CharacterIconTable.GetCharacterIcon(teamInfo.m_leaderIconId);
			if (icon != null)
			{
				this._leaderIcon = new PngImageLoader(CharacterIconTable.m_characterBigIconPath + icon.m_fileName, null);
				(windowMc.getChildByName("monsNullMc") as DisplayObjectContainer).addChild(this._leaderIcon);
			}
		}
		TitleInfo titleInfo = PlayerProfileManager.getInstance().getTitleInfoById(teamInfo.m_leaderTitleId);
		// Without a valid title, the leader text clip shows its no-title label instead.
		if (titleInfo != null && titleInfo.m_id != -1)
		{
			TextControl.setText(windowMc.getChildByTree("leaderTextMc.titleDt"), titleInfo.m_title); // 称号
		}
		else
		{
			ZnUtils.StopLabel(windowMc.getChildByTree("leaderTextMc"), "notitle"); 
		}

		TextControl.setIdText(this._wndMc.getChildByTree("windowMc.messageMc.titleTextMc.textDt"), 2184, false, true);
		TextControl.setText(windowMc.getChildByTree("leaderTextMc.nameDt"), teamInfo.m_leaderName);

		// 紹介文
		TextControl.setText(this._wndMc.getChildByTree("windowMc.messageMc.textMc.textDt"), TeamUtils.checkTextLength(teamInfo.m_introduction, 15, 2));

	}

	protected void _setWarningMessage()
	{
		// Picks one warning by priority, in the same order as _isEnableJoin: already accepted,
		// still within the join wait (with the limit time filled in), already in a team, then
		// accept type 1. Otherwise the text is emptied.
		string warningText = string.Empty;
		if(_bAlreadyAccept)
		{
			warningText = MessageManager.getInstance().getMessage(2278);
		}
		else if (ProfileSystem.getInstance().getNowEpochTime() <= _joinWaitTime)
		{
			string limitTime = TeamUtils.getJoinLimitTimeString(_joinWaitTime);
			warningText = MessageManager.getInstance().getMessage(2277);
			warningText = Printf.printf(warningText, limitTime);
		}
		else if (_myTeamId.Length > 0)
		{
			warningText = MessageManager.getInstance().getMessage(2276);
		}
		else if (_teamInfo.m_acceptType == 1)
		{
			warningText = MessageManager.getInstance().getMessage(2275);
		}

		TextControl.setText(this._wndMc.getChildByTree("windowMc.warningTextMc.textDt"), warningText);
	}

	protected override void _createBtn()
	{
		MovieClip windowMc = this._wndMc.getChildByName("windowMc") as MovieClip;
		DisplayObject btn;

		// チームに加入ボタン
		btn = windowMc.getChildByTree("decideBtn");
		TextControl.setIdText(btn.getChildByTree("textMc.textDt"), 2154, false, true);
		// Only the join button is kept in a field, since enable() applies the join rules to it
		// alone.
		this._joinBtn = _addBtn(btn, (ButtonBase btn1, AsPoint pos) => this._cbClickJoinBtn(btn1, pos), 0);

		// 戻るボタン
		btn = windowMc.getChildByTree("cancelBtn");
		TextControl.setIdText(btn.getChildByTree("textMc.textDt"), 10, false, true);
		ButtonBase cancelButton = _addBtn(btn, (ButtonBase btn1, AsPoint pos) => this._cbCancelBtn(btn1, pos), 0);

		// The Android back key is bound to the cancel button, so it disables and closes the window
		// the same way.
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(cancelButton);

		// Applies the join rules right away, so a blocked join button starts disabled.
		this.enable(true);
	}	

	public override void enable(bool bEnable)
	{
		base.enable(bEnable);

		if (this._joinBtn != null)
		{
			// The join button needs both the requested state and the join rules; for example,
			// enable(true) still leaves it off while a join wait is pending.
			this._joinBtn.enable(bEnable && this._isEnableJoin());
		}
	}

	protected bool _isEnableJoin()
	{
		// Any one blocking rule disables joining. A _joinWaitTime of -1 does not block, because
		// the current epoch time is above it.
		bool isEnable = true;
		if (_bAlreadyAccept == true)
		{
			isEnable = false;
		}
		else if (ProfileSystem.getInstance().getNowEpochTime() <= _joinWaitTime)
		{
			isEnable = false;
		}
		else if (_myTeamId.Length > 0)
		{
			isEnable = false;
		}
		else if (_teamInfo.m_acceptType == 1)
		{
			isEnable = false;
		}
		return isEnable;
	}


	protected void _cbCancelBtn(ButtonBase btn, AsPoint pos)
	{
		this.enable(false);
		this.close();
	}

	protected void _cbClickJoinBtn(ButtonBase btn, AsPoint pos)
	{
		// The buttons stay disabled while the dialog, password prompt or request is in progress;
		// the no, cancel and error paths re-enable them.
		this.enable(false);

		// チーム加入確認
		string msg = MessageManager.getInstance().getMessage(2246);
		msg = Printf.printf(msg, _teamInfo.m_teamName);
		WindowYesNoWindowConfig confirmConfig = new WindowYesNoWindowConfig();
		confirmConfig.addParent(_parent);
		confirmConfig.addTexts(new string[] { msg });
		confirmConfig.addYesNoButton(1, 2);
		confirmConfig.addClosedCallback(_cbConfirm);

		_confirmWindow = new WindowYesNoWindow(confirmConfig);
	}

	protected void _cbConfirm(WindowYesNoWindow window)
	{
		if (window.m_bWasYes)
		{
			// Accept type 2 asks for a password first. Any other type sends the join request at
			// once with an empty password, and input stays blocked until _cbReceiveJoin.
			if (_teamInfo.m_acceptType == 2)
			{
				// 合言葉入力
				this._inputSymple = new TeamInputSimple(this._parent, 3, string.Empty, () => this._cbInputPassword(), _mailId == -1);
			}
			else
			{
				// 受け答えなし加入
				InputManager.getInstance().inputEnable(false, 0);
				NetMediator.getInstance().request(new NetTaskTeamJoin(
					(NetResult res) => this._cbReceiveJoin(res),
					_teamInfo.m_teamId,
					_mailId,
					string.Empty
					));
			}
		}
		else
		{
			this.enable(true);
		}
	}

	protected void _cbInputPassword()
	{
		// The request is sent only when the prompt was not cancelled and returned non-empty text;
		// otherwise the buttons come back. The prompt is released in both cases.
		if (this._inputSymple.m_bCancel == false && this._inputSymple.m_setText != null && this._inputSymple.m_setText.Length > 0)
		{
			InputManager.getInstance().inputEnable(false, 0);
			NetMediator.getInstance().request(new NetTaskTeamJoin(
				(NetResult res) => this._cbReceiveJoin(res),
				_teamInfo.m_teamId,
				_mailId,
				this._inputSymple.m_setText
				));
		}
		else
		{
			this.enable(true);
		}
		this._inputSymple.release();
		this._inputSymple = null;
	}

	protected void _cbReceiveJoin(NetResult res)
	{
		InputManager.getInstance().inputEnable(true, 0);
		// The reply's result code goes to a notifier that is given the success and error handlers
		// as callbacks; control() ticks it until one of them releases it.
		int result = AScomp.toInt(res.data["result"]);

		this._errorNotifier = new TeamReceiveErrorNotifier(
		result,
		this._parent,
		new ZnCallback.DefaultCallback(() => this._cbNotifyJoinSuccess()),
		new ZnCallback.IntCallback((int result1) => this._cbNotifyError(result1)),
		false);

	}

	protected void _cbNotifyJoinSuccess()
	{
		this._errorNotifier.release();
		this._errorNotifier = null;

		// チーム加入完了表示
		string msg = MessageManager.getInstance().getMessage(2247);
		msg = Printf.printf(msg, _teamInfo.m_teamName);

		_confirmWindow = new WindowYesNoWindow(
		new WindowYesNoWindowConfig()
		.addParent(_parent)
		.addTexts(new string[] { msg })
		.addCloseButton(10)
		.addClosedCallback(_cbSuccessConfirmClose));
	}

	protected void _cbSuccessConfirmClose(WindowYesNoWindow window)
	{
		// PlayerProfileに情報を追加
		ProfileSystem.m_profileUser.m_team.joinTeam(_teamInfo.m_teamId, _teamInfo.m_teamName);
		m_resultId = RESULT_ID_JOIN_SUCCESS;
	}

	protected void _cbNotifyError(int result)
	{
		this.enable(true);
		this._errorNotifier.release();
		this._errorNotifier = null;

		// Codes 6 and 12 leave the result unset and the window open with its buttons re-enabled;
		// any other code reports RESULT_ID_JOIN_FAILED through the callback.
		bool button = (result != 6) && (result != 12);

		if (button)
		{
			m_resultId = RESULT_ID_JOIN_FAILED;
		}
	}

	
}
