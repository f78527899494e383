/**
 * @file GemRequestBase.cs
 * @brief ジェムリクエストの基本処理
 */
using pumpkin.events;
using pumpkin.text;
using pumpkin.display;

/**
 * @brief ジェムリクエストの基本処理
 */
public class GemRequestBase {
	/** 処理フェーズ：なし */
	protected const int _PHASE_NONE = 0;
	/** 処理フェーズ：制限チェック */
	protected const int _PHASE_LIMIT_CHECK = 1;
	/** 処理フェーズ：ジェムチェック */
	protected const int _PHASE_GEM_CHECK = 2;
	/** 処理フェーズ：使用確認 */
	protected const int _PHASE_USE_CONFIRM = 3;
	/** 処理フェーズ：ジェム不足 */
	protected const int _PHASE_NEED_GEM = 10;
	/** 処理フェーズ：ジェム購入入口 */
	protected const int _PHASE_PURCHASE_IN = 11;
	/** 処理フェーズ：ジェム購入ショップ呼出し */
	protected const int _PHASE_PURCHASE = 12;
	/** 処理フェーズ：ジェム購入出口 */
	protected const int _PHASE_PURCHASE_OUT = 13;
	/** 処理フェーズ：処理リクエスト */
	protected const int _PHASE_REQUEST = 20;
	/** 処理フェーズ：処理結果 */
	protected const int _PHASE_RESULT = 21;
	/** 処理フェーズ：終了 */
	protected const int _PHASE_FINISH = 90;

	/** @brief コンストラクタ */
	public GemRequestBase() {}

	/**
	 * @brief コンストラクタ
	 * @param cbRecv ノーティファイコールバック
	 */
	public GemRequestBase(ZnCallback.DefaultCallback cbRecv) {
		// This constructor runs `construct` straight away. `construct` is virtual, so a subclass
		// override runs before that subclass's own constructor body. The parameterless constructor
		// leaves every field at its default until `construct` is called.
		this.construct(cbRecv);
	}

	/** 処理フェーズ */
	protected int _phase = 0;
	/** 通信接続フラグ */
	protected bool _bConnect = false;
	/** 成功フラグ */
	protected bool _bSuccess = false;

	/** 終了フラグを取得する */
	public bool m_bEnd {get{return this._bEnd;}}

	/** 終了フラグ */
	protected bool _bEnd = false;

	/** ノーティファイコールバック */
	private ZnCallback.DefaultCallback _cbRecv = null;
	/** 入力レベルタイプ */
	protected int _cbtType {get{return (8);}}

	/** 確認ウィンドウ */
	protected WindowYesNoWindow _confirmWnd = null;
	/** ウィンドウコンフィグ */
	protected WindowYesNoWindowConfig _config;
	/** ジェム消費数 */
	protected int _cost = 0;

	/** ショッププロセス */
	protected ShopProcess _shopProcess;
	/** ウィンドウ親ディスプレイオブジェクト */
	protected DisplayObjectContainer _parent = null;
	/** ウィンドウ親ディスプレイオブジェクトを取得する */
	public DisplayObjectContainer m_parent {
		// When no parent was assigned, windows and the shop attach to `ProcessMain`'s
		// `getPriority(3)` layer. The getter is protected, so outside code can only assign a
		// parent, not read it.
		protected get {return (this._parent == null) ? ProcessMain.getInstance().getPriority(3) : this._parent;}
		set {this._parent = value;}
	}
	/** ニュースウィンドウ設定チェック */
	private NewsEnableController _newsEnableController = null;

	/// <summary>
	/// Holds the BGM that was playing when the purchase path began, so `_changePurchaseOut` can
	/// play it again after the shop closes.
	/// </summary>
	protected int _bgmId;

	/**
	 * @brief 生成
	 * @param cbRecv ノーティファイコールバック
	 */
	public virtual void construct(ZnCallback.DefaultCallback cbRecv) {
		// News is turned off for the whole life of the request. `release` calls `enableNews(true)`
		// on this controller, so `construct` has to run before `release`.
		this._newsEnableController = new NewsEnableController();
		this._newsEnableController.enableNews(false);

		// Resetting every flag here lets an object that went through `construct` again start from
		// a clean state.
		this._cbRecv = cbRecv;
		this._phase = _PHASE_NONE;
		this._bConnect = false;
		this._bSuccess = false;
		this._confirmWnd = null;
		this._cost = 0;

		// 入力レベル設定
		InputManager.getInstance().startTypeLevel(this._cbtType);
		// `_setPhase` runs `_changeLimitCheck` synchronously, which calls the virtual
		// `_checkLimit`. Any subclass field that `_checkLimit` reads must therefore be set before
		// `construct` runs, as `GemRequestExtend` does with `_extendType`.
		this._setPhase(_PHASE_LIMIT_CHECK);
	}

	/** @brief 破棄 */
	public virtual void release() {
		this._cbRecv = null;
		// Open windows and the shop process are released and nulled here, so `release` works in
		// any phase.
		if (this._confirmWnd != null) {
			this._confirmWnd.release();
			this._confirmWnd = null;
		}
		if (this._shopProcess != null) {
			this._shopProcess.release();
			this._shopProcess = null;
		}
		// These two calls undo the `enableNews(false)` and `startTypeLevel` made in `construct`,
		// using the same level type.
		this._newsEnableController.enableNews(true);

		// 入力レベル破棄
		InputManager.getInstance().endTypeLevel(this._cbtType);
	}

	/**
	 * @brief 処理フェーズの設定
	 * @param phase 処理フェーズ
	 */
	protected virtual void _setPhase(int phase) {
		// Asking for the current phase again does nothing. This makes each entry action run
		// exactly once, at the moment of transition.
		if (this._phase != phase) {
			this._phase = phase;
			// Entry actions run inside `_setPhase` itself. Per-frame waiting is done by the
			// matching `_control*` method that `control` dispatches to.
			switch (this._phase) {
			case _PHASE_LIMIT_CHECK:	this._changeLimitCheck();	break;
			case _PHASE_GEM_CHECK:		this._changeGemCheck();		break;
			case _PHASE_USE_CONFIRM:	this._changeUseConfirm();	break;
			case _PHASE_NEED_GEM:		this._changeNeedGem();		break;
			case _PHASE_PURCHASE_IN:	this._changePurchaseIn();	break;
			case _PHASE_PURCHASE:		this._changePurchase();		break;
			case _PHASE_PURCHASE_OUT:	this._changePurchaseOut();	break;
			case _PHASE_REQUEST:		this._changeRequest();		break;
			case _PHASE_RESULT:			this._changeResult();		break;
			case _PHASE_FINISH:			this._changeFinish();		break;
			}
		}
	}

	/** @brief 制御 */
	public virtual void control() {
		// Called once per frame by the owner; `_PHASE_NONE` and any unknown phase do nothing. The
		// spending path is LIMIT_CHECK, GEM_CHECK, USE_CONFIRM, REQUEST, RESULT, FINISH. Lacking
		// gems, the path is GEM_CHECK, NEED_GEM, PURCHASE_IN, PURCHASE, PURCHASE_OUT, FINISH.
		switch (this._phase) {
		case _PHASE_LIMIT_CHECK:	this._controlLimitCheck();	break;
		case _PHASE_GEM_CHECK:		this._controlGemCheck();	break;
		case _PHASE_USE_CONFIRM:	this._controlUseConfirm();	break;
		case _PHASE_NEED_GEM:		this._controlNeedGem();		break;
		case _PHASE_PURCHASE_IN:	this._controlPurchaseIn();	break;
		case _PHASE_PURCHASE:		this._controlPurchase();	break;
		case _PHASE_PURCHASE_OUT:	this._controlPurchaseOut();	break;
		case _PHASE_REQUEST:		this._controlRequest();		break;
		case _PHASE_RESULT:			this._controlResult();		break;
		case _PHASE_FINISH:			this._controlFinish();		break;
		}

		// 共通の制御
		if (this._confirmWnd != null) {
			// This runs after the phase step, so a window created during a transition in this
			// frame also gets its first `control` call in the same frame.
			this._confirmWnd.control();
		}
	}

	/** @brief 制限チェック開始 */
	private void _changeLimitCheck() {
		// A window is opened only when the check fails. `_controlLimitCheck` treats a null
		// `_confirmWnd` as passing.
		if (this._checkLimit() == false) {
			MessageManager mm = MessageManager.getInstance();
			WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
			config.addInputLevel(this._cbtType);
			config.addTexts(new string[]{this._limitWarningMsg});
			config.addCloseButton(mm.getMessage(10));
			this._confirmWnd = new WindowYesNoWindow(config);
		}
	}

	/** @brief 制限チェック制御 */
	private void _controlLimitCheck() {
		// With no warning window, the limit passed. Entering GEM_CHECK immediately calls
		// `_reqGemPrice`.
		if (this._confirmWnd == null) {
			this._setPhase(_PHASE_GEM_CHECK);
		} else if (this._confirmWnd.m_bClosed == true) {
			this._confirmWnd.release();
			this._confirmWnd = null;
			// Closing the warning ends the request without any network call.
			this._setPhase(_PHASE_FINISH);
		}
	}
	/**
	 * @brief 制限チェック
	 * @return 制限チェック通過フラグ
	 */
	protected virtual bool _checkLimit() {
		// The base class has no limit, so it always passes.
		return (true);
	}
	/** @brief 制限チェック警告 */
	protected virtual string _limitWarningMsg {get{return (string.Empty);}}

	/** @brief ジェム金額チェック開始 */
	private void _changeGemCheck() {
		// Subclass overrides send a price request and set `_bConnect` to true. Their response
		// callback fills `_cost` and clears `_bConnect`.
		this._reqGemPrice();
	}
	/** @brief ジェム金額チェック制御 */
	private void _controlGemCheck() {
		// Waits until the price response has cleared `_bConnect`; only then is `_cost` valid to
		// compare.
		if (this._bConnect == false) {
			// Example: with `m_gem` 3 and `_cost` 5, 3 < 5 leads to NEED_GEM. With `m_gem` 5 it
			// leads to USE_CONFIRM, because an equal count is enough.
			this._setPhase(this._bPurchaseGem ? _PHASE_NEED_GEM : _PHASE_USE_CONFIRM);
		}
	}
	/** @brief ジェム金額リクエスト */
	protected virtual void _reqGemPrice() {
		this._bConnect = false;
	}

	/** @brief ジェム購入要求判定 */
	protected virtual bool _bPurchaseGem {get{return (ProfileSystem.m_profileUser.m_gem < this._cost);}}

	/** @brief ジェム消費確認開始 */
	protected virtual void _changeUseConfirm() {
		MessageManager mm = MessageManager.getInstance();
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addInputLevel(this._cbtType);
		config.addTexts(new string[]{this._useGemMsg});
		config.addYesNoButton(mm.getMessage(1), mm.getMessage(2));
		this._confirmWnd = new WindowYesNoWindow(config);
	}
	/** @brief ジェム消費確認制御 */
	private void _controlUseConfirm() {
		// `_changeUseConfirm` always creates `_confirmWnd`, so this phase relies on it being
		// non-null.
		if (this._confirmWnd.m_bClosed == true) {
			bool bYes = this._confirmWnd.m_bWasYes;
			this._confirmWnd.release();
			this._confirmWnd = null;
			// Only a yes answer reaches the spending request; no goes straight to FINISH.
			this._setPhase(bYes ? _PHASE_REQUEST : _PHASE_FINISH);
		}
	}
	/** @brief ジェム消費確認メッセージ */
	protected virtual string _useGemMsg {get{return (string.Empty);}}

	/** @brief ジェム要求開始 */
	private void _changeNeedGem() {
		this._showNeedGemMessage();
	}
	/** @brief ジェム要求制御 */
	private void _controlNeedGem() {
		this._waitNeedGemMessage();
	}
	/** @brief ジェム要求メッセージ表示 */
	protected virtual void _showNeedGemMessage() {
		MessageManager mm = MessageManager.getInstance();
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addInputLevel(this._cbtType);
		// The shortfall is `_cost` minus held gems. For example, a cost of 5 with 3 gems formats 2
		// into the message.
		config.addTexts(new string[]{Printf.printf(mm.getMessage(1941), this._cost - ProfileSystem.m_profileUser.m_gem)});
		config.addYesNoButton(mm.getMessage(1), mm.getMessage(2));
		this._confirmWnd = new WindowYesNoWindow(config);
	}
	/** @brief ジェム要求メッセージ */
	protected virtual void _waitNeedGemMessage() {
		if (this._confirmWnd.m_bClosed == true) {
			bool bYes = this._confirmWnd.m_bWasYes;
			this._confirmWnd.release();
			this._confirmWnd = null;
			// Yes enters the shop path; no ends the request.
			this._setPhase(bYes ? _PHASE_PURCHASE_IN : _PHASE_FINISH);
		}
	}

	/** @brief ジェム購入要求入口開始 */
	private void _changePurchaseIn() {
		// The current BGM is recorded before the shop can change the music.
		this._bgmId = AsSoundManager.getInstance().m_playingBgmId;
	}
	/** @brief ジェム購入要求入口制御 */
	private void _controlPurchaseIn() {
		// Opening the shop waits until `isFadeStop` reports true.
		if (ProcessMain.getInstance().isFadeStop()) {
			this._setPhase(_PHASE_PURCHASE);
		}
	}
	/** @brief ジェム購入要求開始 */
	private void _changePurchase() {
		// The shop gets the same input level type as this request's windows.
		this._shopProcess = new ShopProcess(this._cbtType);
		this.m_parent.addChild(this._shopProcess);
	}
	/** @brief ジェム購入要求制御 */
	private void _controlPurchase() {
		// The shop's `control` returning false means it has finished. It is released before moving
		// on so `release` does not free it twice.
		if (this._shopProcess.control() == false) {
			this._shopProcess.release();
			this._shopProcess = null;
			// The purchase path ends at FINISH, not back at USE_CONFIRM. Spending newly bought
			// gems needs a new request.
			this._setPhase(_PHASE_PURCHASE_OUT);
		}
	}

	/** @brief ジェム購入要求出口開始 */
	private void _changePurchaseOut() {
		// The BGM recorded in `_changePurchaseIn` is played again using
		// `Config.DEFAULT_FADE_FRAME`.
		AsSoundManager.getInstance().playBgm(this._bgmId, Config.DEFAULT_FADE_FRAME);
	}

	/** @brief ジェム購入要求出口制御 */
	private void _controlPurchaseOut() {
		// Finishing waits for the music fade to stop.
		if (ProcessMain.getInstance().isFadeStop()) {
			this._setPhase(_PHASE_FINISH);
		}
	}

	/** @brief ジェム消費リクエスト開始 */
	private void _changeRequest() {
		this._reqGemConsume();
	}
	/** @brief ジェム消費リクエスト制御 */
	private void _controlRequest() {
		// Subclasses set `_bConnect` when sending and clear it in their response callback. RESULT
		// is entered only after the response has been handled.
		if (this._bConnect == false) {
			this._setPhase(_PHASE_RESULT);
		}
	}
	/** @brief ジェム消費リクエスト */
	protected virtual void _reqGemConsume() {
		// The base version completes at once and succeeds, without any network call.
		this._bConnect = false;
		this._bSuccess = true;
	}

	/** @brief 処理結果開始 */
	private void _changeResult() {
		this._setResult();
	}
	/** @brief 処理結果制御 */
	private void _controlResult() {
		// `_bWait` stays true while a result window is open, holding the RESULT phase.
		if (this._bWait == false) {
			this._setPhase(_PHASE_FINISH);
		}
	}
	/** @brief 処理結果 */
	protected virtual void _setResult() {}
	/** @brief 処理結果待ち */
	protected virtual bool _bWait {get{return (false);}}

	/** @brief ファイナライズ開始 */
	private void _changeFinish() {
		// Releases any window still open before the end flag and callback are set.
		if (this._confirmWnd != null) {
			this._confirmWnd.release();
			this._confirmWnd = null;
		}
		// The subclass hook runs before `m_bEnd` turns true.
		this._finishRequest();
		// `m_bEnd` is set before the callback, so the callback already sees the request as ended.
		// The callback may safely call `release`.
		this._bEnd = true;
		if (this._cbRecv != null) {
			this._cbRecv();
		}
	}
	/** @brief ファイナライズ制御 */
	private void _controlFinish() {}
	/** @brief ファイナライズ */
	protected virtual void _finishRequest() {}
}
