/*
 * Lists every entry of a reference-book catalog in rows of six, with sort and filter buttons and a
 * monster detail screen opened by tapping an entry. The constructor refreshes the catalog, writes
 * discovered and total counts into the header, registers three extra phases and creates the scroll
 * list. The buttons themselves come from initialize, which the base constructor already ran. Sort,
 * filter and detail each use one phase: the step opens the child and the control polls it each
 * frame until it closes. It then applies the result, releases the child, re-enables the system
 * buttons and returns to idle.
 */
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.text;
using pumpkin.events;
using pumpkin.geom;



//----------------------------------------------------------------
// 一覧クラス.
//----------------------------------------------------------------
public class ListView2 : ListBaseView2
{
	// 定数定義.
	protected static int _PHASE_SORT_IDLE = 21;
	protected static int _PHASE_FILTER_IDLE = 22;
	protected static int _PHASE_MONSTER_PROFILE = 23;
	/// <summary>
	/// Entries per scroll-list row; updateList groups the catalog by this count.
	/// </summary>
	protected static int _LINE_MAX_NUM = 6;

	// 変数定義.
	private int _faceCount;
	// ソート・フィルタ.
	private ReferenceBookFilter _filter	= null;
	private ReferenceBookSort _sort		= null;

	// 図鑑カタログ情報.
	private ReferenceBookCatalog _catalog	= null;
	// プロフィール画面.
	private DetailBaseView _profileView		= null;
	// 選択したリストアイテムの情報.
	private ScrollListItem _selectItem		= null;

	private MovieClip _sortMc;
	private MovieClip _filterMc;
	private ButtonBase _sortButton;
	private ButtonBase _filterButton;
	/// <summary>
	/// When set, the in step skips the in motion and fades the screen in instead.
	/// </summary>
	private bool _bFadeInOutMode;

	// 公開メソッド.
	//----------------------------------------------------------
	// コンストラクタ.
	//----------------------------------------------------------
	public ListView2(ReferenceBookCatalog catalog, bool bMonsterBookMode, bool bFadeInOutMode) : base()
	{
		// カタログの初期化.
		_catalog = catalog;
		_bFadeInOutMode = bFadeInOutMode;

		// 最新情報に更新する.
		_catalog.update();

		// ヘッダー情報作成.
		int num = _catalog.calcNotHatenaSize();
		string text1 = MessageManager.getInstance().getMessage(1133) + "：";
		string text2 = num.ToString() + MessageManager.getInstance().getMessage(1136);

		num = _catalog.calcSize();
		string text3 = MessageManager.getInstance().getMessage(1135) + " ：";
		string text4 = num.ToString() + MessageManager.getInstance().getMessage(1136);

		_setZenText((TextField)_baseMc.getChildByTree("titleBarMc.monsDiscoveryTitleMc.titleDt"), text1, string.Empty, false, true);
		_setZenText((TextField)_baseMc.getChildByTree("titleBarMc.monsDiscoveryTitleMc.numberDt"), text2, string.Empty, false, true);
		_setZenText((TextField)_baseMc.getChildByTree("titleBarMc.monsTotalNumTitleMc.titleDt"), text3, string.Empty, false, true);
		_setZenText((TextField)_baseMc.getChildByTree("titleBarMc.monsTotalNumTitleMc.numberDt"), text4, string.Empty, false, true);
		_setZenText((TextField)_baseMc.getChildByTree("titleBarMc.titleMc.textDt"), MessageManager.getInstance().getMessage(937), string.Empty, false, true);

		// フェーズ制御追加.
		_aPhaseControls[_PHASE_SORT_IDLE] = _controlSortIdle;
		_aPhaseControls[_PHASE_FILTER_IDLE] = _controlFilterIdle;
		// The phase numbers index the tables that the base class's _step dispatches through.
		_aPhaseControls[_PHASE_MONSTER_PROFILE] = _controlMonsterProfile;

		// フェーズ追加.
		_aPhaseSteps[_PHASE_SORT_IDLE] = _stepSortIdle;
		_aPhaseSteps[_PHASE_FILTER_IDLE] = _stepFilterIdle;
		_aPhaseSteps[_PHASE_MONSTER_PROFILE] = _stepMonsterProfile;

		// スクロールリストの初期化.
		_scrollList = new ScrollList(_baseMc.getChildByTree("referenceListMc.listMc") as DisplayObjectContainer, cbItemTouch);
	}

	// リソースの開放.
	public override void release()
	{
		// Each member is nulled after release, so a repeated release call skips it.
		if (_sort != null) _sort.release();
		_sort = null;
		if (_filter != null) _filter.release();
		_filter = null;
		if (_sortButton != null)
		{
			ButtonManager.getInstance().delButton(_sortButton);
			_sortButton = null;
		}
		if (_filterButton != null)
		{
			ButtonManager.getInstance().delButton(_filterButton);
			_filterButton = null;
		}
		if (_profileView != null)
		{
			_profileView.release();
			_profileView = null;
		}
		if (_scrollList != null)
		{
			_scrollList.release();
			_scrollList = null;
		}
		base.release();
	}

	//---------------------------------------------------------------------------
	// 毎フレーム制御
	//---------------------------------------------------------------------------
	public override bool control()
	{
		// The base phase logic runs first, then the scroll list and any open detail view, which
		// only this screen drives.
		bool bRet = base.control();

		// スクロールリストのコントロール.
		if (_scrollList != null) _scrollList.control();

		// プロフィール画面のコントロール.
		if (_profileView != null) _profileView.control();

		return bRet;
	}
	// 初期化部
	protected override void initialize()
	{
		// Runs during the base constructor, before this class's constructor body, so _sortMc,
		// _filterMc and both buttons exist by the time that body runs.
		base.initialize();

		_sortMc = _baseMc.getChildByTree("referenceListMc.sortBtnMc") as MovieClip;
		_filterMc = _baseMc.getChildByTree("referenceListMc.filterBtnMc") as MovieClip;

		//	ボタンタイトル.
		// フィルターボタン作成.
		_filterButton = ButtonManager.getInstance().createButton(_filterMc.getChildByName("sortBtn"), cbClickFilterButton);
		_setZenText((TextField)_filterButton.movie.getChildByTree("titleMc.textDt"), MessageManager.getInstance().getMessage(1230), string.Empty, false, true);

		// ソートボタン作成.
		_sortButton = ButtonManager.getInstance().createButton(_sortMc.getChildByName("sortBtn"), cbClickSortButton);
		_setZenText((TextField)_sortButton.movie.getChildByTree("titleMc.textDt"), MessageManager.getInstance().getMessage(1164), string.Empty, false, true);
	}

	//---------------------------------------------------------------------------
	// コントローラ＆ステップ

	// In.
	protected override void _stepIn()
	{
		// Rows are built before the motion starts, so the list appears already filled.
		updateList();

		// Fade mode stops on stay at once, so the inherited _controlIn can go idle without
		// waiting; otherwise the full in motion plays.
		if(_bFadeInOutMode){
			ZnUtils.StopLabel(_baseMc, "stay");

			_faceCount = 1;						// フェードカウントの初期化.
			ProcessMain.getInstance().fadeIn(_faceCount);
		}else{
			ZnUtils.playLabel(_baseMc, "in");
		}
		
		ZnUtils.playLabel(_sortMc, "in");
		ZnUtils.playLabel(_filterMc, "in");
	}

	// Out.
	protected override void _stepOut()
	{
		// システムボタンを無効にする.
		setEnableSystemButton(false);
	}

	// ソート画面開く.
	private void _stepSortIdle()
	{
		// システムボタンを無効にする.
		setEnableSystemButton(false);

		// ソート開く.
		_sort = new ReferenceBookSort(this);	// presenterView非対応.
		_sort.open();
	}
	// ソートの閉じるのを監視する.
	private void _controlSortIdle()
	{
		// Polls each frame until the dialog reports it has closed. The catalog and list change
		// only when a choice was made.
		if (_sort != null && _sort.m_bClose)
		{
			// ソートで選択したかどうか.
			if (_sort.m_bSelected)
			{
				// ソート情報を登録する.
				_catalog.setSort(_sort.m_selectId);
				// リスト更新.
				updateList();
			}

			// ソート情報開放.
			_sort.release();
			_sort = null;

			// システムボタンを有効状態に戻す.
			setEnableSystemButton(true);

			// Back to idle whether or not a sort was picked.
			_step(_PHASE_IDLE);
		}
	}

	// フィルター画面開く.
	private void _stepFilterIdle()
	{
		// システムボタンを無効にする.
		setEnableSystemButton(false);
		// フィルター開く.
		_filter = new ReferenceBookFilter(this);	// presenterView非対応.
		_filter.open();
	}
	// フィルターの閉じるのを監視する.
	private void _controlFilterIdle()
	{
		// Same pattern as _controlSortIdle, but storing the filter id.
		if (_filter != null && _filter.m_bClose)
		{
			// フィルターで選択したかどうか.
			if (_filter.m_bSelected)
			{
				// フィルター情報を登録する.
				_catalog.setFilter(_filter.m_selectId);
				// リスト更新.
				updateList();
			}
			// フィルター情報開放.
			_filter.release();
			_filter = null;

			// システムボタンを有効状態に戻す.
			setEnableSystemButton(true);

			_step(_PHASE_IDLE);
		}
	}

	// プロフィール画面開く.
	private void _stepMonsterProfile()
	{
		_openProfileView();
	}
	// プロフィール画面の終了チェック.
	private void _controlMonsterProfile()
	{
		// Waits until the detail view has finished destroying, then detaches and releases it
		// before restoring the list state.
		if (_profileView != null && _profileView.m_bIsDestroy)
		{
			if (_profileView.parent != null)
			{
				_profileView.parent.removeChild(_profileView);
			}

			// プロフィール画面を破棄する.
			_profileView.release();
			_profileView = null;

			// プロフィール画面を開けた時のリスト状態に復元する.
			_restartFromDetailView();

			// プロフィールを閉じて、アイドル状態に戻す.
			_step(_PHASE_IDLE);
		}
	}


	//---------------------------------------------------------------------------
	// メンバ内部処理.
	//---------------------------------------------------------------------------
	// リスト情報の更新.
	private void updateList()
	{
		// リスト情報の削除
		_scrollList.removeListItem();
		// Rows are rebuilt from scratch each time: 14 entries give rows of 6, 6 and 2. The loop
		// also stops at the first null entry.
		_scrollList.resetPosition();
		int itemNum = _catalog.calcSize();
		ArrayList addItems = new ArrayList();
		ArrayList addItemsLine = new ArrayList();
		for (int i = 0; i < itemNum; i++)
		{
			ReferenceBookInfoBase info = _catalog.selectByIndex(i);
			if (info == null)
			{
				break;
			}
			addItemsLine.Add(info);
			if (addItemsLine.Count == _LINE_MAX_NUM)
			{
				addItems.Add(addItemsLine);
				addItemsLine = new ArrayList();
			}
		}
		// Adds the last partial row; when the count is an exact multiple of six, this row is empty
		// and skipped.
		if (addItemsLine.Count > 0)
		{
			addItems.Add(addItemsLine);
			addItemsLine = new ArrayList();
		}

		_scrollList.addListItem(addItems);		

		MessageManager messageManager = MessageManager.getInstance();
		// ソートテキスト更新.
		if (_sortButton != null)
			_setZenText((TextField)_sortButton.movie.getChildByTree("textMc.textDt"), messageManager.getMessage(ReferenceBookSort.getSortTextId(_catalog.m_sortId)), string.Empty, false, true);

		// フィルタテキスト更新.
		if (_filterButton != null)
			_setZenText((TextField)_filterButton.movie.getChildByTree("textMc.textDt"), messageManager.getMessage(ReferenceBookFilter.getFilterTextId(_catalog.m_filterId)), string.Empty, false, true);
	}

	// モンスターながめます開く.
	private void _openProfileView()
	{
		// ハテナ情報を表示.
		_catalog.setNotHatena(true);
		// setNotHatena(true) is called before the index lookup and before the detail view is
		// built; _restartFromDetailView turns it back off.
		ReferenceBookInfoBase info = _selectItem.m_selectInfo;
		if(info.isMonster()){
			_profileView = new DetailMonsterView(_catalog, _catalog.selectIndexByInfo(info));
		}else{
			// Entries that are not monsters open no view; the list goes back to idle.
			_catalog.setNotHatena(false);
			_selectItem.touchEnd();
			_selectItem = null;
			_step(_PHASE_IDLE);
			return;
		}

		// The detail view is added on top of the list, and system buttons stay disabled until
		// _restartFromDetailView.
		addChild(_profileView);

		// システムボタンを無効にする.
		setEnableSystemButton(false);
	}
	// モンスターながめる画面を開く前の状態に戻す.
	private void _restartFromDetailView()
	{
		// システムボタンを有効にする.
		setEnableSystemButton(true);

		// 隠し情報を初期化.
		_catalog.setNotHatena(false);

		// Ends the touched item's pressed state and forgets it, so the next tap sets a fresh
		// _selectItem.
		_selectItem.touchEnd();
		_selectItem = null;
	}

	//==========================================================================
	// クラス独自メソッド群.

	// システムボタンの有効設定.
	public void setEnableSystemButton(bool bEnable)
	{
		if (_backBtn != null) _backBtn.enable(bEnable);

		// ソート・フィルタボタン.
		if (_sortButton != null) _sortButton.enable(bEnable);
		if (_filterButton != null) _filterButton.enable(bEnable);

		// スクロールリスト.
		if (_scrollList != null) _scrollList.enable(bEnable);
	}

	//---------------------------------------------------------------------------
	// クリックした時に呼ばれるコールバック関数
	//---------------------------------------------------------------------------
	// ソートボタン押下.
	private void cbClickSortButton(ButtonBase btn, AsPoint pos)
	{
		// Each button only changes phase; the dialog itself is created by that phase's step.
		_step(_PHASE_SORT_IDLE);
	}

	// フィルターボタン押下.
	private void cbClickFilterButton(ButtonBase btn, AsPoint pos)
	{
		_step(_PHASE_FILTER_IDLE);
	}

	// スクロールリストアイテムタップ.
	private void cbItemTouch(ScrollViewItemBase item)
	{
		// Taps on items whose m_selectInfo is null end the touch at once and leave the phase
		// unchanged.
		_selectItem = item as ScrollListItem;
		if (_selectItem.m_selectInfo != null)
		{
			_step(_PHASE_MONSTER_PROFILE);
		}
		else
		{
			_selectItem.touchEnd();
			_selectItem = null;
		}
	}
}
