/*
 * Drives a message window with an optional character portrait through a step machine. open() or
 * setMessage() enters the opening step, and the caller must call control() every frame so each
 * step can poll animation labels and feed text to a TextControl. Pages in the message list are
 * shown one at a time; after the last one, the button type decides whether the window waits for a
 * click, shows a Yes/No window, or fires the decide callback at once. Mouse clicks reach the
 * handler of the current step through one InputManager callback. Portraits come from the
 * CharaWndData table by id, and an id at or beyond the table's count leaves the window without
 * one.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using System.Collections;


public class CharaWnd
{
	public const int TYPE_LARGE_RIGHT = 0;
	public const int TYPE_NO_CHAR_1 = 1;

	public const int BTN_ID_YES = 0;
	public const int BTN_ID_NO = 1;
	public const int BTN_ID_CLOSE = 2;

	public const float LARGE_WINDOW_W = 825f;
	public const float LARGE_WINDOW_H = 165f;
	public const float SMALL_WINDOW_W = 420f;
	public const float SMALL_WINDOW_H = 95f;

	public const int A_BTNINFO_NONE = 0;		// ボタンなし
	public const int A_BTNINFO_YN = 1;			// Yes/No ボタン
	public const int A_BTNINFO_HIDE = 2;		// 消すだけ

	// ボタン種別の別名
	public const int B_OK = A_BTNINFO_HIDE;					// 押して閉じる
	public const int B_YESNO = A_BTNINFO_YN;
	public const int B_YESNO_NODECIDE = A_BTNINFO_NONE;		// はい／いいえは呼び出し側が出す
	public const int S_TYPE_SINRI = A_BTNINFO_YN;
	public const int S_TYPE_SINRI2 = A_BTNINFO_HIDE;
	public const int S_ID_YES = BTN_ID_YES;
	// AreaCharWnd の表示位置（windowType）
	public const int S_POS_LEFT = AreaCharWnd.WINDOW_NORMAL;
	public const int S_POS_CENTER = AreaCharWnd.WINDOW_MINI;
	// ウィンドウ種別・キャラIDの別名（コンストラクタ引数）
	public const int IMAGE_TYPE_LOCAL_FILE = TYPE_LARGE_RIGHT;
	public static class Size {
		public const int L = TYPE_LARGE_RIGHT;
	}
	public static class MAIN_WND_TYPE {
		public const int WND_TYPE_0 = TYPE_LARGE_RIGHT;
		public const int WND_TYPE_1 = TYPE_NO_CHAR_1;
	}
	public static class SUB_WND_TYPE {
		/// <summary>
		/// These numbers are used as they stand; 745 also matches the constructor's default charId
		/// and the id that _decodeMessage treats as narration.
		/// </summary>
		public const int WND_TYPE_49 = 49;
		public const int WND_TYPE_745 = 745;
	}
	public static class CHAR_TYPE {
		public const int NONE = TYPE_LARGE_RIGHT;	// ウィンドウ種別として
		public const int HAND = A_BTNINFO_HIDE;		// ボタン種別として（押して閉じる）
	}

	public static readonly float LARGE_R_CENTER_W = AScomp.toInt( 924.5f );
	public static readonly float LARGE_L_CENTER_W = AScomp.toInt(  99.5f );
	public static readonly float SMALL_R_CENTER_W = AScomp.toInt( 722f );
	public static readonly float SMALL_L_CENTER_W = AScomp.toInt( 302f );

	public const float WIDTH = 420f;
	public const float HEIGHT = 100f;

	//------------------------------
	protected const int _STEP_NONE = 0;
	protected const int _STEP_OPEN = 1;
	protected const int _STEP_WORK = 2;
	protected const int _STEP_HIT = 3;
	protected const int _STEP_PAGE = 4;
	protected const int _STEP_STAY = 5;
	protected const int _STEP_CLOSE = 6;
	protected const int _STEP_CLOSE_FAST = 7;

	protected int _stepNo;

	protected MovieClip _charaWndMc = null;
	protected MovieClip _cursorMc = null;

	protected DisplayObjectContainer _parent = null;
	protected bool _bAddMouseCallback = false;

	protected int _charId = -1;
	protected MovieClip _charMc = null;
	protected AsPoint _pos = null;

	/// <summary>
	/// _aMsg holds the pages and _sMsgIndex is the page being shown; only setMessage resets the
	/// index to 0, so open() keeps whatever index an earlier run left.
	/// </summary>
	protected ArrayList _aMsg = new ArrayList();
	protected int _sMsgIndex = 0;
	protected int _buttonType = A_BTNINFO_NONE;
	protected bool _bBtnPush = false;
	protected ZnCallback.CharWndCallback _cbOpen = null;
	protected ZnCallback.CharWndCallback _cbClose = null;
	protected ZnCallback.CharWndCallback _cbDecide = null;
	protected int _selectedBtnId;

	protected const string _LABEL_BTN0 = "0_btn";
	protected const string _LABEL_BTN1 = "1_btn";
	protected const string _LABEL_BTN2 = "2_btn";

	protected const string _CURSOR_LABEL_NEXT = "next";
	protected const string _CURSOR_LABEL_CLOSE = "close";

	protected TextControl _textControl = null;
	/// <summary>
	/// Stays -1 until the first _createWindow call, so the constructor always builds a clip; after
	/// that it records the built type, so later calls with the same type rebuild nothing.
	/// </summary>
	protected int _windowType = -1;
	protected bool _bWaitKey = false;			// 入力待ちを行うかどうか（主にメッセージをスキップさせるかどうか）

	/// <summary>
	/// Indexed by window type: TYPE_LARGE_RIGHT (0) gets a 3-row text area and TYPE_NO_CHAR_1 (1) a
	/// 1-row one.
	/// </summary>
	protected static readonly ArrayList _A_TYPE_DATA = new ArrayList( new Hashtable[]
			{
				new Hashtable() { { "symbol", "CharaWnd_largeR_Mc" }, { "numRow", 3 } },
				new Hashtable() { { "symbol", "CharaWnd_NoChar1_Mc" }, { "numRow", 1 } }
			});
	
	/// <summary>
	/// _decodeMessage sets both flags for each page, and _stepHit reads them to choose whether and
	/// how the cursor appears.
	/// </summary>
	protected bool _bCusorMark = false;
	protected bool _bNextMark = false;		// 次のメッセージが存在するかどうか
	protected bool _bEnableSe = true;

	protected WindowYesNoWindow _yesnoWindow = null;
	/// <summary>
	/// Chooses between finishing a page's text in one frame and advancing it one step per frame;
	/// see _controlWork and _procMouseClickWork.
	/// </summary>
	private bool _bMessageWait;
	private bool _bWindowOpenAnimetionSkip;
	private ButtonManager _buttonManager;
	protected bool _bOpened;

	/// <summary>
	/// Builds the window clip and portrait right away, but nothing appears until open() or
	/// setMessage() runs the opening step. When a button manager is given it supplies the input
	/// level for the mouse callback; otherwise the shared instance does.
	/// </summary>
	public CharaWnd(int type=TYPE_LARGE_RIGHT, int charId=745, ButtonManager buttonManager=null)
	{
		_charId = charId;
		_bBtnPush = false;
		_bAddMouseCallback = false;
		_bWaitKey = false;
		_bMessageWait= false;
		_bEnableSe = true;
		_bOpened = false;
		_bWork = false;
		_createWindow( type );
		_buttonManager = buttonManager;
	}

	public bool m_bMessageWait
	{
		set{ _bMessageWait = value;}
	}

	public bool m_bWindowOpenAnimetionSkip
	{
		set{ _bWindowOpenAnimetionSkip = value;}
	}

	//------------------------------
	/// 解放
	/// 
	public void release()
	{
		_delMouseCallback();

		_parent = null;
		_cbClose = null;
		_cbDecide = null;
		_cbOpen = null;

		if ( _yesnoWindow != null )
		{
			_yesnoWindow.release();
			_yesnoWindow = null;
		}

		_releaseWnd();
	}

	//------------------------------
	public int selectedBtnId
	{
		get{ return _selectedBtnId; }
	}

	/// <summary>
	/// True in every step except _STEP_NONE, including while the closing animation plays.
	/// </summary>
	public bool isOpen()
	{
		return _stepNo != _STEP_NONE;
	}
	public bool isClosed()
	{
		return _stepNo == _STEP_NONE;
	}

	public bool m_bOpened
	{
		get{ return _bOpened; }
	}
	public bool isInput()
	{
		return _stepNo == _STEP_STAY;
	}

	/// <summary>
	/// Set on entering WORK and cleared only when the last page ends, so it stays true while a PAGE
	/// cursor waits between pages.
	/// </summary>
	protected bool _bWork;
	public bool isWorkMessage()
	{
		return _bWork;
	}

	//------------------------------
	/// 開く
	/// 
	public void open( DisplayObjectContainer parent, AsPoint pos, ArrayList aMsg, ZnCallback.CharWndCallback cbOpen=null )
	{
		_parent = parent;
		_pos = pos != null ? pos.clone() : null;
		_aMsg = aMsg;
		_cbOpen = cbOpen;

		_step( _STEP_OPEN );
	}

	//------------------------------
	/// キャラクターが見えるかどうか
	/// 
	public void visibleChara(bool bVisible)
	{
		if ( _charaWndMc.getChildByName( "charaMc" ) != null )
		{
			_charaWndMc.getChildByName( "charaMc" ).visible = bVisible;
		}
	}

	//------------------------------
	/// SEを鳴らすかどうか
	/// 
	public void enableSe( bool bEnable )
	{
		_bEnableSe = bEnable;
	}

	/// <summary>
	/// Always takes the fast path: the clip is removed without the "out" animation, and cbClose
	/// runs before this method returns.
	/// </summary>
	public void close( ZnCallback.CharWndCallback cbClose=null )
	{
		_cbClose = cbClose;
		_step( _STEP_CLOSE_FAST );
	}

	//------------------------------
	/// ウィンドウの切り替え
	/// 
	public void changeWindow( int type )
	{
		if ( _stepNo != _STEP_NONE )
		{
			return;
		}

		if ( _windowType != type )
		{
			if ( _charMc != null && _charMc.parent != null )
			{
				_charMc.parent.removeChild( _charMc );
				_charMc = null;
			}

			_createWindow( type );
		}
	}

	//------------------------------
	/// センターに移動
	/// 
	public void setCenterPos(bool bX, bool bY)
	{
		Rectangle r = _charaWndMc.getBounds( _charaWndMc );
		if ( bX )
		{
			_pos.x = 512f - r.left - r.width/2f;
		}
		if ( bY )
		{
			_pos.y = 288f - r.top - r.height/2f;
		}
	}

	public void setVisiblePage( bool bVisible )
	{
		if ( bVisible )
		{
			_cursorMc.visible = true;
			ZnUtils.StopLabel( _cursorMc, _CURSOR_LABEL_NEXT );
		}
		else
		{
			_cursorMc.visible = false;
		}
	}

	//------------------------------
	public bool control()
	{
		switch ( _stepNo )
		{
			case _STEP_OPEN	:
			{
				_controlOpen();
			}
			break;

			case _STEP_WORK	:
			{
				_controlWork();
			}
			break;
				
			case _STEP_HIT :
			{
				_controlHit();
			}
			break;

			case _STEP_PAGE :
			{
				_controlPage();
			}
			break;

			case _STEP_STAY :
			{
				_controlStay();
			}
			break;

			case _STEP_CLOSE :
			{
				_controlClose();
			}
			break;

			case _STEP_CLOSE_FAST :
			{
				_controlCloseFast();
			}
			break;
		}

		if ( _textControl != null )
		{
			_textControl.control();
		}

		if ( _yesnoWindow != null )
		{
			_yesnoWindow.control();
		}

		return true;
	}

	//------------------------------
	/// パラメータ変更
	/// 
	public void setParentAndPos( DisplayObjectContainer parent, AsPoint pos )
	{
		_parent = parent;
		_pos = pos != null ? pos.clone() : null;
	}

	public void setPos( AsPoint pos )
	{
		_pos = pos != null ? pos.clone() : null;
	}

	public void setOpenCallback( ZnCallback.CharWndCallback cbOpen )
	{
		_cbOpen = cbOpen;
	}

	/// <summary>
	/// Needs both _parent and _pos set, as by open() or setParentAndPos().
	/// </summary>
	public AsPoint getGlobalPos()
	{
		return new AsPoint( _parent.localToGlobal( _pos.v ) );
	}

	/// <summary>
	/// Any nonzero align also switches the text control into line-align mode, and 0 switches it
	/// off.
	/// </summary>
	public void setAlign( int align )
	{
		_textControl.m_bAlignLineMode = align != 0;
		_textControl.m_align = align;
	}

	//============================================================
	public void setMessageId( int messageId, int buttonType=A_BTNINFO_NONE, ZnCallback.CharWndCallback cbDecide=null )
	{
		string msg = MessageManager.getInstance().getMessage( messageId );
		setMessage( new ArrayList( new string[]{ msg } ), buttonType, cbDecide );
	}
	/// <summary>
	/// If the window is waiting in STAY, the new pages start at once without the opening animation.
	/// Otherwise the full opening step runs, which needs a parent from open() or setParentAndPos().
	/// </summary>
	public void setMessage( ArrayList aMsg, int buttonType=A_BTNINFO_NONE, ZnCallback.CharWndCallback cbDecide=null, bool bWaitKey=false )
	{
		_aMsg = aMsg;
		_sMsgIndex = 0;
		_cbDecide = cbDecide;
		_bWaitKey = bWaitKey;
		_buttonType = buttonType;
		_bOpened = false;

		if ( isInput() )
		{
			_parent.addChild( _charaWndMc );

			_startMessage();
			_step( _STEP_WORK );
		}
		else
		{
			_step( _STEP_OPEN );
		}
	}

	//------------------------------
	public void changeCharacter( int charId )
	{
		if ( (_charId != charId) || (_charMc == null) )
		{
			if ( _charMc != null && _charMc.parent != null )
			{
				_charMc.parent.removeChild( _charMc );
			}

			_charMc = null;
			_charId = charId;

			if ( _charId < CharaWndData.getInstance().A_CHAR_DATA.Count && (string)((CharaWndData.getInstance().A_CHAR_DATA[_charId] as Hashtable)["swf"]) != string.Empty )
			{
				_charMc = ResourceManager.getInstance().createResource( "ChrWindow", "Event/Chr/" + (CharaWndData.getInstance().A_CHAR_DATA[_charId] as Hashtable)["swf"] );

				MovieClip maskMc = _charMc.getChildByName( "maskMc" ) as MovieClip;
				MovieClip eventChara = _charMc.getChildByName( "EventChara" ) as MovieClip;

				// The mask is applied only when the portrait clip has both parts.
				if ( maskMc != null && eventChara != null )
				{
					eventChara.setMask( maskMc );
				}
			}
		}

		if ( _charaWndMc.getChildByName( "charaMc" ) != null && _charMc != null )
		{
			( _charaWndMc.getChildByName( "charaMc" ) as DisplayObjectContainer ).addChild( _charMc );

			if ( (string)(CharaWndData.getInstance().A_CHAR_DATA[ _charId ] as Hashtable)["label"] != string.Empty )
			{
				( _charMc.getChildByName( "EventChara" ) as MovieClip ).gotoAndPlay( (string)(CharaWndData.getInstance().A_CHAR_DATA[ _charId ] as Hashtable)["label"] );
			}
		}
	}

	public static string getResourcePath( int charId )
	{
		return "Event/Chr/" + (CharaWndData.getInstance().A_CHAR_DATA[ charId ] as Hashtable)["swf"];
	}

	//============================================================
	// ウィンドウ作成
	//------------------------------
	protected void _createWindow( int type )
	{
		if ( _windowType != type )
		{
			Hashtable data = _A_TYPE_DATA[ type ] as Hashtable;
			_charaWndMc = ResourceManager.getInstance().createResource( (string)data["symbol"], "UserInterface/UI_MessageWindow.swf" ); 
			// Attaches the portrait for _charId to the new clip's charaMc slot, loading it first
			// when none is held.
			changeCharacter( _charId );

			_cursorMc = _charaWndMc.getChildByName( "cursorMc" ) as MovieClip;
			_cursorMc.visible = false;
	
			_textControl = new TextControl( _charaWndMc.getChildByTree( "textMc.textDt" ), true, AScomp.toInt( data["numRow"] ), null );
		}

		_windowType = type;
	}

	//------------------------------
	protected void _releaseWnd()
	{
		if ( _charaWndMc != null )
		{
			_cursorMc = null;
			_textControl.release();
			_textControl = null;

			if ( _charMc != null && _charMc.parent != null )
			{
				_charMc.parent.removeChild( _charMc );
			}
			if ( _charaWndMc.parent != null )
			{
				_charaWndMc.parent.removeChild( _charaWndMc );
			}

			_charMc = null;
			_charaWndMc = null;
		}
	}

	//============================================================
	// マウスクリック処理
	//------------------------------
	protected void _addMouseCallback(int inputLevel)
	{
		// The flag keeps repeated opens from registering more than once. This object is the key
		// that delMouseCallback later removes, and the same handler fills both click slots.
		if ( _bAddMouseCallback == false )
		{
			_bAddMouseCallback = true;
			InputManager.getInstance().addMouseCallback( this, inputLevel, null, _cbMouseClick, _cbMouseClick, null, 999 );
		}
	}
	//------------------------------
	protected void _delMouseCallback()
	{
		if ( _bAddMouseCallback == true )
		{
			_bAddMouseCallback = false;
			InputManager.getInstance().delMouseCallback( this );
		}
	}

	//------------------------------
	protected bool _cbMouseClick( CEvent cevent )
	{
		// Steps without a click handler leave bRet true, so the method returns false. Every click
		// handler shown returns false, and so makes this method return true, except
		// _procMouseClickStay in the Yes/No and no-button modes.
		bool bRet = true;

		switch ( _stepNo )
		{
			default :
			{
				// NOP
			}
			break;

			case _STEP_WORK :
			{
				bRet = _procMouseClickWork( cevent );
			}
			break;
				
			case _STEP_HIT :
			{
				bRet = _procMouseClickHit( cevent );
			}
			break;

			case _STEP_PAGE :
			{
				bRet = _procMouseClickPage( cevent );
			}
			break;

			case _STEP_STAY :
			{
				bRet = _procMouseClickStay( cevent );
			}
			break;
		}


		// マウスのイベントが不要な場合にはイベントを消去。
		return !bRet;
	}

	//============================================================
	// ステップ処理
	//------------------------------
	protected void _step( int sStep )
	{
		// _stepNo is assigned before the entry handler runs, so an entry handler or a callback it
		// fires that moves to another step leaves that later step in place. An unknown value is
		// stored but runs no handler.
		switch ( _stepNo = sStep )
		{
			default :
			case _STEP_NONE :
			{
				// NOP
			}
			break;

			case _STEP_OPEN :
			{
				_stepOpen();
			}
			break;

			case _STEP_WORK :
			{
				_stepWork();
			}
			break;

			case _STEP_HIT :
			{
				_stepHit();
			}
			break;

			case _STEP_PAGE :
			{
				_stepPage();
			}
			break;

			case _STEP_STAY :
			{
				_stepStay();
			}
			break;

			case _STEP_CLOSE :
			{
				_stepClose();
			}
			break;

			case _STEP_CLOSE_FAST :
			{
				_stepCloseFast();
			}
			break;
		}
	}

	//------------------------------
	protected void _stepOpen()
	{
		// _parent must be set. A null _pos leaves the clip at its current position.
		_parent.addChild( _charaWndMc );
		if(_pos!=null)
		{
		_charaWndMc.x = _pos.x;
		_charaWndMc.y = _pos.y;
		}

		ButtonManager butMgr = (_buttonManager == null) ? ButtonManager.getInstance() : _buttonManager;
		_addMouseCallback(butMgr.m_inputLevel);

		_startMessage();

		// With the skip flag the clip goes straight to "stay", so _controlOpen finishes opening on
		// the next control() call.
		if ( _bWindowOpenAnimetionSkip == true )
		{
			ZnUtils.StopLabel( _charaWndMc, "stay" );
		}
		else
		{
			ZnUtils.playLabel( _charaWndMc, "in" );
		}

		if ( _charMc != null )
		{
			// Every child of the portrait's EventChara clip is held on frame 1 while the window
			// animates in; _controlOpen starts the configured label afterwards.
			for ( int num = (_charMc.getChildByName( "EventChara" ) as DisplayObjectContainer).numChildren, i = 0; i < num; i++ )
			{
				ZnUtils.StopLabel( (_charMc.getChildByName( "EventChara" ) as DisplayObjectContainer).getChildAt( i ), 1 );
			}
		}

		if ( _bEnableSe == true )
		{
			AsSoundManager.getInstance().playSe( SE.pi06, 1.0f, 2 );
		}
	}
	//------------------------------
	protected void _controlOpen()
	{
		// Opening ends when the window animation reaches the "stay" label.
		if ( _charaWndMc.currentLabel == "stay" )
		{
			_step( _STEP_WORK );

			if ( _charMc != null )
			{
				ZnUtils.StopLabel( _charMc.getChildByName( "EventChara" ), (_charMc.getChildByName( "EventChara" ) as MovieClip).totalFrames );
				ZnUtils.StopLabel( _charMc.getChildByName( "EventChara" ), 1 );
				ZnUtils.playLabel( _charMc.getChildByName( "EventChara" ), (string)(CharaWndData.getInstance().A_CHAR_DATA[ _charId ] as Hashtable)["label"] );
			}

			if ( _cbOpen != null )
			{
				// The field is cleared before the call, so a callback that registers a new open
				// callback does not have it wiped afterwards. The decide and close callbacks
				// follow the same pattern.
				ZnCallback.CharWndCallback temp = _cbOpen;
				_cbOpen = null;
				temp( this );
			}
		}
	}

	//------------------------------
	protected void _stepWork()
	{
		_bWork = true;
	}
	//------------------------------
	protected void _controlWork()
	{
		// Without message wait, the loop keeps pulling and rendering text until nextMessage()
		// reports the page done, so the whole page appears in one frame. With message wait,
		// nextMessage() is called once per frame.
		bool bLoop = !_bMessageWait;
		if ( bLoop )
		{
			do
			{
				if ( _textControl.nextMessage() == false )
				{
					_endMessage();
					bLoop = false;
				}

				if ( bLoop )
				{
					_textControl.control();
				}
			}
			while ( bLoop );
		}
		else
		{
			if ( _textControl.nextMessage() == false )
			{
				_endMessage();
			}
		}
	}
	//------------------------------
	protected bool _procMouseClickWork( CEvent cevent )
	{
		// With message wait, a click fast-forwards until the page ends or the text control needs
		// to scroll, and it ends the page only if no scroll is pending. Without message wait, a
		// click here changes nothing.
		if ( _bMessageWait )
		{
			while ( _textControl.nextMessage() && !_textControl.isScroll() )
			{
				_textControl.control();
			}

			if ( !_textControl.isScroll() )
			{
				_endMessage();
			}
		}
		return false;
	}

	//------------------------------
	protected void _endMessage()
	{
		// 口パク停止
		AsSoundManager.getInstance().stopTalkSe();

		// The pre-increment both moves to the next page and tests it. With 3 pages, finishing page
		// 0 makes the index 1 and 3 > 1 goes to PAGE; finishing page 2 makes it 3, so the
		// last-page branch runs.
		if ( _aMsg.Count > ++_sMsgIndex )
		{
			// まだメッセージは流れる
			_step( _STEP_PAGE );
		}
		else
		{
			_bWork = false;
			// メッセージが終了
			if ( _bWaitKey )
			{
				// メッセージ終了したら入力待ち
				_step( _STEP_HIT );
			}
			else
			{
				_step( _STEP_STAY );
			}
		}

		if( _textControl != null ){
			_textControl.adjustScroll();
		}
		
		_bOpened = true;
	}


	//------------------------------
	protected void _stepHit()
	{
		// The cursor appears only when the page had no <endNoneMark>. It shows "end" when the page
		// contains <end> and "close" otherwise.
		if ( _bCusorMark )
		{
			_cursorMc.visible = true;
			ZnUtils.StopLabel( _cursorMc, (_bNextMark == false) ? _CURSOR_LABEL_CLOSE : "end" );
		}
	}
	//------------------------------
	protected void _controlHit()
	{

	}
	//------------------------------
	protected bool _procMouseClickHit( CEvent cevent )
	{
		AsSoundManager.getInstance().playSe( SE.pi11, 1.0f, 2 );
		
		_cursorMc.visible = false;
		_step( _STEP_STAY );
		return false;
	}

	//------------------------------
	protected void _stepPage()
	{
		_cursorMc.visible = true;
		ZnUtils.StopLabel( _cursorMc, _CURSOR_LABEL_NEXT );
	}
	//------------------------------
	protected void _controlPage()
	{

	}
	//------------------------------
	protected bool _procMouseClickPage( CEvent cevent )
	{
		// A click on the page cursor starts the next page; _endMessage has already advanced
		// _sMsgIndex to it.
		_cursorMc.visible = false;
		_startNextMessage();
		return false;
	}

	//------------------------------
	protected void _stepStay()
	{
		// No-button mode fires the decide callback at once and leaves _selectedBtnId unchanged.
		// Yes/No mode opens a separate window whose close callback records the choice.
		// Click-to-close mode shows the "end" cursor and waits for _procMouseClickStay.
		switch ( _buttonType )
		{
			case A_BTNINFO_NONE :
			{
				_callCbDecide();
			}
			break;

			case A_BTNINFO_YN :
			{
				_yesnoWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig()
					.addYesNoButton( 1, 2 )
					.addParent( _parent )
					.addClosedCallback( _cbClickYesNo ) );
			}
			break;

			case A_BTNINFO_HIDE :
			{
				_cursorMc.visible = true;
				ZnUtils.StopLabel( _cursorMc, "end" );
			}
			break;
		}
	}
	//------------------------------
	protected void _controlStay()
	{

	}
	//------------------------------
	protected bool _procMouseClickStay( CEvent cevent )
	{
		// Only click-to-close mode takes a click here. The other modes return true, which
		// _cbMouseClick turns into false.
		switch ( _buttonType )
		{
			default :
			case A_BTNINFO_YN :
			case A_BTNINFO_NONE :
			{
				return true;
			}

			case A_BTNINFO_HIDE :
			{
				_selectedBtnId = BTN_ID_CLOSE;
				if ( _bEnableSe == true )
				{
					AsSoundManager.getInstance().playSe( SE.pi11, 1.0f, 2 );
				}

				_cursorMc.visible = false;
				_callCbDecide();
				return false;
			}
		}
	}

	//############################################################
	// ふきだしの位置からメッセージの解析
	//------------------------------
	protected string _decodeMessage( string orgText )
	{
		RegexPack reg = new RegexPack("\n", "gi");
		string textBuff = orgText;

		if ( _charaWndMc.getChildByName( "charaMc" ) != null )
		{
			if ( _charId != 745 && _charaWndMc.getChildByName( "charaMc" ).visible == true )
			{
				// 上から流れてくるキャラ台詞
				textBuff = "「" + textBuff;
				textBuff = AScomp.replace( textBuff, reg, "\n\u3000" );
			}
			else
			{
				// 左に表示するナレーション
				// インデントをつける
				textBuff = "\u3000" + textBuff;
				textBuff = AScomp.replace( textBuff, reg, "\n\u3000" );
			}
		}

		// 会話終了のチェック
		int endIndex = AScomp.indexOf( orgText, "<end>", 0 );
		_bNextMark = ( endIndex != -1 );
		
		endIndex = AScomp.indexOf( orgText, "<endNoneMark>", 0 );
		_bCusorMark = ( endIndex == -1 );
		
		endIndex = AScomp.indexOf( orgText, "<noKeyWait>", 0 );
		if( endIndex != -1 )
		{
			_bWaitKey = false;
		}
		
		return textBuff;
	}
	
	

	//############################################################
	//------------------------------
	protected void _startMessage()
	{
		// _aMsg must hold more than _sMsgIndex entries, so an empty list fails on the first page.
		_textControl.startMessage( _decodeMessage( (string)_aMsg[_sMsgIndex] ) );
	}
	//------------------------------
	protected void _startNextMessage()
	{
		_startMessage();
		_step( _STEP_WORK );

		AsSoundManager.getInstance().playSe( SE.pi11, 1.0f, 2 );
	}

	//############################################################
	private void _cbClickYesNo( WindowYesNoWindow ynWind )
	{
		if ( ynWind.m_bWasYes )
		{
			_selectedBtnId = BTN_ID_YES;
		}
		else
		{
			_selectedBtnId = BTN_ID_NO;
		}
		_yesnoWindow.release();
		_yesnoWindow = null;

		_callCbDecide();
	}

	//------------------------------
	protected void _callCbDecide()
	{
		// Cleared before the call, so a decide callback that calls setMessage with a new callback
		// keeps it. A second call without a new callback does nothing.
		if ( _cbDecide != null )
		{
			ZnCallback.CharWndCallback temp = _cbDecide;
			_cbDecide = null;
			temp( this );
		}
	}


	//############################################################
	//------------------------------
	protected void _stepClose()
	{
		// Stops input and plays "out"; _controlClose removes the clip once the animation reaches
		// "end", then fires cbClose.
		_delMouseCallback();
		_bOpened = false;

		ZnUtils.playLabel( _charaWndMc, "out" );
	}
	//------------------------------
	protected void _controlClose()
	{
		if ( _charaWndMc.currentLabel == "end" )
		{
			if ( _charaWndMc.parent != null )
			{
				_charaWndMc.parent.removeChild( _charaWndMc );
			}

			_step( _STEP_NONE );

			if ( _cbClose != null )
			{
				ZnCallback.CharWndCallback temp = _cbClose;
				_cbClose = null;
				temp( this );
			}
		}
	}
	//------------------------------
	protected void _stepCloseFast()
	{
		// Closes completely on entry: the clip is parked on "end" and removed, and the step
		// becomes NONE before cbClose runs, so the callback sees a closed window.
		_delMouseCallback();
		_bOpened = false;

		ZnUtils.StopLabel( _charaWndMc, "end" );

		if ( _charaWndMc.parent != null )
		{
			_charaWndMc.parent.removeChild( _charaWndMc );
		}
		
		_step( _STEP_NONE );
		if ( _cbClose != null )
		{
			ZnCallback.CharWndCallback temp = _cbClose;
			_cbClose = null;
			temp( this );
		}
	}
	//------------------------------
	protected void _controlCloseFast()
	{

	}

	/// <summary>
	/// Uses the same lookup as getResourcePath but without the folder prefix, and charId must be a
	/// valid table index.
	/// </summary>
	public static string getCharSwf( int charId )
	{
		ArrayList list = CharaWndData.getInstance().A_CHAR_DATA;
		Hashtable datas = ( list[ charId ] as Hashtable );
		return ( string )datas[ "swf" ];
	}
	
	public static string getCharLabel( int charId )
	{
		ArrayList list = CharaWndData.getInstance().A_CHAR_DATA;
		Hashtable datas = ( list[ charId ] as Hashtable );
		return ( string )datas[ "label" ];
	}
}
