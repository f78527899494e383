/*
 * Wraps one team-list row clip with a string id; a plain tap counts as a touch, while long touch
 * and touch down are declined, and the owning scroll view calls touchEnd and changeLabel to drive
 * its look.
 */
using UnityEngine;
using pumpkin.display;


public class TeamListScrollItem : ScrollViewItemBase
{
	protected string _id;


    // ------------------------------------------
    public TeamListScrollItem(MovieClip mc, string id) : base(mc)
    {
		_id = id;
    }


	public string m_id
	{
		get
		{
			return _id;
		}
	}


    // ------------------------------------------
    protected override bool _touch()
    {
        return true;
    }


    // ------------------------------------------
    protected override bool _longTouch()
    {
        return false;
    }


    // ------------------------------------------
    protected override bool _touchDown()
    {
        return false;
    }


	// ------------------------------------------
	public virtual void touchEnd()
	{
		this._touchEnd(this);
	}


	// ------------------------------------------
	public void changeLabel( string statusString )
	{
		// Does nothing when the row has no clip.
		if (_mc != null)
		{
			ZnUtils.StopLabel(_mc, statusString);
		}
	}
}
