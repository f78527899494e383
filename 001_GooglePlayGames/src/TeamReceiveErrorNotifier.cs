using pumpkin.display;

/// <summary>
/// Turns the result code of a team request into the caller's next step. Success calls cbSuccess;
/// any other result shows its error message, and cbError(result) runs once the message is closed.
/// Both callbacks run from control(), never from the constructor, so the caller has stored the
/// notifier before they fire and may release it inside them.
/// </summary>
public class TeamReceiveErrorNotifier
{
	/// <summary>
	/// The error message of result n is message _ERROR_MESSAGE_BASE + n.
	/// </summary>
	private const int _ERROR_MESSAGE_BASE = 2500;

	private const int _PHASE_NONE		= 0;
	private const int _PHASE_SUCCESS	= 1;
	private const int _PHASE_MESSAGE	= 2;
	private const int _PHASE_ERROR		= 3;
	private const int _PHASE_END		= 4;

	private int							_phase;
	private int							_result;
	private DisplayObjectContainer		_parent;
	private ZnCallback.DefaultCallback	_cbSuccess;
	private ZnCallback.IntCallback		_cbError;
	private WindowYesNoWindow			_messageWindow;

	private bool _bTeamOut;
	private bool _bReceived;

	/// <summary>
	/// bTeamMember: the request was made as a member of the player's team, so results saying the
	/// team is gone or the player was put out of it count as m_bTeamOut. A player asking to join
	/// or create a team passes false; for him they are ordinary errors.
	/// </summary>
	public TeamReceiveErrorNotifier(int result, DisplayObjectContainer parent, ZnCallback.DefaultCallback cbSuccess, ZnCallback.IntCallback cbError, bool bTeamMember = true)
	{
		_result		= result;
		_parent		= parent;
		_cbSuccess	= cbSuccess;
		_cbError	= cbError;

		_bTeamOut	= bTeamMember && _isTeamOutResult(result);
		_bReceived	= _isReceivedResult(result);

		if (result == ConstDefine.RES_TEAM_SUCCESS)
		{
			_phase = _PHASE_SUCCESS;
		}
		else
		{
			_phase = _PHASE_MESSAGE;
			_openMessage();
		}
	}

	/// <summary>
	/// The player is no longer in the team: it was dissolved, or he was put out of it.
	/// </summary>
	public bool m_bTeamOut
	{
		get { return _bTeamOut; }
	}

	/// <summary>
	/// The team changed on the server since the screen received it, so the team info should be
	/// received again.
	/// </summary>
	public bool m_bReceived
	{
		get { return _bReceived; }
	}

	public int m_result
	{
		get { return _result; }
	}

	public void release()
	{
		if (_messageWindow != null)
		{
			_messageWindow.release();
			_messageWindow = null;
		}
		_cbSuccess	= null;
		_cbError	= null;
		_parent		= null;
		_phase		= _PHASE_END;
	}

	public void control()
	{
		switch (_phase)
		{
		case _PHASE_SUCCESS:
			_phase = _PHASE_END;
			if (_cbSuccess != null)
			{
				_cbSuccess();
			}
			break;

		case _PHASE_MESSAGE:
			if (_messageWindow != null)
			{
				_messageWindow.control();
			}
			break;

		case _PHASE_ERROR:
			_phase = _PHASE_END;
			if (_cbError != null)
			{
				_cbError(_result);
			}
			break;
		}
	}

	private void _openMessage()
	{
		string msg = MessageManager.getInstance().getMessage(_ERROR_MESSAGE_BASE + _result);
		_messageWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
												.addParent(_parent)
												.addTexts(new string[] { msg })
												.addCloseButton(10)
												.addClosedCallback(_cbClosedMessage));
	}

	private void _cbClosedMessage(WindowYesNoWindow window)
	{
		// The error callback runs on the next control, after the window has finished closing.
		_phase = _PHASE_ERROR;
	}

	private static bool _isTeamOutResult(int result)
	{
		switch (result)
		{
		case ConstDefine.RES_TEAM_DISSOLUTION:
		case ConstDefine.RES_TEAM_NG_DISSOLUTION_BY_EVENT:
		case ConstDefine.RES_TEAM_NG_KICKED_BY_EVENT:
		case ConstDefine.RES_TEAM_NG_DROPED_BY_EVENT:
			return true;
		}
		return false;
	}

	private static bool _isReceivedResult(int result)
	{
		switch (result)
		{
		case ConstDefine.RES_TEAM_CHANGE_ACCEPT:
		case ConstDefine.RES_TEAM_FULL_MEMBER:
		case ConstDefine.RES_TEAM_SELF_REMOVED:
		case ConstDefine.RES_TEAM_TARGET_REMOVED:
		case ConstDefine.RES_TEAM_TARGET_JOINED:
		case ConstDefine.RES_TEAM_INVALID_ROLE:
		case ConstDefine.RES_TEAM_FULL_SUB_LEADER:
		case ConstDefine.RES_TEAM_OTHER_INVALID_ROLE:
			return true;
		}
		return false;
	}
}
