/*
 * Runs a two-tab quest list screen, one tab for quests not yet taken and one for quests already
 * taken, as a phase state machine that the owner drives by calling control once per frame. open or
 * openAllAtOnce builds both lists from EquestManager, fills the scroll list and plays the intro.
 * Touching an item opens a QuestDetailMapWindow, followed by an accept or cancel exchange through
 * CharaWnd and WindowYesNoWindow. Once the player commits, the phase rests at SELECTED, where the
 * owner reads getResult and getSelectedEquest and then calls retrySelect, displayMessage, close or
 * closeAllAtOnce. Entry work lives in _changePhase_* and per-frame work in _control_*; multi-step
 * phases index a delegate list with _step, which window callbacks also advance.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using pumpkin.geom;
using pumpkin.display;

public class BarQuestList
{
    const bool _CHARGE = true;

    /// <summary>
    /// Value of _result before the player commits; open, openAllAtOnce and a reselect reset _result
    /// to it.
    /// </summary>
    public const int RESULT_UNKOWN = 0;
    public const int RESULT_ACCEPT = 1;			// クエスト受注可能なクエストが選択された
    public const int RESULT_CANCEL = 2;			// クエストキャンセル可能なクエストが選択された
    public const int RESULT_CLOSE = 3;			// クエストリストが閉じられた

    const int _NUM_LIST_ITEMS = 8;

    /// <summary>
    /// Phase ids held in _phase; _changePhase runs each phase's entry handler once, and control
    /// runs its per-frame handler.
    /// </summary>
    const int _PHASE_UNKNOWN = -1;
    const int _PHASE_IDLE = 0;
    const int _PHASE_INIT = 1;
    const int _PHASE_LIST_LOAD = 2;
    const int _PHASE_OPEN = 3;
    const int _PHASE_OPEN_ALL_AT_ONCE = 4;
    const int _PHASE_SELECT = 5;
    const int _PHASE_ASK_QUEST_ACCEPT2 = 7;
    const int _PHASE_ASK_QUEST_CANCEL2 = 9;
    const int _PHASE_MESSAGE = 10;
    const int _PHASE_SELECTED = 11;
    const int _PHASE_SORT_SELECT = 12;
    const int _PHASE_SORT = 13;
    const int _PHASE_CLOSE = 14;
    const int _PHASE_CLOSE_ALL_AT_ONCE = 15;
    const int _PHASE_EXIT = 16;
    const int _PHASE_DONE = 17;

    /// <summary>
    /// Values of _currentTab; the tab picks which list _aCurrentEquest aliases and whether a
    /// touched item starts the accept or the cancel exchange.
    /// </summary>
    const int _TAB_UNACCEPTED = 0;
    const int _TAB_ACCEPTED = 1;
    const int _TAB_MAX = 2;

    MovieClip _baseMc;
    DisplayObjectContainer _parent;
    /// <summary>
    /// Each effector sprite is a layer on _parent that a different window draws into; the
    /// constructor adds them in order from the base list up to the sort window.
    /// </summary>
    Sprite _baseMcEffector;
    Sprite _questDetailMapWindowEffect;
    Sprite _charWindowEffector;
    Sprite _yesNoWindowEffector;
    Sprite _sortWindowEffector;

	QuestDetailMapWindow _questDetailMapWindow;
    CharaWnd _charWindow;
    WindowYesNoWindow _yesNoWindow;

    /// <summary>
    /// Current phase; only _changePhase writes it, and it is set before the entry handler runs, so
    /// an entry handler may chain straight into another phase.
    /// </summary>
    int _phase;
    /// <summary>
    /// Index into the delegate list of the phase's control method; entry handlers reset it to 0,
    /// and both the step delegates and the window callbacks advance it.
    /// </summary>
    int _step;
    int _currentTab;
    int _numItem;
    /// <summary>
    /// Quest the player touched last; the detail display and QuestDetailMapWindow show it, and
    /// SELECTED copies it into _selectedEquest.
    /// </summary>
    Equest _currentEquest;
    bool _bRecieve;
    bool _bCanAcceptQuest;
    bool _bCanCancelQuest;
    /// <summary>
    /// Set by retrySelect so that the next SELECT entry rebuilds the lists from EquestManager;
    /// cleared again once that rebuild is done.
    /// </summary>
    bool _bReselect;
    /// <summary>
    /// Whether the cancel yes/no window closed on yes; written by _onEndCloseQuestCancelYN and read
    /// by step 3 of the cancel phase.
    /// </summary>
    bool _bCancelWasYes;
    string _message;

    ArrayList _aUnacceptedEquest;
    ArrayList _aAcceptedEquest;
    /// <summary>
    /// Alias of _aUnacceptedEquest or _aAcceptedEquest, or the sort window's result list; list item
    /// ids are indexes into this list, so it must be the list the items were built from.
    /// </summary>
    ArrayList _aCurrentEquest;

    /// <summary>
    /// Quest id passed to openAllAtOnce; it is consumed by the OPEN_ALL_AT_ONCE entry and then set
    /// to -1.
    /// </summary>
    int _targetEquestId;
    int _result;
    Equest _selectedEquest;

    MovieClip _unacceptedTabMc;
    ButtonBase _unacceptedTabBb;
    MovieClip _acceptedTabMc;
    ButtonBase _acceptedTabBb;
    ButtonBase _sortBtn;
    QuestSortWindow _sortWnd;
    ScrollQuestList _scrollList;
    MovieClip _topMc;
    public MovieClip m_closeButtonMc
    {
        get { return _closeButtonMc; }
    }
    MovieClip _closeButtonMc;
    ButtonBase _closeButtonBb;
    AreaCampFacilitiesConversation _commonSet;
    StatusGoldCounter _goldCounter;
    MovieClip _unacceptedTabTextMc;
    MovieClip _acceptedTabTextMc;
    MovieClip _helpTextMc;
    TextControl _helpTextControl;
    EquestDetailDisp _equestDetailDisp;
    AndroidBackKey _backkey;

    public BarQuestList(DisplayObjectContainer parent, AreaCampFacilitiesConversation commonSet)
    {
        _commonSet = commonSet;

        _baseMc = null;
        // The list clip comes from UI_QuestList.swf and is parked on its "end" frame, the same
        // frame CLOSE waits for, until open plays "in".
        _baseMc = ResourceManager.getInstance().createResource("questWindowAMc", "main/UI_QuestList.swf");

        ZnUtils.StopLabel(_baseMc, "end");

        _baseMcEffector = new Sprite();
        _questDetailMapWindowEffect = new Sprite();
        _charWindowEffector = new Sprite();
        _yesNoWindowEffector = new Sprite();
        _sortWindowEffector = new Sprite();

        _parent = parent;

        // The base layer is added first, so the detail, character, yes/no and sort layers added
        // after it stack above the list.
        _parent.addChild(_baseMcEffector);

        _parent.addChild(_questDetailMapWindowEffect);
        _parent.addChild(_charWindowEffector);
        _parent.addChild(_yesNoWindowEffector);
        _parent.addChild(_sortWindowEffector);

        _baseMcEffector.addChild(_baseMc);

        _charWindow = null;
        _phase = _PHASE_IDLE;
        _step = 0;
        _currentTab = _TAB_UNACCEPTED;
        _currentEquest = null;
        _bCanAcceptQuest = false;
        _bCanCancelQuest = false;
        _bReselect = false;

        //リスト内部の処理もScrollView使用で差し替え
        _scrollList = new ScrollQuestList(
            _baseMc.getChildByTree("questListMc.listMc") as DisplayObjectContainer,
            new ScrollViewBase.CallbackFunc(this._cbTouchItem)
        );
        // Touches on the list are ignored until SELECT enables the list.
        _scrollList.enable(false);

        _unacceptedTabMc = _baseMc.getChildByTree("questListMc.tab1Btn") as MovieClip;
        _unacceptedTabBb = new ButtonBase(_unacceptedTabMc, new ZnCallback.ButtonCallback(this._clickButtonCallBack), null, null, null);

        _acceptedTabMc = _baseMc.getChildByTree("questListMc.tab2Btn") as MovieClip;
        _acceptedTabBb = new ButtonBase(_acceptedTabMc, new ZnCallback.ButtonCallback(this._clickButtonCallBack), null, null, null);

        _sortBtn = new ButtonBase(_baseMc.getChildByTree("questListMc.sortBtn"), new ZnCallback.ButtonCallback(this._clickButtonCallBack), null, null, null);

        TextControl.setIdText(_baseMc.getChildByTree("questListMc.sortBtn.titleMc.textDt"), 895, false, true);

        // Message 896 is the default sort label; switching tabs sets it back because the new tab's
        // list is unsorted.
        setSortLabel(MessageManager.getInstance().getMessage(896));

        _topMc = ResourceManager.getInstance().createResource("topBarMc", "main/UI_QuestList.swf");

        _baseMcEffector.addChild(_topMc);

        _goldCounter = new StatusGoldCounter(_topMc.getChildByTree("titleBarMc.goldLayNull"));

        TextControl.setText(_topMc.getChildByTree("titleBarMc.titleMc.textDt"), _commonSet.getMessage(5), false, true, null);

        TextControl.setText(_baseMc.getChildByTree("questListMc.textMc.textDt"), _commonSet.getMessage(3), false, true, null);

        _closeButtonMc = _topMc.getChildByTree("titleBarMc.backBtn") as MovieClip;
        _closeButtonBb = new ButtonBase(_closeButtonMc, new ZnCallback.ButtonCallback(this._cbCallbackClose), null, null, null);
        // The back button stays disabled until the SELECT entry enables it.
        setBackButtonEnable(false);

        //BACKボタンの文言を入れる
        TextControl.setIdText(_topMc.getChildByTree("titleBarMc.backBtn.textMc.textDt"), 16, false, true);

		//タブのテキストを入れる		
        _unacceptedTabTextMc = _baseMc.getChildByTree("questListMc.tab1Btn.tabTextMc") as MovieClip;
        // Each tab's label is written twice, once into the clickable tab button and once into the
        // tabWindowSet art, because updateTabTextVisible shows only one of the two for each tab.
        TextControl.setIdText(_unacceptedTabTextMc.getChildByName("textDt"), 840, false, true);
        TextControl.setIdText(_baseMc.getChildByTree("questListMc.tabWindowSet.tab1Btn.textDt"), 840, false, true);
        _acceptedTabTextMc = _baseMc.getChildByTree("questListMc.tab2Btn.tabTextMc") as MovieClip;
        TextControl.setIdText(_acceptedTabTextMc.getChildByName("textDt"), 841, false, true);
        TextControl.setIdText(_baseMc.getChildByTree("questListMc.tabWindowSet.tab2Btn.textDt"), 841, false, true);

        _equestDetailDisp = null;

        _backkey = new AndroidBackKey(this);
        // The back key is bound to the close button, so pressing it goes through _cbCallbackClose
        // like a tap on the button.
        _backkey.addBackKeyButton(_closeButtonBb);   
    }

    /// <summary>
    /// Screen position for every CharaWnd this list opens, set inside _charWindowEffector.
    /// </summary>
    static AsPoint _CHAR_WINDOW_POS = new AsPoint(925, 550);

    /// <summary>
    /// 結果の取得.
    /// </summary>
    public int getResult()
    {
        // Meaningful once isSelected is true: RESULT_ACCEPT when the quest was committed from the
        // unaccepted tab, RESULT_CANCEL from the accepted tab, otherwise RESULT_UNKOWN.
        return _result;
    }

    /// <summary>
    /// 選択されたクエストの取得.
    /// </summary>
    public Equest getSelectedEquest()
    {
        // Null until a phase reaches SELECTED; listClose and each open reset it to null.
        return _selectedEquest;
    }

    /// <summary>
    /// 外部リソース破棄.
    /// </summary>
    public void release()
    {
        // Each resource is nulled after release, so a second call finds nothing to do for it.
        if (_backkey != null)
        {
            _backkey.release();
        }
        _backkey = null;

        if (null != _parent)
        {
            _parent.removeChild(_baseMcEffector);
            _parent.removeChild(_yesNoWindowEffector);
            _parent = null;
        }

        if (_questDetailMapWindow != null)
        {
            _questDetailMapWindow.release();
            _questDetailMapWindow = null;
        }
        if (null != _charWindow)
        {
            _charWindow.release();
            _charWindow = null;
        }

        if (_equestDetailDisp != null)
        {
            _equestDetailDisp.release();
            _equestDetailDisp = null;
        }

        if (_closeButtonBb != null)
        {
            // Buttons are removed from ButtonManager explicitly because _beginButtonSelect may
            // still have them registered in a pushed layer.
            ButtonManager.getInstance().delButton(_closeButtonBb, true);
        }
        _closeButtonBb = null;

        if (_sortBtn != null)
        {
            ButtonManager.getInstance().delButton(_sortBtn, true);
        }
        _sortBtn = null;

        if (_unacceptedTabBb != null)
        {
            ButtonManager.getInstance().delButton(_unacceptedTabBb, true);
        }
        _unacceptedTabBb = null;

        if (_acceptedTabBb != null)
        {
            ButtonManager.getInstance().delButton(_acceptedTabBb, true);
        }
        _acceptedTabBb = null;

        //ScrollQuestList解放.
        if (_scrollList != null)
        {
            _scrollList.release();
            _scrollList = null;
        }
    }

    /// <summary>
    /// オープン.
    /// </summary>
    public void open()
    {
        // Ignored in any other phase, so a list that is already running cannot be reopened part
        // way through; reopening from DONE resets all selection state.
        if (_phase == _PHASE_IDLE || _phase == _PHASE_DONE)
        {
            _changePhase(_PHASE_OPEN);
        }
    }

    /// <summary>
    /// タイトルオープン.
    /// </summary>
    public void titleOpen()
    {
        // Plays the top bar's intro on its own; the owner decides when, independently of the list
        // phases.
        ZnUtils.playLabel(_topMc, "in");
    }

    /// <summary>
    /// オープンと同時に指定のクエストをリストに含むタブを開いた状態にする.
    /// </summary>
    public void openAllAtOnce(int equestId)
    {
        // Like open, but jumps straight into the detail window for equestId on the tab that holds
        // it, skipping the list selection step.
        if (_phase == _PHASE_IDLE || _phase == _PHASE_DONE)
        {
            _targetEquestId = equestId;
            _changePhase(_PHASE_OPEN_ALL_AT_ONCE); 
        }
    }
	
    /// <summary>
    /// 選択されたクエストが存在するか.
    /// (キャンセルされる場合はfalse.)
    /// </summary>
    public bool isSelected()
    {
        // True only while resting in SELECTED; the owner polls this and then chooses a follow-up
        // call.
        if (_phase == _PHASE_SELECTED)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// クエスト選択のリトライ.
    /// </summary>
    public void retrySelect()
    {
        // Goes back to list selection with fresh data, because the committed accept or cancel may
        // have changed the quest states.
        if (_phase == _PHASE_SELECTED)
        {
            _bReselect = true;
            _changePhase(_PHASE_SELECT);
        }
    }

    /// <summary>
    /// BACKボタン(クロスボタン含む)のenableを切り替える.
    /// </summary>
    public void setBackButtonEnable(bool bEnable)
    {
        if (_closeButtonBb != null)
        {
            _closeButtonBb.enable(bEnable);
        }
    }

    /// <summary>
    /// メッセージの表示.
    /// </summary>
    public void displayMessage(string message)
    {
        // Only valid in SELECTED; MESSAGE shows the text, closes the detail window and then
        // returns to SELECTED, so isSelected becomes true again afterwards.
        if (_phase == _PHASE_SELECTED)
        {
            _message = message;
            _changePhase(_PHASE_MESSAGE);
        }
    }

    /// <summary>
    /// クローズ.
    /// </summary>
    public void close()
    {
        // Closes through the step-by-step CLOSE phase, which waits for the detail window to close
        // before playing "out".
        if (_phase == _PHASE_SELECTED)
        {
            _changePhase(_PHASE_CLOSE);
        }
    }

    /// <summary>
    /// リスト部分の退場処理.
    /// </summary>
    public void listClose()
    {
        // Unlike close, this works from any phase and clears the selection first, so a close from
        // the back button reports no selected quest.
        _selectedEquest = null;
        _changePhase(_PHASE_CLOSE);
    }

    /// <summary>
    /// タイトル退場処理.
    /// </summary>
    public void titleClose()
    {
        // Plays the top bar's outro, separate from the list's own "out" in CLOSE.
        ZnUtils.playLabel(_topMc, "out");
    }

    /// <summary>
    /// クローズすると同時に呼ぶ.
    /// </summary>
    public void closeAllAtOnce()
    {
        // Closes the detail window and plays "out" in the same frame, rather than one after the
        // other as CLOSE does.
        if (_phase == _PHASE_SELECTED)
        {
            _changePhase(_PHASE_CLOSE_ALL_AT_ONCE);
        }
    }

    /// <summary>
    /// 終了の確認.
    /// </summary>
    public bool isDone()
    {

        if (_phase == _PHASE_DONE)
        {
            return true;
        }
        return false;
    }

	
	
    /// <summary>
    /// 選択ボタン追加.
    /// </summary>
    void _beginButtonSelect()
    {

        // Pushes a new ButtonManager layer; _endButtonSelect must pop it before any other flow
        // pushes or closes, so the two calls pair up.
        _scrollList.enable(true);
        ButtonManager.getInstance().push();

        // Only the inactive tab is registered, because the active tab's button clip is hidden by
        // updateTabTextVisible.
        if (_currentTab != _TAB_UNACCEPTED)
        {
            ButtonManager.getInstance().addButton(_unacceptedTabBb, 1, false);
        }

        if (_currentTab != _TAB_ACCEPTED)
        {
            ButtonManager.getInstance().addButton(_acceptedTabBb, 1, false);
        }

        ButtonManager.getInstance().addButton(_sortBtn, 0, false);
        ButtonManager.getInstance().addButton(_closeButtonBb, 0, false);
        ButtonManager.getInstance().updateOnMouse();
    }
	
    void _endButtonSelect()
    {
        _scrollList.enable(false);
        ButtonManager.getInstance().pop();

    }

    void _changePhase(int phase)
    {
        // Asking for the current phase does nothing, so an entry handler never runs twice in a
        // row; entry handlers that call this with another phase (EXIT, SORT, OPEN_ALL_AT_ONCE)
        // finish in that later phase.
        if (_phase != phase)
        {
            _phase = phase;
            switch (_phase)
            {
                case _PHASE_IDLE:
                    _changePhase_IDLE();
                    break;

                case _PHASE_INIT:
                    _changePhase_INIT();
                    break;

                case _PHASE_OPEN:
                    _changePhase_OPEN();
                    break;

                case _PHASE_OPEN_ALL_AT_ONCE:
                    _changePhase_OPEN_ALL_AT_ONCE();
                    break;

                case _PHASE_LIST_LOAD:
                    _changePhase_LIST_LOAD();
                    break;

                case _PHASE_SELECT:
                    _changePhase_SELECT();
                    break;

                case _PHASE_ASK_QUEST_ACCEPT2:
                    _changePhase_ASK_QUEST_ACCEPT2();
                    break;

                case _PHASE_ASK_QUEST_CANCEL2:
                    _changePhase_ASK_QUEST_CANCEL2();
                    break;

                case _PHASE_MESSAGE:
                    _changePhase_MESSAGE();
                    break;

                case _PHASE_SELECTED:
                    _changePhase_SELECTED();
                    break;

                case _PHASE_SORT_SELECT:
                    _changePhase_SORT_SELECT();
                    break;

                case _PHASE_SORT:
                    _changePhase_SORT();
                    break;

                case _PHASE_CLOSE:
                    _changePhase_CLOSE();
                    break;

                case _PHASE_CLOSE_ALL_AT_ONCE:
                    _changePhase_CLOSE_ALL_AT_ONCE();
                    break;

                case _PHASE_EXIT:
                    _changePhase_EXIT();
                    break;

                case _PHASE_DONE:
                    _changePhase_DONE();
                    break;
            }
        }
    }

    /// <summary>
    /// Call once per frame: the phase handler runs first, then the child windows, the scroll list
    /// and the gold counter tick whatever the phase.
    /// </summary>
    public void control()
    {
        switch (_phase)
        {
            case _PHASE_IDLE:
                _control_IDLE();
                break;

            case _PHASE_INIT:
                _control_INIT();
                break;

            case _PHASE_LIST_LOAD:
                _control_LIST_LOAD();
                break;

            case _PHASE_OPEN:
                _control_OPEN();
                break;

            case _PHASE_OPEN_ALL_AT_ONCE:
                _control_OPEN_ALL_AT_ONCE();
                break;

            case _PHASE_SELECT:
                _control_SELECT();
                break;

            case _PHASE_ASK_QUEST_ACCEPT2:
                _control_ASK_QUEST_ACCEPT2();
                break;

            case _PHASE_ASK_QUEST_CANCEL2:
                _control_ASK_QUEST_CANCEL2();
                break;

            case _PHASE_MESSAGE:
                _control_MESSAGE();
                break;

            case _PHASE_SELECTED:
                _control_SELECTED();
                break;

            case _PHASE_SORT_SELECT:
                _control_SORT_SELECT();
                break;

            case _PHASE_SORT:
                _control_SORT();
                break;

            case _PHASE_CLOSE:
                _control_CLOSE();
                break;

            case _PHASE_CLOSE_ALL_AT_ONCE:
                _control_CLOSE_ALL_AT_ONCE();
                break;

            case _PHASE_EXIT:
                _control_EXIT();
                break;

            case _PHASE_DONE:
                _control_DONE();
                break;
        }

        if (_questDetailMapWindow != null)
        {
            _questDetailMapWindow.control();
        }

        if (_charWindow != null)
        {
            _charWindow.control();
        }

        if (_yesNoWindow != null)
        {
            _yesNoWindow.control();
        }

        //ScrollQuestList制御.
        if (_scrollList != null)
        {
            _scrollList.control();
        }

        //所持金の更新.
        if(_goldCounter!= null)
        {
            _goldCounter.update();
        }
    }

    void _changePhase_IDLE()
    {
    }

    void _control_IDLE()
    {

    }

    void _changePhase_INIT()
    {

    }

    void _control_INIT()
    {

    }

    void _changePhase_LIST_LOAD()
    {

    }

    void _control_LIST_LOAD()
    {

    }

    void setSortLabel(string label)
    {
        TextControl.setText(_baseMc.getChildByTree("questListMc.sortBtn.textMc.textDt"), label, false, true, null);
    }

    /// <summary>
    /// Quests without data get no item, but the index stays the quest's position in the source
    /// list, so _cbTouchItem can map an item id straight back to it.
    /// </summary>
    void _setupListItem(Equest equest, int index)
    {
        EquestData data = equest.m_data;
        if (data == null)
        {
            return;
        }

        ScrollQuestListItem scrollListItem = new ScrollQuestListItem(equest, "questBtn");
        scrollListItem.setId(index);
        _scrollList.addListItem(scrollListItem);
    }

    void _setupListItems(ArrayList aEquest)
    {
        int i;
        int numEquest;
        Equest equest;

        // The scroll list is emptied before refilling, so each call shows exactly the given list.
        _scrollList.reset();

        numEquest = 0;
        for (i = 0; i < aEquest.Count; i++)
        {
            equest = aEquest[i] as Equest;
            _setupListItem(equest, i);
            numEquest++;
        }

        // numEquest counts skipped quests too, so the empty-tab text appears only for a list with
        // no entries at all; a three-entry list whose second entry lacks data shows items 0 and 2
        // and no text.
        if (numEquest == 0)
        {
            string textMessage	= string.Empty;
			// Message 843 is used for the unaccepted tab and 842 for the accepted tab.
			if( _currentTab == _TAB_UNACCEPTED )	textMessage	= MessageManager.getInstance().getMessage(843);	else if( _currentTab == _TAB_ACCEPTED )	textMessage	= MessageManager.getInstance().getMessage(842);
			
            TextControl.setText(_baseMc.getChildByTree("questListMc.noQuestTextDt"), textMessage, false, true, null);
        }
        else
        {
            TextControl.setText(_baseMc.getChildByTree("questListMc.noQuestTextDt"), string.Empty, false, true, null);
        }
    }

    void _setupActiveTab(int activeTab)
    {
        //タブを表示を元に戻す.
        _unacceptedTabBb.enable(true);
        // Both tab buttons are re-enabled and reset before one of them is marked active, which
        // clears any pressed or disabled look left from earlier.
        _unacceptedTabBb.reset();
        _acceptedTabBb.enable(true);
        _acceptedTabBb.reset();

        if (activeTab == _TAB_UNACCEPTED)
        {
            TextControl.setText(_baseMc.getChildByTree("questListMc.textMc.textDt"), _commonSet.getMessage(3), false, true, null);
            ZnUtils.StopLabel(_baseMc.getChildByTree("questListMc.tabWindowSet"), "page1");
        }
        else if (activeTab == _TAB_ACCEPTED)
        {
            TextControl.setText(_baseMc.getChildByTree("questListMc.textMc.textDt"), _commonSet.getMessage(4), false, true, null);
            ZnUtils.StopLabel(_baseMc.getChildByTree("questListMc.tabWindowSet"), "page2");
        }
        else
        {

        }

        // updateTabTextVisible reads _currentTab rather than activeTab, so callers set _currentTab
        // first; every call in this class passes _currentTab.
        updateTabTextVisible();
    }
    /// <summary>
    /// The active tab is drawn by the tab window set, and its button clip is hidden.
    /// </summary>
    void updateTabTextVisible()
    {
        // With _currentTab on the accepted tab, tabWindowSet shows tab2 and hides tab1, while the
        // tab1 button clip stays visible to be clicked and the tab2 clip is hidden.
        _baseMc.getChildByTree("questListMc.tabWindowSet.tab1Btn").visible = ( _currentTab == _TAB_UNACCEPTED );
        _baseMc.getChildByTree("questListMc.tabWindowSet.tab2Btn").visible = ( _currentTab == _TAB_ACCEPTED );
        _unacceptedTabMc.visible = ( _currentTab != _TAB_UNACCEPTED );
        _acceptedTabMc.visible   = ( _currentTab != _TAB_ACCEPTED );
    }

    System.Collections.ArrayList _sortEquestArrayById(ArrayList aInEquest)
    {
        // Builds a new list holding only the quests whose m_data.m_type equals 1, then orders it
        // with QuestSorter mode 0; the input list is left as it was.
        System.Collections.ArrayList id = new System.Collections.ArrayList();
        //受注可能クエスト
        foreach (Equest equest in aInEquest)
        {
            if (equest.m_data.m_type == 1){
                id.Add(equest);
            }
        }
        id = QuestSorter.sortQuest(id, 0);
        return id;
    }

    void _splitEquestArray()
    {
        ProfileUser profileUser = ProfileSystem.m_profileUser;
        // -1 is passed to fetch the accepted list unfiltered; the unaccepted candidates are
        // limited to the player's current place.
        ArrayList unacceptedEquest = EquestManager.getInstance().getDishonorEquestList(profileUser.m_placeSpec);
        ArrayList acceptedEquest = EquestManager.getInstance().getAcceptEquestAry(-1);
        
        //未受注クエスト.
        _aUnacceptedEquest = new ArrayList();
        foreach (Equest equest in unacceptedEquest)
        {
            switch (equest.m_state)
            {
                case 0:
                    // A state 0 quest goes into the unaccepted tab only if it is not also in the
                    // accepted list, so no quest appears in both tabs.
                    if (acceptedEquest.IndexOf(equest) == -1)
                    {
                        _aUnacceptedEquest.Add(equest);
                    }
                    break;

                case 1:
                case 2:
                case 3:
                    // 受注済に自分自身を入れておくためなにもしない
                    break;

                default:
                    break;
            }
        }

        //受注済みクエスト.
        _aAcceptedEquest = new ArrayList();
        foreach (Equest equest in acceptedEquest)
        {
            _aAcceptedEquest.Add(equest);
        }

        // Both tabs are filtered and sorted the same way, which also drops every quest whose type
        // is not 1.
        _aUnacceptedEquest = _sortEquestArrayById(_aUnacceptedEquest);
        _aAcceptedEquest = _sortEquestArrayById(_aAcceptedEquest);

        // _aCurrentEquest is pointed at the rebuilt list of the current tab; any earlier sort
        // result is discarded.
        if (_currentTab == _TAB_UNACCEPTED)
        {
            _aCurrentEquest = _aUnacceptedEquest;
        }
        else if (_currentTab == _TAB_ACCEPTED)
        {
            _aCurrentEquest = _aAcceptedEquest;
        }

    }

    void _updateQuestDetail()
    {
        // Returns early when no detail display exists; otherwise shows the current quest, or
        // clears the panel and its accepted date when none is chosen.
        if (_equestDetailDisp == null)
        {
            return;
        }

        if (_currentEquest != null)
        {
            _equestDetailDisp.setEquest(_currentEquest, null);
        }
        else
        {
            _equestDetailDisp.setEquest(null, null);
            _equestDetailDisp.setEmptyAcceptedDate();
        }
    }

    void _changePhase_OPEN()
    {
        // The list always opens on the unaccepted tab with nothing chosen and no result.
        _currentTab = _TAB_UNACCEPTED;
        _currentEquest = null;
        _result = RESULT_UNKOWN;
        _selectedEquest = null;
        _splitEquestArray();
        _setupActiveTab(_currentTab);
        _setupListItems(_aCurrentEquest);
        _updateQuestDetail();

        ZnUtils.playLabel(_baseMc, "in");
    }

    void _control_OPEN()
    {
        string label = _baseMc.currentLabel;
        // The intro animation ends on the "stay" label; user input starts only once that label is
        // reached.
        if (label == "stay")
        {
            _changePhase(_PHASE_SELECT);
        }
    }

    void _changePhase_OPEN_ALL_AT_ONCE()
    {
        Equest equest = EquestManager.getInstance().findDishonorEquest(_targetEquestId);
        _targetEquestId = -1;

        _currentTab = _TAB_UNACCEPTED;
        _currentEquest = null;
        _result = RESULT_UNKOWN;
        _selectedEquest = null;

        // A quest in state 1 sits in the accepted list, so that tab is opened; any other state
        // opens the unaccepted tab.
        if (equest.m_state == 1)
        {
            _currentTab = _TAB_ACCEPTED;
        }
        else
        {
            _currentTab = _TAB_UNACCEPTED;
        }
        _splitEquestArray();
        _setupActiveTab(_currentTab);
        _setupListItems(_aCurrentEquest);
        // The detail panel is cleared here, and _currentEquest is set only afterwards, so the
        // panel stays empty while the detail window shows the quest.
        _updateQuestDetail();

        ZnUtils.playLabel(_baseMc, "in");

        _currentEquest = equest;
        // The "in" animation is not awaited; the detail window opens in accept mode (1) at once,
        // and the entry leaves this phase before returning, so its control handler has nothing to
        // do.
        _changePhase(_PHASE_ASK_QUEST_ACCEPT2);
    }

    void _control_OPEN_ALL_AT_ONCE()
    {
    }

    void _changePhase_SELECT()
    {
         // On a reselect the lists, tabs and items are rebuilt from current data, and the result,
         // selection and detail panel are cleared.
         if (_bReselect)
        {
            _result = RESULT_UNKOWN;
            _selectedEquest = null;
            _splitEquestArray();
            _setupActiveTab(_currentTab);
            _setupListItems(_aCurrentEquest);
            _currentEquest = null;
            _updateQuestDetail();
            _bReselect = false;
        }
        // A detail window left in its selected state by an earlier phase is told to close; step 0
        // then waits for it to finish.
        if ((_questDetailMapWindow != null) && _questDetailMapWindow.isSelected())
        {
            _questDetailMapWindow.close();
        }
        setBackButtonEnable(true);
        _sortBtn.enable(true);
        _scrollList.enable(true);


        _step = 0;
    }

    void _control_SELECT()
    {
        // The delegate list is rebuilt every frame and indexed by _step; a null entry means there
        // is nothing left to do in this phase.
        ArrayList a = new ArrayList(new controlFunc[]
        {  
                delegate(){ // 0
                // Buttons are registered only after any detail window has finished closing and
                // been released, so the list and the window never take input together.
                if ((_questDetailMapWindow == null) || ((_questDetailMapWindow != null) && _questDetailMapWindow.isDone()))
                {
                    if (_questDetailMapWindow != null)
                    {
                        _questDetailMapWindow.release();
                        _questDetailMapWindow = null;
                    }
                    _beginButtonSelect();

                    _step++;
                }
            },

            delegate(){}, // 1 : wait.
            delegate(){}, // 2 : wait.
            null  // 3(終了)
        });

        controlFunc f = a[_step] as controlFunc;
        if (f != null)
        {
            f();
        }
    }

    void _changePhase_ASK_QUEST_ACCEPT2()
    {
        // A new detail window is built in its own layer for every visit and opened in accept mode
        // (1); the back button is disabled while it is up.
        _questDetailMapWindow = new QuestDetailMapWindow(_questDetailMapWindowEffect);
        _questDetailMapWindow.open(_currentEquest, null, 1);
        setBackButtonEnable(false);

        _step = 0;
    }

    void _control_ASK_QUEST_ACCEPT2()
    {
        ArrayList a = new ArrayList(new controlFunc[]
        {  delegate(){ // 0
                if (_questDetailMapWindow.isSelected())
                {
                    // m_result 0 means the window was backed out of: close it, let step 1 wait for
                    // it, then return to SELECT.
                    if (_questDetailMapWindow.m_result == 0)
                    {
                        _questDetailMapWindow.close();
                        _step++;
                    }
                    else if (_questDetailMapWindow.m_result == 1)
                    {
                        _bCanAcceptQuest	= EquestUtil.checkCanAcceptByEquest(_currentEquest);
                        ArrayList message = new ArrayList();
						// If the quest can be accepted, the phase goes straight to SELECTED with
						// the detail window still open; the owner's follow-up call closes it.
						if( _bCanAcceptQuest ){		_changePhase(_PHASE_SELECTED);	return;	}

						message.Add(MessageManager.getInstance().getMessage(848));
						_charWindow = new CharaWnd(0, 745, null);

						_charWindow.setParentAndPos(_charWindowEffector, _CHAR_WINDOW_POS);
						_charWindow.setMessage(message, 2, new ZnCallback.CharWndCallback(_askQuestAcceptWindowCallback), false);

						// The step jumps from 0 to 2, skipping step 1's detail-window wait; the
						// refusal message's callback then moves it to 3.
						_step++;
                        _step++;
                    }
                }
            },

            delegate(){ // 1
                if (_questDetailMapWindow.isDone())
                {
                    _questDetailMapWindow.release();
                    _questDetailMapWindow = null;
                    _changePhase(_PHASE_SELECT);
                }
            },

            delegate(){}, // 2 : wait.

            delegate(){ // 3
                // Once the refusal message has closed, the detail window is asked to choose again
                // and the phase loops to step 0; the trace for a refused accept is 0, 2, 3, 0.
                if (_charWindow.isClosed())
                {
                    _questDetailMapWindow.retrySelect();
                    _step = 0;
                }
            },

            delegate(){}, // 4 : wait.
            null  // 5(終了)
        });

        controlFunc f = a[_step] as controlFunc;
        if (f != null)
        {
            f();
        }
    }

    void _askQuestAcceptWindowCallback(CharaWnd characterWindow)
    {
        // Runs when the player dismisses the refusal message; it moves the phase from the step 2
        // wait to step 3.
        _charWindow.close(null);
        _step++;
    }

    void _changePhase_ASK_QUEST_CANCEL2()
    {
        _questDetailMapWindow = new QuestDetailMapWindow(_questDetailMapWindowEffect);
        // Same flow as accept, but the detail window opens in cancel mode (2) and expects m_result
        // 2 for a commit.
        _questDetailMapWindow.open(_currentEquest, null, 2);
        _closeButtonBb.enable(false);

        _step = 0;
    }

    void _control_ASK_QUEST_CANCEL2()
    {
        ArrayList a = new ArrayList(new controlFunc[]
        {  delegate(){ // 0
                if (_questDetailMapWindow.isSelected())
                {
                    if (_questDetailMapWindow.m_result == 0)
                    {
                        _questDetailMapWindow.close();
                        _step++;
                    }
                    else if (_questDetailMapWindow.m_result == 2)
                    {
                        _bCanCancelQuest	= EquestUtil.checkCanCancelByEquest(_currentEquest);
                        _charWindow = new CharaWnd(0, 745, null);
						_charWindow.setParentAndPos(_charWindowEffector, _CHAR_WINDOW_POS);

						// Message 850 asks to confirm the cancel when it is allowed; message 851
						// is shown when it is not.
						string		messageRes;	if( _bCanCancelQuest ){	messageRes	= MessageManager.getInstance().getMessage(850);	} else {	messageRes	= MessageManager.getInstance().getMessage(851);	}
                        ArrayList message = new ArrayList() { messageRes  };

                        //キャンセルできるときだけ確認のウィンドウを出す.
                        if (_bCanCancelQuest)
                        {
                            // Mode 0 is used for the confirm prompt and mode 2 for the plain
                            // notice; both lead to _askQuestCancelWindowCallback.
                            _charWindow.setMessage(message, 0, new ZnCallback.CharWndCallback(_askQuestCancelWindowCallback), false);
                        }
                        else
                        {
                            _charWindow.setMessage(message, 2, new ZnCallback.CharWndCallback(_askQuestCancelWindowCallback), false);
                        }

                        _step++;
                        _step++;
                    }
                    else
                    {

                    }
                }
            },

            delegate(){ // 1
                if (_questDetailMapWindow.isDone())
                {
                    _questDetailMapWindow.release();
                    _questDetailMapWindow = null;
                    _changePhase(_PHASE_SELECT);
                }
            },

            delegate(){}, // 2 : wait.

            delegate(){ // 3
                if (_charWindow.isClosed())
                {
                    // When the cancel was allowed, this step waits until the yes/no window is
                    // gone; _onEndCloseQuestCancelYN has written _bCancelWasYes by then, because
                    // it is the only thing that moves this path from step 2 to 3.
                    if (_bCanCancelQuest)
                    {
                        if (_yesNoWindow == null)
                        {
                            if (_bCancelWasYes)
                            {
                                // Message 856 is formatted with the quest's current title and
                                // reuses the closed character window; its callback moves the step
                                // from 4 to 5, and step 5 commits.
                                string message = MessageManager.getInstance().getMessage(856);
								message	= Printf.printf( message, _currentEquest.m_currentPhaseData.m_title);
                                ArrayList aMessage = new ArrayList() { message };
                                _charWindow.setMessage(aMessage, 2,
                                    new ZnCallback.CharWndCallback(
                                        delegate(CharaWnd characterWindow)
                                        {
                                            _charWindow.close(null);
                                            _step++;
                                        }
                                    ), false
                                    );
                                _step++;
                            }
                            else
                            {
                                // Answering no, or a refused cancel, sends the player back to the
                                // detail window's choice at step 0. The path for a confirmed
                                // cancel is 0, 2, 3, 4, 5 and then SELECTED.
                                _questDetailMapWindow.retrySelect();
                                _step = 0;
                            }
                        }
                    }
                    else
                    {
                        _questDetailMapWindow.retrySelect();
                        _step = 0;
                    }
                }
            },

            delegate(){},  // 4 :wait.

            delegate(){  // 5
                _changePhase(_PHASE_SELECTED);
            },

            delegate(){},  // 6 :wait.
            null  // 7(終了)
        });

        controlFunc f = a[_step] as controlFunc;
        if (f != null)
        {
            f();
        }
    }

    void _askQuestCancelWindowCallback(CharaWnd characterWindow)
    {
        // When a cancel is possible, the confirm message's callback opens a yes/no window and
        // leaves the step at 2; the window's end-close event then continues the flow.
        if (_bCanCancelQuest)
        {
            _yesNoWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig().addYesNoButton(1, 2));
			_yesNoWindow.addEventListener("APPEVENT_WND_END_CLOSE", _onEndCloseQuestCancelYN);
        }
        else
        {
            _charWindow.close(null);
            _step++;
        }
    }

    void _onEndCloseQuestCancelYN(CEvent cevent)
    {
        // イベントとる

        _yesNoWindow.removeEventListener("APPEVENT_WND_END_CLOSE", _onEndCloseQuestCancelYN);
        // The answer is read before the window is released, and the character window is closed so
        // that step 3 can see isClosed.
        _bCancelWasYes = _yesNoWindow.m_bWasYes;
        _yesNoWindow.release();
        _yesNoWindow = null;
        _charWindow.close(null);
        _step++;
    }

    void _changePhase_MESSAGE()
    {
        // The owner's text is shown in a fresh character window; its callback closes the window
        // and moves the step from 0 to 1.
        _charWindow = new CharaWnd(0, 745, null);
		_charWindow.setParentAndPos(_charWindowEffector, _CHAR_WINDOW_POS);

        ArrayList message = new ArrayList() { _message };

        _charWindow.setMessage(message, 2, new ZnCallback.CharWndCallback((CharaWnd characterWindow) =>
        {
            _charWindow.close(null);
            _step++;
        }),false);

        _step = 0;
    }

    void _control_MESSAGE()
    {
        ArrayList a = new ArrayList(new controlFunc[]
        { 
            delegate(){}, // 0 : wait.

            delegate(){ // 1
                if (_charWindow.isClosed())
                {
                    if ((_questDetailMapWindow != null) && _questDetailMapWindow.isSelected())
                    {
                        _questDetailMapWindow.close();
                    }

                    _step++;
                }
            },

            delegate(){ // 2
                // Waits for the detail window closed in step 1 to finish, then releases it.
                if ((_questDetailMapWindow != null) && _questDetailMapWindow.isDone())
                {
                    _questDetailMapWindow.release();
                    _questDetailMapWindow = null;
                    _step++;
                }
            },

            delegate(){ // 3
                // Returns to SELECTED, whose entry sets _selectedEquest and _result again from the
                // current quest and tab.
                _changePhase(_PHASE_SELECTED);
            },

            null // 4(終了)
        });

        controlFunc f = a[_step] as controlFunc;
        if (f != null)
        {
            f();
        }
    }

    void _changePhase_SELECTED()
    {
        // The result comes from the tab the quest was committed from: unaccepted gives
        // RESULT_ACCEPT and accepted gives RESULT_CANCEL.
        _selectedEquest = _currentEquest;
        if (_currentTab == _TAB_UNACCEPTED)
        {
            _result = RESULT_ACCEPT;
        }
        else if (_currentTab == _TAB_ACCEPTED)
        {
            _result = RESULT_CANCEL;
        }
    }

    void _control_SELECTED()
    {
        // 受け待ちをし、終了の権利を与える
    }

    void _changePhase_SORT_SELECT()
    {
        // All list input is disabled while the sort window is up; the SELECT button layer stays
        // pushed until SORT pops it.
        setBackButtonEnable(false);
        _scrollList.enable(false);
        _unacceptedTabBb.enable(false);
        _acceptedTabBb.enable(false);
        _sortBtn.enable(false);
        // The sort window gets the visible list and whether the unaccepted tab is active, which it
        // receives as its last argument.
        _sortWnd = new QuestSortWindow(_sortWindowEffector, _aCurrentEquest, 5, _currentTab == _TAB_UNACCEPTED);
        _sortWnd.open();
    }

    void _control_SORT_SELECT()
    {
        if (_sortWnd.m_bClose)
        {
            _changePhase(_PHASE_SORT);
        }
    }

    void _changePhase_SORT()
    {
        if (_sortWnd.m_bSelected)
        {
            // Only a confirmed sort replaces the visible list and label; the items are rebuilt
            // from the sorted list so that item ids index it correctly.
            _aCurrentEquest = _sortWnd.m_aResultSort;
            setSortLabel(_sortWnd.m_resultLabel);
            _setupListItems(_aCurrentEquest);
        }
        // The SELECT button layer is popped here, and the SELECT entry then pushes a fresh one in
        // its step 0.
        _endButtonSelect();
        _scrollList.enable(true);
        _unacceptedTabBb.enable(true);
        _acceptedTabBb.enable(true);
        _sortBtn.enable(true);
        _sortWnd.release();
        _sortWnd = null;
        // _bReselect is false on this path, so SELECT keeps the sorted order instead of rebuilding
        // the lists.
        _changePhase(_PHASE_SELECT);
    }

    void _control_SORT()
    {

    }

    void _changePhase_CLOSE()
    {
        _step = 0;
        // The SELECT button layer is popped at once, so no list input is taken while closing.
        _endButtonSelect();
    }

    void _control_CLOSE()
    {
        ArrayList a = new ArrayList(new controlFunc[]
        {  
            delegate(){ // 0
                if ((_questDetailMapWindow != null) && _questDetailMapWindow.isSelected())
                {
                    _questDetailMapWindow.close();
                }
                // Step 0 always advances; step 1 waits whether or not a detail window exists.
                _step++;
            },

            delegate(){ // 1
                if ((_questDetailMapWindow == null) || ((_questDetailMapWindow != null) && _questDetailMapWindow.isDone()))
                {
                    if (_questDetailMapWindow != null)
                    {
                        _questDetailMapWindow.release();
                        _questDetailMapWindow = null;
                    }

                    _step++;
                }
            },

            delegate(){ // 2
                ZnUtils.playLabel(_baseMc, "out");
                _step++;
            },

            delegate(){ // 3
                // The outro ends on the "end" label, the same frame the constructor parks the clip
                // on.
                if (_baseMc.currentLabel == "end")
                {
                    _changePhase(_PHASE_EXIT);
                }
            },

            delegate(){}, // 4 : wait.
            null  // 5(終了)
        });

        controlFunc f = a[_step] as controlFunc;
        if (f != null)
        {
            f();
        }
    }

    void _changePhase_CLOSE_ALL_AT_ONCE()
    {
        // Close and outro start in the same frame, and the control handler waits until both the
        // window and the animation have finished.
        if ((_questDetailMapWindow != null) && _questDetailMapWindow.isSelected())
        {
            _questDetailMapWindow.close();
        }
        ZnUtils.playLabel(_baseMc, "out");
        _step = 0;
    }

    void _control_CLOSE_ALL_AT_ONCE()
    {
        if ((_questDetailMapWindow == null || _questDetailMapWindow.isDone()) && (_baseMc.currentLabel == "end"))
        {
            if (_questDetailMapWindow != null)
            {
                _questDetailMapWindow.release();
                _questDetailMapWindow = null;
            }
            _changePhase(_PHASE_EXIT);
        }
    }

    void _changePhase_EXIT()
    {
        // EXIT passes straight to DONE, where isDone reports true and open may start the list
        // again.
        _changePhase(_PHASE_DONE);
    }

    void _control_EXIT()
    {

    }

    void _changePhase_DONE()
    {
    }

    void _control_DONE()
    {
    }

    void _clickButtonCallBack(ButtonBase buttonBase, AsPoint point)
    {
        bool refreshEnable = false;
        if (buttonBase == _unacceptedTabBb)
        {
            // Switching tabs points the visible list at that tab's unsorted list, clears the
            // chosen quest and resets the sort label.
            _currentTab = _TAB_UNACCEPTED;
            _setupActiveTab(_currentTab);
            _aCurrentEquest = _aUnacceptedEquest;
            _currentEquest = null;

            setSortLabel(MessageManager.getInstance().getMessage(896));
            _setupListItems(_aCurrentEquest);
            _updateQuestDetail();
            refreshEnable = true;
        }
        else if (buttonBase == _acceptedTabBb)
        {
            _currentTab = _TAB_ACCEPTED;
            _setupActiveTab(_currentTab);
            _aCurrentEquest = _aAcceptedEquest;
            _currentEquest = null;

            setSortLabel(MessageManager.getInstance().getMessage(896));
            _setupListItems(_aCurrentEquest);
            _updateQuestDetail();
            refreshEnable = true;
        }
        else if (buttonBase == _sortBtn)
        {
            // The sort button does not pop the button layer; SORT_SELECT disables the buttons and
            // SORT pops the layer later.
            _changePhase(_PHASE_SORT_SELECT);
        }

        if (refreshEnable)
        {
            // Popping and pushing again re-registers the buttons, so the newly active tab drops
            // out and the other tab is added.
            _endButtonSelect();
            _beginButtonSelect();
        }
    }

    private void _cbTouchItem(ScrollViewItemBase item)
    {
        ScrollQuestListItem qItem = item as ScrollQuestListItem;
        // The item id is the quest's index in _aCurrentEquest, as set by _setupListItem.
        Equest equest = _aCurrentEquest[qItem.m_qId] as Equest;
        if (_currentEquest != equest)
        {
            _currentEquest = equest;
            _updateQuestDetail();
        }
        // The SELECT button layer is popped before the accept or cancel phase opens its windows.
        _endButtonSelect();
        if (_currentTab == _TAB_UNACCEPTED)
        {
            _changePhase(_PHASE_ASK_QUEST_ACCEPT2);
        }
        else if (_currentTab == _TAB_ACCEPTED)
        {
            _changePhase(_PHASE_ASK_QUEST_CANCEL2);
        }
        else
        {

        }
    }

    void _cbCallbackClose(ButtonBase button, AsPoint pt)
    {
        // Back and sort are disabled at once so that a second tap cannot start anything during the
        // close.
        setBackButtonEnable(false);
        _sortBtn.enable(false);
        listClose();
    }

    /// <summary>
    /// Signature of one step handler in the delegate lists of the multi-step phases.
    /// </summary>
    delegate void controlFunc();
}
