/*
 * Runs the bar facility screen as a per-frame phase machine: control() dispatches to the _control_
 * handler of the current _phase and then ticks the backdrop-and-character view, the message window
 * and the quest list. Phase changes go through _changePhase, whose _changePhase_ handler does
 * one-time setup and may chain straight into another phase. The flow loads resources, may play an
 * entry event script, loads the quest list and greets, then loops between the main menu, quest
 * selection and quest acceptance. Acceptance boots the quest's event script, which calls back
 * through external commands 313 to 317 and sleeps until _control_EVENT_SCRIPT sees the awaited
 * condition. Transitions that follow a message are deferred to _procEndDispMessage, and the screen
 * is finished once m_bEnd reports the DONE phase.
 */
using pumpkin.display;
using System.Collections;

public class BarMenu2 : CampFacilities
{
	// 課金設定
	private const bool _CHARGE = true;
	// NOTE: ログ抑止
	private const bool _DEBUG = false;
	private const bool _RELEASE = true;

	/// <summary>
	/// Signature of each step in the step tables built by the _control_ handlers; a table is
	/// indexed by _step, and a null or empty entry leaves that step idle.
	/// </summary>
	private delegate void controlFunc();

	public const string	DEFAULT_BACK_SWF		= "Pub.swf";
	public const string DEFAULT_CHAR_SWF		= "Bartender.swf";

	private const int _MESSAGE_SET_BARTENDER		= 0;
	private const int _MESSAGE_SET_BUNNY			= 1;

	private const float _BACKCHAR_POS_X				= 792.0f;
	private const int _BACKCHAR_FADE_FRAME			= 6;
	private const string _BACKCHAR_LABEL_NORMAL		= "_normal";
	private const string _BACKCHAR_LABEL_SP			= "_sp";

	private const int _MAINMENU_ID_UNKOWN			= -1;
	private const int _MAINMENU_ID_BROWSE_QUEST		= 1;
	private const int _MAINMENU_ID_DAILY_QUEST		= 2;
	private const int _MAINMENU_ID_LISTEN_DESC		= 3;
	private const int _MAINMENU_ID_EXIT				= 4;

	private const int _PHASE_UNKNOWN				= -1;
	private const int _PHASE_LOADING				= 0;
	private const int _PHASE_INIT					= 1;
	private const int _PHASE_IN_SCRIPT				= 2;
	private const int _PHASE_LOAD_LIST				= 3;
	private const int _PHASE_MESSAGE				= 4;
	private const int _PHASE_MAIN_MENU				= 5;
	private const int _PHASE_SELECT_QUEST			= 6;
	private const int _PHASE_ACCEPT_QUEST			= 7;
	private const int _PHASE_EVENT_SCRIPT			= 9;
	private const int _PHASE_EXIT					= 10;
	private const int _PHASE_DONE					= 11;
	private const int _PHASE_DEBUG					= 12;

	private const int _MSG_END_TASK_UNKOWN			= 0;
	private const int _MSG_END_TASK_UPDATE_PHASE	= 1;
	private const int _MSG_END_TASK_UPDATE_STEP		= 2;
	private const int _MSG_END_TASK_CALLBACK		= 3;
	private const int _MSG_END_TASK_VALUE			= 4;

	private const int _RESULT_UNKOWN				= -1;
	private const int _RESULT_SUCCEED				= 0;
	private const int _RESULT_FAILED				= 1;
	private const int _RESULT_FAILED_EXPIRATION		= 2;
	private const int _RESULT_FAILED_ACCEPT_TERMS 	= 3;
	private const int _RESULT_FAILED_ITEM_MAX 		= 4;
	
	/// <summary>
	/// Container that receives _baseMc once loading ends; the done phase and release() detach it
	/// again.
	/// </summary>
	private DisplayObjectContainer _parent;	
	/// <summary>
	/// Root sprite of the screen; the five effector sprites below are its children, each hosting
	/// one view.
	/// </summary>
	private Sprite _baseMc = null;
	private Sprite _backCharEffector = null;
	private Sprite _messageWindowEffector = null;
	private Sprite _yesNoWindowEffector = null;
	private Sprite _mainMenuEffector = null;
	private Sprite _questListEffector = null;
	private BarQuestList _questList;
	/// <summary>
	/// Main-menu buttons created in createMenu; each m_id holds a _MAINMENU_ID_ value that
	/// cbMenuButton copies into _mainMenuResultId.
	/// </summary>
	private ArrayList _aMenuBtn;
	private ButtonBase _closeBtn;
	private MovieClip _menuMc;
	/// <summary>
	/// Drives the menu clip's in, stay and out animation; m_bStay gates menu clicks and m_bEnd ends
	/// the wait after a browse choice.
	/// </summary>
	private InStayOutClip _isoMenu;
	/// <summary>
	/// Current phase; written through _changePhase so that the entry handler runs.
	/// </summary>
	private int _phase = _PHASE_UNKNOWN;
	/// <summary>
	/// Index into the step table of the current phase; LOAD_LIST and SELECT_QUEST reset it to 0 on
	/// entry, ACCEPT_QUEST sets it to 1.
	/// </summary>
	private int _step = 0;
	/// <summary>
	/// Set when a network answer has arrived; command 317 waits on it before waking the script.
	/// </summary>
	private bool _bRecieve = false;

	/// <summary>
	/// Set by the fade helpers or their finish callbacks; commands 314 and 315 wait on these.
	/// </summary>
	private bool _bFadeInDone = false;
	private bool _bFadeOutDone = false;
	/// <summary>
	/// Tracks whether the character is shown or fading in, so the fade helpers can finish at once
	/// when nothing would change.
	/// </summary>
	private bool _bBackCharVisble = false;

	/// <summary>
	/// Lets the greeting play only on the first quest-list load after start(); later loads go
	/// straight to quest selection.
	/// </summary>
	private bool _bWellcomeMessageDone = false;
	
	private bool _bThenQuestCancel = false;	// サブクエスト受諾キャンセル後、再度クエスト一覧を表示して表示のずれを直す
	private bool _bThenQuestAccept = false;	// 終了したクエストを表示し続ける
	/// <summary>
	/// True while a browse choice waits for the menu's out animation before leaving the main menu.
	/// </summary>
	private bool _bMenuCloseWait = false;
	/// <summary>
	/// Quest to keep shown after the not-enough-gold notice, or the quest whose script was booted;
	/// -1 when none.
	/// </summary>
	private int _lastAcceptedQuestId = -1;

	// イベントスクリプトコマンドの動作時の処理フェーズ
	private int _activeEventScriptCommand = -1;

	// メッセージ終了時の処理
	private int _messageEndTask = _MSG_END_TASK_UNKOWN;
	/// <summary>
	/// Targets of the pending end task; _procEndDispMessage resets them to these empty values after
	/// each message.
	/// </summary>
	private int _messageNextPhase = _PHASE_UNKNOWN;
	private int _messageNextStep = -1;
	private ZnCallback.DefaultCallback _cbMessageEnd = null;
	/// <summary>
	/// Becomes true when a message started by _executeMessageValue ends; command 313 waits on it.
	/// </summary>
	private bool _bMessageEnd = false;

	// メッセージ再表示用ＩＤ
	private int _lastMessageId = -1;

	// メインメニューでの処理結果値
	private int _mainMenuResultId = _MAINMENU_ID_UNKOWN;

	// 依頼受注での処理結果値
	private int _questAcceptResult = _RESULT_UNKOWN;

	/// <summary>
	/// Builds the sprite tree and the two base views and registers the bar's script commands;
	/// nothing is attached to _parent until loading completes.
	/// </summary>
	public BarMenu2(DisplayObjectContainer parent, AreaCharWnd charWnd)
	{
		_parent = parent;

		_baseMc = new Sprite();

		_backCharEffector = new Sprite();
		_messageWindowEffector = new Sprite();
		_yesNoWindowEffector = new Sprite();
		_mainMenuEffector = new Sprite();
		_questListEffector = new Sprite();

		// The order of these addChild calls sets the layer order, from the backdrop layer first to
		// the yes/no layer last.
		_baseMc.addChild(_backCharEffector);
		_baseMc.addChild(_messageWindowEffector);	
		_baseMc.addChild(_mainMenuEffector);
		_baseMc.addChild(_questListEffector);
		_baseMc.addChild(_yesNoWindowEffector);

		_backChar = new BackAndChar(_backCharEffector);
		_mesWnd = new MessageWindow2(_messageWindowEffector);

		// Commands 313 to 317 route the bar script commands to the handlers at the end of the
		// class; release() unregisters the same five numbers.
		EventScriptManager.getInstance().registerExternalCommandCallBack(313, _commandCallBack_CMD_BARMESSAGE);
		EventScriptManager.getInstance().registerExternalCommandCallBack(314, _commandCallBack_CMD_BARSHOWBACKCHAR);
		EventScriptManager.getInstance().registerExternalCommandCallBack(315, _commandCallBack_CMD_BARHIDEBACKCHAR);
		EventScriptManager.getInstance().registerExternalCommandCallBack(316, _commandCallBack_CMD_BARCLOSEMESSAGEWINDOW);
		EventScriptManager.getInstance().registerExternalCommandCallBack(317, _commandCallBack_CMD_BARSENDACCEPTPROTOCOL);
		
		_phase = _PHASE_UNKNOWN;
		_step = 0;
		_bRecieve = false;
		_bBackCharVisble = false;
	}

	/// <summary>
	/// Lists the files the loading phase asks ResourceManager to load: the profile's backdrop and
	/// character SWFs followed by the files of the backdrop-and-character view; a null profile
	/// gives an empty list.
	/// </summary>
	public static ArrayList getRegistFileNameAry(AreaCampFacilitiesProfile profFac)
	{
		if (profFac != null) {
			ArrayList aRegistFile = new ArrayList(new string[]{
				profFac.m_backSwf,
				profFac.m_charSwf,
			});
			aRegistFile.AddRange(BackAndChar.getRegistFileNameArray());
			return aRegistFile;
		}
		return new ArrayList();
	}

	/// <summary>
	/// Releases the views and buttons, detaches the root sprite and unregisters the script commands
	/// before the base class releases its own part.
	/// </summary>
	public override void release()
	{
		if (_questList != null) {
			_questList.release();
			_questList = null;
		}
		if (_backChar != null) {
			_backChar.release();
			_backChar = null;
		}
		if (_mesWnd != null) {
			_mesWnd.release();
			_mesWnd = null;
		}
		if (_isoMenu != null) {
			_isoMenu.release();
		}
		_isoMenu = null;
		foreach (ButtonBase btn in _aMenuBtn) {
			ButtonManager.getInstance().delButton(btn, true);
		}
		_aMenuBtn = null;
		if (_closeBtn != null) {
			ButtonManager.getInstance().delButton(_closeBtn, true);
		}
		_closeBtn = null;

		// _baseMc and _parent are cleared only when the root is still attached; if the done phase
		// already detached it, they stay set.
		if (_baseMc.parent != null) {
			_baseMc.parent.removeChild(_baseMc);
			_baseMc = null;
			_parent = null;
		}
		
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(313);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(314);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(315);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(316);
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(317);
		
		base.release();
	}
	
	/// <summary>
	/// Resets all per-visit state so the same instance can be started again, then enters the
	/// loading phase, which starts the loads.
	/// </summary>
	public override void start(AreaCampFacilitiesProfile facilitiesProfile)
	{
		_profFac = facilitiesProfile;
		
		_phase = _PHASE_UNKNOWN;
		_step = 0;
		_bRecieve = false;
		_bBackCharVisble = false;
		_bWellcomeMessageDone = false;
		_bThenQuestCancel = false;
		_bThenQuestAccept = false;	// 終了したクエストを表示し続ける
		_lastAcceptedQuestId = -1;
		_activeEventScriptCommand = -1;
		// -1 matches none of the end tasks 1 to 4, so a message ending now triggers nothing in
		// _procEndDispMessage.
		_messageEndTask = -1;
		_messageNextPhase = _PHASE_UNKNOWN;
		_messageNextStep = -1;
		_cbMessageEnd = null;
		_bMessageEnd = false;
		_mainMenuResultId = _MAINMENU_ID_UNKOWN;
		_questAcceptResult = _RESULT_UNKOWN;
		
		_changePhase(_PHASE_LOADING);
	}

    /// <summary>
    /// True only in the DONE phase, which is reached after the exit animations finish.
    /// </summary>
    public override bool m_bEnd {
		// 通常はBase側終了
        get {
			if (_phase == _PHASE_DONE) {
				return true;
			}
			return false;
		}
    }

    /// <summary>
    /// Runs a phase's entry handler only when the phase actually changes, so asking for the current
    /// phase does nothing. _phase is set before the handler, so a handler may call _changePhase
    /// again and chain into the next phase within the same call; to re-enter the same phase the
    /// code passes through MESSAGE first, as _executeMessagePhase does.
    /// </summary>
    private void _changePhase(int phase)
    {
        if(_phase != phase){
            _phase = phase;
            switch(_phase)
            {
                case _PHASE_LOADING:        _changePhase_LOADING();         break;
                case _PHASE_INIT:           _changePhase_INIT();            break;
                case _PHASE_IN_SCRIPT:      _changePhase_IN_SCRIPT();       break;
                case _PHASE_LOAD_LIST:      _changePhase_LOAD_LIST();       break;
                case _PHASE_MESSAGE:        _changePhase_MESSAGE();         break;
                case _PHASE_MAIN_MENU:      _changePhase_MAIN_MENU();       break;
                case _PHASE_SELECT_QUEST:   _changePhase_SELECT_QUEST();    break;
                case _PHASE_ACCEPT_QUEST:   _changePhase_ACCEPT_QUEST();    break;
                case _PHASE_EVENT_SCRIPT:	_changePhase_EVENT_SCRIPT();	break;
                case _PHASE_EXIT:           _changePhase_EXIT();            break;
                case _PHASE_DONE:           _changePhase_DONE();            break;
                case _PHASE_DEBUG:          _changePhase_DEBUG();           break;
            }
        }
    }
    
    /// <summary>
    /// Runs the current phase's step, then ticks the views so their animations and state advance;
    /// DONE and UNKNOWN have no case, so nothing phase-specific runs there.
    /// </summary>
    public override void control()
    {
        //Phase
        switch(_phase){
        case _PHASE_LOADING:        _control_LOADING();         break;
        case _PHASE_INIT:           _control_INIT();            break;
        case _PHASE_IN_SCRIPT:      _control_IN_SCRIPT();       break;
        case _PHASE_LOAD_LIST:      _control_LOAD_LIST();       break;
        case _PHASE_MESSAGE:        _control_MESSAGE();         break;
        case _PHASE_MAIN_MENU:      _control_MAIN_MENU();       break;
        case _PHASE_SELECT_QUEST:   _control_SELECT_QUEST();    break;
        case _PHASE_ACCEPT_QUEST:   _control_ACCEPT_QUEST();    break;
		case _PHASE_EVENT_SCRIPT:	_control_EVENT_SCRIPT();		break;
        case _PHASE_EXIT:           _control_EXIT();            break;
        case _PHASE_DEBUG:          _control_DEBUG();           break;
        }
        
        //キャラクタ、メッセージウィンドウ制御
        if (_backChar != null) {
            _backChar.control();
        }
        
        if (_mesWnd != null) {
            _mesWnd.control();
        }

        if (_questList != null) {
            _questList.control();
        }
    }

	/// <summary>
	/// Shows the busy indicator, loads the bar's message set and queues every file from
	/// getRegistFileNameAry.
	/// </summary>
	private void _changePhase_LOADING()
    {
        CommonIndicator.getInstance().show();

        _loadMessage("msg_bar_jpn.xml");
		ResourceManager.getInstance().loadArray(getRegistFileNameAry(_profFac));
    }
	
    private void _control_LOADING()
    {
        //リソースロードの監視
        if(ResourceManager.getInstance().isLoaded("")){	//毎回全ロードで監視する
            // Once all loads finish, the root is attached, and the backdrop and character are set
            // and start fading in over _BACKCHAR_FADE_FRAME frames.
            CommonIndicator.getInstance().hide();
          
            _parent.addChild(_baseMc);
            _backChar.setBack(_profFac.m_backSwf);
            // The character sits at x 792, y 288.
            _backChar.setChar(_profFac.m_charSwf, new AsPoint(_BACKCHAR_POS_X, 288.0f));
            _backChar.startFadeIn(_BACKCHAR_FADE_FRAME);
            _bBackCharVisble = true;
			
			_changePhase(_PHASE_INIT);
        }
    }

    /// <summary>
    /// Creates the quest list, opens its title, and asks the script manager to start an event for
    /// the BAR_IN trigger, with a filter that accepts every event. If one starts, IN_SCRIPT idles
    /// until _cbStartEventScriptEnd moves on to LOAD_LIST; otherwise LOAD_LIST follows at once.
    /// </summary>
    private void _changePhase_INIT()
    {
        _questList = new BarQuestList(_questListEffector, _commonMessage);
        _questList.titleOpen();
		
		if (EventScriptManager.getInstance().checkStart(_cbStartEventScriptEnd, EventTriggerID.BAR_IN,
			delegate(uint eventId, ArrayList aParam) { return true; }, null))
		{
			_changePhase(_PHASE_IN_SCRIPT);
		}
		else
		{
			_changePhase(_PHASE_LOAD_LIST);
		}
    }
    
    private void _control_INIT()
    {
        //do nothing
    }
	
	/// <summary>
	/// Idle phase; leaving it depends on the entry script's end callback.
	/// </summary>
	private void _changePhase_IN_SCRIPT()
	{
	}

    private void _control_IN_SCRIPT()
    {
    }
	
	private void _cbStartEventScriptEnd(int result)
	{
		_changePhase(_PHASE_LOAD_LIST);
	}

    /// <summary>
    /// Expires out-of-date quests, then restarts the load step table at step 0.
    /// </summary>
    private void _changePhase_LOAD_LIST()
    {
		EquestManager.getInstance().checkExpireEquest();
		
        _bRecieve = false;
        _step = 0;
    }
    
    /// <summary>
    /// The step table is rebuilt on each call and indexed by _step: step 0 marks a receipt and
    /// moves on, step 1 requests the quest data, and step 2 waits for it. Example: on the first
    /// visit step 2 shows greeting message 0 and reaches MAIN_MENU after it ends; on later visits
    /// it clears _lastAcceptedQuestId and enters SELECT_QUEST directly. Steps 3 and 4 do nothing.
    /// </summary>
    private void _control_LOAD_LIST()
    {
		ArrayList aControlFunc = new ArrayList(
			new controlFunc[]{
				delegate()
				{
					_bRecieve = true;
					++_step;
				},
				delegate()
				{
					EquestManager.getInstance().loadEquestData(null);
					++_step;
				},
				delegate()
				{
					if(EquestManager.getInstance().isEndLoadEquestData()){
                        ArrayList aMes = new ArrayList();
                        
                        if (!_bWellcomeMessageDone) { // ウェルカムメッセージ
                            aMes.AddRange(_createMessageLabelArrayById(0));
                            // The move to MAIN_MENU waits for the message to end, through
                            // _procEndDispMessage.
                            _executeMessagePhase(aMes, false, _PHASE_MAIN_MENU);
                            
                            _bWellcomeMessageDone = true;
                        } else { // ウェルカムメッセージを通さない場合
							_lastAcceptedQuestId = -1;
	                        _changePhase(_PHASE_SELECT_QUEST);
                        }
					}
				},
				delegate()
				{
				},
				null
			});
		controlFunc cfunc = aControlFunc[_step] as controlFunc;
		if (cfunc != null) {
			cfunc();
		}
    }
    
    private void _cbRecieveEQuestGetList(NetResult res)
    {
        _bRecieve = true;
        
        ++_step;
    }

    private void _changePhase_MESSAGE()
    {

    }
    
    private void _control_MESSAGE()
    {
    }

    /// <summary>
    /// Looks up a message by id in _messageSet and wraps it with the label, "_normal" when none is
    /// given.
    /// </summary>
    private ArrayList _createMessageLabelArrayById(int messageId, string label = null)
    {
		// SELECT_QUEST reads _lastMessageId to avoid repeating message 5 while it is still on
		// screen.
		_lastMessageId = messageId;
		
	    string message = _messageSet.getMessage(messageId);
		if (label == null) {
			label = _BACKCHAR_LABEL_NORMAL;
		}
		
		ArrayList aMsgLabel = _createMessageLabelArrayByString(message, label);
        return aMsgLabel;
	}
	
    /// <summary>
    /// Wraps one message and label in a one-element list, the form the message helpers take.
    /// </summary>
    private ArrayList _createMessageLabelArrayByString(string message, string label = null)
    {
        MessageLabel msgLabel = new MessageLabel(message, label);
        ArrayList aMessage = new ArrayList();
        aMessage.Add(msgLabel);
        
        return aMessage;
	}

	/// <summary>
	/// The four _executeMessage helpers show the labels with the profile's character name and
	/// message sound and differ only in what _procEndDispMessage does at the end. This one switches
	/// to nextPhase after first moving to MESSAGE, so nextPhase may equal the phase that called it.
	/// </summary>
	private void _executeMessagePhase(ArrayList aMessageLabel, bool bWaitKey, int nextPhase)
	{
		_setMessageParam(aMessageLabel, bWaitKey, _profFac.m_charName, _profFac.m_seMessage);
        _startDispMessage();

		_messageEndTask = _MSG_END_TASK_UPDATE_PHASE;
		_messageNextPhase = nextPhase;
		_changePhase(_PHASE_MESSAGE);
	}

	/// <summary>
	/// At the end sets _step to nextStep and stays in the current phase.
	/// </summary>
	private void _executeMessageStep(ArrayList aMessageLabel, bool bWaitKey, int nextStep)
	{
		_setMessageParam(aMessageLabel, bWaitKey, _profFac.m_charName, _profFac.m_seMessage);
        _startDispMessage();

		_messageEndTask = _MSG_END_TASK_UPDATE_STEP;
		_messageNextStep = nextStep;
	}
	
	/// <summary>
	/// At the end calls callback once.
	/// </summary>
	private void _executeMessageCallback(ArrayList aMessageLabel, bool bWaitKey, ZnCallback.DefaultCallback callback)
	{
		_setMessageParam(aMessageLabel, bWaitKey, _profFac.m_charName, _profFac.m_seMessage);
        _startDispMessage();

		_messageEndTask = _MSG_END_TASK_CALLBACK;
		_cbMessageEnd = callback;
	}

	/// <summary>
	/// At the end only raises _bMessageEnd; command 313 uses this and watches the flag.
	/// </summary>
	private void _executeMessageValue(ArrayList aMessageLabel, bool bWaitKey)
	{
		_setMessageParam(aMessageLabel, bWaitKey, _profFac.m_charName, _profFac.m_seMessage);
        _startDispMessage();

		_messageEndTask = _MSG_END_TASK_VALUE;
		_bMessageEnd = false;
	}
	
	/// <summary>
	/// Runs the end task chosen by the last _executeMessage helper, then clears every pending
	/// target so a later message started without a task does nothing.
	/// </summary>
	protected override void _procEndDispMessage()
	{
		if (_messageEndTask == _MSG_END_TASK_UPDATE_PHASE) {
			_changePhase(_messageNextPhase);
		} else if (_messageEndTask == _MSG_END_TASK_UPDATE_STEP) {
			_step = _messageNextStep;
		} else if (_messageEndTask == _MSG_END_TASK_CALLBACK) {
			// A CALLBACK task is only set by _executeMessageCallback, which stores the callback in
			// the same call.
			_cbMessageEnd();
		} else if (_messageEndTask == _MSG_END_TASK_VALUE) {
			_bMessageEnd = true;
		}

		_messageEndTask = _MSG_END_TASK_UNKOWN;
		_messageNextPhase = _PHASE_UNKNOWN;
		_messageNextStep = -1;
		_cbMessageEnd = null;
	}

    /// <summary>
    /// Builds the menu on first entry, plays its in animation unless it is already in its stay
    /// state, sets the back button text, re-enables the buttons and clears the last choice.
    /// </summary>
    private void _changePhase_MAIN_MENU()
    {
		if(_menuMc == null) {
			createMenu();
	    }
		if (!_isoMenu.m_bStay) {
			_isoMenu.startIn();
		}
		setBackBtnText(16);
        setEnable(true);

		_mainMenuResultId = _MAINMENU_ID_UNKOWN;
		_bMenuCloseWait = false;
    }
    
    private void _control_MAIN_MENU()
    {
		// Proceeds once a browse choice has finished the menu's out animation, or at once for any
		// other choice. Example: the explanation button sets id 3, so messages 6 and 5 play back
		// to back and the menu phase is entered afresh, re-enabling the buttons.
		if ((_bMenuCloseWait && _isoMenu.m_bEnd) || (!_bMenuCloseWait && _mainMenuResultId != _MAINMENU_ID_UNKOWN)) {
			ArrayList aguiMessageLabel = new ArrayList();
			
			switch (_mainMenuResultId) {
				case _MAINMENU_ID_UNKOWN:
					//DO NOTHING:
					break;
				case _MAINMENU_ID_BROWSE_QUEST:
					// 選択クエスト一覧へ遷移
					_lastAcceptedQuestId = -1;
					_changePhase(_PHASE_SELECT_QUEST);
					break;
				case _MAINMENU_ID_LISTEN_DESC:
					// 説明を聞く
					aguiMessageLabel.AddRange(_createMessageLabelArrayById(6));
					aguiMessageLabel.AddRange(_createMessageLabelArrayById(5));
					// メインメニューに戻る
					_executeMessagePhase(aguiMessageLabel, false, _PHASE_MAIN_MENU);
					break;
				// Any other id plays farewell message 1 with the "_sp" label and waits for a key
				// before EXIT.
				default:
					// 退出
					_executeMessagePhase(_createMessageLabelArrayById(1, _BACKCHAR_LABEL_SP), true, _PHASE_EXIT);
					break;
			}
		}
    }
    
    /// <summary>
    /// Opens the quest list in one of four ways: retry a pending selection, reopen after a quest
    /// script ended and bring the character back, reopen at once at _lastAcceptedQuestId after a
    /// not-enough-gold notice, or open normally. The two flag paths clear their flag and
    /// _lastAcceptedQuestId.
    /// </summary>
    private void _changePhase_SELECT_QUEST()
    {
		setBackBtnText(10);
		
        if(_questList.isSelected())
        {
            _questList.retrySelect();
        }
        else if (_bThenQuestCancel) {
	       	_questList.open();// サブクエスト受諾キャンセル後、再度クエスト一覧を表示して表示のずれを直す
			_fadeinBackChar();
			_bThenQuestCancel = false;
			_lastAcceptedQuestId = -1;
        }
        else if (_bThenQuestAccept) {	// 終了したクエストを表示し続ける
           _questList.openAllAtOnce(_lastAcceptedQuestId);
           _bThenQuestAccept = false;
           _lastAcceptedQuestId = -1;
		}
        else
        {
            _questList.open();
        }
        _step = 0;
    }
    
    /// <summary>
    /// Step 0 waits for a choice. A result of 1 on a quest whose charge exceeds the player's gold
    /// closes the list and goes to step 1; otherwise it moves to ACCEPT_QUEST. Example: a charge of
    /// 500 with 300 gold sets _bThenQuestAccept and remembers the quest id. A list closed without a
    /// choice returns to the main menu, replaying message 5 unless it is already the open message.
    /// </summary>
    private void _control_SELECT_QUEST()
    {
		ArrayList aControlFunc = new ArrayList(
			new controlFunc[]{
				delegate()
				{
					if(_questList.isSelected())
					{
						if(_questList.getResult() == 1)
						{
							var _select_equest = _questList.getSelectedEquest();
							EquestData data = _select_equest.m_data;
							// A charge of 0 or less never blocks acceptance.
							if(data.m_charge > 0 && ProfileSystem.m_profileUser.m_gold < data.m_charge)
							{
                                _lastAcceptedQuestId = _select_equest.m_id;
                                _bThenQuestAccept = true;
                                _questList.closeAllAtOnce();
								++_step;
							}
							else
							{
								_changePhase(_PHASE_ACCEPT_QUEST);
							}
						}
					}
					else if(_questList.isDone())
					{
                        if (_lastMessageId != 5 || !_mesWnd.isOpen()) {

							_executeMessagePhase(_createMessageLabelArrayById(5), false, _PHASE_MAIN_MENU);

                        } else {
                            _changePhase(_PHASE_MAIN_MENU);
                        }
					}
				},
				delegate()
				{
					// After the list closes, message 7 waits for a key and then re-enters
					// SELECT_QUEST through MESSAGE, so the entry handler reopens the list at the
					// remembered quest.
					if(_questList.isDone())
					{
						ArrayList aMes = _createMessageLabelArrayById(7);
						_executeMessagePhase(aMes, true, _PHASE_SELECT_QUEST);
					}
				},
				delegate()
				{
				},
				null
			});
		controlFunc cfunc = aControlFunc[_step] as controlFunc;
		if (cfunc != null) {
			cfunc();
		}
	}
	
    /// <summary>
    /// Sets the result to success and starts at step 1 of the acceptance table, so the first
    /// control call closes the list and message window and fades out the character.
    /// </summary>
    private void _changePhase_ACCEPT_QUEST()
    {
		_questAcceptResult = _RESULT_SUCCEED;
		_step = 1;
    }
    
    /// <summary>
    /// Step 1 acts on _questAcceptResult: success closes everything and moves on, and each failure
    /// code handled here shows its own message in the list and moves on. Step 2 waits on the list:
    /// once it is closed it boots the quest's start script, and if the player selects again it goes
    /// back to SELECT_QUEST.
    /// </summary>
    private void _control_ACCEPT_QUEST()
    {
		ArrayList aControlFunc = new ArrayList(
			new controlFunc[]{
				delegate()
				{
				},
				delegate()
				{
					// コールバック処理
					if (_questAcceptResult == _RESULT_SUCCEED) {
						// 成功
						_questList.closeAllAtOnce();
						_closeMessageWindow();
						_fadeoutBackChar(0);
						++_step;
					} else if (_questAcceptResult == _RESULT_FAILED) {
						// 失敗
						_questList.displayMessage(MessageManager.getInstance().getMessage(847));
						++_step;
					} else if (_questAcceptResult == _RESULT_FAILED_ACCEPT_TERMS) {
						_questList.displayMessage(MessageManager.getInstance().getMessage(848));
						++_step;
					} else if (_questAcceptResult == _RESULT_FAILED_EXPIRATION) {
						// 失敗
						_questList.displayMessage(MessageManager.getInstance().getMessage(849));
						++_step;
					}
				},
				delegate()
				{
					if(_questList.isDone()){
						_startupEventScript();
                        // _startupEventScript has already switched to EVENT_SCRIPT, so this call
                        // finds the same phase and does nothing.
                        _changePhase(_PHASE_EVENT_SCRIPT);
					}
					else if(_questList.isSelected()){
						_changePhase(_PHASE_SELECT_QUEST);
					}
				},
				delegate()
				{
				},
				null
			});
		controlFunc cfunc = aControlFunc[_step] as controlFunc;
		if (cfunc != null) {
			cfunc();
		}
    }

	/// <summary>
	/// Wakes the script manager on entry if it is asleep.
	/// </summary>
	private void _changePhase_EVENT_SCRIPT()
	{
		if (EventScriptManager.getInstance().isSleep()) {
			EventScriptManager.getInstance().wakeup(null);
		}
	}
	
	/// <summary>
	/// Each frame, if a bar command has put the script to sleep, checks that command's completion
	/// condition and wakes the script once it holds, resetting _activeEventScriptCommand so the
	/// wake happens once; -1 means nothing is pending.
	/// </summary>
	private void _control_EVENT_SCRIPT()
	{
		switch(_activeEventScriptCommand)
		{
			case 313:
				if (_bMessageEnd) {
					EventScriptManager.getInstance().wakeup(null);
					_activeEventScriptCommand = -1;
				}
				break;
			case 314:
				if (_bFadeInDone) {
					EventScriptManager.getInstance().wakeup(null);
					_activeEventScriptCommand = -1;
				}
				break;
			case 315:
				if (_bFadeOutDone) {
					EventScriptManager.getInstance().wakeup(null);
					_activeEventScriptCommand = -1;
				}
				break;
			case 316:
				if (_mesWnd.isClosed()) {
					EventScriptManager.getInstance().wakeup(null);
					_activeEventScriptCommand = -1;
				}
				break;
			case 317:
				if (_bRecieve) {
					// The script gets the acceptance code back, for example 0 for success or 2
					// when the reply showed neither success nor a full item box.
					EventScriptManager.getInstance().wakeup(EventScriptReturnObject.CreateInteger(_questAcceptResult));
					_activeEventScriptCommand = -1;
				}
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Boots the selected quest's start script: its id is the current phase data's string converted
	/// to an unsigned number, the manager is reset first, and _eventScriptShutdownCallback runs
	/// when the script ends.
	/// </summary>
	private void _startupEventScript()
	{
		var _select_equest = _questList.getSelectedEquest();
		_lastAcceptedQuestId = _select_equest.m_id;
        string scriptC = _select_equest.m_currentPhaseData.m_startScriptC;
		
		EventScriptManager.getInstance().reset();
		EventScriptManager.getInstance().bootByEventId(AScomp.toUint(scriptC), _eventScriptShutdownCallback);
		_activeEventScriptCommand = -1;
		_changePhase(_PHASE_EVENT_SCRIPT);
	}
	
    /// <summary>
    /// When the quest script ends, the list is reloaded with _bThenQuestCancel set, so LOAD_LIST,
    /// which by then skips the greeting, leads to SELECT_QUEST reopening the list and fading the
    /// character back in. The quest list layer is made fully opaque again and an APPEVENT_OPEN_GOLD
    /// event is sent.
    /// </summary>
    private void _eventScriptShutdownCallback(int returnValue)
    {
		_bThenQuestCancel = true;// クエストの受諾の情報を破棄して再表示し表示のずれを修正するためのフラグ。
		_changePhase(_PHASE_LOAD_LIST);
		_questListEffector.alpha = 1.0f;
		dispatchEvent(new AppEvent("APPEVENT_OPEN_GOLD", null));
	}

    /// <summary>
    /// Calls updateDishonorEquest, then starts every exit animation at once: title close, menu out,
    /// character fade out and message window close.
    /// </summary>
    private void _changePhase_EXIT()
    {
		EquestManager.getInstance().updateDishonorEquest();
        _questList.titleClose();
        _isoMenu.startOut();
        _backChar.startFadeOut(_BACKCHAR_FADE_FRAME);
        _bBackCharVisble = false;
        _mesWnd.close();
    }
    
    private void _control_EXIT()
    {
        // Ends only when the message window is no longer open and the character fade has ended.
        if(!_mesWnd.isOpen() && _backChar.m_bEnd)
        {
            _changePhase(_PHASE_DONE);
        }
    }

    /// <summary>
    /// Detaches the root sprite if still attached; m_bEnd now reports true.
    /// </summary>
    private void _changePhase_DONE()
    {
        if(_baseMc.parent != null){
            _baseMc.parent.removeChild(_baseMc);
        }
    }
    
    private void _control_DONE()
    {
        //do nothing
    }
    private void _changePhase_DEBUG()
    {
        
    }
    
    private void _control_DEBUG()
    {
        
    }

	/// <summary>
	/// Starts a fade in only when the character is hidden; otherwise marks it done at once so
	/// command 314 does not wait. A frame of -1 means _BACKCHAR_FADE_FRAME.
	/// </summary>
	private void _fadeinBackChar(int frame = -1)
	{
        if (frame == -1) {
            frame = _BACKCHAR_FADE_FRAME;
        }

        if(_bBackCharVisble){
            _bFadeInDone = true;
        }
        else {
            _bFadeInDone = false;
            _backChar.startFadeIn(frame, _backCharFadeInFinishedCallBack);
            _bBackCharVisble = true;
        }
    }
    
    private void _backCharFadeInFinishedCallBack()
    {
        _bFadeInDone = true;
        _bBackCharVisble = true;
    }
    
    /// <summary>
    /// Mirror of _fadeinBackChar: if the character is already hidden, _bFadeOutDone is set at once;
    /// otherwise the fade starts and its callback clears _bBackCharVisble when it ends.
    /// </summary>
    private void _fadeoutBackChar(int frame = -1)
    {
        if (frame == -1) {
            frame = _BACKCHAR_FADE_FRAME;
        }
        
        if(!_bBackCharVisble){
            _bFadeOutDone = true;
        }
        else {
            _bFadeOutDone = false;
            _backChar.startFadeOut(_BACKCHAR_FADE_FRAME, _backCharFadeOutFinishedCallBack);
            _bBackCharVisble = true;
        }
    }
    
    private void _backCharFadeOutFinishedCallBack()
    {
        _bFadeOutDone = true;
        _bBackCharVisble = false;
    }
    
    private void _closeMessageWindow()
    {
        if (_mesWnd.isOpen()) {
            _mesWnd.close();
        }
    }

    /// <summary>
    /// Switches every menu button and the back button together; clicks disable them, and entering
    /// MAIN_MENU enables them again.
    /// </summary>
    private void setEnable(bool bEnable)
    {
        foreach (ButtonBase btn in _aMenuBtn) {
            btn.enable(bEnable);
        }
        if (_closeBtn != null) {
            _closeBtn.enable(bEnable);
        }
    }

    /// <summary>
    /// Disables the buttons on every press, but plays the farewell and heads to EXIT only in
    /// MAIN_MENU.
    /// </summary>
    private void cbBackButton(ButtonBase btn, AsPoint pos)
    {
        setEnable(false);
        
        if(_phase == _PHASE_MAIN_MENU){
            _executeMessagePhase(_createMessageLabelArrayById(1, _BACKCHAR_LABEL_SP), true, _PHASE_EXIT);
        }
    }

    /// <summary>
    /// Creates the menu clip from UI_QuestList.swf and wraps it for its animation. The quest list's
    /// close-button clip becomes the back button, and the browse and explanation buttons get their
    /// ids and texts from _commonMessage.
    /// </summary>
    private void createMenu()
    {
        _menuMc = ResourceManager.getInstance().createResource("menuMc", "main/UI_QuestList.swf");
        _mainMenuEffector.addChild(_menuMc);
		_isoMenu = new InStayOutClip(_menuMc);

		MovieClip backBtnMc = _questList.m_closeButtonMc;
        _closeBtn = ButtonManager.getInstance().createButton(backBtnMc, cbBackButton);
		setBackBtnText(16);
        
        _aMenuBtn = new ArrayList();
        
        ButtonBase buyBtn;
        buyBtn = ButtonManager.getInstance().createButton(_menuMc.getChildByTree("menuWindowMc.requestBtn") as MovieClip, cbMenuButton);
        buyBtn.setId(_MAINMENU_ID_BROWSE_QUEST);
        TextControl.setText(_menuMc.getChildByTree("menuWindowMc.requestBtn.textMc.textDt"), _commonMessage.getMessage(0));
        _aMenuBtn.Add(buyBtn);

		// 説明を聞く
        buyBtn = ButtonManager.getInstance().createButton(_menuMc.getChildByTree("menuWindowMc.explanationBtn") as MovieClip, cbMenuButton);
        buyBtn.setId(_MAINMENU_ID_LISTEN_DESC);
        TextControl.setText(_menuMc.getChildByTree("menuWindowMc.explanationBtn.textMc.textDt"), _commonMessage.getMessage(2));
		_aMenuBtn.Add(buyBtn);
    }

    /// <summary>
    /// Does nothing before the back button exists; the main menu uses message 16 and quest
    /// selection uses 10.
    /// </summary>
    private void setBackBtnText(int msgId)
    {
        if (_closeBtn != null) {
            TextControl.setIdText(_closeBtn.movie.getChildByTree("textMc.textDt"), msgId);
        }
    }

    /// <summary>
    /// Accepts a click only while the menu is in its stay state and only for a choice other than
    /// the current one. The browse choice also starts the menu's out animation, and
    /// _control_MAIN_MENU waits for it to end.
    /// </summary>
    private void cbMenuButton(ButtonBase btn, AsPoint pos)
    {
		if (_isoMenu.m_bStay && _mainMenuResultId != btn.m_id) {
			setEnable(false);
			_mainMenuResultId = btn.m_id;

			if (_mainMenuResultId == _MAINMENU_ID_BROWSE_QUEST) {
				_bMenuCloseWait = true;
				_isoMenu.startOut(null);
			}
		}
    }

	//--------------------
	// メッセージコマンド
	//--------------------
	private EventScriptReturnObject _commandCallBack_CMD_BARMESSAGE(ArrayList aArg)
	{
		// Command 313: argument 1 is the label and argument 2 the text; the message waits for a
		// key, and the script sleeps until _bMessageEnd is raised.
		string label = (string)aArg[1];
		string message = (string)aArg[2];

        MessageLabel msgLabel = new MessageLabel(null);
		msgLabel.m_message = message;
		msgLabel.m_label = label;
		
		ArrayList aMessage = new ArrayList();
		aMessage.Add(msgLabel);
		
		_executeMessageValue(aMessage, true);

		_activeEventScriptCommand = 313;
		EventScriptManager.getInstance().sleep();
		
		return null;
	}
	/// <summary>
	/// Command 314: shows the character and sleeps until the fade in is done, which is immediate
	/// when it is already visible; the command returns null, and any value for the script comes
	/// from wakeup.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_BARSHOWBACKCHAR(ArrayList aArg)
	{
		_fadeinBackChar();
		_activeEventScriptCommand = 314;
		EventScriptManager.getInstance().sleep();
		
		return null;
	}
	/// <summary>
	/// Command 315: hides the character and sleeps until the fade out is done.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_BARHIDEBACKCHAR(ArrayList aArg)
	{
		_fadeoutBackChar();
		_activeEventScriptCommand = 315;
		EventScriptManager.getInstance().sleep();
		
		return null;
	}
	/// <summary>
	/// Command 316: closes the message window if open and sleeps until the window reports closed.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_BARCLOSEMESSAGEWINDOW(ArrayList aArg)
	{
		if (_mesWnd.isOpen()) {
			_mesWnd.close();
		}
		_activeEventScriptCommand = 316;
		EventScriptManager.getInstance().sleep();
		
		return null;
	}
	/// <summary>
	/// Command 317: argument 0 is the quest id. The result and receipt flag are cleared before the
	/// order request, so the wait in _control_EVENT_SCRIPT cannot see an earlier answer.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_BARSENDACCEPTPROTOCOL(ArrayList aArg)
	{
        int questId = AScomp.toInt(aArg[0]);
		_questAcceptResult = _RESULT_UNKOWN;
		_bRecieve = false;
			
		NetMediator.getInstance().request(new NetTaskEQuestOrderEntry(_cbRecieveEQuestOrderEntryByCommand, questId, true));

		_activeEventScriptCommand = 317;
		EventScriptManager.getInstance().sleep();
		
		return null;
	}
    /// <summary>
    /// Maps the reply to a result code: a present, true bResult means success and also dispatches a
    /// gold change; otherwise a true bItemFull gives ITEM_MAX, and anything else gives EXPIRATION.
    /// </summary>
    private void _cbRecieveEQuestOrderEntryByCommand(NetResult res)
    {
        _bRecieve = true;
        
        if (res.data["bResult"] != null && AScomp.toBoolean(res.data["bResult"])) {
			_questAcceptResult = _RESULT_SUCCEED;
			_dispatchChangeGold();
        } else if (AScomp.toBoolean(res.data["bItemFull"])) {
			_questAcceptResult = _RESULT_FAILED_ITEM_MAX;
        } else {
			_questAcceptResult = _RESULT_FAILED_EXPIRATION;
        }
    }
	
}
