/*
 * Shows a modal error window with a message on the error priority layer and tears it down once the
 * window reports it has ended. The constructor raises input to the error-window level and gives
 * the window its own button manager. It then builds the window, adds it to the layer and opens it
 * centred on a 1024x576 area. An enter-frame handler on this sprite drives the window each frame.
 * When the window ends, that handler releases everything and fires the exit callback once.
 * release() removes the handler and does the same teardown without the callback.
 */
using pumpkin.geom;
using pumpkin.display;
using pumpkin.events;

// 特有のエラー表示ダイアログ
public class ErrorDialog : Sprite
{
	public delegate void CallbackFunc( ErrorDialog msg );

	// タイプ
	public const int	TYPE_NO_BTN		= 0;	// ボタンなし
	public const int	TYPE_RELOAD		= 1;	// リロードする

	private ButtonManager m_BtnMgr;
	private WindowMenu m_wnd = null;
	private CallbackFunc						m_cbExit = null;

	/*------------------------------------------------------------------*/

	// コンストラクタ
	public ErrorDialog( string message, CallbackFunc cbExit = null, int dialogType = TYPE_NO_BTN, AsPoint wndSize = null )
	{
		m_cbExit = cbExit;
		InputManager inputManager = InputManager.getInstance();
		inputManager.startTypeLevel( (int)InputManager.INPUT_TYPE.ERROR_WINDOW );
		m_BtnMgr = new ButtonManager();
		m_BtnMgr.initialize( (int)InputManager.INPUT_TYPE.ERROR_WINDOW );
		m_BtnMgr.enable(true);

		// ウインドウを作成
		WindowStyle	windowStyle = WindowStyle.getDefaultWindowStyle();
		windowStyle.m_buttonManager = m_BtnMgr;
		if (wndSize != null) {
			windowStyle.m_fixedSize = wndSize;
		}
		// Any decide result simply closes the window, and the frame handler then sees it end.
		m_wnd = new WindowMenu( new WindowBase.DecideCallback(_cbDecide), 0, windowStyle );
		m_wnd.addWindowItem( new WindowText( message, 1.0f, false, true ), false );

		switch ( dialogType ) {
		case TYPE_NO_BTN:
			// No Button
			break;
		case TYPE_RELOAD:
			{
				// ウインドウを閉じるボタン
				string     menu = MessageManager.getInstance().getMessage( 111 ) ;
				// TYPE_RELOAD adds one button labelled with message 111; pressing it only closes
				// the window, the same as a decide.
				m_wnd.addWindowItem( new WindowOuterButton( menu, new ZnCallback.DefaultCallback( () => { m_wnd.close(); } ), 0 ), false );
			}
			break;
		}

		(ProcessMain.getInstance().getPriority((int)ProcessMain.PRIORITY.ERROR) as Sprite).addChild( m_wnd );

		//----------------------
		// コールバック設定
		//----------------------
		addEventListener (CEvent.ENTER_FRAME, this._onEnterFrame );

		// ウインドウを開く
		m_wnd.open( ( 1024f - m_wnd.m_width ) * 0.5f, ( 576f - ( m_wnd.m_height + 50 ) ) * 0.5f, 1 );
	}

	public void release()
	{
		removeEventListener(CEvent.ENTER_FRAME, this._onEnterFrame);
		_releaseWnd();
	}
	
	// ウインドウリリース
	private void _releaseWnd()
	{
		// Each part is nulled after release, so repeat calls from release() and from the frame
		// handler do nothing.
		if( m_wnd != null ) {
			if( m_wnd.parent != null ) {
				m_wnd.parent.removeChild(m_wnd);
			}
			m_wnd.release();
			m_wnd = null;
		}
		
		// Input is ended only here, inside the button manager check, so the level raised once in
		// the constructor is ended once.
		if( m_BtnMgr != null ) {
			m_BtnMgr.finalize();
			m_BtnMgr = null;

			// 入力制御
			InputManager inputManager = InputManager.getInstance();
			inputManager.endTypeLevel( (int)InputManager.INPUT_TYPE.ERROR_WINDOW );
			ButtonManager.getInstance().updateOnMouse();
		}
	}
	
	//----------------------------------
	// エンターフレームイベント
	//----------------------------------
	private void _onEnterFrame( CEvent cevent )
	{
		// The handler stays registered after teardown, but with m_wnd null it does nothing.
		if( m_wnd != null ) {
			m_wnd.control();

			// ウインドウ終了チェック
			if( m_wnd.isEnd() == true ){
				_releaseWnd();

				// 終了コールバック
				if( m_cbExit != null ) {
					// The callback is cleared before it is called, so a re-entrant call cannot
					// fire it twice.
					CallbackFunc tmp = m_cbExit;
					m_cbExit = null;
					tmp( this );
				}
			}
		}
	}

	private void _cbDecide( int resultFlag, int resultId )
	{
		m_wnd.close();
	}
}
