/*
 * Runs the "open all" mailbox popup as a phase state machine. The caller invokes `run` once to
 * start, then calls `control` every frame until `isDone`, then reads `isCancelled`. In pre-check
 * mode it splits the mailbox into receivable and over-capacity mail without opening anything, and
 * shows end and back buttons. In result mode it asks the mailbox manager to open all mail of the
 * divtype, waits for the reply, and splits the results by whether each was received. Received mail
 * fills the scroll list with `MailBundleReceiveHelper` rows, and any failure shows a notice. The
 * window's "in" and "out" timeline labels gate the button phases, and yes/no windows handle
 * confirmation and the empty case.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;

public class MailBundleReceiveHelperList : ScrollViewBase
{
    private const int		_PHASE_INVALID	= -1;
    private const int		_PHASE_IDLE		= 0;
    private const int		_PHASE_LOAD_DATA= 1;
    private const int		_PHASE_LOAD_ICON= 2;
    private const int		_PHASE_OPEN		= 3;
    private const int		_PHASE_PRE_SELECT=4;
    private const int		_PHASE_SELECT	= 5;
    private const int		_PHASE_CLOSE	= 6;
    private const int		_PHASE_DONE		= 7;
    private const int       _PHASE_SELECT2  = 8;
    private const int       _PHASE_YNMSG    = 9;
    private const int       _PHASE_YNSEL    =10;
    private const int       _PHASE_NO_ITEM  =11;

    private DisplayObjectContainer	_parent;
    private MovieClip				_baseWindowMc;
    
	private MailboxManager			_mailboxManager;
    private int						_divtype;
    /// <summary>
    /// True selects pre-check mode, which checks capacity only; false selects result mode, which
    /// opens the mail on the server.
    /// </summary>
    private bool					_preCheck;

    private ButtonBase              _closeButton;
    private ButtonBase              _backButton;

    private ArrayList               _aMailInfo;

	/// <summary>
	/// Rebuilt when the mail is split; the succeeded list fills the scroll rows, and a non-empty
	/// failed list shows the not-received notice.
	/// </summary>
	private ArrayList               _aSucceedMailInfo;
    private ArrayList               _aFailedMailInfo;

    private int                     _phase;
    /// <summary>
    /// Frame countdown used only by PRE_SELECT.
    /// </summary>
    private int                     _step;

    /// <summary>
    /// Read by the caller after DONE; true when the user pressed back or nothing could be received.
    /// </summary>
    private bool					_bCancelled;
    private WindowYesNoWindow       _confirmWindow;
    private AndroidBackKey          _backkey;

    public MailBundleReceiveHelperList(DisplayObjectContainer parentMc, DisplayObject baseMc, MailboxManager mailboxManager, int divtype, bool preCheck)
        : base ((((baseMc.getChildByTree("popupAllOpenMc.List2Mc") as DisplayObjectContainer))), null, null, null, 0)
    {
        DebugUtil.assert(baseMc					!= null, "MailBundleReceiveHelper.as:100");
        DebugUtil.assert(mailboxManager		    != null, "MailBundleReceiveHelper.as:101");
        _parent						= parentMc;
        _baseWindowMc				= baseMc as MovieClip;
        _mailboxManager				= mailboxManager;
        _divtype					= divtype;
        _phase						= _PHASE_IDLE;
        _bCancelled					= false;
        _preCheck					= preCheck;

        DebugUtil.assert((_baseWindowMc.getChildByTree("popupAllOpenMc.notReceiveMesMc") != null),	"MailBundleReceiveHelper.as:116");
        DebugUtil.assert((_baseWindowMc.getChildByTree("popupAllOpenMc.notReceiveMesMc.textMc") != null),	"MailBundleReceiveHelper.as:117");

        DebugUtil.assert((_baseWindowMc.getChildByTree("popupAllOpenMc.endBtn")	!= null),		"MailBundleReceiveHelper.as:120");
	
        DebugUtil.assert((_baseWindowMc.getChildByTree("popupAllOpenMc.allOpenPopTitleMc.textDt")	  != null),		"MailBundleReceiveHelper.as:139");

        DebugUtil.assert((_baseWindowMc.getChildByTree("popupAllOpenMc.notReceiveMesMc.textMc")		  != null),		"MailBundleReceiveHelper.as:142");
        DebugUtil.assert((_baseWindowMc.getChildByTree("popupAllOpenMc.endBtn.textMc.textDt")  != null),		"MailBundleReceiveHelper.as:145");

        // Pre-check uses the "2btn" layout with end and back buttons. Result mode uses "1btn" with
        // only the end button, so `_backButton` stays null there, and later code checks for that.
        if (_preCheck)
        {
			TextControl.setText(_baseWindowMc.getChildByTree("popupAllOpenMc.allOpenPopTitleMc.textDt"),		MessageManager.getInstance().getMessage(1222), false, true, null);
            TextControl.setText(_baseWindowMc.getChildByTree("popupAllOpenMc.notReceiveMesMc.textMc.textDt"),  MessageManager.getInstance().getMessage(1225), false, true, null);
            ZnUtils.StopLabel(_baseWindowMc.getChildByName("popupAllOpenMc"), "2btn");
            _closeButton			= new ButtonBase(_baseWindowMc.getChildByTree("popupAllOpenMc.endBtn"),	_clickButtonCallback);
            _backButton				= new ButtonBase(_baseWindowMc.getChildByTree("popupAllOpenMc.backBtn"),_clickButtonCallback);
		    TextControl.setText(_baseWindowMc.getChildByTree("popupAllOpenMc.endBtn.textMc.textDt"),  MessageManager.getInstance().getMessage(9), false, true, null);
            TextControl.setText(_baseWindowMc.getChildByTree("popupAllOpenMc.backBtn.textMc.textDt"), MessageManager.getInstance().getMessage(3), false, true, null);
        }
        else
        {
            TextControl.setText(_baseWindowMc.getChildByTree("popupAllOpenMc.allOpenPopTitleMc.textDt"),		MessageManager.getInstance().getMessage(1221), false, true, null);
            TextControl.setText(_baseWindowMc.getChildByTree("popupAllOpenMc.notReceiveMesMc.textMc.textDt"),  MessageManager.getInstance().getMessage(1224), false, true, null);
            ZnUtils.StopLabel(_baseWindowMc.getChildByName("popupAllOpenMc"), "1btn");
            _closeButton			= new ButtonBase(_baseWindowMc.getChildByTree("popupAllOpenMc.endBtn"),	 _clickButtonCallback);
    		TextControl.setText(_baseWindowMc.getChildByTree("popupAllOpenMc.endBtn.textMc.textDt"),  MessageManager.getInstance().getMessage(1226), false, true, null);
        }
        // The notice stays hidden and input stays disabled until OPEN has filled the list and the
        // "in" animation finishes.
        _baseWindowMc.getChildByTree("popupAllOpenMc.notReceiveMesMc").visible = false;
        _updateButton(false);

        _aMailInfo				 = null;
		
        _aSucceedMailInfo		 = null;
        _aFailedMailInfo		 = null;

        // The Android back key is wired only when a back button exists, that is, in pre-check
        // mode.
        if (_backButton != null)
        {
            _backkey             = new AndroidBackKey(this, 0);
            _backkey.addBackKeyButton(_backButton);
        }
        
    }

    /// <summary>
    /// Also releases any confirm window still open, so teardown is possible from any phase.
    /// </summary>
    public override void release()
    {
        if (_backkey != null)
        {
            _backkey.release();
        }
        _backkey = null;

        base.release();
        if (_closeButton != null)
        {
            _closeButton.release();
            _closeButton		= null;
        }
        if (_backButton != null)
        {
            _backButton.release();
            _backButton			= null;
        }
        if (_confirmWindow != null)
        {
            _confirmWindow.release();
            _confirmWindow      = null;
        }
        _baseWindowMc			    = null;
        _mailboxManager				= null;

        _aMailInfo					= null;

        _aSucceedMailInfo			= null;
        _aFailedMailInfo			= null;
    }

    /// <summary>
    /// Only acts from IDLE and returns false on every later call. In preCheck with nothing fitting,
    /// it goes straight to NO_ITEM. With something fitting, it goes to OPEN to show the
    /// list, and LOAD_DATA is skipped.
    /// </summary>
    public bool run()
    {
        if (_phase == _PHASE_IDLE)
        {
            // Pre-check splits the mail here and jumps to OPEN or NO_ITEM, never entering
            // LOAD_DATA or LOAD_ICON.
            if (_preCheck)
            {
                // 所持制限をチェックして開封可能なアイテムがあるか確認。
                _aSucceedMailInfo    = new ArrayList();
                _aFailedMailInfo     = new ArrayList();
                _mailboxManager.divideMailboxWithCapacity(_aSucceedMailInfo, _aFailedMailInfo);
                if (_aSucceedMailInfo.Count == 0)
                {
                    _changePhase(_PHASE_NO_ITEM);
                }
                else
                {
                    _changePhase(_PHASE_OPEN);
                }
            }
            else
            {
                //サーバー通信する
                _changePhase(_PHASE_LOAD_DATA);
            }
            // True only for the call that actually starts the flow.
            return true;
        }

        return false;
    }

	public bool isDone()
	{
		if (_phase == _PHASE_DONE)
		{
			return true;
		}
		return false;
	}

    public bool isCancelled()
    {
        return _bCancelled;
    }

	/// <summary>
	/// Setting the same phase again does nothing, so each entry handler runs once per real change.
	/// `_phase` is assigned before dispatch, so an entry handler can chain to another phase and
	/// that later phase wins.
	/// </summary>
	private void _changePhase(int phase)
	{
        if (_phase != phase)
        {
            _phase = phase;
            switch (_phase)
            {
            case _PHASE_IDLE:       _changePhase_IDLE();        break;
    		case _PHASE_LOAD_DATA:	_changePhase_LOAD_DATA();	break;
            case _PHASE_LOAD_ICON:	_changePhase_LOAD_ICON();	break;
            case _PHASE_OPEN:		_changePhase_OPEN();		break;
            case _PHASE_PRE_SELECT:	_changePhase_PRE_SELECT();	break;
		    case _PHASE_SELECT:		_changePhase_SELECT();		break;
            case _PHASE_CLOSE:		_changePhase_CLOSE();		break;
            case _PHASE_DONE:		_changePhase_DONE();		break;
            case _PHASE_SELECT2:    _changePhase_SELECT2();     break;
            case _PHASE_YNMSG:      _changePhase_YNMSG();       break;
            case _PHASE_NO_ITEM:	_changePhase_NO_ITEM();     break;
            }
        }
	}
    /// <summary>
    /// Ticks the scroll view first, then the current phase, then any open yes/no window so it can
    /// detect its own close.
    /// </summary>
    public override void control()
    {
        base.control();
        switch (_phase)
        {
        case _PHASE_IDLE:       _control_IDLE();        break;
		case _PHASE_LOAD_DATA:	_control_LOAD_DATA();	break;
        case _PHASE_LOAD_ICON:	_control_LOAD_ICON();	break;
        case _PHASE_OPEN:		_control_OPEN();		break;
        case _PHASE_PRE_SELECT: _control_PRE_SELECT();  break;
		case _PHASE_SELECT:		_control_SELECT();		break;
        case _PHASE_CLOSE:		_control_CLOSE();		break;
        case _PHASE_DONE:		_control_DONE();		break;
        case _PHASE_SELECT2:    _control_SELECT2();     break;
        case _PHASE_YNMSG:      _control_YNMSG();       break;
        case _PHASE_NO_ITEM:    _control_NO_ITEM();     break;
        }
        if(_confirmWindow != null)
        {
            _confirmWindow.control();
        }
    }

    private void _changePhase_IDLE()
    {
    }
    private void _control_IDLE()
    {
    }

    private void _changePhase_LOAD_DATA()
	{
        // Only reachable in result mode from `run`; a pre-check entry would skip opening and split
        // by capacity instead.
        if (_preCheck)
        {
            _changePhase(_PHASE_LOAD_ICON);
            return;
        }
		//指定の添付アイテムを全て開封する
		_mailboxManager.openMultiMail( _divtype);      //全て開封
	}
	private void _control_LOAD_DATA()
	{
		// Polled each frame until the multi-open request completes.
		if( _mailboxManager.isFinishedOpenMultiMail() )
		{
    		_changePhase(_PHASE_LOAD_ICON);
		}
	}

    /// <summary>
    /// Creates fresh lists on every entry. In result mode each returned MailInfo goes to succeeded
    /// or failed by `m_isReceived`.
    /// </summary>
    private void _changePhase_LOAD_ICON()
	{
        _aSucceedMailInfo	= new ArrayList();
        _aFailedMailInfo	= new ArrayList();
        if (_preCheck)
        {
            _mailboxManager.divideMailboxWithCapacity(_aSucceedMailInfo, _aFailedMailInfo);
        }
        else
        {
			_aMailInfo			= _mailboxManager.getMultiMailResult();
            
            // 開封に成功したアイテムと失敗したアイテムで分ける
		    foreach (MailInfo mailinfo in _aMailInfo)
		    {
			    if (mailinfo.m_isReceived == true)
			    {
                    // // 報酬の受け取りに成功した
				    _aSucceedMailInfo.Add(mailinfo);
			    }
			    else
			    {
                    // // アイテム所持制限のため、報酬の受け取りに失敗した
                    _aFailedMailInfo.Add(mailinfo);
			    }
		    }
        }
	}
    /// <summary>
    /// Decided on the first tick after the split. An empty succeeded list goes to NO_ITEM, so an
    /// empty popup list is never shown.
    /// </summary>
    private void _control_LOAD_ICON()
	{
        if (_aSucceedMailInfo.Count == 0)
        {
            _changePhase(_PHASE_NO_ITEM);
        }
        else
        {
            _changePhase(_PHASE_OPEN);
        }
	}

	/// <summary>
	/// Fills the rows and sets the notice before starting the "in" animation, so both appear
	/// together.
	/// </summary>
	private void _changePhase_OPEN()
	{
        _setupListAllContents(_aSucceedMailInfo);
        if (_aFailedMailInfo.Count > 0)
        {
            _baseWindowMc.getChildByTree("popupAllOpenMc.notReceiveMesMc").visible = true;
        }
        else
        {
            _baseWindowMc.getChildByTree("popupAllOpenMc.notReceiveMesMc").visible = false;
        }
        ZnUtils.playLabel(_baseWindowMc, "in");
	}
	private void _control_OPEN()
	{
		// Buttons are registered only once the animation reaches "stay". Pre-check then waits in
		// SELECT2, and result mode plays a short lead-in first.
		if( _baseWindowMc.currentLabel == "stay" )
		{
            _addButton();

            if (_preCheck)
            {
                _changePhase(_PHASE_SELECT2);
            }
            else
            {
                _changePhase(_PHASE_PRE_SELECT);
            }
		}
	}
	/// <summary>
	/// Plays a sound effect and arms a delay of 5 ticks before input is enabled.
	/// </summary>
	private void _changePhase_PRE_SELECT()
	{
        AsSoundManager.getInstance().playSe(42, 1.0f, 2, 0);
        _step = 5;
	}
	private void _control_PRE_SELECT()
	{
        // Entered with 5, the count reaches 0 after five ticks, and the sixth tick switches to
        // SELECT.
        if (_step <= 0)
        {
            _changePhase(_PHASE_SELECT);
        }
        else
        {
            --_step;
        }
	}

    /// <summary>
    /// Enables the list and buttons; from here only the click callback moves the phase on.
    /// </summary>
    private void _changePhase_SELECT()
    {
        _updateButton(true);
    }
    private void _control_SELECT()
    {
    }

    /// <summary>
    /// Pops the button layer pushed in `_addButton` and plays "out" with input disabled.
    /// </summary>
    private void _changePhase_CLOSE()
	{
        _updateButton(false);
        ButtonManager.getInstance().pop();
        ZnUtils.playLabel(_baseWindowMc, "out");
	}
	private void _control_CLOSE()
	{
		// DONE is reached only when the "out" animation hits "end".
		if( _baseWindowMc.currentLabel == "end" )
		{
            _changePhase(_PHASE_DONE);
		}
	}
	private void _changePhase_DONE()
	{
	}
	private void _control_DONE()
	{
	}

    /// <summary>
    /// Pre-check's waiting state, entered from OPEN or after a "no" in the confirm window.
    /// </summary>
    private void _changePhase_SELECT2()
	{
        _updateButton(true);
    }

    private void _control_SELECT2()
    {

    }

    /// <summary>
    /// Asks for confirmation before leaving pre-check, with the list and buttons disabled while the
    /// window is up.
    /// </summary>
    private void _changePhase_YNMSG()
	{
        MessageManager messageManager = MessageManager.getInstance();
        WindowYesNoWindowConfig wind = new WindowYesNoWindowConfig();
        wind.addParent(_parent);
        wind.addTexts(new string[] { messageManager.getMessage(1267) });
        wind.addYesNoButton(messageManager.getMessage(1), messageManager.getMessage(2));
        _confirmWindow = new WindowYesNoWindow(wind);
        _updateButton(false);
	}
	private void _control_YNMSG()
	{
        // Yes closes with `_bCancelled` still false, as set by the click; No returns to SELECT2
        // with input re-enabled.
        if (_confirmWindow.m_bClosed)
        {
            bool isYes = _confirmWindow.m_bWasYes;
            _confirmWindow.release();
            _confirmWindow = null;
            if (isYes)
            {
                _changePhase(_PHASE_CLOSE);
            }
            else
            {
                _changePhase(_PHASE_SELECT2);
                _updateButton(true);
            }
        }
	}

    /// <summary>
    /// Shows a notice with only a close button. No button layer was pushed on this path, so closing
    /// it goes straight to DONE rather than CLOSE.
    /// </summary>
    private void _changePhase_NO_ITEM()
	{
        MessageManager messageManager = MessageManager.getInstance();
        WindowYesNoWindowConfig wind = new WindowYesNoWindowConfig();
        wind.addParent(_parent);
        wind.addTexts(new string[] { messageManager.getMessage(1279) });
        wind.addCloseButton(messageManager.getMessage(3));
        _confirmWindow = new WindowYesNoWindow(wind);
        _updateButton(false);
	}
	private void _control_NO_ITEM()
	{
        if (_confirmWindow.m_bClosed)
        {
            _confirmWindow.release();
            _confirmWindow = null;
            // An empty result counts as cancelled for the caller.
            _bCancelled = true;
            _changePhase(_PHASE_DONE);
        }
	}

    /// <summary>
    /// Mail carrying neither an item nor a monster gets no row.
    /// </summary>
    private void _setupListAllContents(ArrayList aMailInfo)
	{
		for (int i=0; i<aMailInfo.Count; i++)
        {
            MailInfo mailInfo = aMailInfo[i] as MailInfo;
            if (mailInfo.m_item != null || mailInfo.m_mons != null)
            {
                _addItem( new MailBundleReceiveHelper( mailInfo));
            }
        }
	}

    /// <summary>
    /// In pre-check mode the end button asks for confirmation; in result mode it closes at once.
    /// Back always closes as cancelled.
    /// </summary>
    private void _clickButtonCallback(ButtonBase buttonBase, AsPoint point)
    {
        if (buttonBase == _closeButton)
        {
            _bCancelled = false;
            if (_preCheck)
            {
                _changePhase(_PHASE_YNMSG);
            }
            else
            {
                _changePhase(_PHASE_CLOSE);
            }
        }
        else if (buttonBase == _backButton)
        {
            _bCancelled = true;
            _changePhase(_PHASE_CLOSE);
        }
    }

    /// <summary>
    /// Pushes a new button layer so only this popup's buttons respond; CLOSE pops it.
    /// </summary>
    private void _addButton()
    {
        ButtonManager.getInstance().push();
        if (_closeButton != null) ButtonManager.getInstance().addButton(_closeButton, 1, false);
        if (_backButton != null) ButtonManager.getInstance().addButton(_backButton, 1, false);
        ButtonManager.getInstance().updateOnMouse();
    }
    /// <summary>
    /// Toggles the scroll list itself along with whichever buttons exist.
    /// </summary>
    private void _updateButton(bool sw)
	{
        this.enable(sw);
		if (_closeButton != null) _closeButton.enable(sw);
        if (_backButton != null) _backButton.enable(sw);
    }
}
