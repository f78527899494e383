using System.Collections;
using pumpkin.display;

/// <summary>
/// Shows the team notices the server sent (leader or sub leader changes, dissolution, being put
/// out), one message at a time, then tells the server they were read. A notice that the team is
/// gone resets the player's team info; a change of roles makes the team info reload. m_bEnd turns
/// true and cbEnd runs from control() once everything is done.
/// </summary>
public class TeamNoticeWindow
{
	/// <summary>
	/// The message of notice type n is message _NOTICE_MESSAGE_BASE + n.
	/// </summary>
	private const int _NOTICE_MESSAGE_BASE = 2250;

	private const int _PHASE_MESSAGE	= 0;
	private const int _PHASE_RECEIVE	= 1;
	private const int _PHASE_END		= 2;
	private const int _PHASE_RELEASED	= 3;

	private int							_phase;
	private DisplayObjectContainer		_parent;
	private ZnCallback.DefaultCallback	_cbEnd;
	private ArrayList					_aNotice;
	private int							_noticeIndex;
	private WindowYesNoWindow			_messageWindow;

	public TeamNoticeWindow(DisplayObjectContainer parent, ZnCallback.DefaultCallback cbEnd)
	{
		_parent			= parent;
		_cbEnd			= cbEnd;
		_aNotice		= ProfileSystem.m_profileUser.m_team.m_aNotice;
		_noticeIndex	= 0;
		_phase			= _PHASE_MESSAGE;

		_openNextMessage();
	}

	public bool m_bEnd
	{
		get { return _phase == _PHASE_END || _phase == _PHASE_RELEASED; }
	}

	public void release()
	{
		if (_messageWindow != null)
		{
			_messageWindow.release();
			_messageWindow = null;
		}
		_cbEnd	= null;
		_parent	= null;
		_phase	= _PHASE_RELEASED;
	}

	public void control()
	{
		switch (_phase)
		{
		case _PHASE_MESSAGE:
			if (_messageWindow != null)
			{
				_messageWindow.control();
			}
			else
			{
				_requestNoticeEnd();
			}
			break;

		case _PHASE_END:
			if (_cbEnd != null)
			{
				// Runs once; the caller may release this window inside it.
				ZnCallback.DefaultCallback cb = _cbEnd;
				_cbEnd = null;
				cb();
			}
			break;
		}
	}

	private void _openNextMessage()
	{
		if (_noticeIndex >= _aNotice.Count)
		{
			return;
		}

		int notice = AScomp.toInt(_aNotice[_noticeIndex]);
		++_noticeIndex;

		string msg = MessageManager.getInstance().getMessage(_NOTICE_MESSAGE_BASE + notice);
		_messageWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
												.addParent(_parent)
												.addTexts(new string[] { msg })
												.addCloseButton(10)
												.addClosedCallback(_cbClosedMessage));
	}

	private void _cbClosedMessage(WindowYesNoWindow window)
	{
		_messageWindow.release();
		_messageWindow = null;

		_openNextMessage();
	}

	private void _requestNoticeEnd()
	{
		_phase = _PHASE_RECEIVE;
		InputManager.getInstance().inputEnable(false);
		NetMediator.getInstance().request(new NetTaskTeamNoticeEnd(_cbReceiveNoticeEnd));
	}

	private void _cbReceiveNoticeEnd(NetResult res)
	{
		InputManager.getInstance().inputEnable(true);

		if (_phase == _PHASE_RELEASED)
		{
			return;
		}

		ProfileTeamInfo team = ProfileSystem.m_profileUser.m_team;
		bool bTeamOut = false;
		bool bRoleChanged = false;
		foreach (object o in _aNotice)
		{
			switch (AScomp.toInt(o))
			{
			case ConstDefine.TEAM_NOTICE_DISSOLUTION:
			case ConstDefine.TEAM_NOTICE_SELF_REMOVED:
				bTeamOut = true;
				break;
			default:
				bRoleChanged = true;
				break;
			}
		}

		team.resetTeamNotice();
		if (bTeamOut)
		{
			team.resetTeamInfo();
		}
		else if (bRoleChanged)
		{
			team.invalidateTeamInfo();
		}

		_phase = _PHASE_END;
	}
}
