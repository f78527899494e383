/*
 * Wraps a web-view window that shows the help URL from ProfileSystem. open() disables the grand
 * menu and loads the page. The window's close callback sets m_bClose and re-enables the menu, so
 * the owner polls m_bClose to learn when help was dismissed.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
////////////////////////////////////////////////////////////////////////////////////
//
//  myページ　ヘルプ用
//
////////////////////////////////////////////////////////////////////////////////////
public class OtherHelpList
{

	//---------------------------------------------------------------------------------
	/*! @brief	変数宣言	*/
	//---------------------------------------------------------------------------------
	AndroidBackKey              _backkey;
	WindowWebViewScreen			_webViewWindow;
	
	bool                        _bClose;
  
	
	//-------------------------------------------------------
	/*! @brief      コンストラクタ
     *  コンストラクタ */
	//-------------------------------------------------------
	public OtherHelpList( Sprite parent )
	{
		// Starts as closed, so m_bClose is true before open() is first called.
		_bClose   = true;
		//---------- webView初期化 ---------- 
		_webViewWindow	= new WindowWebViewScreen( parent,_cbCloseWebView);
	}

	//-------------------------------------------------------
	/*! @brief      破棄処理 */
	//-------------------------------------------------------
	public void release()
	{
		if( _webViewWindow != null )
		{
			_webViewWindow.release();
			_webViewWindow = null;
		}
	}
	
	//-------------------------------------------------------
	/*! @brief      開く処理 */
	//-------------------------------------------------------
	public void open()
	{
		ProcessMain.getInstance().m_grandmenu.enable(false);
		_bClose = false;
		_webViewWindow.open( ProfileSystem.getInstance().m_helpUrl );
	}

	public bool m_bClose
	{
		get { return _bClose; }
	}
	//----------webViewコールバック　用----------
	void _cbCloseWebView(WindowWebViewScreen wnd)
	{
		// Called by the web-view window when it closes; restores the grand menu that open()
		// disabled.
		_bClose = true;
		ProcessMain.getInstance().m_grandmenu.enable(true);
	}
}
