/*
 * Renders one member row of the team list, building the real symbol only once its resources load,
 * from the member's data: name, level, title, authority badge, icon, treasure state, optional last
 * login and MVP names. MVP rotation is started from outside through changeMvp. The row plays the
 * badge's "start" animation, and control then watches for the "change" label to advance to the
 * next name. _outOfRange stops the rotation. Subclasses choose the symbol and whether the last
 * login is shown.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.geom;

public class TeamSelectMemberListItem : TeamListScrollItem
{
	/// <summary>
	/// Frame labels that must exist in the row symbol's timelines.
	/// </summary>
	private const string _LABEL_STOP				= "stop";
	private const string _LABEL_START				= "start";
	private const string _LABEL_CHANGE				= "change";
	private const string _LABEL_END					= "end";
	private const string _LABEL_NAME_NORMAL			= "normal";
	private const string _LABEL_NAME_EVENT_SCORE	= "teamSP";
	private const string _LABEL_TREASURE_CLOSE		= "close";
	private const string _LABEL_TREASURE_OPEN		= "open";
	
	TeamMemberInfo		_memberInfo;
	ArrayList			_aMvp;
	int					_currentMvp;
	bool				_bPlayingMvp;
	float				_mcHeight;			// ListのScrollに用いる
	PngImageLoader		_memberIcon;		// メンバーのアイコン
	
	public TeamSelectMemberListItem( float mcHeight, TeamMemberInfo memberInfo, ArrayList aMvp )
	:base(
		new MovieClip(),
		memberInfo.m_inquiryId.ToString()
	)
	{
		_mcHeight		= mcHeight;
		_memberInfo		= memberInfo;
		_aMvp			= aMvp;
		_currentMvp		= 0;
		_bPlayingMvp	= false;
	}
	
	public TeamMemberInfo m_memberInfo
	{
		get {return _memberInfo;}
	}
	
	public DisplayObjectContainer m_menuParent
	{
		// Null until the symbol has been constructed.
		get {return _mc != null ? _mc.getChildByName("memberMenuNull") as DisplayObjectContainer : null; }
	}
	
	// メンバー詳細メニューに最終ログインタイムを表示するか(マイチーム一覧では非表示)
	protected virtual bool m_bDispLastLogin { get { return true; } }
	// SymbolName
	protected virtual string m_symbolName { get { return "memberListBtnMc"; } }
	
	public override void release()
	{
		_memberInfo 	= null;
		_aMvp			= null;
		if(_memberIcon != null) {
			ZnUtils.removeParent(_memberIcon);
			_memberIcon.release();
			_memberIcon	= null;
		}
		base.release();
	}
	
	public override void control()
	{
		if ( _bPlayingMvp == true )
		{
			_mvpChangeProc();
		}
		
		base.control();
	}
	
	public void changeMvp()
	{
		// Rotation starts only when there are at least two names and the row is displayed.
		if ( _isChangeMvp() == true )
		{
			_bPlayingMvp = true;
			
			ZnUtils.playLabel( _mc.getChildByName("mvpMc"), _LABEL_START );
		}
	}
	
	protected override void _afterLoad()
	{
		// 一度、すべての子から参照を切る (移植に際して追加)
		(m_sprite as DisplayObjectContainer).removeAllChildren();
		
		MovieClip mc = ResourceManager.getInstance().createResource( m_symbolName, "Team/UI_team.swf" );
		construct( mc );
		
		_setup();
		
		base._afterLoad();
	}
	
	protected void _setup()
	{
		DisplayObjectContainer textMc = _mc.getChildByName("textMc") as DisplayObjectContainer;
		
		// Event-score mode switches the name block to a different frame and fills its points text.
		if ( m_memberInfo.m_bHasEventScore == true )
		{
			// イベントスコアありモード
			ZnUtils.StopLabel( textMc, _LABEL_NAME_EVENT_SCORE );
			
			string[]	sData 	= new string[]{
											MessageManager.getInstance().getMessage(2406),
											m_memberInfo.m_eventScore.GetString(false)
											};
						
			string	nameText	= Printf.printf( sData );

			TextControl.setText( textMc.getChildByName( "teamPointDt" ), nameText );
		}
		else
		{
			// 通常モード
			ZnUtils.StopLabel( textMc, _LABEL_NAME_NORMAL );
		}
		
		TextControl.setText( textMc.getChildByTree("nameDt"), _memberInfo.m_userName );
		TextControl.setText( textMc.getChildByTree("lvDt"),
				Printf.printf(
					"%s%s",
					MessageManager.getInstance().getMessage(32),
					ZnUtils.int2zen(_memberInfo.m_level)
					)
			);
		TextControl.setText( textMc.getChildByTree("titleDt"), PlayerProfileManager.getInstance().getTitleInfoById( _memberInfo.m_titleId ).m_title );
		
		_setAuthText( _mc, _memberInfo.m_leaderAuth );
		
		if ( m_bDispLastLogin == true )
		{
			_setLastLogin( _mc, _memberInfo.m_lastLoginTime );
		}
		
		CharacterIconBase icon = CharacterIconTable.GetCharacterIcon(_memberInfo.m_iconId);
		if(icon != null) {
			_memberIcon	= new PngImageLoader ( CharacterIconTable.m_characterBigIconPath + icon.m_fileName );
			(_mc.getChildByName("monsNull") as DisplayObjectContainer).addChild(_memberIcon);
		}
		// MVP
		MovieClip mvpMc = _mc.getChildByName("mvpMc") as MovieClip;
		if( mvpMc != null )
		{
			// Only shown when there are names; the first name, index 0, is displayed.
			if( _aMvp.Count > 0 )
			{
				mvpMc.visible = true;
				ZnUtils.StopLabel(mvpMc, _LABEL_STOP);
				// Mvpの名前を設定
				_setMvpTitle();
			}
			else
			{
				mvpMc.visible = false;
			}
		}
		
		// トレジャー
		MovieClip treasureBoxIconMc = _mc.getChildByName("treasureBoxIconMc") as MovieClip;
		// Shown by default and hidden only for TREASURE_STATUS_NONE; other statuses keep whatever
		// frame is current.
		treasureBoxIconMc.visible	= true;

		switch( _memberInfo.m_treasureStatus )
		{
			case TeamMemberInfo.TREASURE_STATUS_NONE:
				treasureBoxIconMc.visible	= false;
				break;

			case TeamMemberInfo.TREASURE_STATUS_CLOSE:
				ZnUtils.StopLabel(treasureBoxIconMc, _LABEL_TREASURE_CLOSE );
				break;

			case TeamMemberInfo.TREASURE_STATUS_OPEN:
				ZnUtils.StopLabel(treasureBoxIconMc, _LABEL_TREASURE_OPEN );
				break;
		}
	}
	
	private void _setMvpTitle()
	{
		// An index past the end displays empty text.
		string mvpTitle		= _currentMvp < _aMvp.Count ? _aMvp[ _currentMvp ].ToString() : string.Empty;
		TextControl.setText( _mc.getChildByTree("mvpMc.titleMc.textDt"), mvpTitle );
	}
	
	
	// 権限テキスト設定
	void _setAuthText( MovieClip mc, int leaderAuth )
	{
		MovieClip leaderMc = mc.getChildByName("leaderMc") as MovieClip;
		
		// The sub-leader case fills a different text field than the leader case; plain members
		// have the whole badge hidden.
		switch( leaderAuth )
		{
			case ConstDefine.TEAM_LEADER_AUTH_TYPE_LEADER:
				ZnUtils.StopLabel( leaderMc, "leader" );
				TextControl.setText(
					mc.getChildByTree( "leaderMc.leaderMc.textDt" ),
					MessageManager.getInstance().getMessage( 2136 )
				);
				break;
				
			case ConstDefine.TEAM_LEADER_AUTH_TYPE_SUB_LEADER:
				ZnUtils.StopLabel( leaderMc, "sub" );
				TextControl.setText(
					mc.getChildByTree( "leaderMc.subLeaderMc.textDt" ),
					MessageManager.getInstance().getMessage( 2135 )
				);
				break;
				
				
			case ConstDefine.TEAM_LEADER_AUTH_TYPE_MEMBER:
				MovieClip __mc    = mc.getChildByName("leaderMc") as MovieClip;
				
				__mc.visible	= false;
				break;
				
			default:
				DebugUtil.assert( false, Printf.printf("定義されていない権限です leaderAuth %d", leaderAuth ) );
				break;
		}
	}

	protected void _setLastLogin( MovieClip mc, int lastLoginTime )
	{
		string	nameTxt	=
				MessageManager.getInstance().getMessage( 2334 ) +
					TeamUtils.createLastLoginText( lastLoginTime );
		
		TextControl.setText( mc.getChildByTree( "lastLoginTimeMc.textDt" ), nameTxt );
	}
	
	protected override float _getScrollSize()
	{
		return _mcHeight;
	}

	private bool _isChangeMvp()
	{
		// _bDesplayed comes from the base and gates rotation while the row is displayed.
		return _aMvp != null && _aMvp.Count > 1 && _bDesplayed;
	}
	
	private void _mvpChangeProc()
	{
		MovieClip	mvpMc	= _mc.getChildByName("mvpMc") as MovieClip;
		
		// Waits for the animation to reach "change" before swapping names. With 3 names, index 2
		// goes to 3 and wraps to 0.
		if( mvpMc.currentLabel == _LABEL_CHANGE )
		{
			_currentMvp++;
            if( _currentMvp >= _aMvp.Count ) { _currentMvp = 0; }
			_setMvpTitle();
			
			_bPlayingMvp = false;
		}
	}
	

	protected override void _outOfRange()
	{
		// Cancels any rotation in progress and resets the badge to its stopped frame.
		_bPlayingMvp	= false;
		ZnUtils.StopLabel( _mc.getChildByName("mvpMc"), _LABEL_STOP );
	}
}
