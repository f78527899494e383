/*
 * Base class for items placed inside a window. It holds the enable, decide, exit, cancel and
 * sub-control flags, the item's size, layout hints read by the window, and the start and exit
 * callbacks. Most lifecycle methods are empty hooks for subclasses. enable, pause and
 * setOuterSubControl each store a flag and then call update, so a subclass can recompute its
 * state. control runs _control only while the item is enabled, and getResultId reports _resultId,
 * which starts as RETURN_ID_CANCEL.
 */
using pumpkin.display;
using pumpkin.text;

/// <summary>
/// ウインドウアイテム
/// </summary>
public class WindowItem : Sprite
{
	// アイテム定数
	public const int ITEM_TEXT				= 0;
	public const int ITEM_BUTTON			= 1;
	public const int ITEM_MESSAGE			= 2;
	public const int ITEM_SUBWINDOW			= 3;

	/// <summary>
	/// This is the result id reported when no other id has been assigned.
	/// </summary>
	public const int RETURN_ID_CANCEL		= -1;

	/// <summary>
	/// Outer enable flag, set by enable and pause. It is separate from _bInnerEnable, which
	/// subclasses use to decide whether input is accepted.
	/// </summary>
	protected bool _bEnable;
	protected bool _bInnerEnable;
	protected bool _bOption;
	protected bool _bDecide;						// 決定状態にしているかフラグ
	protected bool _bExit;							// 終了状態にしているかフラグ
	protected bool _bCancel;						// キャンセル状態にしているかフラグ
	/// <summary>
	/// _bSubControl is read by isSubControl and cleared by resetSubControl.
	/// </summary>
	protected bool _bSubControl;					// サブ階層入力フラグ
	protected bool _bOuterSubControl;				// 自身のサブ階層入力フラグ

	protected AsPoint	_size;
	protected DisplayObjectContainer		_parentMc;		// 親表示MC
	protected CallbackFunc		_cbStart;		// ウィンドウ開始時のコールバック
	protected CallbackFunc		_cbExit;		// ウィンドウ終了時のコールバック
	protected WindowBase		_windowBase;
	/// <summary>
	/// _bMask, _bRearrangement and _bSingleHorz are layout hints. The menu window puts masked items
	/// under its mask clip, skips items that are not rearranged, and gives each single-horizontal
	/// item a row to itself.
	/// </summary>
	protected bool				_bMask;
	protected bool				_bRearrangement;
	protected bool				_bSingleHorz;	// 横一列アイテムか

	/// <summary>
	/// The callback receives the item that raised it.
	/// </summary>
	public delegate void CallbackFunc(WindowItem startItem);

	protected int _resultId = RETURN_ID_CANCEL;				// 選択結果ID

	public WindowItem()
	{
		_windowBase = null;
		this._bEnable = true;
		this._bDecide = false;
		this._bExit = false;
		this._bCancel = false;
		_bInnerEnable = false;
		_bMask = true;
		_bSingleHorz = false;
		_bRearrangement = true;
		_bOption = false;
		_bSubControl	= false;
		_bOuterSubControl = false;
		_size = new AsPoint();
	}

	public virtual AsPoint	m_size		{ get{ return _size; } }	// サイズ
	public virtual bool		m_bMask		{ get{ return _bMask; } }	// マスクフラグ
	public virtual bool		m_bRearrangement { get{ return _bRearrangement; } }	// 位置再調整を行うかフラグ
	public virtual bool		m_bSingleHorz {
		get { return _bSingleHorz; }
		set { _bSingleHorz = value; }
	}	// 横一列アイテムかどうか

	// 開放
	virtual public void release()
	{}

	// 開始
	virtual public void start()
	{}

	/// セッター
	/// マウスオン・オフ時のコールバック（ボタンの項目だけが使う）
	virtual public void setMouseCallback(CallbackFunc cbOnMouse=null , CallbackFunc cbOffMouse=null)
	{}
	virtual public void setStartExitCallback(CallbackFunc cbStart, CallbackFunc cbExit)
	{
		this._cbStart = cbStart;
		this._cbExit = cbExit;
	}
	/// <summary>
	/// Both callbacks are optional, and a null one is skipped.
	/// </summary>
	virtual protected void _sendStart()
	{
		if (this._cbStart != null) {
			this._cbStart(this);
		}
	}

	virtual protected void _sendExit()
	{
		if (this._cbExit != null) {
			this._cbExit(this);
		}
	}

	// 再スタートする
	virtual public void restart()
	{}

	// クローズ
	virtual public void close()
	{}

	//ポーズ
	virtual public void pause(bool bPause)
	{
		// Pausing is the same as disabling; no separate paused flag is kept.
		this._bEnable = !bPause;
		this.update();
	}

	// リセット
	virtual public void reset()
	{}

	//オプションか
	virtual public bool isOption()
	{
		return this._bOption;
	}

	// Exit出来る状態か
	virtual public bool isExit()
	{
		return this._bExit;
	}

	// キャンセル出来る状態か
	virtual public bool isCancel()
	{
		return this._bCancel;
	}

	// イネーブルか
	virtual public bool isEnable()
	{
		return this._bEnable;
	}

	// 内部の入力が有効か
	virtual public bool isInnerEnable()
	{
		return this._bInnerEnable;
	}

	// 決定しているか
	virtual public bool isDecide()
	{
		return this._bDecide;
	}

	// サブ階層入力中か
	virtual public bool isSubControl()
	{
		return this._bSubControl;
	}

	// サブ階層入力中をOFF
	virtual public void resetSubControl()
	{
		this._bSubControl = false;
	}

	// 処理終了時の結果を取得する
	virtual public int getResultId()
	{
		return this._resultId;
	}

	// pause切り替え
	virtual public void enable(bool bEnable)
	{
		// update runs even when the flag does not change, so calling enable always refreshes the
		// subclass.
		if (this._bEnable != bEnable) {
			this._bEnable = bEnable;
		}
		this.update();
	}

	virtual public void setOuterSubControl(bool bEnable)
	{
		this._bOuterSubControl = bEnable;
		update();
	}

	// pause切り替え
	virtual protected void _innerEnable(bool bEnable)
	{
		if (bEnable != this._bInnerEnable) {
			this._bInnerEnable = bEnable;
		}
	}

	// ウインドウベース設定
	virtual public void setWindowBase(WindowBase wnd, WindowStyle windowStyle)
	{
		this._windowBase = wnd;
	}

	// 親表示MC設定
	virtual public void setParentMc(DisplayObjectContainer parentMc)
	{
		this._parentMc = parentMc;
	}

	// 操作
	virtual public void control()
	{
		// A disabled item skips _control entirely.
		if (this._bEnable) {
			_control();
		}
	}

	// 一時停止
	virtual public void stop()
	{}

	// 幅設定
	virtual public void setWidth(float width)
	{}

	virtual public void setHeight(float height)
	{}

	// 更新
	virtual public void update()
	{}

	//---------------------------------------------------------------
	// 内部用
	//---------------------------------------------------------------
	virtual protected void _control()
	{}

	virtual public AsPoint getOrgSize()
	{
		return this._size;
	}

	// オプションをひらく
	virtual public void optionIn()
	{}

	// オプションが開いている
	virtual public void optionStay()
	{}

	// オプションアニメ中か
	virtual public bool isOptionAnime()
	{
		return false;
	}

	virtual public void optionOut()
	{}

	// コントロールアウトが終了した
	virtual public void controlOutEnd()
	{
	}

	// サイズを変更する
	public virtual void changeSize(float ix , float iy)
	{
		// Only the stored size changes here; no display object is resized.
		_size.x = ix;
		_size.y = iy;
	}
}
