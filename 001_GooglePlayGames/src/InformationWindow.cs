/*
 * Information screen driven as a phase state machine. _step runs a phase's one-time entry method
 * only when the phase actually changes. control() runs the current phase's per-call method and
 * then ticks both lists. open() goes through LOAD (load the swf), INIT (build the UI, fetch page
 * 0), IN (play "in" until "stay"), SELECT (fetch more pages as the list reaches its end), WEBVIEW
 * for a tapped row or banner, and OUT (clear the cache, play "out" until "end") to EXIT, which
 * isEnd reports. Pages come either from the ProfileInformation cache or from a NetTaskInformation
 * request.
 */
using System.Collections;
using pumpkin.display;
using System.Collections.Generic;

/// <summary>
/// インフォメーション画面
/// </summary>
public class InformationWindow : Sprite
{
	/// <summary>
	/// Only YES lets _requestReceive read the cache; NO and CLEAR both fetch from the network here.
	/// </summary>
	public enum CACHE_USE {
		YES = 0,
		NO,
		CLEAR,	// 一度だけキャッシュを使わずに開く
	}

	const int REQUEST_WAIT_TIME = 10;
	const int PHASE_NONE = 0;
	const int PHASE_LOAD = 1;
	const int PHASE_INIT = 2;
	const int PHASE_IN  = 3;
	const int PHASE_SELECT = 4;
	const int PHASE_WEBVIEW = 5;
	/// <summary>
	/// RECEIVE waits for the network callback, which then steps to _nextPhase.
	/// </summary>
	const int PHASE_RECEIVE = 10;
	const int PHASE_OUT = 99;
	const int PHASE_EXIT = 100;

	CACHE_USE _cacheUse;
	int _phase = PHASE_NONE;
	/// <summary>
	/// Phase to enter once a network page arrives, set by _requestReceive.
	/// </summary>
	int _nextPhase;
	DisplayObjectContainer	_parent;
	MovieClip				_baseMc;
	Sprite					_windowLayer;

	InformationList				_informationList;
	InformationBannerList		_bannerList;
	WindowWebViewScreen _webViewWindow = null;
	ButtonBase				_closeButton;

	ArrayList _aInformation;
	int _pageNumMax;
	/// <summary>
	/// Number of pages received so far, which is also the index of the next page to request.
	/// </summary>
	int _pageNum;

	bool _bInit;
	int _infoId;
	string _webViewParam;
	/// <summary>
	/// True when _webViewParam is a banner URL, false when it is an entry's detail HTML.
	/// </summary>
	bool _bURL;

	NewsEnableController _newsController;
	AndroidBackKey _backkey;

	public InformationWindow(DisplayObjectContainer parent, CACHE_USE cacheUse) {
		this._parent = parent;
		this._parent.addChild( this );
		this._cacheUse = cacheUse;
		this._aInformation = new ArrayList();
		this._newsController = new NewsEnableController();
	}

	public bool isEnd {
		get { return _phase == PHASE_EXIT;}
	}

	public static ArrayList getRegistFileNameArray() {
		ArrayList array = new ArrayList();
		// Index 0 is the swf from which this window, the list and the list items create their
		// clips; each call returns a new ArrayList.
		array.AddRange( new ArrayList(new string[] { "information/Information.swf" }) );		
		return array;	
	}

	/// <summary>
	/// Every step checks for null, so release works even if _setup never ran. The close button is
	/// removed from ButtonManager before it is released.
	/// </summary>
	public void release() {
		if( _backkey != null ) {
			_backkey.release();
		}
		_backkey = null ;
		if( _informationList != null ) {
			_informationList.release();
			_informationList = null;
		}
		if( _bannerList != null ) {
			_bannerList.release();
			_bannerList = null;
		}
		if( _webViewWindow != null ) {
			_webViewWindow.release();
			_webViewWindow = null;
		}
		if( _closeButton != null ) {
			ButtonManager.getInstance().delButton( _closeButton, true );
			_closeButton.release();
			_closeButton = null;
		}
		_aInformation = null;
		if( this._windowLayer != null ) {
			if(this._windowLayer.parent != null) {
				this._windowLayer.parent.removeChild( this._windowLayer );
			}
			this._windowLayer = null;
		}
		if( this._parent != null ) {
			this._parent.removeChild( this );
		}
		this._parent = null;

		if( this._baseMc != null ) {
			if( this._baseMc.parent != null ) {
				this._baseMc.parent.removeChild( this._baseMc );
			}
			this._baseMc = null;
		}
	}

	public void open() {
		this._newsController.enableNews( false );
		_step( PHASE_LOAD );
	}

	private void _step( int phase ) {
		// Entering the current phase again does nothing. A cached page loaded during SELECT
		// therefore does not rerun _stepSelect, while a network page goes through RECEIVE and
		// back, which does.
		if( _phase != phase ) {
			_phase = phase;
			switch( phase ) {
			case PHASE_LOAD: _stepLoad(); break;
			case PHASE_INIT: _stepInit(); break;
			case PHASE_IN: _stepIn(); break;
			case PHASE_SELECT: _stepSelect(); break;
			case PHASE_WEBVIEW: _stepWebView(); break;
			case PHASE_RECEIVE: _stepReceive(); break;
			case PHASE_OUT: _stepOut(); break;
			}
		}
	}

	public void control() {
		switch( _phase ) {
			case PHASE_LOAD: _controlLoad(); break;
			case PHASE_INIT: _controlInit(); break;
			case PHASE_IN: _controlIn(); break;
			case PHASE_SELECT: _controlSelect(); break;
			case PHASE_WEBVIEW: _controlWebView(); break;
			case PHASE_RECEIVE: _controlRecieve(); break;
			case PHASE_OUT: _controlOut(); break;
		}
		if( _informationList != null ) {
			_informationList.control();
		}
		if( _bannerList != null ) {
			_bannerList.control();
		}
	}

	private void _stepLoad() {
		ResourceManager.getInstance().loadArray( getRegistFileNameArray() );
	}

	private void _controlLoad() {
		
		if( ResourceManager.getInstance().isLoaded() ) {
			_step( PHASE_INIT );
		}
	}
	
	private void _stepInit() {
		_setup();
		_setEnable( false );
		_pageNum = 0;
		// Page 0 is fetched before the "in" animation: from the cache the window steps straight to
		// IN, otherwise it goes there through RECEIVE.
		_requestReceive( PHASE_IN );
	}
	private void _controlInit() {
	}

	private void _stepIn() {
		ZnUtils.playLabel( _baseMc, "in" );
	}

	private void _controlIn() {
		if( AScomp.currentFrameLabel(_baseMc) == "stay" ) {
			_step( PHASE_SELECT );
		}
	}

	private void _stepSelect() {
		_setEnable( true );
	}

	private void _controlSelect() {
		// Paging stops once _pageNum reaches the server's page count. With numBridgeInfoPages 3,
		// pages 0, 1 and 2 are fetched, and then _pageNum 3 ends the requests.
		if( ProfileSystem.getInstance().m_profileInformation.m_pageNumMax <= _pageNum ) {
			;
		} else {
			if( _informationList.isRequest() == true ) {
				_requestReceive( PHASE_SELECT );
			}
		}
	}

	private void _stepWebView() {
		_setEnable( false );
		if( _bURL ) {
			_webViewWindow.open( this._webViewParam );
		}else {
			// Appends a JavaScript snippet that inserts a stylesheet rule giving the body a black
			// background. The browser button then points at m_webinfoUrl plus "/" and the entry
			// id.
			string css = ";var style = document.getElementsByTagName('head')[0].appendChild(document.createElement('style'));style.type = 'text/css';style.sheet.insertRule('body { background-color: #000; }', style.sheet.cssRules.length);";
			_webViewWindow.openHTML( this._webViewParam + css );
			_webViewWindow.setBrowserOpenUrl( ProfileSystem.getInstance().m_webinfoUrl + "/" + _infoId );
		}
	}

	private void _controlWebView() {

	}

	private void _cbCloseWebView( WindowWebViewScreen wnd ){
		// Returning to SELECT re-enables the list, the banners and the close button.
		_step( PHASE_SELECT );
	}
	
	private void _stepReceive() {
		NetMediator.getInstance().request( new NetTaskInformation( _cbNetTaskInformationList, _pageNum ) );
	}

	private void _controlRecieve() {
	}

	private void _cbNetTaskInformationList( NetResult res ) {
		ProfileInformation profile = ProfileSystem.getInstance().m_profileInformation;
		ArrayList aInfomationList = res.data["aBridgeInfomation"] as ArrayList;
		ArrayList aBannerList = res.data["aBannerInfo"] as ArrayList;
		// From here on, the list used is whatever cacheInformation returns.
		aInfomationList = profile.cacheInformation( aInfomationList );
		// Banners arrive only with page 0; if that list is missing, the previous banner cache is
		// kept.
		if( _pageNum == 0 ) {
			if( aBannerList != null ) {
				profile.m_aBannerCache = aBannerList;
			}
		}
        ProfileSystem.getInstance().m_profileInformation.setRequest();
		ArrayList aCreate = _createInformationData( aInfomationList );
		// 保存
		_aInformation.AddRange( aCreate );
		// 生成
		_informationList.setItem( aCreate );
		if( _pageNum == 0 ) {
			if( aBannerList != null ) {
				_bannerList.setBanner( aBannerList );
			}
		}
		profile.m_pageNumMax = AScomp.toInt( res.data["numBridgeInfoPages"] );
		// Advances after the page is used, so the next request asks for the following page.
		_pageNum++;
		_step( _nextPhase );
	}

	private void _stepOut() {
		_setEnable( false );
		// Because the cache is cleared here, the next window opened with CACHE_USE.YES fetches
		// from the network again.
		ProfileSystem.getInstance().m_profileInformation.clearCache();
		ZnUtils.playLabel( _baseMc, "out" );
	}

	private void _controlOut() {
		if( AScomp.currentFrameLabel(_baseMc)  == "end" ) {
			// Restores the news display that open() switched off.
			this._newsController.enableNews( true );
			_step( PHASE_EXIT );
		}
	}

	private void _setEnable(bool bEnable) {
		// Needs _setup to have built all three controls first.
		_closeButton.enable(bEnable);
		_informationList.enable( bEnable );
		_bannerList.enable( bEnable );
	}
	
	private void _setup() {
		_baseMc = ResourceManager.getInstance().createResource("InformationWinMc", (string)getRegistFileNameArray()[0]);
		_parent.addChild( _baseMc );

		TextControl.setIdText( _baseMc.getChildByTree( "TitleBarMc.titleMc.textDt" ), 1888 );
		// リスト制御開始
		this._informationList = new InformationList( _baseMc.getChildByName( "InformationListMc" ), new ScrollViewBase.CallbackFunc( this._touchInformation ) );
		// バナーリスト
		this._bannerList = new InformationBannerList( _baseMc.getChildByTree( "InformationListMc.BannerFrameMc" ), new ScrollViewBase.CallbackFunc( this._touchBanner ) );
		this._bannerList.enable( false );
		// WebViewウィンドウ作成
		this._windowLayer = new Sprite();
		_parent.addChild( _windowLayer );
		_webViewWindow = new WindowWebViewScreen( _windowLayer, _cbCloseWebView );
		_webViewWindow.showBrowserButton();
		//閉じるボタン設定
		TextControl.setIdText( _baseMc.getChildByTree( "TitleBarMc.CloseBtn.TextMc.textDt" ), 10 );
		_closeButton = new ButtonBase(_baseMc.getChildByTree( "TitleBarMc.CloseBtn" ), _cbClose);
		ButtonManager.getInstance().addButton( _closeButton, 0 );
		this._backkey = new AndroidBackKey( this );
		// The hardware back key works through the close button.
		this._backkey.addBackKeyButton( this._closeButton );
	}

	ArrayList _createInformationData( ArrayList aInformation ){
		ArrayList ret = new ArrayList();
		foreach( Hashtable info in aInformation ) {
			InformationData data = new InformationData( info );
			ret.Add( data );
		}
		return ret;
	}

	void _requestReceive( int nextPhase ){
		// バッジ消しとく
		ProfileSystem.m_profileUser.m_informationUnreadCount = 0;
		// The cache path loads the page at once, advances _pageNum and steps immediately. The
		// network path disables input and stores the phase to enter when the reply arrives.
		if( _cacheUse == CACHE_USE.YES && this._isInformationCached() ) {
			this._receiveInformationFromCache();
			this._pageNum++;
			this._step( nextPhase );
		}else {
			this._setEnable( false );
			_nextPhase = nextPhase;
			_step( PHASE_RECEIVE );
		}
	}

	private void _receiveInformationFromCache(){
		// ネットワークリクエスト無しで始める
		ProfileInformation profile = ProfileSystem.getInstance().m_profileInformation;
		ArrayList cache = profile.getInformarionCache( _pageNum );
		if( _pageNum == 0 ) {
			ArrayList banner = profile.m_aBannerCache;
			_bannerList.setBanner( banner );
		}
		ArrayList aCreate = this._createInformationData( cache );
		// 保存
		_aInformation.AddRange( aCreate );
		// 生成
		this._informationList.setItem( aCreate );
	}

	private bool _isInformationCached(){
		ProfileInformation profile = ProfileSystem.getInstance().m_profileInformation;
		ArrayList cache = profile.getInformarionCache( _pageNum );
		if( cache == null ) {
			return false;
		}
		// Page 0 counts as cached only if the banner cache is also present, since that page also
		// fills the banner carousel.
		if( _pageNum == 0 && ( ( profile.m_aBannerCache == null ) ) ) {
			return false;
		}
		return true;
	}

	private void _touchInformation( ScrollViewItemBase item ) {
		InformationListItem informationItem = item as InformationListItem;
		if( informationItem != null ) {
			informationItem.touchEnd();
			_infoId = informationItem.m_information.m_id;
			this._webViewParam = informationItem.m_information.m_detail;
			_bURL = false;
			_setEnable( false );
			_step( PHASE_WEBVIEW );
		}
	}
	
	private void _touchBanner( ScrollViewItemBase item ) {
		InformationBannerListItem bannerItem = item as InformationBannerListItem;
		if( bannerItem != null ) {
			// Banners with an empty URL are ignored.
			if( bannerItem.m_url.Length > 0 ) {
				this._webViewParam = bannerItem.m_url;
				_bURL = true;
				_setEnable( false );
				_step( PHASE_WEBVIEW );
			}
		}
	}

	private void _cbClose( ButtonBase button, AsPoint pt ) {
		_step( PHASE_OUT );
	}

	protected bool _cbCancel() {
		// Acts only while browsing with the close button enabled, and returns whether it handled
		// the cancel.
		if( (_phase == PHASE_SELECT) && (_closeButton.isEnable()) ) {
			_cbClose( null, null );
			return true;
		}
		return false;
	}
}
