/**
 * @file GemRequestStaminaRecover.cs
 * @brief ジェムスタミナ回復リクエスト
 */
using pumpkin.text;

/**
 * @brief ジェムスタミナ回復リクエスト
 */
public class GemRequestStaminaRecover : GemRequestBase {
	/// <summary>
	/// The stamina value returned by the server, copied to `m_move` in `_setResult` only on
	/// success.
	/// </summary>
	protected int _stamina;

	/// <summary>
	/// `base(cbRecv)` runs `construct` and `_checkLimit` at once. That works here because the check
	/// reads only the profile.
	/// </summary>
	public GemRequestStaminaRecover(ZnCallback.DefaultCallback cbRecv) : base(cbRecv) {}

	/// <summary>
	/// Example: with `m_move` 10 and `m_limitMove` 10 the check fails and the warning opens; with
	/// `m_move` 9 it passes.
	/// </summary>
	protected override bool _checkLimit() {
		return (ProfileSystem.m_profileUser.m_move < ProfileSystem.m_profileUser.m_limitMove);
	}

	protected override string _limitWarningMsg {get{return (MessageManager.getInstance().getMessage(1957));}}

	protected override void _reqGemPrice() {
		NetMediator.getInstance().request(new NetTaskGemPrice(new ZnCallback.NetResultCallback(this._cbGemPrice)));
		this._bConnect = true;
	}

	protected void _cbGemPrice(NetResult res) {
		// Only the stamina recovery price is read from the shared price response.
		this._cost = AScomp.toInt(res.data["staminaRecoverPrice"]);
		this._bConnect = false;
	}

	protected override string _useGemMsg {get{return (Printf.printf(MessageManager.getInstance().getMessage(1942), this._cost));}}

	protected override void _reqGemConsume() {
		// The limit is checked again when the request is sent. If it no longer holds, no request
		// is made and `_bConnect` stays false. The next frame then enters RESULT and shows the
		// warning built by `_warningLimit`.
		if (this._checkLimit() == true) {
			NetMediator.getInstance().request(new NetTaskGemStaminaRecover(new ZnCallback.NetResultCallback(this._cbGemConsume), this._cost));
			this._bConnect = true;
		} else {
			this._warningLimit();
		}
	}

	protected void _cbGemConsume(NetResult res) {
		MessageManager mm = MessageManager.getInstance();
		this._config = null;
		if (AScomp.toBoolean(res.data["bPriceValid"])) {
			int result = AScomp.toInt(res.data["result"]);
			if (result == 0) {
				this._bSuccess = true;
				// Holds the server's stamina value until `_setResult` writes it to the profile.
				this._stamina = AScomp.toInt(res.data["stamina"]);
				ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(res.data["gem"]));
				this._config = new WindowYesNoWindowConfig();
				this._config.addInputLevel(this._cbtType);
				// The success message is formatted with the profile's `m_limitMove`.
				this._config.addTexts(new string[]{ZnUtils.str2zenkaku(Printf.printf(mm.getMessage(1948), ProfileSystem.m_profileUser.m_limitMove))});
				this._config.addCloseButton(mm.getMessage(10));	// とじる
			} else {
				string msg;
				switch (result) {
				case 3:		msg = mm.getMessage(1952);		break;
				case 4:		msg = mm.getMessage(1953);		break;
				default:	msg = mm.getMessage(1954);		break;
				}
				this._config = new WindowYesNoWindowConfig();
				this._config.addInputLevel(this._cbtType);
				this._config.addTexts(new string[]{msg});
				this._config.addCloseButton(mm.getMessage(10));	// とじる
			}
		} else {
			this._config = new WindowYesNoWindowConfig();
			this._config.addInputLevel(this._cbtType);
			this._config.addTexts(new string[]{mm.getMessage(1955)});
			this._config.addCloseButton(mm.getMessage(10));	// とじる
		}
		this._bConnect = false;
	}

	/// <summary>
	/// Only builds the config; `_setResult` opens the window. `_bSuccess` stays false, so `m_move`
	/// is left unchanged.
	/// </summary>
	protected void _warningLimit() {
		this._config = new WindowYesNoWindowConfig();
		this._config.addInputLevel(this._cbtType);
		this._config.addTexts(new string[]{this._limitWarningMsg});
		this._config.addCloseButton(MessageManager.getInstance().getMessage(10));	// とじる
	}

	protected override void _setResult() {
		if (this._bSuccess) {
			// Stamina is overwritten with the server value only on success.
			ProfileSystem.m_profileUser.m_move = this._stamina;
		}
		// Opens whichever window was built: success, error, or the limit warning.
		if (this._config != null) {
			this._confirmWnd = new WindowYesNoWindow(this._config);
		}
	}

	protected override bool _bWait {get{return (this._confirmWnd != null ? (this._confirmWnd.m_bClosed == false) : false);}}
}

/**
 * @brief ジェムスタミナ回復リクエスト
 */
public class GemRequestStaminaRecoverInShop : GemRequestStaminaRecover {
	public GemRequestStaminaRecoverInShop(ZnCallback.DefaultCallback cbRecv) : base(cbRecv) {}

	/// <summary>
	/// Shows the shortfall with a single button instead of yes/no.
	/// </summary>
	protected override void _showNeedGemMessage() {
		MessageManager mm = MessageManager.getInstance();
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addInputLevel(this._cbtType);
		config.addTexts(new string[]{Printf.printf(mm.getMessage(1940), this._cost - ProfileSystem.m_profileUser.m_gem)});
		config.addCloseButton(mm.getMessage(1909));
		this._confirmWnd = new WindowYesNoWindow(config);
	}

	/// <summary>
	/// Any close goes to FINISH without entering the shop.
	/// </summary>
	protected override void _waitNeedGemMessage() {
		if (this._confirmWnd.m_bClosed == true) {
			this._confirmWnd.release();
			this._confirmWnd = null;
			this._setPhase(_PHASE_FINISH);
		}
	}
}
