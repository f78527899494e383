/*
 * Builds and drives the top screen of a team menu: it fills a window clip with the player's team
 * data from ProfileSystem.m_profileUser.m_team, builds the buttons the player's team role allows,
 * and turns each button press into either a pop-up flow or a value in m_selectId for the owner to
 * act on. Pop-ups (sub menus, text inputs, yes/no windows, result notifiers) are each held in one
 * field, ticked from control() while they exist, and released by their own close callbacks. Server
 * changes follow one pattern: disable menu input, send an NetMediator request, re-enable input in
 * the reply handler, then let TeamReceiveErrorNotifier route to a success or error callback.
 * Success handlers write the new value into the local team model and call updateTeamInfo to
 * redraw. A nested NewIconController shows and clears the "new" marks on some buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeamInfoTopWindow : TeamSelectMenuWindowBase , ITeamWindowComponent{
	/// <summary>
	/// Values written to m_selectId to tell the owner which screen or action the player chose; the
	/// owner reads m_selectId, so these are the only outward result of this window.
	/// </summary>
	public const int	MENU_ID_QUEST		= 0;
	public const int	MENU_ID_BOARD		= 1;
	public const int	MENU_ID_MEMBER		= 2;
	public const int	MENU_ID_DROPOUT		= 3;
	public const int	MENU_ID_BREAKUP		= 4;
	public const int	MENU_ID_SHOP		= 5;
	public const int	MENU_ID_ITEM_LIST	= 6;
	public const int	MENU_ID_INVITE		= 7;
	public const int    MENU_ID_LOTTERY		= 8;
	public const int	MENU_ID_RELOAD		= 9;
	public const int	MENU_ID_CLOSE		= 10;
	
	// はい／いいえボタンのメッセージID
	private const int	YESNO_ID_YES		= 1;
	private const int	YESNO_ID_NO			= 2;
	
	/// <summary>
	/// Frame labels and sub-clip names inside the team SWF; they are passed to ZnUtils.StopLabel
	/// and getChildByTree, so each must match a label or child name in the loaded clip exactly,
	/// spelling included.
	/// </summary>
	private const string _LABEL_MENU_LEADER		= "leader";
	private const string _LABEL_MENU_SUB_LEADER	= "sub";
	private const string _LABEL_MENU_MEMBER		= "menber";
	private const string _LABEL_QUEST			= "quest";
	private const string _LABEL_BOARD			= "board";
	private const string _LABEL_MEMBER			= "member";
	private const string _LABEL_MVP				= "MVP";
	private const string _LABEL_SHOP			= "shop";
	private const string _LABEL_ITEM_LIST		= "teamSkill";
	private const string _LABEL_ACCEPT_NORMAL	= "normal";
	private const string _LABEL_ACCEPT_PASSWORD	= "password";
	private const string _LABEL_LEADER_TITLE	= "title";
	private const string _LABEL_LEADER_NO_TITLE	= "notitle";
	
	
	/// <summary>
	/// Container that every pop-up, sub menu and the anniversary and special-event sprites are
	/// added to; its coordinate space is also the one sub menu positions are converted into.
	/// </summary>
	protected pumpkin.display.DisplayObjectContainer	_windowParent = null;
	
	protected ButtonBase			_backBtn			= null;
	private TeamSubMenuWindow		_subMenu			= null;
	/// <summary>
	/// Currently shown leader face image; replaced only when the leader's icon id changes, see
	/// _leaderIconId.
	/// </summary>
	protected PngImageLoader		_leaderIocn			= null;
	/// <summary>
	/// Text carried from an input or confirm step to the matching success handler, e.g. the new
	/// name is kept here until _cbNotifyChangeNameSuccess writes it into the team model.
	/// </summary>
	protected string				_inputText			= null;
	/// <summary>
	/// Selected accept type or slogan id kept between the selection step and the server reply; -1
	/// until something is chosen.
	/// </summary>
	protected int					_inputId			= -1;
	/// <summary>
	/// Icon id of the leader image now on screen; starting at -1 makes the first _setTeamInfo load
	/// the image.
	/// </summary>
	protected int					_leaderIconId		= -1;
	protected string				_teamName			= null;
	
	/// <summary>
	/// Pop-up windows; each is non-null only while open, control() ticks each non-null one, and
	/// release() frees any still open.
	/// </summary>
	protected TeamFilterStatusWindow	_filterStatusWindow	= null;
	protected TeamSloganChangeWindow	_sloganChangeWindow	= null;
	protected TeamIndication			_indicationWindow	= null;
	protected TeamInputSimple			_inputSimple		= null;
	protected TeamReceiveErrorNotifier	_errorNotifier		= null;
	protected WindowYesNoWindow			_confirmWindow		= null;
	
	/// <summary>
	/// Sprites created here and added to _windowParent in the constructor, so anniversary and
	/// special-event clips sit in the pop-up layer rather than inside the main window clip.
	/// </summary>
	protected pumpkin.display.Sprite _anniversarySpr = new pumpkin.display.Sprite();
	protected pumpkin.display.Sprite _teamSpecialEventSpr = new pumpkin.display.Sprite();
	/// <summary>
	/// Anniversary banner and its in/stay/out animation wrapper; created at most once by
	/// _updateAnniversary and non-null from then until release.
	/// </summary>
	private InStayOutClip						_anniversaryIsoMc		= null;
	private pumpkin.display.MovieClip			_anniversaryMc			= null;
	
	/// <summary>
	/// _newIconShop is the "new" mark on the shop button; it is found in _createBtn, so it stays
	/// null until buttons have been built.
	/// </summary>
	private TeamSpecialEventInfoClip			_teamSpecialInfoMc		= null;
	private NewIconController					_newIconController		= null;
	private pumpkin.display.MovieClip			_newIconShop			= null;
	
	/// <summary>
	/// True once the anniversary banner has been created, even after its out animation has started.
	/// </summary>
	private bool _bDispAnniversary {
		get{ return _anniversaryIsoMc != null; }
	}
	
	private TeamInvitePlayerProfileInfo _invitePlayerProfile = null;
	/// <summary>
	/// Profile of the player found by the last invite-ID lookup; when none was returned a fresh
	/// empty instance is returned on every read, so changes made to that instance are not kept.
	/// </summary>
	public TeamInvitePlayerProfileInfo m_invitePlayerProfile {
		get{ return _invitePlayerProfile != null ? _invitePlayerProfile : new TeamInvitePlayerProfileInfo(); }
	}
	
	/// <summary>
	/// Routes the Android back key to the back button and to _cbClickOut.
	/// </summary>
	private AndroidBackKey _backkey = null;
	
	/// <summary>
	/// With an anniversary banner, the window only counts as closed when the base window has closed
	/// and the banner's out animation has ended.
	/// </summary>
	public override bool m_bClosed {
		get{ return _bDispAnniversary ? base.m_bClosed && _anniversaryIsoMc.m_bEnd : base.m_bClosed; }
	}
	
	/// <summary>
	/// Starts the banner's out animation together with the window's so both finish closing in step
	/// with m_bClosed.
	/// </summary>
	protected override void _startCloseAnim()
	{
		base._startCloseAnim();
		
		if( _bDispAnniversary ){
			_anniversaryIsoMc.startOut( null, false );
		}
	}
	
	/// <summary>
	/// Adds the two sprites to windowParent before _setTeamInfo so a banner created during it has a
	/// parent; _setTeamInfo reads _wndMc, which is set in _setup, so that must already have run.
	/// The back button starts disabled and is turned on later through enable().
	/// </summary>
	public TeamInfoTopWindow( pumpkin.display.DisplayObjectContainer parent, pumpkin.display.DisplayObjectContainer windowParent, pumpkin.display.MovieClip backBtnMc, List<int> aNewIconId ) : base( parent, null, null )
	{
		this._windowParent = windowParent;
		this._windowParent.addChild( this._anniversarySpr );
		this._windowParent.addChild( this._teamSpecialEventSpr );
		// Special-event clip is built with the current parade grade and refreshed by _setTeamInfo
		// on each update.
		this._teamSpecialInfoMc = new TeamSpecialEventInfoClip( this._teamSpecialEventSpr, ProfileSystem.m_profileUser.m_team.m_teamEventParadeGrade );
		// aNewIconId may be null; the controller then uses an empty list and no button shows a
		// "new" mark.
		this._newIconController = new NewIconController( aNewIconId );
		
		_backBtn = new ButtonBase( backBtnMc, _cbClickBackBtn );
		ButtonManager.getInstance().addButton( _backBtn , ButtonManager.STATE_NORMAL );
		_backBtn.enable( false );
		
		// The back key both presses _backBtn and calls _cbClickOut, so Back closes an open sub
		// menu first.
		_backkey = new AndroidBackKey( this, (int)AndroidBackKey.Setup.NONE );
		_backkey.addBackKeyButton( _backBtn );
		_backkey.addBackKeyFunc( _cbClickOut );
		// Registers _cbClickOutFunc for menu-type clicks so a click outside an open sub menu
		// closes it; removed again in release().
		InputManager.getInstance().addMouseCallback( this, InputManager.TYPE.MENU, null, _cbClickOutFunc );
		
		_setTeamInfo();
	}
	
	/// <summary>
	/// Frees every pop-up still open, detaches the sprites from _windowParent, and unregisters the
	/// back key and mouse callback before base.release(); fields are nulled so a second call skips
	/// them.
	/// </summary>
	public override void release()
	{
		_releaseLeaderIcon();
		
		if( _backBtn != null ){
			ButtonManager.getInstance().delButton( _backBtn );
			_backBtn = null;
		}
		
		if( _subMenu != null ){
			_subMenu.release();
			_subMenu = null;
		}
		
		if( _filterStatusWindow != null ){
			_filterStatusWindow.release();
			_filterStatusWindow = null;
		}
		
		if( _sloganChangeWindow != null ){
			_sloganChangeWindow.release();
			_sloganChangeWindow = null;
		}
		
		if( _indicationWindow != null ){
			_indicationWindow.release();
			_indicationWindow = null;
		}
		
		if( _inputSimple != null ){
			_inputSimple.release();
			_inputSimple = null;
		}
		
		if( _errorNotifier != null ){
			_errorNotifier.release();
			_errorNotifier = null;
		}
		
		if( _confirmWindow != null ){
			_confirmWindow.release();
			_confirmWindow = null;
		}
		
		// _anniversaryMc is owned by the InStayOutClip, so only the wrapper is released and the
		// clip reference just dropped.
		if( _anniversaryIsoMc != null ){
			_anniversaryIsoMc.release();
			_anniversaryIsoMc = null;
			_anniversaryMc = null;
		}
		
		if( _anniversarySpr != null ){
			ZnUtils.removeParent( _anniversarySpr );
			_anniversarySpr = null;
		}
		
		if( _teamSpecialEventSpr != null ){
			ZnUtils.removeParent( _teamSpecialEventSpr );
			_teamSpecialEventSpr = null;
		}
		
		if( _teamSpecialInfoMc != null ){
			_teamSpecialInfoMc.release();
			_teamSpecialInfoMc = null;
		}
		
		_windowParent = null;
		
		if( _backkey != null ){
			_backkey.release();
			_backkey = null;
		}
		
		InputManager.getInstance().delMouseCallback( this );
		
		base.release();
	}
	
	/// <summary>
	/// Detaches the leader image from its holder clip before releasing it, so it can be rebuilt
	/// without leaving a stale child.
	/// </summary>
	protected void _releaseLeaderIcon()
	{
		if( _leaderIocn != null ){
			ZnUtils.removeParent( _leaderIocn );
			_leaderIocn.release();
			_leaderIocn = null;
		}
	}
	
	/**
	 * コントロール.
	 */
	public override void control()
	{
		// Open pop-ups are ticked before the base window so their callbacks can change state
		// before this window runs its own frame.
		if( _filterStatusWindow != null ){
			_filterStatusWindow.control();
		}
		
		if( _sloganChangeWindow != null ){
			_sloganChangeWindow.control();
		}
		
		if( _indicationWindow != null ){
			_indicationWindow.control();
		}
		
		if( _inputSimple != null ){
			_inputSimple.control();
		}
		
		if( _errorNotifier != null ){
			_errorNotifier.control();
		}
		
		if( _confirmWindow != null ){
			_confirmWindow.control();
		}
		
		base.control();
		
		// A reload is only requested while this window and menu input are enabled and the grand
		// menu is enabled and not inside a sub menu, so a pending team reload waits until no
		// pop-up or request has input blocked.
		bool bEnableInput = this._bEnable && InputManager.getInstance().isEnable( InputManager.TYPE.MENU );
		bool bEnableGrand = !ProcessMain.getInstance().m_grandmenu.isExecuteSubmenu()
							&& ProcessMain.getInstance().m_grandmenu.isEnable();
		// Sets m_selectId on each frame in which the team's m_bReload flag and all three
		// conditions hold.
		if( ProfileSystem.m_profileUser.m_team.m_bReload && bEnableInput && bEnableGrand ){
			m_selectId = MENU_ID_RELOAD;
		}

	}
	
	/// <summary>
	/// Enables or disables the back button and any open sub menu along with the window's own
	/// buttons.
	/// </summary>
	public override void enable( bool bEnable )
	{
		if( _backBtn != null ){
			_backBtn.enable( bEnable );
		}
		
		if( _subMenu != null ){
			_subMenu.enable( bEnable );
		}
		
		base.enable(bEnable);
	}
	
	/// <summary>
	/// Only changes how the buttons look, not whether they respond; used when a pop-up replaces a
	/// sub menu so every button shows as disabled.
	/// </summary>
	private void _enableAllButtonDisplay( bool bEnable )
	{
		if( _aButton != null ){
			foreach( ButtonBase b in _aButton ){
				_enableButtonDisplay( bEnable, b );
			}
		}
	}
	
	/// <summary>
	/// Shows the button's normal or disabled frame; used on the button that opened a sub menu so it
	/// looks active while input is disabled.
	/// </summary>
	private void _enableButtonDisplay( bool bEnable, ButtonBase button )
	{
		ZnUtils.StopLabel( button.movie, bEnable ? ButtonBase.OFF_MOUSE_LABEL : ButtonBase.DISABLE_LABEL );
	}

	/// <summary>
	/// Call only after _createBtn has run, since _setNewShopItem uses _newIconShop, which is found
	/// there.
	/// </summary>
	public void updateNewIcon(List<int> aNewIconId) {
		this._newIconController.reset(aNewIconId);
		this._setNewShopItem();
	}

	/// <summary>
	/// The shop mark shows when either the shop or the bought-items list has something new; these
	/// are the same two flags shown on the shop sub menu items.
	/// </summary>
	private void _setNewShopItem() {
		this._newIconShop.visible = ProfileSystem.m_profileUser.m_team.m_bNewShopItem || ProfileSystem.m_profileUser.m_team.m_bNewBoughtItem;
	}

	/**
	 * チーム情報の更新
	 */
	public void updateTeamInfo( bool bEnable )
	{
		// Redraws the texts, then throws away and rebuilds every button so the set matches the
		// player's current role; the final enable(bEnable) overrides the enable choice made inside
		// _createBtn.
		_setTeamInfo();
		
		_releaseBtn();
		_aButton = new System.Collections.ArrayList();
		_setupLeader();
		_createBtn();
		
		enable( bEnable );
	}
	
	/**
	 * 初期化.
	 */
	protected override void _setup()
	{
		// Loads the window clip and sets the fixed captions; the team-specific values are filled
		// later by _setTeamInfo.
		pumpkin.display.MovieClip wndMc = ResourceManager.getInstance().createResource( "teamMainMc", "Team/UI_team.swf" );
		_setWndMc( wndMc );
		
		TextControl.setIdText( wndMc.getChildByTree( "windowMc.leaderSymbolMc.leaderMc.textDt" ), MessageLabel.LABEL_TEAM_LEADER_NAME, false, true );
		TextControl.setIdText( wndMc.getChildByTree( "windowMc.colon2Mc.textDt" ),  MessageLabel.LABEL_COLON, false, true );
		TextControl.setIdText( wndMc.getChildByTree( "windowMc.colon3Mc.textDt" ),  MessageLabel.LABEL_COLON, false, true );
		TextControl.setIdText( wndMc.getChildByTree( "windowMc.colon4Mc.textDt" ),  MessageLabel.LABEL_COLON, false, true );
		TextControl.setIdText( wndMc.getChildByTree( "windowMc.detailTitle1Mc.textDt" ),  2149, false, true );
		TextControl.setIdText( wndMc.getChildByTree( "windowMc.detailTitle2Mc.textDt" ),  MessageLabel.LABEL_QUEST, false, true );
		TextControl.setIdText( wndMc.getChildByTree( "windowMc.detailTitle3Mc.textDt" ),  MessageLabel.LABEL_TEAM_QUEST_NUM, false, true );
		TextControl.setIdText( wndMc.getChildByTree( "windowMc.memberTextMc.textDt" ),  MessageLabel.LABEL_TEAM_MENU_MEMBER, false, true );
		TextControl.setIdText( wndMc.getChildByTree( "windowMc.messageMc.titleTextMc.textDt" ),  MessageLabel.LABEL_TEAM_COMMENT, false, true );
		
		_setupLeader();
	}
	
	protected void _setupLeader()
	{
	}
	
	/**
	 * チーム情報の設定
	 */
	protected void _setTeamInfo()
	{
		// Refreshes the anniversary banner and special-event clip first, then rewrites every team
		// text in the window from the current team model.
		_updateAnniversary();
		
		if( _teamSpecialInfoMc != null ){
			_teamSpecialInfoMc.update( ProfileSystem.m_profileUser.m_team.m_teamEventParadeGrade );
		}

		TeamDetailInfo t = ProfileSystem.m_profileUser.m_team.m_teamInfo;
		MessageManager mm = MessageManager.getInstance();
		
		// All paths below are relative to this inner "windowMc" clip.
		pumpkin.display.MovieClip wndMc = _wndMc.getChildByName( "windowMc" ) as pumpkin.display.MovieClip;
		
		// チーム名
		TextControl.setText( wndMc.getChildByTree( "teamNameTextMc.teamNameDt" ), t.m_teamName, false, true );
		
		// チームID
		TextControl.setText( wndMc.getChildByTree( "teamIdMc.teamIdDt" ), mm.getMessage( MessageLabel.LABEL_TEAM_ID ) + mm.getMessage( MessageLabel.LABEL_COLON ) + t.m_teamId, false, true );
		
		// チームレベル
		string strTeamLv = mm.getMessage( MessageLabel.LABEL_TEAM_LEVEL )  + mm.getMessage( MessageLabel.LABEL_COLON ) + ZnUtils.int2zen( t.m_level );
		// Team level and quest success count are passed through ZnUtils.int2zen before display.
		TextControl.setText( wndMc.getChildByTree( "teamLevelMc.textDt" ), strTeamLv, false, true );
		
		// チームレベルまで、もしくはチームレベルの最大値を表示.
		TeamUtils.setTeamLevelText( t, wndMc.getChildByTree( "detailText1Mc.textDt" ), wndMc.getChildByTree( "detailText2Mc.textDt" ) );
		
		// クエスト成功回数
		TextControl.setText( wndMc.getChildByTree( "detailText3Mc.textDt" ), ZnUtils.int2zen( t.m_successQuestNum ), false, true );

		// 所属人数
		TextControl.setText( wndMc.getChildByTree( "memberTextMc.numDt" ), ZnUtils.str2zenkaku( Printf.printf(mm.getMessage(MessageLabel.LABEL_TEAM_MEMBER_NUM), ProfileSystem.m_profileUser.m_team.m_memberNum, ProfileSystem.m_profileUser.m_team.m_teamInfo.m_memberMax) ), false, true );
		
		// コメント
		TextControl.setText( wndMc.getChildByTree( "messageMc.textMc.textDt" ), TeamUtils.checkTextLength( t.m_comment, 15, 2 ), false, true );
		// Runs after the comment text is set, so the placeholder shows only when there is no
		// comment to display.
		_updateNoMessageTextMc( wndMc );
		
		
		// チーム宝箱(詳細表示).
		pumpkin.display.MovieClip treasureBoxIconMc = wndMc.getChildByName( "treasureBoxIconMc" ) as pumpkin.display.MovieClip;
		// The treasure box icon shows only when the team has at least one treasure.
		treasureBoxIconMc.visible = (ProfileSystem.m_profileUser.m_team.getTreasureNum() > 0);
		
		// スローガン
		pumpkin.display.MovieClip sloganMc = wndMc.getChildByTree( "sloganPosMc.sloganTextMc" ) as pumpkin.display.MovieClip;
		TextControl.setText( sloganMc.getChildByName( "titleDt" ), MessageManager.getInstance().getMessage( MessageLabel.LABEL_TEAM_SLOGAN ) + MessageManager.getInstance().getMessage( MessageLabel.LABEL_COLON ), false, true );
		TextControl.setText( sloganMc.getChildByName( "textDt" ), TeamUtils.getSloganTypeString( t.m_sloganType ), false, true );

		// Centres the slogan clip on its parent's origin using the width of the text just set,
		// e.g. a width of 240 gives x = -120; it must run after the text is written.
		sloganMc.x = -(sloganMc.width * 0.5f);
		
		// 結成日
		AsDate date = t.m_createdDate;
		string strDate = mm.getMessage( MessageLabel.LABEL_TEAM_CREATE_DATE );
		// Fills the /year/, /month/ and /day/ placeholders of the date template; month gets +1
		// because the stored month is zero-based, so a month value of 0 prints as 1.
		strDate = AScomp.replace( strDate, new RegexPack( "/year/", "g" ), date.fullYear );
		strDate = AScomp.replace( strDate, new RegexPack( "/month/", "g" ), date.month + 1 );
		strDate = AScomp.replace( strDate, new RegexPack( "/day/", "g" ), date.date );
		TextControl.setText( wndMc.getChildByTree( "makingDayTextMc.textDt" ), strDate, false, true );
		
		// The leader's icon and title are read from the member list through getLeaderInfo.
		TeamMemberInfo leader = ProfileSystem.m_profileUser.m_team.getLeaderInfo();
		CharacterIconBase monsIcon = CharacterIconTable.GetCharacterIcon( leader.m_iconId );
		
		// リーダーの顔アイコン
		if( monsIcon != null && _leaderIconId != leader.m_iconId ){
			_leaderIconId = leader.m_iconId;
			_releaseLeaderIcon();
			_leaderIocn = new PngImageLoader( CharacterIconTable.m_characterBigIconPath + monsIcon.m_fileName );
			(wndMc.getChildByName( "monsNullMc" ) as pumpkin.display.DisplayObjectContainer).addChild( _leaderIocn );
		}
		
		pumpkin.display.MovieClip leaderTextMc = wndMc.getChildByName( "leaderTextMc" ) as pumpkin.display.MovieClip;
		TitleInfo titleInfo = PlayerProfileManager.getInstance().getTitleInfoById( leader.m_titleId );
		// A leader title shows only when a title exists and its id is not TitleInfo.UNDEFINED;
		// otherwise the no-title frame hides the title field.
		if( titleInfo != null && titleInfo.m_id != TitleInfo.UNDEFINED ){
			ZnUtils.StopLabel( leaderTextMc, _LABEL_LEADER_TITLE );
			TextControl.setText( leaderTextMc.getChildByName( "titleDt" ), titleInfo.m_title, false, true );
		}else{
			ZnUtils.StopLabel( leaderTextMc, _LABEL_LEADER_NO_TITLE );
		}
		TextControl.setText( leaderTextMc.getChildByName( "nameDt" ), leader.m_userName, false, true );
		
		// 受付設定
		pumpkin.display.MovieClip filterMc = wndMc.getChildByName( "filterTextMc" ) as pumpkin.display.MovieClip;
		// Only leaders and sub leaders see the accept setting; the password is shown only for
		// password-type teams with a non-empty password, otherwise the normal frame is used and
		// the password field is cleared.
		bool bExecutiveTeam = ( ProfileSystem.m_profileUser.m_team.m_teamExecutive == TeamUtils.EXECUTIVE_LEADER || ProfileSystem.m_profileUser.m_team.m_teamExecutive == TeamUtils.EXECUTIVE_SUB_LEADER );
		if( bExecutiveTeam ){
			if( t.m_acceptType == TeamUtils.ACCEPT_TYPE_PASSWORD && t.m_password != null && t.m_password.Length > 0 ){
				ZnUtils.StopLabel( filterMc, _LABEL_ACCEPT_PASSWORD );
				TextControl.setText( filterMc.getChildByName( "passwordDt" ), Printf.printf(MessageManager.getInstance().getMessage(MessageLabel.LABEL_TEAM_PASSWORD_VIEW),t.m_password), false, true );
			}else{
				ZnUtils.StopLabel( filterMc, _LABEL_ACCEPT_NORMAL );
				TextControl.setText( filterMc.getChildByName( "passwordDt" ), string.Empty, false, true );
			}
			TextControl.setIdText( filterMc.getChildByName( "titleDt" ), MessageLabel.LABEL_TEAM_ACCEPT_FILTER, false, true );
			TextControl.setText( filterMc.getChildByName( "textDt" ), TeamUtils.getAcceptTypeString( t.m_acceptType ), false, true );
			filterMc.visible = true;
		}else{
			filterMc.visible = false;
		}
		
		if( ProfileSystem.m_profileUser.m_team.m_teamExecutive == TeamUtils.EXECUTIVE_LEADER ){
			TextControl.setIdText( _wndMc.getChildByTree( "windowMc.filterTextMc.titleDt" ), MessageLabel.LABEL_TEAM_ACCEPT_FILTER, false, true );
		}
	}
	
	/// <summary>
	/// Builds the role-specific buttons, then the buttons shared by every role, and registers three
	/// of them with the new-mark controller; a role that matches no case gets only the shared
	/// buttons.
	/// </summary>
	protected override void _createBtn()
	{
		pumpkin.display.MovieClip wndMc = _wndMc.getChildByName( "windowMc" ) as pumpkin.display.MovieClip;
		
		// Member role keeps the plain invite caption; sub leader and leader switch to the other
		// caption, which also selects the two-line text layout for the member button.
		int memberBtnLabel = MessageLabel.LABEL_TEAM_MENU_INVITE;
		switch( ProfileSystem.m_profileUser.m_team.m_teamExecutive ){
			// A plain member gets only the drop-out button besides the shared ones.
			case TeamUtils.EXECUTIVE_MEMBER:
			{
				ZnUtils.StopLabel( wndMc, _LABEL_MENU_MEMBER );
				
				pumpkin.display.DisplayObject menu7 = wndMc.getChildByTree( "menu7Btn" );
				TextControl.setIdText( menu7.getChildByTree( "textMc.textDt" ), MessageLabel.LABEL_TEAM_MENU_DROPOUT ,false, true );
				_addBtn(menu7, _cbClickDropOutBtn);
				break;
			}
			
			// A sub leader gets the invite button and the drop-out button.
			case TeamUtils.EXECUTIVE_SUB_LEADER:
			{
				memberBtnLabel = MessageLabel.LABEL_TEAM_MENU_INVITE_SUB;
				ZnUtils.StopLabel( wndMc, _LABEL_MENU_SUB_LEADER );
				
				pumpkin.display.DisplayObject menu5 = wndMc.getChildByTree( "menu5Btn" );
				TextControl.setIdText( menu5.getChildByTree( "textMc.textDt" ), 2180 ,false, true );
				_addBtn(menu5, _cbClickInviteBtn);
				
				pumpkin.display.DisplayObject menu7 = wndMc.getChildByTree( "menu7Btn" );
				TextControl.setIdText( menu7.getChildByTree( "textMc.textDt" ), MessageLabel.LABEL_TEAM_MENU_DROPOUT ,false, true );
				_addBtn(menu7, _cbClickDropOutBtn);
				break;
			}
			
			// A leader gets invite, the team-detail sub menu and the three change buttons for
			// name, comment and slogan, but no drop-out button.
			case TeamUtils.EXECUTIVE_LEADER:
			{
				ZnUtils.StopLabel( wndMc, _LABEL_MENU_LEADER );
				memberBtnLabel = MessageLabel.LABEL_TEAM_MENU_INVITE_SUB;
				
				pumpkin.display.DisplayObject menu5 = wndMc.getChildByTree( "menu5Btn" );
				TextControl.setIdText( menu5.getChildByTree( "textMc.textDt" ), 2180 ,false, true );
				_addBtn(menu5, _cbClickInviteBtn);
				
				pumpkin.display.DisplayObject menu6 = wndMc.getChildByTree( "menu6Btn" );
				TextControl.setIdText( menu6.getChildByTree( "textMc.textDt" ), MessageLabel.LABEL_TEAM_MENU_DETAIL ,false, true );
				_addBtn(menu6, _cbClickTeamInfoBtn);
				
				pumpkin.display.DisplayObject change1 = wndMc.getChildByTree( "change1Btn" );
				TextControl.setIdText( change1.getChildByTree( "textMc.textDt" ), MessageLabel.LABEL_TEAM_MENU_CHANGE ,false, true );
				_addBtn(change1, _cbClickChangeTeamNameBtn);
				
				pumpkin.display.DisplayObject change2 = wndMc.getChildByTree( "change2Btn" );
				TextControl.setIdText( change2.getChildByTree( "textMc.textDt" ), MessageLabel.LABEL_TEAM_MENU_CHANGE ,false, true );
				_addBtn(change2, _cbClickChangeCommentBtn);
				
				pumpkin.display.DisplayObject change3 = wndMc.getChildByTree( "change3Btn" );
				TextControl.setIdText( change3.getChildByTree( "textMc.textDt" ), MessageLabel.LABEL_TEAM_MENU_CHANGE ,false, true );
				_addBtn(change3, _cbClickChangeSloganBtn);
				break;
			}
		}
		
		pumpkin.display.DisplayObject menu1 = wndMc.getChildByTree( "menu1Btn" );
		TextControl.setIdText( menu1.getChildByTree( "textMc.textDt" ), MessageLabel.LABEL_TEAM_MENU_QUEST ,false, true );
		_addBtn(menu1, _cbClickQuestBtn);
		ZnUtils.StopLabel( menu1.getChildByName( "iconMc" ), _LABEL_QUEST );
		
		pumpkin.display.DisplayObject menu2 = wndMc.getChildByTree( "menu2Btn" );
		TextControl.setIdText( menu2.getChildByTree( "textMc.textDt" ), MessageLabel.LABEL_TEAM_MENU_BOARD ,false, true );
		_addBtn(menu2, _cbClickBoardBtn);
		ZnUtils.StopLabel( menu2.getChildByName( "iconMc" ), _LABEL_BOARD );
		
		pumpkin.display.DisplayObject menu3 = wndMc.getChildByTree( "menu3Btn" );
		// The text layout frame follows the caption chosen above: "oneLine" for the member-role
		// caption, "twoLine" for the other.
		ZnUtils.StopLabel( menu3.getChildByName( "textMc" ), memberBtnLabel == MessageLabel.LABEL_TEAM_MENU_INVITE ? "oneLine" : "twoLine" );
		TextControl.setIdText( menu3.getChildByTree( "textMc.textDt" ), memberBtnLabel ,false, true );
		_addBtn(menu3, _cbClickMemberBtn);
		ZnUtils.StopLabel( menu3.getChildByName( "iconMc" ), _LABEL_MEMBER );
		
		pumpkin.display.DisplayObject menu4 = wndMc.getChildByTree( "menu4Btn" );
		TextControl.setIdText( menu4.getChildByTree( "textMc.textDt" ), MessageLabel.LABEL_TEAM_MENU_SHOP ,false, true );
		_addBtn(menu4, _cbClickShopBtn);
		ZnUtils.StopLabel( menu4.getChildByName( "iconMc" ), _LABEL_SHOP );
		// Kept for _setNewShopItem; the shop mark is driven by the team flags rather than by the
		// controller.
		this._newIconShop = menu4.getChildByName( "newMc" ) as pumpkin.display.MovieClip;
		
		pumpkin.display.DisplayObject lotteryBtnMc = wndMc.getChildByTree( "fukubikiBtn" );
		_addBtn( lotteryBtnMc, _cbClickLotteryBtn );
		
		// Buttons start disabled while an MVP or level-up result is pending.
		if( ProfileSystem.m_profileUser.m_team.m_bMvpHoner || ProfileSystem.m_profileUser.m_team.m_bHasLevelUp ){
			enable( false );
		}else{
			enable( true );
		}
		// Maps new-mark keys to buttons; the quest key is MENU_ID_QUEST but the board and member
		// keys are 3 and 4, the same numbers the board and member click handlers pass to
		// notifyClicked, so both places must change together.
		var aLabelAndBtnMcDic = new Dictionary<int, pumpkin.display.DisplayObject>() {
			{ MENU_ID_QUEST, 	menu1 },
			{ 3,				menu2 },
			{ 4,				menu3 },
		};
		this._newIconController.regBtnMc(aLabelAndBtnMcDic);
		this._setNewShopItem();
	}
	
	/// <summary>
	/// Every button handler disables the window first so a second press cannot start another flow
	/// before this one ends.
	/// </summary>
	protected void _cbClickBackBtn( ButtonBase btn, AsPoint pos )
	{
		enable( false);
		m_selectId = MENU_ID_CLOSE;
	}
	
	/// <summary>
	/// Clears the quest "new" mark and tells the server before handing the choice to the owner.
	/// </summary>
	protected void _cbClickQuestBtn( ButtonBase btn, AsPoint pos )
	{
		enable( false );
		this._newIconController.notifyClicked(MENU_ID_QUEST);
		m_selectId = MENU_ID_QUEST;
	}
	
	/// <summary>
	/// Opens the shop sub menu centred on the pressed button; the clicked button keeps its normal
	/// look while the others are disabled.
	/// </summary>
	protected void _cbClickShopBtn( ButtonBase btn, AsPoint pos )
	{
		enable( false );
		_enableButtonDisplay( true, btn );
		// Converts the button's top-left from its own space to global and then into
		// _windowParent's space; adding half the size gives the centre, e.g. a top-left of (100,
		// 200) and size 80x40 gives (140, 220).
		Vector2 globalPos = btn.movie.localToGlobal( new Vector2( 0, 0 ) );
		Vector2 localPos = _windowParent.globalToLocal( globalPos );
		AsPoint thisPos = new AsPoint( localPos.x + btn.movie.width * 0.5f, localPos.y + btn.movie.height * 0.5f );
		
		List<TeamSubMenuItemInfo> aItemInfo = new List<TeamSubMenuItemInfo>();
		// Each item shows its "new" mark from the matching team flag.
		aItemInfo.Add( new TeamCaptionSubMenuItemInfo( 0, _cbSelectShopBuy, MessageManager.getInstance().getMessage( MessageLabel.LABEL_TEAM_MENU_SHOP_BUY ), ProfileSystem.m_profileUser.m_team.m_bNewShopItem, 30 ) );
		aItemInfo.Add( new TeamCaptionSubMenuItemInfo( 1, _cbSelectShopBought, MessageManager.getInstance().getMessage( MessageLabel.LABEL_TEAM_MENU_SHOP_BOUGHT ), ProfileSystem.m_profileUser.m_team.m_bNewBoughtItem, 31 ) );
		
		// The sub menu calls _cbClosedSubMenu when closed without a choice, which re-enables the
		// window.
		_subMenu = new TeamCaptionSubMenuWindow( _windowParent, aItemInfo, _cbClosedSubMenu, thisPos );
		_subMenu.open();
	}
	
	/// <summary>
	/// The sub menu is released here directly, so _cbClosedSubMenu does not run; the window stays
	/// disabled and every button is drawn disabled while the owner moves to the shop.
	/// </summary>
	protected void _cbSelectShopBuy()
	{
		_subMenu.release();
		_subMenu = null;
		
		_enableAllButtonDisplay( false );
		
		// ショップへ.
		m_selectId = MENU_ID_SHOP;
	}
	
	protected void _cbSelectShopBought()
	{
		_subMenu.release();
		_subMenu = null;
		
		_enableAllButtonDisplay( false );
		
		// 購入済み一覧へ..
		m_selectId = MENU_ID_ITEM_LIST;
	}

	/// <summary>
	/// Sends the player straight to the bought-items list.
	/// </summary>
	protected void _cbClickItemListBtn( ButtonBase btn, AsPoint pos )
	{
		enable( false );
		
		// 購入済み一覧へ..
		m_selectId = MENU_ID_ITEM_LIST;
	}
	
	/// <summary>
	/// Lottery has no new mark and no sub menu; it only reports the choice.
	/// </summary>
	protected void _cbClickLotteryBtn( ButtonBase btn, AsPoint pos )
	{
		enable( false );
		
		// 福引へ.
		m_selectId = MENU_ID_LOTTERY;
	}
	
	protected void _cbClickBoardBtn( ButtonBase btn, AsPoint pos )
	{
		enable( false );
		// The board mark is cleared locally and in the profile, but bNotify false means no server
		// request is sent for it.
		this._newIconController.notifyClicked(3, false);
		m_selectId = MENU_ID_BOARD;
	}
	
	/// <summary>
	/// Clears the member mark (key 4) with a server notice, then reports the choice.
	/// </summary>
	protected void _cbClickMemberBtn( ButtonBase btn, AsPoint pos )
	{
		enable( false );
		this._newIconController.notifyClicked(4);
		m_selectId = MENU_ID_MEMBER;
	}
	
	/// <summary>
	/// Opens the invite-method sub menu centred on the pressed button, using the same position
	/// calculation as the shop menu.
	/// </summary>
	protected void _cbClickInviteBtn( ButtonBase btn, AsPoint pos )
	{
		enable( false );
		_enableButtonDisplay( true, btn );
		Vector2 globalPos = btn.movie.localToGlobal( new Vector2( 0, 0 ) );
		Vector2 localPos = _windowParent.globalToLocal( globalPos );
		AsPoint thisPos = new AsPoint( localPos.x + btn.movie.width * 0.5f, localPos.y + btn.movie.height * 0.5f );
		
		// 招待方法を選択
		List<TeamSubMenuItemInfo> aItemInfo = new List<TeamSubMenuItemInfo>();
		// Item ids 0 to 2 give the order in the sub menu; the third has no logo image.
		aItemInfo.Add( new TeamInviteSubMenuItemInfo( 0, _cbSelectLINE, MessageManager.getInstance().getMessage( MessageLabel.LABEL_TEAM_MENU_INVITE_LINE ), "logo/logoLine.png" ) );
		aItemInfo.Add( new TeamInviteSubMenuItemInfo( 1, _cbSelectTwitter, MessageManager.getInstance().getMessage( MessageLabel.LABEL_TEAM_MENU_INVITE_TWITTER ), "logo/logoTwitter.png" ) );
		aItemInfo.Add( new TeamInviteSubMenuItemInfo( 2, _cbSelectInvite, MessageManager.getInstance().getMessage( MessageLabel.LABEL_TEAM_MENU_INVITE_FRIEND ), string.Empty ) );
		
		_subMenu = new TeamInviteSubMenuWindow( _windowParent, aItemInfo, _cbClosedSubMenu, thisPos );
		_subMenu.open();
	}
	
	/// <summary>
	/// Replaces the sub menu with an input for a player ID; the reply to that input goes to
	/// _cbInputtedInviteId.
	/// </summary>
	protected void _cbSelectInvite()
	{
		_subMenu.release();
		_subMenu = null;
		
		_enableAllButtonDisplay( false );
		
		_inputSimple = new TeamInputSimple( _windowParent, TeamUtils.INPUT_TYPE_INVITE_ID, string.Empty, _cbInputtedInviteId );
	}

	/// <summary>
	/// Posts the invite text through LINE when the app is installed, otherwise opens its download
	/// page; the window is re-enabled at once since nothing waits for the result.
	/// </summary>
	protected void _cbSelectLINE()
	{
		_subMenu.release();
		_subMenu = null;
		
		if( SocialPlugin.IsInstalledLINE() ){
			SocialPlugin.PostLINE( _makeInviteMessageLINE() );
		}else{
			SocialPlugin.OpenDownloadPageLINE();
		}

		enable(true);
	}
	
	protected void _cbSelectTwitter()
	{
		_subMenu.release();
		_subMenu = null;
		
		// On iPhone the post is always attempted; elsewhere Twitter must be installed or its
		// download page is opened.
		if( Application.platform == RuntimePlatform.IPhonePlayer || SocialPlugin.IsInstalledTwitter() ){
			SocialPlugin.PostTwitter( _makeInviteMessageTwitter() );
		}else{
			SocialPlugin.OpenDownloadPageTwitter();
		}

		enable(true);
	}

	/// <summary>
	/// Builds the invite text from a message template; password teams use a template that also
	/// carries the password.
	/// </summary>
	protected string _makeInviteMessageLINE()
	{
		string invliteBase;
		TeamDetailInfo t = ProfileSystem.m_profileUser.m_team.m_teamInfo;

		// Placeholders are replaced with string.Replace, which replaces every occurrence; the
		// /url/ value is m_urlSchemeLauncherUrl with the team id appended.
		if ( t.m_acceptType != TeamUtils.ACCEPT_TYPE_PASSWORD ){
			invliteBase = MessageManager.getInstance().getMessage( MessageLabel.LABEL_TEAM_MENU_INVITE_LINE_BASE )
				.Replace( "/teamName/", t.m_teamName )
				.Replace( "/teamId/", t.m_teamId )
				.Replace( "/url/", ProfileSystem.getInstance().m_urlSchemeLauncherUrl + t.m_teamId );
		} else {
			invliteBase = MessageManager.getInstance().getMessage( MessageLabel.LABEL_TEAM_MENU_INVITE_LINE_PASS )
				.Replace( "/teamName/", t.m_teamName )
				.Replace( "/teamId/", t.m_teamId )
				.Replace( "/password/", t.m_password )
				.Replace( "/url/", ProfileSystem.getInstance().m_urlSchemeLauncherUrl + t.m_teamId );
		}

		return invliteBase;
	}

	/// <summary>
	/// Same construction as _makeInviteMessageLINE but with the Twitter templates.
	/// </summary>
	protected string _makeInviteMessageTwitter()
	{
		string invliteBase;
		TeamDetailInfo t = ProfileSystem.m_profileUser.m_team.m_teamInfo;
		
		if ( t.m_acceptType != TeamUtils.ACCEPT_TYPE_PASSWORD ){
			invliteBase = MessageManager.getInstance().getMessage( MessageLabel.LABEL_TEAM_MENU_INVITE_TWITTER_BASE )
				.Replace( "/teamName/", t.m_teamName )
				.Replace( "/teamId/", t.m_teamId )
				.Replace( "/url/", ProfileSystem.getInstance().m_urlSchemeLauncherUrl + t.m_teamId );
		} else {
			invliteBase = MessageManager.getInstance().getMessage( MessageLabel.LABEL_TEAM_MENU_INVITE_TWITTER_PASS )
				.Replace( "/teamName/", t.m_teamName )
				.Replace( "/teamId/", t.m_teamId )
				.Replace( "/password/", t.m_password )
				.Replace( "/url/", ProfileSystem.getInstance().m_urlSchemeLauncherUrl + t.m_teamId );
		}
		
		return invliteBase;
	}

	/// <summary>
	/// Handles the invite-ID input: a non-empty, non-cancelled entry either triggers a lookup
	/// request or, when it matches m_inquiryId, only shows a message; every path releases the input
	/// window at the end.
	/// </summary>
	protected void _cbInputtedInviteId()
	{
		// A cancelled or empty entry just re-enables the window.
		bool bInviteId = !_inputSimple.m_bCancel && _inputSimple.m_setText != null && _inputSimple.m_setText.Length > 0;
		if( bInviteId ){
			_inputText = _inputSimple.m_setText;
			uint int_text = AScomp.toUint(_inputText);
			int check_text = -1;
			// The entry is converted with AScomp.toUint and compared with ProfileSystem's
			// m_inquiryId; on a match no request is sent.
			if(int_text == ProfileSystem.getInstance().m_inquiryId) {
				check_text = MessageLabel.LABEL_TEAM_PRE_INVITE_KANRYO;
			}
			if(check_text == -1) {
				// Menu input stays off until _cbReceivePreInvite; the request converts the text
				// with str2hankaku before AScomp.toInt.
				InputManager.getInstance().inputEnable(false, InputManager.TYPE.MENU);
				NetMediator.getInstance().request( new NetTaskTeamPreInvite( _cbReceivePreInvite, AScomp.toInt( ZnUtils.str2hankaku( _inputText ) ) ) );
			} else {
				// The message window re-enables the window through _cbConfirmClose.
				_showConfirmWindow (check_text, _cbConfirmClose);
			}
		}else{
			enable(true);
		}
		_inputSimple.release();
		_inputSimple = null;
	}
	
	/// <summary>
	/// Restores menu input, keeps the returned player profile or clears it, then lets
	/// TeamReceiveErrorNotifier choose between the success and error callbacks from the result
	/// code.
	/// </summary>
	protected void _cbReceivePreInvite( NetResult res )
	{
		InputManager.getInstance().inputEnable(true, InputManager.TYPE.MENU);
		int errorCode = AScomp.toInt( res.data[ "result" ] );
		// With no "playerProfile" in the reply the field is cleared, so m_invitePlayerProfile then
		// returns an empty profile.
		if(res.data["playerProfile"]!=null) {
			_invitePlayerProfile = new TeamInvitePlayerProfileInfo();
			_invitePlayerProfile.setData(res.data["playerProfile"] as Hashtable);
		} else {
        	_invitePlayerProfile = null;
        }
		_errorNotifier = new TeamReceiveErrorNotifier( errorCode, _windowParent, _cbNotifyPreInviteSuccess, _cbNotifyError );
	}
	
	/// <summary>
	/// Reports the invite choice; the looked-up player is available through m_invitePlayerProfile.
	/// </summary>
	protected void _cbNotifyPreInviteSuccess()
	{
		_errorNotifier.release();
		_errorNotifier = null;
		m_selectId = TeamInfoTopWindow.MENU_ID_INVITE;
	}

	/// <summary>
	/// Opens the team-detail sub menu for leaders; it is placed above the button rather than
	/// centred on it.
	/// </summary>
	protected void _cbClickTeamInfoBtn( ButtonBase btn, AsPoint pos )
	{
		enable( false );
		_enableButtonDisplay( true, btn );
		Vector2 globalPos = btn.movie.localToGlobal( new Vector2( 0, 0 ) );
		Vector2 localPos = _windowParent.globalToLocal( globalPos );
		// The y offset lifts the menu 1.4 button heights above the button's top, e.g. a 40-high
		// button at y 300 puts the anchor at y 244.
		AsPoint thisPos = new AsPoint( localPos.x + btn.movie.width * 0.5f, localPos.y - btn.movie.height * 1.4f );
		
		List<TeamSubMenuItemInfo> aItemInfo = new List<TeamSubMenuItemInfo>();
		aItemInfo.Add( new TeamSubMenuItemInfo( 0, _cbSelectTeamDetail, MessageManager.getInstance().getMessage( MessageLabel.LABEL_TEAM_MENU_DETAIL_CHECK ), false ) );
		aItemInfo.Add( new TeamSubMenuItemInfo( 1, _cbSelectChangeAccept, MessageManager.getInstance().getMessage( MessageLabel.LABEL_TEAM_MENU_CHANGE_FILTER ), false ) );
		aItemInfo.Add( new TeamSubMenuItemInfo( 2, _cbSelectBreakup, MessageManager.getInstance().getMessage( MessageLabel.LABEL_TEAM_MENU_BREAKUP ), false ) );
		
		_subMenu = new TeamSubMenuWindow( _windowParent, aItemInfo, _cbClosedSubMenu, thisPos );
		_subMenu.open();
	}
	
	/// <summary>
	/// Opens the introduction editor with the current text; the final false argument differs from
	/// the comment editor's true.
	/// </summary>
	protected void _cbSelectTeamDetail()
	{
		_subMenu.release();
		_subMenu = null;
		
		_enableAllButtonDisplay( false );
		
		_indicationWindow = new TeamIndication( _windowParent, ProfileSystem.m_profileUser.m_team.m_teamInfo.m_introduction, _cbCloseTeamDetail, false );
	}
	
	/// <summary>
	/// Sends a changed introduction, rejects a blank one, and re-enables the window only when
	/// nothing follows; the editor is released in every case.
	/// </summary>
	protected void _cbCloseTeamDetail()
	{
		bool bEnableAll = true;
		
		if( !_indicationWindow.m_bCancel ){
			_inputText = _indicationWindow.m_inputtext;
			
			// An unchanged text, like a cancel, just re-enables the window.
			if( ProfileSystem.m_profileUser.m_team.m_teamInfo.m_introduction != _inputText ){
				// Text made only of whitespace counts as blank, e.g. "   " shows the error window
				// instead of sending.
				if( _inputText.Trim().Length > 0 ){
					NetMediator.getInstance().request( new NetTaskTeamChangeIntroduction( _cbEndRecive, _inputText ) );
				}else{
					_showConfirmWindow( MessageLabel.LABEL_TEAM_CHANGE_INTRODUCTION_ERROR, _cbTeamIndicationErrorMessage );
				}
				// The window stays disabled until the server reply or the error window closes.
				bEnableAll = false;
			}
		}
		
		if( bEnableAll ){
			enable(true);
			_backBtn.enable(true);
		}
		
		_indicationWindow.release();
		_indicationWindow = null;
	}
	
	/// <summary>
	/// Menu input was not turned off for this request, so nothing is restored here before routing
	/// the result.
	/// </summary>
	protected void _cbEndRecive( NetResult res )
	{
		int errorCode = AScomp.toInt( res.data[ "result" ] );
		_errorNotifier = new TeamReceiveErrorNotifier( errorCode, _windowParent, _cbNotifyTeamCommentSuccess, _cbNotifyError );
	}
	
	/// <summary>
	/// Closes the blank-introduction message and re-enables the window and back button.
	/// </summary>
	protected void _cbTeamIndicationErrorMessage( WindowYesNoWindow wnd )
	{
		wnd.release();
		wnd = null;
		_confirmWindow = null;
		
		enable(true);
		_backBtn.enable(true);
	}
	
	/// <summary>
	/// Writes the new introduction into the model without redrawing, since _setTeamInfo shows no
	/// introduction.
	/// </summary>
	protected void _cbNotifyTeamCommentSuccess()
	{
		_errorNotifier.release();
		_errorNotifier = null;
		
		ProfileSystem.m_profileUser.m_team.m_teamInfo.setIntroduction( _inputText );
		enable(true);
		_backBtn.enable(true);
	}
	
	/// <summary>
	/// Opens the accept-type chooser with the current type preselected; buttons are drawn disabled
	/// while it is open.
	/// </summary>
	protected void _cbSelectChangeAccept()
	{
		_subMenu.release();
		_subMenu = null;
		
		_enableAllButtonDisplay( false );
		_filterStatusWindow = new TeamFilterStatusWindow( _windowParent, ProfileSystem.m_profileUser.m_team.m_teamInfo.m_acceptType, _cbFilterSelected );
		_filterStatusWindow.open();
	}
	
	/// <summary>
	/// Routes the accept-type choice: password type goes to password input, another changed type
	/// goes to a confirm window, anything else re-enables the window; the chooser is released in
	/// every case.
	/// </summary>
	protected void _cbFilterSelected()
	{
		_inputId = _filterStatusWindow.m_selectId;
		// A change needs a different id and no cancel.
		bool bChangeType = !( _inputId == ProfileSystem.m_profileUser.m_team.m_teamInfo.m_acceptType ) && !_filterStatusWindow.m_bCancel;
		// This branch is tested first, so a selected id of the password type always opens the
		// password input, prefilled with the stored password or an empty string.
		if( _inputId == TeamUtils.ACCEPT_TYPE_PASSWORD ){
			// パスワードを入力させる.
			string defPassword = ProfileSystem.m_profileUser.m_team.m_teamInfo.m_password != null ? ProfileSystem.m_profileUser.m_team.m_teamInfo.m_password : string.Empty;
			_inputSimple = new TeamInputSimple( _windowParent, TeamUtils.INPUT_TYPE_PASSWORD, defPassword, _cbTeamPasswordInputted );
		}else if( bChangeType ){
			InputManager.getInstance().inputEnable( false, InputManager.TYPE.MENU );
			_inputText = string.Empty;
			
			int msgId = 0;
			// The confirm text follows the new type; choosing normal while the team is
			// password-protected uses the password-off message instead.
			if( _inputId == TeamUtils.ACCEPT_TYPE_NORMAL ){
				msgId = MessageLabel.LABEL_TEAM_CHANGE_FILTER_NORMAL_CONFIRM;
			}
			
			if( _inputId == TeamUtils.ACCEPT_TYPE_IMPOSSIBLE ){
				msgId = MessageLabel.LABEL_TEAM_CHANGE_FILTER_REFUSE_CONFIRM;
			}
			
			if( _inputId == TeamUtils.ACCEPT_TYPE_NORMAL && ProfileSystem.m_profileUser.m_team.m_teamInfo.m_acceptType == TeamUtils.ACCEPT_TYPE_PASSWORD ){
				msgId = MessageLabel.LABEL_TEAM_CHANGE_FILTER_PASSWORD_OFF;
			}
			
			// Yes sends the change from cbCloseFilterSelect; menu input stays off until that reply
			// or a No.
			_confirmWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig()
				.addAutoClose( true )
				.addButtonPush( false )
				.addTitle( MessageLabel.LABEL_TEAM_CHANGE_FILTER )
				.addTexts(new int[] { msgId } )
				.addYesNoButton( YESNO_ID_YES, YESNO_ID_NO )
				.addClosedCallback( cbCloseFilterSelect ) );
		}else{
			enable(true);
		}
		
		_filterStatusWindow.release();
		_filterStatusWindow = null;
	}
	
	/// <summary>
	/// Validates the entered password and asks for confirmation before sending; the input window is
	/// released in every case.
	/// </summary>
	protected void _cbTeamPasswordInputted()
	{
		string password = _inputSimple.m_setText;
		// A change is needed when the password differs or the type differs, e.g. a team switching
		// from normal to password with the same stored password still counts as a change; a cancel
		// then overrides either.
		bool bChangePassword = password != ProfileSystem.m_profileUser.m_team.m_teamInfo.m_password || !( _inputId == ProfileSystem.m_profileUser.m_team.m_teamInfo.m_acceptType );
		if( bChangePassword ){
			bChangePassword = !_inputSimple.m_bCancel;
		}
		
		if( bChangePassword && password != null ){
			InputManager.getInstance().inputEnable( false, InputManager.TYPE.MENU );
			// An invalid password shows an error window, which restores input through
			// cbErrorPassword.
			if( TeamUtils.isTeamPassword( _inputSimple.m_setText ) ){
				_inputText = password;
				
				_confirmWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig()
					.addAutoClose( true )
					.addButtonPush( false )
					.addTitle( MessageLabel.LABEL_TEAM_CHANGE_FILTER )
					.addTexts(new int[] { MessageLabel.LABEL_TEAM_CHANGE_FILTER_PASSWORD_CONFIRM } )
					.addYesNoButton( YESNO_ID_YES, YESNO_ID_NO )
					.addClosedCallback( cbCloseFilterSelectPassword ) );
			}else{
				_showConfirmWindow(MessageLabel.LABEL_TEAM_PASSWORD_ERROR, cbErrorPassword );
			}
		}else{
			enable(true);
		}
		
		_inputSimple.release();
		_inputSimple = null;
	}

	/// <summary>
	/// Closes the password error message and restores menu input and the window.
	/// </summary>
	private void cbErrorPassword( WindowYesNoWindow wnd )
	{
		_confirmWindow.release();
		_confirmWindow = null;
		InputManager.getInstance().inputEnable( true, InputManager.TYPE.MENU );
		enable(true);
	}

	/// <summary>
	/// Yes sends the new accept type with an empty password; No restores input and the window.
	/// </summary>
	private void cbCloseFilterSelect( WindowYesNoWindow wnd )
	{
		if( wnd.m_bWasYes ){
			NetMediator.getInstance().request( new NetTaskTeamChangeFilter( _cbReceiveChangeFilter, _inputId, string.Empty ) );
		}else{
			InputManager.getInstance().inputEnable( true, InputManager.TYPE.MENU );
			enable(true);
		}
		
		_confirmWindow.release();
		_confirmWindow = null;
	}
	
	/// <summary>
	/// Same as cbCloseFilterSelect but sends the confirmed password kept in _inputText.
	/// </summary>
	private void cbCloseFilterSelectPassword( WindowYesNoWindow wnd )
	{
		if( wnd.m_bWasYes ){
			NetMediator.getInstance().request( new NetTaskTeamChangeFilter( _cbReceiveChangeFilter, _inputId, _inputText ) );
		}else{
			InputManager.getInstance().inputEnable( true, InputManager.TYPE.MENU );
			enable(true);
		}
		
		_confirmWindow.release();
		_confirmWindow = null;
	}
	
	/// <summary>
	/// Restores menu input and routes the result code to the success or error callback.
	/// </summary>
	protected void _cbReceiveChangeFilter( NetResult res )
	{
		InputManager.getInstance().inputEnable(true, InputManager.TYPE.MENU);
		
		int errorCode = AScomp.toInt( res.data[ "result" ] );
		_errorNotifier = new TeamReceiveErrorNotifier( errorCode, _windowParent, _cbNotifyChangeFilterSuccess, _cbNotifyError );
	}
	
	/// <summary>
	/// Writes the confirmed type and password into the model and rebuilds the window so the accept
	/// texts and buttons match.
	/// </summary>
	protected void _cbNotifyChangeFilterSuccess()
	{
		enable(true);
		_errorNotifier.release();
		_errorNotifier = null;
		// For non-password types _inputText was set to an empty string in _cbFilterSelected, so
		// the stored password becomes empty.
		ProfileSystem.m_profileUser.m_team.m_teamInfo.setAcceptType( _inputId, _inputText );
		updateTeamInfo( true );
	}
	
	/// <summary>
	/// Starts disbanding: the first of two confirmations is a full-size important window.
	/// </summary>
	protected void _cbSelectBreakup()
	{
		_subMenu.release();
		_subMenu = null;
		
		_teamName = ProfileSystem.m_profileUser.m_team.m_teamInfo.m_teamName;
		_enableAllButtonDisplay( false );
		_showImportantYesNoWindow( MessageLabel.LABEL_TEAM_BREAKUP_MESSAGE, false, _cbConfirmBreakup );
	}

	protected void _cbConfirmBreakup( WindowYesNoWindow window )
	{
		// The answer is read before the window is released, since the release drops the reference.
		bool bYes = _confirmWindow.m_bWasYes;
		
		_confirmWindow.release();
		_confirmWindow = null;

		if( bYes ){
			// The second confirmation uses the small important window; only a Yes there sends the
			// request.
			_showImportantYesNoWindow( MessageLabel.LABEL_TEAM_BREAKUP_MESSAGE_SECOND, true, _cbLastConfirmBreakup );
		}else{
			enable(true);		
		}
	}
	
	/// <summary>
	/// A second Yes disables menu input and sends the break-up request; No re-enables the window.
	/// </summary>
	protected void _cbLastConfirmBreakup( WindowYesNoWindow window )
	{
		bool bYes = _confirmWindow.m_bWasYes;
		
		_confirmWindow.release();
		_confirmWindow = null;

		if( bYes ){
			InputManager.getInstance().inputEnable( false, InputManager.TYPE.MENU );
			NetMediator.getInstance().request( new NetTaskTeamBreakUp( _cbReceiveBreakUp ) );
		}else{
			enable(true);		
		}
	}
	
	/// <summary>
	/// Restores menu input; on success the result message opens, and closing it reports
	/// MENU_ID_BREAKUP.
	/// </summary>
	protected void _cbReceiveBreakUp( NetResult res )
	{
		InputManager.getInstance().inputEnable(true, InputManager.TYPE.MENU);
		
		int errorCode = AScomp.toInt( res.data[ "result" ] );
		_errorNotifier = new TeamReceiveErrorNotifier( errorCode, _windowParent, delegate(){
			// 解散メッセージの表示
			_showConfirmWindow( MessageLabel.LABEL_TEAM_BREAKUP_RESULT, _cbConfirmBreakupResult );
		}, _cbNotifyError );
	}
	
	/// <summary>
	/// The window stays disabled; the owner reacts to MENU_ID_BREAKUP.
	/// </summary>
	protected void _cbConfirmBreakupResult( WindowYesNoWindow window )
	{
		_confirmWindow.release();
		_confirmWindow = null;
		
		m_selectId = TeamInfoTopWindow.MENU_ID_BREAKUP;
	}
	
	/// <summary>
	/// Opens name input prefilled with the current name; the reply goes to _cbTeamNameInputted.
	/// </summary>
	protected void _cbClickChangeTeamNameBtn( ButtonBase btn, AsPoint pos )
	{
		enable( false );
		_inputSimple = new TeamInputSimple( _windowParent, TeamUtils.INPUT_TYPE_TEAM_NAME, ProfileSystem.m_profileUser.m_team.m_teamInfo.m_teamName, _cbTeamNameInputted );
	}
	
	/// <summary>
	/// Sends a new valid name, re-enables on cancel or an unchanged name, and shows the name rule
	/// message for a null or invalid entry; the input window is released in every case.
	/// </summary>
	protected void _cbTeamNameInputted()
	{
		bool enableInput = false;
		if( !_inputSimple.m_bCancel ){
			if( _inputSimple.m_setText != null && TeamUtils.isTeamName( _inputSimple.m_setText ) ){
				_inputText = _inputSimple.m_setText;
				
				// A name equal to the current one sends nothing.
				enableInput = !_inputText.Equals( ProfileSystem.m_profileUser.m_team.m_teamInfo.m_teamName );
				
				if( enableInput ){
					InputManager.getInstance().inputEnable( false, InputManager.TYPE.MENU );
					NetMediator.getInstance().request( new NetTaskTeamChangeName( _cbReceiveChangeName, _inputText ) );
				}else{
					enable( true );
				}
			}else{
				// The rule window re-enables the window through _cbTeamNameErrorMessage.
				_showConfirmWindow( MessageLabel.LABEL_TEAM_RULE_NAME, _cbTeamNameErrorMessage );
			}
		}else{
			enable(true);
		}
		
		_inputSimple.release();
		_inputSimple = null;
	}
	
	/// <summary>
	/// Releases the rule window through the argument and clears the field that referenced it.
	/// </summary>
	protected void _cbTeamNameErrorMessage( WindowYesNoWindow wnd )
	{
		wnd.release();
		wnd = null;
		_confirmWindow = null;
		
		enable(true);
	}
	
	/// <summary>
	/// Restores menu input and routes the result code to the success or error callback.
	/// </summary>
	protected void _cbReceiveChangeName( NetResult res )
	{
		InputManager.getInstance().inputEnable(true, InputManager.TYPE.MENU);
		
		int errorCode = AScomp.toInt( res.data[ "result" ] );
		_errorNotifier = new TeamReceiveErrorNotifier( errorCode, _windowParent, _cbNotifyChangeNameSuccess, _cbNotifyError );
	}
	
	/// <summary>
	/// Stores the new name and rebuilds the window so the name text updates.
	/// </summary>
	protected void _cbNotifyChangeNameSuccess()
	{
		enable(true);
		_errorNotifier.release();
		_errorNotifier = null;
		ProfileSystem.m_profileUser.m_team.m_teamInfo.setName( _inputText );
		updateTeamInfo( true );
	}
	
	/// <summary>
	/// Opens the comment editor with the current comment; unlike the introduction editor it passes
	/// true as the last argument.
	/// </summary>
	protected void _cbClickChangeCommentBtn( ButtonBase btn, AsPoint pos )
	{
		enable( false );
		_indicationWindow = new TeamIndication( _windowParent, ProfileSystem.m_profileUser.m_team.m_teamInfo.m_comment, _cbConfirmChangeComment, true );
	}
	
	/// <summary>
	/// Reads the text and cancel flag before releasing the editor, then sends only a changed,
	/// non-cancelled comment.
	/// </summary>
	protected void _cbConfirmChangeComment()
	{
		_inputText = _indicationWindow.m_inputtext;
		bool enableInput = !_inputText.Equals( ProfileSystem.m_profileUser.m_team.m_teamInfo.m_comment ) && !_indicationWindow.m_bCancel;
		_indicationWindow.release();
		_indicationWindow = null;
		
		if( enableInput ){
			InputManager.getInstance().inputEnable( false, InputManager.TYPE.MENU );
			NetMediator.getInstance().request( new NetTaskTeamChangeComment( _cbReceiveChangeComment, _inputText ) );
		}else{
			enable(true);		
		}
	}
	
	/// <summary>
	/// Restores menu input and routes the result code to the success or error callback.
	/// </summary>
	protected void _cbReceiveChangeComment( NetResult res )
	{
		InputManager.getInstance().inputEnable(true, InputManager.TYPE.MENU);
		
		int errorCode = AScomp.toInt( res.data[ "result" ] );
		_errorNotifier = new TeamReceiveErrorNotifier( errorCode, _windowParent, _cbNotifyChangeCommentSuccess, _cbNotifyError );
	}
	
	/// <summary>
	/// Stores the comment and rebuilds, which also updates the empty-comment placeholder.
	/// </summary>
	protected void _cbNotifyChangeCommentSuccess()
	{
		enable(true);
		_errorNotifier.release();
		_errorNotifier = null;
		ProfileSystem.m_profileUser.m_team.m_teamInfo.setComment( _inputText );
		updateTeamInfo( true );
	}
	
	/// <summary>
	/// Opens the slogan chooser with the current slogan preselected.
	/// </summary>
	protected void _cbClickChangeSloganBtn( ButtonBase btn, AsPoint pos )
	{
		enable( false );
		_sloganChangeWindow = new TeamSloganChangeWindow( _windowParent, ProfileSystem.m_profileUser.m_team.m_teamInfo.m_sloganType, _cbSloganSelected );
		_sloganChangeWindow.open();
	}
	
	/// <summary>
	/// Sends only a slogan that differs from the current one and was actually selected; the chooser
	/// is released in every case.
	/// </summary>
	protected void _cbSloganSelected()
	{
		int inputId = _sloganChangeWindow.m_selectId;
		bool bNeedChange = !(inputId == ProfileSystem.m_profileUser.m_team.m_teamInfo.m_sloganType);
		
		if( bNeedChange && _sloganChangeWindow.m_bSelected ){
			// The id is copied to _inputId for the success handler, since the chooser is released
			// before the reply arrives.
			_inputId = _sloganChangeWindow.m_selectId;
			InputManager.getInstance().inputEnable( false, InputManager.TYPE.MENU );
			NetMediator.getInstance().request( new NetTaskTeamChangeSlogan( _cbReceiveChangeSlogan, inputId ) );
		}else{
			enable(true);
		}
		
		_sloganChangeWindow.release();
		_sloganChangeWindow = null;
	}
	
	/// <summary>
	/// Restores menu input and routes the result code to the success or error callback.
	/// </summary>
	protected void _cbReceiveChangeSlogan( NetResult res )
	{
		InputManager.getInstance().inputEnable(true, InputManager.TYPE.MENU);
		
		int errorCode = AScomp.toInt( res.data[ "result" ] );
		_errorNotifier = new TeamReceiveErrorNotifier( errorCode, _windowParent, _cbNotifyChangeSloganSuccess, _cbNotifyError );
	}
	
	/// <summary>
	/// Stores the slogan id and rebuilds so the centred slogan text updates.
	/// </summary>
	protected void _cbNotifyChangeSloganSuccess()
	{
		enable(true);
		_errorNotifier.release();
		_errorNotifier = null;
		ProfileSystem.m_profileUser.m_team.m_teamInfo.setSlogan( _inputId );
		updateTeamInfo( true );
	}

	/// <summary>
	/// Leaving the team uses the same two-step important confirmation as disbanding.
	/// </summary>
	protected void _cbClickDropOutBtn( ButtonBase btn, AsPoint pos )
	{
		enable( false );
		_teamName = ProfileSystem.m_profileUser.m_team.m_teamInfo.m_teamName;
		_showImportantYesNoWindow( MessageLabel.LABEL_TEAM_DROPOUT_MESSAGE, false, _cbDropOutConfirm );
	}
	
	/// <summary>
	/// The first Yes opens the small second confirmation; No re-enables the window.
	/// </summary>
	protected void _cbDropOutConfirm( WindowYesNoWindow window )
	{
		bool bYes = _confirmWindow.m_bWasYes;
		
		_confirmWindow.release();
		_confirmWindow = null;

		if( bYes ){
			_showImportantYesNoWindow( MessageLabel.LABEL_TEAM_DROPOUT_MESSAGE_SECOND, true, _cbDropOutLastConfirm );
		}else{
			enable(true);		
		}
	}
	
	/// <summary>
	/// The second Yes disables menu input and sends the drop-out request.
	/// </summary>
	protected void _cbDropOutLastConfirm( WindowYesNoWindow window )
	{
		bool bYes = _confirmWindow.m_bWasYes;
		
		_confirmWindow.release();
		_confirmWindow = null;

		if( bYes ){
			InputManager.getInstance().inputEnable( false, InputManager.TYPE.MENU );
			NetMediator.getInstance().request( new NetTaskTeamDropOut( _cbReceiveDropOut ) );
		}else{
			enable(true);		
		}
	}
	
	/// <summary>
	/// Restores menu input and routes the result code to the success or error callback.
	/// </summary>
	protected void _cbReceiveDropOut( NetResult res )
	{
		InputManager.getInstance().inputEnable(true, InputManager.TYPE.MENU);
		
		int errorCode = AScomp.toInt( res.data[ "result" ] );
		_errorNotifier = new TeamReceiveErrorNotifier( errorCode, _windowParent, _cbNotifyDropOutSuccess, _cbNotifyError );
	}
	
	/// <summary>
	/// On success shows the drop-out result; closing it reports MENU_ID_DROPOUT.
	/// </summary>
	protected void _cbNotifyDropOutSuccess()
	{
		_errorNotifier.release();
		_errorNotifier = null;
		
		// 脱退メッセージの表示
		_showConfirmWindow( MessageLabel.LABEL_TEAM_DROPOUT_RESULT, _cbDropOutResult );
	}
	
	/// <summary>
	/// The window stays disabled while the owner handles MENU_ID_DROPOUT.
	/// </summary>
	protected void _cbDropOutResult( WindowYesNoWindow window )
	{
		m_selectId = TeamInfoTopWindow.MENU_ID_DROPOUT;
		_confirmWindow.release();
		_confirmWindow = null;
	}

	/// <summary>
	/// Shared error path: re-enables the window, then reacts to the notifier's flags before
	/// releasing it, since they cannot be read afterwards.
	/// </summary>
	protected void _cbNotifyError( int result )
	{
		enable(true);
		
		// When the notifier reports the player is no longer in the team, this is handled like a
		// drop-out; otherwise m_bReceived triggers a rebuild from the current model.
		if( _errorNotifier.m_bTeamOut ){
			m_selectId = TeamInfoTopWindow.MENU_ID_DROPOUT;
		}else if( _errorNotifier.m_bReceived ){
			updateTeamInfo( true );
		}
		
		_errorNotifier.release();
		_errorNotifier = null;
	}
	
	/// <summary>
	/// Closes a plain message window and re-enables the window.
	/// </summary>
	protected void _cbConfirmClose( WindowYesNoWindow window )
	{
		enable(true);
		_confirmWindow.release();
		_confirmWindow = null;
	}
	
	/// <summary>
	/// Mouse callback for menu clicks; when a sub menu is open and the cursor is outside its
	/// bounds, the sub menu is closed, which then runs _cbClosedSubMenu.
	/// </summary>
	private bool _cbClickOutFunc( pumpkin.events.CEvent e )
	{
		if( _subMenu != null ){
			// マウス位置の取得.
			var pos = TargetCursor.getInstance().m_cursorPos;
		
			// サブメニューの外をクリックしているか.
			var bounds = _subMenu.getBounds();
			bool clickOut = !bounds.contains( pos.x, pos.y );
			if( clickOut ){
				_subMenu.close();
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Called by a sub menu closed without a choice; releases it and re-enables the window.
	/// </summary>
	private void _cbClosedSubMenu()
	{
		_subMenu.release();
		_subMenu = null;
		
		enable(true);
	}
	
	/// <summary>
	/// Back key handler: closes an open sub menu; with none open it does nothing.
	/// </summary>
	private bool _cbClickOut()
	{
		if( _subMenu != null ){
			_subMenu.close();
		}
	
		return false;
	}
	
	/// <summary>
	/// Shows the write-a-comment prompt only to the leader and only when the comment is null or
	/// empty.
	/// </summary>
	private void _updateNoMessageTextMc( pumpkin.display.MovieClip baseMc )
	{
		pumpkin.display.MovieClip noMessageMc = baseMc.getChildByTree( "noMessageTextMc" ) as pumpkin.display.MovieClip;
		bool bVisible = ( ProfileSystem.m_profileUser.m_team.m_teamExecutive == TeamUtils.EXECUTIVE_LEADER )
			&&( ProfileSystem.m_profileUser.m_team.m_teamInfo.m_comment == null || !(ProfileSystem.m_profileUser.m_team.m_teamInfo.m_comment.Length > 0) );
		if( bVisible ){
			TextControl.setIdText( noMessageMc.getChildByTree( "textDt" ), MessageLabel.LABEL_TEAM_WRITE_COMMENT, false, true );
			noMessageMc.visible = true;
		}else{
			noMessageMc.visible = false;
		}
	}
	
	/// <summary>
	/// Shows the anniversary banner when the calculator reports an anniversary for now, and starts
	/// its out animation once it no longer does.
	/// </summary>
	private void _updateAnniversary() {
		AsDate teamCreateDate = ProfileSystem.m_profileUser.m_team.m_teamInfo.m_createdDate;
		int nowEpochTime = ProfileSystem.getInstance().getNowEpochTime();
		// getNowEpochTime is in seconds and AsDate takes milliseconds, e.g. 60 becomes 60000.
		AsDate nowDate = new AsDate( AScomp.toDouble(nowEpochTime) * 1000.0 );
		
		TeamAnniversaryCalculator calc = new TeamAnniversaryCalculator( teamCreateDate );
		TeamAnniversaryCalculator.ANNIVERSARY_TYPE type = calc.createAniversaryType( nowDate );
		
		// The banner is created at most once; after its out animation starts the wrapper stays
		// non-null, so a later anniversary does not build a new one.
		if( _anniversaryIsoMc == null && type != TeamAnniversaryCalculator.ANNIVERSARY_TYPE.NONE ) {
			// is not instanced, and it is anniversary.
			_anniversaryMc = _createTeamAnnivesaryMc(teamCreateDate, nowDate, type);
			(_anniversarySpr as pumpkin.display.DisplayObjectContainer).addChild(_anniversaryMc);
			_anniversaryIsoMc = new InStayOutClip( _anniversaryMc, false );
			_anniversaryIsoMc.startIn();
		}else if( _anniversaryIsoMc != null && type == TeamAnniversaryCalculator.ANNIVERSARY_TYPE.NONE ) {
			// is instanced, and now it is not anniversary.
			_anniversaryIsoMc.startOut();
		}
	}
	
	/// <summary>
	/// Loads the banner clip and fills its text with the number that fits the anniversary type.
	/// </summary>
	private pumpkin.display.MovieClip _createTeamAnnivesaryMc( AsDate createDate, AsDate nowDate, TeamAnniversaryCalculator.ANNIVERSARY_TYPE type ) {
		pumpkin.display.MovieClip animeMc = ResourceManager.getInstance().createResource( "anniversaryMc", "Team/UI_team.swf" );
		
		int messsageId = this._getAnnivesaryMessageId(type);
		string anniversaryTextBase = MessageManager.getInstance().getMessage(messsageId);
		string anniversaryText = anniversaryTextBase;
		switch( type ) {
		case TeamAnniversaryCalculator.ANNIVERSARY_TYPE.YEAR:
			// Years come from fullYear alone, so a team created in December and viewed in January
			// of the next year gives 1; WEEK and other types keep the template unformatted.
			anniversaryText = Printf.printf( anniversaryTextBase, this._getDiffYear(createDate, nowDate) );
			break;
		case TeamAnniversaryCalculator.ANNIVERSARY_TYPE.MONTH_1:
			anniversaryText = Printf.printf( anniversaryTextBase, 1 );
			break;
		case TeamAnniversaryCalculator.ANNIVERSARY_TYPE.MONTH_3:
			anniversaryText = Printf.printf( anniversaryTextBase, 3 );
			break;
		case TeamAnniversaryCalculator.ANNIVERSARY_TYPE.MONTH_6:
			anniversaryText = Printf.printf( anniversaryTextBase, 6 );
			break;
		default:
			break;
		}
		TextControl.setText( animeMc.getChildByTree("markMc.textMc.textDt"), anniversaryText, false, true );
		
		return animeMc;
	}
	
	/// <summary>
	/// Maps an anniversary type to its message id; the month types share one template, and any
	/// other type gives -1.
	/// </summary>
	private int _getAnnivesaryMessageId( TeamAnniversaryCalculator.ANNIVERSARY_TYPE type ) {
		int messageId = -1;
		switch( type ) {
		case TeamAnniversaryCalculator.ANNIVERSARY_TYPE.WEEK:
			messageId = MessageLabel.LABEL_TEAM_ANNIVESARY_SIGN_WEER;
			break;
		case TeamAnniversaryCalculator.ANNIVERSARY_TYPE.MONTH_1:
		case TeamAnniversaryCalculator.ANNIVERSARY_TYPE.MONTH_3:
		case TeamAnniversaryCalculator.ANNIVERSARY_TYPE.MONTH_6:
			messageId = MessageLabel.LABEL_TEAM_ANNIVESARY_SIGN_MONTH;
			break;
		case TeamAnniversaryCalculator.ANNIVERSARY_TYPE.YEAR:
			messageId = MessageLabel.LABEL_TEAM_ANNIVESARY_SIGN_YEAR;
			break;
		default:
			break;
		}
		
		return messageId;
	}
	
	private int _getDiffYear(AsDate createDate, AsDate nowDate) {
		return nowDate.fullYear - createDate.fullYear;
	}
	
	/// <summary>
	/// Converts an ID string with str2hankaku and then AScomp.toInt.
	/// </summary>
	private int _getStr2Id( string strId ){
		return AScomp.toInt( ZnUtils.str2hankaku( strId ) );
	}
	
	/**
	* Confirm Window
	*/
	private void _showYesNoWindow( string msg, WindowYesNoWindowConfig.CallbackFunc cbClosed ){
		// Every helper below stores its window in _confirmWindow, so only one is tracked at a time
		// and the closed callback must release it and clear the field.
		_confirmWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig()
			.addParent( _windowParent )
			.addTexts( new String[]{ msg } )
			.addYesNoButton( YESNO_ID_YES, YESNO_ID_NO )
			.addClosedCallback( cbClosed ) );
	}
	
	/// <summary>
	/// Same as the string version but takes a message id.
	/// </summary>
	private void _showYesNoWindow( int msgId, WindowYesNoWindowConfig.CallbackFunc cbClosed ){
		_confirmWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig()
			.addParent( _windowParent )
			.addTexts( new int[] { msgId } )
			.addYesNoButton( YESNO_ID_YES, YESNO_ID_NO )
			.addClosedCallback( cbClosed ) );
	}
	
	/// <summary>
	/// Shows the message inside an image from TeamUtils.createImportantWinMc; bSmall selects the
	/// second, smaller layout used for final confirmations.
	/// </summary>
	private void _showImportantYesNoWindow( string msg, bool bSmall, WindowYesNoWindowConfig.CallbackFunc cbClosed ){
		_confirmWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig()
			.addParent( _windowParent )
			.addImage( TeamUtils.createImportantWinMc( msg, bSmall ))
			.addYesNoButton( YESNO_ID_YES, YESNO_ID_NO )
			.addClosedCallback( cbClosed ) );
	}
	
	/// <summary>
	/// Resolves the message id through MessageManager and opens the important window.
	/// </summary>
	private void _showImportantYesNoWindow( int msgId, bool bSmall, WindowYesNoWindowConfig.CallbackFunc cbClosed ){
		_showImportantYesNoWindow( MessageManager.getInstance().getMessage( msgId ), bSmall, cbClosed );
	}
	
	/// <summary>
	/// Single-button message window; the callback gets it when the close button is pressed.
	/// </summary>
	private void _showConfirmWindow( string msg, WindowYesNoWindowConfig.CallbackFunc cbClosed ){
		_confirmWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig()
			.addParent( _windowParent )
			.addTexts( new String[]{ msg } )
			.addCloseButton( 10 )
			.addClosedCallback( cbClosed ) );
	}
	
	/// <summary>
	/// Same as the string version but takes a message id.
	/// </summary>
	private void _showConfirmWindow( int msgId, WindowYesNoWindowConfig.CallbackFunc cbClosed ){
		_confirmWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig()
			.addParent( _windowParent )
			.addTexts( new int[] { msgId } )
			.addCloseButton( 10 )
			.addClosedCallback( cbClosed ) );
	}
	/// <summary>
	/// Tracks which registered buttons show a "new" mark: the put list says which keys should show
	/// it, and a key is recorded as deleted once its mark is hidden so later clicks skip it.
	/// </summary>
	private class NewIconController {
		/// <summary>
		/// Keys that should show a mark, key to button map, and keys whose mark has been hidden.
		/// </summary>
		private List<int>						_aPutNewIcon	= null;
		private Dictionary<int, pumpkin.display.DisplayObject>	_aBtnMcDic		= new Dictionary<int, pumpkin.display.DisplayObject>();
		private List<int>						_aNewIconDeleted= new List<int>();
		
		public NewIconController( List<int> aPutNewIcon ) {
			// A null list becomes empty, so no mark is shown.
			this._aPutNewIcon = aPutNewIcon != null ? aPutNewIcon : new List<int>();
		}
		
		/// <summary>
		/// Registers the buttons, then sets every registered mark from the put list; a key already
		/// registered keeps its first button, including after a rebuild.
		/// </summary>
		public void regBtnMc( Dictionary<int, pumpkin.display.DisplayObject> aLabelBtnMcDic ) {
			foreach( KeyValuePair<int, pumpkin.display.DisplayObject> dic in aLabelBtnMcDic ) {
				this._regBtnMc(dic.Key, dic.Value);
			}
			this._initialize();
		}
		
		/// <summary>
		/// Replaces the put list and reapplies it to the registered buttons.
		/// </summary>
		public void reset( List<int> aPutNewIcon ) {
			this._aPutNewIcon = aPutNewIcon != null ? aPutNewIcon : new List<int>();
			this._initialize();
		}
		
		/// <summary>
		/// Clears the deleted list, then shows or hides each mark; hidden ones are recorded again,
		/// e.g. with put list [0] and keys 0, 3, 4, only 0 shows and 3 and 4 are recorded.
		/// </summary>
		private void _initialize() {
			this._aNewIconDeleted = new List<int>();
			foreach( int label in this._aBtnMcDic.Keys ) {
				this._updateNewIcon(label, this._aPutNewIcon.Contains(label));
			}
		}
		
		/// <summary>
		/// The key must be registered, since _updateNewIcon indexes the map directly; a key already
		/// recorded returns at once, so the server is notified at most once per mark.
		/// </summary>
		public void notifyClicked( int label, bool bNotify = true ) {
			if( this._aNewIconDeleted.Contains(label) ) {
				return;
			}
			
			this._updateNewIcon(label, false);
			if( bNotify ) {
				this._notifyToServer(label);
			}
			// Removes the key from the profile's list of new icons as well as hiding the mark.
			ProfileSystem.m_profileUser.m_team.removeTeamNewIcon(label);
		}
		
		/// <summary>
		/// A duplicate key is ignored, keeping the first button.
		/// </summary>
		private void _regBtnMc( int label, pumpkin.display.DisplayObject iconMc ) {
			if( !this._aBtnMcDic.ContainsKey(label) ) {
				this._aBtnMcDic.Add(label, iconMc);
			}
		}
		
		/// <summary>
		/// Each registered button must have a "newMc" child; hiding a mark records its key once.
		/// </summary>
		private void _updateNewIcon( int label, bool bVisible ) {
			pumpkin.display.DisplayObject boardBtn = this._aBtnMcDic[label];
			boardBtn.getChildByName("newMc").visible = bVisible;
			if( !bVisible && !this._aNewIconDeleted.Contains(label)) {
				this._aNewIconDeleted.Add(label);
			}
		}
		
		/// <summary>
		/// Menu input is off until the reply, so no other menu click runs meanwhile.
		/// </summary>
		private void _notifyToServer( int label ) {
			InputManager.getInstance().inputEnable( false, InputManager.TYPE.MENU );
			NetMediator.getInstance().request( new NetTaskTeamNewIconEnd( this._cbNetTaskEnd, label ) );
		}
		
		/// <summary>
		/// The reply is not inspected; only menu input is restored.
		/// </summary>
		private void _cbNetTaskEnd( NetResult res ) {
			InputManager.getInstance().inputEnable( true, InputManager.TYPE.MENU );
		}
	}
}
