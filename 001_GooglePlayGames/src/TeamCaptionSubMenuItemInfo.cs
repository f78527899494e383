/*
 * Extends a sub-menu item with a caption type that is set once in the constructor and read back
 * through m_captionType to choose a caption popup.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class TeamCaptionSubMenuItemInfo : TeamSubMenuItemInfo
{
    private int _captionType;

    public int m_captionType
    {
        get
        {
            return this._captionType;
        }
    }

    public TeamCaptionSubMenuItemInfo(int id, ZnCallback.DefaultCallback cbMenu, string title, bool bNew, int captionId)
        : base(id, cbMenu, title, bNew)
    {
        this._captionType = captionId;
    }
}
