/*
 * Runs the church screen of a camp facility as a phase machine. The owner calls start, which
 * pushes the button manager state and begins loading, then calls control every frame; control runs
 * the current phase's polling handler and then ticks the background/character, message, system and
 * yes/no windows. Every phase change goes through _setPhase, which runs a one-time entry handler,
 * and spoken lines go through _startMessage, which stores the follow-up phase until the message
 * ends. The menu leads to a wish flow (jingle, network request, yes/no), a revive flow (network
 * request, revived list), a game-exit question, or closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.geom;
using System.Collections.Generic;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.events;

//==============================================================================
/// <summary>
/// 教会メニュー
/// </summary>
//==============================================================================
public class ChurchMenu : CampFacilities
{
    public const string DEFAULT_BACK_SWF	= "EventBG_Church001.swf";	// デフォルトで教会の背景
	public const string DEFAULT_CHAR_SWF	= "Priest.swf";				// デフォルトで教会の神父。

	/// <summary>
	/// Horizontal position of the priest; _controlLoading pairs it with a y of 288 when placing the
	/// character.
	/// </summary>
	protected const float _CHAR_X			= 792f;
	protected const float _MES_X			= -80f;
	
	/// <summary>
	/// Frame count used both for the fade-in after loading and for the fade-out on close.
	/// </summary>
	protected const int _BACKCHAR_FADE_FRAME = 6;
    /// <summary>
    /// Character animation labels: _normal for ordinary lines, _sp for the restart greeting, the
    /// revive and wish jingles and the game-exit dialogue.
    /// </summary>
    protected const string _CHAR_LABEL_NORMAL = "_normal";
    protected const string _CHAR_LABEL_SP = "_sp";

    /// <summary>
    /// Phase ids drive both switches, in _setPhase and in control. _PHASE_NONE has no handlers and
    /// is both the state before start and the finished state that m_bEnd reports; WISH_START,
    /// ALL_REVIVE and RESTART have only entry handlers, since they move on at once or wait for a
    /// network callback.
    /// </summary>
    protected const int _PHASE_NONE         = 0;
    protected const int _PHASE_MESSAGE		= 1;    // メッセージ表示中。
    protected const int _PHASE_MENU         = 2;    // メニュー。
    protected const int _PHASE_LOADING		= 3;
    protected const int _PHASE_WISH_START   = 4;    // 願いをかける形態を聞く
    protected const int _PHASE_HOPE         = 5;    // 希望の光
    protected const int _PHASE_HOPE_RESULT  = 6;    // 希望の光の結果
    protected const int _PHASE_ALL_REVIVE   = 7;    // 全員を復活させる
    protected const int _PHASE_REVIVE_SE    = 8;    // 復活した時のSE
    protected const int _PHASE_REVIVE_RESULT = 9;    // 復活した結果
    protected const int _PHASE_RESTART      = 10;   // リスタート
    protected const int _PHASE_END         = 12;    // 終わった
    protected const int _PHASE_WISH_PLAY_ME = 20;   // サヌフの曲を流す
    protected const int _PHASE_WISH_CONTINUE_YN = 21;   // サヌフの継続不能時のYN
    protected const int _PHASE_WISH_NETWORK = 22;   // サヌフの望みを送る
    protected const int _PHASE_GAME_EXIT    = 30;   // ゲーム出る
    protected const int _PHASE_CLOSE        = 99;

	/// <summary>
	/// Ids stamped on the menu buttons with setId and read back from btn.m_id in _cbMenu.
	/// </summary>
	protected const int _MENU_ID_RECOVERY	= 0;
	protected const int _MENU_ID_WISH		= 1;
	protected const int _MENU_ID_INSTRUCTION = 2;
    protected const int _MENU_ID_RECOVERY_ALL = 3;
    protected const int _MENU_GAME_EXIT = 4;
	protected static AsPoint _SYSTEM_MENU_POS = new AsPoint(1008, 560);		// 右下にSYSTEMは出ているので、横のバランスを取りYESNOは右下に出す
	protected static AsPoint _YN_MENU_POS = new AsPoint(54, 242);		// 右下にSYSTEMは出ているので、横のバランスを取りYESNOは右下に出す

	protected const int _RECOVERY_JINGLE_FRAME = 240;

	protected DisplayObjectContainer	_parent;			// 親ウィンドウ。
	protected Sprite					_parentBackChar;	// 背景とキャラクター。
	protected Sprite					_parentMesWnd;		// メッセージウィンドウ。
	protected Sprite					_parentMenu;		// メニュー。
	protected Sprite					_parentYnWnd;		// 憲章復元のYNウィンドウ
	protected Sprite					_parentTitle;		// メニュー。

	/// <summary>
	/// Second message window, created on the same sprite as _mesWnd and used for the hope and
	/// revive result texts.
	/// </summary>
	protected MessageWindow2				_systemWnd;					// システムウィンドウ
	/// <summary>
	/// Chooses the opening greeting in _controlLoading: text 3 with the special label when set,
	/// text 0 otherwise.
	/// </summary>
	protected bool						_bRestart;			// リスタート。
	protected bool						_bHopeFirst;				// 一週間のうちの一回目かフラグ
	
	/// <summary>
	/// Current phase; change it only through _setPhase so that the matching entry handler runs.
	/// </summary>
	protected int						_phase;				// 内部フェーズ。
	protected int						_animFrame;			// アニメーションのフレーム。
	/// <summary>
	/// Set by _startMessage and consumed by _procEndDispMessage once the current message finishes.
	/// </summary>
	protected int						_msgNextPhase;		// メッセージ終わった時に移る次のフェーズ。
	protected int						_menuResultId;		// メニューの結果。

	/// <summary>
	/// Stays null until _controlLoading builds the buttons, so setButtonEnable must not run before
	/// loading completes.
	/// </summary>
	protected ArrayList					_aButton = null;	// ボタンコンテナ。
	protected ArrayList					_aMsgNoId;	// メッセージIDとNoの会話の最後に出す文章。
	
	protected MovieClip					_menuMc		= null;		// メニュー。
	protected MovieClip					_titleMc	= null;		// メニュー。
	protected WindowYesNoWindow			_ynWnd;				// YN画面
	protected NewsEnableController		_newsEnableController;
	
	/// <summary>
	/// Created after loading together with the back button, and released in release().
	/// </summary>
	private AndroidBackKey                  _backkey = null;
	/// <summary>
	/// Filled by _cbReviveRecive with the returned monsters that the user profile knows and that
	/// are carried in the party.
	/// </summary>
	private ArrayList						_aReviveMons;			// 復活したモンスター
	
//--------------------------------------------------------------
	public ChurchMenu(DisplayObjectContainer parent, bool bRestart)
	{
		// Sprites are added to the parent in this order, so later layers draw above earlier ones:
		// background and character at the bottom, the title layer on top. The message and system
		// windows share _parentMesWnd.
		_parent			= parent;
		_bRestart		= bRestart;
		_phase			= _PHASE_NONE;

		_parentBackChar	= new Sprite();
		_parentMesWnd	= new Sprite();
		_parentYnWnd	= new Sprite();
		_parentMenu		= new Sprite();
		_parentTitle	= new Sprite();
		_parent.addChild(_parentBackChar);
		_parent.addChild(_parentMesWnd);
		_parent.addChild(_parentMenu);
		_parent.addChild(_parentYnWnd);
		_parent.addChild(_parentTitle);
		
		_backChar	= new BackAndChar(_parentBackChar);
		_mesWnd		= new MessageWindow2(_parentMesWnd);
		_systemWnd		= new MessageWindow2(_parentMesWnd);
		_newsEnableController = new NewsEnableController();
	}

//--------------------------------------------------------------
	public override void release()
	{
		// _ynWnd and _backkey are checked for null because one exists only while a yes/no dialogue
		// is open and the other only after loading; the message, system and back/char windows are
		// released unconditionally.
		if (_backkey != null)
		{
			_backkey.release();
        }
        _backkey = null;
		
		if (_ynWnd != null)
		{
			_ynWnd.release();
		}
		_ynWnd = null;
		
		_mesWnd.release();
		_mesWnd = null;
		
		_backChar.release();
		_backChar = null;
		_systemWnd.release();
		_systemWnd = null;
		_parent.removeChild(_parentBackChar);
		_parent.removeChild(_parentMesWnd);
		_parent.removeChild(_parentMenu);
        _parent.removeChild(_parentYnWnd);

        // バック用キーのコールバックを元に戻す
        InputManager.getInstance().delBackKeyCallback(this);
		base.release();
	}
	
//--------------------------------------------------------------
	public override void control()
	{
		// Phases with no case here do nothing per frame; ALL_REVIVE, for example, just waits for
		// its network callback to change the phase.
		switch (_phase)
		{
		case _PHASE_MESSAGE:		_controlMessage();			break;
		case _PHASE_MENU:			_controlMenu();				break;
		case _PHASE_LOADING:		_controlLoading();			break;
		case _PHASE_CLOSE:			_controlClose();			break;
		case _PHASE_HOPE:			_controlHope();				break;
		case _PHASE_HOPE_RESULT:	_controlHopeResult();		break;
		case _PHASE_REVIVE_SE:		_controlRevivePlayMe();		break;
		case _PHASE_REVIVE_RESULT:  _controlReviveResult();		break;
		case _PHASE_END:            _controlEnd();              break;
        case _PHASE_WISH_PLAY_ME:   _controlWishPlayMe();       break;
        case _PHASE_WISH_CONTINUE_YN: _controlWishContinueYN(); break;
        case _PHASE_WISH_NETWORK:   _controlWishNetwork();      break;
		case _PHASE_GAME_EXIT:      _controlGameExit();         break;
		}

		// The null checks matter because release clears these fields and _ynWnd exists only while
		// a yes/no dialogue is open.
		if (_backChar != null)
		{
			_backChar.control();
		}
		if (_mesWnd != null)
		{
			_mesWnd.control();
		}
		if (_ynWnd != null)
		{
			_ynWnd.control();
		}
		if (_systemWnd != null)
		{
			_systemWnd.control();
		}
	}
	
//--------------------------------------------------------------
	public override void start(AreaCampFacilitiesProfile profFac)
	{
		// Pairs with the pop in _controlClose once the close animation finishes. The profile must
		// be stored before entering LOADING, because _changeLoading reads it.
		ButtonManager.getInstance().push();
		_profFac = profFac;
		_setPhase(_PHASE_LOADING);
	}
	
//--------------------------------------------------------------
	public override bool m_bEnd
	{
		// True before start (phase NONE), after _controlClose returns to NONE, and once the exit
		// path reaches END.
		get { return (_phase == _PHASE_NONE) || m_bExitGame; }
	}
	
//--------------------------------------------------------------
	public bool m_bExitGame
	{
		get { return _phase == _PHASE_END; }
	}
	
//--------------------------------------------------------------
	public static ArrayList getRegistFileNameAry(AreaCampFacilitiesProfile profFac)
	{
		// A null profile yields an empty list; otherwise the profile's background and character
		// swf come first, followed by BackAndChar's own files.
		if (profFac != null)
		{
			ArrayList aName = new ArrayList(new string[]{profFac.m_backSwf, profFac.m_charSwf});
			aName.AddRange(BackAndChar.getRegistFileNameArray());
			return aName;
		}
		else
		{
			return new ArrayList();
		}
	}
	
	//--------------------------------------------------------------
	protected void _setPhase(int phase)
	{
		// Requesting the current phase again is ignored, so its entry handler never reruns. _phase
		// is assigned before the switch, so an entry handler may itself call _setPhase; RESTART's
		// handler, for instance, immediately moves on to MESSAGE.
		if (_phase != phase)
		{
			_phase = phase;
			switch (_phase)
			{
			case _PHASE_MESSAGE:		_changeMessage();			break;
			case _PHASE_MENU:			_changeMenu();				break;
			case _PHASE_LOADING:		_changeLoading();			break;
			case _PHASE_CLOSE:			_changeClose();				break;
			case _PHASE_RESTART:        _changeRestart();           break;
			case _PHASE_WISH_START:		_changeWishStart();			break;
			case _PHASE_HOPE:			_changeHope();				break;
			case _PHASE_HOPE_RESULT:	_changeHopeResult();		break;
			case _PHASE_ALL_REVIVE:		_changeReviveRecive();		break;
			case _PHASE_REVIVE_SE:		_changeRevivePlayMe();		break;
			case _PHASE_REVIVE_RESULT:	_changeReviveResult();		break;
			case _PHASE_END:			_changeEnd();				break;
			case _PHASE_WISH_PLAY_ME:	_changeWishPlayMe();		break;
			case _PHASE_WISH_CONTINUE_YN:_changeWishContinueYN();		break;
			case _PHASE_WISH_NETWORK:	_changeWishNetwork();		break;
			case _PHASE_GAME_EXIT:		_changeGameExit();		break;
			}
		}
	}
	
	// メッセージを作る //-----------------------------------------------------
	protected ArrayList _createMessageLabelAryByMsgNo(int msgNo, string label)
	{
		// Looks up the numbered text in the facility's message set, replaces keywords, then turns
		// it into message-label entries tagged with the given character label.
		string mes = _messageSet.getMessage(msgNo);
		mes = MessageUtil.keywordReplace(mes, null);
		return MessageUtil.createMessageLabelAry(mes, label);
	}
	
	//--------------------------------------------------------------
	protected void _startMessage(ArrayList aML, bool bWaitKey, int nextPhase)
	{
		// Speaker name and message sound come from the facility profile. Entering MESSAGE starts
		// the display, and _procEndDispMessage later moves to nextPhase, so every message step
		// names where the flow goes next.
		_setMessageParam(aML, bWaitKey, _profFac.m_charName, _profFac.m_seMessage);
		_msgNextPhase = nextPhase;
		_setPhase(_PHASE_MESSAGE);
	}
	
	//======================================================================
	// メッセージ
	// ◎メッセージ表示開始
	protected void _changeMessage()
	{
		_startDispMessage();
	}
	//◎
	protected void _controlMessage()
	{
	}
	//--------------------------------------------------------------
	protected override void _procEndDispMessage()
	{
		// Called when the running message finishes; hands control to the phase stored by
		// _startMessage.
		_setPhase(_msgNextPhase);
	}
	
	//--------------------------------------------------------------
	protected override string _adjustCharLabel(string label, string preLabel)
	{
		// Returns the requested label unchanged and ignores preLabel.
		return label;
	}
	
	//======================================================================
	// ロード
	// ◎開始
	protected void _changeLoading()
	{
		// The indicator stays up until _controlLoading sees every queued resource loaded.
		CommonIndicator.getInstance().show();
		_loadMessage("msg_church_jpn.xml");
	    ResourceManager.getInstance().loadArray(getRegistFileNameAry(_profFac));

        ResourceManager.getInstance().load("map/AreaMap/areamap_campMenu.swf", null, null, false);
	}
	//◎終了
	protected void _controlLoading()
	{
		// Polled each frame. Everything below builds the screen exactly once, because the phase
		// leaves LOADING through _startMessage at the end.
		if (ResourceManager.getInstance().isLoaded())
		{
			CommonIndicator.getInstance().hide();
			AsPoint charPoint = new AsPoint(_CHAR_X, 288f);
            _backChar.setBack(_profFac.m_backSwf);
            _backChar.setChar(_profFac.m_charSwf, charPoint, null, false);
            _backChar.startFadeIn(_BACKCHAR_FADE_FRAME);
            // タイトルバー
            _titleMc = ResourceManager.getInstance().createResource("campTopBarMc", "map/AreaMap/areamap_campMenu.swf");
            _parentTitle.addChild(_titleMc);
            ZnUtils.playLabel(_titleMc, "in");
            TextControl.setIdText((_titleMc.getChildByTree("titleBarMc.titleMc.textDt") as TextField), 501, false, true);
            // 本メニュー
            _menuMc = ResourceManager.getInstance().createResource("menuMc", "map/AreaMap/areamap_campMenu.swf");
            // Both the menu and the title movies are placed in _parentTitle.
            _parentTitle.addChild(_menuMc);
			// Button order is wish, revive all, exit, then the title-bar back button; the last btn
			// is therefore the back button that is registered with AndroidBackKey below.
			_aButton = new ArrayList();

            ButtonBase btn;
            btn = ButtonManager.getInstance().createButton(_menuMc.getChildByTree("menuWindowMc.prayerBtn"), _cbMenu, null);
			TextControl.setText((_menuMc.getChildByTree("menuWindowMc.prayerBtn.textMc.textDt") as TextField), _commonMessage.getMessage(1), false, true, null);
			btn.setId(_MENU_ID_WISH);
			_aButton.Add(btn);

            btn = ButtonManager.getInstance().createButton(_menuMc.getChildByTree("menuWindowMc.reviveBtn"), _cbMenu, null);
			TextControl.setText((_menuMc.getChildByTree("menuWindowMc.reviveBtn.textMc.textDt") as TextField), _commonMessage.getMessage(2), false, true, null);
			btn.setId(_MENU_ID_RECOVERY_ALL);
			_aButton.Add(btn);
			
            btn = ButtonManager.getInstance().createButton(_menuMc.getChildByTree("menuWindowMc.suspensionBtn"), _cbMenu, null);
            TextControl.setText((_menuMc.getChildByTree("menuWindowMc.suspensionBtn.textMc.textDt") as TextField), _commonMessage.getMessage(3), false, true, null);

			btn.setId(_MENU_GAME_EXIT);
			_aButton.Add(btn);

            btn = ButtonManager.getInstance().createButton(_titleMc.getChildByTree("titleBarMc.backBtn"), _cbOut, null);
            TextControl.setIdText(_titleMc.getChildByTree("titleBarMc.backBtn.textMc.textDt"), 16, false, true);
            btn.setGlobal(true);
            _aButton.Add(btn);

            // Buttons stay disabled during the greeting; _changeMenu enables them.
            setButtonEnable(false);

            ArrayList aML;

			if (_bRestart)
			{
				// おかえりなさい。神のご加護があらんことを。
				aML = _createMessageLabelAryByMsgNo(3, _CHAR_LABEL_SP);
			}
			else
			{
				// 祈りを捧げましょう。
				aML = _createMessageLabelAryByMsgNo(0, _CHAR_LABEL_NORMAL);
			}
			// The greeting does not wait for a key and leads into the menu phase.
			_startMessage(aML, false, _PHASE_MENU);

            _backkey = new AndroidBackKey(this, 0);
            _backkey.addBackKeyButton(btn);

		}
	}
	
	//======================================================================
	// メニューを出す
	protected void _changeMenu()
	{
		// Every return to the menu resets the priest to the normal label and re-enables all four
		// buttons.
		_backChar.setCharLabel(_CHAR_LABEL_NORMAL);
		setButtonEnable(true);
		
		// アニメーション中だったら、アニメーションを終わらせない
		if (_menuMc.currentLabel != "stay")
		{
			ZnUtils.playLabel(_menuMc, "in");
		}
	}
	
	// ●
	protected void _controlMenu()
	{
		// 選択操作
		if (_menuMc.currentLabel == "end")
		{
			// If the menu clip has played to its end label while still in MENU, farewell text 2 is
			// shown and the screen closes after a key press.
			ArrayList aML;
			aML = _createMessageLabelAryByMsgNo(2, _CHAR_LABEL_NORMAL);
			_startMessage(aML, true, _PHASE_CLOSE);
			return;
		}
	}

	// ●閉じる
	protected void _changeClose()
	{
		// Starts every exit animation at once; _controlClose waits for all of them to finish.
		_backChar.startFadeOut(_BACKCHAR_FADE_FRAME);
		_mesWnd.close(null);
		setButtonEnable(false);
		ZnUtils.playLabel(_menuMc, "out");
		ZnUtils.playLabel(_titleMc, "out");
	}
	// ●
	protected void _controlClose()
	{
		// Requires the message window closed, the back/char fade finished and the title clip at
		// its end label. It then restores the button stack pushed in start and returns to NONE,
		// which makes m_bEnd true.
		if (!_mesWnd.isOpen() && _backChar.m_bEnd && AScomp.currentFrameLabel(_titleMc) == "end")
		{
			ButtonManager.getInstance().pop();
			_setPhase(_PHASE_NONE);
		}
	}
	
	//--------------------------------------------------------------
	protected void _cbSystemMenuDecide(int resultFlag, int resultId)
	{
		// Only records the chosen id; nothing here changes phase.
		_menuResultId = resultId;
	}

    //--------------------------------------------------------------
    protected void _changeWishPlayMe()
    {
        // Wish path after the menu: jingle 15 plays, then the network request is sent, then a
        // yes/no question is asked.
        _backChar.setCharLabel(_CHAR_LABEL_SP);
        AsSoundManager.getInstance().playMe(15, 1.0f, false, true);
    }

    //--------------------------------------------------------------
    protected void _controlWishPlayMe()
    {
        // Waits for the jingle to stop before sending the request.
        if (!AsSoundManager.getInstance().isPlayMe())
        {
            _setPhase(_PHASE_WISH_NETWORK);
        }
    }

    //--------------------------------------------------------------
    protected void _changeWishNetwork()
    {
		// The phase stays WISH_NETWORK, whose per-frame handler is empty, until _cbRecvChurchWish
		// fires.
		NetMediator.getInstance().request(new NetTaskChurchWish(_cbRecvChurchWish));
    }

    //--------------------------------------------------------------
    protected void _controlWishNetwork()
    {
    }

    //--------------------------------------------------------------
	protected void _cbRecvChurchWish(NetResult ret)
    {
        // そうですか。よろしいですか？
        ArrayList aML = _createMessageLabelAryByMsgNo(5, _CHAR_LABEL_NORMAL);
        // The result object is not read; the callback always continues with message 5 and then the
        // yes/no question.
        _startMessage(aML, false, _PHASE_WISH_CONTINUE_YN);
    }

	//======================================================================
	// 願いをかける
	// ◎祈りを捧げるにする
	protected void _changeWishStart()
	{
		// Shows text 4 and waits for a key before entering HOPE.
		ArrayList aML = _createMessageLabelAryByMsgNo(4, _CHAR_LABEL_NORMAL);
		_startMessage(aML, true, _PHASE_HOPE);
	}
	
	//======================================================================
	// 希望の光
	protected void _changeHope()
	{
		// Hides the speaker window and shows text 12 in the system window; _controlHope moves on
		// to the wish jingle once it ends.
		_mesWnd.close(null);
		
		// The flag is cleared here, so from this point on _changeHopeResult picks text 14.
		_bHopeFirst = false;
		
		string mes = _messageSet.getMessage(12);
		mes = MessageUtil.keywordReplace(mes, null);
		_systemWnd.startMessage(new AsPoint(),  false, string.Empty, new ArrayList(new string[]{mes}), _profFac.m_seMessage, false, null, null);
	}
//--------------------------------------------------------------
	protected void _controlHope()
	{
		if (_systemWnd.isMessageEnd())
		{
			_setPhase(_PHASE_WISH_PLAY_ME);
		}
	}
	
	//======================================================================
	// 希望の光結果
	protected void _changeHopeResult()
	{
		int id = 14;
		if (_bHopeFirst)
		{
			// 一回目はつち。
			id = 13;
		}
		
		// Shares message number 12 with _changeHope; the result line is appended
		// after a newline so both texts show together.
		string mes = _messageSet.getMessage(12);
		mes += "\n";
		mes += _messageSet.getMessage(id);
		mes = MessageUtil.keywordReplace(mes, null);
		// cbEndHopeResultMessage is passed as the end callback and closes the window, which is
		// what _controlHopeResult waits for before RESTART.
		_systemWnd.startMessage(new AsPoint(),  false, string.Empty, new ArrayList(new string[]{mes}), _profFac.m_seMessage, true, cbEndHopeResultMessage, null);
	}
//--------------------------------------------------------------
	protected void _controlHopeResult()
	{
		if (_systemWnd.isClosed())
		{
			_setPhase(_PHASE_RESTART);
		}
	}
	
	//--------------------------------------------------------------
	protected void cbEndHopeResultMessage()
	{
		_systemWnd.close(null);
	}
	
//--------------------------------------------------------------
	protected void _changeReviveRecive()
	{
		// News is disabled during the revive request and re-enabled in _changeRestart, which both
		// the revive and the no-dead paths lead to.
		_newsEnableController.enableNews(false);
		NetMediator.getInstance().request(new NetTaskChurchRevive(_cbReviveRecive));
	}

	// 通信
	protected void _cbReviveRecive(NetResult ret)
	{
		// Example: the server returns two entries, one carried in the party and one not;
		// _aReviveMons gets one monster, but the branch below still sees aMons.Count of 2 and
		// takes _setRevive. Entries unknown to the profile are skipped as well.
		_aReviveMons = new ArrayList();
		ArrayList aMons = ret.data["aMons"] as ArrayList;
		foreach (Hashtable hashMon in aMons)
		{
			ProfileMonster monProfile = ProfileSystem.m_profileUser.getMonsterProfile((int)hashMon["id"]);
			if (monProfile != null && monProfile.m_bCarriageParty)
			{
				_aReviveMons.Add(monProfile);
			}
		}

        // 死亡モンスターが無くなったのでフラグをクリア
        ProfileSystem.m_profileUser.m_bReviveConnect = false;

		if (aMons.Count > 0)
		{
			_setRevive();
		}
		else
		{
			_setNoDead();
		}
	}
	
	//---------------------------------------------
	private void _setRevive()
	{
		// Special pose with text 10, then the revive jingle after a key press.
		ArrayList aML = _createMessageLabelAryByMsgNo(10, _CHAR_LABEL_SP);
		_startMessage(aML, true, _PHASE_REVIVE_SE);
	}
	
	//---------------------------------------------
	private void _setNoDead()
	{
		// Text 11 and then straight to RESTART. _cbMenu also calls this when the revive flag is
		// not set, which skips the network request.
		ArrayList aML = _createMessageLabelAryByMsgNo(11, _CHAR_LABEL_NORMAL);
		_startMessage(aML, true, _PHASE_RESTART);
	}
	
//--------------------------------------------------------------
	protected void _changeRevivePlayMe()
	{
		_backChar.setCharLabel(_CHAR_LABEL_SP);
		// Revive jingle; _controlRevivePlayMe polls until it stops.
		AsSoundManager.getInstance().playMe(11, 1f,false, true);
	}
//--------------------------------------------------------------
	protected void _controlRevivePlayMe()
	{
		if (!AsSoundManager.getInstance().isPlayMe())
		{
			_setPhase(_PHASE_REVIVE_RESULT);
		}
	}
	
//--------------------------------------------------------------
	protected void _changeReviveResult()
	{
		// With nothing to list, no system message is started.
		if (_aReviveMons.Count == 0)
		{
			return;
		}
		
		string mes = string.Empty;
		int n = 0;
		// Each monster gets text 972 with /monster/ replaced by its nickname. Lines are joined by
		// newlines, except that an @ goes before every third one, and split then turns each @ into
		// a page break. With four monsters, n=1 and n=2 add newlines and n=3 adds @, giving one
		// page of three lines and one page of one.
		foreach (ProfileMonster monProfile in _aReviveMons)
		{
			if (n > 0)
			{
				// 3匹ごとに改ページする
				if ((n % 3) == 0)
				{
					mes += "@";
				}
				else
				{
					mes += "\n";
				}
			}
			string str = MessageManager.getInstance().getMessage(972);
			str = str.Replace("/monster/", monProfile.m_nick);
			mes += str;
			n++;
		}
		// The speaker window closes and the results appear in the system window;
		// cbEndReviveResultMessage closes it so that _controlReviveResult can move to RESTART.
		_mesWnd.close(null);
		_systemWnd.startMessage(new AsPoint(),  false, string.Empty, AScomp.split(mes, "@"), _profFac.m_seMessage, true, cbEndReviveResultMessage, null);
	}
//--------------------------------------------------------------
	protected void _controlReviveResult()
	{
		if (_systemWnd.isClosed())
		{
			_setPhase(_PHASE_RESTART);
		}
	}
	
	//--------------------------------------------------------------
	protected void cbEndReviveResultMessage()
	{
		_systemWnd.close(null);
	}
	
	//--------------------------------------------------------------
	// ◎
	protected void _changeWishContinueYN()
	{
		// Yes/no dialogue built with button ids 1 and 2, polled by _controlWishContinueYN.
		_ynWnd = new WindowYesNoWindow(new WindowYesNoWindowConfig().addYesNoButton(1, 2));
	}
	//◎
	protected void _controlWishContinueYN()
	{
		// Yes returns to the menu through texts 8 and 1, shown together without a key wait. No
		// shows text 7, waits for a key and ends in END, which makes m_bExitGame true. Either way
		// the dialogue is released and cleared, so control() stops ticking it.
		if (_ynWnd.m_bClosed)
		{
			ArrayList aML;
			if (_ynWnd.m_bWasYes)
			{
                aML = _createMessageLabelAryByMsgNo(8, _CHAR_LABEL_NORMAL);   // では、しかと承りました
				aML.AddRange(_createMessageLabelAryByMsgNo(1, _CHAR_LABEL_NORMAL));   // 祈りを捧げましょう。
				_startMessage(aML, false, _PHASE_MENU);
			}
			else
			{
                aML = _createMessageLabelAryByMsgNo(7, _CHAR_LABEL_NORMAL); 
				_startMessage(aML, true, _PHASE_END);
			}
			_ynWnd.release();
			_ynWnd = null;
		}
	}
	
	//--------------------------------------------------------------
	// ゲームを出ますか？
	protected void _changeGameExit()
	{
		// Same dialogue as the wish question, but _controlGameExit maps the answers the other way
		// round.
		_ynWnd = new WindowYesNoWindow(new WindowYesNoWindowConfig().addYesNoButton(1, 2));
	}
	//◎
	protected void _controlGameExit()
	{
		// Here No returns to the menu and Yes leads to text 7 and then END; both branches use the
		// special pose.
		if (_ynWnd.m_bClosed)
		{
			ArrayList aML;
			// サスペンドする　と　決まっているので、飛ばした結果はNO
			if (_ynWnd.m_bWasNo)
			{
                aML = _createMessageLabelAryByMsgNo(8, _CHAR_LABEL_SP);   // では、しかと承りました
                aML.AddRange(_createMessageLabelAryByMsgNo(1, _CHAR_LABEL_SP));   // 祈りを捧げましょう。
				_startMessage(aML, false, _PHASE_MENU);
			}
			else
			{
                aML = _createMessageLabelAryByMsgNo(7, _CHAR_LABEL_SP);
				_startMessage(aML, true, _PHASE_END);
			}
			_ynWnd.release();
			_ynWnd = null;
		}
	}
	
	//--------------------------------------------------------------
	protected void _changeRestart()
	{
		// Restores the news disabled by _changeReviveRecive, then shows text 1 and returns to the
		// menu. The no-dead and hope paths reach here too, so news is enabled on those paths as
		// well.
		_newsEnableController.enableNews(true);
		
		ArrayList aML = _createMessageLabelAryByMsgNo(1, _CHAR_LABEL_NORMAL);
		_startMessage(aML, false, _PHASE_MENU);
    }

    //--------------------------------------------------------------
    protected override void _cbEndMessageWnd()
    {
        // Adds nothing to the base behaviour.
        base._cbEndMessageWnd();
    }

//--------------------------------------------------------------
	protected void _changeEnd()
	{
		
	}
	
//--------------------------------------------------------------
	protected void _controlEnd()
	{
		
	}
	
//--------------------------------------------------------------
	protected void setButtonEnable(bool bEnable)
	{
		// Touches all four buttons; requires _controlLoading to have built _aButton.
		foreach (ButtonBase btn in _aButton)
		{
			btn.enable(bEnable);
		}
	}
	
	//--------------------------------------------------------------
	protected void _cbMenu(ButtonBase btn, AsPoint pos)
	{
		// Buttons are disabled first so that no second choice can start while the chosen flow
		// runs; after any case the menu plays its out animation.
		setButtonEnable(false);

		ArrayList aML = new ArrayList();
		switch (btn.m_id)
		{
		case _MENU_ID_WISH:
			// 祈りを捧げる　という意味は
			aML = _createMessageLabelAryByMsgNo(4, _CHAR_LABEL_NORMAL);
			_startMessage(aML, false, _PHASE_WISH_PLAY_ME);
			break;
		case _MENU_ID_RECOVERY_ALL:
			// The profile flag decides whether the server is asked at all.
			if (ProfileSystem.m_profileUser.m_bReviveConnect)
			{
				_setPhase(_PHASE_ALL_REVIVE);
			}
			else
			{
				_setNoDead();
			}
			break;
		case _MENU_GAME_EXIT:
			// ゲームを終了しますか
			aML = _createMessageLabelAryByMsgNo(6, _CHAR_LABEL_NORMAL);
			_startMessage(aML, false, _PHASE_GAME_EXIT);
			break;
		}
		ZnUtils.playLabel(_menuMc, "out");
	}
	
	//--------------------------------------------------------------
	protected void _cbOut(ButtonBase btn, AsPoint pos)
	{
		// Back button: farewell text 2, a key wait, then CLOSE.
		setButtonEnable(false);
		ArrayList aML = _createMessageLabelAryByMsgNo(2, _CHAR_LABEL_NORMAL);
		_startMessage(aML, true, _PHASE_CLOSE);
	}
	
	//--------------------------------------------------------------
	protected void _leave()
	{
		// Acts only in the menu phase: it drops the back-key callback, disables the buttons, hides
		// the menu and sets _menuResultId to -1.
		switch (_phase)
		{
		case _PHASE_MENU:
			InputManager.getInstance().delBackKeyCallback(this);
			setButtonEnable(false);
			ZnUtils.playLabel(_menuMc, "out");
			_menuResultId = -1;
			break;
		}
	}
}
