/*
 * Shows a window for picking a team's acceptance setting from three choices, plus a cancel button.
 * The constructor stores the choice currently in effect. _setup loads the window clip and its
 * title text, and _createBtn labels each menu button, shows a check icon on the current choice and
 * binds a click handler. Each handler writes an id into m_selectId and closes the window, so once
 * the window is closed the caller reads m_selectId, or m_bCancel.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.events;

public class TeamFilterStatusWindow: TeamSelectMenuWindowBase
{
    public const int MENU_ID_ANYONE = 0;
    public const int MENU_ID_BLOCK = 1;
    public const int MENU_ID_PASSWORD = 2;
    /// <summary>
    /// Id of the choice currently in effect, compared in _createBtn to decide which check icon is
    /// visible.
    /// </summary>
    int _putFrameMenuId = -1;

    public TeamFilterStatusWindow(DisplayObjectContainer parent, int putFrameMenuId, ZnCallback.DefaultCallback cbClosed = null) : 
            base(parent, cbClosed)
    {
        _putFrameMenuId = putFrameMenuId;
    }

    public DisplayObject m_display
    {
        get { return _wndMc; }
    }

    public bool m_bCancel
    {
        // True when m_selectId is -1, which is the value the cancel handler stores.
        get { return m_selectId == -1; }
    }

    override protected void _setup()
    {
        _setWndMc((ResourceManager.getInstance().createResource("filterStatusMc", "Team/UI_team.swf")));
        var windowMc = _wndMc.getChildByName("windowMc") as MovieClip;
        var textDt = windowMc.getChildByTree("textMc.textDt");
        TextControl.setIdText(textDt, 2183);

    }

    override protected void _createBtn()
    {
        var windowMc = _wndMc.getChildByName("windowMc") as MovieClip;

        var menu1Btn = windowMc.getChildByTree("menu1Btn");
        TextControl.setText(menu1Btn.getChildByTree("textMc.textDt"), TeamUtils.getAcceptTypeString(MENU_ID_ANYONE));
        // When _putFrameMenuId is 0, 1 or 2, exactly one of the three check icons is shown; any
        // other value leaves all three hidden.
        menu1Btn.getChildByTree("checkIconMc").visible = _putFrameMenuId == MENU_ID_ANYONE;

        _addBtn(menu1Btn, _cbClickAnyoneBtn);


        var menu2Btn = windowMc.getChildByTree("menu2Btn");
        TextControl.setText(menu2Btn.getChildByTree("textMc.textDt"), TeamUtils.getAcceptTypeString(MENU_ID_PASSWORD));
        // The password text is set only when the team has a password; otherwise the clip keeps its
        // own text.
        if (ProfileSystem.m_profileUser.m_team.m_teamInfo.m_password != null)
        {
            TextControl.setText(menu2Btn.getChildByTree("searchTextMc.textDt"), ProfileSystem.m_profileUser.m_team.m_teamInfo.m_password);
        }
        menu2Btn.getChildByTree("checkIconMc").visible = _putFrameMenuId == MENU_ID_PASSWORD;


        _addBtn(menu2Btn, _cbClickPasswordBtn);

        // The menu order on screen (anyone, password, block) differs from the id order.
        var menu3Btn = windowMc.getChildByTree("menu3Btn");
        TextControl.setText(menu3Btn.getChildByTree("textMc.textDt"), TeamUtils.getAcceptTypeString(MENU_ID_BLOCK));
        menu3Btn.getChildByTree("checkIconMc").visible = _putFrameMenuId == MENU_ID_BLOCK;

        _addBtn(menu3Btn, _cbClickBlockBtn);

        var cancelBtn = windowMc.getChildByTree("cancelBtn");
        TextControl.setIdText(cancelBtn.getChildByTree("textMc.textDt"), 5);

        _addBtn(cancelBtn, _cbClickCancelBtn);
    }

    private void _cbClickAnyoneBtn(ButtonBase buttonbase, AsPoint pt)
    {
        m_selectId = MENU_ID_ANYONE;
        close();
    }

    private void _cbClickBlockBtn(ButtonBase buttonbase, AsPoint pt)
    {
        m_selectId = MENU_ID_BLOCK;
        close();
    }

    private void _cbClickPasswordBtn(ButtonBase buttonbase, AsPoint pt)
    {
        m_selectId = MENU_ID_PASSWORD;
        close();
    }

    /// <summary>
    /// Stores -1, which no menu id uses, so m_bCancel can tell a cancel apart from a choice.
    /// </summary>
    private void _cbClickCancelBtn(ButtonBase buttonbase, AsPoint pt)
    {
        m_selectId = -1; // Cancel
        close();
    }
}
