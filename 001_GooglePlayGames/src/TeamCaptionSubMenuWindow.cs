/*
 * Sub-menu window whose items can show a caption popup while the pointer is pressed on their
 * detail button. The constructor registers press and release handlers with InputManager, and
 * release() removes them before the base release. A press hit-tests the Details buttons, then
 * creates or reuses a single TeamPopupCaptionWindow and places it to the left of the button that
 * was hit. Releasing the pointer releases the popup.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class TeamCaptionSubMenuWindow : TeamSubMenuWindow
{
    private TeamPopupCaptionWindow _popupCaptionWindow;

    public TeamCaptionSubMenuWindow(DisplayObjectContainer parent, List<TeamSubMenuItemInfo> aMenuInfo, ZnCallback.DefaultCallback cbClosed, AsPoint pos)
        : base(parent, aMenuInfo, cbClosed, pos)
    {
        InputManager.getInstance().addMouseCallback(this, 0, null, null, new InputManager.InputCallbackFunc(this._cbPopupUp), new InputManager.InputCallbackFunc(this._cbPopupDown), 0);
    }

    public override void release()
    {
        InputManager.getInstance().delMouseCallback(this);

        base.release();
    }

    protected override string _getMenuLabel()
    {
        // Adds a suffix to the base naming: with 3 items the label is "3btnDetail".
        return this._aMenuInfo.Count + "btnDetail";
    }

    private bool _cbPopupDown(CEvent e)
    {
        // Presses are ignored while the window is disabled or while ButtonManager reports the
        // pointer over a button, so a menu click does not also open a popup.
        if (_bEnable && !ButtonManager.getInstance().m_bOnButton)
        {
            AsPoint point = InputManager.getInstance().getPoint();

            // -1 marks no hit, so an item whose caption type is -1 shows no popup either.
            int captionId = -1;
            float x = 0;
            float y = 0;

            for (int idx = 0; idx < this._aMenuInfo.Count; ++idx)
            {
                MovieClip aMovieClip = this._wndMc.getChildByTree("windowMc.Details" + (idx + 1) + "Btn") as MovieClip;
                if (aMovieClip == null)
                {
                    // The scan stops at the first missing DetailsNBtn clip. Items that are not
                    // caption items are skipped without stopping it.
                    break;
                }

                TeamCaptionSubMenuItemInfo captionSubMenuData = this._aMenuInfo[idx] as TeamCaptionSubMenuItemInfo;

                if (captionSubMenuData == null)
                {
                    continue;
                }

                Rectangle aRectangle = aMovieClip.getBounds(aMovieClip.stage);
                if (aRectangle.contains(point.x, point.y))
                {
                    captionId = captionSubMenuData.m_captionType;
                    x = aRectangle.left;
                    y = aRectangle.top;
                    break;
                }
            }
            if (captionId != -1)
            {
                if (this._popupCaptionWindow == null)
                {
                    this._popupCaptionWindow = new TeamPopupCaptionWindow(ProcessMain.getInstance().getPriority(1));
                }
                // The popup's width is subtracted so its right edge meets the button's left edge.
                // For example, a button at left 600 and a popup 200 wide give x 400.
                x -= this._popupCaptionWindow.m_mc.width;

                this._popupCaptionWindow.setCaption(captionId);
                this._popupCaptionWindow.setPos(x, y);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true only when a popup existed and was released.
    /// </summary>
    protected bool _cbPopupUp(CEvent e)
    {
        if (this._popupCaptionWindow != null)
        {
            this._popupCaptionWindow.release();
            this._popupCaptionWindow = null;
            return true;
        }
        return false;
    }
}
