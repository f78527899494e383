using pumpkin.display;

/// <summary>
/// A caption that pops up over the team screens while a help button is held: a title and a
/// description, placed by the caller and removed by release().
/// </summary>
public class TeamPopupCaptionWindowBase
{
	protected const string _SWF_RESOURCE_PATH = "Team/UI_team.swf";
	protected const string _MC_NAME = "popupCaptionMc";

	protected DisplayObjectContainer	_parent;
	protected MovieClip					_mc;

	public TeamPopupCaptionWindowBase(DisplayObjectContainer parent)
	{
		_parent = parent;
		_mc = ResourceManager.getInstance().createResource(_MC_NAME, _SWF_RESOURCE_PATH);
		_parent.addChild(_mc);
	}

	public MovieClip m_mc
	{
		get { return _mc; }
	}

	public virtual void release()
	{
		if (_mc != null)
		{
			ZnUtils.removeParent(_mc);
			_mc = null;
		}
		_parent = null;
	}

	/// <summary>
	/// Sets the caption's title and description.
	/// </summary>
	public void setCaption(string title, string description)
	{
		TextControl.setText(_mc.getChildByTree("titleMc.textDt"), title, false, true);
		TextControl.setText(_mc.getChildByTree("textMc.textDt"), description, false, true);
	}

	/// <summary>
	/// Places the caption's top left corner at (x, y) in the parent's space.
	/// </summary>
	public void setPos(float x, float y)
	{
		_mc.x = x;
		_mc.y = y;
	}
}
