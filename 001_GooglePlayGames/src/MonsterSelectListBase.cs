/*
 * Drives a scrolling monster list: it builds the window, splits the displayed monsters into rows
 * of several slots and keeps track of which monsters are selected. construct reads the resource
 * names and the saved sort, counts the slots per row from a sample row clip, builds the window in
 * _setup, and only then hands the list clip to the scroll base. setMonsterList creates the rows
 * empty. When a row scrolls into view, _cbItemInRange lends it a clip from the pool in _aItemMc
 * and fills its slots, and _cbItemOutRange returns that clip to the pool. A tap opens the shortcut
 * menu, whose choice either changes the selection or opens the status window. _phase is switched
 * through _setPhase and polled in control, and it tracks which sub window is active.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using pumpkin.display;
using pumpkin.text;
using pumpkin.events;
using pumpkin.geom;

//======================================
// モンスター選択リストの基本クラス
// 描画ツールを肥大化させない為にデータをここに持たせる
//======================================
public class MonsterSelectListBase : ScrollViewBase
{
	public static string SWF_NAME			= "UserInterface/UI_CommonMonsList.swf";

	// 描画切り替えフェーズ
	protected const int _PHASE_NONE					= 0;
	protected const int _PHASE_LOADING				= 1;
	protected const int _PHASE_STAY					= 2;
	protected const int _PHASE_SORT_SELECT			= 10;
	protected const int _PHASE_FILTER				= 11;
	protected const int _PHASE_STATUS				= 20;
	
	protected const int _SELECT_MODE_SWITCH	= 1;	// ON/OFFの切り替え 複数選択可
	protected const int _SELECT_MODE_TOGGLE	= 2;	// ON/OFFのトグル   一つのみ選択可

	/// <summary>
	/// Number of row clips created at once when the pool in _aItemMc runs dry.
	/// </summary>
	protected const int _CREATE_MC_NUM				= 5;

	protected const int _BUTTON_SORT				= 0;

	// リスト関係のリソース名
	protected string _listSymbolName;
	protected string _itemSymbolName;
	protected string _listInstanceName;
	protected string _sortBtnInstanceName;
	// ソート情報管理プロファイル
	protected int _sortSetting;

	
	/// <summary>
	/// Read from the saved setting in construct and passed to each row, so the row's extra status
	/// line matches the current sort.
	/// </summary>
	protected int			_sortId;
	protected int			_phase;
	protected int			_mode = _SELECT_MODE_SWITCH;

	// 表示中のモンスター一覧
	protected ArrayList		_aDispMons;
	// 選択されているモンスター一覧
	protected ArrayList		_aSelectMons;
	// 選んだモンスター
	protected ProfileMonster _touchMonster;
	// 選んだ時のコールバック
	protected ZnCallback.DefaultCallback	_cbSelect;

	protected DisplayObjectContainer _parent;
	// ウィンドウのパス
	protected MovieClip				_wndMc;
	
	// アイテム記録用
	protected ArrayList				_aItemMc;
	
	// ソートボタン
	protected MovieClip				_sortMc;

	// ボタン用アイテム
	protected ArrayList				_aButton;

	/// <summary>
	/// Height of one row clip, measured once from a sample clip in construct.
	/// </summary>
	protected float					_itemHeight;
	// 1リスト内に保存するモンスター情報の数
	protected int					_itemMonsterNum;
	protected float					_topMargin;
	protected float					_bottomMargin;

	// ショートカットメニューサブウインドウ
	protected MonsterShortCutMenu	_shortCutMenu;
	// 並び替えウィンドウ
	protected MonsterSortWindow		_sortWindow;		
	// モンスターステータスウィンドウ
	protected MonsterStatusWindow	_statusWindow;

	// GD化可能か
	protected bool _bEnableGrandMenu		= true;
	// 編成入り回避可能か
	protected bool _bEnablePartyIcon		= true;
	// 作戦設定可能か
	protected bool _bEnableStrategyButton	= true;
	// 種配合可能か
	protected bool _bEnableSeedButton		= true;
	// 名前変更可能か
	protected bool _bChangeName				= true;
	// 装備変更可能か
	protected bool _bEquipChange			= true;
			
	//==============
	// 継承用関数
	//==============
	public MonsterSelectListBase() {}
	public MonsterSelectListBase(
		DisplayObjectContainer			parent,
		ZnCallback.DefaultCallback		cbSelect = null,
		int								cbtType  = 0
	) {
		construct(parent, cbSelect, cbtType);
	}
	public static ArrayList getSwfPath() {
		ArrayList	a = new ArrayList();
		a.Add(SWF_NAME);
		a.AddRange(MCMonsterIconProf.getSwfPath());
		a.Add(EffectPinch.getSwfPath());
		return a;
	}

	/// <summary>
	/// Both getters return a shallow copy, so callers can't reorder the list's own arrays through
	/// them.
	/// </summary>
	public ArrayList m_aDispMons { get{ return _aDispMons.Clone() as ArrayList; } }
	public ArrayList m_aSelectMons { get{ return _aSelectMons.Clone() as ArrayList; } }
	public bool m_bEquipChange { get { return _bEquipChange; } set { _bEquipChange = value; } }

	public virtual void construct(
		DisplayObjectContainer			parent,
		ZnCallback.DefaultCallback		cbSelect = null,
		int								cbtType  = 0
	) {
		_parent				= parent;
		_cbSelect			= cbSelect;
		
		_phase				= _PHASE_STAY;

		_aDispMons			= new ArrayList();
		_aSelectMons		= new ArrayList();
		
		_aItemMc			= new ArrayList();
		
		_aButton			= new ArrayList();
		
		// _sortSetting, and the symbol and instance names read below, must already be assigned
		// when construct runs, since everything here is created from them.
		_sortId				= SavedSetting.getInstance().getSort(_sortSetting);
		
		// The sample clip is only measured: its height becomes the row height, and its slot
		// children are counted.
		MovieClip			item		= ResourceManager.getInstance().createResource(_itemSymbolName, SWF_NAME);
		_itemHeight			= item.height;

		_itemMonsterNum		= 0;
		// Probes monster1Mc, monster2Mc and so on, stopping at the first missing name and counting
		// at most ten; a clip with four slots gives _itemMonsterNum 4.
		for (int i = 0; i < _PHASE_SORT_SELECT; i++) {
			if ((item.getChildByName(MonsterSelectItemBase.getMonsterInfoMcName(i)) == null)) {
				break;
			}
			_itemMonsterNum++;
		}
		
		// _setup must run first because it creates _wndMc, from which the scroll area is taken.
		_setup();
		
		// スクロールコンポーネント設定
		base.construct(_wndMc.getChildByTree(_listInstanceName), null, null, _cbTouchMonster, cbtType);
	}

	public override void release() {
		base.release();

		_parent			= null;
		_cbSelect		= null;
		
		_aDispMons		= null;
		_aSelectMons	= null;

		// Pooled row clips are detached from whatever parent they still have.
		if (_aItemMc != null) {
			foreach (MovieClip item in _aItemMc) {
				if (item.parent != null) {
					item.parent.removeChild(item);
				}
			}
			_aItemMc		= null;
		}
		
		if ((_wndMc != null) && (_wndMc.parent != null)) {
			_wndMc.parent.removeChild(_wndMc);
		}
		_wndMc			= null;

		foreach (ButtonBase button in _aButton) {
			ButtonManager.getInstance().delButton(button, true);
		}
		_aButton		= null;

		if (_shortCutMenu != null) {
			_shortCutMenu.release();
			_shortCutMenu = null;
		}
		
		if (_sortWindow != null) {
			_sortWindow.release();
			_sortWindow = null;
		}
		
		if (_statusWindow != null) {
			_statusWindow.removeEventListener("APPEVENT_WND_END_CLOSE", _onEndCloseStatusWnd);
			_statusWindow.release();
			_statusWindow = null;
		}
	}
	
	/// <summary>
	/// Buttons follow the list's enabled state, so the sort button is off while a sub window is
	/// open.
	/// </summary>
	public override void enable(bool bEnable)
	{
		base.enable(bEnable);
		
		foreach (ButtonBase button in _aButton) {
			button.enable(bEnable);
		}
	}

	// 所持情報を元にリスト表示
	public virtual void setMonsterList(ArrayList aMonster, bool bSort)
	{
		// アイテムを一度全部追加
		foreach (ScrollViewItemBase scrollItem in _aItem) {
			// Each existing row's clip is moved into the pool before reset, so the rows built
			// below can reuse it.
			MonsterSelectItemBase	item = scrollItem as MonsterSelectItemBase;
			if ((item != null) && (item.m_itemMc != null)) {
				_aItemMc.Add(item.m_itemMc);
			}
		}
		reset();
		
		// Passing false keeps the caller's order, as when the list is refreshed after the status
		// window closes.
		if (bSort) {
			_aDispMons	= _sortMonster(aMonster, _sortId);
		}
		else {
			_aDispMons	= aMonster;
		}

		// The top margin is added before the first row; a row built with index i reports m_index
		// i+1, and _cbItemInRange uses that value as the position in _aItem.
		_addItem(new ScrollViewMargin(_topMargin));
		
		// Rows needed is the monster count divided by the slots per row, rounded up: 10 monsters
		// at 4 per row gives 3 rows, the last with two empty slots; with no slots found, no rows
		// are made.
		int	max =   _itemMonsterNum > 0 ?
					AScomp.toInt(Mathf.Ceil(AScomp.toFloat(_aDispMons.Count)/AScomp.toFloat(_itemMonsterNum))) :
					0;
		for (int i = 0; i < max; i++) {
			_createItem(i);
		}
		
		_addItem(new ScrollViewMargin(_bottomMargin));
	}

	// 表示中の全モンスター選択/解除
	public void selectAll(bool bSelect)
	{
		// Select-all does nothing in toggle mode, where only one monster can be selected.
		if (_mode == _SELECT_MODE_TOGGLE) {
			return;
		}
		
		if (bSelect) {
			ArrayList	aSelect = new ArrayList();
			foreach (ProfileMonster profMons in _aDispMons) {
				if (_checkSelect(profMons) == false) {
					continue;
				}
				aSelect.Add(profMons);
			}
			
			// 並びを保持して結合
			ArrayList	aSelectMons = new ArrayList();
			aSelectMons.AddRange(_aSelectMons);
			// Newly eligible monsters are appended after the current selection, skipping any whose
			// m_uniqId is already there, so existing selection numbers don't change: with A
			// selected and A, B, C shown, the result is A, B, C.
			foreach (ProfileMonster profMons in aSelect) {
				bool	bAdd = true;
				foreach (ProfileMonster prof in _aSelectMons) {
					if (profMons.m_uniqId == prof.m_uniqId) {
						bAdd = false;
						break;
					}
				}
				if (bAdd) {
					aSelectMons.Add(profMons);
				}
			}
			_aSelectMons = aSelectMons;
		}
		else {
			_aSelectMons.Clear();
		}

		// 選択を表示に反映
		_updateSelectStatus();
		
		if (_cbSelect != null) {
			_cbSelect();
		}
	}

	// フェーズのセット
	protected virtual void _setPhase(int phase)
	{
		// The step method runs only when the phase actually changes; _PHASE_NONE and
		// _PHASE_LOADING have no step.
		if (_phase != phase) {
			_phase = phase;

			switch (_phase) {
			case _PHASE_STAY		: _stepStay();			break;
			case _PHASE_SORT_SELECT	: _stepSortSelect();	break;
			case _PHASE_STATUS		: _stepStatus();		break;
			case _PHASE_FILTER		: _stepFilter();		break;
			}
		}
	}

	public override void control()
	{
		// Each frame runs the current phase's handler, then the open sub windows, and the scroll
		// base last.
		switch (_phase) {
			case _PHASE_STAY		: _controlStay();			break;
			case _PHASE_SORT_SELECT	: _controlSortSelect();		break;
			case _PHASE_STATUS		: _controlStatus();			break;
			case _PHASE_FILTER		: _controlFilter();			break;
		}
		if (_shortCutMenu != null) {
			_shortCutMenu.control();
		}
		if (_statusWindow != null) {
			_statusWindow.control();
		}

		base.control();
	}

	//-------------
	// 表示制御
	//-------------
	// -------------------
	// 待機状態
	protected void _stepStay()
	{
		enable(true);
	}
	
	protected void _controlStay()
	{
	}

	// -------------------
	// 並び替え選択画面表示
	protected void _stepSortSelect()
	{
	}
	
	protected void _controlSortSelect()
	{
		// A valid choice is saved for this list's sort setting, and the shown monsters are
		// re-sorted at once; a choice of -1 changes nothing.
		if (_sortWindow.m_bSelected) {
			if (_sortWindow.m_selectId != -1) {
				_sortId = _sortWindow.m_selectId;
				SavedSetting.getInstance().setSort(_sortSetting, _sortId);
				_updateSortName();
				setMonsterList(_aDispMons, true);
			}
		}
		// The sort window is released only after it reports closed, which also returns the list to
		// the stay phase, where it is enabled again.
		if (_sortWindow.m_bClose) {
			_endCloseSortWnd();
		}
	}

	// 並び替え画面表示
	protected virtual void _openSortWindow()
	{
		// The list and its buttons stay disabled while the sort window is open; _stepStay enables
		// them again.
		enable(false);
		_sortWindow = new MonsterSortWindow(ProcessMain.getInstance().getPriority(1));
		_sortWindow.open();
		_setPhase(_PHASE_SORT_SELECT);
	}

	protected virtual void _endCloseSortWnd()
	{
		_sortWindow.release();
		_sortWindow = null;
		_setPhase(_PHASE_STAY);
	}
	
	// -------------------
	// モンスターステータス表示
	protected void _stepStatus()
	{
	}
	
	protected void _controlStatus()
	{
	}
	
	protected virtual void _openStatusWindow(ProfileMonster profMons)
	{
		enable(false);
		_statusWindow = new MonsterStatusWindow(ProcessMain.getInstance().getPriority(1));
		_statusWindow.addEventListener("APPEVENT_WND_END_CLOSE", _onEndCloseStatusWnd);
		// The status window receives the whole displayed list as a typed List, together with the
		// feature flags.
		_statusWindow.open(
						profMons,
						_bEnableGrandMenu,
						_bEnablePartyIcon,
						_bEnableStrategyButton,
						_bEnableSeedButton,
						new List<ProfileMonster>((ProfileMonster[])_aDispMons.ToArray(typeof(ProfileMonster))),
						_bChangeName,
						_bEquipChange,
						true
		);
		
		_setPhase(_PHASE_STATUS);
	}

	protected virtual void _onEndCloseStatusWnd(CEvent cevent)
	{
		// setMonsterList rebuilds all rows, so the scroll position is saved here and written back
		// after the rebuild.
		float	scrollPos = _calcTouchScroll.m_scrollPos;
		_updateStatus();
		setMonsterList(_aDispMons, false);
		_calcTouchScroll.m_scrollPos = scrollPos;
		
		_statusWindow.removeEventListener("APPEVENT_WND_END_CLOSE", _onEndCloseStatusWnd);
		_statusWindow.release();
		_statusWindow = null;

		_setPhase(_PHASE_STAY);
	}

	// -------------------
	protected virtual void _stepFilter()
	{
	}
	
	protected virtual void _controlFilter()
	{
	}

	//--------------
	// コールバック
	//--------------
	// 並び替え変更ボタン
	protected void _cbSortBtn(ButtonBase btn, AsPoint pos) {
		_openSortWindow();
	}
	
	// アイテムが可視範囲に入ってきたとき
	protected virtual void _cbItemInRange(int index) {
		// index is the row's m_index; values past the end of _aItem, or entries that aren't rows,
		// give null and are ignored.
		MonsterSelectItemBase	item = (index < _aItem.Count) ? _aItem[index] as MonsterSelectItemBase : null;
		if (item != null) {
			item.setMc(_getItemMc());
			for (int m = 0; m < _itemMonsterNum; m++) {
				_setMonster(item, m);
			}
		}
	}

	// アイテム単位で行う処理
	protected virtual void _setMonster(MonsterSelectItemBase item, int monsterIndex) {
		// The slot's profile decides its content, or hides the slot when null; _checkSelect sets
		// the enabled look and _getSelectNumber the selection number.
		ProfileMonster	profMons = _getProfile(item, monsterIndex);
		item.setMonster(monsterIndex, profMons, _checkSelect(profMons), _getSelectNumber(profMons), _getVisibleSelectNumber());
		_setExtraInfo(item, monsterIndex);
	}

	// アイテムが可視範囲から出たとき
	protected virtual void _cbItemOutRange(int index) {
		MonsterSelectItemBase	item = (index < _aItem.Count) ? _aItem[index] as MonsterSelectItemBase : null;
		if (item != null) {
			// The row's clip goes back to the pool, and the row has no clip until it comes back
			// into view.
			_aItemMc.Add(item.m_itemMc);
			item.setMc(null);
		}
	}

	// アイテムのタッチコールバック
	protected void _cbTouchMonster(ScrollViewItemBase item) {
		// タップ時
		if (_shortCutMenu.m_bWait == false) {
			// モンスター登録ウィンドウ表示中は行わない
			return;
		}

		MonsterSelectItemBase	monsterItem = item as MonsterSelectItemBase;
		if (monsterItem != null) {
			// A tap is handled only while no status window is open.
			if (_statusWindow == null) {
				AsPoint pos = InputManager.getInstance().getPoint();

				// スクロールを初期に戻す
				_cbTouchEnd(monsterItem);
				// Touch tracking ends before the menu opens, so the tap isn't also taken as a
				// scroll.
				_bDown = false;
				_calcTouchScroll.touchEnd(pos.y);

				int	monsterIndex = monsterItem.getMonsterIndex(pos);
				_touchMonster = null;

				ProfileMonster profMons = _getProfile(monsterItem, monsterIndex);
				if (profMons != null) {
					_touchMonster = profMons;
					_shortCutMenu.open(ProcessMain.getInstance().getPriority(1), _cbMonsterMenu, true, 1);
				}
				else {
					// The tap hit no monster, so tracking restarts from the same point and the
					// gesture can go on as a scroll.
					_bDown = true;
					_calcTouchScroll.touchStart(pos.y);
				}
			}
		}
	}

	// モンスターメニューのコールバック
	protected virtual void _cbMonsterMenu(int select)
	{
		// Menu choice 2 opens the status window for the tapped monster, 3 changes its selection if
		// _checkSelect allows it, and any other value resumes touch scrolling from the current
		// point.
		switch (select) {
		case 2:
			_bDown = false;
			_openStatusWindow(_touchMonster);
			break;
		case 3:
			if (_checkSelect(_touchMonster)) {
				switch (_mode) {
				case _SELECT_MODE_SWITCH:
					// Switch mode: a selected monster is removed, otherwise it is appended; with
					// A, B, C selected, tapping B leaves A, C, and C is then shown as number 2.
					int idx = -1;
					for (int i = 0; i < _aSelectMons.Count; i++) {
						ProfileMonster prof = _aSelectMons[i] as ProfileMonster;
						if (prof.m_uniqId == _touchMonster.m_uniqId) {
							idx = i;
							break;
						}
					}
					if (idx == -1) {
						_aSelectMons.Add(_touchMonster);
					}
					else {
						_aSelectMons.RemoveAt(idx);
					}
					break;
				case _SELECT_MODE_TOGGLE:
					// Toggle mode: tapping the one selected monster clears the selection, and
					// tapping any other monster replaces it.
					if (_aSelectMons.Count > 0) {
						ProfileMonster	prof = _aSelectMons[0] as ProfileMonster;
						if (_touchMonster.m_uniqId == prof.m_uniqId) {
							_aSelectMons.Clear();
							break;
						}
					}
					
					_aSelectMons.Clear();
					_aSelectMons.Add(_touchMonster);
					break;
				}
				
				_updateSelectStatus();
				
				if (_cbSelect != null) {
					_cbSelect();
				}
							
			}
			break;
		default:
			// 待機中はスクロールを初期状態に戻す
			_bDown = true;
			AsPoint pos = InputManager.getInstance().getPoint();
			_calcTouchScroll.touchStart(pos.y);
			break;
		}
		// The tapped monster is cleared after every choice, so it is valid only while the menu is
		// handled.
		_touchMonster = null;
	}

	//-------------
	// 継承用
	//-------------
	protected virtual bool _checkSelect(ProfileMonster profMons) {
		// The base rule accepts every monster; overrides decide which slots look disabled and can
		// be selected.
		return true;
	}

	// ステータスの変更
	protected virtual void _updateStatus()
	{
		// 派生クラスで実装
	}
	
	// 選択状態の更新
	protected virtual void _updateSelectStatus()
	{
		// Only rows that hold a clip are redrawn; the others pick up the current selection when
		// _cbItemInRange fills them.
		foreach (ScrollViewItemBase scrollItem in _aItem) {
			MonsterSelectItemBase	item = scrollItem as MonsterSelectItemBase;
			if (item != null) {
				_setItemSelectStatus(item);
			}
		}
	}

	// アイテム単位の処理
	protected virtual void _setItemSelectStatus(MonsterSelectItemBase item) {
		if (item.m_itemMc != null) {
			for (int m = 0; m < _itemMonsterNum; m++) {
				_setSelectStatus(item, m);
			}
		}
	}

	// インデックス単位の処理
	protected virtual void _setSelectStatus(MonsterSelectItemBase item, int monsterIndex) {
		ProfileMonster	profMons = _getProfile(item, monsterIndex);
		item.setSelectStatus(monsterIndex, _checkSelect(profMons), _getSelectNumber(profMons), _getVisibleSelectNumber());
	}
	
	// プロファイルに表示に必要な追加情報があれば
	protected virtual void _setExtraInfo(MonsterSelectItemBase item, int monsterIndex) {
	}
	
	// プロファイルを取得
	protected virtual ProfileMonster _getProfile(MonsterSelectItemBase item, int monsterIndex) {
		if (monsterIndex == -1) {
			return null;
		}
		
		// Rows hold consecutive runs of the display list: with 4 slots, slot 1 of the row with
		// m_index 3 maps to (3-1)*4+1 = 9. Positions past the end give null.
		int	itemIndex = (item.m_index - 1) * _itemMonsterNum + monsterIndex;
		ProfileMonster	profMons = (itemIndex < _aDispMons.Count) ? _aDispMons[itemIndex] as ProfileMonster : null;
		return profMons;
	}

	// 選択番号を取得
	protected int _getSelectNumber(ProfileMonster profMons)
	{
		if (profMons == null) {
			return -1;
		}
		
		// The position in _aSelectMons, matched by m_uniqId, is the selection order, and -1 means
		// not selected.
		int	selectIndex = -1;
		for (int j = 0; j < _aSelectMons.Count; j++) {
			ProfileMonster	prof = _aSelectMons[j] as ProfileMonster;
			if (profMons.m_uniqId == prof.m_uniqId) {
				selectIndex = j;
				break;
			}
		}
		return selectIndex;
	}

	// 数字を表示するか
	protected bool _getVisibleSelectNumber() {
		// Numbers are shown only in switch mode, where several monsters can be selected in order.
		return _mode == _SELECT_MODE_SWITCH;
	}
	
	// ウィンドウの設置
	protected virtual void _setup()
	{
		// 画面全体の構成要素
		_wndMc					= ResourceManager.getInstance().createResource(_listSymbolName, SWF_NAME);
		// The window is added to the parent at once and held on its "stay" frame.
		_parent.addChild(_wndMc);
		ZnUtils.StopLabel(_wndMc, "stay");

		// ソートボタン
		if (_sortBtnInstanceName != null && _sortBtnInstanceName.Length > 0) {
			// The sort button is optional: without an instance name no button is registered and
			// _sortMc stays null, which _updateSortName allows for.
			_sortMc = _wndMc.getChildByTree(_sortBtnInstanceName) as MovieClip;
			TextControl.setIdText(_sortMc.getChildByTree("titleMc.textDt"), 264, false, true);
			ButtonBase button = new ButtonBase(_sortMc, _cbSortBtn, null, null, null);
			ButtonManager.getInstance().addButton(button, _BUTTON_SORT, false);
			_aButton.Add(button);
		}
		_updateSortName();

		// 通常メニューのタッチポジション
		_shortCutMenu					= new MonsterShortCutMenu();
	}

	// リストの項目
	protected virtual void _createItem(int index)
	{
		MonsterSelectItemBase	item = new MonsterSelectItemBase(index, _itemHeight, _sortId, _cbItemInRange, _cbItemOutRange);
		_addItem(item);
	}

	// アイテムパスの取得
	protected MovieClip _getItemMc()
	{
		// Row clips come from the pool first; when it is empty, five more are created and the
		// first of them is handed out.
		if (_aItemMc.Count == 0) {
			_createItemMc();
		}
		
		MovieClip	 itemMc = _aItemMc[0] as MovieClip;
		_aItemMc.RemoveAt(0);

		return itemMc;
	}
	
	protected void _createItemMc() {
		for (int i = 0; i < _CREATE_MC_NUM; i++) {
			MovieClip	itemMc = ResourceManager.getInstance().createResource(_itemSymbolName, SWF_NAME);
			_aItemMc.Add(itemMc);
		}
	}

	// ソート
	protected virtual ArrayList _sortMonster(ArrayList aMonster, int sortId)
	{
		return MonsterSorter.sortMons(aMonster, sortId, false);
	}

	// ソートウィンドウのステータスの更新
	protected void _updateSortName()
	{
		if (_sortMc != null) {
			// The sort button's label follows _sortId; this runs at setup and after each new sort
			// choice.
			TextControl.setIdText(_sortMc.getChildByTree("textMc.textDt"), MonsterSorter.getSortMessageId(_sortId), false, true);
		}
	}
}
