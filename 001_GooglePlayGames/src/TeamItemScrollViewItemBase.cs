/*
 * Base for team item rows that switch their clip between the disable and offMouse frames without
 * losing the scale or child visibility set by earlier layout.
 */
using System.Collections.Generic;
using pumpkin.display;

// チームスキル、チームサプライのスクロールビューアイテム.
public abstract class TeamItemScrollViewItemBase : ScrollViewItem
{
    public TeamItemScrollViewItemBase(MovieClip _mc)
        : base(_mc)
    {
    }


	/// <summary>
	/// Subclasses can narrow this check; with no clip there is nothing to change.
	/// </summary>
	protected virtual bool m_bCanHandleDisable {
		get {
			return (null != _mc);
		}
	}

    public void setDisable(bool bDisable)
    {
		if (!m_bCanHandleDisable) {
			return;
		}
		if (bDisable)
        {
            _stepFrame("disable");
        }
        else
        {
            _stepFrame("offMouse");
        }
    }

    protected void _stepFrame(string id)
    {
        float beforeScaleX = _mc.scaleX;
        float beforeScaleY = _mc.scaleY;

        // hide化復号用.
        Dictionary<string, bool> aVisible = new Dictionary<string, bool>();
        // Jumping to a frame can reset child visibility, so each named child's state is saved
        // first. Child names must be unique, since Dictionary.Add throws on a repeated key.
        for (int i = 0; i < _mc.numChildren; ++i)
        {
            if (null != _mc.getChildAt(i).name)
                aVisible.Add(_mc.getChildAt(i).name, _mc.getChildAt(i).visible);
        }

        // Only the click label plays on; every other label stops on its frame.
        if (id == "click")
        {
            ZnUtils.playLabel(_mc, id);
        }
        else
        {
            ZnUtils.StopLabel(_mc, id);
        }
        
        // hide化復号.
        foreach (string key in aVisible.Keys)
        {
            if (null != _mc.getChildByName(key))
                _mc.getChildByName(key).visible = aVisible[key];
        }


        // Scale is restored after the jump for the same reason as visibility.
        _mc.scaleX = beforeScaleX;
        _mc.scaleY = beforeScaleY;
    }
}
