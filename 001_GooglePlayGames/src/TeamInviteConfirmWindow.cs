/*
 * Shows a player's profile card and lets the user send that player a team invitation, using a
 * phase machine that control() advances once per tick. open() starts loading the SWF, and once it
 * is loaded the card is built and the base opening runs; its start and end hooks attach the clip,
 * create the buttons and move to the idle phase. The invite button raises a yes/no dialog, and a
 * yes sends the invite request with input blocked. The reply goes to an error notifier whose
 * callbacks lead to a success dialog and the close animation, back to idle, or straight to _END
 * when its m_bTeamOut flag is set.
 */
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;
  
public class TeamInviteConfirmWindow : WindowInStayOut, ITeamWindowComponent
{

/// <summary>
/// Closed only once the phase machine reaches _END; the error path can jump there directly without
/// playing the close animation.
/// </summary>
public override bool m_bClosed
{
	get { return this._phase == PhaseEnum._END; }
}

public const string SWF_RESOURCE_PATH = "Profile/UI_Profile.swf";

 /// <summary>
 /// Each value has an entry action that _step runs once and a poll that control() runs every tick;
 /// _NONE and _END have neither.
 /// </summary>
 enum PhaseEnum {
	_NONE = 0, //初期化フェーズ
	_LOADING,  //ローディングフェーズ
	_OPEN,		//展開フェーズ
	_STAY,		//表示中フェーズ
	_CONFIRM,	// 送信確認
	_INVITE_RECEIVE, // 送信通信
	_INVITE_RESULT, // 送信結果 ※フェイクウインドウ
	_CLOSE,		//終了フェーズ
	_END,
}

/// <summary>
/// Starts at _NONE, the default value, so _step's same-phase check does not skip the first
/// _step(_LOADING) from open().
/// </summary>
PhaseEnum _phase;

TeamInvitePlayerProfileInfo _playerProfile;

DisplayObjectContainer _parent;

PngImageLoader _charcterIcon;// アイコン　
TeamReceiveErrorNotifier _errorNotifier; // エラーハンドリング

WindowYesNoWindow _confirmWindow;

ButtonBase _inviteBtn;
ButtonBase _backBtn;

AndroidBackKey _backkey;

public TeamInviteConfirmWindow(DisplayObjectContainer parent, TeamInvitePlayerProfileInfo playerProfile)
: base(0)
{
	this._parent = parent;
	this._playerProfile = playerProfile;
}

/// <summary>
/// Copied from the error notifier in _cbNotifyError so owners can still read it after the notifier
/// is released.
/// </summary>
bool _bTeamOut;
public bool m_bTeamOut
{
	get { return _bTeamOut; }
}
/// <summary>
/// Each part is released only if it was created, because the buttons, back key and dialogs exist
/// only after certain phases; the icon is detached from its display parent before its own release.
/// </summary>
public override void release()
{
	this._playerProfile = null;

	// アイコン
	if (_charcterIcon != null)
	{
		ZnUtils.removeParent(_charcterIcon);
		_charcterIcon.release();
		_charcterIcon = null;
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
	if (_inviteBtn != null)
	{
		ButtonManager.getInstance().delButton(_inviteBtn, true);
		_inviteBtn = null;
	}
	if (_backBtn != null)
	{
		ButtonManager.getInstance().delButton(_backBtn, true);
		_backBtn = null;
	}
	if (_backkey != null)
	{
		_backkey.release();
		_backkey = null;
	}
	base.release();
}

/// <summary>
/// Ignored unless the base reports the window as closed, so a second call while it is showing does
/// not restart loading.
/// </summary>
public void open()
{
	if (!this._bClosed)
	{
		return;
	}
	this._step(PhaseEnum._LOADING);
}

public override void close()
{
	_step(PhaseEnum._CLOSE);
}

/// <summary>
/// The null checks matter because the buttons exist only after _procStartOpen; earlier calls are
/// silently ignored.
/// </summary>
public void enable(bool bEnable)
{
	if (_inviteBtn != null)
	{
		_inviteBtn.enable(bEnable);
	}
	if (_backBtn != null)
	{
		_backBtn.enable(bEnable);
	}
}

/// <summary>
/// Runs a phase's entry action exactly once, and asking for the current phase again does nothing.
/// _END has no entry action, so reaching it only changes what m_bClosed returns.
/// </summary>
void _step(PhaseEnum phase)
{
	if (this._phase == phase)
	{
		return;
	}
	this._phase = phase;

	switch (phase)
	{
		case PhaseEnum._LOADING:
			this._stepLoading();
			break;
		case PhaseEnum._OPEN:
			this._stepOpen();
			break;
		case PhaseEnum._STAY:
			this._stepStay();
			break;
		case PhaseEnum._CONFIRM:
			this._stepConfirm();
			break;
		case PhaseEnum._INVITE_RECEIVE:
			this._stepInviteReceive();
			break;
		case PhaseEnum._INVITE_RESULT:
			this._stepInviteResult();
			break;
		case PhaseEnum._CLOSE:
			this._stepClose();
			break;
	}
}
/// <summary>
/// The notifier and dialog are ticked after the phase poll, so a dialog that closes during this
/// tick is noticed by _controlConfirm or _controlInviteResult on the next tick.
/// </summary>
public override void control()
{
	switch (this._phase)
	{
		case PhaseEnum._LOADING:
			this._controlLoading();
			break;
		case PhaseEnum._OPEN:
			this._controlOpen();
			break;
		case PhaseEnum._STAY:
			this._controlStay();
			break;
		case PhaseEnum._CONFIRM:
			this._controlConfirm();
			break;
		case PhaseEnum._INVITE_RECEIVE:
			this._controlInviteReceive();
			break;
		case PhaseEnum._INVITE_RESULT:
			this._controlInviteResult();
			break;
		case PhaseEnum._CLOSE:
			this._controlClose();
			break;

	}

	if (_errorNotifier != null)
	{
		_errorNotifier.control();
	}

	if (_confirmWindow != null)
	{
		_confirmWindow.control();
	}
	
	base.control();
}

void _stepLoading()
{
	ResourceManager.getInstance().load(SWF_RESOURCE_PATH, null, null, false);
}

/// <summary>
/// Polls every tick until the SWF is loaded; _setup must run before _OPEN because the opening hooks
/// use the window clip it sets.
/// </summary>
void _controlLoading()
{
	string path = SWF_RESOURCE_PATH;
	
	if (ResourceManager.getInstance().isLoaded(path))
	{
		this._setup();
		this._step(PhaseEnum._OPEN);
	}
}

void _stepOpen()
{
	this._openCore();
}

void _controlOpen()
{
}

/// <summary> 表示開始時の処理 </summary>
protected override void _procStartOpen()
{
	// The window clip is attached to the parent only when opening begins, and the buttons are
	// created here rather than in _setup.
	this._parent.addChild(this._wndMc);

	this._createBtn();

	base._procStartOpen();
}

/// <summary> 表示終了時の処理 </summary>
protected override void _procEndOpen()
{
	// The idle phase is entered only after the opening has finished.
	this._step(PhaseEnum._STAY);

	base._procEndOpen();
}

void _stepStay()
{
	// do nothing
}

void _controlStay()
{
	// do nothing
}

void _stepConfirm()
{
	// 確認ダイアログ表示
	enable(false);
	// The buttons are disabled first so the window cannot be clicked while the dialog is up;
	// template 2271 receives the player's name.
	string msg = MessageManager.getInstance().getMessage(2271);
	msg = Printf.printf(msg, this._playerProfile.m_name);

	_confirmWindow = new WindowYesNoWindow(
		new WindowYesNoWindowConfig()
		.addParent(_parent)
		.addTexts(new string[] { msg})
		.addYesNoButton(1, 2));
}

void _controlConfirm()
{
	// 確認ダイアログ閉じるのを待つ
	if(_confirmWindow.m_bClosed)
	{
		// The answer is read before the dialog is released. A no re-enables the buttons and
		// returns to idle, and a yes moves on to sending.
		bool isOk = _confirmWindow.m_bWasYes;

		_confirmWindow.release();
		_confirmWindow = null;
		if (isOk)
		{
			_step(PhaseEnum._INVITE_RECEIVE);
		}
		else
		{
			enable(true);
			_step(PhaseEnum._STAY);
		}
	}
}


void _stepInviteReceive()
{
	// Input stays blocked until _cbReceive re-enables it; the inquiry id is converted to an int
	// for the request.
	InputManager.getInstance().inputEnable(false, 0); // 送信中は入力を受け付けない
	NetMediator.getInstance().request(new NetTaskTeamInvite(            
		(NetResult res) => this._cbReceive(res),
		AScomp.toInt(this._playerProfile.m_inquiryId)
		));
}

void _controlInviteReceive()
{
	
}

void _cbReceive(NetResult res)
{
	InputManager.getInstance().inputEnable(true, 0); // 入力は受け付ける
	// The reply's result code goes to a notifier that is given both outcomes as callbacks;
	// control() ticks it until one of them releases it.
	int result = AScomp.toInt(res.data["result"]);

	this._errorNotifier = new TeamReceiveErrorNotifier(
		result,
		this._parent,
		new ZnCallback.DefaultCallback(() => this._cbNotifyReceiveSuccess()),
		new ZnCallback.IntCallback((int result1) => this._cbNotifyError(result1)),
		true);
}

void _cbNotifyReceiveSuccess()
{
	// The notifier is released inside its own callback and the field is cleared, so control()
	// stops ticking it.
	this._errorNotifier.release();
	this._errorNotifier = null;

	this._step(PhaseEnum._INVITE_RESULT);
}

void _cbNotifyError(int result)
{
	// The flag is copied before release. If it is set, the window goes straight to _END without
	// the close animation; otherwise the buttons come back and the window returns to idle so the
	// user can retry.
	this._bTeamOut = this._errorNotifier.m_bTeamOut;
	this._errorNotifier.release();
	this._errorNotifier = null;

	if(_bTeamOut){
		this._step(PhaseEnum._END);
	}else{
		enable(true);
		this._step(PhaseEnum._STAY);
	}
}

void _stepInviteResult()
{
	//成功表示
	string msg = MessageManager.getInstance().getMessage(2272);
	// The success notice reuses _confirmWindow with a single close button, and template 2272
	// receives the player's name.
	msg = Printf.printf(msg, this._playerProfile.m_name);

	_confirmWindow = new WindowYesNoWindow(
		new WindowYesNoWindowConfig()
		.addParent(_parent)
		.addTexts(new string[] { msg })
		.addCloseButton(10));
}

void _controlInviteResult()
{
	// Once the success notice is dismissed, the normal close path runs and ends in _END through
	// _procEndClose.
	if (_confirmWindow.m_bClosed)
	{
		_confirmWindow.release();
		_confirmWindow = null;
		_step(PhaseEnum._CLOSE);
	}
}

protected void _stepClose()
{
	this._startCloseAnim();
}

protected void _controlClose()
{
}

/// <summary> 表示終了時の処理 </summary>
protected override void _procEndClose()
{
	// The phase becomes _END only after the close animation ends, which is when m_bClosed turns
	// true.
	this._step(PhaseEnum._END);

	base._procEndClose();
}

void _setup()
{
	// Builds the window from the loaded SWF; every display path looked up below must exist in that
	// resource.
	MovieClip wndMc = ResourceManager.getInstance().createResource("teamInvitwinMc", SWF_RESOURCE_PATH);
	this._setWndMc(wndMc);
	MovieClip baseMc = wndMc.getChildByName("baseMc") as MovieClip;

	TextControl.setText(baseMc.getChildByTree("playerNameMc.textDt"), this._playerProfile.m_name); // 名前
	// The ID line is label text 920 followed by the inquiry id.
	TextControl.setText(baseMc.getChildByTree("idMc.textDt"), MessageManager.getInstance().getMessage(920) + this._playerProfile.m_inquiryId.ToString()); // ID

	// アイコン
	CharacterIconBase icon = CharacterIconTable.GetCharacterIcon(this._playerProfile.m_characterIconId);
	// Without a matching table entry no icon is created, and the icon slot stays empty.
	if (icon != null)
	{
		this._charcterIcon = new PngImageLoader(CharacterIconTable.m_characterBigIconPath + icon.m_fileName, null);
		(baseMc.getChildByName("charaIcon_L_Null") as DisplayObjectContainer).addChild(this._charcterIcon);
	}

	TitleInfo titleInfo = PlayerProfileManager.getInstance().getTitleInfoById(this._playerProfile.m_titleId);
	// A missing title, or one with id -1, falls back to text 950.
	if (titleInfo != null && titleInfo.m_id != -1)
	{
		TextControl.setText(baseMc.getChildByTree("playerTitleMc.textDt"), titleInfo.m_title); // 称号
	}
	else
	{
		TextControl.setIdText(baseMc.getChildByTree("playerTitleMc.textDt"), 950, false, true); // 称号：なし
	}

	TextControl.setIdText(baseMc.getChildByTree("profileTextMc1.textDt"), 1788, false, true); // Lv
	TextControl.setIdText(baseMc.getChildByTree("colonMc1.textDt"), 2132, false, true); // ：
	TextControl.setText(baseMc.getChildByTree("profileNumMc1.textDt"), ZnUtils.int2zen(this._playerProfile.m_level));
	TextControl.setIdText(baseMc.getChildByTree("profileTextMc2.textDt"), 923, false, true); // 総経験値
	TextControl.setIdText(baseMc.getChildByTree("colonMc2.textDt"), 2132, false, true); // ：
	TextControl.setText(baseMc.getChildByTree("profileNumMc2.textDt"), ZnUtils.int2zen(this._playerProfile.m_exp));
	TextControl.setIdText(baseMc.getChildByTree("profileTextMc3.textDt"), 924, false, true); // 次のLvまで
	TextControl.setIdText(baseMc.getChildByTree("colonMc3.textDt"), 2132, false, true); // ：
	// The remaining experience is derived, e.g. next 1500 minus current 1200 shows 300, in
	// full-width digits.
	TextControl.setText(baseMc.getChildByTree("profileNumMc3.textDt"), ZnUtils.int2zen(this._playerProfile.m_nextExp - this._playerProfile.m_exp));
	TextControl.setIdText(baseMc.getChildByTree("profileTextMc4.textDt"), 925, false, true); // こころ
	TextControl.setIdText(baseMc.getChildByTree("colonMc4.textDt"), 2132, false, true); // ：
	TextControl.setText(baseMc.getChildByTree("profileNumMc4.textDt"), ZnUtils.int2zen(this._playerProfile.m_honor));
	TextControl.setIdText(baseMc.getChildByTree("profileTextMc5.textDt"), 53, false, true); // チームコスト
	TextControl.setIdText(baseMc.getChildByTree("colonMc5.textDt"), 2132, false, true); // ：
	// Cost is shown through template 926, filled with the current and maximum cost.
	TextControl.setText(baseMc.getChildByTree("profileNumMc5.textDt"), Printf.printf(MessageManager.getInstance().getMessage(926), this._playerProfile.m_nowCost, this._playerProfile.m_maxCost)); // 今：最大
	TextControl.setIdText(baseMc.getChildByTree("profileTextMc6.textDt"), 927, false, true); // 森の秘宝
	TextControl.setIdText(baseMc.getChildByTree("colonMc6.textDt"), 2132, false, true); // ：
	TextControl.setText(baseMc.getChildByTree("profileNumMc6.textDt"), ZnUtils.int2zen(this._playerProfile.m_gold));
}

void _createBtn()
{
	DisplayObject btn;

	// 招待
	btn = this._wndMc.getChildByTree("baseMc.decideBtn");
	TextControl.setIdText(btn.getChildByTree("textMc.textDt"), 2180, false, true);
	_inviteBtn = new ButtonBase(
		btn,
		(ButtonBase btn1, AsPoint pos) => this._cbClickInviteBtn(btn1, pos)
		);
	ButtonManager.getInstance().addButton(_inviteBtn, 0, false);

	// 戻るボタン
	btn = this._wndMc.getChildByTree("baseMc.cancelBtn");
	TextControl.setIdText(btn.getChildByTree("textMc.textDt"), 10, false, true);
	_backBtn = new ButtonBase(
		btn,
		(ButtonBase btn1, AsPoint pos) => this._cbClickBackBtn(btn1, pos)
		);
	ButtonManager.getInstance().addButton(_backBtn, 0, false);
	
	// The Android back key is bound to the back button, so it takes the same path as tapping back
	// and ends in close().
	_backkey = new AndroidBackKey(this, 0);
	_backkey.addBackKeyButton(_backBtn);	 
}

/// <summary>
/// Only starts the confirmation; nothing is sent until the dialog returns yes.
/// </summary>
void _cbClickInviteBtn(ButtonBase btn, AsPoint pos)
{
	_step(PhaseEnum._CONFIRM);
}
void _cbClickBackBtn(ButtonBase btn, AsPoint pos)
{
	close();
}



}
