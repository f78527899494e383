/*
 * Builds one status row for a window: a label from a message id, the current value, and an
 * optional next value with a cap-dependent color prefix. It sizes itself from the loaded clip so
 * the owning window can lay it out.
 */
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;

public class WindowScoutStatus : WindowItem
{
    MovieClip _statusMc;
    
    public WindowScoutStatus(int mesId, int num, int nextNum, bool bMargin, int cap)
    {
        MovieClip child = ResourceManager.getInstance().createResource("statusSubMc", "UserInterface/UI_Window.swf");

        TextControl.setText(child.getChildByName("textDt"), MessageManager.getInstance().getMessage(mesId));
        // "%5d" pads the value to five characters before full-width conversion; for example, 42
        // becomes three spaces followed by 42.
        TextControl.setText(child.getChildByName("prevDt"), ZnUtils.str2zenkaku(Printf.printf("%5d", num)));

        // A nextNum of -1 hides the next column.
        if (nextNum != -1)
        {
            TextControl.setText(child.getChildByName("nextDt"), MonsterCommon.getStatusCapColor(nextNum, cap) + ZnUtils.str2zenkaku(Printf.printf("%5d", nextNum)));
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
            // A margin trims 3 units from the layout height only; the clip does not move.
            _size.y -= 3.0f;
        }

        _bRearrangement = true;
    }

    public override void enable(bool bEnable)
    {
        // A disabled row is dimmed to half opacity before the base class applies the state.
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
