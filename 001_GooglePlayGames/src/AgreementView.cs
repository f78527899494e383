/*
 * Shows the agreement page in a web-view window with yes/no buttons and records the answer. The
 * constructor opens the window at once. The window's callback sets the approval flag only on yes
 * and moves to the end phase either way, so a caller polls m_bEnd and then reads m_bApproval.
 */
using pumpkin.display;

/// <summary>
/// アグリーメント画面表示
/// </summary>
public class AgreementView
{
	// 外部参照用
	public const string FILE_NAME = "approval.bin";
	public const string MEMBER_NAME = "bApproval";

	// 定数
	const int _PHASE_OPEN = 0;
	const int _PHASE_END	= 100;

	// 変数
	int _phase;
	DisplayObjectContainer _parent;
	WindowWebViewScreen _webView;
	bool _bApproval;

	/// <summary>
	/// 構築
	/// </summary>
	public AgreementView(DisplayObjectContainer parent)
	{
		_bApproval = false;
		_parent = parent;
		// Entering the open phase creates and opens the web view at once, so the window appears as
		// soon as the object is built.
		_setPhase(_PHASE_OPEN);
	}

	/// <summary>
	/// 同意したかどうかの取得
	/// </summary>
	public bool m_bApproval
	{
		get
		{
			return _bApproval;
		}
	}

	/// <summary>
	/// 終了しているかどうかの取得
	/// </summary>
	public bool m_bEnd
	{
		get
		{
			return _phase == _PHASE_END;
		}
	}

	/// <summary>
	/// 解放
	/// </summary>
	public void release()
	{
		if (_webView != null)
		{
			_webView.release();
		}
		_webView = null;
		_parent = null;
	}

	/// <summary>
	/// フェーズ設定
	/// </summary>
	void _setPhase(int phase)
	{
		_phase = phase;
		switch (_phase)
		{
			case _PHASE_OPEN:	 _phaseOpen(); break;
		}
	}

	/// <summary>
	/// 制御
	/// </summary>
	public void control()
	{
		switch (_phase)
		{
			case _PHASE_OPEN: _controlOpen(); break;
			case _PHASE_END: break;
		}
	}

	/// <summary>
	/// WebViewのコールバック
	/// </summary>
	void _cbWebView(WindowWebViewScreen wnd)
	{
		// A no answer still ends the phase, with _bApproval left false.
		if (wnd.m_bYesSelect)
		{
			_bApproval = true;
		}
		_setPhase(_PHASE_END);
	}

	/// <summary>
	/// 開く
	/// </summary>
	void _phaseOpen()
	{
		// The window is made once and reused if the open phase is entered again.
		if (_webView == null)
		{
			WindowWebViewScreenConfig config = new WindowWebViewScreenConfig();
			config.m_buttonType = WindowWebViewScreen.ButtonType.YES_NO;
			config.m_windowType = WindowWebViewScreen.WindowType.AGREEMENT;
			_webView = new WindowWebViewScreen(_parent, _cbWebView, config);
		}
		_webView.open(WebViewPath.getAgreementPath());
	}

	/// <summary>
	/// 開く制御
	/// </summary>
	void _controlOpen()
	{
	}
}
