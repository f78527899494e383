/*
 * Drives a quest list screen through a phase state machine. open() enters the setting phase, and
 * the owner then calls control() every frame until m_bClose turns true. Each phase has an entry
 * callback in _phaseList, which setPhase runs once when the phase changes. Each phase also has a
 * per-frame callback in _controlList that polls animation clips, the quest data load or a child
 * window, and picks the next phase. Button callbacks also call setPhase directly, so transitions
 * come both from polling and from touches. The shown list is rebuilt by updateScrollViewItem from
 * _questType, _tabType, _filterId and the saved sort id, and the menu, tab and sort handlers set
 * those values first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using pumpkin.display;
using pumpkin.geom;

public class OtherQuestList
{
	//! enum
	private const int PHASE_NONE						= 0;
	/// <summary>
	/// PHASE_NONE (0) through PHASE_END (10) double as indexes into _phaseList and _controlList, so
	/// their values and the order of both lists must match.
	/// </summary>
	private const int PHASE_SETTING						= 1;
	private const int PHASE_OPEN						= 2;
	private const int PHASE_MENU						= 3;
	private const int PHASE_LIST_OPEN					= 4;
	private const int PHASE_LIST						= 5;
	private const int PHASE_SORT_SELECT					= 6;
	private const int PHASE_SORT						= 7;
	private const int PHASE_QUEST_DETAIL				= 8;
	private const int PHASE_CLOSE						= 9;
	private const int PHASE_END							= 10;
	private const int MENU_MAIN							= 1;
	private const int MENU_SUB							= 2;
	/// <summary>
	/// Tab values are also the button ids set in createTabButton, and cbTabButton compares them
	/// with _tabType.
	/// </summary>
	private const int TAB_ACCEPTED						= 0;
	private const int TAB_FINISHD						= 1;

	//! file
	public const string FILE_PATH_NAME = "main/UI_QuestList.swf";

	//! ウインドウ制御関数群
	private List<ZnCallback.DefaultCallback>			_phaseList;

	//! ウインドウ操作関数群
	private List<ZnCallback.DefaultCallback>			_controlList;

	//! 一時管理
	private AndroidBackKey			_backkey;
	/// <summary>
	/// One layer sprite per window part; release() empties and drops all five.
	/// </summary>
	private Sprite					_menuSpr;
	private Sprite					_listSpr;
	private Sprite					_sortSpr;
	private Sprite					_titleSpr;
	private Sprite					_detailSpr;
	private int						_phase;
	private int						_tabType;
	/// <summary>
	/// _questType is 0 after the first menu button and 1 after the second, and it selects which
	/// accepted quests EquestManager returns.
	/// </summary>
	private int						_questType;
	/// <summary>
	/// _filterId is -1 until the list opens, then 1 for the accepted tab and 2 for the finished
	/// tab.
	/// </summary>
	private int						_filterId;
	/// <summary>
	/// _sortId holds the sort read from SavedSetting for the current tab on each full rebuild of
	/// the list.
	/// </summary>
	private int						_sortId;

	// 外部リソース
	private MovieClip				_titleMc;
	private MovieClip				_menuMc;
	private MovieClip				_listMc;

	// アニメ制御
	private InStayOutClip			_isoTitle;
	private InStayOutClip			_isoMenu;
	private InStayOutClip			_isoList;

	// 操作要素
	private ScrollQuestListItem		_selectItem;
	private QuestDetailMapWindow	_questDetailMapWindow;
	private Equest					_selectQuest;
	private ScrollQuestList			_scrollView;
	private QuestSortWindow			_sortWnd;

	// 項目保存
	private ButtonBase				_backBtn;
	/// <summary>
	/// _aDispQuest holds the quests currently shown, in display order, and scroll item ids index
	/// into it.
	/// </summary>
	private ArrayList				_aDispQuest;
	/// <summary>
	/// These button groups are switched on and off together by the set...ButtonEnable helpers, and
	/// they stay null until phaseSetting builds their clips.
	/// </summary>
	private ArrayList				_aSystemBtn;
	private ArrayList				_aMenuBtn;
	private ArrayList				_aListBtn;


	//! constructor
	public OtherQuestList( DisplayObjectContainer parent )
	{
		_menuSpr = new Sprite();
		_listSpr = new Sprite();
		_sortSpr = new Sprite();
		_titleSpr = new Sprite();
		_detailSpr = new Sprite();

		// The addChild order fixes how the five layers stack in the parent.
		parent.addChild( _menuSpr );
		parent.addChild( _listSpr );
		parent.addChild( _sortSpr );
		parent.addChild( _titleSpr );
		parent.addChild( _detailSpr );

		//! ウィンドウリストの設定
		_phaseList = new List<ZnCallback.DefaultCallback>();
		{
			// Each index must equal its PHASE constant; the null entries mean NONE and END have no
			// entry action.
			_phaseList.Add( null );									// PHASE_NONE
			_phaseList.Add( phaseSetting );							// PHASE_SETTING
			_phaseList.Add( phaseOpen );							// PHASE_OPEN
			_phaseList.Add( phaseMenu );							// PHASE_MENU
			_phaseList.Add( phaseListOpen );						// PHASE_LIST_OPEN
			_phaseList.Add( phaseList );							// PHASE_LIST
			_phaseList.Add( phaseSortSelect );						// PHASE_SORT_SELECT
			_phaseList.Add( phaseSort );							// PHASE_SORT
			_phaseList.Add( phaseQuestDetail );						// PHASE_QUEST_DETAIL
			_phaseList.Add( phaseClose );							// PHASE_CLOSE
			_phaseList.Add( null );									// PHASE_END
		}

		//! ウィンドウ操作関数のリストの設定
		_controlList = new List<ZnCallback.DefaultCallback>();
		{
			// Same indexing as _phaseList; control() runs these every frame while their phase is
			// current.
			_controlList.Add( null );								// PHASE_NONE
			_controlList.Add( controlSetting );						// PHASE_SETTING
			_controlList.Add( controlOpen );						// PHASE_OPEN
			_controlList.Add( controlMenu );						// PHASE_MENU
			_controlList.Add( controlListOpen );					// PHASE_LIST_OPEN
			_controlList.Add( controlList );						// PHASE_LIST
			_controlList.Add( controlSortSelect );					// PHASE_SORT_SELECT
			_controlList.Add( controlSort );						// PHASE_SORT
			_controlList.Add( controlQuestDetail );					// PHASE_QUEST_DETAIL
			_controlList.Add( controlClose );						// PHASE_CLOSE
			_controlList.Add( null );								// PHASE_END
		}

		//! エリア
		_tabType							= TAB_ACCEPTED;
		// This -1 is replaced before first use, because phaseListOpen sets the filter before
		// building the list.
		_filterId							= -1;
	}

	//! 破棄
	public void release()
	{
		if( _backkey != null )
		{
			_backkey.release();
		}
		_backkey = null;

		// Each button is unregistered from ButtonManager before its own release; these lists exist
		// only after phaseSetting has run.
		foreach( ButtonBase btnBase in _aSystemBtn )
		{
			ButtonManager.getInstance().delButton( btnBase, true );
			btnBase.release();
		}
		_aSystemBtn = null;

		foreach( ButtonBase btnBase in _aMenuBtn )
		{
			ButtonManager.getInstance().delButton( btnBase, true );
			btnBase.release();
		}
		_aMenuBtn = null;

		foreach( ButtonBase btnBase in _aListBtn )
		{
			ButtonManager.getInstance().delButton( btnBase, true );
			btnBase.release();
		}
		_aListBtn = null;

		if( _sortWnd != null )
		{
			_sortWnd.release();
		}
		_sortWnd = null;

		if( _scrollView != null )
		{
			_scrollView.release();
		}
		_scrollView = null;

		if( _isoMenu != null )
		{
			_isoMenu.release();
		}
		_isoMenu = null;

		if( _isoList != null )
		{
			_isoList.release();
		}
		_isoList = null;

		if( _isoTitle != null )
		{
			_isoTitle.release();
		}
		_isoTitle = null;

		_menuSpr.removeAllChildren();
		_listSpr.removeAllChildren();
		_sortSpr.removeAllChildren();
		_detailSpr.removeAllChildren();
		_titleSpr.removeAllChildren();

		_menuSpr = null;
		_listSpr = null;
		_sortSpr = null;
		_detailSpr = null;
		_titleSpr = null;
	}

	//! 操作
	public void control()
	{
		// The current phase's per-frame callback runs first; if it calls setPhase, the new entry
		// callback runs in the same frame.
		if( _controlList != null && _controlList[ _phase ] != null )
		{
			_controlList[ _phase ]();
		}

		if( _scrollView != null )
		{
			_scrollView.control();
		}

		// This check comes after the phase callback, which may already have released and nulled
		// the detail window in this frame.
		if( _questDetailMapWindow != null )
		{
			_questDetailMapWindow.control();
		}
	}

	//! 開く
	public void open()
	{
		// The owner calls this once and then keeps calling control(); nothing else starts the
		// sequence.
		setPhase( PHASE_SETTING );
	}

	public bool m_bClose
	{
		// The owner polls this after control(); it turns true only when controlClose reaches
		// PHASE_END.
		get { return _phase == PHASE_END; }
	}

	//! フェーズ移動
	private void setPhase( int phase )
	{
		//! 現在と違う場合は移動
		if( _phase != phase )
		{
			// Entry callbacks run only on a real change, so asking for the current phase again
			// does nothing; for example, cbSortButton during PHASE_SORT_SELECT opens no second
			// window.
			_phase = phase;
			if( _phaseList != null && _phaseList[ _phase ] != null )
			{
				_phaseList[ _phase ]();
			}
		}
	}


	//----------------------------------------------
	//! フェーズ移行関数郡
	//----------------------------------------------

	//! セッティング
	private void phaseSetting()
	{
		//! 外部ファイル読込
		if( _titleMc == null )
		{
			// Each clip is created only once, so a later open skips loading, and the buttons are
			// built alongside their clip.
			_titleMc = ResourceManager.getInstance().createResource( "topBarMc", FILE_PATH_NAME );
			_titleSpr.addChild( _titleMc );
			_isoTitle = new InStayOutClip( _titleMc );

			TextControl.setIdText( _titleMc.getChildByTree( "titleBarMc.titleMc.textDt" ), 886 );
		} 
		
		if( _menuMc == null )
		{
			_menuMc = ResourceManager.getInstance().createResource( "menuOtherMc", FILE_PATH_NAME );
			_menuSpr.addChild( _menuMc );
			_isoMenu = new InStayOutClip( _menuMc );

			createMenuButton();
		}

		if( _listMc == null )
		{
			_listMc = ResourceManager.getInstance().createResource( "questWindowOtherMc", FILE_PATH_NAME );
			_listSpr.addChild( _listMc );
			_isoList = new InStayOutClip( _listMc );

			// The system buttons are built only after _titleMc exists above, because the back
			// button lives in the title clip.
			createSystemButton();
			createTabButton();
		}

		//! ScrollView
		if( _scrollView == null )
		{
			// The scroll view wraps the list clip's inner child and reports touched items through
			// cbListItemTouch; it stays disabled until phaseList.
			_scrollView = new ScrollQuestList( _listMc.getChildByTree( "questListMc.listMc" ) as MovieClip, cbListItemTouch );
			_scrollView.enable( false );
		}

		// Every button starts disabled while the quest data loads.
		setMenuButtonEnable( false );
		setListButtonEnable( false );
		setSystemButtonEnable( false );

		// No callback is passed here; controlSetting polls isEndLoadEquestData each frame instead.
		EquestManager.getInstance().loadEquestData( null );
	}

	//! セッティング
	private void controlSetting()
	{
		if( EquestManager.getInstance().isEndLoadEquestData() )
		{
			setPhase( PHASE_OPEN );
		}
	}
	
	//! 開く
	private void phaseOpen()
	{
		_scrollView.enable( false );

		_isoTitle.startIn();
		_isoMenu.startIn();
	}

	//! 開く
	private void controlOpen() 
	{
		// Both title and menu must reach their stay state before the menu buttons are enabled.
		if( _isoTitle.m_bStay && _isoMenu.m_bStay )
		{
			setPhase( PHASE_MENU );
		}
	}

	//! MENU
	private void phaseMenu()
	{
		// List buttons stay off here, so only the menu and back buttons can be used.
		setMenuButtonEnable( true );
		setSystemButtonEnable( true );
	}

	//! MENU
	private void controlMenu()
	{
		// The menu phase is left once the menu clip has played out.
		if( _isoMenu.m_bEnd )
		{
			setPhase( PHASE_LIST_OPEN );
		}
	}

	//! リスト開く
	private void phaseListOpen()
	{
		setMenuButtonEnable( false );
		setListButtonEnable( false );
		setSystemButtonEnable( false );

		// Each time the list opens it resets to the accepted tab with filter 1, whatever tab was
		// shown last time.
		_tabType							= TAB_ACCEPTED;
		_filterId							= 1;

		//! タブの設定
		ZnUtils.StopLabel( _listMc.getChildByTree( "questListMc.tabWindowSet" ), "page1" );

		//! リストの設定
		updateScrollViewItem();

		//! タブの昇降度
		updateTabTextVisible();

		//! リスト開く
		_isoList.startIn();
	}

	//! リスト開く
	private void controlListOpen()
	{
		if( _isoList.m_bStay )
		{
			setPhase( PHASE_LIST );
		}
	}

	//! リスト
	private void phaseList()
	{
		//! スクロール可能にする
		_scrollView.enable( true );

		//! ソートボタン
		setListButtonEnable( true );
		setSystemButtonEnable( true );
	}

	//! リスト
	private void controlList()
	{
		// If the list clip finishes playing out in this phase, the screen returns to the open
		// phase and replays the title and menu in-animation.
		if( _isoList.m_bEnd )
		{
			setPhase( PHASE_OPEN );
		}
	}
	
	//! ソートセレクト
	private void phaseSortSelect()
	{
		// Everything under the sort window stays locked until phaseList enables it again.
		_scrollView.enable( false );

		setMenuButtonEnable( false );
		setListButtonEnable( false );
		setSystemButtonEnable( false );

		//! ソートウィンドウ開く
		_sortWnd = new QuestSortWindow( _sortSpr, _aDispQuest, _getSortType( _tabType ), _tabType == TAB_ACCEPTED );
		_sortWnd.open();
	}

	//! ソートセレクト
	private void controlSortSelect()
	{
		if( _sortWnd.m_bClose )
		{
			setPhase( PHASE_SORT );
		}
	}

	//! ソート設定
	private void phaseSort()
	{
		// Only a confirmed choice replaces the shown list, and updateScrollViewItem(true) redraws
		// it without reloading or re-sorting. In either case the sort window is released here.
		if( _sortWnd.m_bSelected )
		{
			_aDispQuest = _sortWnd.m_aResultSort;
			setSortLabel( _sortWnd.m_resultLabel );
			updateScrollViewItem( true );
		}

		_sortWnd.release();
		_sortWnd = null;
	}

	//! ソート設定
	private void controlSort()
	{
		// After waiting one frame past phaseSort, this returns to the list, whose entry callback
		// enables scrolling and the list and system buttons again.
		setPhase( PHASE_LIST );
	}

	//! クエストの詳細
	private void phaseQuestDetail()
	{
		setMenuButtonEnable( false );
		setListButtonEnable( false );
		setSystemButtonEnable( false );

		_questDetailMapWindow = new QuestDetailMapWindow( _detailSpr );
		_questDetailMapWindow.open( _selectQuest, null, 2 );
	}

	//! クエストの詳細
	private void controlQuestDetail()
	{
		// A choice inside the detail window only starts its closing; the cleanup below waits for
		// isEnd.
		if( _questDetailMapWindow.isSelected() )
		{
			_questDetailMapWindow.close();
		}

		if( _questDetailMapWindow.isEnd() )
		{
			//! 選択解除
			_selectItem.touchEnd();
			_selectItem = null;
			_selectQuest = null;

			//! ウィンドウ破棄
			_questDetailMapWindow.release();
			_questDetailMapWindow = null;

			//! 戻す
			setPhase( PHASE_LIST );
		}
	}
	
	//! 前へ戻る
	private void phaseClose()
	{
		setMenuButtonEnable( false );
		setListButtonEnable( false );
		setSystemButtonEnable( false );

		// Only the title and menu animate out, and controlClose waits for both to end before
		// PHASE_END.
		_isoTitle.startOut();
		_isoMenu.startOut();
	}

	//! 前へ戻る
	private void controlClose() 
	{
		if( _isoMenu.m_bEnd && _isoTitle.m_bEnd )
		{
			setPhase( PHASE_END );
		}
	}



	//! システムボタンを作る
	private void createSystemButton()
	{
		_aSystemBtn = new ArrayList();

		_backBtn = ButtonManager.getInstance().createButton
		(
			_titleMc.getChildByTree( "titleBarMc.backBtn" ),
			cbBackButton
		);
		TextControl.setIdText( _titleMc.getChildByTree( "titleBarMc.backBtn.textMc.textDt" ), 3 );
		_aSystemBtn.Add( _backBtn );

		//! バックキー制御
		_backkey = new AndroidBackKey( this );
		// The back button is also handed to the Android back-key handler built for this screen.
		_backkey.addBackKeyButton( _backBtn );
	}

	//! メニューボタンを作る
	private void createMenuButton()
	{
		_aMenuBtn = new ArrayList();

		ButtonBase btn = null;
		btn = ButtonManager.getInstance().createButton
		(
			_menuMc.getChildByTree( "menuWindowMc.storyQuestBtn" ),
			cbMenuButton
		);
		// cbMenuButton reads ids 1 and 2 to set _questType to 0 or 1.
		btn.setId( 1 );
		TextControl.setIdText( _menuMc.getChildByTree( "menuWindowMc.storyQuestBtn.textMc.textDt" ), 887 );
		_aMenuBtn.Add( btn );

		btn = ButtonManager.getInstance().createButton
		(
			_menuMc.getChildByTree( "menuWindowMc.pubQuestBtn" ),
			cbMenuButton
		);
		btn.setId( 2 );
		TextControl.setIdText( _menuMc.getChildByTree( "menuWindowMc.pubQuestBtn.textMc.textDt" ), 888 );
		_aMenuBtn.Add( btn );	// 公開クエストボタン
	}

	//! タブボタンを作る
	private void createTabButton()
	{
		_aListBtn = new ArrayList();

		ButtonBase btn = null;
		btn = ButtonManager.getInstance().createButton
		(
			_listMc.getChildByTree( "questListMc.tab1Btn" ),
			cbTabButton
		);
		TextControl.setIdText( _listMc.getChildByTree( "questListMc.tab1Btn.tabTextMc.textDt" ), 841 ); //受託中クエスト
		// Each label is set twice, on the tab button and on its copy in tabWindowSet.
		TextControl.setIdText( _listMc.getChildByTree( "questListMc.tabWindowSet.tab1Btn.textDt" ), 841 ); //受託中クエスト

		btn.setId( TAB_ACCEPTED );
		_aListBtn.Add( btn );

		btn = ButtonManager.getInstance().createButton
		(
			_listMc.getChildByTree( "questListMc.tab2Btn" ),
			cbTabButton
		);
		TextControl.setText( _listMc.getChildByTree( "questListMc.tab2Btn.tabTextMc.textDt" ), "達成済み" ); //達成クエスト
		TextControl.setText( _listMc.getChildByTree( "questListMc.tabWindowSet.tab2Btn.textDt" ), "達成済み" ); //達成クエスト
		btn.setId( TAB_FINISHD );
		_aListBtn.Add( btn );

		btn = ButtonManager.getInstance().createButton
		(
			_listMc.getChildByTree( "questListMc.sortBtn" ),
			cbSortButton
		);
		TextControl.setIdText( _listMc.getChildByTree( "questListMc.sortBtn.titleMc.textDt" ), 895 );

		// The sort button has no id; it sits in _aListBtn so that it is enabled and disabled along
		// with the tabs.
		_aListBtn.Add( btn );
	}

	//! ソートのラベルの設定
	private void setSortLabel( string label )
	{
		TextControl.setText( _listMc.getChildByTree( "questListMc.sortBtn.textMc.textDt" ), label );
	}

	//! システムボタンの入切
	private void setSystemButtonEnable( bool bEnable )
	{
		// These helpers need their button list to exist, which means phaseSetting must have run.
		foreach( ButtonBase btn in _aSystemBtn )
		{
			btn.enable( bEnable );
		}
	}

	//! メニューボタンの入切
	private void setMenuButtonEnable( bool bEnable )
	{
		foreach( ButtonBase btn in _aMenuBtn )
		{
			btn.enable( bEnable );
		}
	}

	//! リストボタンの入切
	private void setListButtonEnable( bool bEnable )
	{
		foreach( ButtonBase btn in _aListBtn )
		{
			btn.enable( bEnable );
		}
	}

	//! スクロールビューの項目をつくる
	private void updateScrollViewItem( bool bNotNewQuest = false )
	{
		//! スクロールビュー初期化
		_scrollView.reset();

		// With bNotNewQuest false, the list is rebuilt from the accepted quests of _questType,
		// filtered by _filterId, sorted by the tab's saved sort, and the sort label is updated.
		// With true, the already sorted _aDispQuest from the sort window is redrawn as it is.
		if( !bNotNewQuest )
		{
			_aDispQuest = new ArrayList();
			_aDispQuest = EquestManager.getInstance().getAcceptEquestAry( _questType );

			_aDispQuest = QuestSorter.filterQuest( _aDispQuest, _filterId );
		
			_sortId = SavedSetting.getInstance().getSort( _getSortType( _tabType ) );
			_aDispQuest = QuestSorter.sortQuest( _aDispQuest, _sortId );
			
			setSortLabel( QuestSortWindow.getSortLabel( _sortId ) );
		}

		//! BaseQuestListItemを作る
		if( _aDispQuest.Count > 0 )
		{
			// Item ids are indexes into _aDispQuest, and a skipped non-Equest entry still uses up
			// its index, so ids can have gaps.
			for( int i = 0; i < _aDispQuest.Count; i++ )
			{
				Equest	q = _aDispQuest[ i ] as Equest;
				if( q == null )
				{
					continue;
				}

				ScrollQuestListItem	i_item = new ScrollQuestListItem( q, "quest2Btn" );
				i_item.setId( i );

				_scrollView.addListItem( i_item );
			}
			TextControl.setText( _listMc.getChildByTree( "questListMc.noQuestTextDt" ), string.Empty );
		}
		else
		{
			string	NoQuestMsg = string.Empty;
			// The empty-list message depends on tab and quest type: the finished tab uses message
			// 911, and the accepted tab uses 909 for _questType 0 and 910 otherwise. Any other tab
			// value leaves the text empty.
			if( _tabType == TAB_FINISHD )
			{
				NoQuestMsg = MessageManager.getInstance().getMessage( 911 );		// 達成クエストはありません。
			}
			else if( _tabType == TAB_ACCEPTED )
			{
				if( _questType == 0 )
				{
					NoQuestMsg = MessageManager.getInstance().getMessage( 909 );
				}
				else
				{
					NoQuestMsg = MessageManager.getInstance().getMessage( 910 );
				}
			}

			TextControl.setText( _listMc.getChildByTree( "questListMc.noQuestTextDt" ), NoQuestMsg );
		}
	}

	//! タブの昇降度を変更する
	private void updateTabTextVisible()
	{
		// The current tab's button is hidden and the other one shown; for example, TAB_ACCEPTED
		// hides tab1Btn and shows tab2Btn.
		_listMc.getChildByTree( "questListMc.tab1Btn" ).visible		= (_tabType != TAB_ACCEPTED);
		_listMc.getChildByTree( "questListMc.tab2Btn" ).visible		= (_tabType != TAB_FINISHD);
	}


	//----------------------------------------------
	//! ボタン操作関数群
	//----------------------------------------------

	//! 戻るボタンを押したとき
	private void cbBackButton( ButtonBase btn, AsPoint pos )
	{
		//! リストの動きが終わっていない場合は処理中断
		if( ( (_phase == PHASE_MENU && _isoMenu != null && !_isoMenu.m_bStay) ||
			(_phase == PHASE_LIST && _isoList != null && !_isoList.m_bStay) )
		)
		{
			// A back press is ignored while the current phase's menu or list clip is not yet in
			// its stay state.
			return;
		}

		//! スクロール不可にする
		_scrollView.enable( false );

		//! ボタンの入切
		setSystemButtonEnable( false );
		setListButtonEnable( false );

		// In the menu phase the whole screen closes; in the list phase the list plays out and the
		// menu returns. In any other phase only the disabling above happens.
		switch( (int)_phase )
		{
			case PHASE_MENU:
				setMenuButtonEnable( false );
				setPhase( PHASE_CLOSE );
				break;

			case PHASE_LIST:
				_isoList.startOut();
				setPhase( PHASE_MENU );
				break;
		}
	}

	//! ソートボタンを押した時
	private void cbSortButton( ButtonBase btn, AsPoint pos )
	{
		setPhase( PHASE_SORT_SELECT );
	}

	//! メニュー開いた後のボタンを押した時
	private void cbMenuButton( ButtonBase btn, AsPoint pos )
	{
		// The ids come from createMenuButton: 1 gives _questType 0 and 2 gives 1, and any other id
		// keeps the previous type.
		if( btn.m_id == 1 )
		{
			_questType = 0;
		}
		if( btn.m_id == 2 )
		{
			_questType = 1;
		}

		setPhase( PHASE_LIST_OPEN );
	}

	//! 受託中クエスト、達成クエストのタブボタンを押した時
	private void cbTabButton( ButtonBase btn, AsPoint pos )
	{
		//! 今と同じのだったら処理しない
		if( _tabType == btn.m_id )
		{
			// Pressing the tab already shown does nothing.
			return;
		}

		string	tabLabel	= "page1";

		//! タブチェック
		_tabType = btn.m_id;
		// The accepted tab uses filter 1 and frame page1, and the finished tab uses filter 2 and
		// frame page2; tabLabel stays page1 for any other id.
		if( _tabType == TAB_ACCEPTED )
		{
			_filterId = 1;
			tabLabel = "page1";
		}
		if( _tabType == TAB_FINISHD )
		{
			_filterId = 2;
			tabLabel = "page2";
		}

		//! タブの設定
		ZnUtils.StopLabel( _listMc.getChildByTree( "questListMc.tabWindowSet" ), tabLabel );

		//! リストの設定
		updateScrollViewItem( false );

		//! タブの昇降度
		updateTabTextVisible();
	}

	//! リスト上の項目をタッチした時
	public void cbListItemTouch( ScrollViewItemBase item )
	{
		// The scroll view calls this, and the touched item must be a ScrollQuestListItem, whose
		// quest the detail phase then shows.
		_selectItem = item as ScrollQuestListItem;
		_selectQuest = _selectItem.m_questData;

		setPhase( PHASE_QUEST_DETAIL );
	}

	//! 現在の受託中クエストタブか達成クエストタブによって分ける
	private int _getSortType( int tabId )
	{
		// Maps the tab to a sort-setting type: 7 for the finished tab, and 6 for the accepted tab
		// or any other value. The result is the key for SavedSetting.getSort and is passed to
		// QuestSortWindow.
		int		sortType = 6;
		if( tabId == TAB_FINISHD )
		{
			sortType = 7;
		}

		return sortType;
	}
}
