/**
 * @file GemRequestExtend.cs
 * @brief ジェム増設リクエスト
 */
using pumpkin.display;
using pumpkin.text;

/**
 * @brief ジェム増設リクエスト
 */
public class GemRequestExtend : GemRequestBase {
	/// <summary>
	/// Selects farm or equipment. Any other value falls through every switch: the limit passes,
	/// `_cost` stays 0, and the confirmation text is empty.
	/// </summary>
	protected int _extendType;
	/// <summary>
	/// The new maximum returned by the server (`extendMax`), written to the profile in `_setResult`
	/// only on success.
	/// </summary>
	protected int _resultMax;

	public GemRequestExtend() {}

	/// <summary>
	/// `extendType` defaults to farm when omitted.
	/// </summary>
	public GemRequestExtend(ZnCallback.DefaultCallback cbRecv, int extendType = ConstDefine.EXTEND_TYPE_FARM) {
		this.construct(cbRecv, extendType);
	}

	/// <summary>
	/// `_extendType` must be set before `base.construct`, because that call runs `_checkLimit`
	/// immediately.
	/// </summary>
	public void construct(ZnCallback.DefaultCallback cbRecv, int extendType) {
		this._extendType = extendType;
		base.construct(cbRecv);
	}

	/// <summary>
	/// Example: an `m_monsterMax` of 495 passes, while 500 fails and opens the warning.
	/// </summary>
	protected override bool _checkLimit() {
		bool bChk = true;
		switch (this._extendType) {
		case ConstDefine.EXTEND_TYPE_FARM:		bChk = ProfileSystem.m_profileUser.m_monsterMax < 500;		break;
		case ConstDefine.EXTEND_TYPE_EQUIP:		bChk = ProfileSystem.m_profileUser.m_equipMax < 500;		break;
		}
		return (bChk);
	}

	protected override string _limitWarningMsg {get{return (MessageManager.getInstance().getMessage(1956));}}

	protected override void _reqGemPrice() {
		// Holds GEM_CHECK until `_cbGemPrice` clears `_bConnect`.
		NetMediator.getInstance().request(new NetTaskGemPrice(new ZnCallback.NetResultCallback(this._cbGemPrice)));
		this._bConnect = true;
	}

	protected void _cbGemPrice(NetResult res) {
		switch (this._extendType) {
		// The same price response carries both prices; `_extendType` picks which one becomes
		// `_cost`.
		case ConstDefine.EXTEND_TYPE_FARM:	this._cost = AScomp.toInt(res.data["farmExtendPrice"]);		break;
		case ConstDefine.EXTEND_TYPE_EQUIP:	this._cost = AScomp.toInt(res.data["equipExtendPrice"]);	break;
		}
		this._bConnect = false;
	}

	protected override string _useGemMsg {
		get {
			string text = string.Empty;
			switch (this._extendType) {
			// The format arguments are the cost, 5, the current maximum, and 500, the same bound
			// `_checkLimit` tests. The result goes through `ZnUtils.str2zenkaku`.
			case ConstDefine.EXTEND_TYPE_FARM:	text = ZnUtils.str2zenkaku(Printf.printf(MessageManager.getInstance().getMessage(1943), this._cost, 5, ProfileSystem.m_profileUser.m_monsterMax, 500));	break;
			case ConstDefine.EXTEND_TYPE_EQUIP:	text = ZnUtils.str2zenkaku(Printf.printf(MessageManager.getInstance().getMessage(1944), this._cost, 5, ProfileSystem.m_profileUser.m_equipMax, 500));	break;
			}
			return (text);
		}
	}

	protected override void _reqGemConsume() {
		// The server receives both the extension type and the cost that was shown to the user.
		NetMediator.getInstance().request(new NetTaskGemExtend(new ZnCallback.NetResultCallback(this._cbGemConsume), this._extendType, this._cost));
		this._bConnect = true;
	}

	protected void _cbGemConsume(NetResult res) {
		MessageManager mm = MessageManager.getInstance();
		this._config = null;
		// There are three outcomes. An invalid price gets one message. A valid price with result 0
		// and an echoed type that matches is a success. Anything else gets a message chosen by
		// result code 3, 4 or other.
		if (AScomp.toBoolean(res.data["bPriceValid"])) {
			int result = AScomp.toInt(res.data["result"]);
			// A result of 0 with a different echoed type is handled as failure. Its switch on 0
			// takes the default message.
			if (result == 0 && this._extendType == AScomp.toInt(res.data["extendType"])) {
				this._bSuccess = true;
				this._resultMax = AScomp.toInt(res.data["extendMax"]);
				// The held gem count is brought in line with the value the server returns.
				ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(res.data["gem"]));
				this._config = new WindowYesNoWindowConfig();
				this._config.addInputLevel(this._cbtType);
				switch (this._extendType) {
				case ConstDefine.EXTEND_TYPE_FARM:	this._config.addTexts(new string[]{ZnUtils.str2zenkaku(Printf.printf(mm.getMessage(1949), 5, this._resultMax))});	break;
				case ConstDefine.EXTEND_TYPE_EQUIP:	this._config.addTexts(new string[]{ZnUtils.str2zenkaku(Printf.printf(mm.getMessage(1950), 5, this._resultMax))});	break;
				}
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
		// This is cleared last, so `_config` and `_resultMax` are ready before `_controlRequest`
		// moves to RESULT.
		this._bConnect = false;
	}

	/// <summary>
	/// The profile maximum changes only on success, but a result window opens whenever a config was
	/// built.
	/// </summary>
	protected override void _setResult() {
		if (this._bSuccess) {
			switch (this._extendType) {
			case ConstDefine.EXTEND_TYPE_FARM:	ProfileSystem.m_profileUser.m_monsterMax = this._resultMax;	break;
			case ConstDefine.EXTEND_TYPE_EQUIP:	ProfileSystem.m_profileUser.m_equipMax = this._resultMax;	break;
			}
		}
		if (this._config != null) {
			this._confirmWnd = new WindowYesNoWindow(this._config);
		}
	}

	/// <summary>
	/// True while the result window is still open, which keeps RESULT from moving to FINISH.
	/// </summary>
	protected override bool _bWait {get{return (this._confirmWnd != null ? (this._confirmWnd.m_bClosed == false) : false);}}
}

/**
 * @brief ジェム増設リクエスト
 */
public class GemRequestExtendInShop : GemRequestExtend {
	// 増設の種類（ConstDefine.EXTEND_TYPE_*）
	public static class EXTEND_TYPE {
		/// <summary>
		/// These are aliases for the `ConstDefine` values, so callers can name the type through
		/// this class.
		/// </summary>
		public const int FARM = ConstDefine.EXTEND_TYPE_FARM;
		public const int EQUIP = ConstDefine.EXTEND_TYPE_EQUIP;
	}

	/// <summary>
	/// The implicit parameterless base constructor runs first. `construct` then sets `_extendType`
	/// before starting the phases.
	/// </summary>
	public GemRequestExtendInShop(ZnCallback.DefaultCallback cbRecv, int extendType) {
		this.construct(cbRecv, extendType);
	}

	/// <summary>
	/// Shows a different shortfall message with a single button instead of yes/no. The shortfall
	/// uses the same cost-minus-gems formula.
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
	/// Any close ends the request, so this variant never enters the shop path.
	/// </summary>
	protected override void _waitNeedGemMessage() {
		if (this._confirmWnd.m_bClosed == true) {
			this._confirmWnd.release();
			this._confirmWnd = null;
			this._setPhase(_PHASE_FINISH);
		}
	}
}
