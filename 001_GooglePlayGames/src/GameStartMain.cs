/*
 * Drives the title screen as a phase state machine. The owner calls control() every frame, which
 * runs the handler for the current phase and then ticks any open dialog; _Step switches phase and
 * runs that phase's one-time entry handler. Loading builds the title clip and its buttons, then
 * the title animation plays and can be tapped to skip ahead, unless resuming. The select phase
 * enables the buttons, which branch into the terms screen, the contact screen, a takeover chain of
 * web view plus three network requests, cache clearing, external links and sign-in toggling.
 * Starting the game stores a select value and plays the out animation until m_bExit turns true.
 */
using pumpkin.display;		// DisplayObjectContainer
using pumpkin.events;		// MouseEvent
using pumpkin.geom;			// Point
using pumpkin.swf;			// MovieClip
using pumpkin.text;			// TextFormat
using System.Collections;	// Hashtable
using System.Collections.Generic;	// List

/// <summary>
/// ゲームスタートメイン
/// </summary>
public class GameStartMain : Sprite
{
	// 処理フェーズ
	public const int		SELECT_PHASE_NONE			  = 0;		// 未選択
	/// <summary>
	/// These values are reported through m_selectPhase. This class only ever sets
	/// SELECT_PHASE_GAMESTART; SELECT_PHASE_NONE is simply the field's initial value.
	/// </summary>
	public const int		SELECT_PHASE_GAMESTART		  = 1;		// ゲーム開始
	public const int		SELECT_PHASE_MINIGAME		  = 2;		// ミニゲーム

	/// <summary>
	/// Phase ids used by _Step and control(); their values only need to differ from one another.
	/// _phase starts at 0, which equals _PHASE_NONE, and no handler reacts to that value.
	/// </summary>
	private const int									 _PHASE_NONE					 = 0;						// 初期化完了待ち
	private const int								   	 _PHASE_LOADING					 = 1;						// タイトルアニメロード
	private const int									 _PHASE_TITLE					 = 2;						// タイトルアニメ実行中
	private const int									 _PHASE_TITLE_SKIP				 = 4;						// タイトルスキップ中
	private const int								   	 _PHASE_SELECT					 = 5;						// メニュー項目選択
	private const int									 _PHASE_AGREEMENT				 = 10;						// 利用規約画面
	private const int						   		     _PHASE_WEBVIEW_BACKUP			 = 20;						// 引き継ぎ WebView
	private const int						   		     _PHASE_BACKUP_PRELOGIN			 = 21;						// 引き継ぎ 事前ログイン
	private const int						   		     _PHASE_BACKUP_SESSION_CREATE	 = 22;						// 引き継ぎ セッション作成
	private const int						   		     _PHASE_BACKUP_SESSION_UPDATE	 = 23;						// 引き継ぎ セッション更新
	private const int						   		     _PHASE_BACKUP_RESULT			 = 24;						// 引き継ぎ 結果
	private const int							   		 _PHASE_CONTACT					 = 30;						// お問い合わせ
	private const int									 _PHASE_OUT						 = 99;						// アウトアニメ
	private const int									 _PHASE_EXIT					 = 100;						// 終了

	// Googleログインアイコン
	private const	string		_LABEL_GOOGLE_LOGON			  = "on";									// ログオン時のラベル
	/// <summary>
	/// Frame labels of the sign-in icon clip, picked from SocialWrapper.isAuthenticated whenever
	/// the icon is refreshed.
	/// </summary>
	private const	string		_LABEL_GOOGLE_LOGOFF		  = "off";									// ログオフ時のラベル

	// 処理フェーズ
	private int						_phase;										// 処理フェーズ
	/// <summary>
	/// Set only by _setGameStart, just before the out animation starts.
	/// </summary>
	private int						_selectPhase;								// 処理分岐用フェーズ

	/// <summary>
	/// When true, loading jumps straight to the select phase and the title animation never plays.
	/// </summary>
	private bool					_bResume;									// 再開か

	// 表示
	private MovieClip				_titleMc;									// タイトル画面

	/// <summary>
	/// Target label captured by _cbSkipTitle and consumed by _ControlTitleSkip, which resets it to
	/// empty so it is not replayed.
	/// </summary>
	protected string				_skipLabel					  = string.Empty;	// スキップ用ラベル

	/// <summary>
	/// Full-screen tap target that exists only while the title animation can be skipped; it is
	/// created in _StepTitle and removed in _ControlTitle.
	/// </summary>
	protected ButtonWall			_buttonSkip;				// スキップ用
	private ButtonBase				_gameStartBtn;				// ゲームスタート
	/// <summary>
	/// Every button in this list is enabled or disabled together by _setButtonEnable and deleted
	/// from ButtonManager in release.
	/// </summary>
	private List< ButtonBase >		_aButton;					// リスト化していないボタン達
	/// <summary>
	/// Kept apart from _aButton because its icon label is changed after each sign-in or sign-out.
	/// </summary>
	private	ButtonBase				_googleBtn = null;			// Google接続ボタン

	/// <summary>
	/// Created once in _ControlLoading and reopened for each takeover attempt; its close callback
	/// starts the network chain.
	/// </summary>
	private WindowWebViewScreen		_webViewWindow = null;
	/// <summary>
	/// Shared by the takeover result message and the sign-in failure message; each close callback
	/// releases it and sets it to null.
	/// </summary>
	private WindowYesNoWindow		_confirmWnd;

	private AgreementView			_agreementView = null;
	private ContactView			   	_contactView = null;

	/// <summary>
	/// Makes sure the logo loop starts only once, even though the select phase is re-entered from
	/// the other screens.
	/// </summary>
	private bool						_bTitleAnmRun = false;				// タイトルロゴアニメ実行フラグ

	/// <summary>
	/// Static, so it applies to every instance; when false, _StepTitle creates no skip button and
	/// the title always plays through.
	/// </summary>
	private static bool					_SKIP_ENABLE				 = true;	// スキップ可能？
	
	// 表示
	private WindowYesNoWindow			_cacheClearWindow;
	/// <summary>
	/// Shown only after the cache has been cleared. control() ticks both cache windows while they
	/// are non-null.
	/// </summary>
	private WindowYesNoWindow			_cacheClearExecutedWindow;

	/// <summary>
	/// 終了
	/// </summary>
	public bool m_bExit {
		// Becomes true only after _ControlOut sees the "end" label of the out animation.
		get { return ( _phase == _PHASE_EXIT );	}
	}

	/// <summary>
	/// 選択による、動作分岐値
	/// </summary>
	public int m_selectPhase {
		get { return _selectPhase; }
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public GameStartMain( bool bResume )
	{
		_aButton		= new List< ButtonBase >();
		_bResume		= bResume;

		// デバイス状態は最初見せない
		ProcessMain.getInstance().visibleDeviceStatus(false);
		ProcessMain.getInstance().firstPreload();
		// Because _phase starts at 0, this call does not get skipped by the equality check in _Step.
		_Step( _PHASE_LOADING );
	}

	/// <summary>
	/// 解放
	/// </summary>
	public void release()
	{
		// Deletes the buttons from ButtonManager, releases the dialogs and sub-views, then
		// detaches the title clip and this sprite; each released field is set to null.
		if( _gameStartBtn != null )
		{
			ButtonManager.getInstance().delButton(_gameStartBtn,true);
		}
		_gameStartBtn = null;

		if( _cacheClearWindow != null )
		{
			_cacheClearWindow.release();
		}
		_cacheClearWindow = null;

		if( _cacheClearExecutedWindow != null )
		{
			_cacheClearExecutedWindow.release();
		}
		_cacheClearExecutedWindow = null;

		foreach( ButtonBase btn in _aButton )
		{
			ButtonManager.getInstance().delButton( btn,true );
		}
		_aButton.Clear();

		if( _googleBtn != null ) {
			ButtonManager.getInstance().delButton(_googleBtn,true);
			_googleBtn = null;
		}

		if( _agreementView != null ) {
			_agreementView.release();
		}
		_agreementView = null;

		if( _contactView != null ) {
			_contactView.release();
		}
		_contactView = null;

		if( _webViewWindow != null ) {
			_webViewWindow.release();
			_webViewWindow = null;
		}
		if( _confirmWnd != null ) {
			_confirmWnd.release();
			_confirmWnd = null;
		}

		if( _titleMc != null && _titleMc.parent != null){
			_titleMc.parent.removeChild( _titleMc );
		}

		if( parent != null ){
			parent.removeChild( this );
		}
	}

	/// <summary>
	/// フェーズステップ
	/// </summary>
	public void _Step( int phase )
	{
		// A request for the current phase is ignored, so entry handlers run only when the phase
		// actually changes. _phase is updated before the handler runs, so a _Step call made from
		// inside it sees the new phase.
		if( _phase != phase ){
			_phase = phase;

			switch( phase ){
			case _PHASE_LOADING:  	_StepLoading();  	break;
			case _PHASE_TITLE:  	_StepTitle();  		break;
			case _PHASE_TITLE_SKIP: _StepTitleSkip();	break;
			case _PHASE_SELECT:		_StepSelect();		break;

			case _PHASE_WEBVIEW_BACKUP:			 _StepWebViewBackup();		break;
			case _PHASE_BACKUP_PRELOGIN:		 _StepBackupPreLogin();		break;
			case _PHASE_BACKUP_SESSION_CREATE:	 _StepBackupSessionCreate();break;
			case _PHASE_BACKUP_SESSION_UPDATE:	 _StepBackupSessionUpdate();break;
			case _PHASE_BACKUP_RESULT:			 _StepBackupResult();		break;

			case _PHASE_AGREEMENT:	_StepAgreement();	break;
			case _PHASE_CONTACT:	_StepContact();		break;
			case _PHASE_OUT:		_StepOut();	break;
			case _PHASE_EXIT:		_StepExit();	break;
			}
		}
	}

	/// <summary>
	/// 処理呼び出し
	/// </summary>
	public void control()
	{
		// Handlers for phases that only wait on a callback are empty; those phases move on when
		// the callback calls _Step.
		switch( _phase ){
		case _PHASE_LOADING:		_ControlLoading();			break;
		case _PHASE_TITLE:			_ControlTitle();			break;
		case _PHASE_TITLE_SKIP:		_ControlTitleSkip();		break;
		case _PHASE_SELECT:			_ControlSelect();			break;

		case _PHASE_WEBVIEW_BACKUP:			 _ControlWebViewBackup();		break;
		case _PHASE_BACKUP_PRELOGIN:		 _ControlBackupPreLogin();		break;
		case _PHASE_BACKUP_SESSION_CREATE:	 _ControlBackupSessionCreate();	break;
		case _PHASE_BACKUP_SESSION_UPDATE:	 _ControlBackupSessionUpdate();	break;
		case _PHASE_BACKUP_RESULT:			 _ControlBackupResult();		break;

		case _PHASE_AGREEMENT:		_ControlAgreement();		break;
		case _PHASE_CONTACT:		_ControlContact();			break;
		case _PHASE_OUT:			_ControlOut();				break;
		case _PHASE_EXIT:			_ControlExit();				break;
		}
		// Dialogs are ticked after the phase handler and whatever the phase is, so they keep
		// running while a phase waits for their close callbacks.
		if( _confirmWnd != null ) {
			_confirmWnd.control();
		}
		if ( _cacheClearWindow != null ) {
			_cacheClearWindow.control();
		}

		if ( _cacheClearExecutedWindow != null ) {
			_cacheClearExecutedWindow.control();
		}
	}

	/// <summary>
	/// ロード処理
	/// </summary>
	private void _StepLoading()
	{
		// Starts the load that _ControlLoading polls through isLoaded.
		ResourceManager.getInstance().load("Title/Title.swf");

		// サウンドロード
		AsSoundManager.getInstance().loadBgmResource(0);	// タイトル
		AsSoundManager.getInstance().loadBgmResource(0);	// タイトル(meのパターンもインクルード)
	}
	private void _ControlLoading()
	{
		// Polled every frame. Once the load finishes, it builds the whole title screen in one pass
		// and leaves the phase, so this body runs only once.
		if( ResourceManager.getInstance().isLoaded() ){
			// タイトル生成
			_titleMc = ResourceManager.getInstance().createResource( "titleMc" , "Title/Title.swf" );
			_titleMc.x = 512;
			_titleMc.y = 288;
			addChild( _titleMc );

			(_titleMc.getChildByTree("logoSetMc.titleMc.titleLight") as DisplayObject).setMask(_titleMc.getChildByTree("logoSetMc.titleMc.maskMc") as DisplayObject );
			// The version text is a message prefix followed by the client version.
			TextControl.setText(_titleMc.getChildByTree("versionMc.textDt"), MessageManager.getInstance().getMessage(2091) + BundleVersion.getClientVersion());

			MovieClip otherMc = _titleMc.getChildByName("btnOtherMc") as MovieClip;

			// ボタン設定
			_gameStartBtn = ButtonManager.getInstance().createButton(
																_titleMc.getChildByName("playBtn") as MovieClip,
																_cbGameStartButton );
			ButtonManager.getInstance().addButton(_gameStartBtn, 0, false );

			_webViewWindow = new WindowWebViewScreen( this, _cbCloseWebView );

			// IDは新規ユーザー時は存在しないので、ここで参照しない
			string id = "";

			(otherMc.getChildByTree("takeOverBtn") as DisplayObject).visible = ProfileSystem.m_profileUser.m_bNewGame;

			// Only a new-game profile gets the wired takeover button and the "first" layout. Other
			// profiles get the "after" layout, plus the inquiry id text when that id is non-zero;
			// for example, id 42 shows the prefix message followed by "42".
			if( ProfileSystem.m_profileUser.m_bNewGame ) {
				_aButton.Add( ButtonManager.getInstance().createButton( otherMc.getChildByTree("takeOverBtn") as MovieClip	, _cbBackupButton ) );
				otherMc.StopLabel("first");
			}
			else {
				otherMc.StopLabel("after");
				if( ProfileSystem.getInstance().m_inquiryId != 0 ) {
					id		= MessageManager.getInstance().getMessage( 2092 ) + ProfileSystem.getInstance().m_inquiryId.ToString();
				}
			}

			// For a new user, or an id of 0, this sets empty text.
			TextControl.setText( otherMc.getChildByTree("idTextMc.textDt"), id );

	        _aButton.Add(ButtonManager.getInstance().createButton( otherMc.getChildByTree("clearCacheBtn") as MovieClip, _cbCleanCache));
			_aButton.Add(ButtonManager.getInstance().createButton( otherMc.getChildByTree("inquiryBtn") as MovieClip, 		_cbInquiry ) );
			_aButton.Add(ButtonManager.getInstance().createButton( otherMc.getChildByTree("linkPortalBtn") as MovieClip, 	_cbPortal ) );
			_aButton.Add(ButtonManager.getInstance().createButton( otherMc.getChildByTree("eIconBtn") as MovieClip,	_cbEIcon ));

			MovieClip googleMc = otherMc.getChildByTree("googlePlayBtn") as MovieClip;
			// The icon starts at the label that matches the current sign-in state.
			googleMc.getChildByName("googlePlayIconMc").StopLabel( SocialWrapper.getInstance().isAuthenticated ? _LABEL_GOOGLE_LOGON : _LABEL_GOOGLE_LOGOFF );
			_googleBtn = new ButtonBase( googleMc, _cbGoogle );
			ButtonManager.getInstance().addButton( _googleBtn, 0, false );

			// All buttons start disabled and only _StepSelect enables them, so none of them reacts
			// during the title animation.
			_setButtonEnable( false );

			if ( _bResume )
			{
				_Step( _PHASE_SELECT );
			}
			else {
				_Step( _PHASE_TITLE );
			}
		}
	}

	/// <summary>
	/// タイトルアニメ処理
	/// </summary>
	private void _StepTitle()
	{
		// Setup runs only while the clip sits at its "stop" label. When the skip phase returns
		// here, the clip has just been sent to another label, so the running animation and the
		// existing skip button are left as they are.
		if( _titleMc.currentFrameLabel() == "stop" ){
			ProcessMain.getInstance().fadeIn( 0 );

			_titleMc.playLabel("in" );

			// 起動時の演出は全てスキップ可能
			if ( _SKIP_ENABLE )
			{
				_buttonSkip = new ButtonWall( _cbSkipTitle );
				_buttonSkip.m_bSe = false;
				ButtonManager.getInstance().addButton(_buttonSkip, 0, false );
				ButtonManager.getInstance().enable( true );
				_buttonSkip.enable( true );
			}
		}
	}

	/// <summary>
	/// タイトルアニメ中の処理
	/// </summary>
	private void _ControlTitle()
	{
		// Waits for the "stay" label with no fade running, then deletes and releases the skip
		// button before selection starts.
		if( _titleMc.currentFrameLabel() == "stay" && ProcessMain.getInstance().isFadeStop()){
			if ( _buttonSkip != null )
			{
				ButtonManager.getInstance().delButton( _buttonSkip , true );
				_buttonSkip.release();
				_buttonSkip = null;
			}
			_Step( _PHASE_SELECT );
		}
	}

	/// <summary>
	/// タイトルのスキップ
	/// </summary>
	private void _cbSkipTitle( ButtonBase btn , AsPoint pt )
	{
		// 待機中ボタン以外反応させない
		if ( _phase != _PHASE_TITLE )
		{
			// The skip button stays registered during the skip phase, so taps made then are
			// ignored here.
			return;
		}

		// フェードが行われてる場合は実行できない
		if ( !ProcessMain.getInstance().isFadeStop() )
		{
			return;
		}

		// A label counts as reached within two frames of it, so a tap made that close to a label
		// skips to the label after it.
		int current = _titleMc.currentFrame;
		int stay = 0;

		// "stay"ラベルを探査
		foreach ( FrameLabel label in _titleMc.currentLabels )
		{
			if ( label.name == "stay" )
			{
				stay = label.frame;
				break;
			}
		}

		// 行き過ぎた時は実行できない
		if ( ( current + 2 ) >= stay )
		{
			// If no "stay" label exists, stay remains 0 and every tap returns here. The same
			// happens within two frames of "stay", where there is nothing left to skip.
			return;
		}

		string nowLabel = "";

		// たとえば、in->stay間にin2->in3->in4というラベルが設定してあったら
		// in、in2、in3それぞれの区間で実行された時に、対応したラベルへ移動する、ということ
		for ( int i = 0; i < _titleMc.currentLabels.Length; ++i )
		{
			FrameLabel label = _titleMc.currentLabels[i];
			nowLabel = label.name;
			// Trace with labels in@1, logo1Stay@30, logo2Stay@60, stay@90 and current frame 40:
			// 40<-1 is false, 40<28 is false, 40<58 is true, so nowLabel ends as logo2Stay, the
			// next label ahead.
			if ( current < ( label.frame - 2 ) )
			{
				break;
			}
		}

		// これらのラベルのみ検証する
		// ラベルを複数個設定している場合、ここにも追加する必要がある
		if ( nowLabel == "logo1Stay" || nowLabel == "logo2Stay" || nowLabel == "stay" )
		{
			// A jump to "logo1Stay" or "logo2Stay" is played on the next frame, because the fade
			// is already idle. A jump to "stay" happens under a black fade-out followed by a
			// fade-in.
			_skipLabel = nowLabel;
			_Step( _PHASE_TITLE_SKIP );
		}
	}

	/// <summary>
	/// タイトルのスキップ処理
	/// </summary>
	private void _StepTitleSkip()
	{
		// 黒フェード
		if ( _skipLabel == "stay" )
		{
			ProcessMain.getInstance().fadeOut( 2 , Fade.FadeType.Black );
		}
	}

	/// <summary>
	/// タイトルのスキップ実行中処理
	/// </summary>
	private void _ControlTitleSkip()
	{
		// フェード終了
		if ( ProcessMain.getInstance().isFadeStop() )
		{
			// Runs once the fade has stopped, then returns to the title phase, where _ControlTitle
			// waits for "stay".
			if ( _skipLabel == "stay" )
			{
				ProcessMain.getInstance().fadeIn( 2 );
			}
			if ( _skipLabel != string.Empty )
			{
				_titleMc.playLabel( _skipLabel );
				_skipLabel = string.Empty;
			}
			_Step( _PHASE_TITLE );
		}
	}

	/// <summary>
	/// 項目の選択
	/// </summary>
	private void _StepSelect()
	{
		// Fades in only while a fade is showing, since this phase is entered both from the title
		// and from the other screens.
		if ( ProcessMain.getInstance().isFadeShow() )
		{
			ProcessMain.getInstance().fadeIn( Config.DEFAULT_FADE_FRAME );
		}

		// デバイス状態表示
		ProcessMain.getInstance().visibleDeviceStatus(true);

		// BGM
		AsSoundManager.getInstance().playBgm(0, 1000);

		// タイトルを停止
		_titleMc.StopLabel( "stay" );
		if ( !_bTitleAnmRun )
		{
			( _titleMc.getChildByTree("logoSetMc.titleMc") as MovieClip ).playLabel("roop");
			( _titleMc.getChildByTree("logoSetMc.titleSabMc") as MovieClip ).playLabel("in");
			_bTitleAnmRun = true;
		}

		// ボタン
		_setButtonEnable(true);
	}
	private void _ControlSelect()
	{
	}

	/// <summary>
	/// WebView処理
	/// </summary>
	private void _StepWebViewBackup()
	{
		// Buttons stay disabled through the whole takeover chain, until the result dialog leads
		// either back to select or to game start.
		_setButtonEnable(false);
		_webViewWindow.open( ProfileSystem.getInstance().m_backupUrl );
	}
	private void _ControlWebViewBackup()
	{
	}

	/// <summary>
	/// WebView解放通知
	/// </summary>
	private void _cbCloseWebView( WindowWebViewScreen wnd )
	{
		// Closing the web view always continues the chain. The outcome is decided later from the
		// profile, not from how the view was closed.
		_Step( _PHASE_BACKUP_PRELOGIN );
	}

	/// <summary>
	/// 引き継ぎ事前ログイン
	/// </summary>
	private void _StepBackupPreLogin()
	{
		// Each request's callback moves on whatever the NetResult, giving a fixed order: prelogin,
		// session create, session update, result.
		NetMediator.getInstance().request( new NetTaskPrelogin( _cbRecievePrelogin ) );
	}
	private void _ControlBackupPreLogin()
	{
	}
	private void _cbRecievePrelogin( NetResult res )
	{
		_Step( _PHASE_BACKUP_SESSION_CREATE );
	}

	/// <summary>
	/// 引き継ぎセッション再作成
	/// </summary>
	private void _StepBackupSessionCreate()
	{
		NetMediator.getInstance().request( new NetTaskNativeSessionCreate( _cbRecieveSessionCreate ) );
	}
	private void _ControlBackupSessionCreate()
	{
	}
	private void _cbRecieveSessionCreate( NetResult res )
	{
		_Step( _PHASE_BACKUP_SESSION_UPDATE );
	}

	/// <summary>
	/// 引き継ぎセッション更新
	/// </summary>
	private void _StepBackupSessionUpdate()
	{
		NetMediator.getInstance().request( new NetTaskNativeSessionUpdate( _cbRecieveSessionUpdate ) );
	}
	private void _ControlBackupSessionUpdate()
	{
	}
	private void _cbRecieveSessionUpdate( NetResult res )
	{
		_Step( _PHASE_BACKUP_RESULT );
	}
	
	/// <summary>
	/// 引き継ぎ結果
	/// </summary>
	private void _StepBackupResult()
	{
		// The outcome is read from the profile. If it is still a new game, a failure message
		// returns to select. Otherwise the resume data is cleared, the terms are marked as
		// accepted, and the game starts once the dialog closes.
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addCloseButton( MessageManager.getInstance().getMessage( 10 ) );

		// 新規に関わらず。キャンセルされた場合は成功扱い
		if( ProfileSystem.m_profileUser.m_bNewGame )
		{
			config.addClosedCallback( _cbBackupFailed );
			config.addTexts( new []{ 1963 } );
		}
		else
		{
			ProfileSystem.getInstance().m_battleResumData.clear();

			MemberNamePref lpLocalPref = new MemberNamePref();
			lpLocalPref.confirmed();

			config.addClosedCallback( _cbBackupSuccess );
			config.addTexts( new []{ 1962 } );
		}

		_confirmWnd = new WindowYesNoWindow( config );
	}
	private void _ControlBackupResult()
	{
	}
	private void _cbBackupSuccess( WindowYesNoWindow wnd )
	{
		// Both close callbacks release the shared dialog before moving on, so control() stops
		// ticking it.
		_confirmWnd.release();
		_confirmWnd = null;
		_setGameStart( SELECT_PHASE_GAMESTART );
	}
	private void _cbBackupFailed( WindowYesNoWindow wnd )
	{
		_confirmWnd.release();
		_confirmWnd = null;
		_Step( _PHASE_SELECT );
	}

	/// <summary>
	/// 利用規約画面
	/// </summary>
	private void _StepAgreement()
	{
		_setButtonEnable(false);
		_agreementView = new AgreementView( this );
	}
	private void _ControlAgreement()
	{
		// The view is updated every frame. When it ends, its approval flag picks between game
		// start, which also saves the acceptance for _cbGameStartButton, and a return to select.
		if( _agreementView != null ) {
			_agreementView.control();
			if ( _agreementView.m_bEnd ) {
				bool isApproval = _agreementView.m_bApproval;
				_agreementView.release();
				_agreementView = null;

				if( isApproval ) {
					MemberNamePref lpLocalPref = new MemberNamePref();
					lpLocalPref.confirmed();

					_setGameStart(SELECT_PHASE_GAMESTART);
				}
				else {
					_Step( _PHASE_SELECT );
				}
			}
		}
	}

	/// <summary>
	/// お問い合わせ画面
	/// </summary>
	private void _StepContact()
	{
		_setButtonEnable(false);
		_contactView = new ContactView( this );
	}
	private void _ControlContact()
	{
		// Ending the contact view always returns to select.
		if( _contactView != null ) {
			_contactView.control();
			if ( _contactView.m_bEnd ) {
				_contactView.release();
				_contactView = null;
				_Step( _PHASE_SELECT );
			}
		}
	}

	/// <summary>
	/// アウトアニメ
	/// </summary>
	private void _StepOut()
	{
		// The BGM fade, the out animation and the disabled buttons start together; _ControlOut
		// then waits for the "end" label.
		AsSoundManager.getInstance().fadeOutBgm( 21 , false );
		_titleMc.playLabel("out");
		_setButtonEnable(false);
	}
	private void _ControlOut()
	{
		if( _titleMc.currentFrameLabel() == "end"){
			_Step( _PHASE_EXIT );
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	private void _StepExit()
	{
	}
	/// <summary>
	/// Exit is a resting phase: nothing runs, and m_bExit stays true for the owner to read.
	/// </summary>
	private void _ControlExit()
	{
	}

	/// <summary>
	/// 選択：ゲームスタート
	/// </summary>
	private void _cbGameStartButton( ButtonBase buttonMc, AsPoint pt )
	{
		// Acceptance is kept in a local file, so the terms screen appears only until the terms
		// have been accepted once or a takeover has succeeded.
		MemberNamePref lpLocalPref = new MemberNamePref();

		// 利用規約の承認確認
		if ( lpLocalPref.isConfirmed() )
		{
			_setGameStart( SELECT_PHASE_GAMESTART );
		}
		else
		{
			_Step( _PHASE_AGREEMENT );
		}
	}

	/// <summary>
	/// ゲーム開始に向けた終了フェーズ
	/// </summary>
	private void _setGameStart( int nextPhase )
	{
		// The owner reads m_selectPhase after m_bExit turns true.
		_selectPhase = nextPhase;
		_Step( _PHASE_OUT );
	}

	/// <summary>
	/// 選択：引き継ぎボタン
	/// </summary>
	private void _cbBackupButton( ButtonBase buttonMc, AsPoint pt )
	{
		_Step( _PHASE_WEBVIEW_BACKUP );
	}

	/// <summary>
	/// クリアキャッシュ選択
	/// </summary>
	private void _cbCleanCache (ButtonBase btn, AsPoint pt)
	{
		  // The dialog sets m_bWasYes, and _cbClearCacheYesNo reads it before releasing the
		  // dialog.
		  WindowYesNoWindowConfig  lpConfig = new WindowYesNoWindowConfig();
		  lpConfig.addTexts(new int[]{
			  2093
		  });
		  lpConfig.addYesNoButton(1, 2);
		  lpConfig.addClosedCallback(_cbClearCacheYesNo);
		  _cacheClearWindow = new WindowYesNoWindow(lpConfig);
	}
	private void _cbClearCacheYesNo (WindowYesNoWindow wnd)
	{
		 // The answer is read before release. Only yes clears the patcher cache and opens a second
		 // dialog that has just a close button.
		 bool  bCache = _cacheClearWindow.m_bWasYes;
		 _cacheClearWindow.release();
		_cacheClearWindow = null;
		if (bCache)
		{
			  Patcher lpPatcher = ResourceManager.getInstance().m_patcher;
			  lpPatcher.clearCache();
			 
			  WindowYesNoWindowConfig   lpExecutedConfig = new WindowYesNoWindowConfig();
			  lpExecutedConfig.addTexts( new int[]{2094});
			  lpExecutedConfig.addCloseButton( 10 );
			  lpExecutedConfig.addClosedCallback(_cbClearCacheExecuted);
			  _cacheClearExecutedWindow = new WindowYesNoWindow(lpExecutedConfig);
		}
	}
	private void _cbClearCacheExecuted (WindowYesNoWindow wnd)
	{
		_cacheClearExecutedWindow.release();
		_cacheClearExecutedWindow = null;

	}

	/// <summary>
	/// 選択：お問い合わせボタン
	/// </summary>
	private void _cbInquiry( ButtonBase btn, AsPoint pt)
	{
		_Step( _PHASE_CONTACT );
	}

	/// <summary>
	/// ポータルボタン
	/// </summary>
	private void _cbPortal( ButtonBase btn, AsPoint pt)
	{
		string url = "";
		// Opens the app through its URL scheme when the package is installed, and its store page
		// otherwise.
		if( AndroidUrlSchemeExistence.CheckInstalledPackage("com.example.android.portalapp") ) {
			url = "exampleportal://";
		}
		else {
			url = "market://details?id=com.example.android.portalapp";
		}

		if( url.Length > 0 ) {
			UnityEngine.Application.OpenURL(url);
		}
	}

	/// <summary>
	/// 選択：ゲームオススメ
	/// </summary>
	private void _cbEIcon( ButtonBase btn , AsPoint pt )
	{
		UnityEngine.Application.OpenURL( ProfileSystem.getInstance().m_eIconUrl );
	}

	/// <summary>
	/// Google接続
	/// </summary>
	private void _cbGoogle( ButtonBase btn, AsPoint pt ) {
		// Signing out updates the icon at once. Signing in is asynchronous, so the buttons stay
		// disabled until _cbSocial runs.
		if( SocialWrapper.getInstance().isAuthenticated ) {
			SocialWrapper.getInstance().SignOut();
			_googleBtn.getMc().getChildByName("googlePlayIconMc").StopLabel( _LABEL_GOOGLE_LOGOFF );
		}
		else {
			_setButtonEnable(false);
			SocialWrapper.getInstance().Authenticate(_cbSocial);
		}
	}

	protected void _cbSocial( bool success ) {
		// The success argument is not used; the icon and the branch follow isAuthenticated as read
		// after the attempt. On failure the buttons stay disabled until the message dialog is
		// closed.
		_googleBtn.getMc().getChildByName("googlePlayIconMc").StopLabel( SocialWrapper.getInstance().isAuthenticated ? _LABEL_GOOGLE_LOGON : _LABEL_GOOGLE_LOGOFF );
		if( SocialWrapper.getInstance().isAuthenticated ) {
			_setButtonEnable(true);
		}
		else {
			WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
			config.addCloseButton( MessageManager.getInstance().getMessage( 10 ) );
			config.addClosedCallback( _cbSocialFailed );
			config.addTexts( new []{ 1965 } );
			_confirmWnd = new WindowYesNoWindow( config );
		}
	}

	protected void _cbSocialFailed( WindowYesNoWindow wnd ) {
		_confirmWnd.release();
		_confirmWnd = null;
		_setButtonEnable(true);
	}

	/// <summary>
	/// ボタンのdisable設定
	/// </summary>
	private void _setButtonEnable( bool bEnable )
	{
		// Needs _gameStartBtn and _googleBtn to exist, so it may only be called after
		// _ControlLoading has built the buttons.
		_gameStartBtn.enable( bEnable );
		foreach( ButtonBase btn in _aButton ){
			btn.enable( bEnable );
		}
		_googleBtn.enable( bEnable );
	}

	/// <summary>
	/// ローカル登録メンバーリスト制御
	/// </summary>
	private class MemberNamePref
	{
		/// <summary>
		/// Local file that holds the acceptance flag; both methods use this same file.
		/// </summary>
		private const	string			 _FILE_NAME = "membername";

		public MemberNamePref() {}

		/// <summary>
		/// メンバーは確認した
		/// </summary>
		public void confirmed()
		{
			// Saves a table with bApproval = 1; isConfirmed treats any value of 1 or more as
			// accepted.
			TemporaryFile lpConfigCache = new TemporaryFile(_FILE_NAME, false);
			
			Hashtable ht = new Hashtable();	
			ht[ "bApproval" ] = 1;

			lpConfigCache.save ( ht );
		}

		/// <summary>
		/// 利用規約は承認済み？
		/// </summary>
		public bool isConfirmed()
		{
			TemporaryFile lpConfigCache = new TemporaryFile(_FILE_NAME, false);

			Hashtable data = lpConfigCache.load();
			// A file without the key counts as not accepted.
			if ( !data.ContainsKey( "bApproval" ) )
			{
				return	false;
			}

			return ( AScomp.toInt( data[ "bApproval" ] ) >= 1 )? true : false;
		}
	}
}
