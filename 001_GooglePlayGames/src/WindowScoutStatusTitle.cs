/*
 * Builds the header row above the status rows, with current and next column titles, and sizes
 * itself from its clip for window layout.
 */
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;

public class WindowScoutStatusTitle : WindowItem
{
    MovieClip _statusMc;
    
    public WindowScoutStatusTitle(bool bNext, bool bMargin)
    {
        MovieClip child = ResourceManager.getInstance().createResource("statusSubTitleMc", "UserInterface/UI_Window.swf");

        TextControl.setText(child.getChildByName("prevDt"), MessageManager.getInstance().getMessage(66));

        // Without bNext, the next column title is hidden.
        if (bNext)
        {
            TextControl.setText(child.getChildByName("nextDt"), MessageManager.getInstance().getMessage(67));
        }
        else
        {
            child.getChildByName("nextDt").visible = false;
        }

        addChild(child);
        _statusMc = child;

        _size.x = _statusMc.width;
        _size.y = _statusMc.height;

        if (bMargin)
        {
            // A margin moves the clip up 4 units and shrinks the layout height by the same amount.
            _statusMc.y -= 4.0f;
            _size.y -= 4.0f;
        }

        _bRearrangement = true;
    }

    public override void enable(bool bEnable)
    {
        // A disabled header is dimmed to half opacity, matching the status rows.
        if (bEnable)
        {
            _statusMc.alpha = 1.0f;
        }
        else
        {
            _statusMc.alpha = 0.5f;
        }

        base.enable(bEnable);
    }
}
