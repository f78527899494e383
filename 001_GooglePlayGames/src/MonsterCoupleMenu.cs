/*
 * Drives a two-level help menu as a phase state machine. The main window holds an info button; the
 * sub-window holds four help buttons and a back button. _setPhase runs a phase's entry step once
 * when the phase changes. control, called every frame, runs the current phase's polling step,
 * which advances when an InStayOutClip reaches its stay or end state. Button callbacks move the
 * phases, a help button picks a message for the shared CharaWnd to show, and _cbSubStart tells the
 * owner when the sub-menu opens and when it has finished closing.
 */
using System.Collections;
using pumpkin.display;

public class MonsterCoupleMenu
{
        //================================================================================
        //論理構成

        private bool _bClosed;
        /// <summary>
        /// Starts at 0, equal to _PHASE_NONE, so the constructor's first _setPhase call sees a
        /// change and runs the opening step.
        /// </summary>
        private int _phase;

        private const int _PHASE_NONE = 0;
        private const int _PHASE_MENU_OPEN = 1;
        private const int _PHASE_MENU_SELECT = 2;
        private const int _PHASE_SUB_MENU_OPEN = 3;
        private const int _PHASE_SUB_MENU_SELECT = 4;
        private const int _PHASE_SUB_MENU_CLOSE = 5;
        private const int _PHASE_SUB_MENU_MESSAGE = 6;
        private const int _PHASE_SUB_MENU_RESELECT = 7;
        private const int _PHASE_CLOSE = 100; // 終了

        private DisplayObjectContainer _parent;

        private Sprite _menuSpr;
        private Sprite _subMenuSpr;

        private CharaWnd _charWnd;

        /// <summary>
        /// Belongs to the caller: this class toggles its enabled state together with the info
        /// button and only drops the reference in release.
        /// </summary>
        ButtonBase _globalBackBtn;

        /// <summary>
        /// Called with true as the sub-menu starts opening and with false once its closing
        /// animation has ended.
        /// </summary>
        ZnCallback.BoolCallback _cbSubStart;

        InStayOutClip _menuIsoc;

        InStayOutClip _subMenuIsoc;

        ButtonBase _infoButton;

        ButtonBase _helpButton1;
        ButtonBase _helpButton2;
        ButtonBase _helpButton3;
        ButtonBase _helpButton4;

        ButtonBase _backButton;

        /// <summary>
        /// Message id chosen by the last help button, read when the message phase starts. It stays
        /// 0 until a help button is pressed.
        /// </summary>
        int _selectHelpMsgId;

        public MonsterCoupleMenu(DisplayObjectContainer parent, ButtonBase globalBackBtn, CharaWnd charWnd, ZnCallback.BoolCallback cbSubStart)
        {
                _parent = parent;
                _globalBackBtn = globalBackBtn;
                _charWnd = charWnd;
                _cbSubStart = cbSubStart;

                _menuSpr = new Sprite();
                _parent.addChild(_menuSpr);
                // The sub-menu gets its own sprite, added after the main menu sprite, so each
                // window clip can animate in and out on its own.
                _subMenuSpr = new Sprite();
                _parent.addChild(_subMenuSpr);

                _bClosed = false;

                MovieClip menuWinMc = ResourceManager.getInstance().createResource("SysMenuWinMc", MonsterCoupleProcess.getRegistFileNameArray()[0] as string);
                _menuSpr.addChild(menuWinMc);
                _menuIsoc = new InStayOutClip(menuWinMc);

                _infoButton = new ButtonBase(menuWinMc.getChildByTree("menuWinMc.MenuSelectBtn2"), _cbInfo);
                TextControl.setIdText(_infoButton.getMc().getChildByTree("textMc.textDt"), 1483);
                ButtonManager.getInstance().addButton(_infoButton, ButtonManager.CATEGORY_DEFAULT);

                MovieClip subMenuWinMc = ResourceManager.getInstance().createResource("SubMenuWinMc", MonsterCoupleProcess.getRegistFileNameArray()[0] as string);
                _subMenuSpr.addChild(subMenuWinMc);
                _subMenuIsoc = new InStayOutClip(subMenuWinMc);
                TextControl.setIdText(subMenuWinMc.getChildByTree("subMenuMc.TitleTextMc.textDt"), 1483);

                // The four help buttons share _cbHelp, which maps the pressed button to its
                // message id.
                _helpButton1 = new ButtonBase(subMenuWinMc.getChildByTree("subMenuMc.MenuSelectBtn1"), _cbHelp);
                TextControl.setIdText(_helpButton1.getMc().getChildByTree("textMc.textDt"), 1484);
                ButtonManager.getInstance().addButton(_helpButton1, ButtonManager.CATEGORY_DEFAULT);

                _helpButton2 = new ButtonBase(subMenuWinMc.getChildByTree("subMenuMc.MenuSelectBtn2"), _cbHelp);
                TextControl.setIdText(_helpButton2.getMc().getChildByTree("textMc.textDt"), 1485);
                ButtonManager.getInstance().addButton(_helpButton2, ButtonManager.CATEGORY_DEFAULT);

                _helpButton3 = new ButtonBase(subMenuWinMc.getChildByTree("subMenuMc.MenuSelectBtn3"), _cbHelp);
                TextControl.setIdText(_helpButton3.getMc().getChildByTree("textMc.textDt"), 1486);
                ButtonManager.getInstance().addButton(_helpButton3, ButtonManager.CATEGORY_DEFAULT);

                _helpButton4 = new ButtonBase(subMenuWinMc.getChildByTree("subMenuMc.MenuSelectBtn4"), _cbHelp);
                TextControl.setIdText(_helpButton4.getMc().getChildByTree("textMc.textDt"), 1487);
                ButtonManager.getInstance().addButton(_helpButton4, ButtonManager.CATEGORY_DEFAULT);

                _backButton = new ButtonBase(subMenuWinMc.getChildByTree("subMenuMc.MenuCloseBtn"), _cbBack);
                TextControl.setIdText(_backButton.getMc().getChildByTree("textMc.textDt"), 3);
                ButtonManager.getInstance().addButton(_backButton, ButtonManager.CATEGORY_DEFAULT);

                // Every button starts disabled. The main menu is enabled once its opening
                // animation reaches stay, and the sub-menu when it is opened.
                setMenuEnable(false);
                _setSubMenuEnable(false);

                _setPhase(_PHASE_MENU_OPEN);
        }

        public bool m_bClosed { get { return _bClosed; } }

        /// <summary>
        /// Unregisters and releases every button this class created, removes both sprites and
        /// releases both clip wrappers. _globalBackBtn and _charWnd belong to the caller and are
        /// only dereferenced.
        /// </summary>
        public void release()
        {
                _parent = null;
                _globalBackBtn = null;
                _charWnd = null;

                if (_infoButton != null)
                {
                        ButtonManager.getInstance().delButton(_infoButton, true);
                        _infoButton.release();
                        _infoButton = null;
                }
                if (_helpButton1 != null)
                {
                        ButtonManager.getInstance().delButton(_helpButton1, true);
                        _helpButton1.release();
                        _helpButton1 = null;
                }
                if (_helpButton2 != null)
                {
                        ButtonManager.getInstance().delButton(_helpButton2, true);
                        _helpButton2.release();
                        _helpButton2 = null;
                }
                if (_helpButton3 != null)
                {
                        ButtonManager.getInstance().delButton(_helpButton3, true);
                        _helpButton3.release();
                        _helpButton3 = null;
                }
                if (_helpButton4 != null)
                {
                        ButtonManager.getInstance().delButton(_helpButton4, true);
                        _helpButton4.release();
                        _helpButton4 = null;
                }
                if (_backButton != null)
                {
                        ButtonManager.getInstance().delButton(_backButton, true);
                        _backButton.release();
                        _backButton = null;
                }

                // 自身を削除
                if (_menuSpr.parent != null)
                {
                        _menuSpr.parent.removeChild(_menuSpr);
                }
                _menuSpr = null;
                if (_subMenuSpr.parent != null)
                {
                        _subMenuSpr.parent.removeChild(_subMenuSpr);
                }
                _subMenuSpr = null;

                _menuIsoc.release();
                _menuIsoc = null;
                _subMenuIsoc.release();
                _subMenuIsoc = null;
        }


        private void _setPhase(int phase)
        {
                // Setting the phase that is already current does nothing, so an entry step never
                // runs twice in a row.
                if (_phase != phase)
                {
                        _phase = phase;
                        switch (_phase)
                        {
                                case _PHASE_MENU_OPEN:
                                        _changeMenuOpen();
                                        break;
                                case _PHASE_MENU_SELECT:
                                        _changeMenuSelect();
                                        break;
                                case _PHASE_SUB_MENU_OPEN:
                                        _changeSubMenuOpen();
                                        break;
                                case _PHASE_SUB_MENU_SELECT:
                                        _changeSubMenuSelect();
                                        break;
                                case _PHASE_SUB_MENU_CLOSE:
                                        _changeSubMenuClose();
                                        break;
                                case _PHASE_SUB_MENU_MESSAGE:
                                        _changeSubMenuMessage();
                                        break;
                                case _PHASE_SUB_MENU_RESELECT:
                                        _changeSubMenuReselect();
                                        break;
                                case _PHASE_CLOSE:
                                        _changeClose();
                                        break;
                        }
                }
        }

        public void control()
        {
                // The select, message and reselect phases do nothing per frame; they wait for a
                // button callback or the CharaWnd callback instead.
                switch (_phase)
                {
                        case _PHASE_MENU_OPEN:
                                _controlMenuOpen();
                                break;
                        case _PHASE_MENU_SELECT:
                                _controlMenuSelect();
                                break;
                        case _PHASE_SUB_MENU_OPEN:
                                _controlSubMenuOpen();
                                break;
                        case _PHASE_SUB_MENU_SELECT:
                                _controlSubMenuSelect();
                                break;
                        case _PHASE_SUB_MENU_CLOSE:
                                _controlSubMenuClose();
                                break;
                        case _PHASE_SUB_MENU_MESSAGE:
                                _controlSubMenuMessage();
                                break;
                        case _PHASE_SUB_MENU_RESELECT:
                                _controlSubMenuReselect();
                                break;
                        case _PHASE_CLOSE:
                                _controlClose();
                                break;
                }
        }

        //================================================================================
        // _PHASE_MENU_OPEN
        private void _changeMenuOpen()
        {
                // Disables both menus for the whole opening animation, so no button acts before
                // the window is in place.
                setMenuEnable(false);
                _setSubMenuEnable(false);
                _menuIsoc.startIn(null);
        }

        private void _controlMenuOpen()
        {
                // m_bStay means the in animation has finished; only then are the info and global
                // back buttons enabled.
                if (_menuIsoc.m_bStay)
                {
                        setMenuEnable(true);
                        _setPhase(_PHASE_MENU_SELECT);
                }
        }

        //================================================================================
        // _PHASE_MENU_SELECT
        private void _changeMenuSelect()
        {
        }

        private void _controlMenuSelect()
        {
        }

        //================================================================================
        // _PHASE_SUB_MENU_OPEN
        private void _changeSubMenuOpen()
        {
                // Tells the owner first, then moves input from the main menu to the sub-menu while
                // its window animates in.
                _cbSubStart(true);
                setMenuEnable(false);
                _setSubMenuEnable(true);
                _subMenuIsoc.startIn(null);
        }

        private void _controlSubMenuOpen()
        {
                if (_subMenuIsoc.m_bStay)
                {
                        _setPhase(_PHASE_SUB_MENU_SELECT);
                }
        }

        //================================================================================
        // _PHASE_SUB_MENU_SELECT
        private void _changeSubMenuSelect()
        {
        }

        private void _controlSubMenuSelect()
        {
        }

        //================================================================================
        // _PHASE_SUB_MENU_CLOSE
        private void _changeSubMenuClose()
        {
                // Main menu buttons are enabled as soon as the sub-menu starts closing; the
                // sub-menu's buttons are disabled at once.
                setMenuEnable(true);
                _setSubMenuEnable(false);
                _subMenuIsoc.startOut(null);
        }

        private void _controlSubMenuClose()
        {
                // The owner is called with false only after the out animation reaches its end
                // state. The menu then goes back to waiting for the info button.
                if (_subMenuIsoc.m_bEnd)
                {
                        _cbSubStart(false);
                        _setPhase(_PHASE_MENU_SELECT);
                }
        }

        //================================================================================
        // _PHASE_SUB_MENU_MESSAGE
        private void _changeSubMenuMessage()
        {
                // Sub-menu buttons stay off while the character window shows the message, so
                // another help choice cannot start over it.
                _setSubMenuEnable(false);
                _charWnd.changeCharacter(122);
                // The message text is split at each "@\n" into the list given to the window. When
                // the window's callback fires, the phase moves to reselect.
                ArrayList message = AScomp.split(MessageManager.getInstance().getMessage(_selectHelpMsgId), "@\n");
                _charWnd.setMessage(message, 0, delegate(CharaWnd wnd) { _setPhase(_PHASE_SUB_MENU_RESELECT); }, true);
        }

        private void _controlSubMenuMessage()
        {
        }

        //================================================================================
        // _PHASE_SUB_MENU_RESELECT
        private void _changeSubMenuReselect()
        {
                // Re-enables the help and back buttons and closes the character window. Pressing
                // another help button from here enters the message phase again, because that phase
                // differs from reselect.
                _setSubMenuEnable(true);
                _charWnd.close(null);
        }

        private void _controlSubMenuReselect()
        {
        }

        //================================================================================
        // _PHASE_CLOSE
        private void _changeClose()
        {
                // Disables everything and plays the main window's out animation; _controlClose
                // sets m_bClosed once it ends.
                setMenuEnable(false);
                _setSubMenuEnable(false);
                _menuIsoc.startOut(null);
        }

        private void _controlClose()
        {
                if (_menuIsoc.m_bEnd)
                {
                        _bClosed = true;
                }
        }

        /// <summary>
        /// Public, so the owner can also lock or unlock the main menu, together with its own global
        /// back button.
        /// </summary>
        public void setMenuEnable(bool bEnable)
        {
                _infoButton.enable(bEnable);
                _globalBackBtn.enable(bEnable);
        }
        private void _setSubMenuEnable(bool bEnable)
        {
                _helpButton1.enable(bEnable);
                _helpButton2.enable(bEnable);
                _helpButton3.enable(bEnable);
                _helpButton4.enable(bEnable);
                _backButton.enable(bEnable);
        }

        private void _cbInfo(ButtonBase button, AsPoint pos)
        {
                _setPhase(_PHASE_SUB_MENU_OPEN);
        }

        private void _cbHelp(ButtonBase button, AsPoint pos)
        {
                // Example: pressing _helpButton3 selects message 1491. A button that matches none
                // leaves the previous id in place.
                if (_helpButton1 == button)
                {
                        _selectHelpMsgId = 1489;
                }
                else if (_helpButton2 == button)
                {
                        _selectHelpMsgId = 1490;
                }
                else if (_helpButton3 == button)
                {
                        _selectHelpMsgId = 1491;
                }
                else if (_helpButton4 == button)
                {
                        _selectHelpMsgId = 1492;
                }
                _setPhase(_PHASE_SUB_MENU_MESSAGE);
        }

        private void _cbBack(ButtonBase button, AsPoint pos)
        {
                // Back closes only the sub-menu; the main menu stays open.
                _setPhase(_PHASE_SUB_MENU_CLOSE);
        }

}
