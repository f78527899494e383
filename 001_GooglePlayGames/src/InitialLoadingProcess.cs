/*
 * Runs the first startup sequence as a frame-by-frame state machine: the constructor enters the
 * notes phase, and each control() call hands off to the _control method for the current _phase,
 * which polls for a condition or does nothing while a network callback is pending. _setPhase is
 * the only place the phase changes; it publishes a progress fraction to AsMain and runs the
 * matching _change method once on entry, so a _change method that calls _setPhase chains straight
 * into the next phase. The chain runs notes, message data, URL, prelogin, FOX send, session create
 * and update, loading-screen data, boot patch, debug, minimum wait, social setup and end, where
 * control returns false.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using pumpkin.text;

// 最初期読み込みプロセス.
public class InitialLoadingProcess : ProcessBase
{
	// メンバ.
	protected const int _PHASE_NONE				= 0;
	protected const int _PHASE_WAIT_END			= 8;
	protected const int _PHASE_END				= 9;
	protected const int _PHASE_SOCIAL			= 10;
	protected const int _PHASE_CAUTION			= 99;		//!< 注意事項の文字盤の表示.
	/// <summary>
	/// Phases from 99 to 113 are the ones counted by _updateInitialLoadingProgress, so a new
	/// loading phase must stay inside _PHASE_LOAD_MIN.._PHASE_LOAD_MAX to report progress.
	/// </summary>
	protected const int _PHASE_LOAD_RES_FONT	= 100;		//!< リソース・フォントの読み込み.
	protected const int _PHASE_LOAD_URL			= 101;		//!< アクセスURLの読込.
	protected const int _PHASE_LOAD_PRELOGIN	= 102;		//!< セッション作成前の初期化通信.
	protected const int _PHASE_FOX_SEND			= 103;		//!< FOX初期化（送信）.
	protected const int _PHASE_SESSION_CREATE	= 104;		//!< セッション作成
	protected const int _PHASE_SESSION_UPDATE	= 105;		//!< セッション更新
	protected const int _PHASE_LOAD_LOADING		= 106;		//!< ロード画面の読み込み.
	protected const int _PHASE_BOOT_PATCH		= 107;		//!< ブートパッチ
	protected const int _PHASE_LOAD_DEBUG		= 109;		//!< デバッグ情報情報の読み込み.
	protected const int _PHASE_LOAD_SKILL		= 110;		//!< スキル情報の読み込み.
	protected const int _PHASE_LOAD_SPECIES		= 111;		//!< 種族リストの読み込み.
	protected const int _PHASE_LOAD_ICON		= 112;		//!< アイコンリストの読み込み.
	protected const int _PHASE_LOAD_PLAYERPROFILE = 113;	//!< プレイヤープロフィールの読み込み.

	// 読み込みフェーズのカウントの最小と最大を記録.
    protected const int _PHASE_LOAD_MIN = 99;
	/// <summary>
	/// The divisor is MAX - MIN + 1 = 15, so no phase in this range reaches 1.0; only
	/// _PHASE_WAIT_END reports 1.
	/// </summary>
	protected const int _PHASE_LOAD_MAX = 113;

	protected int				_phase;										//!< フェーズ.
	protected int				_loadFrameCount;							//!< 読み込みフレーム.
	/// <summary>
	/// Counted down once per control() call during the notes phase; the fade-out may only start
	/// after it drops below zero, that is after 91 calls.
	/// </summary>
	protected int				_dispCautionFrame = 90;						//!< 注意事項の表示カウンタ.

	private PatcherMain _patcherMain = null;

	//==========================================================.
	//	## パブリック.
	//----------------------------------------------------------.
    //! 起動.
    public InitialLoadingProcess()
    {
		_loadFrameCount = _MIN_LOADING_FRAME;
		_phase = _PHASE_NONE;
		// _phase is reset to NONE first because _setPhase ignores a call that does not change the
		// phase, and _changeCaution would not run.
		_setPhase(_PHASE_CAUTION);
    }
	/// <summary>
	/// Static, so it is initialised before any constructor runs even though it is declared after
	/// the constructor.
	/// </summary>
	protected static int _MIN_LOADING_FRAME= 30;		//!< ロード画面の最小時間.
    public override void release()
    {
		if(_notesBmp != null && _notesBmp.parent != null) {
			_notesBmp.parent.removeChild(_notesBmp);
		}
		_notesBmp = null;

		// Raised here and not at _PHASE_END, so the flag is only set once the process is released.
		AsMain.m_bEndInitialLoading = true;

		//パッチで開いていたらクローズ.
		if(_patcherMain != null) _patcherMain.release();
		_patcherMain = null;
		
		base.release();
    }

	//! プロセスIDを返す.
	public override int m_processId { get{ return (int)PROCESS_ID.INITIAL_LOADING; } }
	//! 次のプロセスIDを返す.
	public override int m_nextProcessId { get{ return (int)PROCESS_ID.WORLD_MAP; } }


	//==========================================================.
	//	## パブリック.
	//----------------------------------------------------------.
	//!	制御.
	public override bool control()
	{
		switch(_phase) {
		case _PHASE_CAUTION:		//! 注意事項の文字盤のロード.
			_controlCaution();
			break;

		case _PHASE_LOAD_RES_FONT:		//! リソース・フォントの読み込み.
			_controlLoadResFont();
			break;
		case _PHASE_LOAD_URL:			//! 初期アクセスファイルの読み込み
			_controlLoadingURL();
			break;
		case _PHASE_LOAD_PRELOGIN:
			_controlLoadingPrelogin();
			break;

		case _PHASE_SESSION_CREATE:		//! セッション作成
			_controlSessionCreate();
			break;
		case _PHASE_SESSION_UPDATE:		//! セッション更新
			_controlSessionUpdate();
			break;

		case _PHASE_LOAD_LOADING:		//! ロード画面の読み込み.
			_controlLoadLoading();
			break;

		case _PHASE_BOOT_PATCH:			//! ブートパッチ
			_controlBootPatch();
			break;

		case _PHASE_LOAD_DEBUG:			//! デバッグ情報の読み込み.
			_controlLoadDebug();
			break;

		case _PHASE_WAIT_END:			//! 最小時間待ち.
			_controlWaitEnd();
			break;

		case _PHASE_SOCIAL:
			_controlSocial();
			break;

		case _PHASE_END:			//! 終了.
			// Returns before the frame counter decrement, so nothing further runs once the end
			// phase is reached.
			return false;
		}

		// Counts from construction, not from entry into the wait phase, so the 30-frame minimum
		// covers the whole sequence; if loading took longer, the wait phase passes on its first
		// call.
		if(_loadFrameCount > 0) _loadFrameCount--;

        return true;
	}
		
	
	//==========================================================.
	//	## プロテクト.
	//----------------------------------------------------------.
	//! フェーズの設定.
	protected void _setPhase(int nextPhase)
	{
		if(_phase != nextPhase) {

			// フェーズの変更.
			_phase = nextPhase;
			// Progress is updated before the _change method runs, so a chained _setPhase inside it
			// overwrites the value with the later phase.
			_updateInitialLoadingProgress();

			// フェーズが以降したら次のフェーズを実行する.
			switch(_phase) {
			case _PHASE_END:
				break;

			case _PHASE_CAUTION:				//! 注意事項表示
				_changeCaution();
				break;
				
			case _PHASE_LOAD_RES_FONT:			//! リソース・フォントの読み込み
				_changeLoadResFont();
				break;
			case _PHASE_LOAD_URL:			// 初期アクセスファイルの読み込み
				_changeLoadingURL();
				break;
			case _PHASE_LOAD_PRELOGIN:
				_changeLoadingPrelogin();
				break;
			case _PHASE_FOX_SEND:		//! FOX初期化（送信）.
				_changeFoxSend();
				break;
			case _PHASE_SESSION_CREATE:		//! セッション作成
				_changeSessionCreate();
				break;
			case _PHASE_SESSION_UPDATE:		//! セッション更新
				_changeSessionUpdate();
				break;
			case _PHASE_BOOT_PATCH:			//! ブートパッチ
				_changeBootPatch();
				break;
			// ロード画面などに必要なもの.
			case _PHASE_LOAD_LOADING:		//! ロード画面の読み込み
				_changeLoadLoading();
				break;

			case _PHASE_LOAD_DEBUG:			//! デバッグ情報の読み込み
				_changeLoadDebug();
				break;

			case _PHASE_WAIT_END:			//! 最小時間待ち.
				_changeWaitEnd();
				break;
			case _PHASE_SOCIAL:
				_changeSocial();
				break;
			}
		}
	}
	//! 読み込み進捗割合を更新
	protected void _updateInitialLoadingProgress()
	{
		float progress = -1f;
		if(_phase >= _PHASE_LOAD_MIN && _phase <= _PHASE_LOAD_MAX) {	// 読み込み場面.
			// Example: _PHASE_BOOT_PATCH (107) gives (107 - 99) / 15 ≈ 0.53, and _PHASE_CAUTION
			// (99) gives 0.
			progress = (float)(_phase - _PHASE_LOAD_MIN) / (float)(_PHASE_LOAD_MAX - _PHASE_LOAD_MIN + 1);
		} else if(_phase == _PHASE_WAIT_END) {		// 最小時間待ち場面.
			progress = 1f;
		}
		// Phases outside the range (NONE, SOCIAL, END) leave the last published value in place,
		// which is 1 after the wait phase.
		if(progress >= 0f) AsMain.m_initialLoadingProgress = progress;
	}

	//----------------------------------------------------------.
	protected BitmapArk				_notesBmp = null;				//!< 注意事項の画像.

	//! 注意事項表示.
	private void _changeCaution()
	{
		byte[] notesBytes = UnityEngine.Resources.Load<TextAsset>("Png/notes/notes.png").bytes;

		// The byte array is passed by ref, so createTexture2d receives whatever swapPow2 leaves in
		// it.
		WWWLoader.swapPow2( ref notesBytes );

		Texture2D texture = WWWLoader.createTexture2d( notesBytes );

		// 注意事項の適用画像の作成.
		_notesBmp = new BitmapArk( texture,
									texture.width,
									texture.height,
									"auto", true );
		addChild(_notesBmp);

		// The notes image is shown by fading in; _controlCaution then waits for the fade state to
		// change.
		ProcessMain.getInstance().fadeIn(Config.DEFAULT_WIPE_FRAME);

		return;
	}
	//! 注意事項表示.
	private void _controlCaution()
	{
		// 注意事項表示
		_dispCautionFrame--;
		if( ProcessMain.getInstance().isFadeShow() ) {

			// The phase changes before the image is detached, and _changeLoadResFont does nothing,
			// so this order has no effect on the next step.
			_setPhase(_PHASE_LOAD_RES_FONT);

			// 作ったけどまだ表示中の注意事項の画像バッファを消します.
			_notesBmp.parent.removeChild(_notesBmp);

		}
		// 一定時間経過した or ユーザーが注意事項を画面タップで閉じる する で
		// フェードインを始めます . 
		else if (_dispCautionFrame < 0 && ProcessMain.getInstance().isFadeStop()) 
		{
			// Only starts the fade-out when no fade is running, so it is not restarted on every
			// frame while the countdown is negative.
			ProcessMain.getInstance().fadeOut(Config.DEFAULT_WIPE_FRAME, Fade.FadeType.Black, null);
		}
	}

	//! リソース・フォントのロード開始.
	private void _changeLoadResFont()
	{
	}
	//! リソース・フォントのロードチェック.
	private void _controlLoadResFont()
	{
		// Polled each frame; nothing is requested here, so this phase only waits for
		// MessageManager to finish loading.
		if(MessageManager.getInstance().Isloaded()) {
			_setPhase(_PHASE_LOAD_URL);
		}
	}
	//! アクセスURLの読込.
	private void _changeLoadingURL()
	{
        NetMediator.getInstance().request( new NetTaskGetURL( _cbRecieveGetURL ) );
	}
	private void _controlLoadingURL()
	{
	}
	/// <summary>
	/// Advances to prelogin without looking at res; the same holds for the session callbacks.
	/// </summary>
	private void _cbRecieveGetURL( NetResult res )
	{
		_setPhase(_PHASE_LOAD_PRELOGIN);
	}
	//! アプリ初期化前の通信.
	private void _changeLoadingPrelogin()
	{
        NetMediator.getInstance().request( new NetTaskPrelogin( _cbRecievePrelogin ) );
	}
	private void _controlLoadingPrelogin()
	{
	}
	private void _cbRecievePrelogin( NetResult res )
	{
		// FOX有効化.
		FoxPlugin.SetEnable( AScomp.toBoolean( res.data["bUseFox"]) );
		_setPhase(_PHASE_FOX_SEND);
	}
	//! FOXへのデータ送信.
	private void _changeFoxSend()
	{
		if(FoxPlugin.IsEnable()) {
			FoxPlugin.sendConversion("dqdmonsterparade://");
			FoxPlugin.sendStartSession();
		}
		// Called from inside _setPhase, so FOX_SEND never reaches a frame of control(); it has no
		// case there.
		_setPhase(_PHASE_SESSION_CREATE);
	}
	//! セッション作成
	private void _changeSessionCreate()
	{
        NetMediator.getInstance().request( new NetTaskNativeSessionCreate( _cbRecieveSessionCreate ) );
	}
	private void _controlSessionCreate()
	{
	}
	private void _cbRecieveSessionCreate( NetResult res )
	{
		_setPhase(_PHASE_SESSION_UPDATE);
	}
	//! セッション更新
	private void _changeSessionUpdate()
	{
        NetMediator.getInstance().request( new NetTaskNativeSessionUpdate( _cbRecieveSessionUpdate ) );
	}
	private void _controlSessionUpdate()
	{
	}
	private void _cbRecieveSessionUpdate( NetResult res )
	{
		_setPhase(_PHASE_LOAD_LOADING);
	}
	//! ロード画面の読み込み.
	protected void _changeLoadLoading()
	{
		//初期読み込みの最後で、ゲーム側で必要となるもろもろの初期化を行う
		ProcessMain.getInstance().initializeAftInitialLoad();

		// ロード画面の文字盤のロード開始.
		LoadingTipsManager.getInstance().loadData();

		// BGMのロード開始.
		AsSoundManager.getInstance().loadMeResource( 10, true );
	}
	protected void _controlLoadLoading()
	{
		// All three loads must report done in the same frame before the boot patch starts.
		if(LoadingDisp.getInstance().m_bLoaded && LoadingTipsManager.getInstance().m_bEndLoad
			&& AsSoundManager.getInstance().isLoaded()) {
			_setPhase(_PHASE_BOOT_PATCH);
		}
	}
	//! ブートパッチ
	protected void _changeBootPatch()
	{
		ResourceManager.getInstance().m_patcher.insertPatchInfo(ProfileSystem.getInstance().m_firstPatchVersion);
		// With no update, the phase chains straight to debug, so _controlBootPatch never runs with
		// a null _patcherMain.
		if(ResourceManager.getInstance().m_patcher.isUpdate()) {
			_patcherMain = new PatcherMain(false);
		}else{
			_setPhase(_PHASE_LOAD_DEBUG);
		}
	}
	protected void _controlBootPatch()
	{
		// control() returning false means the patcher has finished; its success flag is read
		// before release().
		if(!_patcherMain.control()) {
			bool isSuccessed = _patcherMain.m_bSuccessed;
			_patcherMain.release();
			_patcherMain = null;
			if(!isSuccessed) {
				//ゲームに戻れなければ.
				_patcherMain = new PatcherMain(false);
			}else{
				_setPhase(_PHASE_LOAD_DEBUG);
			}
		}
	}

	// サウンドのロード.
	protected void _changeLoadSound()
	{
	}
	protected void _controlLoadSound()
	{
		if(AsSoundManager.getInstance().isLoaded()) {
			_setPhase(_PHASE_LOAD_DEBUG);
		}
	}

	// デバッグ情報のロード.
	protected void _changeLoadDebug()
	{
	}
	protected void _controlLoadDebug()
	{
		// The debug phase passes after one frame and goes on to the minimum wait.
		_setPhase(_PHASE_WAIT_END);
	}

	// 最小時間待ち.
	protected void _changeWaitEnd()
	{
	}
	// 最小時間待ち.
	protected void _controlWaitEnd()
	{

		// 最小表示フレームを待つ
		if(_loadFrameCount <= 0) {
			// Entry to social setup is held until at least _MIN_LOADING_FRAME control() calls have
			// passed since construction.
			_setPhase(_PHASE_SOCIAL);
		}
	}

	// ソーシャル.
	protected void _changeSocial()
	{
		// SocialPlatform
		SocialWrapper.getInstance().Init();
		// Init runs before the silent sign-in; control() does not wait for the sign-in result
		// before ending.
		SocialWrapper.getInstance().AuthenticateSilent();

		// プッシュ通知設定済みならプッシュ通知登録を行う
		if (PersistentFile.hasKey("PushNotice")) {
			// Registration runs only when a "PushNotice" key has been saved before.
			PushNotificationPlugin.RegisterForNotification(null);
		}
	}

	// ソーシャル.
	protected void _controlSocial()
	{
		// Ends one frame after social setup was started.
		_setPhase(_PHASE_END);
	}
}
