/*
 * Adds an in/stay/out clip animation to the base window's open and close sequence. Input of the
 * configured input type is blocked while the clip plays and is turned back on from the clip's end
 * callbacks. A subclass must supply the clip through _setWndMc before opening, because both
 * animation starters dereference _wndIsoc.
 */
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// window クラス, InStayOutClipベース
/// </summary>
public class WindowInStayOut : WindowInterface
{
	protected int				_inputType;
	protected MovieClip			_wndMc;
	protected InStayOutClip		_wndIsoc;

	protected int				_openSe;
	protected int				_closeSe;

	// コンストラクタ
	public WindowInStayOut(int inputType = 0)
	{
		_inputType = inputType;
		_wndMc = null;
		_wndIsoc = null;

		// A value of -1 means no sound effect is played on open or close.
		_openSe = -1;
		_closeSe = -1;
	}

	/// <summary>開放処理
	/// </summary>
	override public void release()
	{
		// InStayOutClip 開放
		if (_wndIsoc != null)
		{
			_wndIsoc.release();
			_wndIsoc = null;
		}

		_wndMc = null;

		// 基底release
		base.release();
	}

	/// <summary>MovieClip設定
	/// </summary>
	protected virtual void _setWndMc(MovieClip wndMc)
	{
		if (wndMc != null)
		{
			_wndMc = wndMc;
			// InStayOutClip生成
			_wndIsoc = new InStayOutClip(_wndMc, false);
		}
	}


	// オープンアニメーション制御
	override protected void _startOpenAnim()
	{
		// Input is turned off before the clip starts and is restored only in _cbEndOpenAnim, so it
		// stays off for the whole open clip.
		InputManager.getInstance().inputEnable(false, _inputType);

		// 効果音再生 
		if (_openSe != -1)
		{
			AsSoundManager.getInstance().playSe(_openSe, 1.0f, 2, 0);
		}
		// The start-open event fires after the clip begins. On close, _procStartClose runs before
		// the clip instead.
		_wndIsoc.startIn(_cbEndOpenAnim, true);

		// 開始通知
		_procStartOpen();
	}

	/// <summary>オープン終了コールバック
	/// </summary>
	virtual protected void _cbEndOpenAnim(InStayOutClip isoc)
	{
		// 入力有効設定
		InputManager.getInstance().inputEnable(true, _inputType);

		_procEndOpen();
	}

	/// <summary>クローズアニメーション制御
	/// </summary>
	override protected void _startCloseAnim()
	{
		InputManager.getInstance().inputEnable(false, _inputType);

		// _procStartClose clears _bOpened before the clip runs, so a second close during the clip
		// is ignored.
		_procStartClose();

		// 効果音再生 
		if (_closeSe != -1)
		{
			AsSoundManager.getInstance().playSe(_closeSe, 1.0f, 2, 0);
		}

		_wndIsoc.startOut(_cbEndCloseAnim, true);
	}

	/// <summary>クローズ終了コールバック
	/// </summary>
	virtual protected void _cbEndCloseAnim(InStayOutClip isoc)
	{
		// 入力有効設定
		InputManager.getInstance().inputEnable(true, _inputType);

		_procEndClose();
	}

}
