/*
 * Drives a shop list screen in one of three modes, chosen by the priceType passed to open: buying
 * items from a supplied list, selling owned items, or selling owned equipment in bulk with tab
 * filtering, sorting and a detail view. The screen runs as a phase machine. setPhase stores the
 * phase number and runs that phase's entry action from _aPhaseList once. control, the periodic
 * tick, runs the matching action from _aControlList and then ticks the scroll view, count picker,
 * sell window and gold counter. Touches on rows, tabs and buttons arrive as callbacks that either
 * raise an EVENT_ code or move to a sub-window phase. A confirmed deal sets m_eventType and drops
 * to PHASE_NONE, exposing the result through itemNum, selectItem and aSellsEquip.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

using pumpkin.display;
using pumpkin.events;

public class ItemMenuPrice {

	///	<summary>
	///	イベント発生、数値は発生したイベントごとに変化
	///	</summary>
	public const		int		EVENT_ITEM_DEAL		= 1;					/// アイテム売買
	/// <summary>
	/// Also raised by a buy click on a category 12 item, which then skips the stock and gold checks
	/// and the count picker.
	/// </summary>
	public const		int		EVENT_EQUIP_DEAL	= 2;					/// 装備売却
	/// <summary>
	/// Raised when gold is below the item's buy price. It is checked after the stock limit, so it
	/// replaces EVENT_ITEM_FULL when both apply.
	/// </summary>
	public const		int		EVENT_NOT_GOLD		= 10;					/// 所有ゴールドが足りない
	/// <summary>
	/// Raised when current gold plus the sale value would go above 99999999.
	/// </summary>
	public const		int		EVENT_MAX_GOLD		= 20;					/// 最大金額所持状態
	/// <summary>
	/// Raised when buying an item already owned 99 or more times.
	/// </summary>
	public const		int		EVENT_ITEM_FULL		= 30;					/// 所持限界超え
	public const		int		EVENT_CLOSE			= 99;					/// アイテム数字セレクト表記数

	///	<summary>
	///	売却時の装備フィルター
	///	</summary>
	protected const		int		SELL_EQUIP_WEAPON		= 0;			/// 武器カテゴリ
	protected const		int		SELL_EQUIP_PROTECTOR	= 1;			/// 防具カテゴリ
	protected const		int		SELL_EQUIP_ACCESSORY	= 2;			/// 装飾品カテゴリ
	protected const		int		SELL_EQUIP_MATERIAL		= 3;			/// 素材カテゴリ

	///	<summary>
	///	更新の位相
	///	</summary>
	protected const		int		PHASE_NONE			= 0;			/// 位相なし
	/// <summary>
	/// These values are indexes into _aPhaseList and _aControlList, so the order of the Add calls
	/// in the constructor must match them.
	/// </summary>
	protected const		int		PHASE_OPEN			= 1;			/// 表示
	protected const		int		PHASE_SELECT		= 2;			/// 選択
	protected const		int		PHASE_NUM_SELECT	= 3;			/// 数選択
	protected const		int		PHASE_EQUIP_SELL	= 4;			/// 売却
	protected const		int		PHASE_EQUIP_SORT_SELECT	= 5;		/// ソートフィルター選択
	protected const		int		PHASE_EQUIP_SORT	= 6;			/// ソート
	protected const		int		PHASE_EQUIP_DETAIL	= 7;			/// 装備詳細
	protected const		int		PHASE_CLOSE			= 8;			/// 閉じ
	protected const		int		PHASE_END			= 9;			/// 位相終了

	///	<summary>
	///	リスト種別
	///	</summary>
	protected const string		LIST_TYPE_ITEM		= "ItemBuy";			/// あいていむリスト.
	/// <summary>
	/// Frame labels that setPriceType passes to ZnUtils.StopLabel on baseMc. Item selling reuses
	/// LIST_TYPE_ITEM.
	/// </summary>
	protected const	string		LIST_TYPE_EQUIP		= "EquipmentSell";		/// そうびリスト

	///	<summary>
	///	表示タブ
	///	</summary>
	protected const string		SELL_EQUIP_TAB_WEAPON		= "page1";		/// そうびリストページ１
	/// <summary>
	/// changeTab picks one of these from _equipFilterId 2, 3 or 4; any other id keeps page1.
	/// </summary>
	protected const string		SELL_EQUIP_TAB_PROTECTOR	= "page2";		/// そうびリストページ２
	protected const string		SELL_EQUIP_TAB_ACCESSORY	= "page3";		/// そうびリストページ３
	protected const string		SELL_EQUIP_TAB_MATERIAL		= "page4";		/// そうびリストページ４


	////////////////////////////////////////
	private		List<ZnCallback.DefaultCallback>			_aPhaseList;		/// 位相実行用List
	/// <summary>
	/// Per-tick actions indexed by phase number; control calls the current one each time it runs.
	/// </summary>
	private		List<ZnCallback.DefaultCallback>			_aControlList;		/// 実行コントロール用List
	/// <summary>
	/// Starts at 0 (PHASE_NONE), which has no actions, until open sets PHASE_OPEN.
	/// </summary>
	protected	int					_phase;									/// 現在の位相
	protected	DisplayObjectContainer		_parent;						/// 親のDOC
	protected	DisplayObjectContainer		_sortParent;					/// ソートウインドウ用の親のDOC

	protected	ZnCallback.ButtonCallback	_cbBackButton;					/// 戻るボタン用のコールバック
	protected	AreaCampFacilitiesConversation	_messageSet;				/// メッセージ設定
	protected	MovieClip			_baseMc;								/// ベースになるクリップ
	protected	MovieClip			_titleMc;								/// タイトルに使うクリップ
	protected	InStayOutClip		_isoBaseMc;								/// 基礎クリップのインオアウトクリップ
 	protected	InStayOutClip		_isoTitle;								/// タイトルクリップのインオアウトクリップ
	private		StatusGoldCounter	_goldCounter;							/// ゴールド表示ウインドウ

	protected	ItemNumberSelect			_itemNumSelect;					/// アイテムの個数選択ウインドウ
	protected	ItemMenuSellsWindow			_itemSellsWindow;				/// 表示ウインドウ
	protected	ProfileItemData				_selectItem;					/// 選択されたアイテムデータ
	protected	ScrollItemMenu				_scrollView;					/// 一覧表示に使うスクロールクラス
	private		EquipItemDetail				_equipDetail;					/// 装備詳細画面
	/// <summary>
	/// Row kept from the last item-row touch; touchEndDeal ends its touch state and clears it.
	/// </summary>
	protected	ItemMenuListItem			_dealItem;						/// アイテム売買に使う一覧アイテム
	protected	EquipSortWindow				_sortWnd;						/// 装備一覧のソートウインドウ

	private		ButtonBase					_equipSellBtn;					/// 装備売却ボタン
	protected	ButtonBase					_backBtn;						/// 戻るボタン

	protected	ProfileEquip				_selectDetailEquip;				/// 詳細表示する装備データ
	private		ZnCallback.SortCallback		_sortFunc;						/// 装備一覧のソート関数
	protected	bool						_bUpdateEnd;
	////////////////////////////////////////
	protected	int		_eventType;				/// 発生したイベントの番号
	/// <summary>
	/// 1 buys from _aBuyItemData, 2 sells owned items, 3 sells owned equipment; -1 before the first
	/// open.
	/// </summary>
	protected	int		_priceType;				/// これは売買かどうか
	/// <summary>
	/// Sum of m_sell over _aSellEquips, kept in step by cbItemShopClick and shown by
	/// setSellEquipPrice.
	/// </summary>
	protected	int		_allSellPrice;			/// 全売却金額
	/// <summary>
	/// Takes values 1 to 4, equal to the ids given to the four tab buttons.
	/// </summary>
	protected	int		_equipFilterId;			/// 装備フィルター
	protected	int		_sortStatusId;			/// 装備一覧ソートステータスID
	protected	int		_selectNum;				/// 選択された数

	protected	float	_height;
	protected	float	_height2;
	////////////////////////////////////////
	protected	ArrayList		_aButton;			/// ボタンの配列
	/// <summary>
	/// List behind the rows currently shown; each row's id is its index in this list.
	/// </summary>
	protected	ArrayList		_aItemData;			/// アイテムデータ配列
	protected	ArrayList		_aBuyItemData;		/// 買付出来るアイテムデータ
	protected	ArrayList		_aSellItemData;		/// 売却出来るアイテムデータ
	protected	ArrayList		_aSellEquipItemData;/// 売却出来る装備データ
	/// <summary>
	/// Filtered and sorted view of owned equipment that mode 3 displays; the sort window's result
	/// can replace it.
	/// </summary>
	protected	ArrayList		_aDispEquipItem;	/// 表示している装備一覧
	/// <summary>
	/// Equipment picked for bulk sale. It survives tab switches and sorts, and _open replaces it
	/// with an empty list.
	/// </summary>
	protected	ArrayList		_aSellEquips;		/// 売却に出された装備品
	////////////////////////////////////////
	private		AndroidBackKey	_backkey;
	//////////////////////////////////////
	//	コンストラクタ
	//////////////////////////////////////

	///	<summary>
	///	ShopMenuPrice
	///	</summary>
	public ItemMenuPrice(DisplayObjectContainer parent, DisplayObjectContainer uiParent, ArrayList aBuyItem, ZnCallback.ButtonCallback cbBackButton = null, AreaCampFacilitiesConversation messageSet = null) {
		_parent				= parent;
		_sortParent			= uiParent;
		_messageSet			= messageSet;
		_cbBackButton		= cbBackButton;

		////////////////////////////////////
		_baseMc				= ResourceManager.getInstance().createResource("ItemShopMc", ItemShopMenu.getFileName);
 		// Only the title starts its in-transition here; the base panel slides in later through
 		// phaseOpen or dispItemList.
 		_isoBaseMc			= new InStayOutClip(_baseMc, false);
		_parent.addChild(_baseMc);

		////////////////////////////////////
		_titleMc			= ResourceManager.getInstance().createResource("TopBarMc", ItemShopMenu.getFileName);
		_sortParent.addChild(_titleMc);
		_isoTitle			= new InStayOutClip(_titleMc, false);
		_isoTitle.startIn();

		////////////////////////////////////
		TextControl.setIdText(_titleMc.getChildByTree("titleBarMc.titleMc.textDt"), 0571, false, true);

		////////////////////////////////////
		_backBtn	= ButtonManager.getInstance().createButton((MovieClip)_titleMc.getChildByTree("titleBarMc.backBtn"), new ZnCallback.ButtonCallback(cbBackButtonTouch), null, null);
		// The back button stays disabled when no back callback is supplied.
		_backBtn.enable(!(cbBackButton == null));
		setBackBtnTextById(16);

		////////////////////////////////////
		_goldCounter		= new StatusGoldCounter(_titleMc.getChildByTree("titleBarMc.goldLayNull"));

		////////////////////////////////////
		_scrollView			= new ScrollItemMenu((MovieClip)_baseMc.getChildByTree("baseMc.listMc"), new ScrollViewBase.CallbackFunc(cbItemShopClick));

		////////////////////////////////////
		MovieClip	target	= ResourceManager.getInstance().createResource("ItemListBtn", ItemShopMenu.getFileName);
		// Both list-button clips are created only to read their heights. createItemButton uses
		// _height as the item row size and createEquipButton uses _height2 for equipment rows.
		_height				= target.height;

		target				= ResourceManager.getInstance().createResource("ItemSellListBtn", ItemShopMenu.getFileName);
		_height2			= target.height;

		////////////////////////////////////
		_sortFunc			= new ZnCallback.SortCallback(EquipSorter.cbSortAttackDsc);

		_equipFilterId		= 1;
		_sortStatusId		= 2;

		////////////////////////////////////
		_aBuyItemData		= aBuyItem;
		_aButton			= new ArrayList();
		_aItemData			= new ArrayList();
		_aSellItemData		= new ArrayList();
		_aSellEquipItemData	= new ArrayList();
		_aDispEquipItem		= new ArrayList();
		_aSellEquips		= new ArrayList();

		////////////////////////////////////
		_priceType			= -1;


		////////////////////////////////////
		//	位相の実行リスト作成
		////////////////////////////////////
		_aPhaseList	= new List<ZnCallback.DefaultCallback>();

		// setPhase indexes this list by phase number, so the order must follow the PHASE_
		// constants. PHASE_NONE at 0 and PHASE_END at 9 have no entry action.
		_aPhaseList.Add(null);
		_aPhaseList.Add(phaseOpen);
		_aPhaseList.Add(phaseSelect);
		_aPhaseList.Add(phaseNumSelect);
		_aPhaseList.Add(phaseEquipSellCheck);
		_aPhaseList.Add(phaseEquipSortSelect);
		_aPhaseList.Add(phaseEquipSort);
		_aPhaseList.Add(phaseEquipDetail);
		_aPhaseList.Add(phaseClose);
		_aPhaseList.Add(null);

		////////////////////////////////////
		//	制御の実行リスト作成
		////////////////////////////////////
		_aControlList	= new List<ZnCallback.DefaultCallback>();

		// control indexes this list the same way. controlSelect is empty because selection is
		// driven by the touch callbacks.
		_aControlList.Add(null);
		_aControlList.Add(controlOpen);
		_aControlList.Add(controlSelect);
		_aControlList.Add(controlNumSelect);
		_aControlList.Add(controlEquipSellCheck);
		_aControlList.Add(controlEquipSortSelect);
		_aControlList.Add(controlEquipSort);
		_aControlList.Add(controlEquipDetail);			/// 装備詳細
		_aControlList.Add(controlClose);
		_aControlList.Add(null);
		////////////////////////////////////
		//	android戻るボタン対応
		////////////////////////////////////
		_backkey			= new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_backBtn);


		////////////////////////////////////
		updateSellItemData();

		// createItemMenu ends with setEnable(false), so no button responds until a phase enables
		// it.
		createItemMenu();
	}

	//////////////////////////////////////
	//	クラス関数
	//////////////////////////////////////

	///	<summary>
	///	release
	///	</summary>
	public void release() {
		////////////////////////////////////
		if(_backkey != null) {
			_backkey.release();
		}
		// Each member is nulled after release, so a repeated release skips it and control stops
		// ticking it.
		_backkey		= null;

		////////////////////////////////////
		if(_scrollView != null) {
			_scrollView.release();
		}
		_scrollView			= null;

		////////////////////////////////////
		if(_itemNumSelect != null) {
			_itemNumSelect.release();
		}
		_itemNumSelect		= null;

		////////////////////////////////////
		foreach(ButtonBase btn in _aButton) {
			ButtonManager.getInstance().delButton(btn);
		}
		_aButton			= new ArrayList();

		////////////////////////////////////
		if(_backBtn != null) {
			ButtonManager.getInstance().delButton(_backBtn);
			_backBtn.release();
		}
		_backBtn			= null;

		////////////////////////////////////
		if(_goldCounter != null) {
			_goldCounter.release();
		}
		_goldCounter		= null;

		////////////////////////////////////
		if(_isoTitle != null) {
			_isoTitle.release();
		}
		_isoTitle			= null;

		////////////////////////////////////
		if(_isoBaseMc != null) {
			_isoBaseMc.release();
		}
		_isoBaseMc	= null;

		////////////////////////////////////
		if(_baseMc != null) {
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc		= null;
	}

	///	<summary>
	///	定期処理
	///	</summary>
	public void control() {
		// The phase action runs before the widgets are ticked. For example, when controlNumSelect
		// releases and nulls _itemNumSelect, its control call below is skipped in that same tick.
		if(_aControlList[_phase] != null) {
			_aControlList[_phase]();
		}

		if(_scrollView != null) {
			_scrollView.control();
		}

		if(_itemNumSelect != null) {
			_itemNumSelect.control();
		}

		if(_itemSellsWindow != null) {
			_itemSellsWindow.control();
		}

		if(_goldCounter != null) {
			_goldCounter.update();
		}

	}

	///	<summary>
	///	全データ更新
	///	</summary>
	public void update() {
		// Clears the pending event and the held row, re-reads sellable items and equipment, and
		// rebuilds the rows; the phase is left unchanged.
		eventReset();

		updateSellItemData();

		updateItemList();
	}


	///	<summary>
	///	開く
	///	</summary>
	public void open(int priceType) {
		// The first open resets selection state through _open and starts the slide-in. A call
		// while already shown only re-enables the controls, as phaseSelect does, but without
		// clearing the event.
		if(bOpen() == false) {
			_open(priceType);
			setPhase(PHASE_OPEN);
		}
		else {
			enableMenuButton(true);
			backButtonEnable(true);
			enableEquipSellButton(true);

			_scrollView.setEnable(true);
		}
	}

	private void _open(int priceType) {
		////////////////////////////////////
		_allSellPrice		= 0;
		_aSellEquips		= new ArrayList();

		////////////////////////////////////
		_priceType			= priceType;

		////////////////////////////////////
		if(_priceType == 3) {
			//装備フィルターをかける
			equipFilter();
			equipSort();
		}

		////////////////////////////////////
		if(_priceType == 2 || _priceType == 3) {
			// Modes 2 and 3 re-read the profile inventory. updateSellItemData also reapplies the
			// equipment filter and sort.
			updateSellItemData();
		}

		eventReset();

		// setPriceType sets up the panel for the mode before updateItemList fills rows from that
		// mode's source list.
		setPriceType();
		updateItemList();
	}

	///	<summary>
	///	閉じ
	///	</summary>
	public void close() {
		// Only requests the phase. phaseClose starts the slide-out, and controlClose moves to
		// PHASE_END when the clip has finished.
		setPhase(PHASE_CLOSE);
	}


	///	<summary>
	///	タイトルクローズ
	///	</summary>
	public void titleClose() {
		_isoTitle.startOut();
	}

	///	<summary>
	///
	///	</summary>
	public void backButtonEnable(bool bEnable) {
		if(_backBtn != null) {
			_backBtn.enable(bEnable);
		}
	}


	///	<summary>
	///	呼び出された時点で開き状態で表示する
	///	</summary>
	public void dispItemList(int priceType) {
		// Shows the list at once without going through the phases; _phase is left as it was, so no
		// open or select action runs.
		_open(priceType);

		_isoTitle.moveEnd();
		_isoBaseMc.startIn();
		_isoBaseMc.moveStay();

		_scrollView.enable(false);	/// スクロールビューを一度復旧させてから使用
	}

	///	<summary>
	///	呼び出された時点で閉じ状態で表示する
	///	</summary>
	public void removeItemList() {
		/// タイトルは閉じない
		_isoBaseMc.moveEnd();
	}

	///	<summary>
	///	アイテムリストを変更する
	///	</summary>
	public void changeItemList(ArrayList aItem) {
		// Replaces the buy list by reference and rebuilds the rows; the new list only shows while
		// _priceType is 1.
		_aBuyItemData	= aItem;

		updateItemList();
	}


	///	<summary>
	///	戻るボタンのテキストを変える
	///	</summary>
	public void setBackBtnTextById(int msgId) {
		if(_backBtn != null) {
			TextControl.setIdText(_backBtn.movie.getChildByTree("textMc.textDt"), msgId, false, true);
		}
	}

	///	<summary>
	///	開いているか
	///	</summary>
	public bool bOpen() {	return _isoBaseMc.m_bOn; }

	///	<summary>
	///	閉じきっているか
	///	</summary>
	public bool bClose() {	return _isoBaseMc.m_bEnd; }

	///	<summary>
	///	数量の取得
	///	</summary>
	public int itemNum() {
		// Needs _selectItem set by cbItemShopClick. A category 12 item counts as 1; other items
		// return the count confirmed in the picker, or 0 after a cancel.
		if(_selectItem.m_category != 12) {
			return _selectNum;
		}

		return 1;	/// ハイパー回復用カテゴリなら1を返却
	}

	///	<summary>
	///	セットしているアイテム情報を取得する
	///	</summary>
	public ProfileItemData selectItem() {
		return _selectItem;
	}

	/// <summary>
	/// Returns the live selection list itself, not a copy.
	/// </summary>
	public ArrayList aSellsEquip() {
		return _aSellEquips;
	}

	//////////////////////////////////////
	//	プロパティ
	//////////////////////////////////////
	public int	m_eventType {
		get{ return _eventType; }
	}
	///	<summary>
	///	戻るボタンが押されていて戻る状態か
	///	</summary>
	public bool	m_bBack {
		// True only in PHASE_SELECT. It is false while opening, during sub-windows, while closing,
		// and after a deal drops to PHASE_NONE.
		get{	return (_phase == PHASE_SELECT);	}
	}
	/// <summary>
	/// タイトルが完全に閉じているか
	/// </summary>
	public bool m_TitleEnd {
		get { return _isoTitle.m_bEnd; }
	}

	//////////////////////////////////////
	//	プライベート関数
	//////////////////////////////////////
	///////////////////////////////////
	///
	///	位相系
	///
	///////////////////////////////////
	///	<summary>
	///	位相の設定
	///	</summary>
	private void setPhase(int phase) {
		// Setting the current phase again is ignored, so an entry action never repeats. Because
		// _phase starts at 0, an early setPhase(PHASE_NONE) does nothing.
		if(_phase == phase) {
			return;
		}

		_phase	= phase;
		if(_aPhaseList[_phase] != null) {
			_aPhaseList[_phase]();
		}
	}

	///	<summary>
	///	開き
	///	</summary>
	private void phaseOpen() {
		// Every control is disabled during the slide-in. controlOpen moves to PHASE_SELECT once
		// the clip reports m_bStay, and phaseSelect re-enables the controls.
		eventReset();
		setEnable(false);

		////////////////////////////////
		setSellEquipPrice();

		_isoBaseMc.startIn();
	}
	private void controlOpen() {
		if(_isoBaseMc.m_bStay == true) {
			setPhase(PHASE_SELECT);
		}
	}

	///	<summary>
	///	選択
	///	</summary>
	private void phaseSelect() {
		eventReset();

		enableMenuButton(true);
		backButtonEnable(true);
		enableEquipSellButton(true);

		_scrollView.setEnable(true);
	}
	private void controlSelect() {
	}

	///	<summary>
	///	数選択
	///	</summary>
	private void phaseNumSelect() {
		_scrollView.setEnable(false);

		DebugUtil.assert(_messageSet != null, "メッセージの設定クラスがnullです ItemMenuPrice.cs 375");

		// A new picker is created for each selection and released in controlNumSelect when it
		// closes.
		_itemNumSelect	= new ItemNumberSelect(_parent, _messageSet);
		_itemNumSelect.open(_selectItem, _priceType, false);
	}
	private void controlNumSelect() {
		// Buttons are enabled only while the picker reports m_selectPhase, and disabled otherwise.
		if(_itemNumSelect.m_selectPhase == false) {
			setEnable(false);
		}
		else {
			setEnable(true);
		}

		// A cancel resets the count to 0 and returns to selection. A confirm keeps the count,
		// raises EVENT_ITEM_DEAL and drops to PHASE_NONE, which has no tick action, so nothing
		// more runs until another phase is set.
		if(_itemNumSelect.m_bClosed == true) {
			if(_itemNumSelect.m_bChancel == true) {
				_selectNum		= 0;
				setPhase(PHASE_SELECT);
			}
			else {
				_selectNum		= _itemNumSelect.itemNum();
				_eventType		= EVENT_ITEM_DEAL;

				setPhase(PHASE_NONE);
			}
			
			_itemNumSelect.release();
			_itemNumSelect			= null;
		}
	}


	///	<summary>
	///	売却
	///	</summary>
	private void phaseEquipSellCheck() {
		setEnable(false);

		enableEquipSellButton(false);
		_scrollView.setEnable(false);

		// The confirm window receives the live _aSellEquips list.
		_itemSellsWindow		= new ItemMenuSellsWindow(_parent, _messageSet);
		_itemSellsWindow.open(_aSellEquips);
	}
	private void controlEquipSellCheck() {
		// A confirm raises EVENT_EQUIP_DEAL and parks in PHASE_NONE. A cancel returns to selection
		// with the picked equipment still selected, so phaseSelect turns the sell button back on.
		if(_itemSellsWindow.m_bClosed == true) {
			if(_itemSellsWindow.m_bChancel == false) {
				_eventType		= EVENT_EQUIP_DEAL;
				setPhase(PHASE_NONE);
			}
			else {
				setPhase(PHASE_SELECT);
			}
	
			_itemSellsWindow.release();
			_itemSellsWindow		= null;
		}
	}

	///	<summary>
	///
	///	</summary>
	private void phaseEquipSortSelect() {
		enableMenuButton(false);
		backButtonEnable(false);
		enableEquipSellButton(false);

		_scrollView.setEnable(false);

		// The sort window works on the displayed, already filtered equipment and is placed on the
		// UI parent instead of the list parent.
		_sortWnd		= new EquipSortWindow(_sortParent, _aDispEquipItem);
		_sortWnd.open();
	}

	private void controlEquipSortSelect() {
		if(_sortWnd.m_bClose == true) {
			setPhase(PHASE_EQUIP_SORT);
		}
	}

	///	<summary>
	///	装備ソート
	///	</summary>
	private void phaseEquipSort() {
		// The status id stays -1 when the window closed without a choice.
		_sortStatusId = -1;

		////////////////////////////////////
		if(_sortWnd.m_bSelected == true) {
			_sortFunc			= _sortWnd.getResultSortFUnc();
			_sortStatusId		= _sortWnd.getSortParameter();

			_aDispEquipItem		= _sortWnd.m_aResultSort;

			///	結果によって表記を変える
			setSortLabel(_sortWnd.m_resultLabel);

			updateItemList();
		}

		////////////////////////////////////
		_sortWnd.release();
		_sortWnd			= null;
	}

	/// <summary>
	/// All work happens in phaseEquipSort, so the next tick returns to selection. phaseSelect then
	/// re-enables the sort button through enableMenuButton.
	/// </summary>
	private void controlEquipSort() {
		// 位相を戻り
		setPhase(PHASE_SELECT);
	}

	///	<summary>
	///	装備せんたくしょうせつめい
	///	</summary>
	private void phaseEquipDetail() {
		// cbEquipDetail sets _selectDetailEquip just before it enters this phase.
		DebugUtil.assert(_selectDetailEquip != null, "詳細を表示する装備情報がありません。 ItemMenuPrice.cs 487");

		setEnable(false);
		_scrollView.setEnable(false);

		_equipDetail			= new EquipItemDetail(_parent, false, false, true);
		_equipDetail.open(_selectDetailEquip);
	}

	private void controlEquipDetail() {
		// Waits for the detail screen to end, then releases it and returns to selection.
		if(_equipDetail.m_bEnd) {
			_equipDetail.release();
			_equipDetail			= null;

			setPhase(PHASE_SELECT);
		}
	}


	///	<summary>
	///	閉じ
	///	</summary>
	public void phaseClose() {
		setEnable(false);

		enableEquipSellButton(false);
		// The scroll view is reset before the panel slides out; controlClose then waits for the
		// clip to reach its end.
		_scrollView.reset();

		_isoBaseMc.startOut();
	}
	public void controlClose() {
		if(_isoBaseMc.m_bEnd == true) {
			setPhase(PHASE_END);
		}
	}
	////////////////////////////////////
	///
	///	機能系
	///
	////////////////////////////////////
	///	<summary>
	///	リスト関係の更新
	///	</summary>
	private void updateItemList() {
		///	一度リセットをかけてスクロールビューのデータをクリアさせる
		_scrollView.reset();

		////////////////////////
		//	アイテムのリストを作成していく
		////////////////////////
		_aItemData	= new ArrayList();

		// The chosen source is taken by reference. cbItemShopClick later uses a row's id as an
		// index into _aItemData to find its item.
		if(_priceType == 1) {
			////////////////////////
			//	アイテムを作成、アイテム一覧を使用
			////////////////////////
			_aItemData	= _aBuyItemData;
		}
		if(_priceType == 2) {
			////////////////////////
			//	アイテムを作成、売却リストを使用
			////////////////////////
			_aItemData	= _aSellItemData;
		}
		if(_priceType == 3) {
			////////////////////////
			//	装備品一覧を作成
			////////////////////////
			_aItemData		= _aDispEquipItem;
		}

		////////////////////////
		//	アイテムの数があれば作成していく
		////////////////////////
		if(_aItemData.Count > 0) {
			// Index i is passed even when createItemButton skips an item, so ids stay aligned with
			// _aItemData. For example, with sell items [A with 0 owned, B], only B gets a row, its
			// id is 1, and it resolves back to B.
			for(int i=0; i<_aItemData.Count; i++) {

				if(_priceType == 3) {
					ProfileEquip	equip		= _aItemData[i] as ProfileEquip;
					createEquipButton(equip, i);
				}
				else {
					ProfileItemData item	= _aItemData[i] as ProfileItemData;
					createItemButton(item, i);
				}
			}

			((MovieClip)_baseMc.getChildByTree("baseMc.ItemBlankTextMc")).visible	= false;

			_scrollView.setEnable(true);
		}
		else {
			// 583 is the empty-list text for the item modes; 582 is used for equipment.
			int		textId	= 583;
			if(_priceType == 3) {
				textId		= 582;
			}

			TextControl.setIdText(_baseMc.getChildByTree("baseMc.ItemBlankTextMc.textDt"), textId, false, true);

			((MovieClip)(_baseMc.getChildByTree("baseMc.ItemBlankTextMc"))).visible= true;
		}

		////////////////////////
		//	テキストなどの更新
		////////////////////////
		setEquipNumtext();
	}

	///	<summary>
	///	ソートステータスからメッセージ作成してラベルをセットする
	///	</summary>
	protected void setSortLabel(string str) {
		TextControl.setText(_baseMc.getChildByTree("baseMc.ListSortBtnMc.textMc.textDt"), str, false, true);
	}

	/// <summary>
	/// 装備リストにフィルターをかける
	/// </summary>
	protected void equipFilter() {
		_aDispEquipItem	= EquipSorter.filterEquip(_aSellEquipItemData, _equipFilterId);
	}

	/// <summary>
	/// 装備リストにソートをかける
	/// </summary>
	protected void equipSort() {
		if(_sortFunc != null) {
			AScomp.sort(_aDispEquipItem, _sortFunc);
		}
	}

	/// <summary>
	/// 現在の所有装備数表示数の更新
	/// </summary>
	protected void setEquipNumtext() {
		// Shows owned equipment over the limit as "owned/max", with both numbers passed through
		// ZnUtils.str2zenkaku. For example, 12 owned of 100 gives the converted 12, a slash, then
		// the converted 100.
		string num			= ZnUtils.str2zenkaku(ProfileSystem.m_profileUser.m_equipMax.ToString());
		string ownNum		= ZnUtils.str2zenkaku(ProfileSystem.m_profileUser.m_aEquipItem.Count.ToString());
		TextControl.setText(_baseMc.getChildByTree("baseMc.SubDataWinMc.PossessionTextMc.textDt"), ownNum + "/" + num, false, true);
	}

	/// <summary>
	/// 売却時の装備金額封蝋更新
	/// </summary>
	protected void setSellEquipPrice() {
		// Only mode 3 shows the running total, converted the same way with a G suffix. For
		// example, _allSellPrice 500 gives the converted 500 followed by G.
		if(_priceType == 3) {
			TextControl.setText(
				_baseMc.getChildByTree("baseMc.SubDataWinMc.TotalSaleTextMc.textDt"),
				ZnUtils.str2zenkaku(_allSellPrice.ToString()) + "G", false, true);
		}
	}

	/// <summary>
	/// 表示タイプの特別処理
	/// </summary>
	protected void setPriceType() {

		////////////////////////
		//	共通初期化
		////////////////////////
		string		listLabel		= string.Empty;

		// Mode 1 shows the ownership counter and hides the sale total. Mode 3 does the reverse and
		// switches the tab visuals. Mode 2 hides the whole sub window.
		if(_priceType == 1) {
			////////////////////////
			//	購入用ウインドウの設定
			////////////////////////
			setEquipNumtext();

			((MovieClip)_baseMc.getChildByTree("baseMc.SubDataWinMc")).visible					= true;
			((MovieClip)_baseMc.getChildByTree("baseMc.SubDataWinMc.PossessionTextMc")).visible	= true;
			((MovieClip)_baseMc.getChildByTree("baseMc.SubDataWinMc.TotalSaleTextMc")).visible	= false;

			listLabel																			= LIST_TYPE_ITEM;

			TextControl.setIdText(_baseMc.getChildByTree("baseMc.SubDataWinMc.TitleMc.textDt"), 0577, false, true);
			TextControl.setIdText(_baseMc.getChildByTree("baseMc.ShopTitleMc.textDt"), 0579, false, true);
		}
		else if (_priceType == 2) {
			////////////////////////
			//	売却用ウインドウの設定
			////////////////////////
			((MovieClip)_baseMc.getChildByTree("baseMc.SubDataWinMc")).visible				= false;

			listLabel		= LIST_TYPE_ITEM;
			TextControl.setIdText(_baseMc.getChildByTree("baseMc.ShopTitleMc.textDt"), 0580, false, true);
		}
		else if (_priceType == 3) {
			////////////////////////
			//	装備売却の時
			////////////////////////
			((MovieClip)_baseMc.getChildByTree("baseMc.SubDataWinMc")).visible						= true;
			((MovieClip)_baseMc.getChildByTree("baseMc.SubDataWinMc.PossessionTextMc")).visible		= false;
			((MovieClip)_baseMc.getChildByTree("baseMc.SubDataWinMc.TotalSaleTextMc")).visible		= true;

			TextControl.setIdText(_baseMc.getChildByTree("baseMc.SubDataWinMc.TitleMc.textDt"), 0578, false, true);

			listLabel		= LIST_TYPE_EQUIP;

			////////////////////////
			//	ボタン変更
			////////////////////////
			changeTab();
		}

		////////////////////////
		//	基本処理
		////////////////////////
		ZnUtils.StopLabel(_baseMc.getChildByTree("baseMc"), listLabel);
	}

	///	<summary>
	///	装備売却時の装備切り替えだけに使う
	///	</summary>
	protected void changeTab() {
		// Starts at page1 and each later test may override it, so id 1 and any id outside 2 to 4
		// both get the weapon tab label.
		string		tabLabel = SELL_EQUIP_TAB_WEAPON;
		if(_equipFilterId ==  2) {
			tabLabel			= SELL_EQUIP_TAB_PROTECTOR;
		}
		if(_equipFilterId ==  3) {
			tabLabel			= SELL_EQUIP_TAB_ACCESSORY;
		}
		if(_equipFilterId ==  4) {
			tabLabel			= SELL_EQUIP_TAB_MATERIAL;
		}

		ZnUtils.StopLabel(_baseMc.getChildByTree("baseMc.tabWindow"), tabLabel);

		// Shows only the matching caption in the tab window and hides that caption on its own tab
		// button; the other three buttons keep their labels.
		updateTabTextVisible();
	}

	///	<summary>
	///	表示枠の設定更新
	///	</summary>
	protected void updateTabTextVisible() {
		((MovieClip)_baseMc.getChildByTree("baseMc.tabWindow.tabText1Mc")).visible			= (_equipFilterId == 1);
		((MovieClip)_baseMc.getChildByTree("baseMc.tabWindow.tabText2Mc")).visible			= (_equipFilterId == 2);
		((MovieClip)_baseMc.getChildByTree("baseMc.tabWindow.tabText3Mc")).visible			= (_equipFilterId == 3);
		((MovieClip)_baseMc.getChildByTree("baseMc.tabWindow.tabText4Mc")).visible			= (_equipFilterId == 4);

		((MovieClip)_baseMc.getChildByTree("baseMc.tab1Btn.tabTextMc")).visible			= !(_equipFilterId == 1);
		((MovieClip)_baseMc.getChildByTree("baseMc.tab2Btn.tabTextMc")).visible			= !(_equipFilterId == 2);
		((MovieClip)_baseMc.getChildByTree("baseMc.tab3Btn.tabTextMc")).visible			= !(_equipFilterId == 3);
		((MovieClip)_baseMc.getChildByTree("baseMc.tab4Btn.tabTextMc")).visible			= !(_equipFilterId == 4);
	}


	//////////////////////////////////////
	//	メニュー作成関数
	//////////////////////////////////////
	///	<summary>
	///	ベースになった画像上にメニューを作成していく
	///	</summary>
	private void createItemMenu() {

		////////////////////////
		//	表示データの設定
		////////////////////////
		TextControl.setIdText(_baseMc.getChildByTree("baseMc.tab1Btn.tabTextMc.textDt"), 0572, false, true);
		TextControl.setIdText(_baseMc.getChildByTree("baseMc.tab2Btn.tabTextMc.textDt"), 0573, false, true);
		TextControl.setIdText(_baseMc.getChildByTree("baseMc.tab3Btn.tabTextMc.textDt"), 0574, false, true);
		TextControl.setIdText(_baseMc.getChildByTree("baseMc.tab4Btn.tabTextMc.textDt"), 0575, false, true);
		TextControl.setIdText(_baseMc.getChildByTree("baseMc.SellBtnMc.BtnTextMc.textDt"), 0576, false, true);
		// Captions go on both the tab buttons and the tabWindow copies, because
		// updateTabTextVisible shows one or the other for each tab.
		TextControl.setIdText(_baseMc.getChildByTree("baseMc.tabWindow.tabText1Mc.textDt"), 0572, false, true);
		TextControl.setIdText(_baseMc.getChildByTree("baseMc.tabWindow.tabText2Mc.textDt"), 0573, false, true);
		TextControl.setIdText(_baseMc.getChildByTree("baseMc.tabWindow.tabText3Mc.textDt"), 0574, false, true);
		TextControl.setIdText(_baseMc.getChildByTree("baseMc.tabWindow.tabText4Mc.textDt"), 0575, false, true);

		////////////////////////
		//	売却ボタンの作成
		////////////////////////
		_equipSellBtn	= ButtonManager.getInstance().createButton(
			(MovieClip)_baseMc.getChildByTree("baseMc.SellBtnMc"), new ZnCallback.ButtonCallback(cbSellButton), null, null);
		// Stays disabled until at least one piece of equipment is selected in mode 3.
		_equipSellBtn.enable(false);

		////////////////////////
		//	ボタンを定義して作成、コールバックの実行
		////////////////////////
		ButtonBase	btn		= ButtonManager.getInstance().createButton(
						_baseMc.getChildByTree("baseMc.tab1Btn"), new ZnCallback.ButtonCallback(cbTouchTab), null, null);
		// Button ids 1 to 4 are the values cbTouchTab copies into _equipFilterId.
		btn.setId(1);
		_aButton.Add(btn);

		btn		= ButtonManager.getInstance().createButton(
						_baseMc.getChildByTree("baseMc.tab2Btn"), new ZnCallback.ButtonCallback(cbTouchTab), null, null);
		btn.setId(2);
		_aButton.Add(btn);

		btn		= ButtonManager.getInstance().createButton(
						_baseMc.getChildByTree("baseMc.tab3Btn"), new ZnCallback.ButtonCallback(cbTouchTab), null, null);
		btn.setId(3);
		_aButton.Add(btn);

		btn		= ButtonManager.getInstance().createButton(
						_baseMc.getChildByTree("baseMc.tab4Btn"), new ZnCallback.ButtonCallback(cbTouchTab), null, null);
		btn.setId(4);
		_aButton.Add(btn);

		/// <summary>
		/// ソートボタンの作成
		/// </summary>
		btn		= ButtonManager.getInstance().createButton(
						_baseMc.getChildByTree("baseMc.ListSortBtnMc"), new ZnCallback.ButtonCallback(cbSortButton), null, null);
		TextControl.setIdText(_baseMc.getChildByTree("baseMc.ListSortBtnMc.titleMc.textDt"), 2036, false, true);
		// The sort button is added to _aButton too, so enableMenuButton toggles it with the tabs
		// and only mode 3 can enable it.
		_aButton.Add(btn);

		/// ソートテキストを初期内容に戻しておく
		string		msg		= MessageManager.getInstance().getMessage(2052);
		// The initial sort label is message 2052 with its /param/ placeholder replaced by message
		// 37.
		msg					= msg.Replace("/param/", MessageManager.getInstance().getMessage(37));
		setSortLabel(msg);

		////////////////////////
		//	無効
		////////////////////////
		setEnable(false);
	}


	///	<summary>
	///	項目ボタンの作成。表示条項にあるものを作成する
	///	</summary>
	private void createItemButton(ProfileItemData itemData, int index) {
		// The owned count only matters in mode 2, where an item with none owned gets no row.
		int			haveNum		= ProfileSystem.m_profileUser.getItemNum(itemData.m_category, itemData.m_id);

		if(_priceType == 1 || (_priceType == 2 && haveNum > 0)) {
			// Each row is an empty clip holding a zero-width filled rect of height _height, which
			// gives the scroll view the row height. The last argument tells ItemMenuListItem
			// whether the row is for buying.
			MovieClip		target			= new MovieClip();
			target.graphics.beginFill(new Color());
			target.graphics.drawRect(0, 0, 0, _height);
			target.graphics.endFill();
			ItemMenuListItem	menuItem	= new ItemMenuListItem(target, itemData, (_priceType == 1));

			menuItem.setId(index);
			_scrollView.createMenuItem(menuItem);
		}

	}

	///	<summary>
	///	装備品ボタンの作成
	///	</summary>
	private void createEquipButton(ProfileEquip equipData, int index) {
		////////////////////////
		//	売却時の項目に表示
		////////////////////////
		if(_priceType == 3) {
			// IndexOf on the selection decides the flag passed to the row: true when the equipment
			// is not selected (-1). After a tab switch or sort, rows for equipment already picked
			// are rebuilt with false.
			int				addListNum		= _aSellEquips.IndexOf(equipData);

			////////////////////////
			//	アイテム作成
			////////////////////////
			MovieClip		target			= new MovieClip();
			target.graphics.beginFill(new Color());
			target.graphics.drawRect(0, 0, 0, _height2);
			target.graphics.endFill();
			// The row's callback is cbEquipDetail, which enters the detail phase for that
			// equipment.
			ItemMenuEquipListItem	menuItem= new ItemMenuEquipListItem(target, equipData, (addListNum == -1), new ItemMenuEquipListItem.CallbackFunc(cbEquipDetail));
			menuItem.setId(index);
			_scrollView.createMenuItem(menuItem);
		}
	}

	///	<summary>
	///	エラーイベントのリセット
	///	</summary>
	protected void eventReset() {
		// -1 means no pending event; cbItemShopClick compares against it before opening the
		// picker.
		_eventType		= -1;
		_scrollView.setEnable(true);

		// Also ends the touch state of the row held from the last item touch.
		touchEndDeal();
	}

	///	<summary>
	///	全てのボタンを明示的に無効
	///	</summary>
	protected void setEnable(bool bEnable) {
		enableEquipSellButton(bEnable);

		enableMenuButton(bEnable);
		backButtonEnable(bEnable);
	}
	///	<summary>
	///	売却で使っているボタンの無効化
	///	</summary>
	private void enableMenuButton(bool bEnable) {
		// Outside mode 3 the tabs and sort button are always disabled, whatever is requested.
		if(_priceType != 3) {
			bEnable		= false;
		}

		foreach(ButtonBase btn in _aButton) {
			btn.enable(bEnable);
		}
	}
	private void enableEquipSellButton(bool bEnable) {
		// Enabling only takes effect in mode 3 with at least one item selected; in any other case
		// the button is turned off.
		if(_equipSellBtn != null && _priceType == 3 && _aSellEquips.Count > 0) {
			_equipSellBtn.enable(bEnable);
		}
		else {
			_equipSellBtn.enable(false);
		}
	}

	///	<summary>
	///	次のタッチイベント用に現在データを削除
	///	</summary>
	private void touchEndDeal() {
		if(_dealItem != null) {
			_dealItem.touhEnd();
		}

		_dealItem	= null;
	}


	///	<summary>
	///	所有しているアイテムと装備品から、売却できるものだけ抽出して作成しておく
	///	</summary>
	private void updateSellItemData() {
		////////////////////////
		//	売却特別アイテム以外を抽出してくる
		////////////////////////
		_aSellItemData		= new ArrayList();

		// Starts from the inventory the profile reports as sellable, drops category 12, and
		// converts each entry to an item data object.
		ArrayList	aItemList		= ProfileSystem.m_profileUser.getCanSellItemInventoryAry();
		foreach(ProfileItem itemInv in aItemList) {
			if(itemInv.m_category != 12) {
				_aSellItemData.Add(ProfileSystem.m_pItemDataManager.getItemObject(itemInv));
			}
		}

		// cbSortItemCategory decides the order of the sell list.
		AScomp.sort(_aSellItemData, cbSortItemCategory);

		////////////////////////
		//	売却装備品の抽出、付属品
		_aSellEquipItemData			= ProfileSystem.m_profileUser.m_aEquipItem;

		////////////////////////
		//	装備のフィルターとソート
		equipFilter();
		// The equipment source is the profile's own list, held by reference. equipFilter and
		// equipSort write the view into _aDispEquipItem.
		equipSort();
	}

	///	<summary>
	///	アイテムカテゴリーそーと
	///	</summary>
	private bool cbSortItemCategory(object a, object b) {
		// Returns false whenever a's category is below b's; in every other case ids alone decide.
		// For example, a (category 3, id 5) against b (category 2, id 9) gives true because 5 < 9.
		int			pa		= (a as ProfileItemData).m_category;
		int			pb		= (b as ProfileItemData).m_category;
		if(pa < pb) {
			return false;
		}

		int			ia		= (a as ProfileItemData).m_id;
		int			ib		= (b as ProfileItemData).m_id;

		return ia < ib ? true : false;
	}

/////////////////////////////////////
///	コールバック系
/////////////////////////////////////

	///	<summary>
	///	まとめて売却ボタン
	///	</summary>
	private void cbSellButton(ButtonBase btn, AsPoint pt) {
		// A press with nothing selected is ignored.
		if(_aSellEquips.Count == 0)
			return;

		_equipSellBtn.enable(false);
		
		// The total is recomputed from the selection here instead of read from _allSellPrice.
		int sellPrice = 0;
		foreach(ProfileEquip equip in _aSellEquips)
		{
			sellPrice += equip.m_equip.m_sell;
		}

		// With 99,999,000 gold and a 1,500 total, the sum 100,000,500 is over 99999999.
		// EVENT_MAX_GOLD is then raised and the list and buttons are disabled instead of opening
		// the confirm window.
		if(ProfileSystem.m_profileUser.m_gold + sellPrice >  99999999)
		{
			_eventType		= EVENT_MAX_GOLD;
			setEnable(false);

			_scrollView.setEnable(false);
		}
		else
		{
			setPhase(PHASE_EQUIP_SELL);
		}
	}

	///	<summary>
	///	商品ボタン押下でもし商品本体であれば、イベントIDの発行と金の確認を行う
	///	所持数の上限を超えていれば所持限界の処理に移動
	///	</summary>
	private void cbItemShopClick(ScrollViewItemBase itemBase) {

		// Equipment rows that report m_bTouchOk false are ignored.
		if(itemBase is ItemMenuEquipListItem && (itemBase as ItemMenuEquipListItem).m_bTouchOk == false) {
			return;
		}

		/// アイテム
		if(itemBase.GetType().FullName == "ItemMenuListItem") {
			//	アイテム売買かどうかを見る
			DebugUtil.assert(_priceType != 3, "表示タブと作成されたリストアイテムが一致しません。");

			// Before any check, the event is cleared and the row and item are stored, so itemNum
			// and selectItem refer to this row. The row id indexes _aItemData.
			_eventType				= -1;
			_dealItem				= itemBase as ItemMenuListItem;
			_selectItem				= (ProfileItemData)_aItemData[_dealItem.m_id];

			/// 買付
			if(_priceType == 1) {
				/// とりあえず所持数チェック
				int		own		= 0;
				// The 99 limit applies only to items outside category 12 and is compared against
				// the owned count.
				int		max		= 99;

				////////////////////////
				//	回復アイテムの場合は逃げる
				if(_selectItem.m_category == 12) {	/// イベント‘ハイパー薬草の購入’を経由する時限定の制限
					_eventType	= EVENT_EQUIP_DEAL;
				}
				else {
					own				= ProfileSystem.m_profileUser.getItemNum(_selectItem.m_category, _selectItem.m_id);
					if(own >= max) {
						_eventType	= EVENT_ITEM_FULL;
					}

					////////////////////////
					//	ゴールドが足りているか
					if(ProfileSystem.m_profileUser.m_gold < _selectItem.m_buy) {
						_eventType	= EVENT_NOT_GOLD;
					}
				}
			}
			////////////////////////
			//	売却
			else {
				// Selling checks the gold cap against one unit's price only. On overflow it
				// returns with _dealItem still held until the next eventReset.
				if(ProfileSystem.m_profileUser.m_gold + _selectItem.m_sell >  99999999)
				{
					_eventType		= EVENT_MAX_GOLD;
					return;
				}
			}

			////////////////////////
			if(_eventType == -1) {
				// The count picker opens only when no check raised an event.
				setPhase(PHASE_NUM_SELECT);
			}
		}
		/// 装備
		else if(itemBase.GetType().FullName == "ItemMenuEquipListItem") {

			//	リストは装備品ですか？
			DebugUtil.assert(_priceType == 3, "表示タブと作成されたリストアイテムが一致しません。");
			
			ItemMenuEquipListItem		sellItem		= (itemBase as ItemMenuEquipListItem);
			// m_bEnable and m_bCheck are read after touchEnd has been called on the row.
			sellItem.touchEnd(sellItem);

			/// モノがあれば
			if(sellItem.m_bEnable) {
				/// チェック状態
				if(sellItem.m_bCheck) {
					/// 抜け番を探して同じものがなければ追加
					int		index	= _aSellEquips.IndexOf(sellItem.m_itemData);
					// Checking adds the price once, since IndexOf guards against duplicates;
					// unchecking subtracts it only if the item is present. For example, checking
					// 300G and 200G pieces gives 500, and unchecking the first leaves 200.
					if(index == -1) {
						_allSellPrice	+= sellItem.m_itemData.m_equip.m_sell;


						
						_aSellEquips.Add(sellItem.m_itemData);
					}
				}
				/// 解除
				else {
					/// 抜け番を探してヒットしたのを削除
					int		index	= _aSellEquips.IndexOf(sellItem.m_itemData);
					
					if(index >= 0) {
						_allSellPrice	-= sellItem.m_itemData.m_equip.m_sell;
						_aSellEquips.RemoveAt(index);
					}
				}

				/// 一つでも選択されてればまとめて売却ボタンが有効になる
				if(_aSellEquips.Count > 0) {
					enableEquipSellButton(true);
				}
				else {
					enableEquipSellButton(false);
				}

				setSellEquipPrice();
			}
		}

	}

	///	<summary>
	///	ソートボタン
	///	</summary>
	private void cbSortButton(ButtonBase btn, AsPoint pos) {
		// The sort button disables itself at once, so a second press cannot open another sort
		// window.
		btn.enable(false);
		setPhase(PHASE_EQUIP_SORT_SELECT);
	}

	/// <summary>
	/// タブボタン処理。装備品のリスト表示を切り替える
	/// </summary>
	private void cbTouchTab(ButtonBase btn, AsPoint pos) {
		// Only mode 3 reacts, and touching the current tab does nothing. _aSellEquips is kept
		// across tabs, so the total still counts equipment picked on other tabs.
		if(_priceType == 3 && _equipFilterId != btn.m_id) {

			_equipFilterId	= btn.m_id;

			changeTab();

			// Rebuilds _aDispEquipItem from all owned equipment for the new tab, then reapplies
			// the last sort function before the rows are rebuilt.
			equipFilter();
			equipSort();

			updateItemList();
		}
	}

	/// <summary>
	/// バックボタン処理。送られてきたイベントや内部イベントを制御する
	/// </summary>
	private void cbBackButtonTouch(ButtonBase btn, AsPoint pos) {
		// The button disables itself first, so repeated presses do nothing until something enables
		// it again.
		backButtonEnable(false);

		////////////////////////
		///	数量選択の場合
		if(_phase == PHASE_NUM_SELECT) {
			if(_itemNumSelect != null) {
				///	数量選択ウインドウが決定特性は戻るボタン無効だけ
				if(_itemNumSelect.m_bOpening == true) {
					backButtonEnable(true);
				}
				else {
					_itemNumSelect.chancelClose();
				}
			}
		}
		////////////////////////
		///	ボタン位相の場合
		else {
			// Outside count selection, the press is forwarded to the callback given to the
			// constructor, if there is one.
			if(_cbBackButton != null) {
				_cbBackButton(btn, pos);
			}
		}
	}

	/// <summary>
	/// 装備詳細用のガジェットに配置
	/// </summary>
	private void cbEquipDetail(ProfileEquip equip) {
		// Stores the equipment for phaseEquipDetail before entering that phase; the phase's entry
		// action reads it straight away.
		_selectDetailEquip		= equip;
		setPhase(PHASE_EQUIP_DETAIL);
	}


	/// <summary>
	/// 装備詳細用のガジェットの処理が終わる時に一緒に呼び出される
	/// </summary>
	private void cbCloseDetail() {
		setEnable(true);
	}


}
