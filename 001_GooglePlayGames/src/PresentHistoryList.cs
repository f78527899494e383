/*
 * Shows the player's present-code history as a paged menu driven by a phase state machine. The
 * constructor takes the history array from PresentManager and builds a WindowMenu holding a
 * WindowPageList and a return button. The caller starts it with open() and then calls control()
 * every frame; each call runs the current phase's handler and then ticks the menu. The phases
 * advance LOAD → OPEN → SELECT once the menu reports it is open. A list decision or the return
 * button then moves it to SELECTED, which chains straight into CLOSE, and it reaches DONE once the
 * menu reports its end.
 */
using System;
using System.Collections;
using UnityEngine;

using pumpkin.display;


public class PresentHistoryList
{
  /// <summary>
  /// Phase ids: _changePhase runs a one-time entry handler for each of these values, and control()
  /// runs a per-frame handler for each.
  /// </summary>
  const int _PHASE_IDLE			= 0;
  const int _PHASE_LOAD			= 1;
  const int _PHASE_OPEN			= 2;
  const int _PHASE_SELECT		= 3;
  const int _PHASE_SELECTED		= 4;
  const int _PHASE_CLOSE		= 5;
  const int _PHASE_DONE			= 6;
  
  DisplayObjectContainer	_parent;
  PresentManager			_presentManager;
  ArrayList					_aPresentInfo;
  
  WindowMenu				_listMenu;
  WindowPageList			_itemPageList;
  WindowOuterButton			_returnButton;

  /// <summary>
  /// Page state: _numPageItems history entries per page, _numPage total pages, and _currentPage
  /// counted from zero.
  /// </summary>
  int						_numPageItems;
  int						_numPage;
  int						_currentPage;
  
  int						_phase;
  /// <summary>
  /// True when the last decision came from the return button, and false when it came from the list
  /// menu.
  /// </summary>
  bool						_bSelectedReturn;
	
	/// <summary>
	/// Scales for the WindowText rows: header line, date line, item lines and separator line.
	/// </summary>
	static float _TEXT_SCALE_CODE = 0.8f;   /// テキストの拡大縮小１
	static float _TEXT_SCALE_DATE = 0.8f;   /// テキストの拡大縮小１
	static float _TEXT_SCALE_ITEM = 0.8f;   /// テキストの拡大縮小１
	static float _TEXT_SCALE_SEPARATOR = 0.5f;   /// テキストの拡大縮小１
	static AsPoint _LIST_MENU_POS	= new AsPoint( 0,    20 );	
  
  
  
  
  
  
  public PresentHistoryList( DisplayObjectContainer parent, PresentManager presentManager )
  {
    _parent = parent;
    _presentManager = presentManager;
    
    _aPresentInfo = _presentManager.getHistoryArray();
    _numPageItems = 3;
    // Ceiling division: 7 entries at 3 per page gives (7 + 2) / 3 = 3 pages, and an empty history
    // gives 0.
    _numPage      = ( _aPresentInfo.Count + ( _numPageItems - 1 ) ) / _numPageItems;
    _currentPage  = 0;

    _phase            = _PHASE_IDLE;
    _bSelectedReturn  = false;
    
    // The page list calls _updatePageCallback with the new page number whenever the page changes.
    _itemPageList  = new WindowPageList( 1, new ZnCallback.IntCallback(_updatePageCallback), _numPageItems, true );
    _returnButton  = new WindowOuterButton( MessageManager.getInstance().getMessage( 3 ), new ZnCallback.DefaultCallback( _returnButtonBacllBack ),       0 );
    
    // Any decision on the menu lands in _listMenuDecideCallback.
    _listMenu  = new WindowMenu( new WindowBase.DecideCallback( _listMenuDecideCallback ), 0, null );
    _listMenu.addWindowItem( _itemPageList, false );
    _listMenu.addWindowItem( _returnButton, false );
    
    _parent.addChild( _listMenu );
  }


  /// <summary>
  /// Stays as the decision callbacks set it until open(), retry() or entry into SELECT clears it.
  /// </summary>
  public bool m_bSelectedReturn
  {
    get { return _bSelectedReturn; }
  }


  /// <summary>
  /// Only the menu gets release(); the page list and button references are just dropped, and the
  /// parent and history array are kept.
  /// </summary>
  public void release()
  {
    if ( _listMenu != null ) { _listMenu.release(); }
    _listMenu           = null;
    _itemPageList       = null;
    _returnButton       = null;

    _presentManager     = null;
  }

  
  /// <summary>
  /// Opening works only from IDLE or DONE, so a finished list can be reopened. It returns false
  /// while a run is in progress.
  /// </summary>
  public bool open()
  {
    if ( (_phase == _PHASE_IDLE) ||
         (_phase == _PHASE_DONE)  )
    {
      _bSelectedReturn = false;
      // Entering LOAD chains straight into OPEN within this same call.
      _changePhase( _PHASE_LOAD );
      return true;
    }
    return false;
  }
  
  public bool isOpen()
  {
    if ( _phase == _PHASE_SELECTED ) { return true; }
    return false;
  }

  public void retry()
  {
    // Goes back to SELECT by refreshing and restarting the menu, and does nothing in any other
    // phase.
    if ( _phase == _PHASE_SELECTED )
    {
      _bSelectedReturn  = false;
      _listMenu.update();
      _listMenu.restart( true, false );
      _changePhase( _PHASE_SELECT );
    }
  }

  public bool isSelected()
  {
    if ( _phase == _PHASE_SELECTED ) { return true; }
    return false;
  }
  
  public void close()
  {
    if ( _phase == _PHASE_SELECTED )
    {
      _changePhase( _PHASE_CLOSE );
    }
  }
  
  public bool isDone()
  {
    if ( _phase == _PHASE_DONE ) { return true; }
    return false;
  }


  void _changePhase( int phase )
  {
    // Setting the current phase again is ignored, so each entry handler runs once per change. The
    // phase is stored before the handler runs, so a handler that changes phase again (LOAD,
    // SELECTED) leaves the later phase in place.
    if ( _phase != phase )
    {
      _phase = phase;
      switch( _phase )
      {
        case _PHASE_IDLE:                { _changePhase_IDLE();                  break; }
        case _PHASE_LOAD:                { _changePhase_LOAD();                  break; }
        case _PHASE_OPEN:                { _changePhase_OPEN();                  break; }
        case _PHASE_SELECT:              { _changePhase_SELECT();                break; }
        case _PHASE_SELECTED:            { _changePhase_SELECTED();              break; }
        case _PHASE_CLOSE:               { _changePhase_CLOSE();                 break; }
        case _PHASE_DONE:                { _changePhase_DONE();                  break; }
        default: break;
      }
    }
  }

  public void control()
  {
    switch( _phase )
    {
      case _PHASE_IDLE:                { _control_IDLE();                  break; }
      case _PHASE_LOAD:                { _control_LOAD();                  break; }
      case _PHASE_OPEN:                { _control_OPEN();                  break; }
      case _PHASE_SELECT:              { _control_SELECT();                break; }
      case _PHASE_SELECTED:            { _control_SELECTED();              break; }
      case _PHASE_CLOSE:               { _control_CLOSE();                 break; }
      case _PHASE_DONE:                { _control_DONE();                  break; }
      default: break;
    }
    
    // The menu tick is skipped once release() has cleared the menu.
    if ( _listMenu != null )
    {
      _listMenu.control();
    }
  }

  void _changePhase_IDLE()
  {
  }

  void _control_IDLE()
  {
  }

  void _changePhase_LOAD()
  {
    _changePhase( _PHASE_OPEN );
  }

  void _control_LOAD()
  {
  }
  
  void _changePhase_OPEN()
  {
    // Syncs the page indicator to the stored page before the rows are built, so reopening shows
    // the last viewed page.
    _itemPageList.changeCurrentPageAndPageNumberOfPage( _currentPage, _numPage );
    _setupListByPage( _currentPage );
    
    _parent.addChild( _listMenu );
    // Centres the menu on x = 512: a menu 600 wide opens at 512 - 300 = 212. The y position comes
    // from _LIST_MENU_POS.
    int posx = AScomp.toInt( 512.0f - ( _listMenu.width / 2.0f ) );
    _listMenu.open( posx, _LIST_MENU_POS.y, 1 );
  }

  void _control_OPEN()
  {
    // Stays in OPEN until the menu says it has opened.
    if ( _listMenu.isOpen() )
    {
      _changePhase( _PHASE_SELECT );
    }
  }
  
  void _changePhase_SELECT()
  {
    _bSelectedReturn = false;
  }

  void _control_SELECT()
  {
  }
  
  void _changePhase_SELECTED()
  {
    // SELECTED is not held; it moves straight on to CLOSE, so the menu starts closing as soon as a
    // choice is made.
    _changePhase( _PHASE_CLOSE );
  }

  void _control_SELECTED()
  {
  }
  
  void _changePhase_CLOSE()
  {
    _listMenu.close();
  }

  void _control_CLOSE()
  {
    // DONE is reached only after the menu reports its end.
    if ( _listMenu.isEnd() )
    {
      _changePhase( _PHASE_DONE ); 
    }
  }
  
  void _changePhase_DONE()
  {
  }

  void _control_DONE()
  {
  }
  
  // 空白文字を指定数分連結して作成
  String _createSpaceString( int count, bool bUnicode )
  {
    // A count of 3 gives three spaces, and a count of zero or below gives an empty string before
    // the optional ZnUtils.str2zenkaku pass.
    string str = "";
    for ( int i = 0; i < count; i++ )
    {
      str += " ";
    }
    
    if ( bUnicode == true )
    {
      str = ZnUtils.str2zenkaku( str );
    }
    
    return str;
  }
  
	/// <summary>
	/// Rebuilds the rows for one page. Each of the _numPageItems slots adds five text rows plus a
	/// separator, so a page always has 18 rows at 3 per page and stays aligned when slots are
	/// empty.
	/// </summary>
	void _setupListByPage( int page )
	{
	  ///  ページ単位のアイテムリストを初期化
	  _itemPageList.clearItem();
	
	  ArrayList aList = _aPresentInfo;
	  // Index of the first history entry on this page: page 2 at 3 per page starts at 6. Indices
	  // past the end of the list give empty slots.
	  int        iIdx = page * _numPageItems;
	  
    // アイテムリストセット
    for ( int i = 0; i < _numPageItems; i++ )
    {
      PresentInfo  info   = ( iIdx < aList.Count ) ? aList[ iIdx ] as PresentInfo : null;
      
      // An empty slot still adds the same five rows as a filled one.
      if (info == null) {
        _itemPageList.addWindowItem( new WindowText( string.Empty, _TEXT_SCALE_CODE, false, true ), false );
        _itemPageList.addWindowItem( new WindowText( string.Empty, _TEXT_SCALE_DATE, false, true ), false );
        _itemPageList.addWindowItem( new WindowText( string.Empty, _TEXT_SCALE_ITEM, false, true ), false );
        _itemPageList.addWindowItem( new WindowText( string.Empty, _TEXT_SCALE_ITEM, false, true ), false );
        _itemPageList.addWindowItem( new WindowText( string.Empty, _TEXT_SCALE_ITEM, false, true ), false );
      } else {
        string  strPrefix;
        string  strCode = info.m_requestCode;
        // A first character with a code below 127 picks message 1373 as the label, and any other
        // character picks message 1374.
        float   iCode   = (float)AScomp.charCodeAt( strCode, 0 );
        
        // プレゼント名作成
        if ( iCode < 127 )
        {
          strPrefix = MessageManager.getInstance().getMessage( 1373 );  // 使用コード
        }
        else
        {
          strPrefix = MessageManager.getInstance().getMessage( 1374 );  // 使用キーワード
        }
        
        // NOTE: 長さの違うプレフィックスの場合はスペースを挟んで調整
        if ( strPrefix.Length < 12 )
        {
          // Pads the label to 12 characters so the names line up: a 4-character label gets 8
          // spaces.
          strPrefix += _createSpaceString( 12 - strPrefix.Length, false );
        }
        
        string  strHead  = Printf.printf("%s", info.m_name);
        string  strText1 = strPrefix + " " + strHead;
        strText1 = ZnUtils.str2zenkaku( strText1 );
          
        _itemPageList.addWindowItem( new WindowText( strText1, _TEXT_SCALE_CODE, false, true ), false );

        // 日付を作成
        int  iDate = info.m_date;
        AsDate date  = new AsDate();
        // m_date holds seconds and is multiplied by 1000 before it goes to setTime.
        date.setTime( AScomp.toDouble( iDate ) * 1000.0f );
        // The month is shown plus one, in the form year/month/day hour:minute with two-digit
        // fields.
        string  strText2 = Printf.printf("%02d/%02d/%02d %02d:%02d", date.fullYear, date.month + 1, date.date, date.hours, date.minutes );
        // 13 leading spaces indent the date under the header; the item rows use the same indent.
        strText2 = _createSpaceString( 13, false ) + strText2;
        strText2 = ZnUtils.str2zenkaku(strText2);
        _itemPageList.addWindowItem( new WindowText( strText2, _TEXT_SCALE_DATE, false, true ), false );
      
        ArrayList aList2 = info.m_itemInfo;
        // Exactly three item rows per slot: items past the third are not shown, and missing items
        // become empty rows.
        for ( int  j = 0; j < 3; j++ )
        {
          PresentItemInfo itemInfo = ( j < aList2.Count ) ? aList2[ j ] as PresentItemInfo : null;
          if ( itemInfo == null ) {
            _itemPageList.addWindowItem( new WindowText( string.Empty, _TEXT_SCALE_ITEM, false, true ), false );
          } else {
            string  strItem;
            string  strCount;
            int     iCount;
            // A nonzero monster id marks a monster entry, shown by its species name with a count
            // fixed at 1. Any other entry shows its item name and its num.
            if ( itemInfo.m_monsterId != 0 )
            {
              int                     monsterId = itemInfo.m_monsterId;
              ProfileMonsterSpecies   monSpec = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( monsterId );
              strItem = Printf.printf( "[%s]", monSpec.m_name );
              iCount = 1;
              strCount = Printf.printf( " × %02d", iCount );
            } else{
              ProfileItemData   itemData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( itemInfo.m_item.item );
              strItem = Printf.printf( "[%s]", itemData.m_name );
              iCount = itemInfo.m_item.num;
              strCount = Printf.printf( " × %02d", iCount );
            }
            
            if ( strItem.Length < 12 )
            {
              strItem += _createSpaceString( 10 - strItem.Length, false );
            }
            strItem = _createSpaceString( 13, false ) + strItem;
            string strText = ZnUtils.str2zenkaku( strItem + strCount );
            _itemPageList.addWindowItem( new WindowText( strText, _TEXT_SCALE_ITEM, false, true ), false );
          }
        }
      }

      string  strSeparator;
      // Every slot but the last ends with an underline row, and the last gets a blank row of the
      // same length, so each slot stays at six rows.
      if ( i < ( _numPageItems - 1 ) )
      {
        strSeparator   = "______________________________________________________________________________________________________________";
      }
      else
      {
        strSeparator   = "                                                                                                              ";
      }
      _itemPageList.addWindowItem( new WindowText( strSeparator, _TEXT_SCALE_SEPARATOR, false, true ), false );
      
      // Advances for empty slots too, so slot i always maps to page * _numPageItems + i.
      iIdx++;
    }
    // Runs once, after all rows of the page are added.
    _itemPageList.updateItemsRearrangement();
	}

	void _updatePageCallback( int pageNo )
	{
	  // Stores the new page, rebuilds its rows and restarts the menu so the new rows are shown.
	  _currentPage = pageNo;
	  _setupListByPage( _currentPage );
    _listMenu.update();
	  _listMenu.restart( true, false );
	}


  // メニューの決定イベントのコールバック
  private void _listMenuDecideCallback( int resultFlag, int resultId )
  {
    // A decision on the list itself does not count as a return.
    _bSelectedReturn = false;
    _changePhase( _PHASE_SELECTED );
  }


  // 留守番メニューから戻るを選んだ時
  private void _returnButtonBacllBack()
  {
    // The return button marks the exit and then ends the selection through the same SELECTED path.
    _bSelectedReturn = true;
    _changePhase( _PHASE_SELECTED );
  }

  // リストアイテムマウスオン時のコールバック
  private void _itemOnMouseCallBack( WindowButtonBase item )
  {
  }

  // リストアイテムマウスオフ時のコールバック
  private void _itemOffMouseCallBack( WindowButtonBase item )
  {
  }
}
