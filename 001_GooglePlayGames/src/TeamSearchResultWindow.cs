/*
 * Shows team search results in a scroll list. TeamSearchResultWindow keeps the list of
 * TeamBasicInfo, and each rebuild turns it into one TeamSearchListItem per team, sets whether the
 * no-result text shows and hands the rows to the base scroll view. Each row starts as an empty
 * MovieClip. On load it builds the button layout chosen by search type, 1 for recruit condition
 * and 2 for leader, and then fills in team name, level, member count and leader icon. Row height
 * is measured once in the window constructor and passed to every row. A click disables the window
 * and stores the chosen team until resetSelect clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using pumpkin.display;
using pumpkin.geom;

/*==============================================================================
	チーム検索リストのスクロールビューアイテム
==============================================================================*/
public class TeamSearchListItem : TeamListScrollItem
{
	/*============================================================================
		内部変数
	============================================================================*/
	private TeamBasicInfo _teamInfo;
	public TeamBasicInfo m_teamInfo { get{ return _teamInfo; } }
	
	/// <summary>
	/// Given by the window; used as the scroll size and added to the hit rectangle, even before the
	/// real MC exists.
	/// </summary>
	private float _mcHeight;
	
	protected int _searchType;
	/// <summary>
	/// Created at most once per row and taken off its parent in release.
	/// </summary>
	protected PngImageLoader _leaderIocn;
	
	/*============================================================================
		関数
	============================================================================*/
	/*----------------------------------------------------------------------------
		コンストラクタ
	----------------------------------------------------------------------------*/
	public TeamSearchListItem( float mcHeight,TeamBasicInfo teamInfo,int searchType )
		: base(new MovieClip(),teamInfo.m_teamId)
	{
		_mcHeight = mcHeight;
		_teamInfo = teamInfo;
		_searchType = searchType;
	}
	
	/*----------------------------------------------------------------------------
		解放処理
	----------------------------------------------------------------------------*/
	public override void release()
	{
		_teamInfo = null;
		if( _leaderIocn != null ){
			ZnUtils.removeParent( _leaderIocn );
			_leaderIocn.release();
			_leaderIocn = null;
		}
		base.release();
	}

	/*----------------------------------------------------------------------------
		MCの読み込み完了時
	----------------------------------------------------------------------------*/
	protected override void _afterLoad()
	{
		// The placeholder's children are removed, then the search-type MC is built and registered
		// in their place.
		m_sprite.removeAllChildren();			// _mc
		construct( _createMc() );				// mcの生成と、コンテナへの登録
		
		_setupCommon();
		_setupSearchType();

		base._afterLoad();
	}
	
	// ============================================================ //
	// mc作成
	// ============================================================ //
	private MovieClip _createMc()
	{
		// Search types other than 1 and 2 produce no MC.
		switch( _searchType ){
			case 1:		// 募集条件
				return ResourceManager.getInstance().createResource( "teamListBtnPickUpMc","Team/UI_team.swf" );
			case 2:		// リーダー
				return ResourceManager.getInstance().createResource( "teamListBtnPlayStyleMc","Team/UI_team.swf" );
			default: break;
		}
		return null;
	}

	private void _setupCommon()
	{
		
		TextControl.setText( _mc.getChildByTree( "textMc.teamNameDt" ),_teamInfo.m_teamName,false,true,null );
		// The level line is message 212 followed by the level passed through int2zen.
		TextControl.setText( _mc.getChildByTree( "textMc.lvDt" ),MessageManager.getInstance().getMessage(212)+ZnUtils.int2zen(_teamInfo.m_level),false,true,null );
		
		// The member count is formatted into message 2243, then converted by str2zenkaku.
		string memberString = ZnUtils.str2zenkaku( Printf.printf( MessageManager.getInstance().getMessage(2243),_teamInfo.m_memberNum ) );
		TextControl.setText( _mc.getChildByTree( "textMc.memberDt" ),memberString,false,true,null );
		
		// The null check keeps a second _afterLoad from adding another icon; when the table has no
		// entry for m_leaderIconId, no icon is added.
		if( _leaderIocn == null ){
			CharacterIconBase monster = CharacterIconTable.GetCharacterIcon( _teamInfo.m_leaderIconId );
			if( monster != null ){
				string path = CharacterIconTable.m_characterBigIconPath + monster.m_fileName;
				_leaderIocn = new PngImageLoader( path );
				(_mc.getChildByName("monsNull") as DisplayObjectContainer).addChild( _leaderIocn );
			}
		}
	}
	private void _setupSearchType()
	{
		// Type 1 shows the recruit heading from messages 2153 and 2132 plus the slogan type text;
		// type 2 shows the leader label and name; any other type adds nothing.
		switch( _searchType ){
			case 1:{
				TextControl.setText( _mc.getChildByTree( "textMc.titleDt" ),MessageManager.getInstance().getMessage(2153)+MessageManager.getInstance().getMessage(2132),false,true,null );		// 募集条件
				TextControl.setText( _mc.getChildByTree( "textMc.textDt" ),TeamUtils.getSloganTypeString(_teamInfo.m_sloganType),false,true,null );
			}break;
			case 2:{
				TextControl.setIdText( _mc.getChildByTree( "leaderMc.textDt" ),2136,false,true );									// リーダー名はmcのみ
				TextControl.setText( _mc.getChildByTree( "textMc.nameDt" ),_teamInfo.m_leaderName,false,true,null );
			}break;
		}
	}
	
	protected override float _getScrollSize()
	{
		// The fixed height from the window, the same for both layouts.
		return _mcHeight;
	}
	
	protected override Rectangle _getRect()
	{
		// Takes the rectangle AScomp.getRect gives for _baseSpr at ProcessMain priority 1, and
		// grows its height by one row.
		Rectangle rect = AScomp.getRect( _baseSpr,ProcessMain.getInstance().getPriority(1) );
		rect.height += _mcHeight;
		return rect;
	}
}


/*==============================================================================
	チーム検索結果ウインドウ
==============================================================================*/
public class TeamSearchResultWindow : TeamListWindowBase
{
	protected List<TeamBasicInfo> _aTeamInfo;
	protected float _mcHeight;
	protected int _searchType;
	protected int _titleMsgId;
	
	protected TeamBasicInfo _selectedTeamInfo;
	public TeamBasicInfo m_selectedTeamInfo { get{ return _selectedTeamInfo; } }
	
	/*============================================================================
		関数
	============================================================================*/
	/*----------------------------------------------------------------------------
		コンストラクタ
	----------------------------------------------------------------------------*/
	public TeamSearchResultWindow( DisplayObjectContainer parent )
		: base( parent,false )		// アイテムが1つのため、タブを使わないスタイル
	{
		_aTeamInfo = new List<TeamBasicInfo>();
		// This pickup-style MC is created only to read its height, and every row uses that height
		// whatever the search type.
		MovieClip tempMc = ResourceManager.getInstance().createResource( "teamListBtnPickUpMc","Team/UI_team.swf" );
		_mcHeight = tempMc.height;
		
		// Set once here; _setScrollViewItem only changes whether it shows.
		TextControl.setIdText( _wndMc.getChildByTree("windowMc.noTextMc.textDt"),2167,false,true );
	}
	
	public override void release()
	{
		base.release();
		_selectedTeamInfo = null;
		_aTeamInfo = null;
	}
	
	/*----------------------------------------------------------------------------
		ウインドウを開く
	----------------------------------------------------------------------------*/
	public void open( int searchType,List<TeamBasicInfo> aTeamInfo,int msgId ){
		// The parameters are stored before base.open(), so anything it builds sees the new search
		// type, list and title.
		_searchType = searchType;
		_aTeamInfo = aTeamInfo;
		_titleMsgId = msgId;
		base.open();
	}
	
	/// <summary>
	/// Refreshes an open window in place, header first and then rows.
	/// </summary>
	public void updateList( int searchType,List<TeamBasicInfo> aTeamInfo,int msgId )
	{
		_searchType = searchType;
		_aTeamInfo = aTeamInfo;
		_titleMsgId = msgId;
		
		_setScrollViewInfo();
		_setScrollViewItem();
	}
	
	public void resetSelect()
	{
		// Clears both the base class's selected id and the stored team.
		_selectedId = string.Empty;
		_selectedTeamInfo = null;
	}
	
	public void deleteTeam( TeamBasicInfo delTarget )
	{
		// Builds a new list without every team whose id matches, leaving the caller's list
		// untouched; for example, ids A, B and C with B deleted leave A and C, and the rows are
		// rebuilt from that.
		_aTeamInfo = _aTeamInfo.Where(team=>team.m_teamId!=delTarget.m_teamId).ToList();
		_setScrollViewItem();
	}
	
	// ============================================================ //
	// スクロールビューに必要な情報の設定
	// ============================================================ //
	protected override void _setScrollViewInfo()
	{
		// テキストの設定
		string meessage = MessageManager.getInstance().getMessage( _titleMsgId );
		// The header shows the title message and the team count passed through int2zen.
		string membersStr = ZnUtils.int2zen(_aTeamInfo.Count);
		
		TextControl.setText( _wndMc.getChildByTree( "windowMc.textMc.text1Dt" ),meessage,false,true,null );
		TextControl.setText( _wndMc.getChildByTree( "windowMc.textMc.text2Dt" ),membersStr,false,true,null );
	}
	
	// ============================================================ //
	// スクロールビューアイテムの設定
	// ============================================================ //
	protected override void _setScrollViewItem()
	{
		// Every call builds new row objects for all teams before handing them to resetItem.
		List<TeamListScrollItem> aScrollItem = new List<TeamListScrollItem>();
		
		foreach( var team in _aTeamInfo ){
			TeamSearchListItem item = new TeamSearchListItem( _mcHeight,team,_searchType );
			aScrollItem.Add( item );
		}
		
		if( aScrollItem.Count==0 ){
			_wndMc.getChildByTree("windowMc.noTextMc").visible = true;
		}
		else{
			_wndMc.getChildByTree("windowMc.noTextMc").visible = false;
		}


		_scrollView.resetItem( aScrollItem );
	}
	
	// ============================================================ //
	// スクロールビューがクリックされた時
	// ============================================================ //
	protected override void _clickScrollViewItem()
	{
		// The window stays disabled after a pick, and the owner reads the choice through
		// m_selectedTeamInfo.
		enable( false );
		
		TeamSearchListItem selectedItem = _scrollView.m_selectedItem as TeamSearchListItem;
		
		_selectedTeamInfo = selectedItem.m_teamInfo;
	}
	
}
//eof
