/**
 * @file GemRequestExtpedition.cs
 * @brief ジェム遠征リクエスト
 */
using pumpkin.display;
using pumpkin.text;

/**
 * @brief ジェム遠征リクエスト
 */
public class GemRequestExtpedition : GemRequestBase {
	protected int _extendType;
	protected int _resultMax;
	/// <summary>
	/// A display container whose text fields are filled in and shown as an image in the
	/// use-confirmation window.
	/// </summary>
	protected DisplayObjectContainer _gemMsgMc = null;

	public GemRequestExtpedition() {}

	public GemRequestExtpedition(ZnCallback.DefaultCallback cbRecv, DisplayObjectContainer gemMsg) {
		// Stored before `construct`; it is read later, when USE_CONFIRM is entered.
		this._gemMsgMc = gemMsg;
		this.construct(cbRecv);
	}

	public override void construct(ZnCallback.DefaultCallback cbRecv) {
		base.construct(cbRecv);
	}

	/// <summary>
	/// This request has no limit, so it always passes.
	/// </summary>
	protected override bool _checkLimit() {
		return (true);
	}

	protected override void _reqGemPrice() {
		NetMediator.getInstance().request(new NetTaskGemPrice(new ZnCallback.NetResultCallback(this._cbGemPrice)));
		this._bConnect = true;
	}

	protected void _cbGemPrice(NetResult res) {
		// Only the coupon price is read from the shared price response.
		this._cost = AScomp.toInt(res.data["expeditionCouponPrice"]);
		this._bConnect = false;
	}

	protected override string _useGemMsg {
		get {
			string text = string.Empty;
			text = ZnUtils.str2zenkaku(Printf.printf(MessageManager.getInstance().getMessage(1947), this._cost));
			return (text);
		}
	}

	protected override void _changeUseConfirm() {
		// Three text fields are located by tree path. The first two get message IDs and the third
		// gets `_useGemMsg`. The container is then passed to the window as an image rather than as
		// text.
		TextControl.setIdText(this._gemMsgMc.getChildByTree("text1Mc.textDt"), 1945, false, true);
		TextControl.setIdText(this._gemMsgMc.getChildByTree("text2Mc.textDt"), 1946, false, true);
		TextControl.setText(this._gemMsgMc.getChildByTree("text3Mc.textDt"), this._useGemMsg, false, true);

		MessageManager mm = MessageManager.getInstance();
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addInputLevel(this._cbtType);
		config.addImage(this._gemMsgMc);
		config.addYesNoButton(mm.getMessage(1), mm.getMessage(2));
		this._confirmWnd = new WindowYesNoWindow(config);
	}

	protected override void _reqGemConsume() {
		// Only the cost is sent; there is no type to echo.
		NetMediator.getInstance().request(new NetTaskGemExpeditionCoupon(new ZnCallback.NetResultCallback(this._cbGemConsume), this._cost));
		this._bConnect = true;
	}

	protected void _cbGemConsume(NetResult res) {
		MessageManager mm = MessageManager.getInstance();
		this._config = null;
		if (AScomp.toBoolean(res.data["bPriceValid"])) {
			int result = AScomp.toInt(res.data["result"]);
			// Unlike the extension request, a result of 0 alone counts as success.
			if (result == 0) {
				this._bSuccess = true;
				ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(res.data["gem"]));
				this._config = new WindowYesNoWindowConfig();
				this._config.addInputLevel(this._cbtType);
				this._config.addTexts(new string[]{ZnUtils.str2zenkaku(Printf.printf(mm.getMessage(1951), 5, this._resultMax))});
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
	/// Gems were already synced in `_cbGemConsume`. This step only shows whichever result window
	/// was built.
	/// </summary>
	protected override void _setResult() {
		if (this._config != null) {
			this._confirmWnd = new WindowYesNoWindow(this._config);
		}
	}

	/// <summary>
	/// True while the result window is open, holding RESULT.
	/// </summary>
	protected override bool _bWait {get{return (this._confirmWnd != null ? (this._confirmWnd.m_bClosed == false) : false);}}
}

/**
 * @brief ジェム遠征リクエスト
 */
public class GemRequestExtpeditionInShop : GemRequestExtpedition {
	public GemRequestExtpeditionInShop(ZnCallback.DefaultCallback cbRecv, DisplayObjectContainer gemMsgMc) {
		// The field is set first, then `GemRequestExtpedition.construct` is called, which forwards
		// to the base setup.
		this._gemMsgMc = gemMsgMc;
		base.construct(cbRecv);
	}

	/// <summary>
	/// Shows the shortfall with a single button; this variant offers no purchase.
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
	/// Any close goes to FINISH, skipping the shop path.
	/// </summary>
	protected override void _waitNeedGemMessage() {
		if (this._confirmWnd.m_bClosed == true) {
			this._confirmWnd.release();
			this._confirmWnd = null;
			this._setPhase(_PHASE_FINISH);
		}
	}
}
