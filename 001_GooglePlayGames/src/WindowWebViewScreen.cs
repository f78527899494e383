/*
 * Shows a native WebViewObject on top of a window clip from UI_CommonWindow.swf, using either the
 * web layout or the agreement layout. The config picks a Close button or Yes/No buttons, and also
 * picks a shared or private ButtonManager. One of the open methods places the web view inside the
 * window's posStartNull/posEndNull frame and plays the in-animation; buttons stay disabled until
 * that animation finishes. A button click hides the view and plays the out-animation, whose
 * callback restores the news display and grand menu and then calls the close callback. The static
 * visible-view count is shared across all instances.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

//----------------------------------------------------------------------
//WebViewObjectを用いたWeb用画面

public class WindowWebViewScreen 
{
	// 設定の種類（WindowWebViewScreenConfig の値）
	public static class ButtonType {
		/// <summary>
		/// These alias the config constants, so callers can write
		/// WindowWebViewScreen.ButtonType.CLOSE.
		/// </summary>
		public const int CLOSE = WindowWebViewScreenConfig.BUTTON_TYPE_CLOSE;
		public const int YES_NO = WindowWebViewScreenConfig.BUTTON_TYPE_YESNO;
	}
	public static class WindowType {
		public const int WEB = WindowWebViewScreenConfig.WINDOW_TYPE_WEB;
		public const int AGREEMENT = WindowWebViewScreenConfig.WINDOW_TYPE_AGREEMENT;
	}

	//----------------------------------------------------------------------
	//定数宣言
	private const string _LABEL_WEB           = "WindowWebMc" ;
	private const string _LABEL_RULE          = "WindowRuleMc" ;
	/// <summary>
	/// This is joined with the Android asset prefix in openHTML.
	/// </summary>
	private const string _INGAME_HTML_INFO_PATH  = "ingame_html/information/index.html";
	
	//----------------------------------------------------------------------
	//携わるpumpkinオブジェクト
	protected MovieClip           _baseMc;               //非表示状態の起動
	/// <summary>
	/// Drives the in/stay/out animation. Its start callbacks enable the buttons after opening and
	/// finish the close sequence.
	/// </summary>
	protected InStayOutClip       _isoMc;                //インアウト用MC
    
	//----------------------------------------------------------------------
	//Web表示用
	protected WebViewObject      _webViewObject;        //WebViewObjectを用いた表示オブジェクト
	
	//これを用いてメインコードと非同期に同期を取ります
	public delegate void CallbackFunc(WindowWebViewScreen wnd);  //コールバック関数の型
	protected CallbackFunc        _cbCloseFunc;          //インアウトアニメーションが終了した際に実行されます

	//----------------------------------------------------------------------
	//ボタンコントローラ
	protected ButtonBase          _closeBtn;             //「閉じる」ボタン
	protected ButtonBase          _yesBtn;               //はいボタン
	protected ButtonBase          _noBtn;                //いいえボタン
	/// <summary>
	/// Created only for WEB windows. It stays hidden until showBrowserButton is called.
	/// </summary>
	protected ButtonBase          _browserBtn;

	//----------------------------------------------------------------------
	//ロード失敗
	protected MovieClip           _reloadDialogMc;       //リロードダイアログ
	protected ButtonBase          _reloadBtn;            //リロードボタン

	//----------------------------------------------------------------------
	private bool                  _bYesSelect;

	//----------------------------------------------------------------------
	protected ButtonManager _buttonManager;
	/// <summary>
	/// 0 means the shared singleton ButtonManager. Any other value creates a private manager, which
	/// release finalizes.
	/// </summary>
	protected int _cbtType;
	/// <summary>
	/// Set only when this window turned the grand menu off, so closing re-enables only a menu it
	/// disabled itself.
	/// </summary>
	private bool bDisabledGrandMenu;

	//----------------------------------------------------------------------
	//コンストラクタ
	public WindowWebViewScreen( DisplayObject parent, CallbackFunc cbCloseFunc, WindowWebViewScreenConfig conf=null)
	{
		// With no config, the defaults are a web window, a Close button and the shared manager.
		if(conf == null){ conf = new WindowWebViewScreenConfig(); }
		_conf = conf;
		string label = _LABEL_WEB;
		if(conf.m_windowType == WindowWebViewScreenConfig.WINDOW_TYPE_AGREEMENT){ label = _LABEL_RULE; }
		_baseMc = ResourceManager.getInstance().createResource(label, "UserInterface/UI_CommonWindow.swf");  //ベースクリップの生成
		_isoMc = new InStayOutClip(_baseMc, false);                                                           //インアウトクリップの生成
		(parent as DisplayObjectContainer).addChild(_baseMc);
		
		//ボタンマネージャーの登録
		_cbtType = conf.m_cbtType;
		// The shared manager is used as is. A private one must be initialized and enabled before
		// it creates buttons.
		if(_cbtType == 0){
			_buttonManager = ButtonManager.getInstance();
		} else {
			_buttonManager = new ButtonManager();
			_buttonManager.initialize(_cbtType);
			_buttonManager.enable(true);
		}

		//ボタンの生成
		if(conf.m_buttonType == WindowWebViewScreenConfig.BUTTON_TYPE_CLOSE){
			// Every button starts disabled and is enabled by cb_InStayOutOpen once the
			// in-animation reaches its stay state.
			_closeBtn = _buttonManager.createButton(_baseMc.getChildByTree("windowAnimMc.closeBtn"), cbCloseButtonClick);         //「OK」ボタンの生成
			TextControl.setIdText(_baseMc.getChildByTree("windowAnimMc.closeBtn.textMc.textDt"),10,false,true);//テキストボタンの設定
			_closeBtn.enable(false);                                        //ボタンの無効化
			_baseMc.getChildByTree("windowAnimMc.yesBtn").visible = false;  //“はい”ボタンの消去
			_baseMc.getChildByTree("windowAnimMc.noBtn").visible = false;   //“いいえ”ボタンの消去
		} else {
			_yesBtn = _buttonManager.createButton(_baseMc.getChildByTree("windowAnimMc.yesBtn"), cbYesButtonClick);               //「はい」ボタンの生成
			TextControl.setIdText(_baseMc.getChildByTree("windowAnimMc.yesBtn.textMc.textDt"),1,false,true);
			_yesBtn.enable(false);                                          //ボタンの無効化
			_noBtn = _buttonManager.createButton(_baseMc.getChildByTree("windowAnimMc.noBtn"), cbNoButtonClick);                 //「いいえ」ボタンの生成
			TextControl.setIdText(_baseMc.getChildByTree("windowAnimMc.noBtn.textMc.textDt"),2,false,true);
			_noBtn.enable(false);                                           //ボタンの無効化
			_baseMc.getChildByTree("windowAnimMc.closeBtn").visible = false;   //「閉じる」ボタンの消去
		}

		// The browser button is created disabled and invisible; clicking it only opens a URL if
		// setBrowserOpenUrl supplied one.
		if(conf.m_windowType == WindowWebViewScreenConfig.WINDOW_TYPE_WEB){
			_browserBtn = _buttonManager.createButton(_baseMc.getChildByTree("windowAnimMc.browserBtn"), cbBrowserButtonClick);
			TextControl.setIdText(_baseMc.getChildByTree("windowAnimMc.browserBtn.textMc.textDt"),2107,false,true);
			_browserBtn.enable(false);
			_browserBtn.visible(false);
		}

		//ロード失敗メッセージの生成
		_reloadDialogMc = (_baseMc.getChildByTree("windowAnimMc.reloadInfoMc")) as MovieClip;
		_reloadDialogMc.visible = false;
		// The reload button is registered with the same manager, so release can delete it there.
		_reloadBtn = _buttonManager.createButton(_reloadDialogMc.getChildByName("reloadBtn"), cbReloadButtonClick);//「もう一度ロード」ボタンの生成
		TextControl.setIdText(_reloadDialogMc.getChildByTree("reloadBtn.textMc.textDt"),2131,false,true);//テキストボタンの設定
		_reloadBtn.enable(false);                                              //ボタンの無効化
		switch(conf.m_windowType){
			case WindowWebViewScreenConfig.WINDOW_TYPE_AGREEMENT:
				TextControl.setIdText(_baseMc.getChildByTree("windowAnimMc.textMc.textDt"),2095,false,true);
				break;
		}
		
		// GameObject.Find returns null when the scene has no "ScreenAdjust/Main" object, and the
		// AddComponent call then throws.
		GameObject go = GameObject.Find("ScreenAdjust/Main");
		_webViewObject = go.AddComponent<WebViewObject>();                     //WebVewオブジェクトを生成する
		
		_cbCloseFunc = cbCloseFunc;
	}

	/// <summary>
	/// Counts web views across all instances. It changes only in _setVisibleWebView, and only when
	/// visibility actually changes state.
	/// </summary>
	private static int _visibleWebViewCount = 0;
	public static bool visibleWebView(){
		return 0 < _visibleWebViewCount;
	}
	
	//----------------------------------------------------------------------
	//開放処理（親開放）
	public void release()
	{
		//WebViewObjectの開放（処理としては非表示状態を設定）
		if(_webViewObject != null){
			// Hides through _setVisibleWebView so the shared count drops before the component is
			// destroyed.
			_setVisibleWebView(false);
			GameObject.Destroy(_webViewObject);
		}
		_webViewObject = null;
		
		//ボタンマネージャーの開放
		if(_closeBtn != null){ _buttonManager.delButton(_closeBtn,true); }
		_closeBtn = null;
		if(_yesBtn != null){ _buttonManager.delButton(_yesBtn,true); }
		_yesBtn = null;
		if(_noBtn != null){ _buttonManager.delButton(_noBtn,true); }
		_noBtn = null;
		if(_browserBtn != null){_buttonManager.delButton(_browserBtn,true);}
		_browserBtn = null;
		
		//ContainerMCに登録したオブジェクトは取消扱い
		_reloadDialogMc = null;
		if(_reloadBtn != null){ _buttonManager.delButton(_reloadBtn,true); }
		_reloadBtn = null;
		if(_reloadBtn != null){ _buttonManager.delButton(_reloadBtn,true); }
		_reloadBtn = null;
		
		//ベースクリップの開放
		if(_isoMc != null){ _isoMc.release(); }
		_isoMc = null;
		if(_baseMc != null){
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc = null;
		
		// Only a private manager is finalized; the shared singleton stays alive for other screens.
		if(_cbtType != 0){
			_buttonManager.finalize();
			_buttonManager = null;
		}

		//お知らせの復活
		if(_newsEnableController != null){
			_newsEnableController.enableNews(true);
			_newsEnableController = null;
		}
		_conf = null;
	}
	private NewsEnableController _newsEnableController = new NewsEnableController();
	/// <summary>
	/// Starts true so the Yes button is not blocked in non-agreement windows. _open clears it for
	/// agreement windows until a load succeeds.
	/// </summary>
	private bool _bAgreementShowed = true;
	/// <summary>
	/// Blocks repeated reload clicks. It is cleared in _cbLoadURLFinished.
	/// </summary>
	private bool _bNowLoading = false;
	
	//----------------------------------------------------------------------

	public void open(string urlPath){
		_open(urlPath);
	}
	public void openPost(string urlPath, string data){
		_open(urlPath, data);
	}
	/// <summary>
	/// Loads the bundled information page instead of a remote URL, and runs jsSrc (if any) each
	/// time a load finishes.
	/// </summary>
	public void openHTML(string jsSrc){
		
		_newsEnableController.enableNews(false);

		//ベースの切り替え
		MovieClip windowAnimMc = _baseMc.getChildByName("windowAnimMc") as MovieClip;  //script displayの取得
		MovieClip posStartNull = windowAnimMc.getChildByName("posStartNull") as MovieClip;
		MovieClip posEndNull = windowAnimMc.getChildByName("posEndNull") as MovieClip;
		// The frame is in stage units first. For example, windowAnimMc.x 100, posStartNull.x 20
		// and posEndNull.x 520 give x 120 and width 500.
		float screenX = (windowAnimMc.x + posStartNull.x);
		float screenY = (windowAnimMc.y + posStartNull.y);
		float screenWidth = (posEndNull.x - posStartNull.x);
		float screenHeight = (posEndNull.y - posStartNull.y);
		
		MainDriver md = ASutil.GetMainDriver();
		// Converts to screen pixels. With StageScale 1.5 and StagePos.x 40, the values above
		// become x 220 and width 750.
		screenX = screenX * md.StageScale + md.StagePos.x;
		screenY = screenY * md.StageScale + md.StagePos.y;
		screenWidth = screenWidth * md.StageScale;
		screenHeight = screenHeight * md.StageScale;
		
		_webViewObject.Init();
		_webViewObject.SetRect((int)(screenX),(int)(screenY),(int)(screenWidth),(int)(screenHeight));
		// Unlike _open, the view stays hidden until the load callback shows it.
		_setVisibleWebView(false);
		_webViewObject.SetUseExternalBrowser(true);//外部ブラウザ

		// The load result code is ignored here, so the view is shown even when the load failed,
		// and no reload dialog appears.
		_webViewObject.SetLoadURLFinishedCallback( (int e) => {
			if(jsSrc != null){_webViewObject.EvaluateJS(jsSrc);}
			_setVisibleWebView(true);
		});
		
		string url = "file:///android_asset/" + _INGAME_HTML_INFO_PATH; // 特殊URL(jar:file://)対策
		_webViewObject.LoadURL(url);
		
		// Buttons stay disabled until the in-animation finishes.
		_enableButton(false);
		_isoMc.startIn(cb_InStayOutOpen);
	}

	public void showBrowserButton(){
		if(_browserBtn != null){_browserBtn.visible(true);}
	}
	public bool m_bYesSelect{get{return _bYesSelect;}}
	//----------------------------------------------------------------------
	//WebViewObject用処理

	private void _open(string urlPath, string postData = null){

		_newsEnableController.enableNews(false);

		// For agreement windows, this holds the Yes button disabled until _cbLoadURLFinished
		// reports success.
		if(_conf.m_windowType == WindowWebViewScreenConfig.WINDOW_TYPE_AGREEMENT){
			_bAgreementShowed = false;
		}

		//ベースの切り替え
		MovieClip windowAnimMc = _baseMc.getChildByName("windowAnimMc") as MovieClip;  //script displayの取得
		MovieClip posStartNull = windowAnimMc.getChildByName("posStartNull") as MovieClip;
		MovieClip posEndNull = windowAnimMc.getChildByName("posEndNull") as MovieClip;
		float screenX = (windowAnimMc.x + posStartNull.x);
		float screenY = (windowAnimMc.y + posStartNull.y);
		float screenWidth = (posEndNull.x - posStartNull.x);
		float screenHeight = (posEndNull.y - posStartNull.y);
		
		MainDriver md = ASutil.GetMainDriver();
		screenX = screenX * md.StageScale + md.StagePos.x;
		screenY = screenY * md.StageScale + md.StagePos.y;
		screenWidth = screenWidth * md.StageScale;
		screenHeight = screenHeight * md.StageScale;
		
		_webViewObject.Init();
		_webViewObject.SetRect((int)(screenX),(int)(screenY),(int)(screenWidth),(int)(screenHeight));
		// Loads from open and openPost report to _cbLoadURLFinished, which handles success and
		// failure.
		_webViewObject.SetLoadURLFinishedCallback(_cbLoadURLFinished);
		_bNowLoading = true;
		// A non-null postData switches the request from GET to POST.
		if(postData != null){
			_webViewObject.PostURL(urlPath, postData);
		} else {
			_webViewObject.LoadURL(urlPath);
		}
		// Shown at once, before the load finishes. A failed load hides it again.
		_setVisibleWebView(true);
		_enableButton(false);
		_isoMc.startIn(cb_InStayOutOpen);

		// The grand menu is disabled only if it was enabled; bDisabledGrandMenu records this for
		// cbInstayOutClose.
		if (ProcessMain.getInstance().m_grandmenu.isEnable()) {
			ProcessMain.getInstance().m_grandmenu.enable(false);
			bDisabledGrandMenu = true;
		}

	}
	
	//ロード完了処理
	private void _cbLoadURLFinished(int e){
		// 0 is success. Any other code shows the reload dialog: code 2 selects message 2129 and
		// every other code selects 2130.
		if(e == 0)
		{
			if(_conf.m_windowType == WindowWebViewScreenConfig.WINDOW_TYPE_AGREEMENT){
				_bAgreementShowed = true;
				// If the in-animation is still running, the buttons are not enabled here;
				// cb_InStayOutOpen enables them later, and Yes is now allowed because
				// _bAgreementShowed is set.
				if(_isoMc != null && _isoMc.m_bStay){
					_enableButton(true);
				}
			}

			_reloadDialogMc.visible = false;
			_reloadBtn.enable(false);
			
			_setVisibleWebView(true);
		}
		else
		{
			_reloadDialogMc.visible = true;
			_reloadBtn.enable(true);
			
			if(e == 2){
				TextControl.setIdText((_reloadDialogMc.getChildByTree("textMc.textDt")),2129,false,true);
			} else {
				TextControl.setIdText((_reloadDialogMc.getChildByTree("textMc.textDt")),2130,false,true);
			}

			_setVisibleWebView(false);
		}
		// Cleared on both success and failure, so cbReloadButtonClick accepts the next reload.
		_bNowLoading = false;
	}
	
	//----------------------------------------------------------------------
    //ボタンの選択と終了処理
    private void _selectButton(){
        // Buttons are disabled first so a second click cannot start the out-animation again.
        _enableButton(false);                                 //ボタンの消去
		_setVisibleWebView(false);
        _isoMc.startOut(cbInstayOutClose);                    //インアウトクリップの終了処理
    }
    private void _enableButton( bool bEnable )
    {
    	if(_closeBtn != null){ _closeBtn.enable(bEnable); }
		// Yes stays disabled in agreement windows until the page has loaded successfully.
		if(_yesBtn != null){ _yesBtn.enable(bEnable && _bAgreementShowed); }
		if(_noBtn != null){ _noBtn.enable(bEnable); }
		if(_browserBtn != null){_browserBtn.enable(bEnable);}
    }
    
	private void _setVisibleWebView(bool bVisible){
		// The count changes only on a real change of state. For example, two calls with true in a
		// row add 1 only once, provided m_bVisibility reflects the previous SetVisibility.
		if(_webViewObject.m_bVisibility != bVisible){
			_visibleWebViewCount += bVisible ? 1 : -1;
		}
		_webViewObject.SetVisibility(bVisible);
	}
	
	//----------------------------------------------------------------------
	//ボタン処理
	//「OK」ボタン押下時処理
    private void cbCloseButtonClick( ButtonBase btn, AsPoint pos){ _selectButton(); }    
	//「はい」ボタン押下時処理
    private void cbYesButtonClick( ButtonBase btn, AsPoint pos){ _bYesSelect = true; _selectButton(); }
    //「いいえ」ボタン押下時処理
    private void cbNoButtonClick( ButtonBase btn, AsPoint pos){ _selectButton(); }

	//----------------------------------------------------------------------
	//シーケンス処理

    private void cb_InStayOutOpen(InStayOutClip iso)
    {
        // Runs when the in-animation reaches its stay state. This is the normal point at which
        // buttons become clickable.
        _enableButton(true);
    }
    private void cbInstayOutClose(InStayOutClip iso)
    {
    	// Runs after the out-animation. It restores the news display and the grand menu before the
    	// caller's close callback runs.
    	_newsEnableController.enableNews(true);
        if(bDisabledGrandMenu)
            ProcessMain.getInstance().m_grandmenu.enable(true);
        if(_cbCloseFunc != null){ 
            _cbCloseFunc(this); 
        }
    }

	//----------------------------------------------------------------------
	//ブラウザで見るの処理
	private string _browserOpenUrl;
	/// <summary>
	/// Opens the URL in the system browser without closing the window. The click does nothing if no
	/// URL was set.
	/// </summary>
	private void cbBrowserButtonClick( ButtonBase btn, AsPoint pos){
		if(_browserOpenUrl != null){
		     Application.OpenURL(_browserOpenUrl);
		}
	}
	public void setBrowserOpenUrl(string url){ _browserOpenUrl = url; }

	////----------------------------------------------------------------------
	//ロードボタン処理
    private void cbReloadButtonClick( ButtonBase btn, AsPoint pos)
    {
    	// Ignores clicks while a load is in progress. The flag is reset when the reload's finish
    	// callback arrives.
    	if(_bNowLoading){return;}
    	_bNowLoading = true;
    	_webViewObject.Reload();
    }
    
    ////----------------------------------------------------------------------
    private WindowWebViewScreenConfig _conf;
}

/// <summary>
/// Settings read once by the WindowWebViewScreen constructor. Every property defaults to 0: a web
/// window with a Close button and the shared ButtonManager.
/// </summary>
public class WindowWebViewScreenConfig
{
	public const int WINDOW_TYPE_WEB = 0;
	public const int WINDOW_TYPE_AGREEMENT = 1;
	public const int BUTTON_TYPE_CLOSE = 0;
	public const int BUTTON_TYPE_YESNO = 1;
	//ウインドウの種類
	private int _buttonType = WindowWebViewScreenConfig.BUTTON_TYPE_CLOSE;
	/// <summary>
	/// 0 selects the shared ButtonManager. Any other value is passed to a private manager's
	/// initialize.
	/// </summary>
	private int _cbtType = 0;
	private int _windowType = WindowWebViewScreenConfig.WINDOW_TYPE_WEB;

	public int m_buttonType
	{
		get{return _buttonType;}
		set{_buttonType = value;}
	}

	public int m_cbtType
	{
		get{return _cbtType;}
		set{_cbtType = value;}
	}

	public int m_windowType
	{
		get{return _windowType;}
		set{_windowType = value;}
	}
}
