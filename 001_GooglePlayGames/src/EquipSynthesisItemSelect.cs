/*
 * Drives the equipment screen where the player either picks two items to combine or picks augments
 * to strip from one item, as a small state machine keyed by the PHASE_ constants. The owner calls
 * open or continuae to enter a selection phase and then calls control every frame. control runs
 * the current phase's handler, ticks the child windows, and enters any phase queued in _nextPhase
 * once the yes/no window reports closed. setPhase runs a phase's entry handler only when the phase
 * changes, while some callbacks write _phase directly to return to a selection without reopening
 * it. A decision may pass through an optional warning, then a yes/no confirmation shown with a
 * character message, and the run finishes in PHASE_END with m_bChancel telling whether it was
 * confirmed or abandoned.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;

public class EquipSynthesisItemSelect
{
    /// <summary>
    /// Phase values double as indexes into _aPhaseList and _aControlList, so their order must match
    /// the order in which the constructor adds entries; _phase starts at PHASE_NONE by default.
    /// </summary>
    const int PHASE_NONE = 0;
    const int PHASE_SYNTHESIS_SELECT = 1;
    const int PHASE_SYNTHESIS_CHECK = 2;
    const int PHASE_DELETE_SELECT = 3;
    const int PHASE_DELETE_CHECK = 4;
    const int PHASE_MESSAGE = 5;
    const int PHASE_SYSTEM_MESSAGE = 6;
    const int PHASE_END = 7;
    public delegate bool EquipSynthesisFunction();
    /// <summary>
    /// setPhase runs an entry handler from this list once when its phase begins; control runs the
    /// per-frame handlers in _aControlList.
    /// </summary>
    List<ZnCallback.DefaultCallback> _aPhaseList;
    List<EquipSynthesisFunction> _aControlList;
    
    int _phase;
    /// <summary>
    /// Phase to return to after the character message closes, set by startCharaWindow; -1 means
    /// none, and cbYesNoWindow reads it to tell which selection to go back to on No.
    /// </summary>
    int _oldPhase;
    /// <summary>
    /// Gold that a Yes on the current confirmation must leave affordable, checked through goldCheck
    /// in cbYesNoWindow.
    /// </summary>
    int _price;
    DisplayObjectContainer _parent;
    ArrayList _aEquipList;
    /// <summary>
    /// Confirmation clips are built on first use and then kept and refilled for later
    /// confirmations.
    /// </summary>
    MovieClip _resultMc;
    MovieClip _resultDeleteMc;
    
    protected EquipsynthesisTopBar _topBar;
    EquipSynthesisSelectWindow _synthesisSelect;
    EquipSynthesisDeleteSelectWindow _deletSelect;
    //選択した所持品の装備データ
    ProfileEquip _continuaeEquip;
    ProfileEquip _selectBaseEquip;
    ProfileEquip _selectAddEquip;
    ArrayList _aIcon;
    WindowYesNoWindow _yesNoWnd;
    /// <summary>
    /// A single config object is shared by every yes/no window, so each phase that opens a window
    /// resets its callback, image and texts first.
    /// </summary>
    WindowYesNoWindowConfig _config;
    protected ArrayList _A_REPL_INFO = new ArrayList();
    /// <summary>
    /// Phase to enter after the yes/no window finishes closing; -1 means none. control applies it
    /// only once the window reports m_bClosed.
    /// </summary>
    int _nextPhase;

    CharaWnd _chrWnd;
    /// <summary>
    /// Message id of an extra warning shown before confirmation, taken from the selection window;
    /// -1 means none.
    /// </summary>
    int _checkId;
    bool _bSynthesis;
    /// <summary>
    /// True when the run ended by leaving the selection rather than by accepting a confirmation.
    /// </summary>
    bool _bChancel;
    /// <summary>
    /// Builds the phase tables, the top bar (opened at once), both selection windows and the
    /// character window, and prepares the shared yes/no config. The selection windows get the top
    /// bar's back-text setter so they can relabel its back button.
    /// </summary>
    public EquipSynthesisItemSelect(DisplayObjectContainer parent, ZnCallback.DefaultCallback cbBackButton)
    {
        _parent = parent;
        _aPhaseList = new List<ZnCallback.DefaultCallback>();
        // Index 0 and index 7 stay null, so PHASE_NONE and PHASE_END have no entry or frame
        // handler.
        _aPhaseList.Add(null);
        _aPhaseList.Add(phaseSynthesisSelect);
        _aPhaseList.Add(phaseCheck);
        _aPhaseList.Add(phaseDeleteSelect);
        _aPhaseList.Add(phaseDeleteCheck);
        _aPhaseList.Add(phaseMessage);
        _aPhaseList.Add(phaseSystemMessage);
        _aPhaseList.Add(null);

        _aControlList = new List<EquipSynthesisFunction>();
        _aControlList.Add(null);
        _aControlList.Add(controlSynthesisSelect);
        _aControlList.Add(controlCheck);
        _aControlList.Add(controlDeleteSelect);
        _aControlList.Add(controlDeleteCheck);
        _aControlList.Add(controlMessage);
        _aControlList.Add(controlSystemMessage);
        _aControlList.Add(null);

        _topBar = new EquipsynthesisTopBar(_parent, cbBackButton);
        _topBar.open();

        _synthesisSelect = new EquipSynthesisSelectWindow(_parent, _topBar.setBackBtntextById);
        _deletSelect = new EquipSynthesisDeleteSelectWindow(_parent, _topBar.setBackBtntextById);
        _chrWnd = new CharaWnd(0,315,null);

        // Each pattern uses the "g" flag so every occurrence of a placeholder is replaced, with
        // text from the matching _cbRepl method at replace time, so it reflects the equipment
        // selected at that moment.
        _A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/monsName/", "g"), _cbReplMonsterName));
        _A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/category/", "g"), _cbReplEquipTypeName));
        _A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/synthesisGold/", "g"), _cbReplEquipSynthesisGold));
        _A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/allSynthesisGold/", "g"), _cbReplAllEquipSynthesisGold));

        _config = new WindowYesNoWindowConfig();
        _config.addYesNoButton(MessageManager.getInstance().getMessage(1), MessageManager.getInstance().getMessage(2));
        _config.addOffsetXY(0.0f, -90.0f);

        _config.addParent(_parent);
        // Both click callbacks end by calling close on the window themselves.
        _config.addAutoClose(false);
        
        _nextPhase = -1;
    }

    /// <summary>
    /// Releases the child windows and nulls each reference, so the null checks in control skip them
    /// afterwards.
    /// </summary>
    public void release()
    {
        if (_synthesisSelect != null)
        {
            _synthesisSelect.release();
        }
        _synthesisSelect = null;
        if (_deletSelect != null)
        {
            _deletSelect.release();
        }
        _deletSelect = null;
        if (_yesNoWnd != null)
        {
            _yesNoWnd.release();
        }
        _yesNoWnd = null;
        if (_chrWnd != null)
        {
            _chrWnd.release();
        }
        _chrWnd = null;
        if (_topBar != null)
        {
            _topBar.release();
        }
        _topBar = null;
    }

    //コントロール
    public void control()
    {
        if(_aControlList != null && _aControlList[_phase] != null)
        {
            _aControlList[_phase]();
        }
        if (_synthesisSelect != null)
        {
            _synthesisSelect.control();
        }
        if (_deletSelect != null)
        {
            _deletSelect.control();
        }
        if (_chrWnd != null)
        {
            _chrWnd.control();
        }
        if (_yesNoWnd != null)
        {
            _yesNoWnd.control();
            if (_yesNoWnd.m_bClosed == true)
            {
                _yesNoWnd.release();
                _yesNoWnd = null;
                if (_nextPhase != -1)
                {
                    setPhase(_nextPhase);
                    _nextPhase = -1;
                }

            }
        }
    }

    /// <summary>
    /// Starts a run: clears the continuation item and cancel flag, then enters the synthesis or
    /// delete selection. Because setPhase ignores a repeat, calling this while already in that
    /// phase does not reopen the selection.
    /// </summary>
    public void open(bool bSynthesis)
    {
        _bSynthesis = bSynthesis;
        _continuaeEquip = null;
        _bChancel = false;
        int setPh = _bSynthesis == true ? PHASE_SYNTHESIS_SELECT : PHASE_DELETE_SELECT;
        setPhase(setPh);
    }

    //装備結果画面から指定装備で続ける
    public void continuae(ProfileEquip newEquip)
    {
        _bSynthesis = true;
        _continuaeEquip = newEquip;
        setPhase(PHASE_SYNTHESIS_SELECT);
    }
    //装備リストを更新する。
    public void updateEquipList()
    {
        // Selection phases pass whatever list was last stored here to their windows.
        _aEquipList = ProfileSystem.m_profileUser.m_aEquipItem;
    }

    public void setTopbarBackButtonTextById(int msgId)
    {
        if (_topBar != null)
        {
            _topBar.setBackBtntextById(msgId);
        }
    }
    //戻るボタンを押した場合の処理
    public void backButton()
    {
        if (_phase == PHASE_SYNTHESIS_SELECT)
        {
            _synthesisSelect.backButton();
        }
        if (_phase == PHASE_DELETE_SELECT)
        {
            _deletSelect.backButton();
        }
    }

    /// <summary>
    /// Refuses the back key while a yes/no window is open or while the active selection window
    /// reports it cannot go back.
    /// </summary>
    public bool isBackKeyOk()
    {
        bool bOk = true;
        if (_yesNoWnd != null && _yesNoWnd.m_bOpened == true)
        {
            bOk = false;
        }
        if (_phase == PHASE_SYNTHESIS_SELECT && _synthesisSelect.isBackKey() == false)
        {
            bOk = false;
        }
        if (_phase == PHASE_DELETE_SELECT && _deletSelect.isBackKey() == false)
        {
            bOk = false;
        }
        return bOk;
    }
    //選択した合成素材のプロフィールを返す
    public ProfileEquip m_baseEquip
    {
        get
        {
            return _selectBaseEquip;
        }
    }
    //選択した強化素材のプロフィールを返す
    public ProfileEquip m_addEquip
    {
        get
        {
            return _selectAddEquip;
        }
    }
    //終了できるかどうかのフラグ
    public bool m_bEnd { get { return _phase == PHASE_END; } }

    public bool m_bChancel { get { return _bChancel; } }
    public bool m_titleStay { get { return _topBar.m_bStay; } }
    public bool m_titleEnd { get { return _topBar.m_bEnd; } }
    /// <summary>
    /// Indices into the chosen item's augment list marked for removal, as read by
    /// setCheckDeleteData.
    /// </summary>
    public ArrayList m_aDelIndex { get { return _deletSelect.m_deleteIndex(); } }
    public void setTopbarEnable(bool bEnable)
    {
        if (_topBar != null)
        {
            _topBar.setEnable(bEnable);
        }
    }
    public AsPoint getBackButtonCenterPos()
    {
        return _topBar.getBackButtonCenterPos();
    }
    /// <summary>
    /// Does nothing when the phase is unchanged, so an entry handler never runs twice in a row.
    /// Otherwise it stores the phase and runs its entry handler, which may call setPhase again, as
    /// phaseCheck does to reach PHASE_MESSAGE.
    /// </summary>
    void setPhase(int phase)
    {
        if (_phase == phase)
        {
            return;
        }
        _phase = phase;
        if (_aPhaseList[_phase] != null)
        {
            _aPhaseList[_phase]();
        }
    }
    
    /// <summary>
    /// Clears any earlier choice and warning id, opens the selection window on the stored list with
    /// the optional preset, then drops the preset so later openings start without it.
    /// </summary>
    void phaseSynthesisSelect()
    {
        _selectBaseEquip = null;
        _selectAddEquip = null;
        _checkId = -1; 
        _synthesisSelect.synthesisOpen(_aEquipList,_continuaeEquip);
        _continuaeEquip = null;
    }

    /// <summary>
    /// Polled every frame; keeps the top bar disabled while the selection's own window is open. On
    /// a decision, lack of gold shows message 2011 and returns to selection; otherwise the chosen
    /// pair is recorded and goes to the warning phase when the window supplied a message id, else
    /// straight to confirmation. m_bEnd from the window ends the run as cancelled.
    /// </summary>
    bool controlSynthesisSelect()
    {
        if (_synthesisSelect.m_bOpenedWindow == true)
        {
            setTopbarEnable(false);
        }
        else
        {
            setTopbarEnable(true);
        }
        if (_synthesisSelect.m_bDecide)
        {
            if (_synthesisSelect.m_bNotGold == true)
            {
                ArrayList aString = new ArrayList();
                aString.Add(MessageManager.getInstance().getMessage(2011));
                startCharaWindow(aString, 2, PHASE_SYNTHESIS_SELECT, cbSynthesisNotGold);
            }
            else
            {
                _selectBaseEquip = _synthesisSelect.m_baseItem;
                _selectAddEquip = _synthesisSelect.m_addItem;
                if (_synthesisSelect.m_checkMessageId > -1)
                {
                    _checkId = _synthesisSelect.m_checkMessageId ;
                    setPhase(PHASE_SYSTEM_MESSAGE);
                }
                else
                {
                    setPhase(PHASE_SYNTHESIS_CHECK);

                }
            }
        }
        if (_synthesisSelect.m_bEnd)
        {
            allCloseSelect();
        }
        return true;
    }

    /// <summary>
    /// Fills the confirmation clip, sets _price from the base item's plus value (plus 2 gives 500,
    /// plus 3 or more gives 1000), opens the yes/no window with that clip, then starts character
    /// message 2007 whose return phase is synthesis selection.
    /// </summary>
    void phaseCheck()
    {
        setCheckData();

        if(_selectBaseEquip.m_plus < 3)
        {
            _price = 500;
        } else {
            _price = 1000;
        }

        _config.addClickedCallback(cbYesNoWindow);
        _config.addImage(_resultMc);
        // Clears text that phaseSystemMessage may have left in the shared config.
        _config.addTexts((string[])null);
            openYesNoWindow(_config);

        ArrayList aCheckMsg = new ArrayList();
        aCheckMsg.Add(MessageManager.getInstance().getMessage(2007));
        // This call also moves the phase to PHASE_MESSAGE, where the run waits until a button is
        // chosen.
        startCharaWindow(aCheckMsg,
            0,
            PHASE_SYNTHESIS_SELECT);
    }

    bool controlCheck()
    {
        return true;
    }
    /// <summary>
    /// Same reset as the synthesis selection for the single item used here, then opens the delete
    /// window on the stored list.
    /// </summary>
    void phaseDeleteSelect()
    {
        _selectBaseEquip = null;
        _checkId = -1;
        _deletSelect.deleteOpen(_aEquipList);
        _continuaeEquip = null;
    }
    /// <summary>
    /// Polled every frame like controlSynthesisSelect. The lack-of-gold flag is read each frame, so
    /// the message starts only while the character window is not open, keeping it from being
    /// restarted every frame. A decision records the one chosen item and goes to the warning or the
    /// delete confirmation.
    /// </summary>
    bool controlDeleteSelect()
    {
        if (_deletSelect != null)
        {
            if (_deletSelect.m_bOpenedWindow == true)
            {
                setTopbarEnable(false);
            }
            else
            {
                setTopbarEnable(true);
            }
            if (_deletSelect.m_bNotGold == true && (_chrWnd != null))
            {
                if(_chrWnd.isOpen() == false)
                {
                    ArrayList aString = new ArrayList();
                    aString.Add(MessageManager.getInstance().getMessage(2011));
                    startCharaWindow(aString, 2, PHASE_DELETE_SELECT, cbSynthesisNotGold);
                }
            }
            if (_deletSelect.m_bDecide)
            {
                _selectBaseEquip = _deletSelect.m_selectEquip;

                if (_deletSelect.m_checkMessageId > -1)
                {
                    _checkId = _deletSelect.m_checkMessageId;
                    setPhase(PHASE_SYSTEM_MESSAGE);
                }
                else
                {
                    setPhase(PHASE_DELETE_CHECK);
                }
            }
            if (_deletSelect.m_bEnd)
            {
                allCloseSelect();
            }
        }
        return true;
    }

    /// <summary>
    /// Fills the removal clip and shows it in the yes/no window with character message 2008. _price
    /// is zero here, so goldCheck in cbYesNoWindow passes whenever the player's gold is not
    /// negative.
    /// </summary>
    void phaseDeleteCheck()
    {
        setCheckDeleteData();
        _price = 0; 
        _config.addClickedCallback(cbYesNoWindow);
        _config.addImage(_resultDeleteMc);
        _config.addTexts((string[])null);
        openYesNoWindow(_config);
        ArrayList aCheckMsg = new ArrayList();
        aCheckMsg.Add(MessageManager.getInstance().getMessage(2008));
        startCharaWindow(aCheckMsg,
            0,
            PHASE_DELETE_SELECT);

    }

    bool controlDeleteCheck()
    {
        return true;
    }

    /// <summary>
    /// The message itself was already set up by startCharaWindow before this phase began.
    /// </summary>
    void phaseMessage()
    {
        setTopbarEnable(false);
    }
    /// <summary>
    /// Returns to the phase saved by startCharaWindow once the character window has closed;
    /// callbacks that set _oldPhase to -1 keep this from firing.
    /// </summary>
    bool controlMessage()
    {
        if (_chrWnd.isClosed() == true &&
            _oldPhase != -1)
        {
            setPhase(_oldPhase);
        }
        return true;
    }

    /// <summary>
    /// Looks up the warning for _checkId, fills its placeholders through the _cbRepl methods, and
    /// shows it as a text-only yes/no window handled by cbMessageYesNoWindo.
    /// </summary>
    void phaseSystemMessage()
    {
        string sysText = MessageManager.getInstance().getMessage(_checkId);
        sysText = MessageUtil.keywordReplace(sysText, _A_REPL_INFO);
        _config.addTexts(new string[] { sysText }) ;
        _config.addImage(null);
        _config.addClickedCallback(cbMessageYesNoWindo);
        openYesNoWindow(_config);
    }
    bool controlSystemMessage()
    {
        return true;
    }
    /// <summary>
    /// Builds the synthesis confirmation: both item names with a full-width plus suffix when above
    /// zero, and the price coloured red when the player's gold is lower. The shown price is 1000
    /// only at plus exactly 3, else 500; for example plus 3 against 800 gold shows a red 1000G.
    /// </summary>
    void setCheckData()
    {
        resetCheckIcon();
        string selectBasePlus = string.Empty;
        if (_selectBaseEquip.m_plus > 0)
        {
            selectBasePlus = ZnUtils.str2zenkaku(Printf.printf("+%d",_selectBaseEquip.m_plus));
        }
        string selecAddPlus = string.Empty;
        if (_selectAddEquip.m_plus > 0)
        {
            selecAddPlus = ZnUtils.str2zenkaku(Printf.printf("+%d", _selectAddEquip.m_plus));
        }
        if (_resultMc == null)
        {
            _resultMc = ResourceManager.getInstance().createResource("confirmationSynthesizeMc", EquipSynthesizeMain.fileName);
            TextControl.setText(_resultMc.getChildByTree("titleMc.textDt"), "合成内容");
            TextControl.setIdText(_resultMc.getChildByTree("goldNumSetMc.textDt"), 2003);
        }
        string goldPriceText = string.Empty;
        int setPrice = 500;
        if (_selectBaseEquip.m_plus == 3)
        {
            setPrice = 1000;
        }
        if (setPrice > ProfileSystem.m_profileUser.m_gold)
        {
            goldPriceText = TextControl.createColorTag(0xff0000);
        } 
        goldPriceText += ZnUtils.str2zenkaku(setPrice + "G");

        TextControl.setText(_resultMc.getChildByTree("goldNumSetMc.numDt"), goldPriceText);
        string synMsg = MessageManager.getInstance().getMessage(1994);
        synMsg = synMsg.Replace("/baseEquip/", _selectBaseEquip.m_equip.m_name + selectBasePlus);
        synMsg = synMsg.Replace("/addEquip/", _selectAddEquip.m_equip.m_name + selecAddPlus);
        TextControl.setText(_resultMc.getChildByTree("textMc.textDt"), synMsg);
    }

    /// <summary>
    /// Fills up to three rows, text1Mc to text3Mc, with the augments marked for removal and charges
    /// 500 gold per filled row. For example two indices fill rows 1 and 2, blank row 3 and show
    /// 1000G; indices past the third are neither shown nor counted.
    /// </summary>
    void setCheckDeleteData()
    {
        if (_resultDeleteMc == null)
        {
            _resultDeleteMc = ResourceManager.getInstance().createResource("confirmationDeleteMc", EquipSynthesizeMain.fileName);
            TextControl.setIdText(_resultDeleteMc.getChildByTree("titleMc.textDt"), 1999);
            TextControl.setIdText(_resultDeleteMc.getChildByTree("goldNumSetMc.textDt"), 2003);
        }
        ArrayList aRemoveAugments = _deletSelect.m_deleteIndex();

        int goldPrice = 0;
        for (int i = 0; i < 3; ++i)
        {
            string textMcName = "text" + (i + 1) + "Mc";
            MovieClip textMc = _resultDeleteMc.getChildByName(textMcName) as MovieClip;
            if(aRemoveAugments.Count > i)
            {
                goldPrice ++;
                int sel = (int)aRemoveAugments[i];
                ProfileEquipAugment augment = _selectBaseEquip.m_aAugments[sel] as ProfileEquipAugment;
                TextControl.setText(textMc.getChildByTree("textDt"), EquipCommon.statusNameAndParam(augment.m_type, augment.m_valaue));
            }else
            {
                TextControl.setText(textMc.getChildByTree("textDt"), string.Empty);
            }
        }
        TextControl.setText(_resultDeleteMc.getChildByTree("goldNumSetMc.numDt"), ZnUtils.str2zenkaku(( 500 * goldPrice ) + "G"));
 
    }
    /// <summary>
    /// Detaches every icon from an earlier confirmation and starts a fresh list.
    /// </summary>
    void resetCheckIcon()
    {
        if (_aIcon != null)
        {
            foreach ( ItemIcon icon in _aIcon)
            {
                icon.parent.removeChild(icon);
            }
        }
        _aIcon = new ArrayList();
    }
    /// <summary>
    /// True when the gold left after paying is zero or more; for example 1000 gold against a 1000
    /// price passes.
    /// </summary>
    bool goldCheck(int price)
    {
        return ( ProfileSystem.m_profileUser.m_gold - price >= 0 );
    }
    /// <summary>
    /// Only one yes/no window exists at a time, so an earlier one is released first. The grand menu
    /// and top bar stay disabled until a No path re-enables them.
    /// </summary>
    void openYesNoWindow(WindowYesNoWindowConfig config)
    {
        if (_yesNoWnd != null)
        {
            _yesNoWnd.release();
        }
        ProcessMain.getInstance().m_grandmenu.enable(false);
        setTopbarEnable(false);
        _yesNoWnd = new WindowYesNoWindow(config);
    }
    /// <summary>
    /// Saves nextPhase for controlMessage, shows the message in the character window at a fixed
    /// position, and moves to PHASE_MESSAGE; btnType and the callback pass through to the window.
    /// </summary>
    void startCharaWindow(ArrayList aMsg,int btnType = 0, int nextPhase = -1,ZnCallback.CharWndCallback cbCharaWnd = null)
    {
        _oldPhase = nextPhase;
        AsPoint iconPos = new AsPoint(CharaWnd.LARGE_R_CENTER_W, 568f); //キャラアイコンを表示する位置
        _chrWnd.setParentAndPos(_parent, iconPos);
        _chrWnd.setMessage(aMsg, btnType , cbCharaWnd, false);

        setPhase(PHASE_MESSAGE);
    }

    /// <summary>
    /// Closes whichever selection windows are still up and ends the run; bChancel is false only
    /// when a confirmation was accepted.
    /// </summary>
    void allCloseSelect(bool bChancel = true)
    {
        if (_synthesisSelect != null && _synthesisSelect.m_bStay)
        {
            _synthesisSelect.close();
        }
        if (_deletSelect != null && _deletSelect.m_bStay)
        {
            _deletSelect.close();
        }
        _bChancel = bChancel;
        setPhase(PHASE_END);

    }
    /// <summary>
    /// Writes the selection phase directly, so its entry handler does not reopen the selection.
    /// </summary>
    void chancelSelect()
    {
        if (_deletSelect != null && _deletSelect.m_bStay)
        {
            _deletSelect.close();
        }
        int setPh = _bSynthesis == true ? PHASE_SYNTHESIS_SELECT : PHASE_DELETE_SELECT;
        _phase = setPh;
    }
    /// <summary>
    /// Yes with enough gold ends the run as confirmed. No re-enables the menu and top bar, writes
    /// the selection phase directly, lets the window accept a new decision, and clears _oldPhase so
    /// controlMessage does not also fire. Yes without enough gold only closes the windows, leaving
    /// _oldPhase set so controlMessage reopens the selection through setPhase once the character
    /// window closes.
    /// </summary>
    void cbYesNoWindow(WindowYesNoWindow wnd)
    {
        if (_yesNoWnd.m_bWasYes == true && goldCheck(_price) == true)
        {
            allCloseSelect(false);
        }
        if (_yesNoWnd.m_bWasNo == true)
        {
            ProcessMain.getInstance().m_grandmenu.enable(true);
            setTopbarEnable(true);
            if (_oldPhase == PHASE_SYNTHESIS_SELECT || _oldPhase == PHASE_SYNTHESIS_CHECK)
            {
                _phase = PHASE_SYNTHESIS_SELECT;
                _synthesisSelect.reDecide();
            }
            if (_oldPhase == PHASE_DELETE_SELECT)
            {
                _phase = PHASE_DELETE_SELECT;
                _deletSelect.reDecide();
            }
            _oldPhase = -1;
        }

        if (_chrWnd != null && _chrWnd.isOpen() == true)
        {
            _chrWnd.close();
        }
        _yesNoWnd.close();
    }
    /// <summary>
    /// Queues the next phase in _nextPhase rather than switching now, and control enters it after
    /// the window closes. Yes goes on to the confirmation for the current mode; No re-enables the
    /// menu and top bar and returns to selection ready for a new decision.
    /// </summary>
    void cbMessageYesNoWindo(WindowYesNoWindow wnd)
    {
        _nextPhase = -1;
        if (_yesNoWnd.m_bWasYes == true)
        {
            if (_bSynthesis == true)
            {
                _nextPhase = PHASE_SYNTHESIS_CHECK ;
            }
            else
            {
                _nextPhase = PHASE_DELETE_CHECK ;
            }
        }
        if (_yesNoWnd.m_bWasNo == true)
        {
            ProcessMain.getInstance().m_grandmenu.enable(true);
            setTopbarEnable(true);
            if (_bSynthesis == true)
            {
                _synthesisSelect.reDecide();
                _nextPhase = PHASE_SYNTHESIS_SELECT;
            }
            else
            {
                _deletSelect.reDecide();
                _nextPhase = PHASE_DELETE_SELECT;
            }
        }
        _yesNoWnd.close();
    }
    /// <summary>
    /// Called by the character window for the lack-of-gold message; once it closes, controlMessage
    /// returns to the saved selection phase.
    /// </summary>
    void cbSynthesisNotGold(CharaWnd chrWnd)
    {
        setTopbarEnable(true);
        if (_chrWnd != null &&
            _chrWnd.m_bOpened == true)
        {
            _chrWnd.close();
        }
    }


    /// <summary>
    /// Nickname of the monster that has the base item equipped; when synthesizing and the base item
    /// is not equipped, the added item is checked too. Empty when neither is equipped.
    /// </summary>
    protected string _cbReplMonsterName()
    {
        string mons;

        ProfileMonster monster = ProfileSystem.m_profileUser.equipMountCheck(_selectBaseEquip.m_uniqueId);
        if(monster == null && _bSynthesis == true && _selectAddEquip != null)
        {
            monster = ProfileSystem.m_profileUser.equipMountCheck(_selectAddEquip.m_uniqueId);
        }
        if(monster != null)
        {
            mons = monster.m_nick;
        }else
        {
            mons = string.Empty;
        }
        return mons;
    }
    /// <summary>
    /// Category of the added item when synthesizing, or of the single chosen item when deleting.
    /// </summary>
    protected string _cbReplEquipTypeName()
    {
        string cate = string.Empty;
        if(_bSynthesis == true)
        {
            cate= EquipCommon.equipTypeName(_selectAddEquip.m_equip.m_type);
        }else
        {
            cate = EquipCommon.equipTypeName(_selectBaseEquip.m_equip.m_type);
        }
        return cate;
    }
    /// <summary>
    /// Fixed amounts of 500 here and 1000 below fill the price placeholders, the same two amounts
    /// phaseCheck uses.
    /// </summary>
    protected string _cbReplEquipSynthesisGold()
    {
        return AScomp.toString(500);
    }
    protected string _cbReplAllEquipSynthesisGold()
    {
        return AScomp.toString(1000);
    }
}
