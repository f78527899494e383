/*
 * Runs a window as a phase machine. open stores the position and type and enters PHASE_OPEN, and
 * the owner calls control each frame, which dispatches on the phase and returns false only at
 * PHASE_END. Opening grows _baseMc, fades items in and waits for option animations before
 * PHASE_EXEC, where items are polled. An exit moves to PHASE_WAIT and calls the decide callback,
 * and restart resumes from there. close passes through PHASE_CLOSE_FAST straight to PHASE_END,
 * which detaches the window. Pointer input is off from open start until PHASE_EXEC, and the
 * style's button manager is pushed and popped around each session.
 */
using System.Collections;
using pumpkin.events;
using pumpkin.display;

/**
 * ウィンドウ基底クラス
 */
public class WindowBase : EventDispatcherSpr
{
	/// <summary>
	/// _step runs a phase's entry handler once when the phase changes, and control runs its
	/// per-frame handler; PHASE_NONE has neither.
	/// </summary>
	public const int PHASE_NONE = 0;
	public const int PHASE_WAIT = 2;
	public const int PHASE_OPEN = 3;
	public const int PHASE_FADEIN = 4;
	public const int PHASE_OPTION_IN = 5;
	public const int PHASE_EXEC = 6;
	public const int PHASE_OPTION_OUT = 7;
	public const int PHASE_FADEOUT = 8;
	public const int PHASE_CLOSE = 9;
	public const int PHASE_CLOSE_FAST = 10;
	public const int PHASE_END = 11;

	/// <summary>
	/// Flag values passed first to DecideCallback; RESULT_ID_ERROR stands for no chosen item, as in
	/// a cancel.
	/// </summary>
	public const int RESULT_CANCEL = 0;
	public const int RESULT_DECIDE = 1;
	public const int RESULT_ID_ERROR = -1;

	public const int WINDOW_TYPE_MESSAGE = 0;
	public const int WINDOW_TYPE_MENU = 1;
	public const int WINDOW_TYPE_MONEY = 2;
	public const int WINDOW_TYPE_TAB = 3;
	public const int WINDOW_TYPE_MENU_OPAQUE = 4;
	public const int WINDOW_TYPE_WARNING = 5;
	public const int WINDOW_TYPE_TRAIT	= 6;

	/// <summary>
	/// Position i holds the label for WINDOW_TYPE value i, so the seven labels must stay in step
	/// with those constants.
	/// </summary>
	protected static readonly string[] _A_TYPE_TO_LABEL = { "message", "menu", "money", "tab", "menu_black", "warning2", "skill"};

	/// <summary>
	/// Width and height _baseMc takes before opening and after a fast close.
	/// </summary>
	protected const float _WINDOW_MINIMUM_SIZE = 50;

	protected const int _WINDOW_ANIME_FRAME_X = 0;
	protected const int _WINDOW_ANIME_FRAME_Y = 0;
	protected const int _WINDOW_ANIME_FRAME_FADEIN = 1;
	protected const int _WINDOW_ANIME_FRAME_FADEOUT = 1;

	protected WindowStyle _windowStyle;
	public WindowStyle m_windowStyle { get{ return _windowStyle;} }

	protected int _phase;

	protected MovieClip _baseMc;

	// ボタンが有効になっているかどうか.
	protected bool _bStart;
	protected bool _bEnd;
	public virtual bool isCancel() { return _bCancel; }
	// 初期はコントロール不可.
	protected bool _bCancel;
	/// <summary>
	/// _bEnable and _bWindowEnable act as two gates: item control and _clickButton need both.
	/// enable and pause change the window gate, while _clickButton clears _bEnable.
	/// </summary>
	protected bool _bEnable;
	protected bool _bWindowEnable;
	public bool m_bWindowEnable { get{ return _bWindowEnable;} }

	protected ArrayList _aItem;

	// コールバック
	public delegate void DecideCallback( int flag, int result );

	// 現在の追加サイズ.
	protected AsPoint _size;
	// 背景にある表示オブジェクトのstage上にある座標を確実に取得できるサイズ
	protected AsPoint _backMcSize;

	// 画像処理カウンタ
	protected int _count;

	// コールバック
	protected DecideCallback _cbDecide;
	protected ZnCallback.DefaultCallback _cbOpenStart;		// windowOpen開始時.
	protected ZnCallback.DefaultCallback _cbCloseStart;	// windowClose開始時.
	protected ZnCallback.DefaultCallback _cbSubStart;
	protected ZnCallback.DefaultCallback _cbSubEnd;

	/** キャンセルが有効かどうか.*/
	protected bool _bEnableCancel;

	// 子供が起動中かどうか
	protected bool _bSubControl;

	// ウィンドウの表示位置のストックと大きさ現在の大きさを取得するようだった.
	protected float _scale;
	protected AsPoint _dispPoint;
	public AsPoint m_vSize { get{ return _size;} }

	// ウィンドウタイプ
	protected int _type;
	public float m_width { get { return _backMcSize.x; } }
	public float m_height { get { return _backMcSize.y; } }

	// ボタン押して持っているかどうか
	protected bool _bButtonPush;
	// ボタンプッシュを行うか
	protected bool _bPushMode;

	// SEを鳴らすか
	protected bool _bSound;
	public bool m_bSound { set{ _bSound = value; } }

	// Subを抜けた時にCancelにする
	protected bool _bSubCancelExit;
	public bool m_bSubCancelExit { set{ _bSubCancelExit = value; } }

	// マウス操作可能か(open中の関数を呼ぶのはよろしくない)
	private bool _bMouseEnable;

	// 外側タッチでキャンセルをするか
	private bool _bOuterClickCancel;
	public bool m_bOuterClickCancel { get{return _bOuterClickCancel; } set{ _bOuterClickCancel = value; } }

	// Exit時のresultId
	private int _resultId;

	/**
	 * 初期化
	 */
	public WindowBase( DecideCallback cbDecide = null, WindowStyle windowStyle = null ) {
		if( windowStyle != null ) {
			// A given style is kept through clone(), whereas setWindowStyle stores the instance it
			// receives.
			_windowStyle = windowStyle.clone();
		} else {
			_windowStyle = WindowStyle.getDefaultWindowStyle();
		}

		_aItem = new ArrayList();

		_size = new AsPoint();
		_backMcSize = new AsPoint();

		visible = false;
		_bEnable = false;
		_bWindowEnable = false;
		_cbDecide = cbDecide;
		_cbOpenStart = null;
		_bEnd = true;
		_bEnableCancel = false;
		_bSubCancelExit = false;
		_bSubControl = false;
		// _baseMc stays null here; a subclass must assign it before open, clearWindowItem or
		// restart, which all resize or rescale it.
		_baseMc = null;
		_dispPoint = new AsPoint();

		_bButtonPush = false;
		_bPushMode = true;
		_bSound = true;
		_bMouseEnable = true;
		_bOuterClickCancel = true;
		_resultId = RESULT_ID_ERROR;
	}

	public override void release() {
		// If the window is released while opening, _openStart has disabled input and _stepExec has
		// not yet restored it, so it is re-enabled here.
		if( !_bMouseEnable ) {
			InputManager.getInstance().inputEnable( true, _windowStyle.m_buttonManager.m_inputLevel );
		}
		_endButton();
		foreach( WindowItem wItem in _aItem ) {
			wItem.release();
			if( wItem.parent != null ) {
				wItem.parent.removeChild( wItem );
			}
		}
		_windowStyle = null;
		_aItem = null;
	}

	/**
	 * ウィンドウスタイル
	 */
	public virtual void setWindowStyle( WindowStyle windowStyle ) {
		if( windowStyle != null ) {
			_windowStyle = windowStyle;
		}
	}

	public virtual WindowStyle getWindowStyle() {
		return _windowStyle;
	}

	/**
	 * ウィンドウ決定時のコールバック関数
	 */
	public virtual void setDecideCallback( DecideCallback cbDecide ) { _cbDecide = cbDecide; }
	// オープン時のコールバック
	public virtual void setOpenCallback( ZnCallback.DefaultCallback cbOpenStart, ZnCallback.DefaultCallback cbCloseStart = null ) {
		_cbOpenStart = cbOpenStart;
		_cbCloseStart = cbCloseStart;
	}

	public virtual void setSubCallback( ZnCallback.DefaultCallback cbSubStart, ZnCallback.DefaultCallback cbSubEnd ) {
		_cbSubStart = cbSubStart;
		_cbSubEnd = cbSubEnd;
	}

	// キャンセル受付可能か.
	public virtual void setEnableCancel( bool bCancel ) { _bEnableCancel = bCancel; }

	// ボタンを押して開ける演出にするか
	public virtual void setButtonPush( bool bPush ) { _bPushMode = bPush; }

	/**
	 * ウィンドウ項目リスト操作
	 */
	public virtual int getWindowNum() {
		return _aItem.Count;
	}

	public virtual void addWindowItem( WindowItem item, bool bTop=false ) {
		// Front insertion changes the order in which _controlExec polls items and getWindowItem
		// matches them.
		if( bTop ) {
			_aItem.Insert( 0, item );
		} else {
			_aItem.Add( item );
		}
		item.setWindowBase( this, _windowStyle );
		item.setParentMc( this );
		// Item start and exit are wired to _cbItemStart and _cbItemExit, which track sub-control
		// across all items.
		item.setStartExitCallback( new WindowItem.CallbackFunc( _cbItemStart ), new WindowItem.CallbackFunc( _cbItemExit ) );
		_itemRearrangement();
	}

	public virtual void delWindowItem( WindowItem delItem ) {
		// Releases and detaches every entry equal to delItem; an item not in the list changes
		// nothing but triggers a relayout.
		ArrayList a = new ArrayList();
		foreach( WindowItem wItem in _aItem ) {
			if( delItem == wItem ) {
				wItem.release();
				if( wItem.parent != null ) {
					wItem.parent.removeChild( wItem );
				}
			} else {
				a.Add( wItem );
			}
		}
		_aItem = a;
		_itemRearrangement();
	}

	public virtual void clearWindowItem() {
		foreach( WindowItem wItem in _aItem ) {
			wItem.release();
			if( wItem.parent != null ) {
				wItem.parent.removeChild( wItem );
			}
		}
		// Unlike delWindowItem, no relayout runs; the clip is shrunk and the window is marked not
		// ended.
		_aItem.Clear();
		resetMcScale();
		_bEnd = false;
	}

	public virtual WindowItem getWindowItem( int resultId ) {
		// Returns the first item with a matching result id, or null.
		foreach( WindowItem wItem in _aItem ) {
			if( wItem.getResultId() == resultId ) {
				return wItem;
			}
		}
		return null;
	}

	/**
	 * 定数を返す
	 */
	public virtual bool isOpen() { return ( _phase == PHASE_EXEC ); }
	public virtual bool isEnd() { return _bEnd; }
	public virtual bool isOut() {
		if( _phase == PHASE_OPTION_OUT ) { return true; }
		if( _phase == PHASE_FADEOUT ) { return true; }
		if( _phase == PHASE_CLOSE ) { return true; }
		if( _phase == PHASE_CLOSE_FAST ) { return true; }
		return false;
	}
	/// <summary>
	/// Idle covers not yet opened, waiting after a decision, and ended.
	/// </summary>
	public virtual bool isIdle() { return ( _phase == PHASE_NONE || _phase == PHASE_END || _phase == PHASE_WAIT ); }
	public virtual bool isWait() { return ( _phase == PHASE_WAIT ); }

	// _phase_OPENへ、引数は自分自身の表示オブジェクト基準座標.
	public virtual void open( float xs, float ys, int type = WINDOW_TYPE_MENU ) {
		// _openInit resets flags and items first, so _stepOpen starts from a clean state; calling
		// open while already in PHASE_OPEN skips _stepOpen because _step ignores an unchanged
		// phase.
		_openInit( xs, ys, type );
		_step( PHASE_OPEN );
	}

	protected virtual void _openInit( float xs, float ys, int type = WINDOW_TYPE_MENU ) {
		_dispPoint.x = xs;
		_dispPoint.y = ys;
		_type = type;
		_bEnd = false;
		_bCancel = false;
		// 有効か.
		_bEnable = true;
		_bWindowEnable = true;
		_bSubControl = false;
		// Clears sub-control marks left on items by a previous session.
		foreach( WindowItem wItem in _aItem ) {
			wItem.setOuterSubControl( false );
		}
		resetMcScale();
		reset();
	}

	public virtual void reset() {
		resetMcScale();
		foreach( WindowItem wItem in _aItem ) {
			wItem.reset();
		}
	}

	public virtual void pause( bool bPause ) {
		// Unlike enable, this acts even without a change; items stay enabled, and only
		// _bWindowEnable stops their control in _controlExec.
		_bWindowEnable = !bPause;
		foreach( WindowItem wItem in _aItem ) {
			wItem.pause( bPause );
			wItem.enable(true);	// windowそのものがpauseしていてもアイテムは有効にする.
		}
	}

	public virtual void enable( bool bEnable ) {
		if( _bWindowEnable != bEnable ) {
			_bWindowEnable = bEnable;
			foreach( WindowItem wItem in _aItem ) {
				wItem.enable( bEnable );
			}
		}
	}

	public virtual void resetSubControl() {
		foreach( WindowItem wItem in _aItem ) {
			wItem.resetSubControl();
		}
		_bSubControl = false;
	}

	// 引数がfalseだと、Subを閉じずに戻ってくる
	public void restart( bool bSubControl=true, bool bRestart=false ) {
		// From PHASE_WAIT the window is relaid out at full size, re-enabled, passed bRestart
		// rather than bSubControl, and returned to PHASE_EXEC. In PHASE_EXEC only the items
		// restart, PHASE_END reopens at the stored position and type, and other phases are
		// ignored.
		switch( _phase ) {
			case WindowBase.PHASE_WAIT:
				_itemRearrangement();
				_baseMc.width = _backMcSize.x;
				_baseMc.height = _backMcSize.y;
				_bEnd = false;
				_bCancel = false;
				enable( true );
				_restart( bRestart );
				enable( true );
				_windowStyle.m_buttonManager.updateOnMouse();
				_step( WindowBase.PHASE_EXEC );
				break;
			case WindowBase.PHASE_EXEC:
				_restart( bSubControl );
				break;
			case WindowBase.PHASE_END:
				open( _dispPoint.x, _dispPoint.y, _type );
				break;
			default: break;
		}
	}

	private void _restart( bool bSubControl ) {
		foreach( WindowItem wItem in _aItem ) {
			// While a child item holds sub-control, plain items restart, sub menus get
			// subRestart(bSubControl), and with bSubControl false every item is then closed;
			// without sub-control every item is started again and its outer mark cleared.
			if( _bSubControl ) {
				if( !( wItem is WindowSubMenu ) ) {
					wItem.restart();
				} else {
					( wItem as WindowSubMenu ).subRestart( bSubControl );
				}
				if( !bSubControl ) {
					wItem.close();
				}
			} else {
				wItem.start();	// 子ウィンドウからはずれた場合にもう一度startを呼ぶように
				wItem.setOuterSubControl( false );
			}
		}
	}

	// 内容によって結構内部値が変化する場合に使用する.
	public virtual void update() {
		foreach( WindowItem wItem in _aItem ) {
			wItem.update();
		}
		_itemRearrangement();
	}

	public virtual void close() {
		// Items are stopped only when a child holds sub-control; _stepCloseFast then reaches
		// PHASE_END inside this call, so the window is detached before close returns.
		if( _cbCloseStart != null ) {
			_cbCloseStart();
		}
		this.dispatchEvent( new AppEvent( "APPEVENT_WND_START_CLOSE", null ) );

		_endButton();
		if( _bSubControl ) {
			foreach( WindowItem wItem in _aItem ) {
				wItem.enable(true); // windowそのものがpauseしていてもアイテムは有効にする.
				wItem.stop();
			}
		}
		_step( PHASE_CLOSE_FAST );
	}

	public virtual int getResultId() { return _resultId; }
	
	// 枠組み：フレーム数増加時の動作.
	public virtual void _step( int phase ) {
		// Entry handlers may call _step again, so one call can pass through several phases;
		// _stepCloseFast ends in PHASE_END, and _stepFadeIn without item fade moves on to
		// PHASE_OPTION_IN.
		if( _phase != phase ) {
			_phase = phase;

			switch( phase ) {
				case PHASE_OPEN:
					_stepOpen();
					break;
				case PHASE_FADEIN:
					_stepFadeIn();
					break;
				case PHASE_OPTION_IN:
					_stepOptionIn();
					break;
				case PHASE_EXEC:
					_stepExec();
					break;
				case PHASE_OPTION_OUT:
					_stepOptionOut();
					break;
				case PHASE_FADEOUT:
					_stepFadeOut();
					break;
				case PHASE_CLOSE:
					_stepClose();
					break;
				case PHASE_CLOSE_FAST:
					_stepCloseFast();
					break;
				case PHASE_END:
					_stepEnd();
					break;
			}
		}
	}

	// フレーム外にいる間は毎フレーム毎に呼ばれる.
	public virtual bool control() {
		// Returns false only in PHASE_END so the caller can stop driving the window; PHASE_NONE
		// and unknown phases return true.
		switch( _phase ) {
			case PHASE_WAIT:
				_controlWait();
				break;
			case PHASE_OPEN:
				_controlOpen();
				break;
			case PHASE_FADEIN:
				_controlFadeIn();
				break;
			case PHASE_OPTION_IN:
				_controlOptionIn();
				break;
			case PHASE_EXEC:
				_controlExec();
				break;
			case PHASE_OPTION_OUT:
				_controlOptionOut();
				break;
			case PHASE_FADEOUT:
				_controlFadeOut();
				break;
			case PHASE_CLOSE:
				_controlClose();
				break;
			case PHASE_CLOSE_FAST:
				_controlCloseFast();
				break;
			case PHASE_END:	return false;
			default:					break;
		}
		return true;
	}

	/**
	 * 状態処理
	 */
	protected virtual void _controlWait() {
	}

	// オープンの画像処理へ入った時の初期処理.
	protected virtual void _stepOpen() {
		_openStart();
		// The open sound plays unless m_bSound turned it off.
		if( _bSound ) {
			AsSoundManager.getInstance().playSe( 42, 1f, 2, 0 );
		}
	}

	// オープンの画像処理の実処理.
	protected virtual void _controlOpen()
	{
		// Takes two frames: with _count 0 the window appears at minimum height with an
		// interpolated width and _count becomes 1; on the next call both sizes jump to _backMcSize
		// and fading begins.
		if( _count <= 0 ) {
			this.visible = true;
			_baseMc.visible = true;
			_baseMc.width = Interpolate.GetF( 0, 0, _WINDOW_MINIMUM_SIZE, _backMcSize.x, 0, _count );
			_baseMc.height = _WINDOW_MINIMUM_SIZE;
			_count++;
		} else if( _count <= 0 ) {
			_baseMc.height = Interpolate.GetF( 0, 0, _WINDOW_MINIMUM_SIZE, _backMcSize.y, 0, _count );
			_count++;
		} else {
			_baseMc.width = _backMcSize.x;
			_baseMc.height = _backMcSize.y;
			_step( PHASE_FADEIN );
		}
	}

	// open開始初期化.
	protected virtual void _openStart() {
		x = _dispPoint.x;
		y = _dispPoint.y;
		_bEnd = false;
		_bCancel = false;
		// 有効か.
		_bEnable = true;
		visible = false;
		_baseMc.visible = false;
		resetMcScale();

		// Input at the button manager's level is disabled once, tracked by _bMouseEnable, until
		// _stepExec or release restores it.
		if( _bMouseEnable ) {
			InputManager.getInstance().inputEnable( false, _windowStyle.m_buttonManager.m_inputLevel );
			_bMouseEnable = false;
		}
		_startButton();
		// _backMcSize, the target size for the open and close steps, gets no value elsewhere here,
		// so an override of _itemRearrangement has to set it.
		_itemRearrangement();

		visible = false;
		_baseMc.visible = false;
		_baseMc.width = _baseMc.height = _WINDOW_MINIMUM_SIZE;
		_count = 0;

		// コールバック
		if( _cbOpenStart != null ) {
			_cbOpenStart();
		}
		// With item fade on, items start transparent for _controlFadeIn; without it alpha is left
		// as it is until _openEnd sets it to 1.
		if( _windowStyle.m_bItemFade ) {
			setAllItemAlpha( 0.0f );
		}
		this.dispatchEvent( new AppEvent( "APPEVENT_WND_START_OPEN" , null ) );
	}

	/// <summary>
	/// Forces full size and opaque items and settles option items before entering PHASE_EXEC, which
	/// re-enables input.
	/// </summary>
	protected virtual void _openEnd() {
		visible = true;
		_baseMc.visible = true;
		// 忘れた場合に備えておく.
		_baseMc.width = _backMcSize.x;
		_baseMc.height = _backMcSize.y;
		setAllItemAlpha( 1.0f );
		foreach( WindowItem wItem in _aItem ) {
			if( wItem.isOption() ) {
				wItem.optionStay();
			}
		}
		this.dispatchEvent( new AppEvent( "APPEVENT_WND_END_OPEN" , null ) );
		_step( PHASE_EXEC );
	}

	protected virtual void _stepFadeIn() {
		if( !_windowStyle.m_bItemFade ) {
			_step( PHASE_OPTION_IN );
		}
		_count = 0;
	}

	protected virtual void _controlFadeIn()	{
		// _count reaches 1 on the first call, so the fade lasts one frame before option-in begins.
		_count++;
		float fAlpha = Interpolate.GetF( 0, 1, 0.0f, 1.0f, 0, _count );
		setAllItemAlpha( fAlpha );

		if( _count >= 1 ) {
			_step( PHASE_OPTION_IN );
		}
	}

	protected virtual void _stepOptionIn() {
		foreach( WindowItem wItem in _aItem ) {
			if( wItem.isOption() ) {
				wItem.optionIn();
			}
		}
	}

	protected virtual void _controlOptionIn() {
		// Stays in this phase while any item is still animating its option; the first frame with
		// none runs _openEnd.
		foreach( WindowItem wItem in _aItem ) {
			if( wItem.isOptionAnime() ) {
				return;
			}
		}
		_openEnd();
	}

	protected virtual void _stepExec() {
		// getResultId reports RESULT_ID_ERROR until an item exits.
		_resultId = RESULT_ID_ERROR;
		if( !_bMouseEnable ) {
			_bMouseEnable = true;
			InputManager.getInstance().inputEnable( true, _windowStyle.m_buttonManager.m_inputLevel );
		}
		_windowStyle.m_buttonManager.updateOnMouse();
	}

	// 決定ボタン類のコントロールを行う.
	protected virtual void _controlExec() {
		// Items are driven only while both gates are open, but exit and cancel are polled every
		// frame regardless.
		if( _bEnable && _bWindowEnable ) {
			foreach( WindowItem wItem in _aItem ) {
				wItem.control();
			}
		}
		foreach( WindowItem item in _aItem ) {
			if( item.isExit() ) {
				// 決定時
				_resultId = item.getResultId();
				_step( PHASE_WAIT );
				_cbDecide( RESULT_DECIDE, item.getResultId() );
			// キャンセルボタンが押された時
			} else if( item.isCancel() ) {
				// With m_bSubCancelExit set, an item's cancel cancels the whole window, subject to
				// _cbCancel's gates; otherwise buttons are started again unless that item holds
				// sub-control.
				if( _bSubCancelExit ) {
					_cbCancel();
				} else {
					if( ! item.isSubControl() ) {
						_startButton();
						_windowStyle.m_buttonManager.updateOnMouse();
					}
				}
			}
		}
	}

	protected virtual void _stepOptionOut() {
		foreach( WindowItem wItem in _aItem ) {
			if( wItem.isOption() ) {
				wItem.optionOut();
			}
		}
	}

	protected virtual void _controlOptionOut() {
		// Waits until no item is animating its option, then fades out.
		foreach( WindowItem wItem in _aItem ) {
			if( wItem.isOptionAnime() ) {
				return;
			}
		}
		_step( PHASE_FADEOUT );
	}
	
	// 画像処理の初期化命令(_phaseがSTATE_FADEOUTにセットされるフレーム間）
	protected virtual void _stepFadeOut() {
		_count = 0;
	}

	protected virtual void _controlFadeOut() {
		// One-frame fade like _controlFadeIn, with items still controlled during it.
		_count++;
		float fAlpha = Interpolate.GetF( 0, 1, 1.0f, 0.0f, 0, _count );
		setAllItemAlpha( fAlpha );
		foreach( WindowItem wItem in _aItem ) {
			wItem.control();
		}

		if( _count >= 1 ) {
			_step( PHASE_CLOSE );
		}
	}
	
	// クローズへ入った際の初期処理.
	protected virtual void _stepClose() {
		_baseMc.width = _backMcSize.x;
		_baseMc.height = _backMcSize.y;
		_count = 0;
	}

	// クローズの実処理.
	protected virtual void _controlClose() {
		foreach( WindowItem wItem in _aItem ) {
			wItem.control();
		}
		// On the first call only the height is interpolated. After that the window waits while any
		// item holds sub-control, returning before _count++, and once none does it fires the
		// close-end event and enters PHASE_END.
		if( _count <= 0 ) {
			_baseMc.height = Interpolate.GetF( 0, 0, _backMcSize.y, _WINDOW_MINIMUM_SIZE, 0, _count );
		} else if( _count <= 0 ) {
			_baseMc.width = Interpolate.GetF( 0, 0, _backMcSize.x, _WINDOW_MINIMUM_SIZE, 0, _count );
		} else {
			foreach( WindowItem wItem in _aItem ) {
				if( wItem.isSubControl() ) {	// 子供がいる場合はcontrolに含みそれがなくなったら、棄却フラグ.
					return;
				}
			}
			this.dispatchEvent( new AppEvent( "APPEVENT_WND_END_CLOSE" , null ) );
			_step( PHASE_END );
		}
		_count++;
	}

	// クローズ速攻処理（実質全削除処理 ）.
	protected virtual void _stepCloseFast() {
		// Skips all animation: option items are ended, items made transparent and the clip shrunk,
		// then PHASE_END is entered in the same call.
		foreach( WindowItem wItem in _aItem ) {
			if( wItem.isOption() ) {
				wItem.controlOutEnd();
			}
		}

		setAllItemAlpha( 0.0f );
		_baseMc.width = _WINDOW_MINIMUM_SIZE;
		_baseMc.height = _WINDOW_MINIMUM_SIZE;
		_count = 0;
		this.dispatchEvent( new AppEvent( "APPEVENT_WND_END_CLOSE" , null ) );
		_step( PHASE_END );
	}

	protected virtual void _controlCloseFast() {
	}
	protected virtual void _stepEnd() {
		// Ends the button session, detaches from the display list and sets _bEnd so isEnd reports
		// true.
		_endButton();
		if( parent != null ) {
			parent.removeChild( this );
		}
		visible = false;
		_bEnd = true;

	}
	protected virtual void _controlEnd() {
	}
	/**
	 * アイテムを並べ替えてウィンドウのサイズも調整
	 */
	protected virtual void _itemRearrangement() {
	}

	/**
	 * コールバック
	 */
	// ResultFlag:決定=1、キャンセル=0、cancelStepへ処理受け渡し。
	protected virtual void _clickButton( int ResultFlag , int ResultId ) {
		// Clearing _bEnable turns later clicks and cancels into no-ops until the next open, and
		// every item is stopped before the decide callback runs.
		if( _bEnable && _bWindowEnable ) {
			_bEnable = false;
			foreach( WindowItem wItem in _aItem ) {
				wItem.stop();
			}
			_cbDecide( ResultFlag, ResultId );
		}
	}

	protected virtual void _cbOuterClick() {
		_cbCancel();
	}

	// キャンセルボタンが押されたら自分は受け取らず、解除するボタンが押されたか子供の中身が命令する.
	protected virtual bool _cbCancel() {
		// Cancel must also be enabled by setEnableCancel; it is reported as RESULT_CANCEL with
		// RESULT_ID_ERROR, and false is returned in every case.
		if( _bEnable && _bWindowEnable && _bEnableCancel ) {
			_bCancel = true;
			_clickButton( RESULT_CANCEL, RESULT_ID_ERROR );
		}
		return false;
	}

	// コールバック関数.
	protected virtual void _cbItemStart( WindowItem startItem ) {
		startItem.reset();

		// _bSubControl follows the started item, so starting an item without sub-control clears
		// it; with sub-control the sub-start callback runs and every item is marked as under outer
		// sub-control.
		_bSubControl = startItem.isSubControl();
		if( _bSubControl ) {
			if( _cbSubStart != null ) {
				_cbSubStart();
			}
			foreach( WindowItem wItem in _aItem ) {
				wItem.setOuterSubControl( true );
			}
		}
	}

	protected virtual void _cbItemExit( WindowItem exitItem ) {
		// Any item exit clears sub-control for the window and every item.
		_bSubControl = false;
		if( _cbSubEnd != null ) {
			_cbSubEnd();
		}
		foreach( WindowItem wItem in _aItem ) {
			wItem.setOuterSubControl( false );
		}
	}

	/**
	 * ボタン制御処理
	 */
	protected virtual void _startButton() {
		// May run more than once per session, as after a cancel in _controlExec; _bButtonPush
		// limits the manager push to once, while the outer-click handler is added on each call
		// when m_bOuterClickCancel is set.
		_bStart = true;
		if( !_bButtonPush ) {
			if( _bPushMode ) {
				_windowStyle.m_buttonManager.push();
			}
			_bButtonPush = true;
		}
		if( _bOuterClickCancel ) {
			_windowStyle.m_buttonManager.addNoClickButton( _cbOuterClick );
		}
		_windowStyle.m_buttonManager.enable( true );
		foreach( WindowItem wItem in _aItem ) {
			wItem.start();
		}
	}

	protected virtual void _endButton() {
		// _bStart limits this to once per session; the removal and pop follow m_bOuterClickCancel
		// and the push mode as they are now, so those settings should not change while buttons are
		// started.
		if( _bStart ) {
			_bStart = false;
			if( _bOuterClickCancel ) {
				_windowStyle.m_buttonManager.delNoClickButton( _cbOuterClick );
			}
			foreach( WindowItem wItem in _aItem ) {
				wItem.stop();
			}
			if( _bButtonPush ) {
				if( _bPushMode ) {
					_windowStyle.m_buttonManager.pop();
				}
				_bButtonPush = false;
			}
		}
	}
	private void setAllItemVisible( bool bVsible ) {
		foreach( WindowItem wItem in _aItem ) {
			wItem.visible = bVsible;
		}
	}
	private void setAllItemAlpha( float fAlpha ) {
		foreach( WindowItem wItem in _aItem ) {
			wItem.alpha = fAlpha;
		}
	}

	// オブジェクトの表示縮率をゼロにするシーケンス.
	private void resetMcScale() {
		// Shrinks the clip to a near-zero scale; _controlOpen and _openEnd later set its width and
		// height directly.
		_baseMc.scaleX = _baseMc.scaleY = 0.000001f;
	}
}
