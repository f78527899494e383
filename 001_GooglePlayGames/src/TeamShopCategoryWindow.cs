/*
 * Shows one shop category of team items as a scroll list and runs a bid on a chosen item, keeping
 * the parent display list, the server and the player profile in step. A phase machine drives the
 * flow: _step runs each phase's entry code once, and control() runs every frame to poll the active
 * phase and tick the child windows. open() first clears the category's "new" marks on the server,
 * then builds the list and plays the open animation. Picking an item opens a TeamBidWindow; a
 * confirmed price is sent as a bid request, and the reply replaces the bid list and goes through a
 * TeamReceiveErrorNotifier. The notifier then shows a result message or ends the window.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;

public class TeamShopCategoryWindow : WindowInStayOut
{
	private const int _PHASE_NONE			= 0;
	private const int _PHASE_END_NEW_RECEIVE= 1;
	private const int _PHASE_OPEN			= 2;
	private const int _PHASE_STAY			= 3;
	private const int _PHASE_CLOSE			= 4;
	private const int _PHASE_END			= 5;
	/// <summary>
	/// Detail and bid phases sit outside the 0–5 open/close range; _step and control() only
	/// dispatch on the values listed in their switches.
	/// </summary>
	private const int _PHASE_DETAIL			= 10;
	private const int _PHASE_BID			= 20;
	private const int _PHASE_BID_RECEIVE	= 21;
	
	private int								_phase;
	/// <summary>
	/// Set only from the error notifier after a failed bid; read through m_bTeamOut.
	/// </summary>
	private bool							_bTeamOut;	// 0:チーム解散しない 1:チーム解散した
	
	/// <summary>
	/// One bid-price step in gold. Profile gold is divided by it before the bid window opens, and
	/// the chosen step count is multiplied by it again.
	/// </summary>
	public static int MIN_PRICE = 1000;
	private int								_categoryId;
	private ProfileTeamItemManager			_profTeamItemMgr;
	private ArrayList						_aBidData;
	/// <summary>
	/// Item ids still marked new when the category was opened. _isNew reads this list while rows
	/// are built, so it must be filled before _setTeamItem runs.
	/// </summary>
	private List<int>						_aNewItem = new List<int>();
	/// <summary>
	/// Becomes true once a bid succeeds during this open; open() resets it.
	/// </summary>
	public bool								_bVerify;
	
	private ProfileTeamItem					_selectItem;
	private int								_selectGold;
	
	private int								_useGold;
	private bool							_bCarryOut;
	
	private DisplayObjectContainer			_parent;
	
	private TeamItemScrollView				_scrollList;
	
	private TeamBidWindow					_bidWindow;
	private TeamReceiveErrorNotifier		_errorNotifier;
	private WindowYesNoWindow				_confirmWindow;
	
	private ButtonBase						_backBtn;
	
	private ZnCallback.DefaultCallback		_cbBought;

	public TeamShopCategoryWindow( DisplayObjectContainer parent, ProfileTeamItemManager profTeamItemMgr, ButtonBase backBtn, ZnCallback.DefaultCallback cbBought ) : base( 0 )
	{
		_parent = parent;
		_profTeamItemMgr = profTeamItemMgr;
		_backBtn = backBtn;
		_cbBought = cbBought;
		// Builds the window clip and adds it to the parent at construction, so the window is on
		// screen before open() is called.
		_setup();
	}
	
	public bool m_bTeamOut{ get{ return _bTeamOut; } }
	/// <summary>
	/// Hands out a copy, so callers can't change the list this window filters and sorts; an empty
	/// list stands in when nothing has been loaded.
	/// </summary>
	public ArrayList m_aBidData{ get{ return _aBidData != null ? _aBidData.Clone() as ArrayList : new ArrayList(); } }
	public bool m_bVerify{ get{ return _bVerify; } }
	public override bool m_bClosed{ get{ return _phase == _PHASE_END; } }

	
	public override void release()
	{
		if( _scrollList != null )
		{
			_scrollList.release();
			_scrollList = null;
		}
		if( _bidWindow != null )
		{
			_bidWindow.release();
			_bidWindow = null;
		}
		if( _errorNotifier != null )
		{
			_errorNotifier.release();
			_errorNotifier = null;
		}
		if( _confirmWindow != null )
		{
			_confirmWindow.release();
			_confirmWindow = null;
		}
		
		_profTeamItemMgr = null;
		_aBidData = null;
		_selectItem = null;
		_parent = null;
		_backBtn = null;
		ZnUtils.removeParent( _wndMc );
		base.release();
	}
	
	
	// カテゴリでオープンする
	public void open( ArrayList aBidData, int categoryId, string title, int iconType )
	{
		// Ignored while the window is still open, and when no bid list is given.
		if( _bClosed == false || aBidData == null )
		{
			return;
		}
		_categoryId = categoryId;
		// A copy is kept; a later successful bid replaces it with the server's list.
		_aBidData = aBidData.Clone() as ArrayList;
		_bVerify = false;

		_setCategory( title, iconType );
		
		_step( _PHASE_END_NEW_RECEIVE );
	}
	
	public override void close()
	{
		// While a bid window is up, only that window is closed. _controlBid then returns to STAY,
		// so close() has to be called again to close this window.
		if( _bidWindow != null )
		{
			_bidWindow.close();
		}
		else
		{
			_step( _PHASE_CLOSE );
		}
	}

	public void enable( bool bEnable )
	{
		if( _scrollList != null )
		{
			_scrollList.enable( bEnable );
		}
		if( _backBtn != null )
		{
			_backBtn.enable( bEnable );
		}
		if( _bidWindow != null )
		{
			_bidWindow.enable( bEnable );
		}
	}
	
	private void _step( int phase )
	{
		// Entering the phase that is already current does nothing, so each entry routine runs once
		// per change.
		if( _phase != phase )
		{
			_phase = phase;
			
			switch( _phase )
			{
			case _PHASE_END_NEW_RECEIVE:_stepEndNewReceive();break;
			case _PHASE_OPEN:	_stepOpen();	break;
			case _PHASE_STAY:	_stepStay();	break;
			case _PHASE_CLOSE:	_stepClose();	break;
			case _PHASE_DETAIL:	_stepDetail();	break;
			case _PHASE_BID:	_stepBid();		break;
			case _PHASE_BID_RECEIVE:	_stepBidReceive();		break;
			}
		}
	}

	public override void control()
	{
		switch( _phase )
		{
		case _PHASE_END_NEW_RECEIVE:_controlEndNewReceive();	break;
		case _PHASE_OPEN:	_controlOpen();		break;
		case _PHASE_STAY:	_controlStay();		break;
		case _PHASE_CLOSE:	_controlClose();	break;
		case _PHASE_DETAIL:	_controlDetail();	break;
		case _PHASE_BID:	_controlBid();		break;
		case _PHASE_BID_RECEIVE:	_controlBidReceive();		break;
		}
		
		// Children are ticked after the phase poll, so a child that closes this frame is seen by
		// the phase code on the next frame.
		if( _scrollList != null )
		{
			_scrollList.control();
		}
		
		if( _bidWindow != null )
		{
			_bidWindow.control();
		}
		if( _errorNotifier != null )
		{
			_errorNotifier.control();
		}
		if( _confirmWindow != null )
		{
			_confirmWindow.control();
		}
		

		base.control();
	}
	
	//================================================
	// 新着物の終了
	//================================================
	private void _stepEndNewReceive()
	{
		ProfileTeamInfo profTeam = ProfileSystem.m_profileUser.m_team;
		_aNewItem = new List<int>();
		// Only entries whose item belongs to the current category are checked for the new mark.
		ArrayList	aBidData = _getCategoryItemList( _aBidData );

		foreach( TeamItemBidData bidData in aBidData )
		{
			if( profTeam.isNewShopItem( bidData.m_itemId ) == true )
			{
				_aNewItem.Add( bidData.m_itemId );
			}
		}
		
		// 新着物がある場合は終了通知する
		if( _aNewItem.Count > 0 )
		{
			// Input stays off until _cbReceiveNew runs. Only the category id is sent, not the
			// single item ids.
			InputManager.getInstance().inputEnable( false, 0 );
			NetMediator.getInstance().request( new NetTaskTeamNewIconEnd( _cbReceiveNew, (int)NetTaskTeamNewIconEnd.TYPE.SHOP, new ArrayList(){ _categoryId } ) );
		}
		else
		{
			_step( _PHASE_OPEN );
		}
	}
	
	private void _controlEndNewReceive()
	{
	}

	// 新着終了通知
	protected void _cbReceiveNew( NetResult res )
	{
		InputManager.getInstance().inputEnable( true, 0 );
		// Drops the new marks locally once the server has been told. _aNewItem itself is kept, so
		// these rows still show as new in this open.
		ProfileSystem.m_profileUser.m_team.removeNewShopItem( _aNewItem );
		_step( _PHASE_OPEN );
	}
	
	//================================================
	// ウィンドウ関連
	//================================================
	private void _stepOpen()
	{
		_setTeamItem();
		_openCore();
	}
	
	private void _controlOpen()
	{
	}
	
	protected override void _procEndOpen()
	{
		// Runs when the open animation ends; the phase changes before the base class handles it.
		_step( _PHASE_STAY );
		base._procEndOpen();
	}

	private void _stepStay()
	{
		// Passes null, which undoes the per-item selection that _cbSelect set.
		_scrollList.selectItemEnable( null );
	}
	
	private void _controlStay()
	{
	}
	
	private void _stepClose()
	{
		_startCloseAnim();
	}
	
	private void _controlClose()
	{
	}

	protected override void _procEndClose()
	{
		_step( _PHASE_END );
		base._procEndClose();
	}
	
	//================================================
	// 詳細表示
	//================================================
	private void _stepDetail()
	{
		// Turns off the list, back button and bid window while the detail popup is up;
		// _controlDetail turns them back on.
		enable( false );
	}
	
	private void _controlDetail()
	{
		// Polled every frame. When the popup closes it is released here, and the window goes back
		// to STAY.
		if( _confirmWindow.m_bClosed == true )
		{
			_confirmWindow.release();
			_confirmWindow = null;
			enable( true );
			_step( _PHASE_STAY );
		}
	}
	
	private void _showDetailWindow( ProfileTeamItem profTeamItem )
	{
		MovieClip mcWin = ResourceManager.getInstance().createResource( "teamSkillDetailWinMc", "Team/UI_team.swf" );
		TextControl.setIdText( mcWin.getChildByTree( "subtitleMc.textDt" ), 2290 );	// アイテム効果
		
		TextControl.setText( mcWin.getChildByTree( "titleMc.textDt" ), profTeamItem.m_name );
		TextControl.setText( mcWin.getChildByTree( "textMc.textDt" ), profTeamItem.m_explanation );
		
		_confirmWindow = new WindowYesNoWindow(
				new WindowYesNoWindowConfig()
					.addParent( _parent )
					.addImage( mcWin )
					.addCloseButton( 10 )
			);
		
		// The popup must already exist here, because the DETAIL phase reads _confirmWindow on the
		// next frame.
		_step( _PHASE_DETAIL );
	}
	
	//================================================
	// 入札色々
	//================================================
	private void _stepBid()
	{
	}
	
	private void _controlBid()
	{
		if( _bidWindow.m_bClosed == true )
		{
			bool bDecide = _bidWindow.m_bDecide;
			// Converts the step count back to gold. For example, a selectPrice of 3 gives 3 * 1000
			// = 3000 gold.
			_selectGold = _bidWindow.m_selectPrice * MIN_PRICE;
			
			_bidWindow.release();
			_bidWindow = null;
			// Cancelling restores input at once. Deciding keeps everything disabled through the
			// network round trip.
			if( bDecide == true )
			{
				_step( _PHASE_BID_RECEIVE );
			}
			else
			{
				enable( true );
				_step( _PHASE_STAY );
			}
		}
	}
	
	private void _showBidWindow( ProfileTeamItem profTeamItem, TeamItemBidData bidData )
	{
		// Integer division gives whole steps the player can afford. For example, 5500 gold / 1000
		// = 5 steps, and the spare 500 is not offered.
		_bidWindow = new TeamBidWindow( _parent, ProfileSystem.m_profileUser.m_gold / MIN_PRICE, profTeamItem, bidData );
		_step( _PHASE_BID );
	}
	
	private void _stepBidReceive()
	{
		InputManager.getInstance().inputEnable( false, 0 );
		// Uses _selectItem, which _cbSelect set, and _selectGold, which _controlBid set. Both must
		// be set before this phase is entered.
		NetMediator.getInstance().request( new NetTaskTeamBid( _cbReceiveBid, _selectItem.m_itemId, _selectGold ) );
	}
	
	private void _controlBidReceive()
	{
	}
	protected void _cbReceiveBid( NetResult res )
	{
		InputManager.getInstance().inputEnable( true, 0 );
		// 0 is the only result treated as success here; any other value goes only to the notifier
		// below.
		int	result = AScomp.toInt( res.data[ "result" ] );
		
		if( result == 0 )
		{
			_useGold    = AScomp.toInt( res.data[ "useGold" ] );
			_bCarryOut  = AScomp.toBoolean( res.data[ "bCarryOut" ] );
			
			// On success the whole bid list is rebuilt from the reply's "aItemList", replacing the
			// copy taken in open().
			_aBidData   = new ArrayList();
			ArrayList aData = res.data[ "aItemList" ] as ArrayList;
			foreach( Hashtable data in aData )
			{
				TeamItemBidData bidData = new TeamItemBidData();
				bidData.setData( data );
				_aBidData.Add( bidData );
			}
			
			// メンバー上限が増えた場合はチーム情報に反映させる
			if( res.data[ "memberMax" ] != null )
			{
				ProfileSystem.m_profileUser.m_team.m_teamInfo.updateMemberMax( AScomp.toInt( res.data[ "memberMax" ] ) );
			}
			// Runs on every successful bid, whether or not memberMax was in the reply.
			ProfileSystem.m_profileUser.m_team.invalidateTeamInfo();
			
			_bVerify = true;
			
			if( _cbBought != null )
			{
				_cbBought();
			}
		}
		
		// Made for every result. The notifier calls back either the success or the error handler
		// below, and both release it.
		_errorNotifier = new TeamReceiveErrorNotifier(
					result, // result
					_parent,
					_cbNotifyReceiveBidSuccess,	// success
					_cbNotifyBidError,	// error
					true			// bRelease
				);
	}
	
	// 購入成功メッセージを出す
	protected void _cbNotifyReceiveBidSuccess()
	{
		_errorNotifier.release();
		_errorNotifier = null;
		
		// 購入したのでプロフィールアイテムを更新
		_setTeamItem();

		// 購入確認メッセージを出す
		string str = string.Empty;
		// A zero useGold shows only the bid message. Otherwise the gold-used message is shown in
		// full-width digits, and a second bid line is added when bCarryOut is set.
		if( _useGold == 0 )
		{
			str = Printf.printf( MessageManager.getInstance().getMessage( 2305 ), _selectItem.m_name );	// {arg0}に入札しました
		}
		else
		{
			str = ZnUtils.str2zenkaku( Printf.printf( MessageManager.getInstance().getMessage( 2303 ), _useGold ) );	// {arg0}ゴールド使用しました
			if( _bCarryOut == true )
			{
				str += "\n\n" + Printf.printf( MessageManager.getInstance().getMessage( 2304 ), _selectItem.m_name ); 	// {arg0}に入札しました
			}
		}
		
		_confirmWindow = new WindowYesNoWindow(
				new WindowYesNoWindowConfig()
					.addParent( _parent )
					.addTexts( new string[]{ str } )
					.addCloseButton( 10 )
					.addClosedCallback( _cbBidConfirmClose )
			);
	}
	
	protected void _cbBidConfirmClose( WindowYesNoWindow window )
	{
		// Input was off from selection until now; closing this message is what returns the window
		// to STAY.
		enable( true );
		_step( _PHASE_STAY );
	}

	// 購入失敗メッセージを出す
	protected void _cbNotifyBidError( int result )
	{
		// Read before release, since the notifier is dropped next.
		_bTeamOut = _errorNotifier.m_bTeamOut;	// 画面をどう遷移させるか決めている treeFormationLayer で見ている
		_errorNotifier.release();
		_errorNotifier = null;

		// Jumps straight to END with no close animation, so m_bClosed turns true at once.
		_step( _PHASE_END );
	}
	
	//================================================
	// 共通処理
	//================================================
	private void _setup()
	{
		MovieClip mcBase = ResourceManager.getInstance().createResource( "shopSubListMc", "Team/UI_team.swf" );
		_setWndMc( mcBase );
		_parent.addChild( _wndMc );

		// スクロールリスト生成
		_scrollList = new TeamItemScrollView( mcBase.getChildByTree( "baseMc.listMc" ) as MovieClip );
	}
	
	// カテゴリ設定
	private void _setCategory( string title, int iconType )
	{
		// カテゴリ名を設定
		MovieClip mcTitle = _wndMc.getChildByTree( "baseMc.titleMc.textMc" ) as MovieClip;
		TextControl.setText( mcTitle.getChildByName( "textDt" ), title );
		
		// カテゴリアイコンを設定
		MovieClip mcIcon = _wndMc.getChildByTree( "baseMc.titleMc.iconMc" ) as MovieClip;
		// Puts the icon just left of where the text starts. For example, title x 100, srcWidth
		// 200, width 160 and icon width 30 give 100 + 20 - 30 = 90.
		mcIcon.x = mcTitle.x + ( mcTitle.srcWidth - mcTitle.width ) * 0.5f - mcIcon.srcWidth;
		ZnUtils.StopLabel( mcIcon, TeamUtils.getTeamItemLabel( iconType ) );
	}
	
	private void _setTeamItem()
	{
		// 初期化
		_scrollList.reset();
		
		//並び替えのため、Idが若い順でデータがそろっている
		ArrayList aCategoryProfItem = _profTeamItemMgr.getItemDataListFromCategory( _categoryId );
		AScomp.sort( aCategoryProfItem, cbSortId );

		// 購入済みは除く
		ArrayList	aBidData = AScomp.filter( _aBidData, cbFilterSoldOut );
		
		// 上位ランクの購入待ちは一番下に表示する
		ArrayList	aLock			= new ArrayList();
		ArrayList	aLockBidComp	= new ArrayList();
		int			level			= ProfileSystem.m_profileUser.m_team.m_teamInfo.m_level;
		// Only bid entries whose item is in this category are kept, ordered by that sorted
		// category list.
		List<TeamItemBidData> aLoopBidData = _getBidDataArrayByCategory( aCategoryProfItem, _aBidData );
		foreach( TeamItemBidData bidData in aLoopBidData )
		{
			ProfileTeamItem profTeamItem = _getProfItemFromCategoryById( aCategoryProfItem, bidData.m_itemId );
			if( profTeamItem == null )
			{
				continue;
			}
			bool bNotifyLocked = true;	// trueのものは、一番下の購入できるものよりも上に並べる
			bool bNotifyBidComp = false;	// trueのものは已に落札済み
			// Items above the team level always go to aLock, which is shown last. For example,
			// requireLevel 5 at team level 3 goes there.
			if( profTeamItem.m_requireLevel > level )
			{
				bNotifyLocked = false;
			}
			else
			{
				// An item that needs a previous item goes to aLock, unless that previous item's id
				// is found in the completed list.
				if( profTeamItem.m_preId > 0 )
				{
					bNotifyLocked = false;
				}
				
				foreach( TeamItemBidData completeBidData in aBidData )
				{
					if( profTeamItem.m_itemId == completeBidData.m_itemId )
					{
						bNotifyBidComp = true;
					}
					if( profTeamItem.m_preId > 0 )
					{
						if( profTeamItem.m_preId == completeBidData.m_itemId )
						{
							bNotifyLocked = true;
						}
					}
				}
			}
			
            // Items that are themselves in the completed list skip both lists here; they can only
            // appear in the middle block.
            if( bNotifyBidComp == false )
            {
				if( bNotifyLocked == true )
				{
					aLockBidComp.Add( profTeamItem ); // 落札済みの場合は购入不可プレートが出ないように注意
				}
				else
				{
					aLock.Add( profTeamItem );	// 最下部に▄の上に表示させる用
				}
            }
		}
		
		aBidData = _getCategoryItemList( aBidData );
		
		//並び替えのため、期限が近い順でデータがそろっている
		AScomp.sort( aBidData, cbSortTerm );
		
		// 上位ランク物を表示する
		foreach( ProfileTeamItem itemDt in aLockBidComp )
		{
			_scrollList.addItem(
						true,
						_isNew( itemDt.m_itemId ),
						itemDt,
						_getItemBidData( itemDt.m_itemId ),
						_cbSelect,
						_cbDetail
					);
		}
		
		// 購入待ち物を表示する
		foreach( TeamItemBidData bidData in aBidData )
		{
			ProfileTeamItem profTeamItem = _profTeamItemMgr.getItemData( bidData.m_itemId );
			// Entries unknown to the item manager are skipped without a row.
			if( profTeamItem != null )
			{
				_scrollList.addItem(
							true,
							_isNew( bidData.m_itemId ),
							profTeamItem,
							bidData,
							_cbSelect,
							_cbDetail
						);
			}
		}
		
		// 上位ランク物を表示する
		foreach( ProfileTeamItem itemDt in aLock )
		{
			_scrollList.addItem(
						true,
						_isNew( itemDt.m_itemId ),
						itemDt,
						_getItemBidData( itemDt.m_itemId ),
						_cbSelect,
						_cbDetail
					);
		}
	}
	
	private ProfileTeamItem _getProfItemFromCategoryById( ArrayList aCategoryProfItem, int id )
	{
		foreach( ProfileTeamItem itemDt in aCategoryProfItem )
		{
			if( itemDt.m_itemId == id )
			{
				return itemDt;
			}
		}
		return null;
	}
	
	private List<TeamItemBidData> _getBidDataArrayByCategory( ArrayList aCategoryProfItem, ArrayList aBidData )
	{
		List<TeamItemBidData> aArray = new List<TeamItemBidData>();
		
		foreach( ProfileTeamItem itemDt in aCategoryProfItem )
		{
			// Nested scan, so the output follows category order; a bid entry listed twice for one
			// item is added twice.
			foreach( TeamItemBidData bidData in aBidData )
			{
				if( itemDt.m_itemId == bidData.m_itemId )
				{
					aArray.Add( bidData );
				}
			}
		}
		
		return aArray;
	}
	

	public static bool cbSortId( object a, object b ){
		ProfileTeamItem x1 = (a as ProfileTeamItem);
		ProfileTeamItem x2 = (b as ProfileTeamItem);

		// Returns true when a has the larger id; AScomp.sort is given this pair test.
		int dum = x1.m_itemId - x2.m_itemId;

		return dum > 0;
	}

	public static bool cbSortTerm( object a  ,object b){
		TeamItemBidData x1 = ( a as TeamItemBidData );
		TeamItemBidData x2 = ( b as TeamItemBidData );
		
		int dum = x1.m_expireTime - x2.m_expireTime;
		// Ties on expiry fall back to item id. For example, equal expiry with ids 7 and 4 gives 7
		// - 4 = 3, which returns true.
		if (dum == 0) {
			dum = x1.m_itemId - x2.m_itemId;
		}
		
		return	dum > 0;
	}

	public static bool cbFilterSoldOut( object a, int index, ArrayList ary )
	{
		TeamItemBidData bidData = a as TeamItemBidData;
		// Returns true only when the entry's bid is complete.
		if( bidData.m_bBidComplete == true )
		{
			return true;
		}
		return false;
	}
	
	private ArrayList _getCategoryItemList( ArrayList aItem )
	{
		ArrayList aArray = new ArrayList();
		foreach( TeamItemBidData bidData in aItem )
		{
			ProfileTeamItem profTeamItem = _profTeamItemMgr.getItemData( bidData.m_itemId );
			// Items the manager doesn't know are dropped along with items from other categories.
			if( profTeamItem != null )
			{
				if( profTeamItem.m_categoryId == _categoryId )
				{
					aArray.Add( bidData );
				}
			}
		}
		return aArray;
	}
	
	// 入札しているならバックデータを返す
	private TeamItemBidData _getItemBidData( int itemId )
	{
		// Looks in the full bid list, not the filtered one; null means the item has no bid entry.
		foreach( TeamItemBidData bidData in _aBidData )
		{
			if( bidData.m_itemId == itemId )
			{
				return bidData;
			}
		}
		return null;
	}
	
	// 新着中のものか判定
	private bool _isNew( int itemId )
	{
		return _aNewItem.Contains( itemId );
	}
	
	//================================================
	// 選択
	//================================================
	private void _cbSelect( ScrollViewItemBase item )
	{
		// Everything stays disabled until the bid window is cancelled or the bid result message
		// closes.
		enable( false );
		_scrollList.selectItemEnable( item );
		TeamItemScroll scrollDt = item as TeamItemScroll;
		_selectItem = scrollDt.m_profTeamItem;

		_showBidWindow( _selectItem, scrollDt.m_bidData );
	}
	
	//================================================
	// 詳細
	//================================================
	protected void _cbDetail( ScrollViewItemBase item )
	{
		TeamItemScroll scrollDt = item as TeamItemScroll;
		// The detail popup needs no bid data, only the profile item on the row.
		_showDetailWindow( scrollDt.m_profTeamItem );
	}
}
