/*
 * Runs a timed MVP announcement screen, driven step by step through a phase state machine. open()
 * starts loading the assets and sound effects. The owner then calls control() every frame: each
 * phase polls for its exit condition, usually a timeline label on _baseMc, and calls _step(),
 * which sets the new phase and runs that phase's entry action. One popup is shown per queued owned
 * MVP, then the full MVP list, and the close button leads to the out animation. m_bClosed becomes
 * true at the end, and release() frees the display objects.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using pumpkin.display;

public class TeamMvpAnnounceCaption : MovieClip, ITeamWindowComponent
{
	private const string _CONFETTI_RESOURCE_PATH = "Caption/CaptionConfetti.swf";
	private const string _USER_INTERFACE_PATH = "UserInterface/UI_MessageWindow.swf";

	private const string _MCLABEL_WINDOW2 = "window2";
	private const string _MCLABEL_TITLE = "title";
	/// <summary>
	/// Both files must finish loading in LOAD before _setup can build anything in OPEN.
	/// </summary>
	private readonly ArrayList _A_RESOURCE_PATH = new ArrayList() {_CONFETTI_RESOURCE_PATH, _USER_INTERFACE_PATH};
	/// <summary>
	/// Loaded in _stepLoad; 104 is played once in PLAY_SE and 103 once for each popup.
	/// </summary>
	private readonly List<int> _A_SOUND_RESOURCE_SE = new List<int>() {104, 103};

	/// <summary>
	/// Starts at NONE, the enum default, so open() starts the flow only once.
	/// </summary>
	private _PHASE _phase;
	private ButtonManager _buttonManager;
	private DisplayObjectContainer _parent;
	private MovieClip _baseMc;
	private MovieClip _confettiMc;
	private CharaWnd _congraturationMessageWindow;
	private ButtonBase _closeBtn;
	private TeamMvpScrollView _scrollView;
	private float _itemMcHeight;
	private List<TeamMvpInfoDetail> _aMvpInfo;
	/// <summary>
	/// MVP taken off the queue by the current popup, kept so the message phase can put its name
	/// into the text.
	/// </summary>
	private TeamMvpParam _dispMvpParm;
	/// <summary>
	/// Each popup dequeues one entry; when this is empty the flow goes straight to the list.
	/// </summary>
	private Queue<TeamMvpParam> _aOwnedMvpQueue;
	private TeamMvpManager _mvpManager;
	/// <summary>
	/// Set only by _stepClose; owners poll m_bClosed to know the screen has finished.
	/// </summary>
	private bool _bClosed;
	/// <summary>
	/// Never cleared, so the confetti clip is added and played at most once, though both the popup
	/// and list phases ask for it.
	/// </summary>
	private bool _bPlayingConffeti;

	private enum _PHASE
	{
		NONE,
		LOAD,
		OPEN,
		PLAY_SE,
		MVP_POPUP,
		MVP_POPUP_MSG,
		MVP_POPUP_CLOSE,
		MVP_LIST_OPEN,
		MVP_LIST_STAY,
		OUT,
		CLOSE,
	}

	public bool m_bClosed
	{
		get
		{
			return _bClosed;
		}
	}

	public TeamMvpAnnounceCaption(ButtonManager buttonManager, DisplayObjectContainer parent, List<TeamMvpInfoDetail> aMvpInfo,
	                              List<int> aOwnedMvpId, TeamMvpManager mvpManager)
	{
		_buttonManager = buttonManager;
		_parent = parent;
		_aMvpInfo = aMvpInfo;
		_mvpManager = mvpManager;
		// A null id list gives an empty queue, so no popups are shown. Ids the manager cannot
		// resolve are dropped, so the queue may be shorter than aOwnedMvpId.
		_aOwnedMvpQueue = aOwnedMvpId == null ? new Queue<TeamMvpParam>() : new Queue<TeamMvpParam>(_mvpManager.getTeamMvpParmList(aOwnedMvpId));
	}

	/// <summary>
	/// Runs on entering OPEN, after loading. It builds the base clip, confetti clip, close button
	/// and scroll view, and leaves the button and list disabled until MVP_LIST_STAY.
	/// </summary>
	private void _setup()
	{
		_baseMc = ResourceManager.getInstance().createResource("mvpAnnounceMc", "Team/UI_team.swf");
		_parent.addChild(_baseMc);

		_confettiMc = ResourceManager.getInstance().createResource("confettiMc", _CONFETTI_RESOURCE_PATH);

		DisplayObject cancelBtnMc = _baseMc.getChildByTree("windowMc.cancelBtn");
		TextControl.setIdText(cancelBtnMc.getChildByTree("textMc.textDt"), 10, false, true);

		_closeBtn = new ButtonBase(cancelBtnMc, new ZnCallback.ButtonCallback(_cbClickCloseBtn));
		_buttonManager.addButton(_closeBtn, 0, false);

		// 最初は表示しておいて迫力を出す
		_closeBtn.enable(false);

		// With no MVP info at all, the window text is replaced by message 2282.
		if (_aMvpInfo.Count <= 0) {
			TextControl.setIdText(_baseMc.getChildByTree("windowMc.textMc.textDt"), 2282, false, true);
		}

		// A row instance is created only to measure its height, which every scroll item later uses
		// as its scroll size.
		MovieClip item = ResourceManager.getInstance().createResource("questMVPBtnMc", "Team/UI_team.swf");
		_itemMcHeight = item.height;

		_scrollView = new TeamMvpScrollView(_baseMc.getChildByTree("windowMc.listMc") as MovieClip, _buttonManager.m_inputLevel);
		_scrollView.enable(false);
	}


	/// <summary>
	/// Calls made after the flow has started are ignored.
	/// </summary>
	public void open()
	{
		if (_phase == _PHASE.NONE) {
			_step(_PHASE.LOAD);
		}
	}

	public void release()
	{
		// The button is removed from the manager before its own release.
		if (_closeBtn != null) {
			_buttonManager.delButton(_closeBtn, true);
			_closeBtn.release();
			_closeBtn = null;
		}

		if (_confettiMc != null) {
			ZnUtils.removeParent(_confettiMc);
			_confettiMc = null;
		}

		if (_congraturationMessageWindow != null) {
			_congraturationMessageWindow.release();
			_congraturationMessageWindow = null;
		}

		if (_scrollView != null) {
			_scrollView.release();
			_scrollView = null;
		}

		if (_baseMc != null) {
			ZnUtils.removeParent(_baseMc);
			_baseMc = null;
		}

		_buttonManager = null;
	}

	public void enable(bool bEnable)
	{
		if (_closeBtn != null) {
			_closeBtn.enable(bEnable);
		}

		if (_scrollView != null) {
			_scrollView.enable(bEnable);
		}
	}

	/// <summary>
	/// Can be called in any phase. An open message window is closed and the list released, then the
	/// phase jumps to CLOSE without playing the out animation. release() is still needed to free
	/// the clips.
	/// </summary>
	public void close()
	{
		if (_phase == _PHASE.MVP_POPUP_MSG) {
			_congraturationMessageWindow.close(null);
		}

		if (_scrollView != null) {
			_scrollView.release();
			_scrollView = null;
		}

		_step(_PHASE.CLOSE);
	}

	/// <summary>
	/// The phase is assigned before the entry action runs, so close() and control() already see the
	/// new phase.
	/// </summary>
	private void _step(_PHASE phase)
	{
		_phase = phase;

		switch (_phase) {
			case _PHASE.NONE:
				break;
			case _PHASE.LOAD:
				_stepLoad();
				break;
			case _PHASE.OPEN:
				_stepOpen();
				break;
			case _PHASE.PLAY_SE:
				_stepPlaySe();
				break;
			case _PHASE.MVP_POPUP:
				_stepMvpPopup();
				break;
			case _PHASE.MVP_POPUP_MSG:
				_stepMvpPopupMessage();
				break;
			case _PHASE.MVP_POPUP_CLOSE:
				_stepMvpPopupClose();
				break;
			case _PHASE.MVP_LIST_OPEN:
				_stepMvpListOpen();
				break;
			case _PHASE.MVP_LIST_STAY:
				_stepMvpListStay();
				break;
			case _PHASE.OUT:
				_stepOut();
				break;
			case _PHASE.CLOSE:
				_stepClose();
				break;
		}
	}

	/// <summary>
	/// Per-frame driver. After the phase polling, the scroll view and any message window get their
	/// own per-frame update.
	/// </summary>
	public void control()
	{
		switch (_phase) {
			case _PHASE.NONE:
				break;
			case _PHASE.LOAD:
				_controlLoad();
				break;
			case _PHASE.OPEN:
				_controlOpen();
				break;
			case _PHASE.PLAY_SE:
				_controlPlaySe();
				break;
			case _PHASE.MVP_POPUP:
				_controlPopup();
				break;
			case _PHASE.MVP_POPUP_MSG:
				_controlMvpPopupMessage();
				break;
			case _PHASE.MVP_POPUP_CLOSE:
				_controlMvpPopupClose();
				break;
			case _PHASE.MVP_LIST_OPEN:
				_controlMvpListOpen();
				break;
			case _PHASE.MVP_LIST_STAY:
				_controlMvpListStay();
				break;
			case _PHASE.OUT:
				_controlOut();
				break;
			case _PHASE.CLOSE:
				_controlClose();
				break;
		}

		if (_scrollView != null) {
			_scrollView.control();
		}

		if (_congraturationMessageWindow != null) {
			_congraturationMessageWindow.control();
		}
	}

	// 素材のload
	private void _stepLoad()
	{
		ResourceManager.getInstance().loadArray(_A_RESOURCE_PATH);

		foreach (int seId in _A_SOUND_RESOURCE_SE) {
			AsSoundManager.getInstance().loadSeResource(seId, false);
		}
	}

	private void _controlLoad()
	{
		// Waits until both the resource loader and the sound loader report done.
		if (ResourceManager.getInstance().isLoaded(string.Empty) && AsSoundManager.getInstance().isLoaded()) {
			_step(_PHASE.OPEN);
		}
	}

	// mvpをぽいっと見せる
	private void _stepOpen()
	{
		_setup();
		ZnUtils.playLabel(_baseMc, "in");
	}

	private void _controlOpen()
	{
		// OPEN lasts until the "in" timeline reaches the title label.
		if (_baseMc.currentLabel == _MCLABEL_TITLE) {
			_step(_PHASE.PLAY_SE);
		}
	}

	// SEの再生
	private void _stepPlaySe()
	{
		AsSoundManager.getInstance().playSe(104, 1.0f, 2, 0);
	}

	private void _controlPlaySe()
	{
		// At "stay" the flow branches: any queued owned MVP gets popups, otherwise the list opens
		// directly.
		if (_baseMc.currentLabel == "stay") {
			if (_aOwnedMvpQueue.Count > 0) {
				_step(_PHASE.MVP_POPUP);
			} else {
				_step(_PHASE.MVP_LIST_OPEN);
			}
		}
	}

	// mvpの取得報告
	private void _stepMvpPopup()
	{
		// Dequeue is safe here because both callers enter this phase only when Count > 0.
		_dispMvpParm = _aOwnedMvpQueue.Dequeue();
		_setText(_dispMvpParm);
		ZnUtils.playLabel(_baseMc, "window");
		_playConfetti();
		AsSoundManager.getInstance().playSe(103, 1.0f, 2, 0);
	}

	private void _controlPopup()
	{
		// The message window opens only once the "window" timeline reaches "stay2".
		if (_baseMc.currentLabel == "stay2") {
			_step(_PHASE.MVP_POPUP_MSG);
		}
	}

	// 祝福のおしらせ
	private void _stepMvpPopupMessage()
	{
		// Message 2286 is formatted with the popped MVP's name.
		string message = MessageManager.getInstance().getMessage(2286);
		message = Printf.printf(message, _dispMvpParm.m_name);
		_congraturationMessageWindow = new CharaWnd(0, 745, _buttonManager);
		_congraturationMessageWindow.setParentAndPos(_baseMc, new AsPoint(AScomp.toFloat(CharaWnd.LARGE_R_CENTER_W), AScomp.toFloat(568)));
		// The decide callback is the only way out of this phase, since _controlMvpPopupMessage
		// does nothing.
		_congraturationMessageWindow.setMessage(new ArrayList() {message}, 2, new ZnCallback.CharWndCallback(_cbMessageWindowDecide), false);
	}

	private void _controlMvpPopupMessage()
	{
	}

	// 祝福のおしらせを閉じる
	private void _stepMvpPopupClose()
	{
		// The "out" timeline plays while the window closes; the window object is released only
		// later, in control.
		ZnUtils.playLabel(_baseMc, "out");
		_congraturationMessageWindow.close(null);
	}

	private void _controlMvpPopupClose()
	{
		// At "window2" the window is freed and the queue checked again. For example, two owned
		// MVPs give popup, close, popup, close, then the list.
		if (_baseMc.currentLabel == _MCLABEL_WINDOW2) {
			_congraturationMessageWindow.release();
			_congraturationMessageWindow = null;

			if (_aOwnedMvpQueue.Count > 0) {
				_step(_PHASE.MVP_POPUP);
			} else {
				_step(_PHASE.MVP_LIST_OPEN);
			}
		}
	}

	// mvp一覧
	private void _stepMvpListOpen()
	{
		// The confetti plays here only if no popup already started it.
		ZnUtils.playLabel(_baseMc, "list");
		_playConfetti();
		_createScrollViewList();
	}

	private void _controlMvpListOpen()
	{
		// List input stays disabled until "stay3" is reached.
		if (_baseMc.currentLabel == "stay3") {
			_step(_PHASE.MVP_LIST_STAY);
		}
	}

	private void _stepMvpListStay()
	{
		// This is the only place the list and close button become usable.
		_scrollView.enable(true);
		_closeBtn.enable(true);
	}

	private void _controlMvpListStay()
	{
	}

	// 閉じる
	private void _stepOut()
	{
		// Input is disabled first so the close button and list cannot act again while "out2"
		// plays.
		enable(false);
		ZnUtils.playLabel(_baseMc, "out2");

		// sequenceで作ったswfのため、再生終了と同時にremoveしてあげる
		if (_confettiMc != null) {
			ZnUtils.removeParent(_confettiMc);
			_confettiMc = null;
		}
	}

	private void _controlOut()
	{
		// The closed flag is set only after the timeline reaches "end".
		if (_baseMc.currentLabel == "end") {
			_step(_PHASE.CLOSE);
		}
	}

	private void _stepClose()
	{
		_bClosed = true;
	}

	private void _controlClose()
	{
	}

	// 共用
	private void _setText(TeamMvpParam mvpParm)
	{
		// Message 2285 is formatted with the player's own profile name. The popped MVP's name goes
		// into the name clip, which is then recentred.
		string message = MessageManager.getInstance().getMessage(2285);
		message = Printf.printf(message, ProfileSystem.m_profileUser.m_name);
		MovieClip mvpNameMc = _baseMc.getChildByTree("baseMc.mvpNameMc") as MovieClip;
		TextControl.setText(mvpNameMc.getChildByTree("textMc.textDt"), mvpParm.m_name);
		TextControl.setText(_baseMc.getChildByTree("baseMc.nameMc.textDt"), message);

		MovieClip iconMc = mvpNameMc.getChildByName("iconMc") as MovieClip;
		MovieClip textMc = mvpNameMc.getChildByName("textMc") as MovieClip;
		_adjustPosition(iconMc, textMc);
	}

	private void _adjustPosition(DisplayObjectContainer iconMc, DisplayObjectContainer textMc)
	{
		// The text clip is shifted so its global midpoint sits at x 512, and the icon is placed
		// just to its left. For example, global x 300, local x 100 and width 200 give a shift of
		// 212 and a new local x of 212 − 100 = 112, with the icon at 112 − icon width.
		float textMcX = textMc.localToGlobal(new AsPoint().v).x;
		float distToCenter = 512f - textMcX;
		float textMcTargetX = textMc.x + distToCenter - textMc.width / 2;
		textMc.x = textMcTargetX;
		iconMc.x = textMcTargetX - iconMc.width;
	}

	private void _createScrollViewList()
	{
		// Every MVP the manager knows is listed, not only owned ones; each row looks up its own
		// owner in _aMvpInfo.
		_scrollView.reset();
		List<TeamMvpParam> aTeamMvpParam = _mvpManager.m_aTeamMvpParm;
		aTeamMvpParam.ForEach(
			(TeamMvpParam mvpParm) => {
			TeamMvpScrollItem item = new TeamMvpScrollItem(_buttonManager, _itemMcHeight, mvpParm, _aMvpInfo, _scrollView.m_mask);
			_scrollView.addItem(item);
		});
	}

	/// <summary>
	/// The confetti is added to _parent, not _baseMc, so it lives outside the window clip.
	/// </summary>
	private void _playConfetti()
	{
		if (!_bPlayingConffeti) {
			_bPlayingConffeti = true;
			_parent.addChild(_confettiMc);
			_confettiMc.play();
		}
	}

	// closeをクリック
	private void _cbClickCloseBtn(ButtonBase btn, AsPoint pos)
	{
		// This is the only path into OUT.
		_step(_PHASE.OUT);
	}

	private void _cbMessageWindowDecide(CharaWnd charWnd)
	{
		// Fires when the congratulation message is confirmed, moving on to MVP_POPUP_CLOSE.
		_step(_PHASE.MVP_POPUP_CLOSE);
	}
}
