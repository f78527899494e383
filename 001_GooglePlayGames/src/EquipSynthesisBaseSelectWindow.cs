/*
 * Drives a phase-based equipment selection screen for synthesis: the constants index two parallel
 * callback lists, so setPhase runs a one-time entry handler and control runs that phase's
 * per-frame handler. open filters the equipment list by the active tab, sorts it with the last
 * chosen comparison and rebuilds the scroll list, then plays the in-animation until controlOpen
 * moves to base selection. The sort and detail overlays both remember the current phase in
 * _nextPhase and return to it once their window reports it has finished. Many phase and button
 * handlers are virtual and left empty here, so subclasses supply the actual selection and decide
 * behaviour.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.swf;

/** 武器防具合成、アクセサリ合成基系画面 */
public class EquipSynthesisBaseSelectWindow
{
	/** フェーズ：なし */
	protected const int PHASE_NONE = 0;
	
	/** フェーズ：インウェイト */
	protected const int PHASE_OPEN = 1;

	/** フェーズ：ベース合成選択 */
	protected const int PHASE_BASE_SELECT = 2;

	/** フェーズ：素材合成選択 */
	protected const int PHASE_ADD_SELECT = 3;

	/** フェーズ ：決定 */
	protected const int PHASE_DECIDE = 4;

	/** フェーズ ：継続確認 */
	protected const int PHASE_CONTINUAE = 5;

	/** フェーズ ：ソート選択 */
	protected const int PHASE_SORT_SELECT = 6;

	/** フェーズ ：ソート実行 */
	protected const int PHASE_SORT = 7;

	/** フェーズ ：詳細 */
	protected const int PHASE_DETAIL = 8;

	/** フェーズ ：ページを抜ける */
	protected const int PHASE_END = 9;

	/** 決定ボタン */
	protected const int BUTTON_DECIDE = 1;

	/** タブ、武器 */
	protected const string TAB_WEAPON = "page1";

	/** タブ、防具 */
	protected const string TAB_PROTECT = "page2";

	/** タブ、アクセサリ */
	protected const string TAB_ACCESSORY = "page3";

	/** ベース用スプライト */
	protected DisplayObjectContainer _baseSpr;

	/** ソート用スプライト */
	protected DisplayObjectContainer _sortSpr;

	/** 装備詳細表示用スプライト */
	protected DisplayObjectContainer _detailSpr;

	/** フェーズ */
	protected int _phase;

	/** 次のフェーズ */
	protected int _nextPhase;

	/** フェーズ遷移リスト */
	protected List<ZnCallback.DefaultCallback> _phaseList;

	/** コントロールリスト */
	protected List<ZnCallback.DefaultCallback> _controlList;

	/** ベースMC */
	protected MovieClip _baseMc;

	/** 伝説特殊装備表示欄MC */
	protected MovieClip _previewMc;
	
	/** 決定欄MC */
	protected MovieClip _listMc;

	/** タブMC */
	protected MovieClip _tabMc;

	/** ベースMC演出 */
	protected InStayOutClip _isoMc;

	/** 選択欄演出 */
	protected InStayOutClip _itemListInStayOut;

	/** スクロールビュー */
	protected EquipSynthesisScroll _scrollView;

	/** ソートメニュー */
	protected WindowMenu _sortMenu;

	/** 階級名テキスト */
	protected ZnCallback.IntCallback _cbTopbarBackBtn;
	
	/** ボタン配列 */
	protected ArrayList _aButton;

	/** 装備データリスト */
	protected ArrayList _aEquipData;
	
	/** 表示装備データリスト */
	protected ArrayList _aDsiplayEquipData;

	/** 装備詳細画面 */
	protected EquipItemDetail _equipDetail;
	
	/** ＯＳ用ソートウインドウ */
	protected EquipSortWindow _sortWnd;
	
	/** 決定ボタン */
	protected ButtonBase _decideBtn;
	
	/** ソートボタン */
	protected ButtonBase _sortBtn;

	/** 詳細に行くときのアイテムデータの保持 */
	protected ProfileEquip _detailEquip;

	/** 継続時のアイテムデータ再取得 */
	protected ProfileEquip _continuaeEquip;
	
	/** 合成中フラグ */
	protected bool _bSynthesis;
	
	/** 装備対象を決定 */
	protected bool _bDecide;

	/** 決定ボタン回りのメッセージの表示に必要。ベースの値を取る */
	protected bool _bNotGold;

	/** 常時算出、宝玉開きはバリアブルボタンの座標が変わるので。 */
	protected float _height;

	/** 合成確認メッセージID */
	protected int _checkMessageID;

	/** タブタイプ */
	protected int _tabType;

	/** ステータスソートタイプ */
	protected int sortStatusType;

	/** 最後のソート時のfunc */
	protected ZnCallback.SortCallback _lastSortFunc = EquipSorter.cbSortAttackDsc;

	/** 最後のソート名 */
	protected String _lastSortTitle = MessageManager.getInstance().getMessage(2052).Replace("/param/", MessageManager.getInstance().getMessage(37));

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="parent">親</param>
	/// <param name="baseMc">ベースMC</param>
	/// <param name="cbTopbarBackBtnText">トップバーの階級名テキストを変更するコールバック</param>
	public EquipSynthesisBaseSelectWindow(DisplayObjectContainer parent, MovieClip baseMc, ZnCallback.IntCallback cbTopbarBackBtnText)
	{
		// Three separate layers are created, so the sort window and the detail view have their own
		// containers apart from the base screen; they are added to the parent in base, sort,
		// detail order.
		_baseSpr         = new DisplayObjectContainer();
		_sortSpr         = new DisplayObjectContainer();
		_detailSpr       = new DisplayObjectContainer();
		parent.addChild(_baseSpr);
		parent.addChild(_sortSpr);
		parent.addChild(_detailSpr);

		// フェーズの登録
		_phaseList               = new List<ZnCallback.DefaultCallback>();
		// The list position must equal the PHASE_ constant value because setPhase and control
		// index by _phase; slot 0 (PHASE_NONE) is null so no handler runs before open.
		_phaseList.Add(null);
		_phaseList.Add(phaseOpen);
		_phaseList.Add(phaseBaseSelect);
		_phaseList.Add(phaseAddSelect);
		_phaseList.Add(phaseDecide);
		_phaseList.Add(phaseContinae);
		_phaseList.Add(phaseSortSelect);
		_phaseList.Add(phaseSort);
		_phaseList.Add(phaseDetail);
		_phaseList.Add(phaseEnd);
		// Same indexing as _phaseList; PHASE_END has a null entry, so once the screen ends control
		// only updates the scroll view and sort menu.
		_controlList             = new List<ZnCallback.DefaultCallback>();
		_controlList.Add(null);
		_controlList.Add(controlOpen);
		_controlList.Add(controlBaseSelect);
		_controlList.Add(controlAddSelect);
		_controlList.Add(controlDecide);
        _controlList.Add(controlContinuae);
		_controlList.Add(controlSortSelect);
		_controlList.Add(controlSort);
		_controlList.Add(controlDetail);
		_controlList.Add(null);

		_cbTopbarBackBtn = cbTopbarBackBtnText;

		_baseMc          = baseMc;
		_baseSpr.addChild(_baseMc);
		// メイン演出ページ自体の演出
		_isoMc           = new InStayOutClip(_baseMc, false);
		// ボタン配列
		_aButton                 = new ArrayList();
		// 決定画像
		_listMc         = _baseMc.getChildByTree("windowSetMc.decideBtnSetMc") as MovieClip;
		// 武器防具、アクセサリ選択表示演出
		_itemListInStayOut           = new InStayOutClip(_baseMc.getChildByTree("windowSetMc.itemListSetMc"), false);
		// スクロールビュー
		_scrollView                  = new EquipSynthesisScroll(m_itemListSetMc.getChildByTree("listMc") as MovieClip, cbTouch);

		// Starting at PHASE_NONE means the later setPhase(PHASE_OPEN) in open differs from the
		// current phase and triggers phaseOpen.
		_phase         = PHASE_NONE;
		sortStatusType = 2;

		// 決定ボタン
		_decideBtn                   = ButtonManager.getInstance().createButton(_listMc.getChildByTree("decideBtn"), cbDecideButton);
		_decideBtn.setId(BUTTON_DECIDE);
		_decideBtn.enable(false);

		// カテゴリー選択部分
		MovieClip tabSetBaseMc       = m_itemListSetMc.getChildByTree("tabSetBaseMc") as MovieClip;
		// 下にくるテキスト表示部分（現在の選択タイプを表示している）
		_tabMc                       = tabSetBaseMc.getChildByTree("tabWindow") as MovieClip;
		TextControl.setIdText(_tabMc.getChildByTree("tabText1Mc.textDt"), 1980, false, true);
		TextControl.setIdText(_tabMc.getChildByTree("tabText2Mc.textDt"), 1981, false, true);
		TextControl.setIdText(_tabMc.getChildByTree("tabText3Mc.textDt"), 1982, false, true);

		// カテゴリー切り替え部分
		ButtonBase tabButton         = ButtonManager.getInstance().createButton(tabSetBaseMc.getChildByTree("tab1Btn"), cbTabButton);
		tabButton.setId(1);
		_aButton.Add(tabButton);
		tabButton                    = ButtonManager.getInstance().createButton(tabSetBaseMc.getChildByTree("tab2Btn"), cbTabButton);
		tabButton.setId(2);
		_aButton.Add(tabButton);
		tabButton                    = ButtonManager.getInstance().createButton(tabSetBaseMc.getChildByTree("tab3Btn"), cbTabButton);
		tabButton.setId(3);
		_aButton.Add(tabButton);
		TextControl.setIdText(tabSetBaseMc.getChildByTree("tab1Btn.tabTextMc.textDt"), 1980, false, true);
		TextControl.setIdText(tabSetBaseMc.getChildByTree("tab2Btn.tabTextMc.textDt"), 1981, false, true);
		TextControl.setIdText(tabSetBaseMc.getChildByTree("tab3Btn.tabTextMc.textDt"), 1982, false, true);

		// ソートボタン
		_sortBtn = ButtonManager.getInstance().createButton(m_itemListSetMc.getChildByTree("sortBtn"), _cbClickSortBtn);
		TextControl.setIdText(m_itemListSetMc.getChildByTree("sortBtn.titleMc.textDt"), 2036, false, true);
		_aButton.Add(_sortBtn);
		setSortLabel(_lastSortTitle);

		//スクロールバー基準なので作る
		MovieClip item              = ResourceManager.getInstance().createResource("itemListBtn", EquipSynthesizeMain.fileName);
		_height                     = item.height;

		// Input stays off until a subclass or later flow enables it; the scroll view is disabled
		// too.
		setEnable(false);
	}

	/// <summary>
	/// 解放処理
	/// </summary>
	public virtual void release()
	{
		// Tab and sort buttons live in _aButton, while the decide button is deleted separately
		// because it was never added there.
		foreach (ButtonBase button in _aButton)
		{
			ButtonManager.getInstance().delButton(button, true);
		}
		if (_decideBtn != null)
		{
			ButtonManager.getInstance().delButton(_decideBtn, true);
		}
		_decideBtn           = null;
		if (_sortMenu != null)
		{
			_sortMenu.release();
		}
		_sortMenu            = null;
		// Child objects are released and nulled before their display containers are detached, and
		// each null check lets release run even when an overlay was never opened.
		if (_equipDetail != null)
		{
			_equipDetail.release();
		}
		_equipDetail         = null;
		if (_scrollView != null)
		{
			_scrollView.release();
		}
		_scrollView          = null;
		if (_itemListInStayOut != null)
		{
			_itemListInStayOut.release();
		}
		_itemListInStayOut   = null;
		if (_isoMc != null)
		{
			_isoMc.release();
		}
		_isoMc               = null;
		if (_baseMc != null && _baseMc.parent != null)
		{
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc              = null;
		if (_baseSpr != null)
		{
			// Children are removed before each layer is detached from its parent.
			_baseSpr.removeAllChildren();
			_baseSpr.parent.removeChild(_baseSpr);
		}
		_baseSpr             = null;
		if (_sortSpr != null)
		{
			_sortSpr.removeAllChildren();
			_sortSpr.parent.removeChild(_sortSpr);
		}
		_sortSpr             = null;
		if (_detailSpr != null)
		{
			_detailSpr.removeAllChildren();
			_detailSpr.parent.removeChild(_detailSpr);
		}
		_detailSpr           = null;
	}

	/// <summary>
	/// 操作処理
	/// </summary>
	public virtual void control()
	{
		// The current phase's control handler runs first, then the scroll view and sort menu
		// update every frame regardless of phase.
		if (_controlList != null && _controlList[_phase] != null)
		{
			_controlList[_phase]();
		}
		if (_scrollView != null)
		{
			_scrollView.control();
		}
		if (_sortMenu != null)
		{
			_sortMenu.control();
		}
	}

	/// <summary>
	/// 開く
	/// </summary>
	/// <param name="aEquipData">装備データリスト</param>
	/// <param name="bSynthesis">合成中フラグ</param>
	public virtual void open(ArrayList aEquipData, bool bSynthesis = true)
	{
		_aEquipData    = aEquipData;
		_bSynthesis    = bSynthesis;

		// Every open starts on tab 1, unlike continuaeOpen, which keeps the current tab.
		_tabType       = 1;
		// The order matters: filtering replaces _aDsiplayEquipData, sorting orders that new list,
		// and only then are the scroll rows built from it.
		equipListFilter(_tabType);
		equipListSort();
		createEquipList();
		setTabNewIcon();

		setPhase(PHASE_OPEN);
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public virtual void close()
	{
		setEnable(false);
		_scrollView.reset();
		_decideBtn.enable(false);

		// Closing clears the new markers on the user's equipment, so NEW icons do not return on
		// the next open.
		ProfileSystem.m_profileUser.resetEquipIsNew();

		// The out-animation starts only when the in-animation has settled (m_bStay); a close
		// during the in-animation skips it.
		if (_isoMc.m_bStay)
		{
			_isoMc.startOut(null);
		} 
	}

	/// <summary>
	/// 戻るボタン
	/// </summary>
	public virtual void backButton()
	{
		// Back input is ignored until the screen has fully animated in.
		if (!m_bStay)
		{
			return;
		}
		// Passes 3 to the top bar callback supplied to the constructor before closing and ending.
		_cbTopbarBackBtn(3);
		close();
		setPhase(PHASE_END);
	}

	/// <summary>
	/// バックキーを使用できるか
	/// </summary>
	public virtual bool isBackKey()
	{
		return true;
	}

	/// <summary>
	/// 再決定
	/// </summary>
	public virtual void reDecide()
	{
		// setPhase does nothing when the phase is unchanged, so calling this while already in
		// PHASE_DECIDE does not replay the decide animation.
		setPhase(PHASE_DECIDE);
	}

	/// <summary>
	/// m_bStay, m_bOn and m_bEnd mirror the animation state of the base clip's in/out controller.
	/// </summary>
	public bool m_bStay
	{
		get 
		{ 
			return _isoMc.m_bStay; 
		}
	}

	public bool m_bOn
	{
		get 
		{ 
			return _isoMc.m_bOn; 
		}
	}

	public bool m_bEnd
	{
		get 
		{ 
			return _isoMc.m_bEnd; 
		}
	}

	/// <summary>
	/// 装備対象を決定
	/// </summary>
	public bool m_bDecide
	{
		get 
		{ 
			return _bDecide; 
		}
	}

	public bool m_bNotGold
	{
		get 
		{ 
			return _bNotGold; 
		}
	}

	/// <summary>
	/// 宝玉相殺メッセージのコードを拾う
	/// </summary>
	public int m_checkMessageId
	{
		get
		{
			return _checkMessageID;
		}
	}

	public virtual bool m_bOpenedWindow
	{
		get
		{
			// True while the detail view or the sort window is open over the list.
			return _phase==PHASE_DETAIL || _phase == PHASE_SORT_SELECT;
		}
	}

	/// <summary>
	/// フェーズを設定
	/// </summary>
	/// <param name="phase">フェーズ</param>
	protected virtual void setPhase(int phase)
	{
		// The entry handler runs only on a real change, so repeated calls with the same phase are
		// harmless and do not rerun it.
		if (_phase != phase)
		{
			_phase = phase;
			if (_phaseList != null && _phaseList[_phase] != null)
			{
				_phaseList[_phase]();
			}
		}
	}

	#region OPEN
	/// <summary>
	/// フェーズ - 開く
	/// </summary>
	protected virtual void phaseOpen()
	{
		// Both the whole screen and the item list animate in together; controlOpen watches only
		// the base clip to decide when to continue.
		_isoMc.startIn(null);
		_itemListInStayOut.startIn(null);
	}

	/// <summary>
	/// コントロール - 開く
	/// </summary>
	protected virtual void controlOpen()
	{
		if (_isoMc.m_bStay)
		{
			// Once settled, the screen moves to base selection, whose entry handler parks the
			// decide area and updates the empty-list message.
			setPhase(PHASE_BASE_SELECT);
		}
	}
	#endregion

	/// <summary>
	/// ベース選択フェーズ
	/// </summary>
	protected virtual void phaseBaseSelect()
	{
		// 決定画像はベース選択フェーズの時のみ
		ZnUtils.StopLabel(_listMc, "stop");
		// Shows the empty-list text only when the filtered list has no entries.
		setListMessage();
	}

	/// <summary>
	/// ベース選択コントロール
	/// </summary>
	protected virtual void controlBaseSelect()
	{
	}

	/// <summary>
	/// 追加装備選択フェーズ
	/// </summary>
	protected virtual void phaseAddSelect()
	{
		// 決定画像はベース選択フェーズの時のみ
		ZnUtils.StopLabel(_listMc, "stop");
	}

	/// <summary>
	/// 追加装備選択コントロール
	/// </summary>
	protected virtual void controlAddSelect()
	{
	}

	/// <summary>
	/// 合成確認フェーズ
	/// </summary>
	protected virtual void phaseDecide()
	{
		// 確認に置き換える
		if (_listMc.currentLabel == "stop")
		{
			// From the parked "stop" state the decide area animates in; from any other label it
			// jumps straight to "end" without animating.
			ZnUtils.playLabel(_listMc, "in");
		}
		else
		{
			ZnUtils.StopLabel(_listMc, "end");
		}
	}

	/// <summary>
	/// 合成確認フェーズコントロール
	/// </summary>
	protected virtual void controlDecide()
	{
		// 戻るでフェーズ化
	}

	/// <summary>
	/// 継続フェーズ
	/// </summary>
	protected virtual void phaseContinae()
	{
		// Sceneから飛んでくる
		// 継続のボタンのイベントはSceneで処理
	}

	/// <summary>
	/// 継続フェーズコントロール
	/// </summary>
	protected virtual void controlContinuae()
	{
		// 継続、継続しないボタンを押した時に処理
	}

	/// <summary>
	/// フェーズ - ソートセレクト
	/// </summary>
	protected virtual void phaseSortSelect()
	{
		// The decide button is turned off while the sort window is up and back on when
		// controlSortSelect sees the window close.
		_decideBtn.enable(false);
		// The sort window receives the current filtered list and draws in the dedicated sort
		// layer.
		_sortWnd                     = new EquipSortWindow(_sortSpr, _aDsiplayEquipData);
		_sortWnd.open();
	}

	/// <summary>
	/// コントロール - ソートセレクト
	/// </summary>
	protected virtual void controlSortSelect()
	{
		// 戻るに来る
		if (_sortWnd.m_bClose)
		{
			// After the window closes, control moves to PHASE_SORT, which applies or discards the
			// choice before returning.
			_decideBtn.enable(true);
			setPhase(PHASE_SORT);
		}
	}

	/// <summary>
	/// フェーズ - ソート
	/// </summary>
	protected virtual void phaseSort()
	{
		// Reset to -1 first, so a closed window with no selection leaves sortStatusType at -1.
		sortStatusType              = -1;
		if (_sortWnd.m_bSelected)
		{
			// The window's sorted result replaces the display list, and its comparison and title
			// are stored so later tab switches and continuaeOpen reuse the same order.
			_aDsiplayEquipData = _sortWnd.m_aResultSort;
			sortStatusType     = _sortWnd.getSortParameter();
			_lastSortFunc      = _sortWnd.getResultSortFUnc();
			_lastSortTitle     = _sortWnd.m_resultLabel;
			setSortLabel(_lastSortTitle);
			equipListSort();
			createEquipList();
		}
		// The window is released in both cases; controlSort then restores the saved phase on the
		// next frame.
		_sortWnd.release();
		_sortWnd                    = null;
	}

	/// <summary>
	/// コントロール - ソート
	/// </summary>
	protected virtual void controlSort()
	{
		// 画面遷移
		setPhase(_nextPhase);
		_nextPhase                  = -1;
	}

	/// <summary>
	/// フェーズ - 詳細表示
	/// </summary>
	protected virtual void phaseDetail()
	{
		setEnable(false);
		_decideBtn.enable(false);
		// The detail view draws in its own layer and shows the equipment captured by cbDetailOpen.
		_equipDetail                = new EquipItemDetail(_detailSpr, false, false, true, null);
		_equipDetail.open(_detailEquip);
	}

	/// <summary>
	/// コントロール - 詳細表示
	/// </summary>
	protected virtual void controlDetail()
	{
		// 閉じる
		if (_equipDetail.m_bEnd)
		{
			// The view is polled each frame; once it reports its end it is released, the held
			// equipment cleared, and the phase saved by cbDetailOpen restored.
			_equipDetail.release();
			_equipDetail            = null;
			_detailEquip            = null;
			_decideBtn.enable(true);
			setPhase(_nextPhase);
		}
	}

	/// <summary>
	/// フェーズ - 終了
	/// </summary>
	protected virtual void phaseEnd()
	{
	}

	/// <summary>
	/// 継続ダイアログで来たやつ
	/// </summary>
	protected void continuaeOpen(ArrayList aEquipData)
	{
		// Used after a synthesis when the player continues: the refreshed list is rebuilt under
		// the current tab and last sort, and the scroll view is positioned at _continuaeEquip.
		_aEquipData         = aEquipData;
		// The synthesis flag is forced on whatever the previous open used, so new rows are created
		// in synthesis mode.
		_bSynthesis         = true;

		//アクセサリ武器をもういっかいとめくり直して
		equipListFilter(_tabType);
		setSortLabel(_lastSortTitle);
		equipListSort();
		createEquipList();
		setTabNewIcon();
		//設定する場所
		_scrollView.setTargetPos(_continuaeEquip);
		setPhase(PHASE_CONTINUAE);
	}

	/// <summary>
	/// 装備選択リスト在 EquipSynthesisScrollItemを作る
	/// </summary>
	/// <param name="profileEquip">参照データ</param>
	/// <returns>アイテム</returns>
	protected virtual EquipSynthesisScrollItem _createEquipSynthesisScrollItem(ProfileEquip profileEquip)
	{
		// Each row is an empty clip with a zero-width rectangle _height tall, so rows have a fixed
		// height; default(UnityEngine.Color) is all zero, making the fill transparent.
		MovieClip item                                  = new MovieClip();
		//scale9 が出来ないので、
		item.graphics.beginFill(default(UnityEngine.Color));
		item.graphics.drawRect(0, 0, 0, _height);
		item.graphics.endFill();
		// The row receives cbDetailOpen, so opening a row's detail goes through the phase-saving
		// path.
		return new EquipSynthesisScrollItem(item, profileEquip, _bSynthesis, cbDetailOpen);
	}

	/// <summary>
	/// 装備選択リスト作成
	/// </summary>
	protected virtual void createEquipList()
	{
		// Clears old rows first; an empty filtered list leaves the scroll view empty.
		_scrollView.reset();
		if (_aDsiplayEquipData.Count > 0)
		{
			for (int i = 0; i < _aDsiplayEquipData.Count; i++)
			{
				_scrollView.addScrollItem(_createEquipSynthesisScrollItem(_aDsiplayEquipData[i] as ProfileEquip));
			}
		}
		// Passes -1 to the scroll view's selection check after the rows are rebuilt.
		_scrollView.checkEquipSelect(-1);
	}

	/// <summary>
	/// タブMCのNEWアイコン表示切替
	/// </summary>
	protected void setTabNewIcon()
	{
		// カテゴリー選択部分
		MovieClip baseMc         = m_itemListSetMc.getChildByTree("tabSetBaseMc") as MovieClip;
		(baseMc.getChildByTree("tab1NewMc") as MovieClip).visible = false;
		(baseMc.getChildByTree("tab2NewMc") as MovieClip).visible = false;
		(baseMc.getChildByTree("tab3NewMc") as MovieClip).visible = false;

		// The full unfiltered list is scanned, so a tab's NEW mark can appear while a different
		// tab is shown; tab number is m_type plus one, e.g. a new item with m_type 1 lights
		// tab2NewMc, and other types light nothing.
		for (int i = 0; i < _aEquipData.Count; i++)
		{
			ProfileEquip equip   = _aEquipData[i] as ProfileEquip;
			if (equip.m_isNew)
			{
				switch (equip.m_equip.m_type)
				{
					case 0:
						(baseMc.getChildByTree("tab1NewMc") as MovieClip).visible = true;
						break;
					case 1:
						(baseMc.getChildByTree("tab2NewMc") as MovieClip).visible = true;
						break;
					case 2:
						(baseMc.getChildByTree("tab3NewMc") as MovieClip).visible = true;
						break;
				}
			}
		}
	}

	/// <summary>
	/// ラベル設定
	/// </summary>
	protected virtual void setLabel()
	{
		// 決定
		TextControl.setIdText(_listMc.getChildByTree("decideBtn.textMc.textDt"), 9, false, true);
		// 下部メインテキスト
		TextControl.setIdText(m_itemListSetMc.getChildByTree("textMc.textDt"), 582, false, true);
	}

	/// <summary>
	/// ソート部分のラベル設定
	/// </summary>
	/// <param name="strLabel">表示したい文字列</param>
	protected virtual void setSortLabel(String strLabel)
	{
		// Writes the label under the sort button, which is the same text the sort window returns
		// as m_resultLabel.
		TextControl.setText(m_itemListSetMc.getChildByTree("sortBtn.textMc.textDt"), strLabel, false, true, null);
	}

	/// <summary>
	/// リストのメッセージを設定
	/// </summary>
	protected void setListMessage()
	{
		// The message clip is visible only for an empty filtered list; cbTabButton calls this
		// after refiltering.
		if (_aDsiplayEquipData.Count > 0)
		{
			m_itemListSetMc.getChildByTree("textMc").visible = false;
		}
		else
		{
			m_itemListSetMc.getChildByTree("textMc").visible = true;
		}
	}

	/// <summary>
	/// 有効化
	/// </summary>
	/// <param name="bEnable">有効化フラグ</param>
	protected virtual void setEnable(bool bEnable)
	{
		// Covers the three tabs, the sort button and the scroll view, but not the decide button.
		foreach (ButtonBase button in _aButton)
		{
			button.enable(bEnable);
		}
		_scrollView.enable(bEnable);
	}
	/// <summary>
	/// Empty here; _cbClickSortBtn calls it so a subclass with a preview panel can lock it during
	/// sorting.
	/// </summary>
	public virtual void setPreviewEnable(bool bEnable)
	{
	}

	/// <summary>
	/// 装備リストソートをかける
	/// </summary>
	protected void equipListSort()
	{
		// Orders the current display list with the stored comparison; skipped when none is stored.
		if (_lastSortFunc != null)
		{
			AScomp.sort(_aDsiplayEquipData, _lastSortFunc);
		}
	}

	/// <summary>
	/// 装備リストフィルタをかける
	/// </summary>
	/// <param name="filterId">装備のタイプ</param>
	protected void equipListFilter(int filterId)
	{
		// Example: filterId 2 stops the tab window at "page2", hides tab2Btn's own label, shows
		// only tabText2Mc and asks EquipSorter for type 2 entries; ids outside 1 to 3 leave the
		// tab label unchanged and hide every bottom text.
		_tabType = filterId;
		switch (filterId)
		{
			case 1:
				ZnUtils.StopLabel(_tabMc, TAB_WEAPON);
				break;
			case 2:
				ZnUtils.StopLabel(_tabMc, TAB_PROTECT);
				break;
			case 3:
				ZnUtils.StopLabel(_tabMc, TAB_ACCESSORY);
				break;
		}
		MovieClip baseMc      = m_itemListSetMc.getChildByTree("tabSetBaseMc") as MovieClip;
		baseMc.getChildByTree("tab1Btn.tabTextMc").visible = _tabType != 1;
		baseMc.getChildByTree("tab2Btn.tabTextMc").visible = _tabType != 2;
		baseMc.getChildByTree("tab3Btn.tabTextMc").visible = _tabType != 3;

		// 下部メインテキスト切り替え
		_tabMc.getChildByTree("tabText1Mc").visible = (_tabType == 1);
		_tabMc.getChildByTree("tabText2Mc").visible = (_tabType == 2);
		_tabMc.getChildByTree("tabText3Mc").visible = (_tabType == 3);

		// 装備リストをフィルタにかける
		_aDsiplayEquipData = EquipSorter.filterEquip(_aEquipData, filterId);
	}

	//------------
	// コールバック
	//------------

	/// <summary>
	/// カテゴリー切り替えボタンのコールバック
	/// </summary>
	/// <param name="btn">カテゴリーボタン</param>
	/// <param name="pos">押された座標</param>
	protected virtual void cbTabButton(ButtonBase btn, AsPoint pos)
	{
		// カテゴリー切り替え
		_tabType = btn.m_id;
		// Filtering rebuilds the list, so it must come before the message check, the sort and the
		// row rebuild.
		equipListFilter(_tabType);

		// 現在のベースを調べるのにリストがあるので下のメッセージのチェック
		setListMessage();
		equipListSort();
		createEquipList();
	}

	/// <summary>
	/// 詳細画面を開く
	/// </summary>
	protected virtual void cbDetailOpen(ProfileEquip equip)
	{
		// Saves the current phase so controlDetail can return to it when the view closes.
		_nextPhase                  = _phase;
		_detailEquip                = equip;
		setPhase(PHASE_DETAIL);
	}

	/// <summary>
	/// クリックしたソートボタン
	/// </summary>
	/// <param name="btn">ボタン</param>
	/// <param name="pos">座標</param>
	protected void _cbClickSortBtn(ButtonBase btn, AsPoint pos)
	{
		// Saves the current phase for controlSort, and locks the tabs, scroll view and preview
		// before the sort window opens.
		_nextPhase                  = _phase;
		setEnable(false);
		setPreviewEnable(false);
		setPhase(PHASE_SORT_SELECT);
	}

	/// <summary>
	/// 決定ボタン
	/// </summary>
	/// <param name="btn">決定ボタン</param>
	/// <param name="pos">座標</param>
	protected virtual void cbDecideButton(ButtonBase btn, AsPoint pos)
	{
	}

	/// <summary>
	/// スクロールビューのクリックアイテム
	/// </summary>
	protected virtual void cbTouch(ScrollViewItemBase item)
	{
		// 今回は使えないので継承先で空のコールバックを返して使う
	}

	//------------
	// 独自プロパティ
	//------------

	/// <summary>
	/// 選択リストのMC
	/// </summary>
	protected virtual MovieClip m_itemListSetMc
	{
		// Looked up by tree path on every access rather than cached, so it always reflects the
		// current _baseMc.
		get
		{
			return _baseMc.getChildByTree("windowSetMc.itemListSetMc.listSetMc") as MovieClip;
		}
	}
}
