/*
 * Runs the in-battle pause menu: a pause button that opens an overlay with ally status portraits,
 * enemy hover info, a command menu and sub-windows for strategy, parade rules, retire confirmation
 * and revival. The owner calls control() every frame, and nothing in it runs while _bPauseMenu is
 * false. Opening goes through changePause or the button callback to _openPauseMenu and
 * _showPauseMenu(true), which pauses through _cbPause, tags the current ButtonManager buttons and
 * hooks mouse callbacks. Closing is split: _showPauseMenu(false) asks each sub-window to close,
 * and _controlClosing finishes only once all report closed, then unpauses and, if retire was
 * confirmed, calls the retire callback. _phase selects which sub-menu gets per-frame control, and
 * _updatePauseBtnEnable combines six flags into the pause button's enabled state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

/// <summary>
/// Derives from MovieClip so the menu is itself a display object; the constructor attaches it under
/// the battle's priority sprite 118.
/// </summary>
public class BattlePauseMenu : MovieClip
{
    /// <summary>
    /// Values for _phase. _setPhase builds a sub-menu on entering the strategy or parade rule
    /// phase, and control() drives them each frame. _PHASE_NONE is the only phase in which
    /// changePause may close the menu.
    /// </summary>
    protected const int _PHASE_NONE = 0;
    protected const int _PHASE_CHARA_WND = 1;
    protected const int _PHASE_STRATEGY_MENU = 2;
    protected const int _PHASE_PARADE_RULE = 3;

    /// <summary>
    /// Layout of the ally portrait row: up to eight slots, centred on x 470 at y 16 with a
    /// one-pixel gap. The highlighted portrait eases toward scale 1 and the others toward 0.7.
    /// </summary>
    protected const int _STATUS_MAX = 8;
    protected const float _STATUS_X = 470f;
    protected const float _STATUS_Y = 16f;
    protected const float _STATUS_MARGIN_X = 1f;
    protected const float _STATUS_SELECTED_SCALE = 1f;
    protected const float _STATUS_NOT_SELECTED_SCALE = 0.7f;
    /// <summary>
    /// Command ids compared with _indication.m_menuId in _controlWndMenu; any id not listed here
    /// reopens the command menu.
    /// </summary>
    public const int _MENU_ID_ESCAPE = 1;
    public const int _MENU_ID_STRATEGY = 8;
    public const int _MENU_ID_PARADE_RULE = 9;
    public const int _MENU_ID_EXIT = 99;
    protected const int _SELECT_MODE_STATUS = 1;

    protected const float _MENU_X = 80f;
    protected const float _MENU_Y = 150f;
    protected const float _WND_HELP_X = 692f;
    protected const float _WND_HELP_Y = 158f;

    protected WindowSubMenu _statusTextButton;
    protected WindowTextButton _oneStatusTextButton;
    protected WindowTextButton _allStatustextButton;
    protected WindowTextButton _strategyTextButton;
    protected WindowTextButton _escapeTextButton;
    protected WindowTextButton _backTextButton;
    protected CreatureManager _creatureManager;
    protected BattleParam _battleParam;
    /// <summary>
    /// _cbPause receives true when the menu opens and false once closing has finished; _cbRetire
    /// runs after that false call, and only when retire was confirmed.
    /// </summary>
    protected ZnCallback.BoolCallback _cbPause;
    protected ZnCallback.DefaultCallback _cbRetire;
    /// <summary>
    /// Holds one of the _PHASE_ constants and changes only through _setPhase, which is what builds
    /// each sub-menu.
    /// </summary>
    protected int _phase;
    protected int _animFrame;
    protected MovieClip _mcMonster;
    protected MovieClip _effectBaseMc;
    protected MovieClip _pauseMenuMc;
    /// <summary>
    /// Extra global buttons, registered with ButtonManager when the menu opens and enabled or
    /// disabled together with it.
    /// </summary>
    protected ArrayList _aPauseMenuBtn;
    /// <summary>
    /// _bShowPauseMenu is true from the open request to the close request. _bPauseMenu stays true
    /// until _controlClosing finishes, so it also covers the closing stretch that
    /// _bClosingPauseMenu marks.
    /// </summary>
    protected bool _bShowPauseMenu;
    protected bool _bPauseMenu;
    protected bool _bClosingPauseMenu;
    /// <summary>
    /// Set when the retire prompt is answered with its first button; _controlClosing reads it to
    /// keep the pause button hidden and to fire _cbRetire.
    /// </summary>
    protected bool _bDecideRetire;
    /// <summary>
    /// _aStatus is a fixed pool of _STATUS_MAX ally portraits reused on each open. _numStatus
    /// counts how many _showStatus filled, and only indices below it are hit tested.
    /// </summary>
    protected ArrayList _aStatus;
    protected int _numStatus;
    protected Sprite _menuBase;
    protected Sprite _mouseOnBase;
    protected Sprite _mouseOnBaseEnemy;
    protected MonsterOnStatus _monStatus;
    private List<MonsterOnStatus> _aEnemyStatus = new List<MonsterOnStatus>();
    /// <summary>
    /// One portrait per enemy, built by _resetPauseMenu and indexed instead of _aStatus when
    /// _bSelectEnemy is true; _controlClosing sets it back to null.
    /// </summary>
    protected ArrayList _aEnemy;
    protected int _numStatusEnemy;
    protected bool _bSelectEnemy;
    protected ButtonBase _pauseButton;
    /// <summary>
    /// Index of the highlighted portrait in the list chosen by _bSelectEnemy, or -1 for none.
    /// </summary>
    protected int _activeStatusIdx;
    protected MonsterStatusWindow _statusWindow;
    /// <summary>
    /// Index the status window asked to highlight, set on opening and on its monster-change event;
    /// the next _controlStatus consumes it and resets it to -1.
    /// </summary>
    protected int _activeStatusIdxByStatusWnd;
    /// <summary>
    /// Gates hover highlighting and clicks on portraits and monsters. Cleared whenever a sub-window
    /// takes over, set again when the command menu reopens or the status window closes.
    /// </summary>
    protected bool _bEnableStatusMouse;
    protected bool _bOpenStatusWnd;
    protected bool _bKeepActive;
    protected MonsterShortCutMenu _monsterMenu;
    protected bool _bShowButton;
    protected bool _bDisableByEvent;
    /// <summary>
    /// Inputs ANDed by _updatePauseBtnEnable: _bEnable and _bGameEnable are set from outside,
    /// _bInnerEnable is false while the menu is open or after retire, and _bEventMode true disables
    /// the button.
    /// </summary>
    protected bool _bEnable;
    protected bool _bInnerEnable;
    protected bool _bGameEnable;
    protected bool _bEventMode;
    private bool _bVisible = true;
    protected BattlePauseMenuIndication _indication;
    protected bool _bUseProtcol;
    /// <summary>
    /// -1 when no command from the command menu is pending.
    /// </summary>
    protected int _menuCommand;
    protected int _openStatusIdx;
    protected bool _bButtonOn;
    protected CharaWnd _charaWnd;
    protected int _selectMode;
    protected EffectManager _effectManager;
    /// <summary>
    /// Message id for the retire confirmation, replaceable through m_retireYnMessageId.
    /// </summary>
    protected int _retireYnMessageId;
    protected bool _bForbidEscape;
    protected string _escapeMessage;
    protected BattlePauseMenuOperations _operation;
    /// <summary>
    /// True while the menu was opened for a revival check; changePause ignores every call until
    /// _endReviveCheck clears it.
    /// </summary>
    protected bool _bRevival;
    protected int _oldSpeed;
    protected ParadeRuleMenu _paradeRuleMenu;
    /// <summary>
    /// Camera override state: while _bDirectCamera is set, _controlCamera eases the background
    /// toward _cameraOffset and _cameraScale.
    /// </summary>
    protected bool _bDirectCamera;
    protected float _cameraOffset;
    protected float _cameraScale;

    public delegate UnityEngine.Object BattlePauseMenu_cbChangePauseMenuCallback(bool bPause);
    public delegate UnityEngine.Object _openCharaWnd_cbRevivalGiveupCheckCallback(CharaWnd wnd);

    /// <summary>
    /// Builds every layer once and leaves the menu closed until changePause or the button opens it.
    /// Children are added in stacking order, so the enemy hover layer sits lowest and the ally
    /// hover layer highest, above the clip that holds the selected monster.
    /// </summary>
    public BattlePauseMenu(BattleParam battleParam, CreatureManager creatureManager, ZnCallback.BoolCallback cbPause)
    {
        _creatureManager = creatureManager;
        _battleParam = battleParam;
        _cbPause = cbPause;
        _cbRetire = null;
        _bShowButton = false;
        _bEnable = true;
        _bInnerEnable = true;
        _bGameEnable = true;
        _bEventMode = false;
        _bDisableByEvent = false;
        _openStatusIdx = -1;
        _bSelectEnemy = false;
        _bRevival = false;
        _bForbidEscape = false;
        _retireYnMessageId = 431;
        _effectManager = new EffectManager();
        // The menuMc.menuBtn child of this clip becomes the pause button below, and menuMc plays
        // the show and hide animations.
        _pauseMenuMc = ResourceManager.getInstance().createResource("PauseMenuMc", "UserInterface/UI_ParadeMenu.swf");
        _mcMonster = new MovieClip();
        _effectBaseMc = new MovieClip();
        _menuBase = new Sprite();
        _mouseOnBaseEnemy = new Sprite();
        _mouseOnBase = new Sprite();
        base.addChild(_mouseOnBaseEnemy);
        base.addChild(_pauseMenuMc);
        base.addChild(_effectBaseMc);
        base.addChild(_menuBase);
        base.addChild(_mcMonster);
        base.addChild(_mouseOnBase);
        _aPauseMenuBtn = new ArrayList();
        foreach (ButtonBase button in _aPauseMenuBtn)
        {
            button.setGlobal(true);
        }
        _pauseButton = ButtonManager.getInstance().createButton(_pauseMenuMc.getChildByTree("menuMc.menuBtn"), _cbPauseButton, null);
        _updatePauseBtnEnable();
        // Exploration mode gets no command menu, so _indication stays null there.
        if (!ProfileSystem.getInstance().m_bExploration)
        {
            _createWndMenu();
        }
        _charaWnd = null;
        // The portrait pool must exist before any open, because _showStatus fills it by index.
        _createStatus();
        _monStatus = new MonsterOnStatus(_mouseOnBase, _creatureManager, true);
        _bShowPauseMenu = false;
        _bPauseMenu = false;
        // The status window sits on priority sprite 120, above this menu on 118, and reports
        // closing, monster changes, strategy and skill permission changes back through these
        // events.
        _statusWindow = new MonsterStatusWindow(_battleParam.getPrioritySpr(120));
        _statusWindow.addEventListener("APPEVENT_WND_END_CLOSE", _onEndCloseStatusWnd);
        _statusWindow.addEventListener("APPEVENT_CHANGE_SELECT_PROF_MONS", _onChangeMons);
        _statusWindow.addEventListener("APPEVENT_CHANGE_MONS_STRATEGY", _onChangeMonsStrategy);
        _statusWindow.addEventListener("APPEVENT_CHANGE_MONS_SKILL_PERMIT", _onChangeMonsSkillPermit);
        _monsterMenu = new MonsterShortCutMenu();
        _bOpenStatusWnd = false;
        _selectMode = _SELECT_MODE_STATUS;
        _battleParam.getPrioritySpr(118).addChild(this);
    }

    /// <summary>
    /// Collects the resource paths this menu and its sub-components use, merging their own lists
    /// with the hand and carriage avatar clips and the parade menu clip that the constructor loads.
    /// </summary>
    public static ArrayList getRegistFileNameArray()
    {
        ArrayList rc = new ArrayList(new string[]{
            "Event/Chr/Hand.swf",
			_carriageAvatarSwfPath
        });
        rc.AddRange(BattlePauseMenuStatus.getRegistFileNameArray());
        rc.AddRange(BattlePauseMenuIndication.getRegistFileNameArray());
        rc.AddRange(BattlePauseMenuOperations.getRegistFileNameArray());
        rc.AddRange(BattlePauseMenuOperationSelect.getRegistFileNameArray());
        rc.Add("UserInterface/UI_ParadeMenu.swf");
        return rc;
    }

    // 弱参照でなく強参照で渡しているので、待機に戻った後、呼びだされないと、解放されずメモリが無駄に溜まってしまう
    // 戦闘開始時に開放しても遅いので気を付けるべき
    // ボタンステートにイベントがはられているのがマズイ
    public void release()
    {
        // Sub-windows and portraits are released before the buttons and display objects they were
        // built on.
        _releaseWndMenu();
        if (_statusWindow != null)
        {
            _statusWindow.release();
            _statusWindow = null;
        }
        if (_monsterMenu != null)
        {
            _monsterMenu.release();
            _monsterMenu = null;
        }
        if (_monStatus != null)
        {
            _monStatus.release();
            _monStatus = null;
        }
        _releaseStatus();
        _releaseCharaWnd();
        foreach (ButtonBase button in _aPauseMenuBtn)
        {
            ButtonManager.getInstance().delButton(button);
        }
        _aPauseMenuBtn = new ArrayList();
        // Released while still open: removes the mouse hook and restores the button tag that
        // opening installed, as _controlClosing would on a normal close.
        if (_bPauseMenu)
        {
            InputManager.getInstance().delMouseCallback(this);
            ButtonManager.getInstance().resumeTag();
            _bPauseMenu = false;
        }
        foreach (MonsterOnStatus enemy in _aEnemyStatus)
        {
            enemy.release();
        }
        _aEnemyStatus.Clear();

        // The pause button is unregistered and dropped, so nothing that touches it may run after
        // release.
        ButtonManager.getInstance().delButton(_pauseButton);
        _pauseButton = null;
        _effectManager.release();
        _effectManager = null;
        _effectBaseMc.parent.removeChild(_effectBaseMc);

        // Detaches the menu from its priority sprite before dropping its own child clips.
        if (base.parent != null)
        {
            base.parent.removeChild(this);
        }
        base.removeChild(_pauseMenuMc);
        _pauseMenuMc = null;
        if (_mcMonster != null)
        {
            ZnUtils.removeMcAllChild(_mcMonster);
            if (_mcMonster.parent != null)
            {
                _mcMonster.parent.removeChild(_mcMonster);
                _mcMonster = null;
            }
        }
        _cbPause = null;
    }

    /// <summary>
    /// Hiding also disables the pause button, because _bVisible is one of the inputs of
    /// _updatePauseBtnEnable.
    /// </summary>
    public bool m_bVisible
    {
        get { return _bVisible; }

        set
        {
            _bVisible = value;
            _pauseMenuMc.visible = value;
            _updatePauseBtnEnable();
        }
    }

    public bool m_bShowPauseMenu { get { return _bShowPauseMenu; } }
    public bool m_bPauseMenu { get { return _bPauseMenu; } }

    /// <summary>
    /// True only when the button is shown and ButtonManager reports it enabled.
    /// </summary>
    public bool m_pauseBtnEnable { get { return (_bShowButton && _pauseButton.isEnable()); } }

    /// <summary>
    /// Like setGameEnable and setEventMode, only recomputes the button state when the value
    /// actually changes.
    /// </summary>
    public void setEnable(bool val)
    {
        if (_bEnable != val)
        {
            _bEnable = val;
            _updatePauseBtnEnable();
        }
    }

    /// <summary>
    /// Resets the pause button's look to its offMouse state without touching whether it is enabled.
    /// </summary>
    public void forceDefauleButton()
    {
        _pauseButton.changeStatus("offMouse");
    }

    public void setGameEnable(bool val)
    {
        if (_bGameEnable != val)
        {
            _bGameEnable = val;
            _updatePauseBtnEnable();
        }
    }

    /// <summary>
    /// While set, showPauseButton(true) is ignored; hiding still works.
    /// </summary>
    public bool bDisableByEvent
    {
        set { _bDisableByEvent = value; }
    }

    public void setEventMode(bool val)
    {
        if (_bEventMode != val)
        {
            _bEventMode = val;
            _updatePauseBtnEnable();
        }
    }
    /// <summary>
    /// Example: with the button shown and visible but an event running, _bEventMode true makes val
    /// false and the button is disabled. When enabled, updateOnMouse refreshes hover so a pointer
    /// already resting on the button is noticed.
    /// </summary>
    protected void _updatePauseBtnEnable()
    {
        bool val
            = _bEnable
            && _bInnerEnable
            && _bGameEnable
            && !_bEventMode
            && _bShowButton
            && _bVisible;
        _pauseButton.enable(val);
        if (val)
        {
            ButtonManager.getInstance().updateOnMouse();
        }
    }
    /// <summary>
    /// Applies _bVisible to each extra button and to the pause button.
    /// </summary>
    protected void _visibleButton()
    {
        foreach (ButtonBase button in _aPauseMenuBtn)
        {
            button.visible(_bVisible);
        }
        _pauseButton.visible(_bVisible);
    }

    /// <summary>
    /// Only switches the button clip between its normal and disable labels; its enabled state is
    /// left alone.
    /// </summary>
    public void eventButtonLight(bool bOn)
    {
        if (bOn)
        {
            ZnUtils.StopLabel(_pauseMenuMc.getChildByTree("menuMc.menuBtn"), "normal");
        }
        else
        {
            ZnUtils.StopLabel(_pauseMenuMc.getChildByTree("menuMc.menuBtn"), "disable");
        }
    }

    public void setRetireCallback(ZnCallback.DefaultCallback cbRetire)
    {
        _cbRetire = cbRetire;
    }

    /// <summary>
    /// Per-frame entry point. The phase sub-menu runs first so that a close it triggers is seen by
    /// _controlClosing in the same frame.
    /// </summary>
    public void control()
    {
        if (_bPauseMenu)
        {

            switch (_phase)
            {
                case _PHASE_STRATEGY_MENU:
                    _controlStrategyMenu();
                    break;
                case _PHASE_PARADE_RULE:
                    _controlParadeRuleMenu();
                    break;
            }
            // _controlClosing may finish the close and clear _bPauseMenu; returning then stops any
            // further work after the enemy portraits were released.
            _controlClosing();
            if (!_bPauseMenu)
            {
                return;
            }
            _controlBaseSpr();
            _controlMonster();
            _controlStatus();
            _controlWndMenu();
            if (_operation != null)
            {
                _operation.control();
            }
            if (_charaWnd != null)
            {
                _charaWnd.control();
            }
            if (_statusWindow != null)
            {
                _statusWindow.control();
            }
            if (_monsterMenu != null)
            {
                _monsterMenu.control();
            }
            if (_monStatus != null)
            {
                _monStatus.control();
            }
            _effectManager.control();
            _controlCamera();
            foreach (MonsterOnStatus enemy in _aEnemyStatus)
            {
                enemy.control();
            }
        }
    }

    /// <summary>
    /// Plays the _in or _out animation only on an actual change. An event lock blocks showing but
    /// never hiding.
    /// </summary>
    public void showPauseButton(bool bShow)
    {
        if (bShow)
        {
            if (_bShowButton != bShow && !_bDisableByEvent)
            {
                _bShowButton = bShow;
                ZnUtils.playLabel(_pauseMenuMc.getChildByName("menuMc") as MovieClip, "_in");
                _updatePauseBtnEnable();
            }
        }
        else
        {
            if (_bShowButton != bShow)
            {
                _bShowButton = bShow;
                ZnUtils.playLabel(_pauseMenuMc.getChildByName("menuMc") as MovieClip, "_out");
                _updatePauseBtnEnable();
            }
        }
    }

    /// <summary>
    /// Explorer variant: hides the button, saves ButtonManager state with push and marks the menu
    /// open without the usual open sequence; _exitExplorerMenu pops that state.
    /// </summary>
    public void showExplorerMenu()
    {
        showPauseButton(false);
        ButtonManager.getInstance().push();
        _bPauseMenu = true;
    }

    public int m_retireYnMessageId
    {
        set { _retireYnMessageId = value; }
    }

    public void setForbidEscape(bool bFlag, string msg)
    {
        _bForbidEscape = bFlag;
        _escapeMessage = msg;
    }

    protected ArrayList _getMyMonster()
    {
        return _creatureManager.getCreatures(CreatureManager.STANCE.ALLY);
    }

    /// <summary>
    /// Repeating the current phase does nothing, so a sub-menu is built once per entry; the none
    /// and chara window phases build nothing here.
    /// </summary>
    public void _setPhase(int phase)
    {
        if (_phase != phase)
        {
            _phase = phase;

            switch (_phase)
            {
                case _PHASE_STRATEGY_MENU:
                    _changeStrategyMenu();
                    break;
                case _PHASE_PARADE_RULE:
                    _changeParadeRuleMenu();
                    break;
            }
        }
    }

    /// <summary>
    /// Pairs with showExplorerMenu; bExit true leaves the pause button hidden.
    /// </summary>
    protected void _exitExplorerMenu(bool bExit)
    {
        if (!bExit)
        {
            showPauseButton(true);
        }

        ButtonManager.getInstance().pop();
        _bPauseMenu = false;

        _bClosingPauseMenu = false;
        _bDecideRetire = false;
    }

    /// <summary>
    /// Opening resets the close flags and the pending command, pauses through _cbPause, then tags
    /// the current ButtonManager buttons so resumeTag in _controlClosing can restore them later.
    /// </summary>
    protected void _showPauseMenu(bool bShow)
    {
        if (bShow)
        {
            _bShowPauseMenu = true;
            _bPauseMenu = true;
            _bClosingPauseMenu = false;
            _bDecideRetire = false;
            _menuCommand = -1;

            if (_cbPause != null)
            {
                _cbPause(_bPauseMenu);
            }

            ButtonManager.getInstance().setTag();

            _bButtonOn = false;
            ButtonManager.getInstance().SetCallback(null, _cbButtonOn, _cbButtonOff);
            foreach (ButtonBase button in _aPauseMenuBtn)
            {
                ButtonManager.getInstance().addButton(button, 0);
            }

            _setEnableGlobalBtn(true);

            // A revival open shows the yes/no prompt instead of the command menu.
            if (_bRevival)
            {
                _openCharaWnd(
                       MessageManager.getInstance().getMessage(1019),
                       49,
                       true,
                       new ZnCallback.CharWndCallback(_cbRevivalCheck));
            }
            else
            {
                _openWndMenu();
            }

            // _showStatus also hooks the mouse callbacks that _hideStatus removes on close.
            _showStatus();

            /* CarriageBBS */
            ProcessMain.getInstance().m_teamBBS
                .start(_battleParam.getPrioritySpr(118), ButtonManager.getInstance(), ProcessMain.TeamBBSAdapter.DISP_TYPE.PARADE_PAUSE, (bool bOpened)=>
                {
                    // While the team board is open status mouse input is off, and it comes back
                    // when the board closes, but only in phase none, so the board never re-enables
                    // input that a sub-window turned off.
                    bool bEnable = !bOpened;
                    if (_phase != _PHASE_STRATEGY_MENU && _phase != _PHASE_PARADE_RULE && _phase != _PHASE_CHARA_WND)
                    {
                        _bEnableStatusMouse = bEnable;
                    }
                })
                .show(true);
        }
        else
        {
            /* CarriageBBS */
            ProcessMain.getInstance().m_teamBBS.enable(false).show(false);

            // Closing only asks each window to close; the battle stays paused until
            // _controlClosing sees them all closed.
            _bShowPauseMenu = false;

            foreach (BattlePauseMenuStatus status in _aStatus)
            {
                status.setMonsterParent(null);
            }

            _dispEnemyInfo(false);

            _setEnableGlobalBtn(false);
            _hideStatus();

            if (!_statusWindow.m_bClosed)
            {
                _statusWindow.close();
            }
            if ((_charaWnd != null) && (!_charaWnd.isClosed()))
            {
                _charaWnd.close(null);
            }
            if ((_indication != null) && (!_indication.m_end))
            {
                _indication.close();
            }

            // Hands camera control back if this menu had taken it.
            _resetMoveCamera();

            _bClosingPauseMenu = true;
            _setPhase(_PHASE_NONE);
        }
    }

    /// <summary>
    /// First button treats the revival as accepted through _setReviveSelectItem, any other marks
    /// the check failed; both paths close the menu.
    /// </summary>
    protected void _cbRevivalCheck(CharaWnd wnd)
    {
        if (wnd.selectedBtnId == 0)
        {
            _setReviveSelectItem();
        }
        else
        {
            _endReviveCheck(true);
        }
    }

    protected void _setEnableGlobalBtn(bool bEnable)
    {
        foreach (ButtonBase button in _aPauseMenuBtn)
        {
            button.enable(bEnable);
        }
    }

    /// <summary>
    /// Tracks whether the pointer is on a button; returning false lets the event reach other
    /// handlers, as in _cbButtonOff.
    /// </summary>
    protected bool _cbButtonOn(CEvent cevent)
    {
        _bButtonOn = true;
        return false;
    }

    protected bool _cbButtonOff(CEvent cevent)
    {
        _bButtonOn = false;
        return false;
    }

    /// <summary>
    /// Finishes a close once the command menu has ended or does not exist, the status window is
    /// closed and any chara window is closed; until all three hold it re-checks every frame.
    /// </summary>
    protected void _controlClosing()
    {
        if (_bClosingPauseMenu)
        {
            if ((_indication == null) || _indication.m_end)
            {
                if (_statusWindow.m_bClosed)
                {
                    if ((_charaWnd == null) || _charaWnd.isClosed())
                    {
                        _bClosingPauseMenu = false;
                        _effectManager.clearEffect();
                        _bPauseMenu = false;
                        ButtonManager.getInstance().resumeTag();
                        _releaseEnemyStatus();
                        _aEnemy = null;
                        // After retire the pause button stays disabled and hidden; otherwise it is
                        // enabled again.
                        if (_bDecideRetire)
                        {
                            _bInnerEnable = false;
                            _updatePauseBtnEnable();
                            showPauseButton(false);
                        }
                        else
                        {
                            _bInnerEnable = true;
                            _updatePauseBtnEnable();
                        }
                        // The unpause callback runs before the retire callback, so the owner sees
                        // the battle resume first.
                        if (_cbPause != null)
                        {
                            _cbPause(_bPauseMenu);
                        }
                        if (_bDecideRetire)
                        {
                            if (_cbRetire != null)
                            {
                                _cbRetire();
                            }
                        }
                    }
                }
            }
        }
    }

    protected void _cbClickBackBtn()
    {
        _showPauseMenu(false);
    }

    protected void _cbClickRetireBtn(ButtonBase buttonMc, AsPoint pt)
    {
        // Same path as the escape command chosen from the command menu.
        _openRetireMenu();

        // 下部メニュー　ボタン群を隠す
        ProcessMain.getInstance().m_teamBBS.show(false).enable(false);
    }

    /// <summary>
    /// 撤退メニュー(クリックまたはタッチされたとき処理)
    /// </summary>
    protected void _openRetireMenu()
    {
        // The team board is disabled while the prompt is up; _openWndMenu enables it again on
        // return.
        ProcessMain.getInstance().m_teamBBS.enable(false);

        // With escape forbidden, the stored message is shown in a non-yes/no window and the
        // command menu comes back when it closes.
        if (_bForbidEscape)
        {
            _openCharaWnd(
                _escapeMessage,
                44,
                false,
                delegate(CharaWnd wnd)
                {
                    _cbEndCharaWndThenReturnMenu(wnd);
                }
            );
            return;
        }
        MessageManager message = MessageManager.getInstance();
        string escMsg = message.getMessage(_retireYnMessageId);
        _openCharaWnd(
               escMsg,
               49,
               true,
               new ZnCallback.CharWndCallback(_cbEndRetireYn));
    }

    /// <summary>
    /// 撤退YESNOを選択したあとの処理
    /// </summary>
    protected void _cbEndRetireYn(CharaWnd wnd)
    {
        // Button id 0 confirms: the flag is set before closing so _controlClosing fires the retire
        // callback. Any other id returns to the command menu in phase none.
        switch (_charaWnd.selectedBtnId)
        {
            case 0:
                _bDecideRetire = true;
                _showPauseMenu(false);
                break;
            default:
                _openWndMenu();
                _setPhase(_PHASE_NONE);
                break;
        }
    }

    /// <summary>
    /// Only id 0 leaves the explorer menu; other answers keep it open.
    /// </summary>
    protected void _cbEndReturnYn(CharaWnd wnd)
    {
        switch (_charaWnd.selectedBtnId)
        {
            case 0:
                _exitExplorerMenu(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Replaces any existing chara window. charaId -1 uses window type 1 with a fixed character at
    /// x 512; otherwise the given character at the large right-centre spot. When the message ends
    /// the window closes itself and cbClosed, if any, runs after the close finishes. Always enters
    /// _PHASE_CHARA_WND, which keeps changePause from closing the menu until a callback resets the
    /// phase.
    /// </summary>
    protected void _openCharaWnd(string msg, int charaId, bool bYesNo, ZnCallback.CharWndCallback cbClosed)
    {
        _releaseCharaWnd();

        if (charaId != -1)
        {
            _charaWnd = new CharaWnd(0, charaId, null);
            _charaWnd.setParentAndPos(_menuBase, new AsPoint(CharaWnd.LARGE_R_CENTER_W, 550));
        }
        else
        {
            _charaWnd = new CharaWnd(1, 745, null);
            _charaWnd.setParentAndPos(_menuBase, new AsPoint(512, 550));
        }

        int yesNo;

        if (bYesNo)
        {
            // bYesNo maps to mode 1 for setMessage and anything else to mode 2.
            yesNo = 1;
        }
        else
        {
            yesNo = 2;
        }

        _charaWnd.setMessage(
                new ArrayList(new string[] { msg }),
                           yesNo,
                           delegate(CharaWnd wnd)
                           {
                               _charaWnd.close(delegate(CharaWnd swnd)
                               {
                                   if (cbClosed != null)
                                   {
                                       cbClosed(swnd);
                                   }                             
                               });
                            },
                           false);
        _setPhase(_PHASE_CHARA_WND);
    }

    protected void _releaseCharaWnd()
    {
        if (_charaWnd != null)
        {
            _charaWnd.release();
            _charaWnd = null;
        }
    }

    // 戦闘メニューの開閉切り替え
    public void changePause(bool bRevival = false)
    {
        // Guards run in order: a pending revival blocks every call, then a hidden button, then
        // disabled input 0. The revival flag is stored before the later guards run.
        if (_bRevival)
        {
            return;
        }
        _bRevival = bRevival;

        if (!_bShowButton)
        {
            return;
        }

        if (!InputManager.getInstance().isEnable(0))
        {
            return;
        }

        if (m_bPauseMenu)
        {
            // Closing needs phase none and no close already in progress.
            if (!_bClosingPauseMenu
                &&
                (_phase == _PHASE_NONE)
                )
            {
                _showPauseMenu(false);
            }
        }
        else
        {
            // Opening needs a revival request or a shown, enabled button.
            if (bRevival
                ||
                (_bShowButton
                && _pauseButton.isEnable()
                )
                )
            {
                _openPauseMenu();
            }
        }
    }

    /// <summary>
    /// Disables the button first through _bInnerEnable so it cannot fire again while open. Enemy
    /// portraits are rebuilt before _showPauseMenu, and the enemy hover overlays after it.
    /// </summary>
    protected void _openPauseMenu()
    {
        _resetPauseMenu();
        _bInnerEnable = false;
        _updatePauseBtnEnable();
        _showPauseMenu(true);
        _dispEnemyInfo(true);
    }

    /// <summary>
    /// Builds one portrait per enemy in the creature manager's order, so indices line up with that
    /// list for _checkHitActiveMonster.
    /// </summary>
    protected void _resetPauseMenu()
    {
        _bSelectEnemy = false;

        _aEnemy = new ArrayList();
        ArrayList enemies = _creatureManager.getCreatures(CreatureManager.STANCE.ENEMY);
        _numStatusEnemy = 0;

        foreach (BattleMonster mons in enemies)
        {
            BattlePauseMenuStatus status = new BattlePauseMenuStatus();
            if (status != null)
            {
                status.SetMonster(mons);
                _numStatusEnemy++;
            }
            _aEnemy.Add(status);
        }
    }

    /// <summary>
    /// Always drops the previous hover overlays first; with sw true adds one per living enemy on
    /// the lowest layer.
    /// </summary>
    private void _dispEnemyInfo(bool sw)
    {
        foreach (MonsterOnStatus enemy in _aEnemyStatus)
        {
            enemy.release();
        }
        _aEnemyStatus.Clear();
        if (sw)
        {
            var enemy = _creatureManager.getAliveMonsters(CreatureManager.STANCE.ENEMY);
            foreach (BattleMonster mons in enemy)
            {
                MonsterOnStatus onStatus = new MonsterOnStatus(_mouseOnBaseEnemy, _creatureManager, true);
                onStatus.setMonster(mons);
                _aEnemyStatus.Add(onStatus);
            }
        }
    }

    /// <summary>
    /// ポーズメニューボタン押下時処理
    /// </summary>
    /// <param name="buttonMc"></param>
    /// <param name="pt"></param>
    protected void _cbPauseButton(ButtonBase buttonMc, AsPoint pt)
    {
        // Opens directly, without the guards in changePause.
        _openPauseMenu();
    }

    /// <summary>
    /// On release over a filled ally portrait, plays a sound and opens that ally's status window,
    /// turning status input off until it closes. Releasing away from the portraits leads to
    /// _mouseOnExtre. Always returns false so other handlers still see the event.
    /// </summary>
    protected bool _cbMouseUp(CEvent cevent)
    {
        if (_bEnableStatusMouse)
        {
            AsPoint mousePos = InputManager.getInstance().getPoint();
            int nowOn = _getOnStatusWindow(mousePos);
            _activeStatusIdx = nowOn;

            if (_activeStatusIdx >= 0)
            {
                BattlePauseMenuStatus status = (!_bSelectEnemy) ? (_aStatus[_activeStatusIdx] as BattlePauseMenuStatus) : (_aEnemy[_activeStatusIdx] as BattlePauseMenuStatus);

                if (status != null)
                {
                    AsSoundManager.getInstance().playSe(17, 1f, 2, 0);
                    _bEnableStatusMouse = false;
                    if (_bSelectEnemy) // 周回ボーナス画面で敵指示出来なくする為
                    {
                        _bEnableStatusMouse = true;
                    }
                    else
                    {
                        _openStatusIdx = _activeStatusIdx;
                        _openStatusWnd(_openStatusIdx);
                    }
                }
            }
            else
            {
                _mouseOnExtre();
            }
        }
        return false;
    }

    /// <summary>
    /// Ignores presses on buttons or on the command menu. In ally mode with nothing active, the
    /// portrait or monster under the pointer becomes active. Then, unless a status window or
    /// strategy menu is open, the living monster under the pointer becomes the battle target.
    /// </summary>
    protected bool _cbMouseDown(CEvent cevent)
    {
        AsPoint mousePos = InputManager.getInstance().getPoint();

        if (ButtonManager.getInstance().isButton(mousePos.x, mousePos.y))
        {
            return false;
        }

        if (_indication != null && _indication.checkMenuTouch(mousePos))
        {
            return false;
        }

        if (_bEnableStatusMouse)
        {
            if (!_bSelectEnemy)
            {
                if (_activeStatusIdx == -1)
                {
                    int idx = _getActiveStatusByMouse();
                    _setStatusSelected(_activeStatusIdx, false);
                    _activeStatusIdx = idx;
                    _setStatusSelected(_activeStatusIdx, true);
                }

                ArrayList checkMons = _aStatus;
                BattleMonster ignoreMons = null;

                if (_activeStatusIdx >= 0)
                {
                    ignoreMons = (checkMons[_activeStatusIdx] as BattlePauseMenuStatus).m_mons;
                }

                // The active monster is left out of this search, and _checkHitActiveMonster maps
                // the hit back to a portrait index; a match with the active index opens the
                // shortcut menu.
                BattleMonster mons = _creatureManager.searchMouseOnMonster(mousePos, ignoreMons, false, true, _bSelectEnemy);
                int on = _checkHitActiveMonster(mons);

                if (on >= 0)
                {
                    if (on == _activeStatusIdx)
                    {
                        _bOpenStatusWnd = true;
                        _activeStatusIdx = on;
                        _monsterMenu.open(ProcessMain.getInstance().getPriority(1), _cbMonsterMenu, true, 1);
                    }
                }
            }
        }

        if (_bOpenStatusWnd)
        {
            return false;
        }

        if (_operation != null)
        {
            return false;
        }

        BattleMonster mons2 = _creatureManager.searchMouseOnMonster(mousePos, null, false, true, true);
        if ((mons2 != null) && (!mons2.m_profMons.m_bDead))
        {
            _creatureManager.setTarget(mons2.m_uniqId, true);
        }
        return false;
    }

    /// <summary>
    /// Choice 2 opens the status window for the active monster; any other choice drops the
    /// selection and clears _bOpenStatusWnd.
    /// </summary>
    protected void _cbMonsterMenu(int select)
    {
        switch (select)
        {
            case 2:
                _bEnableStatusMouse = false;
                _openStatusIdx = _activeStatusIdx;
                _openStatusWnd(_openStatusIdx);
                break;
            default:
                _bOpenStatusWnd = false;
                _activeStatusIdx = -1;
                break;
        }
    }

    protected void _mouseOnExtre()
    {
    }

    /// <summary>
    /// Expects monsIdx below _numStatus. Passes the chosen monster plus every filled ally profile,
    /// so the window can move between allies, and hides the target cursor while it is open.
    /// </summary>
    protected void _openStatusWnd(int monsIdx)
    {
        BattlePauseMenuStatus status = _aStatus[monsIdx] as BattlePauseMenuStatus;
        if (status != null)
        {
            ProfileMonster profMons = status.m_mons.m_profMons;
            _activeStatusIdxByStatusWnd = monsIdx;
            List<ProfileMonster> aProfMons = new List<ProfileMonster>();
            for (int i = 0; i < _numStatus; i++)
            {
                BattlePauseMenuStatus allyStatus = _aStatus[i] as BattlePauseMenuStatus;
                aProfMons.Add(allyStatus.m_mons.m_profMons);
            }
            TargetCursor.getInstance().setLookCursor(false);
            TargetCursor.getInstance().setPickupObject(null, 0, true);
            _statusWindow.open(profMons, false, false, true, false, aProfMons);
            _bOpenStatusWnd = true;
        }
    }

    /// <summary>
    /// Runs when the status window finishes closing: clears the open index, re-evaluates the
    /// highlight at once, then restores the cursor and status input.
    /// </summary>
    protected void _onEndCloseStatusWnd(CEvent cevent)
    {
        this._openStatusIdx = -1;
        _bOpenStatusWnd = false;
        _controlStatus();
        TargetCursor.getInstance().setLookCursor(true);
        _bEnableStatusMouse = true;
    }

    public void _controlMonster()
    {
        for (int i = 0; i < _numStatus; i++)
        {

        }
    }

    /// <summary>
    /// Fills the pool with _STATUS_MAX empty portraits and clears both active indices.
    /// </summary>
    public void _createStatus()
    {
        _aStatus = new ArrayList();
        for (int i = 0; i < _STATUS_MAX; i++)
        {
            BattlePauseMenuStatus status = new BattlePauseMenuStatus();
            _aStatus.Add(status);
        }

        _activeStatusIdx = -1;
        _activeStatusIdxByStatusWnd = -1;
    }

    /// <summary>
    /// Releases every portrait in both lists and leaves both lists empty, so it belongs to teardown
    /// in release.
    /// </summary>
    public void _releaseStatus()
    {
        if (_aStatus != null)
        {
            foreach (BattlePauseMenuStatus status in _aStatus)
            {
                status.release();
            }
        }

        _releaseEnemyStatus();

        _aStatus = new ArrayList();
        _aEnemy = new ArrayList();
    }

    /// <summary>
    /// Releases the enemy portraits but keeps the list; callers replace it or set it to null
    /// afterwards.
    /// </summary>
    private void _releaseEnemyStatus()
    {
        if (_aEnemy != null)
        {
            foreach (BattlePauseMenuStatus enemy in _aEnemy)
            {
                enemy.release();
            }
        }
    }

    protected void _showStatus()
    {
        // Hook installed here and removed in _hideStatus, so each open and close must pair.
        InputManager.getInstance().addMouseCallback(this, 0, null, null, _cbMouseUp, _cbMouseDown, 0);
        ArrayList creatures = _getMyMonster();
        _numStatus = 0;
        foreach (BattleMonster mons in creatures)
        {
            // Allies fill slots in creature-manager order; this expects at most _STATUS_MAX
            // allies.
            BattlePauseMenuStatus status = _aStatus[_numStatus] as BattlePauseMenuStatus;
            if (status != null)
            {
                status.SetMonster(mons);
                // Excluded allies keep a slot and count toward _numStatus but are not added to the
                // display.
                if (!mons.m_bExclude)
                {
                    status.scaleY = status.scaleX = _STATUS_NOT_SELECTED_SCALE;
                    _pauseMenuMc.addChild(status);
                }
                _numStatus++;
            }
        }
        _activeStatusIdx = -1;
        _activeStatusIdxByStatusWnd = -1;
        _updateStatusPosScale();
    }

    /// <summary>
    /// Undoes _showStatus. The highlight is cleared before the index resets, so the selected
    /// monster is taken out of _mcMonster and its selected flag dropped.
    /// </summary>
    protected void _hideStatus()
    {
        InputManager.getInstance().delMouseCallback(this);
        _setStatusSelected(_activeStatusIdx, false);
        _activeStatusIdx = -1;
        _activeStatusIdxByStatusWnd = -1;
        _bEnableStatusMouse = false;
        TargetCursor.getInstance().setLookCursor(false);
        foreach (BattlePauseMenuStatus status in _aStatus)
        {
            if (status.parent != null)
            {
                status.parent.removeChild(status);
            }
        }
        _numStatus = 0;
    }

    protected void _controlBaseSpr()
    {
        // Converts the battle field sprite's origin into this parent's coordinates and copies
        // position and scale to the monster and effect layers, so monsters drawn there line up
        // with the field as the camera moves.
        PosScale posScale = ZnUtils.transOrgPosScale(_battleParam.m_sprField, _mcMonster.parent);
        _mcMonster.x = posScale.pos.x;
        _mcMonster.y = posScale.pos.y;
        _mcMonster.scaleX = posScale.scale;
        _mcMonster.scaleY = posScale.scale;
        _effectBaseMc.x = posScale.pos.x;
        _effectBaseMc.y = posScale.pos.y;
        _effectBaseMc.scaleX = posScale.scale;
        _effectBaseMc.scaleY = posScale.scale;
    }

    /// <summary>
    /// Decides which portrait is highlighted. Example: status window open on portrait 2 and its
    /// change event reported slot 4: statusIdx becomes 4, the window index resets to -1, and later
    /// frames keep 4 through _activeStatusIdx.
    /// </summary>
    protected void _controlStatus()
    {
        int statusIdx = -1;
        if (_bOpenStatusWnd)
        {
            statusIdx = _activeStatusIdx;
            if (_activeStatusIdxByStatusWnd >= 0)
            {
                statusIdx = _activeStatusIdxByStatusWnd;
                _activeStatusIdxByStatusWnd = -1;
            }
        }
        else
        {
            if (_bKeepActive)
            {
                statusIdx = _activeStatusIdx;
            }
            // Hover overrides _bKeepActive, but only with status input on and the pointer off
            // every button; with neither, statusIdx stays -1 and the highlight is cleared.
            bool noTarget = (ButtonManager.getInstance().getMouseTarget() == null);
            if (_bEnableStatusMouse && noTarget)
            {
                statusIdx = _getActiveStatusByMouse();
            }
        }

        if (_activeStatusIdx != statusIdx)
        {
            _setStatusSelected(_activeStatusIdx, false);
            _activeStatusIdx = statusIdx;
            _setStatusSelected(_activeStatusIdx, true);
        }

        // Every pooled portrait and every enemy portrait advances each frame, selected or not.
        foreach (BattlePauseMenuStatus status in _aStatus)
        {
            status.control();
        }

        if (_aEnemy != null)
        {
            foreach (BattlePauseMenuStatus enemy in _aEnemy)
            {
                enemy.control();
            }
        }

        // Portrait layout only animates in ally mode.
        if (!_bSelectEnemy)
        {
            _updateStatusPosScale();
        }
    }

    /// <summary>
    /// Finds which filled slot holds the monster the status window switched to; _controlStatus
    /// applies it on the next frame.
    /// </summary>
    protected void _onChangeMons(CEvent cevent)
    {
        AppEvent appEvent = cevent as AppEvent;
        ProfileMonster profMons = appEvent.param as ProfileMonster;
        if (profMons != null)
        {
            for (int i = 0; i < _numStatus; i++)
            {
                BattlePauseMenuStatus status = _aStatus[i] as BattlePauseMenuStatus;
                if (status.m_mons.m_uniqId == profMons.m_uniqId)
                {
                    _activeStatusIdxByStatusWnd = i;
                }
            }
        }
    }

    /// <summary>
    /// Copies the chosen strategy from the profile to the matching live ally's AI command; only the
    /// first match is updated.
    /// </summary>
    protected void _onChangeMonsStrategy(CEvent cevent)
    {
        AppEvent appEvent = cevent as AppEvent;
        ProfileMonster profMons = appEvent.param as ProfileMonster;
        if (profMons != null)
        {
            ArrayList creatures = _getMyMonster();
            foreach (BattleMonster mons in creatures)
            {
                if (profMons.m_uniqId == mons.m_uniqId)
                {
                    mons.m_aiProf.m_aiCommand = profMons.m_strategy;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The event parameter is a Hashtable with mons, profMonsSkill and enable entries; the
    /// permission change goes to the first ally with the same unique id.
    /// </summary>
    protected void _onChangeMonsSkillPermit(CEvent cevent)
    {
        AppEvent appEvent = cevent as AppEvent;
        ProfileMonster profMons = (appEvent.param as Hashtable)["mons"] as ProfileMonster;
        ProfileMonsterSkill profMonsSkill = (appEvent.param as Hashtable)["profMonsSkill"] as ProfileMonsterSkill;
        bool bEnable = AScomp.toBoolean((appEvent.param as Hashtable)["enable"]);
        if (profMons != null)
        {
            ArrayList creatures = _getMyMonster();
            foreach (BattleMonster mons in creatures)
            {
                if (profMons.m_uniqId != mons.m_uniqId)
                {
                }
                else
                {
                    mons.updateSkillPermit(profMonsSkill, bEnable);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Negative indices mean none and are ignored. Besides the portrait, the ally hover overlay
    /// shows the selected monster, or nothing when deselecting.
    /// </summary>
    protected void _setStatusSelected(int idx, bool bSelected)
    {
        if (idx < 0)
        {
            return;
        }

        BattlePauseMenuStatus status = (!_bSelectEnemy) ? (_aStatus[idx] as BattlePauseMenuStatus) : (_aEnemy[idx] as BattlePauseMenuStatus);
        if (status != null)
        {
            switch (_selectMode)
            {
                case _SELECT_MODE_STATUS:
                    _setStatusSelectedStatus(status, bSelected);
                    break;
            }
            _monStatus.setMonster((bSelected) ? status.m_mons : null);
        }
    }

    /// <summary>
    /// Selection moves the portrait's monster clip under _mcMonster and sets the monster's
    /// m_bSelectedPauseMenu flag; deselection reverses both.
    /// </summary>
    protected void _setStatusSelectedStatus(BattlePauseMenuStatus status, bool bSelected)
    {
        if (bSelected)
        {
            status.setMonsterParent(_mcMonster);
            status.m_mons.m_bSelectedPauseMenu = true;
        }
        else
        {
            status.setMonsterParent(null);
            status.m_mons.m_bSelectedPauseMenu = false;
        }
    }

    /// <summary>
    /// Returns -1 when input 0 is disabled or the pointer is on the command menu. In ally mode
    /// portraits take priority over monster bodies; in enemy mode only bodies count, and the active
    /// monster is skipped in the body search.
    /// </summary>
    protected int _getActiveStatusByMouse()
    {
        if (!InputManager.getInstance().isEnable(0))
        {
            return -1;
        }
        AsPoint mousePos = InputManager.getInstance().getPoint();
        int nowOn = -1;
        if (_indication != null && _indication.checkMenuTouch(mousePos))
        {
            return nowOn;
        }
        if (!_bSelectEnemy)
        {
            nowOn = _getOnStatusWindow(mousePos);
        }
        if (nowOn < 0)
        {
            ArrayList checkMons = (!_bSelectEnemy) ? _aStatus : _aEnemy;
            BattleMonster ignoreMons = null;

            if (_activeStatusIdx >= 0)
            {
                ignoreMons = (checkMons[_activeStatusIdx] as BattlePauseMenuStatus).m_mons;
            }

            BattleMonster nowOnMons;
            nowOnMons = _creatureManager.searchMouseOnMonster(mousePos, ignoreMons, false, true, _bSelectEnemy);
            nowOn = _checkHitActiveMonster(nowOnMons);
        }
        return nowOn;
    }

    /// <summary>
    /// Index of the first filled ally portrait under the point, or -1 when none is hit.
    /// </summary>
    protected int _getOnStatusWindow(AsPoint mousePos)
    {
        int nowOn = -1;
        BattlePauseMenuStatus status;
        for (int i = 0; i < _numStatus; i++)
        {
            status = _aStatus[i] as BattlePauseMenuStatus;
            if (AScomp.hitTestPoint(status, mousePos.x, mousePos.y))
            {
                nowOn = i;
                break;
            }
        }
        return nowOn;
    }

    /// <summary>
    /// Maps a monster to its index in the list chosen by _bSelectEnemy; null, unlisted or m_bFriend
    /// monsters give -1.
    /// </summary>
    protected int _checkHitActiveMonster(BattleMonster nowOnMons)
    {
        if (nowOnMons != null)
        {
            if (!nowOnMons.m_bFriend)
            {
                ArrayList checkMons = (!_bSelectEnemy) ? _aStatus : _aEnemy;
                for (int i = 0; i < checkMons.Count; i++)
                {
                    if ((checkMons[i] as BattlePauseMenuStatus).m_mons == nowOnMons)
                    {
                        return i;
                    }
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Portraits with no monster or an excluded one are parked at y -288. The rest ease their scale
    /// toward 1 for the active index or 0.7 otherwise, then are laid out left to right, centred on
    /// _STATUS_X and rounded to whole pixels.
    /// </summary>
    protected void _updateStatusPosScale()
    {
        int i;
        ArrayList aAlive = new ArrayList();
        foreach (BattlePauseMenuStatus status in _aStatus)
        {
            if ((status.m_mons != null) && (!status.m_mons.m_bExclude))
            {
                aAlive.Add(status);
            }
            else
            {
                status.y = -288f;
            }
        }

        int num = aAlive.Count;

        for (i = 0; i < num; i++)
        {
            BattlePauseMenuStatus status;
            status = aAlive[i] as BattlePauseMenuStatus;
            float targetScale = ((i == _activeStatusIdx)) ? _STATUS_SELECTED_SCALE : _STATUS_NOT_SELECTED_SCALE;
            status.scaleX = Interpolate.getDeceleration2N(status.scaleX, targetScale, 0.5f, 0.2f, -1f);
            status.scaleY = status.scaleX;
        }

        float widthSum = 0f;
        for (i = 0; i < num; i++)
        {
            BattlePauseMenuStatus status;
            status = aAlive[i] as BattlePauseMenuStatus;
            widthSum += status.width;
            if (i < (_numStatus - 1))
            {
                widthSum += _STATUS_MARGIN_X;
            }
        }

        // Example: three portraits 60 wide with _numStatus 3 give widthSum 60+1+60+1+60 = 182, a
        // start of 470 - 91 = 379, and x positions 379, 440 and 501.
        float posX = (_STATUS_X - (widthSum * 0.5f));
        float posY = _STATUS_Y;

        for (i = 0; i < num; i++)
        {
            BattlePauseMenuStatus status;
            status = aAlive[i] as BattlePauseMenuStatus;
            status.x = Mathf.Round(posX);
            status.y = posY;
            posX += (status.width + _STATUS_MARGIN_X);
        }
    }

    protected void _createWndMenu()
    {
        // Creates the command menu on the menu base layer using the battle's parade rule; its
        // callback turns status input off.
        _indication = new BattlePauseMenuIndication(_menuBase, delegate()
        {
            _bEnableStatusMouse = false;
        }, _battleParam.m_paradeRule);
    }

    protected void _releaseWndMenu()
    {
        // Detaches the command menu before releasing it and clears the reference so null checks
        // elsewhere skip it.
        if (_indication != null)
        {
            _indication.removeParent();
            _indication.release();
            _indication = null;
        }
    }

    protected void _openWndMenu()
    {
        // Reopens the command menu unless a close is underway, and restores status input, the
        // target cursor and the team board.
        if (_indication != null && !_bClosingPauseMenu)
        {
            _indication.setParent();
            _indication.open();
            _indication.resetClickIcon();
            _bEnableStatusMouse = true;
            TargetCursor.getInstance().setLookCursor(true);
            ProcessMain.getInstance().m_teamBBS.enable(true);
        }
    }

    /// <summary>
    /// 輸送用キャラクタアバターのswfパスを返す
    /// </summary>
    protected static string _carriageAvatarSwfPath
    {
        get{ return "Carriage/carriage_avatar.swf"; }
    }      

    /// <summary>
    /// Treats the selection as success: ends the revival check without clearing m_bRevivalCheck.
    /// </summary>
    protected void _setReviveSelectItem()
    {
        _endReviveCheck(false);
    }

    /// <summary>
    /// On failure clears m_bRevivalCheck; either way closes the menu and clears _bRevival so
    /// changePause responds again.
    /// </summary>
    protected void _endReviveCheck(bool bFailed)
    {
        if (bFailed)
        {
            _battleParam.m_bRevivalCheck = false;
        }

        _showPauseMenu(false);
        _bRevival = false;
    }

    protected void _changeStrategyMenu()
    {
        // キャラ名称配列・方針配列の取得
        ArrayList aNick = new ArrayList();
        // Nicknames and AI commands are taken from the allies in creature-manager order, which
        // _controlStrategyMenu relies on when it reads monsIndex.
        ArrayList aStrategy = new ArrayList();
        ArrayList creatures = _getMyMonster();
        for (int i = 0; i < creatures.Count; i++)
        {
            aNick.Add((creatures[i] as BattleMonster).m_profMons.m_nick);
            aStrategy.Add((creatures[i] as BattleMonster).m_aiProf.m_aiCommand);
        }

        // メニュー表示
        _operation = new BattlePauseMenuOperations(_menuBase, aNick, aStrategy);
        _operation.open();
    }

    /// <summary>
    /// Reads queued results as Hashtables: bIsClosed ends the menu, bIsExecChangeStrategy applies a
    /// strategy to one ally. Release and return happen after the loop, so changes queued in the
    /// same frame as the close are still applied.
    /// </summary>
    protected void _controlStrategyMenu()
    {
        // メニュー操作結果の取得
        ArrayList aOperationStatus = new ArrayList();
        if (_operation != null)
        {
            aOperationStatus = _operation.peekMessage();
        }

        // 判断
        bool bRelease = false;
        bool bReturn = false;
        foreach (Hashtable htOperationStatus in aOperationStatus)
        {
            if (Convert.ToBoolean(htOperationStatus["bIsClosed"]))
            {
                bRelease = true;
                bReturn = true;

                // 右下メニューの依頼ボタンを未使用状態にする
                _indication.resetClickIcon();
            }
            else if (Convert.ToBoolean(htOperationStatus["bIsExecChangeStrategy"]))
            {
                // 対象モンスターの取得
                ArrayList aMons = _getMyMonster();
                // monsIndex indexes the live ally list, fetched again here in the same order the
                // menu was built from.
                BattleMonster currentMons = aMons[AScomp.toInt(htOperationStatus["monsIndex"])] as BattleMonster;

                // 戦略の設定
                int strategy = AScomp.toInt(htOperationStatus["strategy"]);
                currentMons.changeStrategy(strategy);
            }
        }

        // メニューの解放 or メニューへの戻る
        if (bRelease)
        {
            _operation.release();
            _operation = null;
        }
        if (bReturn)
        {
            _openWndMenu();
            _setPhase(_PHASE_NONE);
        }
    }
    protected void _changeParadeRuleMenu()
    {
        // Built from the parade rule's effect list; _controlParadeRuleMenu drives it until m_bEnd.
        _paradeRuleMenu = new ParadeRuleMenu(_menuBase, _battleParam.m_paradeRule.m_effects);

    }
    protected void _controlParadeRuleMenu()
    {
        // When the rule window ends it is released and the command menu reopens in phase none.
        _paradeRuleMenu.control();
        if (_paradeRuleMenu.m_bEnd == true)
        {
            _paradeRuleMenu.release();
            _paradeRuleMenu = null;
            _openWndMenu();
            _setPhase(_PHASE_NONE);
        }
    }
    protected void _controlWndMenu()
    {
        // Acts when the command menu has ended or has the strategy command selected; strategy
        // keeps the menu attached while the others detach it. Nothing is dispatched while closing
        // or with no command, and every portrait's monster highlight is cleared before dispatch.
        if (_indication != null)
        {
            if (((_indication.m_end)
                || ((_indication.m_menuId != -1) && (_indication.m_menuId == _MENU_ID_STRATEGY)))
                )
            {
                _menuCommand = _indication.m_menuId;
                if (_indication.m_menuId != _MENU_ID_STRATEGY)
                {
                    _indication.removeParent();
                }
                if (!_bClosingPauseMenu
                    && (_menuCommand != -1)
                    )
                {
                    _bEnableStatusMouse = false;
                    TargetCursor.getInstance().setLookCursor(false);
                    _indication.reset();
                    int command = _menuCommand;
                    _menuCommand = -1;

                    //キャラクタステータスを消す
                    for (int i = 0; i < _aStatus.Count; i++)
                    {
                        BattlePauseMenuStatus mons = _aStatus[i] as BattlePauseMenuStatus;
                        mons.setMonsterParent(null);
                    }
                    _monStatus.setMonster(null);

                    // Escape and parade rule each open their own window; exit closes the whole
                    // menu.
                    switch (command)
                    {
                        case _MENU_ID_ESCAPE:
                            _openRetireMenu();
                            break;
                        case _MENU_ID_EXIT:
                            _showPauseMenu(false);
                            break;
                        case _MENU_ID_STRATEGY:
                            _setPhase(_PHASE_STRATEGY_MENU);
                            break;
                        case _MENU_ID_PARADE_RULE:
                            _setPhase(_PHASE_PARADE_RULE);
                            break;
                        default:
                            _openWndMenu();
                            break;
                    }
                }
            }
        }
    }

    protected void _cbEndCharaWndThenReturnMenu(CharaWnd wnd)
    {
        // Returns to the command menu after an informational chara window.
        _openWndMenu();
        _setPhase(_PHASE_NONE);
    }

    protected void _cbRevivalGiveupCheck(CharaWnd wnd)
    {
        // Revival prompt with the buttons the other way round: id 1 accepts, any other id marks
        // the check failed.
        if (wnd.selectedBtnId == 1)
        {
            _setReviveSelectItem();
        }
        else
        {
            _endReviveCheck(true);
        }
    }

    protected void _startMoveCamera(float offset, float scale)
    {
        // Takes camera control only if the background is not already directed, so another director
        // keeps priority.
        BGManager bgManager = _battleParam.m_bgManager;
        if (bgManager.m_bDirect)
        {
            return;
        }
        bgManager.m_bDirect = true;

        _bDirectCamera = true;
        _cameraOffset = offset;
        _cameraScale = scale;
    }

    protected void _resetMoveCamera()
    {
        // Releases camera control only if this menu had taken it.
        if (_bDirectCamera)
        {
            _bDirectCamera = false;
            BGManager bgManager = _battleParam.m_bgManager;
            bgManager.m_bDirect = false;
        }
    }

    protected void _controlCamera()
    {
        // Each frame eases the background offset and scale toward the targets, each with its own
        // step limits, and applies both together.
        if (_bDirectCamera)
        {
            BGManager bgManager = _battleParam.m_bgManager;
            float offset = _battleParam.m_bgManager.m_offset;
            float scale = _battleParam.m_bgManager.m_scale;
            offset = Interpolate.getDeceleration2N(offset, _cameraOffset, 0.5f, 0.2f, 32);
            scale = Interpolate.getDeceleration2N(scale, _cameraScale, 0.5f, 0.01f, 0.1f);
            bgManager.setScaleAndOffset(scale, offset);
        }
    }
}
