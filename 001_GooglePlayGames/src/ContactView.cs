/*
 * Shows the contact page in a web view and reports when it is closed. Construction enters the open
 * phase. That phase builds the view if needed, reads the contact URL from ProfileSystem, and opens
 * it either plainly or with a POST body. control does nothing while open, and the view's callback
 * moves the phase to the end value that m_bEnd reports. getContactPostData is static and can be
 * called without a view: it returns the decrypted profile tag name, or null when none is stored.
 */
using System;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

//========================================
// お問い合わせ表示ビュー
//========================================
public class ContactView
{
	private const int _PHASE_OPEN = 0;
	/// <summary>
	/// END has no entry action in _setPhase and no work in control; it only marks completion.
	/// </summary>
	private const int _PHASE_END  = 100;

	//----------------
	
	private int							_phase;					// フェーズ管理
	private DisplayObjectContainer		_parent;				// 親
	private WindowWebViewScreen			_webView;				// お問い合わせ画面

	//----------

	public ContactView( DisplayObjectContainer parent )
	{
		//--------------------------------
		// 初期設定

		_parent = parent;
	
		//--------------------------------
		// 初期化開始

		_setPhase( _PHASE_OPEN );
	}

	//----------

	public bool m_bEnd
	{
		get
		{
			// Becomes true only through _cbWebView, so it stays false if the view never calls
			// back.
			return ( _phase == _PHASE_END );
		}
	}

	//----------

	public void release()
	{
		//--------------------------------
		// Webビューの解放

		if( _webView != null )
		{
			_webView.release();
		}

		// Cleared after release so a second release call skips the web view.
		_webView = null;

		//--------------------------------

		_parent = null;
	}

	//============================================================
	//============================================================
	//
	// Phase
	//
	//============================================================
	//============================================================

	private void _setPhase( int phase )
	{
		//--------
		
		_phase = phase;
	
		//--------
		
		switch( _phase )
		{
			case _PHASE_OPEN:	_phaseOpen();	break;
		}
	}

	//============================================================
	//============================================================
	//
	// Control
	//
	//============================================================
	//============================================================

	public void control()
	{
		switch( _phase )				
		{
			case _PHASE_OPEN:	_controlOpen();	break;
			case _PHASE_END:				break;
		}				
	}

	//============================================================
	// コールバック
	//============================================================

	private void _cbWebView( WindowWebViewScreen wnd )
	{
		//--------------------------------
		// 終了

		_setPhase( _PHASE_END );
	}

	//============================================================
	// Open
	//============================================================

	private void _phaseOpen()
	{
		//--------------------------------
		// 生成

		if( _webView == null )
		{
			//--------
			// Web画面設定

			var config = new WindowWebViewScreenConfig();

			config.m_buttonType = 0;

			// Built only when absent, so an existing view is reused and simply opened again.
			_webView = new WindowWebViewScreen( _parent, new WindowWebViewScreen.CallbackFunc( _cbWebView ), config );
		}

		//--------------------------------
		// 接続先URLを取得

		string url = ProfileSystem.getInstance().m_contactUrl;

		//--------
		// 送信データ取得

		string post_data = getContactPostData();

		//--------
		// Open

		// 送信データのない場合はWEBビューの「Open」機能を使用する。

		if( post_data == null )
		{
			// A null body selects the plain open; openPost is used for any non-null body,
			// including an empty string left after trimming.
			_webView.open( url );
		}
		else
		{
			_webView.openPost( url, post_data );
		}
	}

	//============================================================
	// Control open
	//============================================================

	private void _controlOpen()
	{
		//--------------------------------
		// WEBビューの終了待ち
		
		// ※コールバックで終了する。
	}

    //============================================================
    //============================================================
    //
    // データ取得関連
    //
    //============================================================
    //============================================================

    //============================================================
    // お問い合わせ窓で送信するデータ取得
    //============================================================

	public static string getContactPostData()
	{
		//--------------------------------
		// 暗号化されたデータ取得

		ProfileSystem profileSystem = ProfileSystem.getInstance();

		// Only a non-empty tag name is decrypted; after decryption, Trim('\0') strips NUL
		// characters from both ends of the text.
		string tag_name = profileSystem.m_tagName;

		//--------

		if( tag_name == null || tag_name == string.Empty )
		{
			return null;
		}

		//--------------------------------
		// 並び替え暗号復号 AES復元

		tag_name = AES.decrypt( tag_name );

		//--------------------------------
		// 余白取り

		tag_name = tag_name.Trim( '\0' );

		//--------------------------------

		return tag_name;
	}
}
