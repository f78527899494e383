/*
 * Runs the briefing screen shown before a parade or event run as a phase machine: the constructor
 * preloads resources and enters loading, then the owner calls control() once per frame until it
 * returns false and reads the exit command and flags. _step changes the phase and runs that
 * phase's entry handler once, and control() runs the matching per-frame handler. The normal path
 * is loading, monster capacity check, equipment capacity check, intro animation, select, notice,
 * stamina check, optional server time check, done, out animation and end. The capacity and stamina
 * dialogs can branch into purchase phases that return to their check, or end the screen early with
 * a chosen exit command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin;
using pumpkin.display;
using pumpkin.text;


public class ParadeBriefing : EventDispatcherEx
{
	protected static AsPoint _CHAR_WND_POS = new AsPoint( AScomp.toFloat( CharaWnd.LARGE_R_CENTER_W ), AScomp.toFloat( 568 ) );	// キャラクターウィンドウの位置

	/// <summary>
	/// Current phase. It starts at 0 (_PHASE_NONE), so the constructor's first
	/// _step(_PHASE_LOADING) sees a change and runs the loading entry handler.
	/// </summary>
	private int		_phase			;
	private DisplayObjectContainer	_parent			;// 親DisplayObjectContainer
	private MovieClip		_baseMc			;
	private MovieClip		_mcMain			;
	private MovieClip		_mcBossEffect	;
	private MovieClip		_mcHuntEffect	;
	private MonsterImageIcon _imgWanted;
	private MovieClip		_mcDelivery		;
	private ItemIcon		_imgItem		;
	private ButtonBase		_btnYes			;// はいボタン
	private ButtonBase		_btnNo			;// いいえボタン
	private ButtonBase		_btnFormation	;// 隊列へ
	/// <summary>
	/// Decision flags. The button callbacks and _cbExitInfo set them, _controlSelect reads them,
	/// and _stepSelect clears them each time select is entered.
	/// </summary>
	private bool			_bYes			;
	private bool			_bDecided		;
	private bool			_bFormation		;
	private bool			_bCancel		;
	/// <summary>
	/// Set only when the server time check returns a non-zero result, so the owner can tell a
	/// rejected event start from an ordinary cancel.
	/// </summary>
	private bool			_bEventStartNg	= false;
	private ProfileBriefing	_profile		;
	/// <summary>
	/// Result read by the owner once isEnd() is true. It stays NEXT_NOT_SELECT unless a path sets
	/// CANCEL, NEXT_START or one of the redirect commands.
	/// </summary>
	private int				_exitCommand	= NEXT_NOT_SELECT;
	private AreaCampInfo	_campInfo		;
	/// <summary>
	/// Copied from the camp info board's exit callback and only exposed through m_bWingMode.
	/// </summary>
	private bool			_bWingMode		;
	/// <summary>
	/// Set once the hunt or delivery effect has started, so at most one of those two effects plays
	/// per screen.
	/// </summary>
	private bool			_bInfoBoardSet	= false;
	/// <summary>
	/// Text set through setNotice. When it is empty, the notice phase is skipped and the flow goes
	/// straight to the stamina check.
	/// </summary>
	private string			_noticeText		= string.Empty;
	/// <summary>
	/// Created lazily on the first non-empty notice and kept for later entries. control() ticks it
	/// every frame while it exists.
	/// </summary>
	private ParadeBriefingNotice _paradeBriefingNotice	= null;
	private AndroidBackKey	_backkey		;
	/// <summary>
	/// The constructor sets it to true. When the owner sets it to false and the run is starting,
	/// _stepOut skips the out animation.
	/// </summary>
	private bool			_bSuccesClose	;

	private AccelerateOnOffSwitch	_accelerateOnOffSwitch;

	/// <summary>
	/// These three helpers are created in _init, so they are null during the loading and capacity
	/// phases. _exitCancel depends on that for _paradeRuleInOut.
	/// </summary>
	private ParadeRuleInOut _paradeRuleInOut;

	protected SlayerMonsterIconView _slayerView;

	/// <summary>
	/// Capacity dialogs and purchase flows. Each one exists only while its phase runs and is
	/// released and nulled when that phase ends.
	/// </summary>
	private HasMonsterFullWindow		_monsterFullWindow		;
	private WindowYesNoWindow			_windowEquipBuff		;
	private GemRequestExtend			_addCarriage			;
	private GemRequestExtend			_addEquip				;
	private GemRequestStaminaRecover	_staminaRecover			;
	private WindowYesNoWindow			_commonWindow			;

	// Label
	private const string _LABEL_IN		= "in"		;
	/// <summary>
	/// Frame labels on the briefing timelines. The control handlers compare the current frame label
	/// with these to know when an animation has reached a point.
	/// </summary>
	private const string _LABEL_STAY	= "stay"	;
	private const string _LABEL_SHAKE	= "shake"	;
	private const string _LABEL_PAUSE	= "pause"	;
	private const string _LABEL_SHAKE2	= "shake2"	;
	private const string _LABEL_PAUSE2	= "pause2"	;
	private const string _LABEL_OUT		= "out"		;
	private const string _LABEL_END		= "end"		;

	// Phase
	private const int _PHASE_NONE			=  0;
	/// <summary>
	/// Phase values are not contiguous. _step and control dispatch on the exact value, and a value
	/// without a case does nothing in either method, so control() keeps returning true.
	/// </summary>
	private const int _PHASE_LOADING		=  1;
	private const int _PHASE_MONSTERBUFF	=  2;
	private const int _PHASE_EQUIPBUFF		=  3;
	private const int _PHASE_IN				=  4;
	private const int _PHASE_SELECT			=  5;	// ここでカーソル入力待ち
	private const int _PHASE_STAMINA		=  6;
	private const int _PHASE_DONE			=  7;	// 決定
	private const int _PHASE_OUT			=  8;
	private const int _PHASE_ADD_CARRIAGE	=  9;
	private const int _PHASE_ADD_EQUIP_BOX	= 10;
	private const int _PHASE_HEAL_STAMINA	= 11;
	private const int _PHASE_NOTICE_MESSAGE	= 20;
	private const int _PHASE_CHECK_TIME		= 40;	// イベントパレードのとき、開始時間を過ぎていたらここに
	private const int _PHASE_END			= 50;	// ここで終わり

	public const int TYPE_PARADE = 0;
	public const int TYPE_EVENT = 1;

	/// <summary>
	/// Exit commands for the owner. NEXT_START means go to the run, CANCEL means back out, and the
	/// others redirect to another screen.
	/// </summary>
	public const int NEXT_NOT_SELECT = 0;
	public const int NEXT_START = 1;
	public const int NEXT_STNTH_MONS = 2;
	public const int NEXT_STNTH_EQUIP = 3;
	public const int NEXT_FAREWELL = 4;
	public const int NEXT_FORMATION = 5;
	public const int CANCEL = 10;
	// 終了コマンドの遷移先（AreaMap）
	public const int COMMAND_VILLAGE = NEXT_FAREWELL;
	/// <summary>
	/// The COMMAND aliases share their values with NEXT_* constants; for example COMMAND_VILLAGE
	/// and NEXT_FAREWELL are both 4. Checking either name gives the same result.
	/// </summary>
	public const int COMMAND_GACHA = NEXT_STNTH_MONS;
	public const int COMMAND_TICKET = NEXT_STNTH_EQUIP;
	public const int COMMAND_STATUS = NEXT_FORMATION;

	// パブリックプロパティ
	public bool m_bFormation
	{
		get { return _bFormation; }
	}

	public bool m_bCancel
	{
		get { return _bCancel; }
	}

	public bool m_bEventStartNg
	{
		get { return _bEventStartNg; }
	}

	public int m_exitCommand
	{
		get { return _exitCommand; }
	}

	public bool m_bWingMode
	{
		get { return _bWingMode; }
	}

	public bool m_bSuccesClose
	{
		get { return _bSuccesClose; }
		set { _bSuccesClose = value; }
	}

	/**
	 * コンストラクタ
	 */
	public ParadeBriefing( DisplayObjectContainer parent, ProfileBriefing profile, AreaCampInfo campInfo=null )
	{
		// Resets every flag, then preloads the battle files. It ends by stepping into loading,
		// which starts the window's own asset loads; nothing is drawn until _stepIn.
		_parent = parent;
		_profile = profile;
		_campInfo = campInfo;
		_bYes = false;
		_bDecided = false;
		_bInfoBoardSet = false;
		_bEventStartNg = false;
		_exitCommand = NEXT_NOT_SELECT;
		_bSuccesClose = true;
		_noticeText = string.Empty;
		_paradeBriefingNotice = null;

		// リソースプリロード
		ResourceManager.getInstance().preloadArray( new ArrayList(BattleBase.m_aPreloadFileName) );

		// スタート
		_step(_PHASE_LOADING);
	}

	/**
	 * 使用するサウンドリソース
	 */
	public static List<int> getSoundResourceList()
	{
		// These are the sound effect ids this class plays: 55 when select is first entered and 46
		// for the boss, hunt and delivery effects.
		return new List<int>() { 55, 46 };
	}

	/**
	 * 解放
	 */
	public override void release()
	{
		// Each member is null-checked, released and then nulled, so a second call skips anything
		// already released. Buttons are unregistered through ButtonManager rather than released
		// directly.
		if ( _accelerateOnOffSwitch != null ) _accelerateOnOffSwitch.release();
		_accelerateOnOffSwitch = null;

		if ( _paradeRuleInOut != null ) _paradeRuleInOut.release();
		_paradeRuleInOut = null;

		if ( _slayerView != null ) _slayerView.release();
		_slayerView = null;

		if( _baseMc != null && _baseMc.parent != null ) _baseMc.parent.removeChild( _baseMc );
		_baseMc = null;
		
		if ( _paradeBriefingNotice != null ) _paradeBriefingNotice.release();
		_paradeBriefingNotice = null;

		if ( _backkey != null ) _backkey.release();
		_backkey = null;

		_releaseCampInfo();

		if ( _imgWanted != null ) _imgWanted.release();
		_imgWanted = null;

		if ( _btnYes != null ) ButtonManager.getInstance().delButton( _btnYes, true );
		_btnYes = null;

		if ( _btnNo != null ) ButtonManager.getInstance().delButton( _btnNo, true );
		_btnNo = null;

		if ( _btnFormation != null ) ButtonManager.getInstance().delButton( _btnFormation, true );
		_btnFormation = null;

		if ( _monsterFullWindow != null ) { _monsterFullWindow.release(); _monsterFullWindow = null; }
		if ( _windowEquipBuff != null ) { _windowEquipBuff.release(); _windowEquipBuff = null; }
		if ( _addCarriage != null ) { _addCarriage.release(); _addCarriage = null; }
		if ( _addEquip != null ) { _addEquip.release(); _addEquip = null; }
		if ( _staminaRecover != null ) { _staminaRecover.release(); _staminaRecover = null; }

		_mcBossEffect = null;
		_mcHuntEffect = null;
		_mcDelivery = null;

		if ( _imgItem != null ) _imgItem.Release();
		_imgItem = null;

		_mcMain = null;

		base.release();
	}

	/// <summary>
	/// Shared by release and _cbExitInfo. Nulling the field after infoEnd means infoEnd runs at
	/// most once.
	/// </summary>
	private void _releaseCampInfo()
	{
		if ( _campInfo != null ) _campInfo.infoEnd();
		_campInfo = null;
	}

	/**
	 * パレード画面終わり？
	 */
	public bool isEnd()
	{
		// True once _PHASE_END is reached. That is also the point where control() starts returning
		// false.
		return ( _phase == _PHASE_END );
	}

	/// <summary>
	/// During the two capacity phases the window has not been built yet, so _paradeRuleInOut is
	/// null and the screen ends at once. In later phases the rule panel animates out and the flow
	/// goes through done and out.
	/// </summary>
	private void _exitCancel()
	{
		_exitCommand = CANCEL;

		_bCancel = true;

		if ( _phase == _PHASE_MONSTERBUFF || _phase == _PHASE_EQUIPBUFF )
		{
			_step( _PHASE_END );
		}
		else
		{
			_paradeRuleInOut.startOut();
			_step( _PHASE_DONE );
		}
	}

	/// <summary>
	/// Splits rank into a tier and a star count within that tier. For rank 23, layar = 22/10 = 2
	/// and lank = 23-20 = 3. For rank 10, layar = 0 and lank = 10. For rank 120, layar = 11 is
	/// clamped to 10 and lank = 10. Integer division truncates toward zero, so rank 0 gives layar 0
	/// and lank 0.
	/// </summary>
	public static void setLevelStar( MovieClip mc, int rank )
	{
		int layar = ( ( rank - 1 ) / 10  );
		int lank = rank - layar * 10; 

		lank = ZnUtils.max( ZnUtils.min( lank, 10 ), 0 );
		layar = ZnUtils.max( ZnUtils.min( layar, 10 ), 0 );
		
		// Stops starMc on the numeric frame lank. The tier clip is optional and is labelled by
		// name, for example "star2".
		ZnUtils.StopLabel( mc.getChildByTree( "starMc" ), lank );		
		if( mc.getChildByTree( "starMc.allPowStarXMc" ) != null )
		{
			ZnUtils.StopLabel( mc.getChildByTree( "starMc.allPowStarXMc" ), "star" + layar );
		}
	}

	/**
	 * 隊列画面へ
	 */
	private void _exitFormation()
	{
		// Stores the profile, the user's target base id and the notice text in ProfileSystem
		// before ending with NEXT_FORMATION. This skips the done and out phases.
		ProfileSystem.getInstance().setParadeBriefingData( _profile, ProfileSystem.m_profileUser.m_toBaseId, _noticeText );

		_exitCommand = NEXT_FORMATION;
		_step( _PHASE_END );
	}

	/**
	 * ステップ切り替え
	 */
	private void _step( int phase )
	{
		// Ignores a request for the phase already active, so entry handlers never rerun. An entry
		// handler may call _step again inside this call; for example, with no capacity problems,
		// loading finishing runs the monster check, the equipment check and _stepIn in one frame.
		if ( _phase != phase )
		{
			_phase = phase;

			switch( phase )
			{
				case _PHASE_LOADING:		_stepLoading();			break;

				case _PHASE_MONSTERBUFF:	_stepMonsterBuff();		break;
				case _PHASE_EQUIPBUFF:		_stepEquipBuff();		break;

				case _PHASE_IN:				_stepIn();				break;
				case _PHASE_SELECT:			_stepSelect();			break;
				case _PHASE_STAMINA:		_stepStamina();			break;
				case _PHASE_DONE:			_stepDone();			break;
				case _PHASE_OUT:			_stepOut();				break;
				case _PHASE_ADD_CARRIAGE:	_stepAddCarriage();		break;
				case _PHASE_ADD_EQUIP_BOX:	_stepAddEquipBox();		break;
				case _PHASE_HEAL_STAMINA:	_stepHealStamina();		break;
				case _PHASE_NOTICE_MESSAGE:	_stepNoticeMessage();	break;
				case _PHASE_CHECK_TIME:		_stepCheckTime();		break;
				case _PHASE_END:			_stepEnd();				break;
			}
		}
	}

	/**
	 * 毎フレーム更新
	 */
	public bool control()
	{
		// Runs only the handler for the current phase. After _PHASE_END it returns false before
		// ticking the notice, which signals the owner to stop calling.
		switch( _phase )
		{
			case _PHASE_LOADING:		_controlLoading();			break;

			case _PHASE_MONSTERBUFF:	_controlMonsterBuff();		break;
			case _PHASE_EQUIPBUFF:		_controlEquipBuff();		break;

			case _PHASE_IN:				_controlIn();				break;
			case _PHASE_SELECT:			_controlSelect();			break;
			case _PHASE_STAMINA:		_controlStamina();			break;
			case _PHASE_DONE:			_controlDone();				break;
			case _PHASE_OUT:			_controlOut();				break;
			case _PHASE_ADD_CARRIAGE:	_controlAddCarriage();		break;
			case _PHASE_ADD_EQUIP_BOX:	_controlAddEquipBox();		break;
			case _PHASE_HEAL_STAMINA:	_controlHealStamina();		break;
			case _PHASE_NOTICE_MESSAGE:	_controlNoticeMessage();	break;
			case _PHASE_CHECK_TIME:		_controlCheckTime();		break;

			case _PHASE_END:			return false;	// 終わり
		}

		if ( _paradeBriefingNotice != null ) _paradeBriefingNotice.control();

		return true;
	}

	/**
	 * ロード開始
	 */
	private void _stepLoading()
	{
		// Queues two asset files without waiting. _controlLoading then polls the resource manager
		// every frame.
		ResourceManager.getInstance().load( "Event/Chr/Hand.swf", null, null, false );
		ResourceManager.getInstance().load( "UserInterface/UI_BriefingWindow.swf", null, null, false );
	}

	/**
	 * ロード中
	 */
	private void _controlLoading()
	{
		// Advances only once the resource manager reports loading done. _init reads
		// UI_BriefingWindow.swf, so it must not run earlier.
		if ( ResourceManager.getInstance().isLoaded( string.Empty ) )
		{
			// ロードし終わったらここへ
			_step( _PHASE_MONSTERBUFF );
		}
	}

	/// <summary>
	/// When the monster box is full, the popup's callback decides the next phase and
	/// _controlMonsterBuff does nothing meanwhile. Otherwise the flow falls straight through to the
	/// equipment check in the same call.
	/// </summary>
	private void _stepMonsterBuff()
	{
		if ( HasMonsterFullWindow.isMonsterFull() )
		{
			_monsterFullWindow = new HasMonsterFullWindow( _cbCloseBoxFullPopup, MessageManager.getInstance().getMessage( 1871 ) );
		}
		else
		{
			_step( _PHASE_EQUIPBUFF );
		}
	}

	/**
	 * 毎フレーム更新
	 */
	private void _controlMonsterBuff()
	{
	}

	/// <summary>
	/// The flags are tested in a fixed priority: extend, then synthesize, then sell, then close. If
	/// none is set, the popup is still released but the phase stays at monster buff.
	/// </summary>
	private void _cbCloseBoxFullPopup ( bool wasExtendBox, bool wasSynthe, bool wasSell, bool wasClose )
	{
		_monsterFullWindow.release();
		_monsterFullWindow = null;

		if ( wasExtendBox )
		{
			// Buying more space goes through the carriage phase, which steps back to
			// _PHASE_MONSTERBUFF so the fullness check runs again.
			_step( _PHASE_ADD_CARRIAGE );
		}
		else if ( wasSynthe )
		{
			_exitCommand = NEXT_STNTH_MONS;
			_step( _PHASE_END );
		}
		else if ( wasSell )
		{
			_exitCommand = NEXT_FAREWELL;
			_step( _PHASE_END );
		}
		else if ( wasClose )
		{
			_exitCancel();
		}
	}

	/**
	 * パレード武具容量チェック開始
	 */
	private void _stepEquipBuff()
	{
		// Only a strict excess opens the dialog: 101 items with a maximum of 100 does, 100 with
		// 100 does not. The layout has three choices or two depending on _isMimic, and
		// _cbClosedEquipBuff maps the choices to match.
		if ( ProfileSystem.m_profileUser.m_aEquipItem.Count > ProfileSystem.m_profileUser.m_equipMax )
		{
			WindowYesNoWindowConfig data = new WindowYesNoWindowConfig();
			data.addTitle( 2088 );
			data.addClosedCallback( _cbClosedEquipBuff );

			if ( _isMimic() )
			{
				data.addTexts( new string[] { MessageManager.getInstance().getMessage(2089) } );
				data.add3ChoiceButton( 1971, 701, 10 );
			}
			else
			{
				data.addTexts( new string[] { MessageManager.getInstance().getMessage(2090) } );
				data.add2ChoiceButton( 10, 701 );
			}

			_windowEquipBuff = new WindowYesNoWindow( data );
		}
		else
		{
			_step( _PHASE_IN );
		}
	}

	/**
	 * 毎フレーム更新
	 */
	private void _controlEquipBuff()
	{
	}

	/**
	 * ストレージのときに”Mimic”という名称になっているため、それを判定する
	 */
	private bool _isMimic()
	{
		// True when system switch 1 is off. It selects both the dialog layout and the choice
		// mapping in _cbClosedEquipBuff.
		return ( ! ProfileSystem.getInstance().isSystemSwitch( 1 ) );
	}

	/**
	 * 容量ウィンドウで選択された
	 */
	private void _cbClosedEquipBuff( WindowYesNoWindow window )
	{
		// Choice letters mean different actions in the two layouts: in the three-button form B
		// extends and C backs out, while in the two-button form B extends and A backs out.
		if ( _isMimic() )
		{
			if ( window.m_bWasChoiceA )
			{
				// A: だまして進む
				_exitCommand = NEXT_STNTH_EQUIP;
				_step( _PHASE_END );
			}
			else if ( window.m_bWasChoiceB )
			{
				// B: 拡張してみる
				_step( _PHASE_ADD_EQUIP_BOX );
			}
			else if ( window.m_bWasChoiceC )
			{
				// C: 戻る
				_exitCancel();
			}
		}
		else
		{
			if ( window.m_bWasChoiceB )
			{
				// 拡張してみる
				_step( _PHASE_ADD_EQUIP_BOX );
			}
			else if ( window.m_bWasChoiceA )
			{
				// 戻る
				_exitCancel();
			}
		}
	}

	/// <summary>
	/// Builds the whole window from the loaded swf and wires its buttons. It is called once from
	/// _stepIn, after loading, and leaves every button disabled until select.
	/// </summary>
	private void _init()
	{
		_baseMc			= ResourceManager.getInstance().createResource( "BriefingWindowMc", "UserInterface/UI_BriefingWindow.swf" );
		_parent.addChild( _baseMc );

		_mcBossEffect	= _baseMc.getChildByName( "enemyEffecMc" ) as MovieClip;
		_mcHuntEffect	= _baseMc.getChildByName( "questEffecMc" ) as MovieClip;
		_mcDelivery		= _baseMc.getChildByName( "questItemMc" ) as MovieClip;

		_mcMain			= _baseMc.getChildByTree( "windowSetMc" ) as MovieClip;

		// タイトル
		TextControl.setText( _mcMain.getChildByTree( "titleBarAnimMc.titleBarMc.titleMc.textDt" ), _profile.m_title, false, true, null );

		// レベル・名称
		MovieClip levelMc = _mcMain.getChildByTree( "textBardAnimMc.textBard1Mc.levelMc" ) as MovieClip;
		MovieClip bgMc = _mcMain.getChildByTree( "bgGraMc" ) as MovieClip;

		ZnUtils.StopLabel( levelMc, _profile.m_type == TYPE_PARADE ? "parade" : "event" );

		// Parade briefings show level stars and may start the camp info board. Event briefings
		// show the event name, switch the background and hide both monster layers.
		switch ( _profile.m_type )
		{
			case TYPE_PARADE:
			{
				setLevelStar( levelMc, _profile.m_level );
				TextControl.setIdText( levelMc.getChildByTree( "titleMc.textDt" ) as TextField,  1847/* 乱獲難易度 */, false, true );	// 乱獲レベル

				if ( _campInfo != null ) _campInfo.infoStart( _mcMain.getChildByName( "InfoboardAnimMc" ) as DisplayObjectContainer, AreaCampInfo.TYPE_BRIEFING, _cbExitInfo, false, true );
			}
			break;

			case TYPE_EVENT:
			{
				// Assumes that a TYPE_EVENT profile is a ProfileEventBriefing, since eventProfile
				// is used without a null check.
				ProfileEventBriefing eventProfile = _profile as ProfileEventBriefing;
				TextControl.setText( levelMc.getChildByTree( "levelMc.levelDt" ) as TextField, eventProfile.m_name, false, true, null );	// イベント名

				if ( _profile.m_bossData != null )
				{
					_mcMain.getChildByName( "textBardAnimMc" ).visible = false;
				}
				
				ZnUtils.StopLabel( bgMc, "event" );

				_mcMain.getChildByTree( "monter_b" ).visible = false;
				_mcMain.getChildByTree( "monter_f" ).visible = false;
			}
			break;
		}

		// Wave回数
		string textStr = MessageManager.getInstance().getMessage( 1886 );	// Wave
		// Appends the wave count converted to full-width digits, so 3 is shown as "３".
		textStr += ZnUtils.str2zenkaku( _profile.m_waveNum.ToString() );
		TextControl.setText( _mcMain.getChildByTree( "textBardAnimMc.textBard2Mc.textMc.textDt" ) as TextField, textStr, false, true, null );
		
		// とっても強い中ボス
		bool bBoss = false;
		// The boss, hunt and delivery panels are exclusive, and bBoss enforces it: a boss hides
		// hunt and delivery, and a hunt hides delivery.
		if ( _profile.m_bossData != null )
		{
			// やばいボス！
			BriefingBossData bossData = _profile.m_bossData;

			TextControl.setIdText( _mcMain.getChildByTree( "textBardMc.textBard1Mc.levelMc.levelDt" ) as TextField, 1848, false, true );	// 変異種レベル

			TextControl.setText( _mcMain.getChildByTree( "textBardMc.textBard2Mc.textMc.textDt" ) as TextField, bossData.m_bossName, false, true, null );	// ボス名

			bBoss = true;
		}

		// ターゲットモンスターレア討伐
		if ( _profile.m_huntData != null && ! bBoss )
		{
			BriefingHuntData huntData = _profile.m_huntData;

			MovieClip mcImage = _mcMain.getChildByTree( "wantedMonsAnimMc.wantedMonsMc.monsnull" ) as MovieClip;

			DisplayObjectContainer guideMc = mcImage.getChildByName( "guideMc" ) as DisplayObjectContainer;
			// The guide placeholder's width sets the icon size, then the placeholder is hidden so
			// only the icon shows.
			int iconWidth = (int)guideMc.width;
			guideMc.visible = false;

			_imgWanted = new MonsterImageIcon( huntData.m_monsId );
			_imgWanted.m_bFlipX = true;
			_imgWanted.setIconCenter();
			_imgWanted.setIconSize( iconWidth );
			_imgWanted.setParent( mcImage );

			TextControl.setText( _mcMain.getChildByTree( "wantedMonsAnimMc.wantedMonsMc.numMc.numDt" ) as TextField, Printf.printf( MessageManager.getInstance().getMessage( 1867 ), huntData.m_huntCount, huntData.m_huntMax ), false, true, null );	// Count/Max

			bBoss = true;
		}

		// 納品お題
		if ( _profile.m_DeliveryHunt != null && ! bBoss )
		{
			// Looks up the drop item's data to get its icon spec and display name, and places the
			// icon in the same slot the hunt icon would use.
			ProfileItemData itemData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( _profile.m_DeliveryHunt.m_dropItem );
			_imgItem = new ItemIcon( itemData.m_spec );

			MovieClip mcImage = _mcMain.getChildByTree( "wantedMonsAnimMc.wantedMonsMc.monsnull" ) as MovieClip;
			mcImage.addChild( _imgItem );
			TextControl.setText( _mcMain.getChildByTree( "wantedMonsAnimMc.wantedMonsMc.numMc.numDt" ) as TextField, itemData.m_name, false, true, null );	// アイテム名

			DisplayObjectContainer guideMc = mcImage.getChildByName( "guideMc" ) as DisplayObjectContainer;
			guideMc.visible = false;

			bBoss = true;
		}

		MovieClip titleBarMc = _mcMain.getChildByTree( "titleBarAnimMc.titleBarMc" ) as MovieClip;
		
		MovieClip exptNotseMc = titleBarMc.getChildByName( "expNotesMc" ) as MovieClip;
		// The note text is shown only for event kind 5. For event briefings with healing disabled,
		// the block below makes it visible again and replaces its text.
		if ( _profile.m_eventKind == 5 )
		{
			TextControl.setIdText( exptNotseMc.getChildByTree( "textMc.textDt" ) as TextField, 1859, false, true );
		}
		else
		{
			exptNotseMc.visible = false;
		}

		// チーム表示
		DisplayObject mcTeamSPIcon = ((DisplayObjectContainer)_baseMc).getChildByTree( "windowSetMc.titleBarAnimMc.titleBarMc.teamSPIconMc" );
		mcTeamSPIcon.visible = false;

		if ( _profile is ProfileEventBriefing )
		{
			ProfileEventBriefing eventBriefingProfile = _profile as ProfileEventBriefing;

			// コメント
			if ( eventBriefingProfile.m_partyComment != string.Empty || eventBriefingProfile.m_enemyComment != string.Empty )
			{
				MovieClip captionSetMc = titleBarMc.getChildByTree( "captionSetMc" ) as MovieClip;

				ZnUtils.StopLabel( titleBarMc, "captionON" );
				// When both comments are present, both captions are shown. Otherwise one caption
				// is shown, preferring the party comment with its blue tag over the enemy comment
				// with its red tag.
				if ( eventBriefingProfile.m_partyComment != string.Empty && eventBriefingProfile.m_enemyComment != string.Empty )
				{
					ZnUtils.StopLabel( captionSetMc, "two" );

					_setCommnet( captionSetMc.getChildByName( "caption2Mc" ) as MovieClip, TextControl.createColorTag( 0x00aaff ) + MessageManager.getInstance().getMessage( 1869/*Avatar*/ ), eventBriefingProfile.m_partyComment );

					_setCommnet( captionSetMc.getChildByName( "caption1Mc" ) as MovieClip, TextControl.createColorTag( 0xff0000 ) + MessageManager.getInstance().getMessage( 1868/*変異種*/ ), eventBriefingProfile.m_enemyComment );
				}
				else
				{
					ZnUtils.StopLabel( captionSetMc, "one" );

					string comment = eventBriefingProfile.m_partyComment != string.Empty ? eventBriefingProfile.m_partyComment : eventBriefingProfile.m_enemyComment;
					uint color = (uint) ( eventBriefingProfile.m_partyComment != string.Empty ? 0x00aaff : 0xff0000 );
					int title = eventBriefingProfile.m_partyComment != string.Empty ? (int)1869/*Avatar*/ : (int)1868/*変異種*/;

					_setCommnet( captionSetMc.getChildByName( "caption1Mc" ) as MovieClip, TextControl.createColorTag( color ) + MessageManager.getInstance().getMessage( title ), comment );
				}
			}

			// 回復タスク表示
			if ( ! eventBriefingProfile.m_bUseHeal )
			{
				exptNotseMc.visible = true;
				TextControl.setIdText( exptNotseMc.getChildByTree( "textMc.textDt" ) as TextField, 1870, false, true );
			}

			// The team icon, hidden above for every profile, is shown only when the event has at
			// least one team effect text.
			mcTeamSPIcon.visible = ( 0 < eventBriefingProfile.m_teamEffectTextList.Count );
		}
		
		// YESボタン
		TextControl.setIdText( _baseMc.getChildByTree( "windowSetMc.YesBtn.textMc.textDt" ), 1865, false, true );
		_btnYes = ButtonManager.getInstance().createButton( _baseMc.getChildByTree( "windowSetMc.YesBtn" ), _cbBtnYes, null, null );

		// NOボタン
		TextControl.setIdText( _baseMc.getChildByTree( "windowSetMc.noBtn.textMc.textDt" ), 12/* 戻る */, false, true );
		_btnNo = ButtonManager.getInstance().createButton( _baseMc.getChildByTree( "windowSetMc.noBtn" ), _cbBtnNo, null, null );

		// Formationへボタン
		MovieClip mcFormationBtn = _baseMc.getChildByTree( "windowSetMc.formationBtnMc" ) as MovieClip;
		mcFormationBtn.visible = false;
		// The formation button is created only when system switch 5 is off. Otherwise
		// _btnFormation stays null, which is why _enableButton and release null-check it.
		if ( ! ProfileSystem.getInstance().isSystemSwitch( 5 ) )
		{
			mcFormationBtn.visible = true;
			TextControl.setIdText( _baseMc.getChildByTree( "windowSetMc.formationBtnMc.textMc.textDt" ), 152/*隊列へ*/, false, true );
			_btnFormation = ButtonManager.getInstance().createButton( _baseMc.getChildByTree( "windowSetMc.formationBtnMc" ), _cbFormation, null, null );
		}
		
		// The Android back key is bound to the No button, so pressing back takes the same cancel
		// path as tapping it.
		_backkey = new AndroidBackKey( this, 0 );
		_backkey.addBackKeyButton( _btnNo );

		_paradeRuleInOut = new ParadeRuleInOut( _baseMc.getChildByTree( "parardeRuleMc" ) as MovieClip, _profile.m_paradeRule );
		_slayerView = new SlayerMonsterIconView( _baseMc.getChildByTree( "windowSetMc.bonusMonsterMc" ) as MovieClip, _profile.m_slayerMonster );
		_accelerateOnOffSwitch = new AccelerateOnOffSwitch( _baseMc.getChildByTree ( "windowSetMc.speedUpBtn" ) as MovieClip );

		// ボタンを使用不可に設定
		_enableButton( false );
	}

	/// <summary>
	/// Replaces each "[br]" marker with a full-width space before the text is set, so line breaks
	/// become spaces in the caption.
	/// </summary>
	private void _setCommnet( MovieClip mc, string title, string comment )
	{
		comment = comment.Replace( "[br]", "　" );
		
		TextControl.setText( mc.getChildByTree( "titleMc.textDt" ), title, false, true, null );
		TextControl.setText( mc.getChildByTree( "text1Mc.textDt" ), comment, false, true, null );
	}

	/**
	 * コールバック関数
	 */
	private void _cbExitInfo( bool b )
	{
		// Treated as a decision with neither yes nor formation set, so if select is active,
		// _controlSelect takes the cancel path. The info board is ended here as well.
		_bWingMode = b;
		_enableButton( false );
		_bDecided = true;
		_releaseCampInfo();
	}

	/**
	 * 入場開始
	 */
	private void _stepIn()
	{
		// Builds the UI first because the in animation plays on _baseMc, which _init creates.
		_init();
		
		ZnUtils.playLabel( _baseMc, _LABEL_IN );

		_paradeRuleInOut.startIn();
	}

	/**
	 * InからStayまで待つ
	 */
	private void _controlIn()
	{
		// The window is ready for input once its timeline reaches the "stay" label.
		if ( AScomp.currentFrameLabel( _baseMc ) == _LABEL_STAY )
		{
			_step( _PHASE_SELECT );
		}
	}

	/// <summary>
	/// Select is entered after the intro, and again after a declined stamina prompt, a finished
	/// stamina recovery or a cancelled notice. On those later entries _bDecided is still true, so
	/// the intro animation and sound play only the first time.
	/// </summary>
	private void _stepSelect()
	{
		// まだ連発押しの可能性があるので
		if ( ! _bDecided )
		{
			ZnUtils.playLabel( _mcMain, _LABEL_IN );
			ZnUtils.playLabel( _mcMain.getChildByTree( "titleBarAnimMc" ), _LABEL_IN );
			AsSoundManager.getInstance().playSe( 55, 1.0f, 2, 0 );
		}

		_bDecided = false;
		_bYes = false;
		_bFormation = false;

		// ボタンを使用可能に設定
		_enableButton( true );
	}

	/**
	 * 毎フレーム動作
	 */
	private void _controlSelect()
	{
		// Each effect fires when the base is at "stay", the title bar at "end" and the effect clip
		// at "stop". Playing the effect moves its clip off "stop", so it does not fire again every
		// frame. The boss effect only applies to parade briefings.
		if ( _profile.m_type == TYPE_PARADE && _profile.m_bossData != null 
			&& AScomp.currentFrameLabel( _baseMc ) == _LABEL_STAY
			&& AScomp.currentFrameLabel( _mcMain.getChildByTree( "titleBarAnimMc" ) ) == _LABEL_END 
			&& AScomp.currentFrameLabel( _mcBossEffect ) == "stop" )
		{
			// ボス
			ZnUtils.playLabel( _mcBossEffect, _LABEL_IN );
			ZnUtils.playLabel( _baseMc, _LABEL_SHAKE );
			ZnUtils.playLabel( _mcMain.getChildByName( "textBardAnimMc" ), _LABEL_IN );	// 変異種OPTIONテキストバー
			AsSoundManager.getInstance().playSe( 46, 1.0f, 2, 0 );
		}
		// Hunt is checked before delivery, and both set _bInfoBoardSet, so only one of them can
		// play.
		if ( _profile.m_huntData != null && _bInfoBoardSet == false 
			&& AScomp.currentFrameLabel( _baseMc ) == _LABEL_STAY 
			&& AScomp.currentFrameLabel( _mcMain.getChildByTree( "titleBarAnimMc" ) ) == _LABEL_END 
			&& AScomp.currentFrameLabel( _mcHuntEffect ) == "stop" )
		{
			// レア狩猟
			ZnUtils.playLabel( _mcHuntEffect, _LABEL_IN );
			ZnUtils.playLabel( _baseMc, _LABEL_SHAKE2 );
			ZnUtils.playLabel( _mcMain.getChildByName( "wantedMonsAnimMc" ), _LABEL_IN );
			AsSoundManager.getInstance().playSe( 46, 1.0f, 2, 0 );
			_bInfoBoardSet = true;
		}
		if ( _profile.m_DeliveryHunt != null && _bInfoBoardSet == false 
			&& AScomp.currentFrameLabel( _baseMc ) == _LABEL_STAY 
			&& AScomp.currentFrameLabel( _mcMain.getChildByTree( "titleBarAnimMc" ) ) == _LABEL_END 
			&& AScomp.currentFrameLabel( _mcDelivery ) == "stop" )
		{
			// 納品
			ZnUtils.playLabel( _mcDelivery, _LABEL_IN );
			ZnUtils.playLabel( _baseMc, _LABEL_SHAKE2 );
			ZnUtils.playLabel( _mcMain.getChildByName( "wantedMonsAnimMc" ), _LABEL_IN );
			AsSoundManager.getInstance().playSe( 46, 1.0f, 2, 0 );
			_bInfoBoardSet = true;
		}

		// Decisions are acted on here rather than in the button callbacks, so phase changes happen
		// during control() and not inside button handling.
		if ( _bDecided )
		{
			// 決定押したら次のフェーズに行く
			if ( _bYes )
			{
				_step( _PHASE_NOTICE_MESSAGE );
			}
			else if ( _bFormation )
			{
				_exitFormation();
			}
			else
			{
				_exitCancel();
			}
		}
	}

	/// <summary>
	/// Shown when the user's move points are below the run's stamina cost. The callback chooses
	/// between recovery and going back to select.
	/// </summary>
	private void _stepStamina()
	{
		_commonWindow = new WindowYesNoWindow(
			new WindowYesNoWindowConfig()
				.addTitle( 1855 )
				.addTexts( new int[]{ 1856 } )
				.addYesNoButton( 1860, 1861 )
				.addClosedCallback( _cbNoStamina )
		);
	}

	private void _controlStamina()
	{
		_commonWindow.control();
	}

	/**
	 * 疲労警告で選ぶ
	 */
	private void _cbNoStamina( WindowYesNoWindow window )
	{
		// The result is read from _commonWindow rather than the window parameter. The window is
		// released after _step because neither target phase uses it.
		if ( _commonWindow.m_bWasYes )
		{
			// 受ける
			_step( _PHASE_HEAL_STAMINA );
		}
		else
		{
			// 受けない
			_step( _PHASE_SELECT );
		}

		_commonWindow.release();
		_commonWindow = null;
	}

	/// <summary>
	/// Stores this profile as the user's current briefing. Both a confirmed start and a cancel
	/// after the window is built come through here.
	/// </summary>
	private void _stepDone()
	{
		ProfileSystem.m_profileUser.m_briefing = _profile;
	}

	/// <summary>
	/// Done lasts a single frame and always leads to the out phase.
	/// </summary>
	private void _controlDone()
	{
		_step( _PHASE_OUT );
	}

	private void _stepOut()
	{
		_enableButton( false );

		// イベントパレードに失敗して、クローズボタンが有効でなかったら直接終了
		if ( _exitCommand == NEXT_START && ! _bSuccesClose )
		{
			// Leaves no out animation when a run is starting and the owner has disabled the close.
			_step( _PHASE_END );
			return;
		}

		ZnUtils.playLabel( _baseMc, _LABEL_OUT );
	}

	private void _controlOut()
	{
		if ( AScomp.currentFrameLabel( _baseMc ) == _LABEL_END )
		{
			_step( _PHASE_END );
		}
	}

	/// <summary>
	/// Starts a purchase flow with mode 0. _controlAddCarriage polls it until it ends.
	/// </summary>
	private void _stepAddCarriage()
	{
		_addCarriage = new GemRequestExtend( _cbEndAddCarriage, 0 );
	}

	private void _controlAddCarriage()
	{
		// When the purchase flow ends, it is released and the flow returns to the monster check,
		// which reevaluates fullness whether or not anything was bought.
		_addCarriage.control();
		if ( _addCarriage.m_bEnd )
		{
			_addCarriage.release();
			_addCarriage = null;

			_step( _PHASE_MONSTERBUFF );
		}
	}

	/// <summary>
	/// Left empty. Completion is detected by polling m_bEnd in the control handler.
	/// </summary>
	private void _cbEndAddCarriage()
	{
	}

	private void _stepAddEquipBox()
	{
		// Same flow as the carriage purchase but with mode 2. It returns to the equipment check
		// when finished.
		_addEquip = new GemRequestExtend( _cbEndAddEquipBox, 2 );
	}

	private void _controlAddEquipBox()
	{
		_addEquip.control();
		if ( _addEquip.m_bEnd )
		{
			_addEquip.release();
			_addEquip = null;

			_step( _PHASE_EQUIPBUFF );
		}
	}

	private void _cbEndAddEquipBox()
	{
	}

	private void _stepHealStamina()
	{
		// _controlHealStamina polls this until it ends, then returns to select, where the player
		// must press start again.
		_staminaRecover = new GemRequestStaminaRecover( _cbEndStaminaRecover );
	}

	private void _controlHealStamina()
	{
		_staminaRecover.control();
		if ( _staminaRecover.m_bEnd )
		{
			_staminaRecover.release();
			_staminaRecover = null;

			// 終わり
			_step( _PHASE_SELECT );
		}
	}

	private void _cbEndStaminaRecover()
	{
	}

	/**
	 * 注意事項表示とか
	 */
	private void _stepNoticeMessage()
	{
		// Reuses an existing notice object and reopens it each time. Its per-frame update happens
		// in control(), not in _controlNoticeMessage.
		if ( _noticeText != string.Empty )
		{
			if ( _paradeBriefingNotice == null )
			{
				_paradeBriefingNotice = new ParadeBriefingNotice( _noticeText );
			}

			_paradeBriefingNotice.open();
		}
		else
		{
			// 注意事項なし
			_gotoParadeCheck();
		}
	}

	private void _controlNoticeMessage()
	{
		// Waits until the notice reports it has ended. Confirming continues to the stamina check;
		// declining goes back to select.
		if ( _paradeBriefingNotice != null && _paradeBriefingNotice.isbEnd() )
		{
			if ( _paradeBriefingNotice.m_bYes )
			{
				// 確認OK
				_gotoParadeCheck();
			}
			else
			{
				// やめる
				_step( _PHASE_SELECT );
			}
		}
	}

	// パレードに行く前に確認
	private void _gotoParadeCheck()
	{
		// Move points equal to the cost are enough: with stamina 10, move 10 proceeds and move 9
		// opens the stamina prompt. Move points are deducted in this class only on the
		// server-check success path.
		if ( ProfileSystem.m_profileUser.m_move >= _profile.m_stamina )
		{
			// Profiles that require a check go to the server time check. Others start immediately
			// with NEXT_START.
			if ( _profile.m_bCheck )
			{
				_step( _PHASE_CHECK_TIME );
			}
			else
			{
				_exitCommand = NEXT_START;
				_step( _PHASE_DONE );
			}
		}
		else
		{
			_step( _PHASE_STAMINA );
		}
	}

	private void _stepCheckTime()
	{
		// Sends the time check for this profile, cast to ProfileEventBriefing. The reply arrives
		// in _cbNetTaskCheck.
		NetMediator.getInstance().request( new NetTaskEventListCheckTime( _cbNetTaskCheck, _profile as ProfileEventBriefing ) );
	}

	private void _controlCheckTime()
	{
		// Nothing happens until the reply arrives. After a failure it ticks the error window.
		if ( _commonWindow != null ) _commonWindow.control();
	}

	private void _cbNetTaskCheck( NetResult cevent )
	{
		// A result of 0 deducts the stamina cost and starts the run. Any other value shows an
		// error window and flags the event start as refused.
		if ( AScomp.toInt( cevent.data[ "result" ] ) == 0 )
		{
			ProfileSystem.m_profileUser.m_move -= _profile.m_stamina;
			_exitCommand = NEXT_START;
			_step( _PHASE_DONE );
		}
		else
		{
			_commonWindow = new WindowYesNoWindow(
				new WindowYesNoWindowConfig()
					.addTitle( 1884 )
					.addTexts( new int[]{ 1885 } )
					.addCloseButton( 1861 )
					.addClosedCallback( _cbCloseCheckTimeError )
			);

			_bEventStartNg = true;
		}
	}

	private void _cbCloseCheckTimeError( WindowYesNoWindow window )
	{
		// Closing the error always cancels. The window is already built at this point, so
		// _exitCancel animates the rule panel out.
		_commonWindow.release();
		_commonWindow = null;

		_exitCancel();
	}

	/// <summary>
	/// Terminal phase with no entry work. control() returns false from here on.
	/// </summary>
	private void _stepEnd()
	{
	}

	private void _cbBtnYes( ButtonBase btn, AsPoint pos )
	{
		// Disables every button at once so repeated taps cannot record a second decision before
		// _controlSelect handles this one.
		_enableButton( false );
		_bYes = true;
		_bDecided = true;
		_bFormation = false;
	}

	private void _cbBtnNo( ButtonBase btn, AsPoint pos )
	{
		// Leaves _bYes and _bFormation as _stepSelect cleared them, so _controlSelect treats this
		// as a cancel.
		_enableButton( false );
		_bDecided = true;
	}

	private void _cbFormation( ButtonBase btn, AsPoint pos )
	{
		// Clears _bYes explicitly so only the formation branch can match in _controlSelect.
		_enableButton( false );
		_bYes = false;
		_bDecided = true;
		_bFormation = true;
	}

	private void _enableButton( bool sw )
	{
		// Each control is null-checked because it is created in _init, and the formation button
		// may never be created.
		if ( _btnYes != null ) _btnYes.enable( sw );
		if ( _btnNo != null ) _btnNo.enable( sw );
		if ( _btnFormation != null ) _btnFormation.enable( sw );
		if ( _accelerateOnOffSwitch != null ) _accelerateOnOffSwitch.enable( sw );
	}

	public void setNotice( string notice )
	{
		// The text is read when the notice phase starts and when leaving for formation, so it must
		// be set before the player presses start.
		_noticeText = notice;
	}
}
