/*
 * Runs the team search menu as a phase state machine. `_step` enters a phase and runs its entry
 * method, and `control()` runs the current phase's per-frame method before ticking every open
 * child window. There are three search paths: the pickup list, which is cached for a short time; a
 * slogan chosen in a sub-window; and a typed unique ID. Each path sends a network request and
 * turns off global input until its callback turns it back on. List results go to one result
 * window, which is created the first time and updated after that. A team chosen from that list, or
 * found by ID, leads to a join confirmation. Accepting the join sets `m_selectId` to
 * `MENU_ID_JOIN`.
 */
using System.Collections.Generic;
using System.Collections;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;


public class TeamSearchWindow : TeamSelectMenuWindowBase, ITeamWindowComponent
{

	// メニューID
	public const int MENU_ID_CLOSE = 0;
	public const int MENU_ID_JOIN = 1;



	/// <summary>
	/// Compared against `getNowEpochTime()` in `_isEnablePickupCache`.
	/// </summary>
	protected const int _PICKUP_RELOAD_TIME = 30;// 新着求人再読み込み時間[秒]


	// 処理段階
	protected const int _PHASE_NONE = 0;
	protected const int _PHASE_STAY = 1;
	protected const int _PHASE_PICKUP_RECEIVE = 10;
	protected const int _PHASE_INPUT_SLOGAN = 20;
	protected const int _PHASE_SLOGAN_RECEIVE = 21;
	protected const int _PHASE_INPUT_UNIQUE_ID = 30;
	protected const int _PHASE_UNIQUE_ID_RECEIVE = 31;
	protected const int _PHASE_JOIN_CONFIRM = 40;
	protected const int _PHASE_END = 100;

	// 検索方法
	public const int SEARCH_TYPE_NONE = 0;
	public const int SEARCH_TYPE_PICKUP = 1;
	public const int SEARCH_TYPE_SLOGAN = 2;


	//=========================================================
	// 値
	//=========================================================
	protected int _phase;
	protected int _nextPhase;

	// 検索用データ
	protected int _slogan;

	// 入力されたチームID
	protected string _inputTeamId;

	// 選択データ
	protected TeamBasicInfo _selectedTeamInfo;

	// データ
	protected ArrayList		_aPickupData;
	/// <summary>
	/// The epoch time at which `_aPickupData` was last fetched.
	/// </summary>
	protected int			_pickupReqTime;

	//=========================================================
	// Obj
	//=========================================================
	// サブウィンドウ
	protected TeamSearchResultWindow _resultWindow;
	protected TeamSloganChangeWindow _sloganChangeWindow;

	protected TeamInputSimple _inputSymple;
	protected TeamJoinConfirmWindow _joinConfirmWindow;
	protected TeamPopupCaptionWindow _popupCaptionWindow;
	protected WindowYesNoWindow _confirmWindow;

	// ボタン
	protected ButtonBase _backBtn;
	private AndroidBackKey _backkey;
	
	// コンストラクタ
	public TeamSearchWindow(
		DisplayObjectContainer parent,
		MovieClip backBtnMc
	)
		: base(parent, null, null)
	{
		_backBtn = new ButtonBase(backBtnMc, _cbClickBackBtn);
		ButtonManager.getInstance().addButton(_backBtn, 0, false);
		// Stays disabled until `_stepStay` calls `enable(true)` once the open animation ends.
		_backBtn.enable(false); // 初期操作は禁止

		// 戻るキー
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_backBtn);
		
		// ポップアップ用ボタン登録
		InputManager.getInstance().addMouseCallback(this, 0,
													null, null, _cbPopupUp, _cbPopupDown, 0);
	}

	public override bool m_bClosed
	{ // クローズ完了
		get
		{
			// Reports closed only when the base window, the result window and the join
			// confirmation window have all finished closing, because `close()` closes those child
			// windows too.
			bool ret = base.m_bClosed;

			// ウィンドウが全部閉じているかチェック
			if( _resultWindow != null && !_resultWindow.m_bClosed )
			{ // まだ閉じていない
				ret = false;	// ウィンドウ閉じている最中
			}
			
			if( _joinConfirmWindow != null && !_joinConfirmWindow.m_bClosed )
			{
				ret = false; // ウィンドウ閉じている最中
			}

			return ret;
			}
	}

	// 解放
	public override void release()
	{
		// Unregisters the mouse callbacks first, so no popup handler runs against windows that are
		// being released.
		InputManager.getInstance().delMouseCallback(this);

		if( _joinConfirmWindow != null )
		{
			_joinConfirmWindow.release();
			_joinConfirmWindow = null;
		}

		if (_resultWindow != null)
		{
			_resultWindow.release();
			_resultWindow = null;
		}

		if (_sloganChangeWindow != null)
		{
			_sloganChangeWindow.release();
			_sloganChangeWindow = null;
		}

		if( _inputSymple != null )
		{
			_inputSymple.release();
			_inputSymple = null;
		}

		if (_popupCaptionWindow != null)
		{
			_popupCaptionWindow.release();
			_popupCaptionWindow = null;
		}

		if( _confirmWindow != null )
		{
			_confirmWindow.release();
			_confirmWindow = null;
		}

		// ボタン
		if (_backBtn != null)
		{
			ButtonManager.getInstance().delButton(_backBtn, true);
			_backBtn = null;
		}
		_aPickupData = null;
		
		// 戻るキー
		if(_backkey != null){_backkey.release();_backkey = null;}

		base.release();
	}

	// 閉じる
	public override void close()
	{
		if( _joinConfirmWindow != null )
		{
			_joinConfirmWindow.close();
		}

		if (_resultWindow != null)
		{
			_resultWindow.close();
		}

		base.close();
	}

	// 操作有効有りか
	public override void enable(bool bEnable)
	{
		if (_resultWindow != null)
		{
			_resultWindow.enable(bEnable);
		}

		if (_backBtn != null)
		{
			_backBtn.enable(bEnable);
		}

		base.enable(bEnable);
	}

	// 処理段階設定
	protected void _step(int phase)
	{
		// Setting the current phase again does nothing. `_phase` is assigned before the entry
		// method runs, so an entry method can call `_step` itself. For example, a cache hit in
		// `_stepPickupReceive` goes straight back to STAY.
		if (_phase != phase)
		{
			_phase = phase;
			switch (_phase)
			{
			case _PHASE_STAY:
				_stepStay();
				break;
			case _PHASE_PICKUP_RECEIVE:
				_stepPickupReceive();
				break;
			case _PHASE_INPUT_SLOGAN:
				_stepInputSlogan();
				break;
			case _PHASE_SLOGAN_RECEIVE:
				_stepSloganReceive();
				break;
			case _PHASE_INPUT_UNIQUE_ID:
				_stepInputUnique();
				break;
			case _PHASE_UNIQUE_ID_RECEIVE:
				_stepUniqueReceive();
				break;
			case _PHASE_JOIN_CONFIRM:
				_stepJoinConfirm();
				break;
			}
		}
	}
	
	// 制御
	public override void control()
	{
		// The current phase is handled first; the child windows are ticked afterwards in a fixed
		// order.
		switch (_phase)
		{
		case _PHASE_STAY:
			_controlStay();
			break;
		case _PHASE_PICKUP_RECEIVE:
			_controlPickupReceive();
			break;
		case _PHASE_INPUT_SLOGAN:
			_controlInputSlogan();
			break;
		case _PHASE_SLOGAN_RECEIVE:
			_controlSloganReceive();
			break;
		case _PHASE_INPUT_UNIQUE_ID:
			_controlInputUnique();
			break;
		case _PHASE_UNIQUE_ID_RECEIVE:
			_controlUniqueReceive();
			break;
		case _PHASE_JOIN_CONFIRM:
			_controlJoinConfirm();
			break;
		}

		if( _joinConfirmWindow != null )
		{
			_joinConfirmWindow.control();
		}

		if (_resultWindow != null)
		{
			_resultWindow.control();
		}

		if (_sloganChangeWindow != null)
		{
			_sloganChangeWindow.control();
		}

		if( _inputSymple != null )
		{
			_inputSymple.control();
		}

		if( _confirmWindow != null )
		{
			_confirmWindow.control();
		}
		
		base.control();
	}

	//=========================================================
	// 設定
	//=========================================================
	// セットアップ
	protected override void _setup()
	{
		MovieClip wnd = ResourceManager.getInstance().createResource("searchMenuMc", "Team/UI_team.swf");
		_setWndMc(wnd);

		 // ウィンドウ タイトル メニュー検索
		TextControl.setIdText(wnd.getChildByTree("windowMc.textMc.textDt"), 2157, false, true);

		// Clears the slogan text beside the slogan search button.
		_setSloganSetting();
	}

	// 開く処理終了
	protected override void _procEndOpen()
	{
		// 操作段階の初期化
		_step(_PHASE_STAY);
		base._procEndOpen();
	}

	//=========================================================
	// 停止
	//=========================================================
	protected void _stepStay()
	{
		enable(true);
	}

	protected void _controlStay()
	{
		// Polls the result window each frame for a selection. Clearing the selection keeps it from
		// being handled a second time.
		if (_resultWindow != null && _resultWindow.m_bSelected)
		{ // 検索結果で選択された
			_selectedTeamInfo = _resultWindow.m_selectedTeamInfo;
			_step(_PHASE_JOIN_CONFIRM);
			_resultWindow.resetSelect();
		}
	}

	//=========================================================
	// ピックアップ
	//=========================================================
	protected void _stepPickupReceive()
	{
		// スロガン
		_setSloganSetting();
		
		// ボタン
		_setSelectButton(SEARCH_TYPE_PICKUP);

		// If the cache is still valid, the cached list is shown again and the phase returns to
		// STAY without a request.
		if (_isEnablePickupCache())
		{// キャッシュ有効か
		 // キャッシュを使って処理を終了する
			_showReceivePickupResult(_aPickupData);
			_step(_PHASE_STAY);
		}
		else
		{
			InputManager.getInstance().inputEnable(false);
			// Global input stays off until `_cbReceivePickup` runs.
			NetMediator.getInstance().request(new NetTaskTeamSearch(_cbReceivePickup));
		}
	}

	protected void _controlPickupReceive()
	{
		// 結果待ち
	}

	protected void _cbReceivePickup(NetResult res)
	{
		// 制御開始
		InputManager.getInstance().inputEnable(true);

		// 検索結果表示
		ArrayList aTeamInfo = res.data["aTeamInfo"] as ArrayList;
		_showReceivePickupResult(aTeamInfo);

		// キャッシュに保存
		_aPickupData = aTeamInfo; // 内容を参照してるだけ
		_pickupReqTime = ProfileSystem.getInstance().getNowEpochTime();
		
		// 処理終了
		_step(_PHASE_STAY);
	}

	// ピックアップ表示
	protected void _showReceivePickupResult(ArrayList aTeamHash)
	{
		// A null list shows as an empty result.
		List<TeamBasicInfo> aTeamInfo = new List<TeamBasicInfo>();
		if (aTeamHash != null)
		{
			foreach (Hashtable teamHash in aTeamHash)
			{
				TeamBasicInfo teamInfo = new TeamBasicInfo();
				teamInfo.setData(teamHash);
				aTeamInfo.Add(teamInfo);
			}
		}
		this._showReceiveResult(SEARCH_TYPE_PICKUP, aTeamInfo, 2244);
	}

	// キャッシュの有効性をチェック
	protected bool _isEnablePickupCache()
	{
		// The cache is valid only while the current time is before fetch time plus 30. For
		// example, data fetched at 1000 is reused up to 1029, and a click at 1030 requests again.
		return _aPickupData != null && ProfileSystem.getInstance().getNowEpochTime() < _pickupReqTime + _PICKUP_RELOAD_TIME;
	}

	//=========================================================
	// スローガン
	//=========================================================
	protected void _stepInputSlogan()
	{
		enable(false);
		// Reset to -1 so that closing the slogan window without a choice returns to STAY instead
		// of starting a search.
		_slogan = -1;
		// スロガンウィンドウ
		if (_sloganChangeWindow == null)
		{
			_sloganChangeWindow = new TeamSloganChangeWindow(_parent, -1, null);
		}
		_sloganChangeWindow.open();
	}

	protected void _controlInputSlogan()
	{
		if (_sloganChangeWindow.m_bClosed)
		{
			if (_sloganChangeWindow.m_bSelected)
			{ // 選択しているか
				_slogan = _sloganChangeWindow.m_selectId;
			}
			// The slogan window is released once it closes, so the next slogan search builds a new
			// one.
			_sloganChangeWindow.release();
			_sloganChangeWindow = null;
			enable(true);

			_step((_slogan != -1) ? _PHASE_SLOGAN_RECEIVE : _PHASE_STAY);
		}
	}

	protected void _stepSloganReceive()
	{
		// スロガン
		_setSloganSetting(_slogan);
		
		// ボタン
		_setSelectButton(SEARCH_TYPE_SLOGAN);

		// Global input stays off until `_cbReceiveSlogan` runs.
		InputManager.getInstance().inputEnable(false);
		// スロガンを指定して指定
		NetMediator.getInstance().request(new NetTaskTeamSearch(_cbReceiveSlogan, _slogan));
	}
	
	protected void _controlSloganReceive()
	{
		// 結果待ち
	}

	protected void _cbReceiveSlogan(NetResult res)
	{
		// 検索結果表示
		List<TeamBasicInfo> aTeamInfo = new List<TeamBasicInfo>();
		ArrayList aTeamHash = res.data["aTeamInfo"] as ArrayList;
		// Like the pickup path, a missing list shows an empty result.
		if (aTeamHash != null)
		{
			foreach (Hashtable teamHash in aTeamHash)
			{
				TeamBasicInfo teamInfo = new TeamBasicInfo();
				teamInfo.setData(teamHash);
				aTeamInfo.Add(teamInfo);
			}
		}

		// 制御開始
		InputManager.getInstance().inputEnable(true);

		this._showReceiveResult(SEARCH_TYPE_SLOGAN, aTeamInfo, 2245);
		_step(_PHASE_STAY);
	}

	//=========================================================
	// ユニーク
	//=========================================================
	protected void _stepInputUnique()
	{
		// 入力中は操作禁止
		enable(false);
		_inputSymple = new TeamInputSimple(_parent, 1, string.Empty, null, true);
	}

	protected void _controlInputUnique()
	{
		if (_inputSymple.m_bEnd)
		{ // 入力ウィンドウが終了
			bool bError = true;

			// Only non-cancelled, non-empty text starts a search. In that case the controls stay
			// disabled through the request and are enabled again by `_cbConfirm` or
			// `_cbClosedJoinConfirm`.
			if (!_inputSymple.m_bCancel && _inputSymple.m_setText != null && _inputSymple.m_setText.Length > 0)
			{ // キャンセルではない
				_inputTeamId = _inputSymple.m_setText;
				_step(_PHASE_UNIQUE_ID_RECEIVE);
				bError = false;
			}
			if (bError)
			{
				enable(true);
				_step(_PHASE_STAY);
			}
			// The input window is released after the phase change, in both outcomes.
			_inputSymple.release();
			_inputSymple = null;
		}
	}

	protected void _stepUniqueReceive()
	{
		InputManager.getInstance().inputEnable(false);
		// 求人検索 ユニークID
		NetMediator.getInstance().request(new NetTaskTeamSearch(_cbReceiveUnique, _inputTeamId));
	}

	protected void _controlUniqueReceive()
	{
		// 結果待ち
	}

	protected void _cbReceiveUnique(NetResult res)
	{
		// 制御開始
		InputManager.getInstance().inputEnable(true);

		// 検索結果取得
		ArrayList aTeamHash = res.data["aTeamInfo"] as ArrayList;
		// Only the first returned team is used. With no match, a popup with a single close button
		// is shown, and `_cbConfirm` returns to STAY.
		if (aTeamHash.Count > 0)
		{
			TeamBasicInfo teamInfo = new TeamBasicInfo();
			teamInfo.setData(aTeamHash[0] as Hashtable);
			_selectedTeamInfo = teamInfo;
			_step(_PHASE_JOIN_CONFIRM);
		}
		else
		{ // みつからない
			// ポップアップ
			var config = new WindowYesNoWindowConfig();
			config.addParent(_parent);
			config.addTexts(new int[] { 2350 });
			config.addCloseButton(10);
			config.addClosedCallback(_cbConfirm);
			_confirmWindow = new WindowYesNoWindow(config);
		}
	}

	protected void _cbConfirm(WindowYesNoWindow window)
	{
		_confirmWindow.release();
		_confirmWindow = null;
		enable(true);
		_step(_PHASE_STAY);
	}

	//=========================================================
	// 参加確認
	//=========================================================
	protected void _stepJoinConfirm()
	{
		// Controls stay disabled while the confirmation is up. They are enabled again in
		// `_cbClosedJoinConfirm`.
		enable(false);
		_joinConfirmWindow = new TeamJoinConfirmWindow(
			_parent, _cbResultedJoinConfirm, _cbClosedJoinConfirm, null);
		_joinConfirmWindow.open(
			_selectedTeamInfo,
			ProfileSystem.m_profileUser.m_team.m_teamLimitReleaseTime,
			string.Empty,
			false,
			-1);
	}

	protected void _controlJoinConfirm()
	{
	}

	// 結果通知
	protected void _cbResultedJoinConfirm(int resultId)
	{
		// Result 0 records a join and moves to END. Result 1 removes the team from the result list
		// and closes the confirmation, whose closed callback then returns to STAY. Any other
		// result is ignored.
		switch (resultId)
		{
		case 0:
			m_selectId = MENU_ID_JOIN;
			_step(_PHASE_END);
			break;
		case 1:
			if (_resultWindow != null)
			{
				_resultWindow.deleteTeam(_selectedTeamInfo);
			}
			_joinConfirmWindow.close();
			break;
		}
	}
	
	// ウィンドウ閉じた
	protected void _cbClosedJoinConfirm()
	{
		_joinConfirmWindow.release();
		_joinConfirmWindow = null;
		enable(true);
		_step(_PHASE_STAY);
	}

	//=========================================================
	// ボタン
	//=========================================================
	// ボタン作成
	protected override void _createBtn()
	{
		MovieClip baseMc = _wndMc.getChildByName("windowMc") as MovieClip;
		DisplayObject button;

		// ピックアップ
		button = baseMc.getChildByTree("menu1Btn");
		TextControl.setIdText(button.getChildByTree("textMc.textDt"), 2163, false, true);
		_addBtn(button, _cbClickSearchPickupBtn, 0);

		// 職種
		button = baseMc.getChildByTree("menu2Btn");
		TextControl.setIdText(button.getChildByTree("textMc.textDt"), 2164, false, true);
		_addBtn(button, _cbClickSearchSloganBtn, 0);

		// ユニークID
		button = baseMc.getChildByTree("menu3Btn");
		TextControl.setIdText(button.getChildByTree("textMc.textDt"), 2165, false, true);
		_addBtn(button, _cbClickSearchUniqueBtn, 0);
		
		// Clears every check mark, because no search type has been chosen yet.
		_setSelectButton(SEARCH_TYPE_NONE);
	}


	// クリック ピックアップ
	protected void _cbClickSearchPickupBtn(ButtonBase btn, AsPoint pos)
	{
		_step(_PHASE_PICKUP_RECEIVE);
	}

	// クリック 職種
	protected void _cbClickSearchSloganBtn(ButtonBase btn, AsPoint pos)
	{
		_step(_PHASE_INPUT_SLOGAN);
	}

	// クリック ユニークID
	protected void _cbClickSearchUniqueBtn(ButtonBase btn, AsPoint pos)
	{
		_step(_PHASE_INPUT_UNIQUE_ID);
	}

	// ボタン処理
	// クリック 戻る
	protected void _cbClickBackBtn(ButtonBase btn, AsPoint pos)
	{
		// Only records the menu id; nothing else happens here.
		m_selectId = MENU_ID_CLOSE;
	}

	//=========================================================
	// ユーティリティ
	//=========================================================
	// 検索結果表示
	private void _showReceiveResult(int searchType, List<TeamBasicInfo>aTeamInfo, int msgId)
	{
		// The first result creates and opens the window, and later results replace its list.
		if (_resultWindow == null)
		{
			_resultWindow = new TeamSearchResultWindow(_parent);
			_resultWindow.open(searchType, aTeamInfo, msgId);
		}
		else
		{
			_resultWindow.updateList(searchType, aTeamInfo, msgId);
		}
	}

	// スロガン設定
	private void _setSloganSetting()
	{
		_setSloganSetting(-1);
	}

	// スロガン設定
	private void _setSloganSetting(int slogan)
	{
		string slogantext = string.Empty;
		// -1 shows an empty slogan label.
		if (slogan != -1)
		{ // 意志の有るIDなら
			slogantext = TeamUtils.getSloganTypeString(slogan);
		}

		// スロガンTypeの設定
		TextControl.setText(
			_wndMc.getChildByTree("windowMc.menu2Btn.searchTextMc.textDt"),
			slogantext);
	}

	// ボタンの選択状態設定
	private void _setSelectButton(int searchType)
	{
		MovieClip checkMc = _wndMc.getChildByTree("windowMc.menu1Btn.checkIconMc") as MovieClip;
		checkMc.visible = (searchType == SEARCH_TYPE_PICKUP);

		checkMc = _wndMc.getChildByTree("windowMc.menu2Btn.checkIconMc") as MovieClip;
		checkMc.visible = (searchType == SEARCH_TYPE_SLOGAN);

		checkMc = _wndMc.getChildByTree("windowMc.menu3Btn.checkIconMc") as MovieClip;
		// The unique ID button's check icon is hidden for every search type.
		checkMc.visible = false;
	}

	// コールバック ポップアップ キャプション
	private bool _cbPopupDown(CEvent e)
	{
		AsPoint pos = InputManager.getInstance().getPoint();
		// The popup opens only while the menu is enabled, the pointer is not over a registered
		// button, and the phase is STAY.
		if(_bEnable
		&& ! ButtonManager.getInstance().m_bOnButton
		&& _phase == _PHASE_STAY)
		{
			int checkId = -1;
			float posX = 0;
			float posY = 0;
			MovieClip wnd;
			Rectangle rect;
			// The three details buttons are tested in order, so if bounds overlap the last match
			// wins. The popup is anchored at that button's top-right corner.
			wnd = _wndMc.getChildByTree("windowMc.Details1Btn") as MovieClip;
			rect = wnd.getBounds(wnd.stage);
			if (rect.contains(pos.x, pos.y))
			{
				checkId = 1;
				posX = rect.right;
				posY = rect.top;
			}
			wnd = _wndMc.getChildByTree("windowMc.Details2Btn") as MovieClip;
			rect = wnd.getBounds(wnd.stage);
			if (rect.contains(pos.x, pos.y))
			{
				checkId = 2;
				posX = rect.right;
				posY = rect.top;
			}
			wnd = _wndMc.getChildByTree("windowMc.Details3Btn") as MovieClip;
			rect = wnd.getBounds(wnd.stage);
			if (rect.contains(pos.x, pos.y))
			{
				checkId = 3;
				posX = rect.right;
				posY = rect.top;
			}
			if (checkId != -1)
			{
				if (_popupCaptionWindow == null)
				{
					_popupCaptionWindow = new TeamPopupCaptionWindow(ProcessMain.getInstance().getPriority(1));
				}
				_popupCaptionWindow.setCaption(checkId);
				_popupCaptionWindow.setPos(posX, posY);
				// The result window is disabled while the caption shows, and returning true marks
				// the press as handled.
				if (_resultWindow != null)
				{
					_resultWindow.enable(false);
				}
				return true;
			}
		}
		return false;
	} 
	
	// コールバック ポップアップ キャプション
	private bool _cbPopupUp(CEvent e)
	{
		// Release closes any open caption and re-enables the result window; it returns false when
		// no caption was showing.
		if (_popupCaptionWindow != null)
			{
				_popupCaptionWindow.release();
				_popupCaptionWindow = null;
				
			 	if (_resultWindow != null)
				{
					_resultWindow.enable(true);
				}
				return true;
			}
		return false;
	} 
}
