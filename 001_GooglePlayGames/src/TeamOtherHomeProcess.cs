/*
 * Runs the screen for visiting another team member's home as a phase machine. setPhase does each
 * phase's one-time entry work, and control runs the matching per-frame check, then updates the
 * child objects it owns. Startup passes straight to loading the home, status-window, monster and
 * effect resources, then builds the layered display, status bar and parade-power display and fades
 * in. In the main phase a tap either opens the treasure box or picks up a monster, and the
 * status-bar buttons leave, start a battle, or request the previous or next member's home. Every
 * exit goes through the fade-out, and _nextProcessId names the process that follows.
 */
using UnityEngine;

using System.Collections;

using pumpkin.display;
using pumpkin.events;

public class TeamOtherHomeProcess : ProcessBase
{
	const int _PHASE_RECIVE			= 1;
	const int _PHASE_INIT			= 2;
	const int _PHASE_MAIN			= 3;
	const int _PHASE_MONS_SELECT	= 10;
	const int _PHASE_STATSU			= 20;
	const int _PHASE_TREASURE_BOX_OPEN	= 30;
	const int _PHASE_OTHER_HOME_RECEIVE = 40;
	const int _PHASE_FADE_IN		= 90;
	const int _PHASE_FADE_OUT		= 91;
	const int _PHASE_END			= 100;
	

	int _phase;
	PriorityHomeMenu _priority;
	TeamHomeMenuMain _homeMenuMain;
	TeamOtherMonsterStatusWindow _status;
	TeamOtherStatusBar _statuBar;
	TeamStatusParadePower _paradePower;
	MovieClip _mcStatusBar;
	protected TeamReceiveErrorNotifier _errorNotifier;
	/// <summary>
	/// Holds the process to run next. It is 60 by default, 61 after a successful home change, 62
	/// from the battle button, or ProcessMain's return id when the team is left.
	/// </summary>
	int _nextProcessId;

	/// <summary>
	/// Callbacks registered here are removed in release. The first setPhase runs phaseRecive, which
	/// moves straight on to INIT, so loading starts during construction.
	/// </summary>
	public TeamOtherHomeProcess() : base()
	{
		InputManager.getInstance().addMouseCallback( this, 0, _cbMouseMove,
		                                            null,
		                                            _cbMouseUp,
		                                            _cbMouseDown );
		ProcessMain.getInstance().m_grandmenu.pauseButton( false );

		_nextProcessId = 60;

		ProfileSystem.m_profileUser.m_team.addJoinStatusCallback( _cbJoinStatus );
		setPhase( _PHASE_RECIVE );
	}

	public override int m_nextProcessId
	{
		get
		{
			return _nextProcessId;
		}
	}

	public override void release()
	{
		InputManager.getInstance().delMouseCallback( this );

		ProfileSystem.m_profileUser.m_team.removeJoinStatusCallback( _cbJoinStatus );
		// The cache is kept only for 61 and 62, the ids set after a successful home change and by
		// the battle button.
		if( _nextProcessId != 62 &&
		   _nextProcessId != 61 )
		{
			ProfileSystem.m_profileUser.m_team.resetOtherHomeCache();
		}

		if( _status != null )
		{
			_status.release();
		}
		_status = null;

		if( _homeMenuMain != null )
		{
			_homeMenuMain.release();
		}
		_homeMenuMain = null;

		if( _paradePower != null )
		{
			_paradePower.release();
		}
		_paradePower = null;

		if( _statuBar != null )
		{
			_statuBar.release();
		}
		_statuBar = null;

		if( _mcStatusBar != null && _mcStatusBar.parent != null )
		{
			_mcStatusBar.parent.removeChild( _mcStatusBar );
		}
		_mcStatusBar = null;
		
		if( _priority != null )
		{
			_priority.release();
		}
		_priority = null;

		if( _errorNotifier != null )
		{
			_errorNotifier.release();
		}
		_errorNotifier = null;

		base.release();
	}
	
	/// <summary>
	/// The END phase returns false before any child is updated. RECIVE has no per-frame step
	/// because it never stays current.
	/// </summary>
	public override bool control()
	{
		base.control();
		
		switch( _phase )
		{
		case _PHASE_INIT:
			controlInit();
			break;
		case _PHASE_MAIN:
			controlMain();
			break;
		case _PHASE_MONS_SELECT:
			controlMonsSelect();
			break;
		case _PHASE_STATSU:
			controlStatus();
			break;
		case _PHASE_TREASURE_BOX_OPEN:
			controlTreasureBoxOpen();
			break;
		case _PHASE_OTHER_HOME_RECEIVE:
			controlOtherHomeReceive();
			break;
		case _PHASE_FADE_IN:
			controlFadeIn();
			break;
		case _PHASE_FADE_OUT:
			controlFadeOut();
			break;
		case _PHASE_END:
			return false;
		}

		if( _homeMenuMain != null )
		{
			_homeMenuMain.control();
		}

		if( _statuBar != null )
		{
			_statuBar.control();
		}

		if( _status != null )
		{
			_status.control();
		}

		if( _paradePower != null )
		{
			_paradePower.control();
		}

		if( _errorNotifier != null )
		{
			_errorNotifier.control();
		}
		
		return true;
	}

	/// <summary>
	/// Setting the current phase again does nothing, so an entry action never runs twice in a row.
	/// _phase starts at 0, which matches no phase, so the first call always runs.
	/// </summary>
	void setPhase( int phase )
	{
		if( _phase == phase )
		{
			return;
		}
		_phase = phase;
		switch( _phase )
		{
		case _PHASE_RECIVE:
			phaseRecive();
			break;
		case _PHASE_INIT:
			phaseInit();
			break;
		case _PHASE_MAIN:
			phaseMain();
			break;
		case _PHASE_MONS_SELECT:
			phaseMonsSelect();
			break;
		case _PHASE_STATSU:
			phaseStatus();
			break;
		case _PHASE_TREASURE_BOX_OPEN:
			phaseTreasureBoxOpen();
			break;
		case _PHASE_OTHER_HOME_RECEIVE:
			phaseOtherHomeReceive();
			break;
		case _PHASE_FADE_IN:
			phaseFadeIn();
			break;
		case _PHASE_FADE_OUT:
			phaseFadeOut();
			break;
		case _PHASE_END:
			break;
		}
	}

	void phaseRecive()
	{
		setPhase( _PHASE_INIT );
	}	

	void phaseInit()
	{
		ResourceManager.getInstance().loadArray( HomeMenuMain.SWF_RESOURCE_PATH );
		ResourceManager.getInstance().loadArray( new ArrayList( MonsterStatusWindow.getResourcePathArray() ) );

		TeamOtherPlayerProfile teamOtherPlayer = ProfileSystem.m_profileUser.m_team.m_otherHomeIn;
		ResourceManager.getInstance().loadArray( MonsterCommon.getMonsterSwfPathAry( new ArrayList( teamOtherPlayer.m_aMonsterProf ), true ) );
		
		ResourceManager.getInstance().load( EffectMystify.getSwfPath() );
		
		ResourceManager.getInstance().load( "Effect/ParadeEffect.swf" );
		ResourceManager.getInstance().load( "UserInterface/UI_EquipItemDetail.swf" );
		// 宝箱
		if( teamOtherPlayer.m_treasureStatus != 0 )
		{
			// Loaded only when a box will be shown, matching the status check in
			// TeamHomeMenuMain._createOther.
			ResourceManager.getInstance().load( "item/tresureBox.swf" );
		}

		AsSoundManager.getInstance().loadBgmResource( 3 );
		AsSoundManager.getInstance().loadSeResource( (int)Constant.eSoundCue.FM1_330MoveHome1001, false );
		AsSoundManager.getInstance().loadSeResource( (int)Constant.eSoundCue.EM3_345Mystery2001, false );
		AsSoundManager.getInstance().loadSeResource( (int)Constant.eSoundCue.EM3_375EFT_Mystery1001, false );
	}

	/// <summary>
	/// Returns every frame until all queued resources and sounds are loaded, so everything below is
	/// built exactly once.
	/// </summary>
	void controlInit()
	{
		if( !ResourceManager.getInstance().isLoaded("")  || !AsSoundManager.getInstance().isLoaded() )
		{

			return;
		}

		AsSoundManager.getInstance().playBgm( 3, 1000 );
		_priority = new PriorityHomeMenu();
		addChild( _priority );

		
		TeamOtherPlayerProfile teamOtherPlayer = ProfileSystem.m_profileUser.m_team.m_otherHomeIn;
		// The home menu draws into the background layer and opens its message windows in the
		// message-window layer.
		_homeMenuMain = new TeamHomeMenuMain( _priority.getPriorityMc( PriorityHomeMenu.PRIO_BG_BACK ), 
		                                     _priority.getPriorityMc( PriorityHomeMenu.PRIO_MESSAGE_WINDOW ),
		                                     teamOtherPlayer.m_aMonsterProf, true );

		ProcessMain.getInstance().m_grandmenu.setFestivalCallback( null );
		ProcessMain.getInstance().m_grandmenu.visible( true, _priority.getPriorityMc( PriorityHomeMenu.PRIO_STATUSBAR ) );
		_statuBar = new TeamOtherStatusBar( _priority.getPriorityMc( PriorityHomeMenu.PRIO_STATUSBAR )
		                                     , teamOtherPlayer, cbBackButton, _cbBattleButton, _cbPrevButton, _cbNextButton );

		// Positions the parade-power display at the stage position of the home clip's
		// paradePowerNull marker.
		Vector2 paradePos = ((DisplayObjectContainer)_homeMenuMain.m_mc).getChildByName( "paradePowerNull" ).localToGlobal( default(Vector2) );
		_paradePower = new TeamStatusParadePower( _priority.getPriorityMc( PriorityHomeMenu.PRIO_STATUSBAR ),
		                                         new AsPoint( paradePos ) );
		_paradePower.updateMonsterList( new ArrayList( teamOtherPlayer.m_aMonsterProf.ToArray() ) );

		// All input stays off through the fade-in, and phaseMain turns it back on.
		enableOtherHome( false );
		enableOtherHomeButton( false );
		ProcessMain.getInstance().m_grandmenu.enable( false );
		setPhase( _PHASE_FADE_IN );

	}

	void phaseMain()
	{
		enableOtherHome( true );
		enableOtherHomeButton( true );
		ProcessMain.getInstance().m_grandmenu.enable( true );
	}

	void controlMain()
	{
	}

	void phaseMonsSelect()
	{
		enableOtherHomeButton( false );
	}

	/// <summary>
	/// The status request is checked before the end of the pickup, so a pickup that led to a status
	/// request goes to STATSU rather than back to MAIN.
	/// </summary>
	void controlMonsSelect()
	{
		if( _homeMenuMain.isStatus() )
		{
			setPhase( _PHASE_STATSU );
			return;
		}

		if( !_homeMenuMain.isPickup() )
		{
			setPhase( _PHASE_MAIN );
			return;
		}
	}

	void phaseStatus()
	{
		// Ends the pickup without a drop point, then opens the window on priority layer 3 with the
		// visited player's equipment and monster list.
		_homeMenuMain.endPickupMonster( null );
		ProcessMain.getInstance().m_grandmenu.enable( false );
		TeamOtherPlayerProfile teamOtherPlayer = ProfileSystem.m_profileUser.m_team.m_otherHomeIn;
		
		ProfileMonster profMons = _homeMenuMain.m_statusMonster.m_profMons;
		_status = new TeamOtherMonsterStatusWindow( ProcessMain.getInstance().getPriority( 3 ) );

		_status.open( profMons, teamOtherPlayer.m_aEquipItem, teamOtherPlayer.m_aMonsterProf );
	}

	void controlStatus()
	{
		if( _status != null && _status.m_bClosed )
		{
			_homeMenuMain.clearStatsu();
			ProcessMain.getInstance().m_grandmenu.enable( true );
			_status.release();
			_status = null;
			setPhase( _PHASE_MAIN );
		}
	}

	/// <summary>
	/// Locks the home, its buttons and the grand menu, then has the home menu send the open request
	/// for the box chosen in _cbMouseDown.
	/// </summary>
	void phaseTreasureBoxOpen()
	{
		enableOtherHome( false );
		enableOtherHomeButton( false );
		ProcessMain.getInstance().m_grandmenu.enable( false );
		AsSoundManager.getInstance().playSe( (int)Constant.eSoundCue.FM1_330MoveHome1001, 1.0f, 2, 0 );

		_homeMenuMain.setTreasureBoxOpen();
	}

	/// <summary>
	/// If the user is no longer in a team once the box sequence ends, the screen fades out to the
	/// return process instead of resuming.
	/// </summary>
	void controlTreasureBoxOpen()
	{
		if( _homeMenuMain.m_bTreasureBoxOpenEnd )
		{
			if( ProfileSystem.m_profileUser.m_team.m_bTeamJoined )
			{
				setPhase( _PHASE_MAIN );
			}
			else
			{
				_nextProcessId = ProcessMain.getInstance().getReturnProecessId();
				setPhase( _PHASE_FADE_OUT );
			}
		}
	}

	protected void phaseOtherHomeReceive()
	{
	}

	protected void controlOtherHomeReceive()
	{
	}

	/// <summary>
	/// Blocks all input until _cbReceiveOtherHome re-enables it. The request carries the play list
	/// built from the current player's inquiry id in the chosen direction.
	/// </summary>
	protected void _requestChangeOtherHome( bool bNext )
	{
		enableOtherHome( false );
		enableOtherHomeButton( false );
		ProcessMain.getInstance().m_grandmenu.enable( false );
		InputManager.getInstance().inputEnable( false );

		ProfileTeamInfo team = ProfileSystem.m_profileUser.m_team;
		NetMediator.getInstance().request( 
		                                  new NetTaskTeamOtherHomeIn( _cbReceiveOtherHome,
		                                                             new ArrayList( team.getGotoPlayList( team.m_otherHomeIn.m_otherInquiryId, bNext ).ToArray() ) )
		                                  );
		setPhase( _PHASE_OTHER_HOME_RECEIVE );
	}

	/// <summary>
	/// Input comes back first. Inquiry ids listed in aRemoveInquiryId are dropped from the team's
	/// play list, and the notifier then chooses success or error.
	/// </summary>
	protected void _cbReceiveOtherHome( NetResult res )
	{
		InputManager.getInstance().inputEnable( true );
		int result = AScomp.toInt( res.data["result"] );
		if( res.data["aRemoveInquiryId"] != null )
		{
			ProfileSystem.m_profileUser.m_team.removeGotoPlayInquiryId( res.data["aRemoveInquiryId"] as ArrayList );
		}
		_errorNotifier = new TeamReceiveErrorNotifier( result, _priority.getPriorityMc( PriorityHomeMenu.PRIO_MESSAGE_WINDOW ),
		                                              _cbNotifyOtherHomeSuccess, _cbNotifyErrorOtherHome, true );
	}

	protected void _cbNotifyOtherHomeSuccess()
	{
		_errorNotifier.release();
		_errorNotifier = null;
		_nextProcessId = 61;
		setPhase( _PHASE_FADE_OUT );
	}

	protected void _cbNotifyErrorOtherHome( int result )
	{
		// A notifier reporting m_bTeamOut sends the user to the return process, and any other
		// error sets the default 60.
		if( _errorNotifier.m_bTeamOut )
		{
			_nextProcessId = ProcessMain.getInstance().getReturnProecessId();
		}
		else
		{
			_nextProcessId = 60;
		}

		_errorNotifier.release();
		_errorNotifier = null;
		setPhase( _PHASE_FADE_OUT );
	}

	void phaseFadeIn()
	{
		ProcessMain.getInstance().wipeIn( Config.DEFAULT_WIPE_FRAME );
		LoadingDisp.getInstance().hide();
	}
	
	void controlFadeIn()
	{
		if( ProcessMain.getInstance().isWipeStop() )
		{
			setPhase( _PHASE_MAIN );
		}
	}

	/// <summary>
	/// Input is disabled again for every exit, and controlFadeOut reaches END once the wipe is
	/// shown.
	/// </summary>
	void phaseFadeOut()
	{
		enableOtherHome( false );
		enableOtherHomeButton( false );
		ProcessMain.getInstance().m_grandmenu.enable( false );
		ProcessMain.getInstance().wipeOut( Config.DEFAULT_WIPE_FRAME );
	}
	
	void controlFadeOut()
	{
		if( ProcessMain.getInstance().isWipeShow() )
		{
			setPhase( _PHASE_END );
		}
	}

	/// <summary>
	/// The status bar's pause flag is the inverse of bEnable.
	/// </summary>
	void enableOtherHomeButton( bool bEnable )
	{
		if( _homeMenuMain != null )
		{
			_homeMenuMain.enableButton( bEnable );
		}
		if( _statuBar != null )
		{
			_statuBar.pauseButton( !bEnable );
		}
	}

	void enableOtherHome( bool bEnable )
	{
		if( _homeMenuMain != null )
		{
			_homeMenuMain.enablePickup( bEnable );
		}
	}

	/// <summary>
	/// Leaves _nextProcessId as it is, so the default 60 or an earlier value is used.
	/// </summary>
	protected void cbBackButton()
	{
		enableOtherHome( false );
		setPhase( _PHASE_FADE_OUT );
	}

	protected void _cbBattleButton()
	{
		_nextProcessId = 62;
		enableOtherHome( false );
		setPhase( _PHASE_FADE_OUT );
	}

	protected void _cbPrevButton()
	{
		_requestChangeOtherHome( false );
	}

	protected void _cbNextButton()
	{
		_requestChangeOtherHome( true );
	}

	/// <summary>
	/// Acts only in MAIN and while no monster is held. A hit on the treasure box takes precedence
	/// over picking up a monster.
	/// </summary>
	protected bool _cbMouseDown( CEvent cevent )
	{
		MouseEvent e = cevent as MouseEvent;
		if( _phase != _PHASE_MAIN )
		{
			return false;
		}

		if( _homeMenuMain == null || _homeMenuMain.isPickup() )
		{
			return false;
		}
		AsPoint tapPos = new AsPoint( e.stageX, e.stageY );

		bool bTreasure = _homeMenuMain.checkTreasureBoxTap( tapPos );
		if( bTreasure )
		{
			setPhase( _PHASE_TREASURE_BOX_OPEN );
			return false;
		}

		bool bPickup = _homeMenuMain.startPickupMonster( tapPos );
		if( bPickup )
		{
			setPhase( _PHASE_MONS_SELECT );
		}
		return false;
	}

	/// <summary>
	/// Move and up events are forwarded only while a monster is held.
	/// </summary>
	protected bool _cbMouseMove( CEvent cevent )
	{
		MouseEvent e = cevent as MouseEvent;
		if( _homeMenuMain == null || !_homeMenuMain.isPickup() )
		{
			return false;
		}
		_homeMenuMain.movePickupMonster( new AsPoint( e.stageX, e.stageY ) );
		return false;
	}

	protected bool _cbMouseUp( CEvent cevent )
	{
		MouseEvent e = cevent as MouseEvent;
		if( _homeMenuMain == null || !_homeMenuMain.isPickup() )
		{
			return false;
		}
		_homeMenuMain.endPickupMonster( new AsPoint( e.stageX, e.stageY ) );
		
		return false;
	}

	/// <summary>
	/// Leaving the team at any time fades out to the return process, while joining does nothing
	/// here.
	/// </summary>
	void _cbJoinStatus( bool bJoin )
	{
		if( !bJoin )
		{
			_nextProcessId = ProcessMain.getInstance().getReturnProecessId();
			setPhase( _PHASE_FADE_OUT );
		}
	}
}
