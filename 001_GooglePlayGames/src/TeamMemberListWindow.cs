/*
 * Shows the team's members in a scrolling window and sends a click on a member either to a
 * per-member menu or straight to a network request. Which path is taken depends on the player's
 * own leader authority. Phases are entered once through _step and then polled each frame by
 * control. The menu's choice, or an error outcome, is left in _selectMenuId for the owner to read
 * through m_selectMenuId and m_bMenuSelected. While the menu is open, a mouse callback closes it
 * when a click lands outside it. On the goto-play outcome, the members' inquiry ids, in the order
 * shown, are stored on the team profile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.geom;

//--------------------------------------------------------------------------------------------------

public class TeamMemberListWindow : TeamListWindowBase, ITeamWindowComponent
{
	/// <summary>
	/// Phase while the per-member menu is open: _step builds the menu, and control polls it until
	/// it reports closed.
	/// </summary>
	protected const int _PHASE_MEMBER_MENU    = 20;
	/// <summary>
	/// Phase while the home-in request is pending; its control handler is empty because the network
	/// callback drives progress.
	/// </summary>
	protected const int _PHASE_GOTOPLAY_RECEIVE = 30;
	/// <summary>
	/// Back to the scrolling list (the base's stay phase) once a menu or request is done.
	/// </summary>
	protected const int _PHASE_SCROLL = _PHASE_STAY;
	
	/// <summary>
	/// Rotation interval in epoch seconds; because the check is strictly greater, a change last
	/// made at t=100 fires again at t=103.
	/// </summary>
	const int _MVP_CHANGE_INTERVAL = 2;		// 2秒
	
	/// <summary>
	/// Outcome picked from the member menu or set by the error handler; -1 means nothing has been
	/// selected yet.
	/// </summary>
	protected int	_selectMenuId;
	/// <summary>
	/// Row height, measured once from a throwaway symbol instance and given to every list item as
	/// its scroll step.
	/// </summary>
	float 			_mcHeight;
	int				_mvpChangeTime;
	/// <summary>
	/// Inquiry ids in the order they are displayed, rebuilt by each _setScrollViewItem call.
	/// </summary>
	List<uint>		_aMemberDispList;
	/// <summary>
	/// Callback and display used by click-out detection; both are set only between
	/// _enableClickOutFunc and _disableClickOutFunc.
	/// </summary>
	ZnCallback.DefaultCallback	_cbClickOut;
	DisplayObject				_clickOutDisp;
	AndroidBackKey				_backkey;
	
	protected TeamMemberListMenuWindow		_memberMenu;
	protected TeamReceiveErrorNotifier		_errorNotifier;
	
	TeamMvpManager					_mvpManager;
	
	public TeamMemberListWindow( DisplayObjectContainer parent, string ownUserId, TeamMvpManager mvpManager )
	: base(parent, true, ownUserId){
		_selectMenuId 		= -1;
		_mvpManager			= mvpManager;
		MovieClip mc = ResourceManager.getInstance().createResource( "memberListBtnMc", "Team/UI_team.swf" );
		_mcHeight = mc.height;

		(_wndMc.getChildByName( "windowMc" ) as MovieClip).stop();
		// Starting the timer now makes the first MVP rotation wait a full interval.
		_mvpChangeTime = ProfileSystem.getInstance().getNowEpochTime();
	}
	
	public int m_selectMenuId
	{
		get { return _selectMenuId; }
	}
	
	public bool m_bMenuSelected
	{
		get {return !( _selectMenuId == -1 );}
	}
	
	public override bool m_bClosed
	{
		get
		{
			if ( _memberMenu != null )
			{
				// While a member menu exists, the window counts as closed only once both the menu
				// and the base window are closed.
				return _memberMenu.m_bClosed && base.m_bClosed;
			}
			
			return base.m_bClosed;
		}
	}
	
	public AsPoint m_selectPos
	{
		get
		{
			if ( _memberMenu != null )
			{
				return _memberMenu.m_selectPos;
			}
			
			// With no menu open, a default AsPoint is returned.
			return new AsPoint();
		}
	}
	
	public TeamMemberInfo m_selectMemberInfo
	{
		// Needs the selected scroll item to be a TeamSelectMemberListItem or its Mine subclass;
		// the as-cast gives null for any other item.
		get { return (_scrollView.m_selectedItem as TeamSelectMemberListItem).m_memberInfo; }
	}
	
	protected override string _RES_INSTANCE
	{
		get { return "menberListMc"; }
	}
	
	public override void release()
	{
		// The mouse callback is removed first so that the click-out handler cannot fire against
		// the fields cleared below.
		InputManager.getInstance().delMouseCallback( this );
		
		_mvpManager 		= null;
		_cbClickOut			= null;
		_clickOutDisp		= null;
		_aMemberDispList	= null;
		
		if ( _memberMenu != null )
		{
			_memberMenu.release();
			_memberMenu = null;
		}
		
		if ( _errorNotifier != null )
		{
			_errorNotifier.release();
			_errorNotifier	= null;
		}
			
		if ( _backkey != null ){
			_backkey.release();
		}
		_backkey = null;
		
		base.release();
	}
	
	protected override void _step( int phase )
	{
		switch( phase )		
		{
			case _PHASE_MEMBER_MENU:
				_stepMemberMenu();
				break;
				
			case _PHASE_GOTOPLAY_RECEIVE:
				_stepGotoPlayReceive();
				break;
				
		}
		
		// After handling this class's own phases, every phase is also passed to the base.
		base._step( phase );
	}
	
	public override void control()
	{
		switch( _phase )
		{
			case _PHASE_MEMBER_MENU:
				_controlMemberMenu();
				break;
				
			case _PHASE_GOTOPLAY_RECEIVE:
				_controlGotoPlayReceive();
				break;
		}
		
		// MVP rotation runs in every phase, not only while the list is idle.
		_changeMvpProc();
		
		if ( _memberMenu != null )
		{
			_memberMenu.control();
		}
		
		if ( _errorNotifier != null )
		{
			_errorNotifier.control();
		}
		
		base.control();
	}
	
	public override void close()
	{
		if ( _memberMenu != null )
		{
			_memberMenu.close();
		}
		base.close();
	}
	
	public override void enable( bool bEnable )
	{
		if ( _memberMenu != null )
		{
			_memberMenu.enable( bEnable );
		}
		
		base.enable( bEnable );
	}
	
	public void resetSelect()
	{
		_selectMenuId = -1;
	}
	
	public void updateList()
	{
		_setScrollViewInfo();
		_setScrollViewItem();
	}
	
	protected void _stepMemberMenu()
	{
		// Converts the row's menu anchor from row-local space to the parent's space, going through
		// global coordinates, so the menu opens at the selected row.
		enable( false );
		
		DisplayObjectContainer	memberMenuParent =
		(_scrollView.m_selectedItem as TeamSelectMemberListItem).m_menuParent;
	
		AsPoint pos = new AsPoint( 
			_parent.globalToLocal( memberMenuParent.localToGlobal( new UnityEngine.Vector2() ) )
		);
		
		_memberMenu 			= new TeamMemberListMenuWindow( _parent, m_selectMemberInfo, pos, _cbSubmenuSelected );
		_memberMenu.open();
		
		// Closing the menu on an outside click is wired here; this also disables the list again.
		_enableClickOutFunc( _closeMemberMenu, _memberMenu.m_display );
		
		// メニュー側を有効化
		_memberMenu.enable( true );
	}
	
	protected void _controlMemberMenu()
	{
		// Click-out is removed before the menu is released, so _closeMemberMenu cannot run on a
		// null _memberMenu.
		if ( _memberMenu.m_bClosed == true )
		{
			clearSelectedMember();
			enable( true );
			
			_disableClickOutFunc();
			
			_memberMenu.release();
			_memberMenu = null;
			
			_step( _PHASE_SCROLL );
		}
	}

	
	// メニューの選択
	protected void _cbSubmenuSelected( int menuId )
	{
		_selectMenuId = menuId;
		
		// Ordinary choices close the menu, and _controlMemberMenu then finishes the cleanup.
		// Team-out and goto-play end the window without closing it, leaving _selectMenuId for the
		// owner to act on. Goto-play also stores the current display order.
		switch( _selectMenuId )
		{
			case TeamMemberListMenuWindow.MENU_PROFILE:
			case TeamMemberListMenuWindow.MENU_INVITE:
			case TeamMemberListMenuWindow.MENU_LEADER:
			case TeamMemberListMenuWindow.MENU_KICK:
			case TeamMemberListMenuWindow.ERROR_RECEIVE_NG:
				_memberMenu.close();
				_disableClickOutFunc();
				enable( true );
				break;
				
			case TeamMemberListMenuWindow.ERROR_TEAMOUT:
				// インスペクタへ通知
				_disableClickOutFunc();
				endWithoutClose();
				break;

			case TeamMemberListMenuWindow.MENU_GOTOPLAY:
				_setGotoPlayList( _aMemberDispList );
				_disableClickOutFunc();
				endWithoutClose();
				break;

			default:
				DebugUtil.assert( false, Printf.printf("定義されていないIDです selectID %d", _selectMenuId) );
				break;
		}
	}

	protected void _stepGotoPlayReceive()
	{
		// The window and all input stay disabled until _cbReceiveGotoPlay gets the reply.
		enable( false );
		InputManager.getInstance().inputEnable(false);
		
		// アサインを取ってくる
		NetMediator.getInstance().request( new NetTaskTeamOtherHomeIn(
			_cbReceiveGotoPlay,
			new System.Collections.ArrayList() { AScomp.toInt( m_selectMemberInfo.m_inquiryId ) } )
		);
	}
	
	protected void _controlGotoPlayReceive(){}
	
	// エラー表示のレスポンス
	protected void _cbReceiveGotoPlay( NetResult res )
	{
		// Input is restored first. The result code is then handed to TeamReceiveErrorNotifier,
		// which calls back either the success handler or _cbNotifyError.
		InputManager.getInstance().inputEnable(true);
		
		int	result		= AScomp.toInt( res.data["result"] );
		
		_errorNotifier = new TeamReceiveErrorNotifier( result, _parent, _cbNotifyGotoPlaySuccess, _cbNotifyError, true );
	}

	// エラーを表示しない場合
	protected void _cbNotifyGotoPlaySuccess()
	{
		_errorNotifier.release();
		_errorNotifier = null;

		// Same outcome as choosing goto-play from the menu, but reached without opening the menu.
		_selectMenuId = TeamMemberListMenuWindow.MENU_GOTOPLAY;

		_setGotoPlayList( _aMemberDispList );
	}

	// 集合メニューを閉じる
	protected void _closeMemberMenu()
	{
		_memberMenu.close();
	}
	
	void _enableClickOutFunc( ZnCallback.DefaultCallback cbCloseSubWindow, DisplayObject target )
	{
		// The list is disabled while the sub-window owns input.
		enable( false );
		
		_cbClickOut 	= cbCloseSubWindow;
		_clickOutDisp	= target;
		
		InputManager.getInstance().addMouseCallback( this, 0, null, _cbClickOutFunc, null, null );
	}
	
	void _disableClickOutFunc()
	{
		_cbClickOut		= null;
		_clickOutDisp	= null;
		
		InputManager.getInstance().delMouseCallback( this );
	}

	bool _cbClickOutFunc( CEvent e )
	{
		AsPoint	pos	= TargetCursor.getInstance().m_cursorPos;
		// Bounds are taken in stage space to match the global cursor position; the handler always
		// returns false.
		Rectangle rect	= _clickOutDisp.getBounds( _clickOutDisp.stage );
				
		if ( rect.contains( pos.x, pos.y ) == false )
		{
			if ( _cbClickOut != null )
			{
				_cbClickOut();
			}
		}
		
		return false;
	}
	
	protected override void _setScrollViewInfo()
	{
		string str1 = MessageManager.getInstance().getMessage( 2212 );
		string str2 = MessageManager.getInstance().getMessage( 2242 );
		
		// The second header text is formatted with the current member count and the team's
		// maximum.
		str2	= Printf.printf( str2,
						ProfileSystem.m_profileUser.m_team.m_memberNum,
						ProfileSystem.m_profileUser.m_team.m_teamInfo.m_memberMax
					);
		
		TextControl.setText( _wndMc.getChildByTree("windowMc.textMc.text1Dt"), str1 );
		TextControl.setText( _wndMc.getChildByTree("windowMc.textMc.text2Dt"), str2 );
	}
	
	protected override void _setScrollViewItem()
	{
		List<TeamListScrollItem>	aItem = new List<TeamListScrollItem>();
		
		List<TeamMemberInfo> aMemberInfo = ProfileSystem.m_profileUser.m_team.m_aMemberInfo;
		
		_aMemberDispList = new List<uint>();
		
		// Sorts the profile's own list in place, so anyone else holding that list also sees the
		// new order.
		aMemberInfo.Sort( memberListSort );
		for ( int i = 0; i < aMemberInfo.Count; ++i )
		{
			TeamMemberInfo	memberInfo = aMemberInfo[i];
			
			bool bMine = memberInfo.m_inquiryId == ProfileSystem.getInstance().m_inquiryId;

			// The player's own row uses the Mine variant, which has a different symbol and no
			// last-login text.
			if ( bMine == true )
			{
				TeamSelectMemberListItemMine	__item =
					new TeamSelectMemberListItemMine( _mcHeight, memberInfo, _getMvpNameList( memberInfo.m_inquiryId ) );
				aItem.Add( __item );
			}
			else
			{
				TeamSelectMemberListItem __item =
					new TeamSelectMemberListItem( _mcHeight, memberInfo, _getMvpNameList( memberInfo.m_inquiryId ) );
				aItem.Add( __item );
			}
			
			_aMemberDispList.Add( memberInfo.m_inquiryId );
		}
				
		_scrollView.resetItem( aItem );
	}
	
	// リスト用のソート
	static int memberListSort( TeamMemberInfo a, TeamMemberInfo b )
	{
		// リーダー権限がないものを下に
		int	cmp		= b.m_leaderAuth - a.m_leaderAuth;
		// リーダー権限のあるもの、ないもの、それぞれを入室時間順に
		if ( cmp == 0 )
		{
			// Higher m_leaderAuth sorts first (comparison above). Ties fall back to earlier join
			// time: join times 100 and 250 give -150, so the first member goes first.
			cmp	= a.m_joinTime - b.m_joinTime;
		}
		// 自分を常に一番上へ
		if ( a.m_inquiryId == ProfileSystem.getInstance().m_inquiryId )
		{
			// The own member overrides both keys and is placed before any other member.
			cmp = -1;
		}
		if ( b.m_inquiryId == ProfileSystem.getInstance().m_inquiryId )
		{
			cmp = 1;
		}
		
		return cmp;
	}
	
	protected void _changeMvpProc()
	{
		int nowTime = ProfileSystem.getInstance().getNowEpochTime();
		
		if ( nowTime > ( _mvpChangeTime + _MVP_CHANGE_INTERVAL ) )
		{
			// All rows get the prompt; each row decides for itself whether it rotates.
			List<TeamSelectMemberListItem>	aItem = _scrollView.getTeamListItem<TeamSelectMemberListItem>();
			_mvpChangeTime = nowTime;
			
			for ( int i = 0; i < aItem.Count; ++i )
			{
				aItem[i].changeMvp();
			}
		}
	}
	
	protected ArrayList _getMvpNameList( uint inquiryId )
	{
		// MVP ids with no parameter in the manager are skipped, so the result can be shorter than
		// the id list, or empty.
		ArrayList	aMvpNameList = new ArrayList();
		ArrayList	aMemberMvpId = ProfileSystem.m_profileUser.m_team.getMemberMvpId( inquiryId );
		
		foreach( int mvpId in aMemberMvpId )
		{
			TeamMvpParam	teamMvpParam = _mvpManager.getTeamMvpParam( mvpId );
			
			if ( teamMvpParam != null )
			{
				string mvpName = teamMvpParam.m_name;
				
				aMvpNameList.Add( mvpName );
			}
		}
		
		return aMvpNameList;
	}
	
	void _setGotoPlayList( List<uint> aList )
	{
		ProfileSystem.m_profileUser.m_team.m_aGotoPlayInquiryId = aList;
	}
	
	protected override void _clickScrollViewItem()
	{
		// Plain members skip the menu and request the goto-play directly; leaders and sub-leaders
		// get the menu.
		if ( ProfileSystem.m_profileUser.m_team.m_teamExecutive == ConstDefine.TEAM_LEADER_AUTH_TYPE_MEMBER )
		{
			_step( _PHASE_GOTOPLAY_RECEIVE );
		}
		else
		{
			_step( _PHASE_MEMBER_MENU );
		}
	}
	
	protected override void _clickOwnItem()
	{
		// Clicking the player's own row takes the same path as any other row.
		_clickScrollViewItem();
	}
	
	protected override void _createBtn()
	{
		base._createBtn();
		
		ButtonBase btn;
		// The cancel button closes the window and is also bound to the Android back key below.
		btn = _addBtn( _wndMc.getChildByTree("windowMc.cancelBtn"), _cbClickCloseBtn );
		TextControl.setIdText( btn.movie.getChildByTree("textMc.textDt"), 10, false );
		
		// バックキー
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(btn);
	}
	
	protected void _cbClickCloseBtn( ButtonBase btn, AsPoint pos )
	{
		close();
	}
	
	protected void _cbNotifyError( int result )
	{
		enable( true );
		
		// Team-out is checked first, so it wins if both flags are set; if neither is set,
		// _selectMenuId is left unchanged.
		if ( _errorNotifier.m_bTeamOut == true )
		{
			_selectMenuId = TeamMemberListMenuWindow.ERROR_TEAMOUT;
		}
		else if ( _errorNotifier.m_bReceived == true )
		{
			_selectMenuId = TeamMemberListMenuWindow.ERROR_RECEIVE_NG;
		}
		
		_errorNotifier.release();
		_errorNotifier = null;
		
		_step( _PHASE_SCROLL );
	}
}
