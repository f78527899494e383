/*
 * Wraps a web view window for the contact page: open() disables the grand menu and loads the
 * profile's contact URL, and the close callback marks the window closed and turns the menu back on
 * for owners polling m_bClose.
 */
using pumpkin.display;

public class OtherContact{
	private	AndroidBackKey						_backkey;
	private WindowWebViewScreen					_webViewWindow;
	private bool								_bClose;

	public						OtherContact( Sprite parent ) {
		_bClose = true;
		_webViewWindow = new WindowWebViewScreen( parent, _cbCloseWebView, null );
	}

	public void					release() {
		// Releasing does not re-enable the grand menu; only the close callback does.
		if (_webViewWindow != null) {
			_webViewWindow.release();
			_webViewWindow = null;
		}
	}

	public void					open() {
		ProcessMain.getInstance().m_grandmenu.enable(false);
		_bClose = false;
		_webViewWindow.open( ProfileSystem.getInstance().m_contactUrl );
	}

	public bool					m_bClose {
		get {return _bClose;}
	}

	private void				_cbCloseWebView( WindowWebViewScreen wnd ) {
		// The grand menu calls come in pairs, false on open and true here, so each open has to
		// reach this callback for the menu to return.
		_bClose = true;
		ProcessMain.getInstance().m_grandmenu.enable(true);
	}
}
