/*
 * Runs the treasure-box sequence on a visited team member's home, on top of the base home menu.
 * The owning process calls checkTreasureBoxTap on a tap to record which box was hit, then calls
 * setTreasureBoxOpen to send the open request. The reply, an error notifier, resource loading, the
 * box animation, a message window and the close animation then follow as HOME_MODE steps. _setMode
 * runs each step's entry work once, and control polls it each frame. When the sequence ends,
 * m_bTreasureBoxOpenEnd becomes true for the process to read, and the box state lives in the
 * shared m_otherHomeIn profile.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using System.Collections;
using System.Collections.Generic;

public class TeamHomeMenuMain : HomeMenuMain
{
	const int _ICON_SIZE = 64;

	enum HOME_MODE
	{
		WAIT,
		TREASURE_RESOURCE_LOAD,
		TREASURE_OPEN,
		TREASURE_MESSAGE,
		TREASURE_CLOSE,
		TREASURE_END,
	}

	/// <summary>
	/// Starts as WAIT, the first enum value. Only WAIT lets a tap select a box or a request be
	/// sent, so once a sequence reaches TREASURE_END no further open is possible on this screen.
	/// </summary>
	HOME_MODE _homeMode;
	List<TeamTreasureBox> _aTreasureBox;
	ProfileRewardItem _treasure;
	/// <summary>
	/// bOpen flag from the last reply. When true, the reward is granted and the box vanishes; when
	/// false, the box is closed again and nothing is added.
	/// </summary>
	bool _bOpen;
	TeamReceiveErrorNotifier _errorNotifier;

	CharaWnd _notifiWindow;
	/// <summary>
	/// Index into _aTreasureBox of the tapped box. It stays -1 until checkTreasureBoxTap finds a
	/// hit, and setTreasureBoxOpen does nothing while it is -1.
	/// </summary>
	int _selectIndex;
	PngImageLoader _png;
	bool _bTreasureBoxOpenEnd;

	DisplayObjectContainer _windowParent;

	public TeamHomeMenuMain( DisplayObjectContainer parent, DisplayObjectContainer windowParent, List<ProfileMonster> aMonsterProfile, bool bOther = false ) : base( parent, aMonsterProfile, bOther )
	{
		_treasure = null;
		_windowParent = windowParent;
		_selectIndex = -1;
	}


	public bool m_bTreasureBoxOpenEnd
	{
		get
		{
			return _bTreasureBoxOpenEnd;
		}
	}

	/// <summary>
	/// With treasure status 0, bgMc.monsNull2 is emptied and bgMc.monsNull is returned. With any
	/// other status the keys swap, so bgMc.monsNull is emptied and bgMc.monsNull2 is returned.
	/// </summary>
	protected override MovieClip _getMonsNull()
	{
		string firstKey = "bgMc.monsNull2";
		string secondKey = "bgMc.monsNull";
		TeamOtherPlayerProfile teamOtherPlayer = ProfileSystem.m_profileUser.m_team.m_otherHomeIn;

		bool bReverse = (teamOtherPlayer.m_treasureStatus != 0);
		if( bReverse )
		{
			string buf = firstKey;
			firstKey = secondKey;
			secondKey = buf;
		}

		MovieClip monsNull = _mc.getChildByTree( firstKey ) as MovieClip;
		if( monsNull != null )
		{
			monsNull.removeAllChildren();
			monsNull = null;
		}
		monsNull = _mc.getChildByTree( secondKey ) as MovieClip;
		return monsNull;
	}

	protected override void _createOther()
	{
		// Created even when no box is shown, so the later loops over it see an empty list rather
		// than null.
		_aTreasureBox = new List<TeamTreasureBox>();
		base._createOther();

		TeamOtherPlayerProfile teamOtherPlayer = ProfileSystem.m_profileUser.m_team.m_otherHomeIn;
		// A box is placed at the bgMc.tresureBoxNull marker only for a nonzero status, and it is
		// also added to _aDepth.
		if( teamOtherPlayer.m_treasureStatus != 0 )
		{
			DisplayObjectContainer treasureNull = _mc.getChildByTree( "bgMc.tresureBoxNull" ) as DisplayObjectContainer;

			TeamTreasureBox treasureBox = new TeamTreasureBox();
			treasureBox.setParent( _mcDishMonster );
			treasureBox.m_depthField = _depthField;

			treasureBox.setPosition( new AsPoint( treasureNull.x, treasureNull.y ) );
			// Status 1 shows a closed, tappable box. Status 2 shows it already opened and jumps
			// straight to TREASURE_END, so m_bTreasureBoxOpenEnd is true from the start.
			if( teamOtherPlayer.m_treasureStatus == 1 )
			{
				treasureBox.waitBox();
			}
			if( teamOtherPlayer.m_treasureStatus == 2 )
			{
				treasureBox.openedBox();

				_setMode( HOME_MODE.TREASURE_END );
			}

			_aTreasureBox.Add( treasureBox );
			_aDepth.Add( treasureBox );
		}
	}

	protected override void _startTeamBBS()
	{
	}

	public override void release()
	{
		if( _png != null )
		{
			_png.release();
		}
		_png = null;

		if( _errorNotifier != null )
		{
			_errorNotifier.release();
		}
		_errorNotifier = null;

		if( _notifiWindow != null )
		{
			_notifiWindow.release();
		}
		_notifiWindow = null;

		foreach( TeamTreasureBox treasureBox in _aTreasureBox )
		{
			treasureBox.release();
		}
		_aTreasureBox.Clear();

		_windowParent = null;

		base.release();
	}
	
	/// <summary>
	/// The boxes are updated before the mode step, so an m_bOpen or m_bEnd set by a box this frame
	/// is seen in the same frame.
	/// </summary>
	public override void control()
	{
		if( _errorNotifier != null )
		{
			_errorNotifier.control();
		}

		if( _notifiWindow != null )
		{
			_notifiWindow.control();
			// The window is released here once it reports closed, which is why _cbClose only asks
			// it to close.
			if( _notifiWindow.isClosed() )
			{
				_notifiWindow.release();
				_notifiWindow = null;
			}
		}

		base.control();

		foreach( TeamTreasureBox treasureBox in _aTreasureBox )
		{
			treasureBox.control();
		}
		
		switch( _homeMode )
		{
		case HOME_MODE.WAIT:
			_controlWait();
			break;
		case HOME_MODE.TREASURE_RESOURCE_LOAD:
			_controlTreasureResourceLoad();
			break;
		case HOME_MODE.TREASURE_OPEN:
			_controlTreasureOpen();
			break;
		case HOME_MODE.TREASURE_MESSAGE:
			_controlTreasureMessage();
			break;
		case HOME_MODE.TREASURE_CLOSE:
			_controlTreasureClose();
			break;
		case HOME_MODE.TREASURE_END:
			_controlEnd();
			break;
		}
	}

	void _setMode( HOME_MODE mode )
	{
		_homeMode = mode;
		switch( _homeMode )
		{
		case HOME_MODE.WAIT:
			_modeWait();
			break;
		case HOME_MODE.TREASURE_RESOURCE_LOAD:
			_modeTreasureResourceLoad();
			break;
		case HOME_MODE.TREASURE_OPEN:
			_modeTreasureOpen();
			break;
		case HOME_MODE.TREASURE_MESSAGE:
			_modeTreasureMessage();
			break;
		case HOME_MODE.TREASURE_CLOSE:
			_modeTreasureClose();
			break;
		case HOME_MODE.TREASURE_END:
			_modeEnd();
			break;
		}
	}

	void _modeWait()
	{

	}

	void _controlWait()
	{
	}

	/// <summary>
	/// Requests sound 25 and, unless m_getSe is -1, the box's pickup sound. It then creates the
	/// reward icon loader at _ICON_SIZE and queues its file.
	/// </summary>
	void _modeTreasureResourceLoad()
	{
		AsSoundManager.getInstance().loadSeResource( 25, false );

		TeamTreasureBox treasureBox = _aTreasureBox[_selectIndex];

		if( treasureBox.m_getSe != -1 )
		{
			AsSoundManager.getInstance().loadSeResource( treasureBox.m_getSe, false );
		}
		_png = _treasure.createPng( _ICON_SIZE );
		ResourceManager.getInstance().load( _png.m_filePath );
	}

	/// <summary>
	/// Moves to TREASURE_OPEN only when both the resource manager and the sound manager report
	/// loading done.
	/// </summary>
	void _controlTreasureResourceLoad()
	{
		if( ResourceManager.getInstance().isLoaded( "" ) &&
		    AsSoundManager.getInstance().isLoaded() )
		{
			_setMode( HOME_MODE.TREASURE_OPEN );
		}
	}

	void _modeTreasureOpen()
	{
		TeamTreasureBox treasureBox = _aTreasureBox[_selectIndex];
		treasureBox.openBox( _png );
	}

	/// <summary>
	/// Waits for the box's own open animation to set m_bOpen.
	/// </summary>
	void _controlTreasureOpen()
	{
		TeamTreasureBox treasureBox = _aTreasureBox[_selectIndex];
		if( treasureBox.m_bOpen )
		{
			_setMode( HOME_MODE.TREASURE_MESSAGE );
		}
	}

	/// <summary>
	/// Picks one of four templates. Gem or gold rewards carry no count, while other rewards add
	/// m_num plus the pop_Tbox_msg90 suffix, run through ZnUtils.str2zenkaku. The not-opened
	/// variants take treasureName once more. The text is split on the @\n marker into the pages
	/// shown by the window.
	/// </summary>
	void _modeTreasureMessage()
	{
		string name = ProfileSystem.m_profileUser.m_name;
		string treasureName = _treasure.getName( false );
		string message = "";
		if( _treasure.m_type == Constant.Item.RT_GEM ||
		    _treasure.m_type == Constant.Item.RT_GOLD )
		{
			if( _bOpen )
			{
				message = MessageManager.getInstance().getMessage( "pop_Tbox_msg11" );
				message = Printf.printf( new object[]{ message, name, treasureName } );
			}
			else
			{
				message = MessageManager.getInstance().getMessage( "pop_Tbox_msg13" );
				message = Printf.printf( new object[]{ message, name, treasureName, treasureName } );
			}
		}
		else
		{
			string num = ZnUtils.str2zenkaku( _treasure.m_num.ToString() + MessageManager.getInstance().getMessage( "pop_Tbox_msg90" ) );
			if( _bOpen )
			{
				message = MessageManager.getInstance().getMessage( "pop_Tbox_msg10" );
				message = Printf.printf( new object[]{ message, name, treasureName, num } );
			}
			else
			{
				message = MessageManager.getInstance().getMessage( "pop_Tbox_msg12" );
				message = Printf.printf( new object[]{ message, name, treasureName, num, treasureName } );
			}
		}
		
		_setNotifiWindow( AScomp.split( message, "@\n" ) );
	}

	void _controlTreasureMessage()
	{
	}

	/// <summary>
	/// When the user closes this window, _cbClose moves the sequence on to TREASURE_CLOSE.
	/// </summary>
	void _setNotifiWindow( ArrayList aMsg )
	{
		_notifiWindow = new CharaWnd( 0, 745, null );

		AsPoint wndPos = new AsPoint( CharaWnd.LARGE_R_CENTER_W, 568f );
		_notifiWindow.setParentAndPos( _windowParent, wndPos  );
		_notifiWindow.setMessage( aMsg, 2, _cbClose, false );
	}
	protected void _cbClose( CharaWnd charWnd )
	{
		_notifiWindow.close();
		
		_setMode( HOME_MODE.TREASURE_CLOSE );
	}

	/// <summary>
	/// The reward is added to the local profile only when bOpen is true. Gems go through addGem,
	/// gold is added straight to m_gold, and items go through addItemBySpec, built from the item id
	/// and count. Any other type adds nothing.
	/// </summary>
	void _modeTreasureClose()
	{
		TeamTreasureBox treasureBox = _aTreasureBox[_selectIndex];
		if( _bOpen )
		{
			treasureBox.vanishBox();
			switch( _treasure.m_type )
			{
			case Constant.Item.RT_GEM:
				ProfileSystem.m_profileUser.addGem( _treasure.m_num );
				break;
			case Constant.Item.RT_GOLD:
				ProfileSystem.m_profileUser.m_gold += _treasure.m_num;
				break;
			case Constant.Item.RT_ITEM:
				ItemSpecNum itemSpecNum = new ItemSpecNum( ItemSpec.getSpecFromId( _treasure.m_id ), _treasure.m_num );
				ProfileSystem.m_profileUser.addItemBySpec( itemSpecNum );
				break;
			}
			
		}
		else
		{
			treasureBox.closeBox();
		}
	}

	/// <summary>
	/// Waits for the box's vanish or close animation to set m_bEnd.
	/// </summary>
	void _controlTreasureClose()
	{
		TeamTreasureBox treasureBox = _aTreasureBox[_selectIndex];
		if( treasureBox.m_bEnd )
		{
			_setMode( HOME_MODE.TREASURE_END );
		}
	}

	/// <summary>
	/// The flag is never reset, so every later check by the process sees the end state.
	/// </summary>
	protected void _modeEnd()
	{
		_bTreasureBoxOpenEnd = true;
	}

	protected void _controlEnd()
	{
	}

	/// <summary>
	/// A box can be hit only while the shared status is 1 and no sequence runs. The first box under
	/// the point wins, and its index is kept for all following steps.
	/// </summary>
	public bool checkTreasureBoxTap( AsPoint tapPos )
	{
		TeamOtherPlayerProfile teamOtherPlayer = ProfileSystem.m_profileUser.m_team.m_otherHomeIn;
		if( teamOtherPlayer.m_treasureStatus == 1 &&
		    _homeMode == HOME_MODE.WAIT )
		{
			for( int i = 0; i < _aTreasureBox.Count; i++ )
			{
				TeamTreasureBox treasureBox = _aTreasureBox[i];
				if( treasureBox.hitTestPoint( tapPos.x, tapPos.y ) )
				{
					_selectIndex = i;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Sends the request only when a box is selected, the status is still 1 and the mode is WAIT.
	/// </summary>
	public void setTreasureBoxOpen()
	{
		if( _selectIndex == -1 )
		{
			return;
		}
		TeamOtherPlayerProfile teamOtherPlayer = ProfileSystem.m_profileUser.m_team.m_otherHomeIn;
		if( teamOtherPlayer.m_treasureStatus != 1 )
		{
			return;
		}
		if( _homeMode != HOME_MODE.WAIT )
		{
			return;
		}
		NetMediator.getInstance().request( new NetTaskTeamOpenTreasureBox( _cbOpenTreasureBox ) );
	}

	/// <summary>
	/// On Constant.OK the reward is parsed. For an opened box, the pickup sound becomes 136 for gem
	/// or gold and 29 for items. Any other result clears _treasure. Either way, the notifier's
	/// success or error callback decides the next mode.
	/// </summary>
	void _cbOpenTreasureBox( NetResult ret )
	{
		_bOpen = AScomp.toBoolean( ret.data["bOpen"] );
		int result = AScomp.toInt( ret.data["result"] );
		
		if( result == Constant.OK )
		{
			_treasure = new ProfileRewardItem( ret.data["treasure"] as Hashtable );
			TeamTreasureBox treasureBox = _aTreasureBox[_selectIndex];
			if( _bOpen )
			{
				if( _treasure.m_type == Constant.Item.RT_GEM ||
				    _treasure.m_type == Constant.Item.RT_GOLD )
				{
					treasureBox.m_getSe = 136;
				}
				if( _treasure.m_type == Constant.Item.RT_ITEM )
				{
					treasureBox.m_getSe = 29;
				}
			}

			// 開けていたら開けたに変更する
			if( _bOpen )
			{
				TeamOtherPlayerProfile teamOtherPlayer = ProfileSystem.m_profileUser.m_team.m_otherHomeIn;
				teamOtherPlayer.m_treasureStatus = 2;
			}
		}
		else
		{
			_treasure = null;
		}
		_errorNotifier = new TeamReceiveErrorNotifier( result, _parent,
		                                              _cbNotifySuccess, _cbNotifyError, true );
	}
	
	/// <summary>
	/// The notifier is released before continuing, so control stops updating it.
	/// </summary>
	protected void _cbNotifySuccess()
	{
		if( _errorNotifier != null )
		{
			_errorNotifier.release();
			_errorNotifier = null;
		}
		_setMode( HOME_MODE.TREASURE_RESOURCE_LOAD );
	}

	/// <summary>
	/// On error the sequence jumps to TREASURE_END, so the process leaves its treasure phase
	/// without showing the box or a message.
	/// </summary>
	protected void _cbNotifyError( int result )
	{
		if( _errorNotifier != null )
		{
			_errorNotifier.release();
			_errorNotifier = null;
		}
		_setMode( HOME_MODE.TREASURE_END );
	}
}
