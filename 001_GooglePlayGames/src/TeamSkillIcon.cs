using pumpkin.display;

/// <summary>
/// The mark shown on the parade, scout and result screens while the team skill works. The icon
/// sits in a position clip whose frame labels ("parade", "paradePose", "scout", "result") place it
/// for each screen; the icon itself plays in, stays and plays out. A show request made while the
/// icon is still animating waits in control() until the animation has ended.
/// </summary>
public class TeamSkillIcon
{
	public static readonly string SWF_RESOURCE_PATH = "Team/UI_teamCommon.swf";

	private const int _REQUEST_NONE	= 0;
	private const int _REQUEST_IN	= 1;
	private const int _REQUEST_OUT	= 2;

	protected MovieClip		_positionMc;
	protected MovieClip		_iconMc;
	protected InStayOutClip	_isoc;
	private int				_request;

	public TeamSkillIcon(DisplayObjectContainer parent, string positionLabel)
	{
		_positionMc = ResourceManager.getInstance().createResource(_MC_NAME, SWF_RESOURCE_PATH);
		ZnUtils.StopLabel(_positionMc, positionLabel);
		parent.addChild(_positionMc);

		_iconMc = _positionMc.getChildByName("iconMc") as MovieClip;
		_isoc = new InStayOutClip(_iconMc, false);
		_request = _REQUEST_NONE;
	}

	/// <summary>
	/// The symbol of the position clip.
	/// </summary>
	protected virtual string _MC_NAME
	{
		get { return "teamSkillIconMc"; }
	}

	public void release()
	{
		if (_isoc != null)
		{
			_isoc.release();
			_isoc = null;
		}
		ZnUtils.removeParent(_positionMc);
		_positionMc	= null;
		_iconMc		= null;
	}

	public void control()
	{
		if (_isoc == null || _isoc.m_bAnim)
		{
			return;
		}

		switch (_request)
		{
		case _REQUEST_IN:
			_request = _REQUEST_NONE;
			_isoc.startIn();
			break;
		case _REQUEST_OUT:
			_request = _REQUEST_NONE;
			_isoc.startOut();
			break;
		}
	}

	/// <summary>
	/// Plays the icon in or out.
	/// </summary>
	public void show(bool bShow)
	{
		_request = bShow ? _REQUEST_IN : _REQUEST_OUT;
		control();
	}

	/// <summary>
	/// Hides the icon at once, without the out animation.
	/// </summary>
	public void closeImmediate()
	{
		_request = _REQUEST_NONE;
		if (_isoc != null)
		{
			_isoc.m_bStay = false;
		}
	}

	/// <summary>
	/// Moves the icon to the place of another screen.
	/// </summary>
	public void changePositionMcLabel(string label)
	{
		ZnUtils.StopLabel(_positionMc, label);
	}

	public void stopLabel(string label)
	{
		ZnUtils.StopLabel(_iconMc, label);
	}
}
