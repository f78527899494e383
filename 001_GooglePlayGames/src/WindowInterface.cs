/*
 * Tracks a window's open and close cycle with two flags and dispatches start and end events for
 * each phase. close acts only when the window is fully opened, and _openCore only when it is fully
 * closed. During a transition both flags are false, so calls made then are ignored. The base
 * animation steps run the start and end handlers back to back. Subclasses override _startOpenAnim
 * and _startCloseAnim to put an animation between them, and then call the _proc methods
 * themselves.
 */
using pumpkin.events;
using pumpkin.display;

/// <summary>基本Windowインターフェースクラス.
/// 基本的なオープン、クローズ処理を管理する。
/// オープン、クローズ開始、終了時イベントが発生する。
/// </summary>
public class WindowInterface : EventDispatcherEx
{
	protected bool	_bOpened;		// オープン終了したか
	protected bool	_bClosed;		// クローズ終了したか

	///---------------------------------------------
	/// <summary>生成
	/// </summary>
	///---------------------------------------------
	public WindowInterface()
	{
		_bOpened = false;
		// A new window counts as closed, so the first _openCore can go ahead.
		_bClosed = true;
	}

	///---------------------------------------------
	/// <summary>開放
	/// </summary>
	///---------------------------------------------
	override public void release()
	{
		base.release();
	}



	///-------------------------------------------------------------
	/// <summary>ウィンドウの閉じ処理
	/// </summary>
	///-------------------------------------------------------------
	virtual public void close()
	{
		if (_bOpened == true)
		{
			_startCloseAnim();
		}
	}

	///--------------------------------------------------
	/// <summary>オープンしているか
	/// </summary>
	///--------------------------------------------------
	virtual public bool m_bOpened
	{
		get
		{
			return _bOpened;
		}
	}

	///--------------------------------------------------
	/// <summary>クローズしているか
	/// </summary>
	///--------------------------------------------------
	virtual public bool m_bClosed
	{
		get
		{
			return _bClosed;
		}
	}

	///--------------------------------------------------
	/// <summary>内部操作
	/// </summary>
	///--------------------------------------------------
	virtual public void control()
	{
	}

	#region 開け閉めシーケンス関連
	///--------------------------------------------------
	/// <summary>ウィンドウのオープン処理開始
	/// 閉じ状態ならオープン処理を開始する。
	/// </summary>
	///--------------------------------------------------
	virtual protected void _openCore()
	{
		// 閉じていない場合何もしない
		if (_bClosed == true)
		{
			_startOpenAnim();
		}
	}

	// オープンアニメーション制御
	virtual protected void _startOpenAnim()
	{
		_procStartOpen();
		_procEndOpen();
	}

	// オープン開始処理
	virtual protected void _procStartOpen()
	{
		// 開始イベント
		dispatchEvent(new AppEvent("APPEVENT_WND_START_OPEN", null));
		// _bClosed is cleared after the start event, so listeners still see the closed state. From
		// this point another _openCore call is blocked.
		_bClosed = false;
	}

	// オープン終了処理
	virtual protected void _procEndOpen()
	{
		// _bOpened is set before the end event, so listeners of that event can already call close.
		_bOpened = true;
		dispatchEvent(new AppEvent("APPEVENT_WND_END_OPEN", null));
	}

	// クローズアニメーション制御
	virtual protected void _startCloseAnim()
	{
		// アニメーションなしで開始処理と終了処理を続けて実行
		_procStartClose();
		_procEndClose();
	}

	// クローズ開始処理
	virtual protected void _procStartClose()
	{
		dispatchEvent(new AppEvent("APPEVENT_WND_START_CLOSE", null));
		// _bOpened is cleared after the start-close event. From here until _procEndClose, both
		// flags are false.
		_bOpened = false;
	}

	// クローズ終了処理
	virtual protected void _procEndClose()
	{
		// クローズシーケンスの終了.
		_bClosed = true;
		dispatchEvent(new AppEvent("APPEVENT_WND_END_CLOSE", null));
	}
	#endregion
}
