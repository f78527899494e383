/*
 * Runs the profile screen's title-selection popup as a small phase machine, driven by control()
 * each frame. The constructor loads the UI clip, wires the close and sort buttons, builds a "none"
 * entry with id -1 and enters the init phase. That phase sorts newest first, fills the
 * PlayerProfileTitleScroll list and plays "in". Once the clip rests on "stay" the buttons are
 * enabled; the sort button opens a PlayerProfileTitleSort window that is polled until it closes,
 * and the close button copies the list's choice into the profile user and plays "out". Callers
 * poll m_isClose, then read m_isTitleId and m_isLastOpenTime and call release().
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;

public class PlayerProfileTitle
{
	//// クラス定数 /////////////////////////////////////////////
	private const int _PHASE_INIT		= 1 ;				// 初期化

	private const int _PHASE_EXEC		= 2 ;				// 実行
	private const int _PHASE_UPDATE	= 3 ;				// 実行中データ更新
	private const int _PHASE_SORT		= 4 ;				// 一覧ソートウィンドウ

	private const int _PHASE_CLOSE	= 99;				// 終了

	/// <summary>
	/// The sort mode values double as the button ids in PlayerProfileTitleSort; for any other
	/// value, such as SORT_INVALID, _setSort skips sorting and only reorders the copy.
	/// </summary>
	public const int SORT_INVALID		= -1 ;			// ソートモード

	public const int SORT_NEW			= 0 ;				// ソートモード
	public const int SORT_OLD			= 1 ;				// ソートモード
	public const int SORT_ABC			= 2 ;				// ソートモード

	//// 変数 //////////////////////////////////////////
	private DisplayObjectContainer		_parent;

	private MovieClip							_titleSelectMc;	        // UI_Profile.swf 読み込み済みのmc
	private int									_phase;

	/// <summary>
	/// The list passed in; _setSort sorts a copy of it, so its own order is left as it was.
	/// </summary>
	private List<PlayerProfileTitleData> _aTitle = new List<PlayerProfileTitleData>();
	/// <summary>
	/// List handed to the scroll view: rows for the current title first, the rest in sort order,
	/// then the "none" entry.
	/// </summary>
	private ArrayList							_sortTitleList = new ArrayList();

	/// <summary>
	/// Titles whose m_GetTime is later than this show the New icon; it is replaced with the current
	/// epoch time on close.
	/// </summary>
	private int									_lastOpenTime;
	private int									_titleId;				// 選択ID
	private PlayerProfileTitleSort		_sortWindow = null;
	/// <summary>
	/// "None" row with id -1 and message 949 as its name, appended to every non-empty sorted list.
	/// </summary>
	private PlayerProfileTitleData _purgeBtnTitleData;

	private PlayerProfileTitleScroll	_scrollList = null;
	private bool						_bSortMenuClose = false;

	private ButtonBase _endBtn = null;
	private ButtonBase _sortBtn = null;


	//// constructor / destructor//////////////////////////////////

	public PlayerProfileTitle( DisplayObjectContainer parent, List<PlayerProfileTitleData> titleList, int lOpenTime, int titleId )
	{
		_parent = parent;
		_titleSelectMc = ResourceManager.getInstance().createResource("PlayerTitleSelect", "Profile/UI_Profile.swf");
		_parent.addChild(_titleSelectMc);

		_titleId = titleId;					// 現在の称号ID

		// 称号一覧
		_aTitle = titleList;

		// 編集用取得した称号情報
		PlayerProfileTitleData titleCheckData = null;
		// If no entry matches, titleCheckData stays null and the scroll list checks the id -1 row
		// instead.
		foreach(PlayerProfileTitleData data in _aTitle) {
			if( data.m_TitleId == _titleId ) {
				titleCheckData = data;
				break;
			}
		}

		_scrollList = new PlayerProfileTitleScroll( _titleSelectMc, titleCheckData );

		_lastOpenTime = lOpenTime;				// 現在の最終選択時刻

		// 「選択できる称号一覧」メッセージ
		TextControl.setIdText(_titleSelectMc.getChildByTree("playerTitleSelectMc.popupTitleMc.textDt"),
			947, false, true);

		// 「現在選択中の称号」メッセージ
		TextControl.setIdText(_titleSelectMc.getChildByTree("playerTitleSelectMc.currentPrayerTitleTextMc.textDt"),
			948, false, true);

		// 終了ボタン
		_endBtn = new ButtonBase(_titleSelectMc.getChildByTree("playerTitleSelectMc.closeBtn") as MovieClip, _cbEndButton);
		// Registered with the button manager here and removed in release(); it stays disabled
		// until the exec phase.
		ButtonManager.getInstance().addButton(_endBtn, 0, false);

		TextControl.setIdText(_titleSelectMc.getChildByTree("playerTitleSelectMc.closeBtn.textMc.textDt"),
			9, false, true);
	
		// ソート選択
		_sortBtn = new ButtonBase( _titleSelectMc.getChildByTree("playerTitleSelectMc.changeBtn") as MovieClip, _cbSortButton);
		ButtonManager.getInstance().addButton(_sortBtn, 0, false);

		TextControl.setIdText(_titleSelectMc.getChildByTree("playerTitleSelectMc.changeBtn.textMc.textDt"),
			943, false, true);
		TextControl.setIdText(_titleSelectMc.getChildByTree("playerTitleSelectMc.changeBtn.titleMc.textDt"),
			942, false, true);

		// Row data for the "none" entry: id -1 and getDate 0, so it shows the New icon only if the
		// last open time is negative.
		Hashtable hashtable = new Hashtable();
		hashtable["id"] = -1;
		hashtable["name"] = MessageManager.getInstance().getMessage( 949 );
		hashtable["kana"] = string.Empty;
		hashtable["getDate"] = 0;

		_purgeBtnTitleData = new PlayerProfileTitleData();
		_purgeBtnTitleData.setTitleData(hashtable);

		// 初期値は全ボタン無効.
		_buttonEnable(false);

		// Must come last: the init phase uses the scroll list, the clip and the "none" entry built
		// above.
		_setPhase( _PHASE_INIT );
	}

	/// <summary>
	/// 解放処理
	/// </summary>
	public void release()
	{
		// Detaches the clip from its current parent, then drops each owned object; each button is
		// released before it is deleted from the button manager.
		if ((this._titleSelectMc != null) && (this._titleSelectMc.parent != null))
		{
			this._titleSelectMc.parent.removeChild(this._titleSelectMc);
		}
		this._titleSelectMc = null;

		this._parent = null;

		if (this._sortWindow != null)
		{
			this._sortWindow.release();
		}
		this._sortWindow = null;

		// ソートボタン
		if (_sortBtn != null) {
			_sortBtn.release();
			ButtonManager.getInstance().delButton( _sortBtn, true );
		}
		this._sortBtn = null;

		// 終了ボタン
		if (_endBtn != null) {
			_endBtn.release();
			ButtonManager.getInstance().delButton( _endBtn, true );
		}
		this._endBtn = null;

		if (this._scrollList != null)
		{
			this._scrollList.release();
		}
		this._scrollList = null;
	}


	//// private method /////////////////////////////////////////////

	/// <summary>
	/// フェーズ更新
	/// </summary>
	/// <param name="phase"></param>
	private void _setPhase( int phase )
	{
		// Acts only on a change, so repeating the current phase does not rerun its entry step; an
		// entry step may switch phase itself, as the update phase does.
		if( _phase != phase ) {
			_phase = phase;
			switch( _phase ) {
			case _PHASE_INIT:
				_phaseInit();
				break;
			case _PHASE_EXEC:
				_phaseExec();
				break;
			case _PHASE_UPDATE:
				_phaseUpdateSet();
				break;
			case _PHASE_SORT:
				_phaseSort();
				break;
			case _PHASE_CLOSE:
				_phaseClose();
				break;
			}
		}
	}

	/// <summary>
	/// 称号選択
	/// </summary>
	public void control()
	{
		// Only init, exec and sort have per-frame work; close just waits for the "out" animation.
		// The scroll list is driven every frame whatever the phase.
		switch( _phase ) {
		case _PHASE_INIT:
			_controlInit();
			break;
		case _PHASE_EXEC:
			_controlExec();
			break;
		case _PHASE_SORT:
			_controlSort();
			break;
		}

		if (this._scrollList != null)
		{
			this._scrollList.control();
		}

		return;
	}

	/// <summary>
	/// mc画面in
	/// </summary>
	public void InStay()
	{
		ZnUtils.playLabel(_titleSelectMc, "in");
	}

	/// <summary>
	/// mc画面out
	/// </summary>
	public void OutStay()
	{
		ZnUtils.playLabel(_titleSelectMc, "out");
	}

	/// <summary>
	/// 読み込み完了
	/// </summary>
	public bool m_isLoadingEnd
	{
		get { return (_phase == _PHASE_EXEC ); }
	}

	/// <summary>
	/// 称号ID
	/// </summary>
	public int m_isTitleId
	{
		get { return (_titleId); }
	}

	/// <summary>
	/// 最終選択時刻
	/// </summary>
	public int m_isLastOpenTime
	{
		get{ return( _lastOpenTime ); }
	}

	/// <summary>
	/// 終了状態か否か.
	/// </summary>
	public bool m_isClose
	{
		get {
			// True only when the clip has reached its "end" label during the exec or close phase;
			// during init or sort it is false.
			if ( _phase == _PHASE_EXEC ||  _phase == _PHASE_CLOSE ) {
				return _titleSelectMc.currentLabel == "end";
			} else {
				return( false );
			}
		}
	}


	//// フェーズ：初期化 /////////////////////////////////////////////
	private void _phaseInit()
	{
		// The list is sorted and filled before "in" plays, so it is already laid out when the clip
		// appears.
		_setSort( SORT_NEW );	// ソート：新しい順
		_scrollList.setTitleList( _sortTitleList, _lastOpenTime );

		// 画面を IN させる.
		//
		InStay();
	}
	/// <summary>
	/// Polled each frame until the "in" animation stops on "stay"; m_isLoadingEnd becomes true at
	/// that point.
	/// </summary>
	private void _controlInit()
	{
		// IN がキチンと終えた時の状態ならば実行中.
		//
		if ( _titleSelectMc.currentLabel == "stay" ) {
			_setPhase( _PHASE_EXEC );
		}
	}


	//// フェーズ：実行プロセス //////////////////////////////////////
	private void _phaseExec()
	{
		_buttonEnable( true );
	}
	private void _controlExec()
	{
		if ( _bSortMenuClose ) {
			_bSortMenuClose = false;
			_buttonEnable( true );
		}
	}


	//// フェーズ：更新・セット処理  ///////////////////////////////////
	private void _phaseUpdateSet()
	{
		_setPhase( _PHASE_EXEC );
	}

	/// <summary>
	/// Buttons and list touches are off while the window is open, so only the window takes input.
	/// </summary>
	private void _phaseSort()
	{
		_buttonEnable( false );

		// ソートウィンドウを開く.
		//
		_sortWindow = new PlayerProfileTitleSort( _parent );
		_sortWindow.open();
	}
	private void _controlSort()
	{
		// The result is read before release() because the window is dropped right after.
		if( _sortWindow != null && _sortWindow.m_bClose ) {
			int selectId = _sortWindow.m_selectId;
			bool bSelected = _sortWindow.m_bSelected;

			_sortWindow.release();
			_sortWindow = null;

			_buttonEnable( true );

			// A choice re-sorts and refills the list and passes through the update phase, which
			// switches straight to exec; a cancel goes to exec directly. Either way the exec entry
			// step re-enables input.
			if( bSelected ) {
				_setSort( selectId );
				_scrollList.setTitleList( _sortTitleList, _lastOpenTime );

				_setPhase( _PHASE_UPDATE );
			} else {
				_setPhase( _PHASE_EXEC );
			} 
		} 
	}


	//// フェーズ：画面終了  ///////////////////////////////////////
	private void _phaseClose()
	{
		// 選択称号情報がセットされていれば、他のプロフィール情報と同じように、決定ボタンの時点で反映
		_titleId = _scrollList.m_selectTitle;
		// The chosen id is written to the shared profile user when the close button is pressed; -1
		// is written for the "none" entry.
		ProfileSystem.m_profileUser.m_titleId = _titleId;

		// Stamps the close time, so the next opening marks only titles obtained after now as New.
		_lastOpenTime = ProfileSystem.getInstance().getNowEpochTime();
		OutStay();
	}


	//// その他メソッド //////////////////////////////////////
	private void _buttonEnable( bool val )
	{
		// Each target is null-checked, so a call after release() does nothing.
		if( _endBtn != null ) {
			_endBtn.enable( val );
		}
		if( _sortBtn != null ) {
			_sortBtn.enable( val );
		}
		if( _scrollList != null ) {
			_scrollList.enableList( val );
		}
	}

	/// <summary>
	/// 並び順を設定する
	/// </summary>
	/// <param name="sort"></param>
	private void _setSort( int sort )
	{
		// Sorting works on a fresh copy of _aTitle.
		_sortTitleList = new ArrayList( _aTitle );


		// SORT_NEW orders by m_GetTime with the descending numeric check, SORT_OLD with the
		// ascending one and SORT_ABC by ordinal comparison of m_Kana; each also sets the sort
		// button label to the matching message.
		if( sort == SORT_NEW ) {
			AScomp.sort( _sortTitleList,
				delegate( System.Object a, System.Object b ) {
					return Sort.CheckNUMERIC_DESC( a, b, delegate( System.Object x ) {
						return( ( x as PlayerProfileTitleData ).m_GetTime ); } ) > 0;
				} );

			TextControl.setText(_titleSelectMc.getChildByTree("playerTitleSelectMc.changeBtn.textMc.textDt"),
				MessageManager.getInstance().getMessage(943), false, true);


		}
		if( sort == SORT_OLD ) {
			AScomp.sort( _sortTitleList,
				delegate( System.Object a, System.Object b ) {
					return Sort.CheckNUMERIC( a, b, delegate( System.Object x ) {
						return( ( x as PlayerProfileTitleData ).m_GetTime ); } ) > 0;
				} );

			TextControl.setText(_titleSelectMc.getChildByTree("playerTitleSelectMc.changeBtn.textMc.textDt"),
				MessageManager.getInstance().getMessage(944), false, true);
		}
		if( sort == SORT_ABC ) {
			AScomp.sort( _sortTitleList,
				delegate( System.Object a, System.Object b ) {
					return string.Compare( ( a as PlayerProfileTitleData ).m_Kana, ( b as PlayerProfileTitleData ).m_Kana, StringComparison.Ordinal ) > 0;
				} );

			TextControl.setText(_titleSelectMc.getChildByTree("playerTitleSelectMc.changeBtn.textMc.textDt"),
				MessageManager.getInstance().getMessage(945), false, true);
		}

		// Moves rows with the current _titleId to the front and keeps the rest in sorted order.
		// Example: sorted ids 3, 7, 5 with _titleId 7 become 7, 3, 5, then -1.
		ArrayList setSortTitleList = new ArrayList();

		// 編集用取得した称号情報
		foreach (PlayerProfileTitleData data in _sortTitleList)
		{
			if (data.m_TitleId == _titleId)
			{

				setSortTitleList.Add(data);
			}
		}
		// ソートを基にした称号情報
		foreach (PlayerProfileTitleData data in _sortTitleList)
		{
			if (data.m_TitleId != _titleId)
			{

				setSortTitleList.Add(data);
			}
		}

		//	データが一つ以上ある時のみ
		if (setSortTitleList.Count > 0)
		{
			// An empty title list stays empty, so the "none" entry is offered only alongside at
			// least one title.
			setSortTitleList.Add(_purgeBtnTitleData);
		}

		_sortTitleList = setSortTitleList;

	}

	//// コールバック(ボタン) //////////////////////////////
	/// <summary>
	/// 終了ボタン
	/// </summary>
	/// <param name="btn"></param>
	/// <param name="pt"></param>
	private void _cbEndButton( ButtonBase btn, AsPoint pt )
	{
		// Input is disabled before closing, so the buttons and list do nothing while "out" plays.
		_buttonEnable( false );
		_setPhase( _PHASE_CLOSE );
	}

	/// <summary>
	/// ソート選択
	/// </summary>
	/// <param name="btn"></param>
	/// <param name="pt"></param>
	private void _cbSortButton( ButtonBase btn, AsPoint pt )
	{
		// Ignored outside the exec phase, so a tap during init, sort or close opens no window.
		if ( _phase == _PHASE_EXEC ) {
			_setPhase( _PHASE_SORT );
		}
	}

}
