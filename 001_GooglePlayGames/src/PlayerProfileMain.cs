/*
 * Builds and runs the profile screen for one user. The constructor loads the "profileMain" clip
 * from the profile SWF, attaches it to the parent and fills it at once. Viewing your own profile
 * shows seven stat rows and the edit buttons. Another user's profile shows two rows and hides
 * those buttons. Button presses only record an id in _selectButton, which the owner polls through
 * m_selectButtonId and clears with resetButton. Control is meant to be called every frame. Release
 * undoes the registrations and display changes made during setup.
 */
using System;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

public class PlayerProfileMain: Sprite
{
    public delegate UnityEngine.Object addButton_cbGemButtonCallback(ButtonBase buttonbase, AsPoint pt);

    public const string	m_swfPath		= "Profile/UI_Profile.swf";

	/// <summary>
	/// Values that the button callbacks store in _selectButton. BUTTON_ID_NON means no press is
	/// pending; it is also the value set by the constructor and by resetButton.
	/// </summary>
	public const int	BUTTON_ID_NON			= 0;
	public const int	BUTTON_ID_CHANGE_ICON	= 1;
	public const int	BUTTON_ID_CHANGE_TITLE	= 2;
	public const int	BUTTON_ID_GEM_INFORMATION= 3;
	public const int	BUTTON_ID_INTRODUCTION	= 4;
	public const int	BUTTON_ID_CARRIAGE		= 5;
	public const int	BUTTON_ID_FORMATION		= 6;
	public const int	BUTTON_ID_HOLD_ITEM_LIST= 7;
	public const int	BUTTON_ID_MISSION		= 8;


	// 進入確認位置.
	private const int	CHECK_PROFILE_Y		= 70;
	/// <summary>
	/// Subtracted from the clip position when the constructor's bChack flag is set. For example, a
	/// clip at (0,0) moves to (-25,-70).
	/// </summary>
	private const int	CHECK_PROFILE_X		= 25;

	// phase.
	private const int	_PHASE_MAIN							= 0;
	private const int	_PHASE_BLACKLIST_ENTRY_CONNECTION	= 6;
	private const int	_PHASE_SETPROFILE					= 10;

	private string					_userId;
	/// <summary>
	/// Starts at 0, which equals _PHASE_MAIN. _setphase ignores a request for the phase already
	/// held, so the constructor's first move goes through _PHASE_SETPROFILE instead.
	/// </summary>
	private int						_phase;
	private PlayerProfileCreated	_created;
	private PlayerProfileInfo		_playerProfile;
	/// <summary>
	/// Holds the last pressed button id until resetButton puts BUTTON_ID_NON back.
	/// </summary>
	private int						_selectButton;
	private DisplayObjectContainer	_parent 		= null;
	private MovieClip				_mc				= null;
	private PngImageLoader			_charaIcon		= null;
	private List< ButtonBase >		_aButton		= new List< ButtonBase >();
	private ButtonBase				_achievementBtn	= null;
	/// <summary>
	/// When true, the clip is shifted by the CHECK_PROFILE offsets after it is created.
	/// </summary>
	private bool					_bProfileCheck;
	/// <summary>
	/// True when the profile shown is not the logged-in user's. It decides whether _buttonEnable
	/// also toggles the report button.
	/// </summary>
	private bool					_otherVisible;

	private ButtonBase				_reportButton;

	//-----------------------------
	// コンストラクタ/デストラクタ.
	//-----------------------------
	public PlayerProfileMain( PlayerProfileCreated created, DisplayObjectContainer parent, string userID
							 ,PlayerProfileInfo profile = null , bool bChack = false)
	{
		_created			= created;
		_playerProfile		= profile;
		_userId				= userID;
		_parent				= parent;
		_selectButton		= BUTTON_ID_NON;
		// The logged-in user's id is compared with the requested id, so the same class serves both
		// your own profile and other users' profiles.
		_otherVisible		= ( _userId != ProfileSystem.m_profileUser.m_userId );
		_bProfileCheck		= bChack;
		// Setup runs synchronously: _changeSetProfile creates and fills the clip and then moves to
		// _PHASE_MAIN before the constructor returns. Because of this, parent and profile must
		// already be valid here.
		_setphase( _PHASE_SETPROFILE );
	}

    //---------------------------.
    public int m_selectButtonId
    {
        get { return _selectButton; }
    }

    public void NoShift()
    {
        _created.m_noShift = true;
    }

    public void NoSwitch()
    {
        _created.m_noSwitch = true;
    }

	public PlayerProfileCreated m_created
	{
		get { return _created; }
	}

	public PlayerProfileInfo m_playerProfile
	{
		get { return _playerProfile; }
	}

	public bool m_bCreateMovieClip
	{
		get { return false; }
	}


	public MovieClip m_mc
	{
		get { return _mc; }
	}

	public UnityEngine.Object m_otherVisible
	{
		set { _otherVisible = (bool)value; }
	}

	//---------------------------.
	public void Release()
	{
		// Each button is removed from the global ButtonManager before it is released, so no stale
		// callback can fire into this object. The list is then cleared, so a second Release finds
		// nothing to remove.
		foreach( ButtonBase button in _aButton ){
			ButtonManager.getInstance().delButton( button, true );
			button.release();
		}
		_aButton.Clear();
		_achievementBtn		= null;

		// 親から外す.
		if( _mc != null )
		{
			// The clip is detached from whatever parent it has now, which is not necessarily
			// _parent.
			if( _mc.parent != null )
			{
				_mc.parent.removeChild( _mc);
			}
		}
		_mc		= null;

		if( _charaIcon!=null ){
			_charaIcon.release();
			_charaIcon=null;
		}

		// The report button is deleted from the manager only when one has been assigned; the field
		// is cleared either way.
		if (_reportButton != null) {
		    ButtonManager.getInstance().delButton(_reportButton, true);
		}
		_reportButton = null;

		_parent		= null;
	}

	//---------------------------.
	private void _setphase( int phase )
	{
		// Entry actions run only on a real change, so calling this again with the current phase
		// does nothing.
		if( _phase != phase ){
			_phase = phase;

			switch( _phase ){
			case _PHASE_MAIN:
				_changeMain();
				break;

			case _PHASE_BLACKLIST_ENTRY_CONNECTION:
				break;

			case _PHASE_SETPROFILE:
				_changeSetProfile();
				break;
			}
		}
	}

	//---------------------------.
	public void Control()
	{
		// _PHASE_MAIN has no per-frame work in _controlMain, and the other phases do nothing, so
		// for now the frame work is the achievement check below.
		switch( _phase ){
		case _PHASE_MAIN:
			_controlMain();
			break;

		case _PHASE_BLACKLIST_ENTRY_CONNECTION:
			break;

		case _PHASE_SETPROFILE:
			break;
		}

		// _achievementBtn is set only after the achievement button is pressed. If sign-in is lost
		// after that, the button is hidden and disabled once and the reference is dropped, so the
		// check does not repeat.
		if (_achievementBtn != null && !SocialWrapper.getInstance().isAuthenticated) {
			_achievementBtn.visibleAndEnable(false);
			_achievementBtn = null;
		}
	}

	//---------------------------.
    public void resetButton()
    {
        // Clears the pending press and re-enables every registered button, so the screen accepts
        // input again after the owner has handled a selection.
        _selectButton = BUTTON_ID_NON;
        enable(true);
    }

	//---------------------------.
	public void enable( bool sw )
	{
		_buttonEnable( sw );
	}

	//---------------------------.
	private void _buttonEnable( bool sw )
	{
		foreach( ButtonBase button in _aButton )
		{
			button.enable( sw );
		}
	    // The report button is toggled only on another user's profile and only when one exists.
	    if (_otherVisible && _reportButton != null)
	    {
	        _reportButton.enable(sw);
	    }
	}

    private string m_characterIconFilePath
    {
        get { return CharacterIconTable.m_characterBigIconPath; }
    }


	// file path.パスを指定する.
	public static string get_m_passengerIconPath()
	{
		return "Profile/Passenger/";
	}

    //-----------------------------
    // テキストメッセージを取得する.
    //-----------------------------
    private string GetMessage( int MsgNo )
    {
        string   o_Msg = MessageManager.getInstance( ).getMessage( MsgNo );

        return o_Msg;
    }


	//---------------------------.
	private void _changeMain()
	{
	}

	//---------------------------.
	private void _controlMain()
	{
	}

	//---------------------------.
	private void _changeSetProfile()
	{
		// The clip is created from the "profileMain" symbol and added to _parent before any child
		// lookup, so _setPlayerParam can find the named child clips.
		_mc = ResourceManager.getInstance().createResource( "profileMain", m_swfPath );
		_parent.addChild( _mc );
		if (_bProfileCheck)
        {
            // Moves the clip 25 left and 70 up relative to its authored position.
            _mc.y = _mc.y - CHECK_PROFILE_Y;
            _mc.x = _mc.x - CHECK_PROFILE_X;
        }
        _setPlayerParam();
		// This nested call changes _phase from _PHASE_SETPROFILE to _PHASE_MAIN while the
		// constructor's _setphase call is still on the stack. _changeMain is empty, so nothing
		// else happens here.
		_setphase( _PHASE_MAIN );
	}

	//---------------------------.
	private void _setPlayerParam()
	{
		MovieClip	mc	= _mc;
		// These are three parallel arrays for the seven display rows: label, separator and value.
		// Index i goes to the fields numbered i+1, and rows left unfilled keep their empty
		// strings.
		string[]	paramNameAry	= new string[]{ string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
		string[]	colonAry		= new string[]{ string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
		string[]	numberAry		= new string[]{ string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

		// 名前.
		TextControl.setText( mc.getChildByTree( "playerNameMc.textDt" ), _playerProfile.m_name, false, true );

		// 称号ID.
		setTitle();

		// パスポートID.
		TextControl.setText( mc.getChildByTree("idMc.textDt"), MessageManager.getInstance().getMessage(920) + _playerProfile.m_inquiryId, false, true );

		// 乗客レベル.
		paramNameAry[ 0 ]	= GetMessage( 934 );
		// Row 0 is the level, and it is filled for both own and other profiles.
		numberAry[ 0 ]		= _playerProfile.m_level.ToString();

		// 乗客レベル + 所持金額ゴールドは自分のプロフィールのみ表示
		if( _userId == ProfileSystem.m_profileUser.m_userId )
		{
			// 自分のプロフィールの場合.
			ZnUtils.StopLabel( _mc, "myself" );

			// 累積ポイント.
			paramNameAry[ 1 ]	= GetMessage( 923 );
			numberAry[ 1 ]		= _playerProfile.m_exp.ToString();

			// 次迄ノポイント.
			int nextPoint		= ( _playerProfile.m_nextExp - _playerProfile.m_exp );
			// The points to the next level are the difference of two totals. For example,
			// m_nextExp 500 and m_exp 320 show 180.
			paramNameAry[ 2 ]	= GetMessage( 924 );
			numberAry[ 2 ]		= nextPoint.ToString();

			// 名誉点.
			paramNameAry[ 3 ]	= GetMessage( 925 );
			numberAry[ 3 ]		= _playerProfile.m_honor.ToString();

			// 編成使用コスト.
			paramNameAry[ 4 ]	= GetMessage( 53 );
			// The value is formatted from message 926 with the current party cost from _calcCost
			// and the logged-in user's m_costMax.
			numberAry[ 4 ]		= Printf.printf( GetMessage( 926 ), _calcCost(), ProfileSystem.m_profileUser.m_costMax );

			// 所持金額ゴールド.
			paramNameAry[ 5 ]	= GetMessage( 927 );
			numberAry[ 5 ]		= ProfileSystem.m_profileUser.m_gold.ToString();

			// ジェム.
			paramNameAry[ 6 ]	= GetMessage( 928 );
			numberAry[ 6 ]		= ProfileSystem.m_profileUser.m_gem.ToString();

			// All seven rows get a separator on your own profile. The max-level case below clears
			// row 2's separator again.
			colonAry[ 0 ] = "：";
			colonAry[ 1 ] = "：";
			colonAry[ 2 ] = "：";
			colonAry[ 3 ] = "：";
			colonAry[ 4 ] = "：";
			colonAry[ 5 ] = "：";
			colonAry[ 6 ] = "：";

			// 最終レベルならば次レベルのポイントは表示しない
			if ( _playerProfile.m_nextExp == -1 )
			{
				// A m_nextExp of -1 marks the final level. Rows 0 and 1 get a color tag, and row 2
				// becomes message 216 in that color with no separator or value.
				numberAry [ 0 ] = TextControl.createColorTag ( 0xFFE600 ) + numberAry[ 0 ];
				numberAry [ 1 ] = TextControl.createColorTag ( 0xFFE600 ) + numberAry[ 1 ];
				numberAry [ 2 ] = string.Empty;
				colonAry [ 2 ] = string.Empty;
				paramNameAry [ 2 ] = TextControl.createColorTag ( 0xFFE600 );
				paramNameAry [ 2 ] += GetMessage(216);
			}

			// 称号変更.
			addButton(_mc.getChildByName( "syougouBtn" ), _cbChangeTitleButton );
			TextControl.setIdText( mc.getChildByTree("syougouBtn.textMc.textDt"), 929, false, true );

			// アイコン変更.
			addButton(_mc.getChildByName( "imageBtn" ), _cbChangeIconButton );
			TextControl.setIdText( mc.getChildByTree("imageBtn.textMc.textDt"), 930, false, true );

			// ジェム詳細.
			addButton(_mc.getChildByName( "jemBtn" ), _cbGemButton );
			TextControl.setIdText( mc.getChildByTree("jemBtn.textMc.textDt"), 931, false, true );

			// アイテム所持リスト.
			addButton(_mc.getChildByName( "itemBtn" ), _cbItemButton );
			TextControl.setIdText( mc.getChildByTree("itemBtn.textMc.textDt"), 1804, false, true );

            // 乗客ミッション.
            addButton(_mc.getChildByName( "missionBtn" ), _cbMissionButton );
			TextControl.setIdText( mc.getChildByTree("missionBtn.textMc.textDt"), 2382, false, true );

		    // 実績.
		    if (SocialWrapper.getInstance().isAuthenticated)
		    {
		        // The achievement button exists only if social sign-in was active when the screen
		        // was built. It is created from the same SWF and placed inside the
		        // "achievementBtnLay" child.
		        MovieClip achievementBtnLay = _mc.getChildByName("achievementBtnLay") as MovieClip;
		        MovieClip achievementBtn = ResourceManager.getInstance().createResource("achievementBtn", PlayerProfileMain.m_swfPath);
		        achievementBtnLay.addChild(achievementBtn);
		        addButton(achievementBtn, _cbAchievementButton);
		    }
		}
		// 家族プロフィールだった場合
		else
		{
			// Only rows 0 and 1 carry data here. The buttons are hidden but not registered, so
			// _aButton stays empty for other users.
			ZnUtils.StopLabel( _mc, "others" );

			// パーティーステータスを表示しないようにする
			_mc.getChildByName( "partyStatusMc" ).visible = false;

			// 自己紹介テキストを上の座標にずらす
			ZnUtils.StopLabel( _mc.getChildByName( "introduceTextMc" ), "introduce_other" );

			// 名誉点.
			paramNameAry[ 1 ]	= GetMessage( 925 );
			numberAry[ 1 ]		= _playerProfile.m_honor.ToString();

			// Row 2 gets a separator even though its label and value stay empty.
			colonAry[ 0 ] = "：";
			colonAry[ 1 ] = "：";
			colonAry[ 2 ] = "：";

			// 称号変更.
			_mc.getChildByName( "syougouBtn" ).visible = false;
			// アイコン変更.
			_mc.getChildByName( "imageBtn" ).visible = false;
			// ジェム詳細.
			_mc.getChildByName( "jemBtn" ).visible = false;
			// アイテム所持リスト.
			_mc.getChildByName( "itemBtn" ).visible = false;
		}

		// パラメーターリストをセットする.
		TextControl.setText( mc.getChildByTree("profileTextMc1.textDt"), paramNameAry[ 0 ], false, true );
		// All seven rows are written in both branches. Rows a branch did not fill receive the
		// empty strings from the initial arrays.
		TextControl.setText( mc.getChildByTree("profileTextMc2.textDt"), paramNameAry[ 1 ], false, true );
		TextControl.setText( mc.getChildByTree("profileTextMc3.textDt"), paramNameAry[ 2 ], false, true );
		TextControl.setText( mc.getChildByTree("profileTextMc4.textDt"), paramNameAry[ 3 ], false, true );
		TextControl.setText( mc.getChildByTree("profileTextMc5.textDt"), paramNameAry[ 4 ], false, true );
		TextControl.setText( mc.getChildByTree("profileTextMc6.textDt"), paramNameAry[ 5 ], false, true );
		TextControl.setText( mc.getChildByTree("profileTextMc7.textDt"), paramNameAry[ 6 ], false, true );

		// パラメーターリストをセットする.
		TextControl.setText( mc.getChildByTree("colonMc1.textDt"), colonAry[ 0 ], false, true );
		TextControl.setText( mc.getChildByTree("colonMc2.textDt"), colonAry[ 1 ], false, true );
		TextControl.setText( mc.getChildByTree("colonMc3.textDt"), colonAry[ 2 ], false, true );
		TextControl.setText( mc.getChildByTree("colonMc4.textDt"), colonAry[ 3 ], false, true );
		TextControl.setText( mc.getChildByTree("colonMc5.textDt"), colonAry[ 4 ], false, true );
		TextControl.setText( mc.getChildByTree("colonMc6.textDt"), colonAry[ 5 ], false, true );
		TextControl.setText( mc.getChildByTree("colonMc7.textDt"), colonAry[ 6 ], false, true );

		// パラメーターナンバーリストをセットする.
		TextControl.setText( mc.getChildByTree("profileNumMc1.textDt"), numberAry[ 0 ], false, true );
		TextControl.setText( mc.getChildByTree("profileNumMc2.textDt"), numberAry[ 1 ], false, true );
		TextControl.setText( mc.getChildByTree("profileNumMc3.textDt"), numberAry[ 2 ], false, true );
		TextControl.setText( mc.getChildByTree("profileNumMc4.textDt"), numberAry[ 3 ], false, true );
		TextControl.setText( mc.getChildByTree("profileNumMc5.textDt"), numberAry[ 4 ], false, true );
		TextControl.setText( mc.getChildByTree("profileNumMc6.textDt"), numberAry[ 5 ], false, true );
		TextControl.setText( mc.getChildByTree("profileNumMc7.textDt"), numberAry[ 6 ], false, true );


        // The icon is loaded last, after every text field has been set.
        setCharacterIcon();
	}

	private int _calcCost()
	{
		// This totals m_cost over the logged-in user's monsters that have m_bCarriageParty set; an
		// empty list gives 0. For example, party costs 12 and 8 plus one off-party monster give
		// 20.
		int cost = 0;
		foreach (ProfileMonster monster in ProfileSystem.m_profileUser.m_aMonsterList )
		{
			if( ! monster.m_bCarriageParty)
			{
				continue;
			}
			cost += monster.m_cost;
		}
		return cost;
	}

    private void setCharacterIcon()
    {
		// An unknown icon id leaves any current icon in place. A known id releases the previous
		// loader first, so repeated updateIcon calls never stack two images.
		CharacterIconBase icon	= CharacterIconTable.GetCharacterIcon( _playerProfile.m_charaIconId );
		if( icon != null ){
			if( _charaIcon != null ){
				_charaIcon.release();
				_charaIcon	= null;
			}

			// The file path is the big-icon folder plus the table entry's file name. The loader is
			// added under the "charaIcon_L_Null" child clip.
			_charaIcon = new PngImageLoader( m_characterIconFilePath + icon.m_fileName, null);
			DisplayObjectContainer dispOC = _mc.getChildByName("charaIcon_L_Null") as DisplayObjectContainer;
			dispOC.addChild( _charaIcon);
		}
	}

    private void setTitle()
    {
		MovieClip	mc	= _mc;
		// Message 950 is shown when m_titleId is -1. Any other id is looked up in the title table
		// loaded by PlayerProfileManager.
		string title = MessageManager.getInstance().getMessage(950);

		if( _playerProfile.m_titleId != -1 ){
			// 称号ID.
			TitleInfo titleInfo = PlayerProfileManager.getInstance().getTitleInfoById(_playerProfile.m_titleId);
			title = titleInfo.m_title;
		}
		TextControl.setText( mc.getChildByTree("playerTitleMc.textDt"), title, false, true );
    }

    //-----------------------------
    // ボタン追加.
    //-----------------------------
    private void addButton(DisplayObject dispObj, ZnCallback.ButtonCallback callbackFunc) {
        // The button is registered globally and also kept in _aButton, which is the list Release
        // and _buttonEnable walk.
        ButtonBase buttonbase = new ButtonBase(dispObj, callbackFunc, null, null, null);
        ButtonManager.getInstance().addButton(buttonbase);
		_aButton.Add( buttonbase );
    }
    //-----------------------------
    private void _cbChangeIconButton( ButtonBase buttonbase, AsPoint pt ) {
		// Each of these callbacks only records its id. Acting on it is left to whoever polls
		// m_selectButtonId.
		_selectButton = BUTTON_ID_CHANGE_ICON;
    }
    //-----------------------------
    private void _cbChangeTitleButton( ButtonBase buttonbase, AsPoint pt ) {
		_selectButton = BUTTON_ID_CHANGE_TITLE;
    }
    //-----------------------------
    private void _cbChangeCarriageButton( ButtonBase buttonbase, AsPoint pt ) {
		_selectButton = BUTTON_ID_CARRIAGE;
    }
    //-----------------------------
    private void _cbChangeFormationButton( ButtonBase buttonbase, AsPoint pt ) {
		_selectButton = BUTTON_ID_FORMATION;
    }
    //-----------------------------
    private void _cbGemButton( ButtonBase buttonbase, AsPoint pt ) {
		_selectButton = BUTTON_ID_GEM_INFORMATION;
    }
    //-----------------------------
    private void _cbItemButton( ButtonBase buttonbase, AsPoint pt ) {
		_selectButton = BUTTON_ID_HOLD_ITEM_LIST;
    }
    //-----------------------------
    private void _cbMissionButton( ButtonBase buttonbase, AsPoint pt ) {
		_selectButton = BUTTON_ID_MISSION;
    }
    //-----------------------------
    private void _cbAchievementButton( ButtonBase buttonbase, AsPoint pt ) {
        // The pressed button is kept so that Control can hide it if sign-in is later lost.
        _achievementBtn = buttonbase;
        SocialWrapper.getInstance().showAchievements();
    }
    //-----------------------------
    private void _cbBlockButton( ButtonBase buttonbase, AsPoint pt ) {
        // ボタンを使用不可にして通信中に操作ができないようにする
        _buttonEnable( false );
    }

    //---------------------------
    public void updateIcon()
    {
        // This reloads the icon from the current m_charaIconId of the shared profile object.
        setCharacterIcon();
    }

	//---------------------------
    public void updateTitle()
    {
		// This rewrites the title text from the current m_titleId.
		setTitle();
    }

	//---------------------------
	public void updateIntroduction()
	{
		// This writes the profile's m_introduction into the "introduceTextMc" text field.
		TextControl.setText( _mc.getChildByTree( "introduceTextMc.textDt" ), _playerProfile.m_introduction, false, true );
	}
}
