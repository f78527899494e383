/*
 * Drives the gem shop screen as a phase machine: open() requests the deposit list from the server,
 * gem product ids are registered with InAppPaymentWrapper, store item info fills the scroll list,
 * and any incomplete purchase is restored before the "in" animation leads to SELECT, where taps
 * are accepted. _setPhase runs an entry handler only when the phase actually changes, and
 * control() runs the current phase's polling handler on each call. Phases therefore advance either
 * from callbacks or from polling. A tapped row goes through a confirm or limit dialog to Purchase,
 * and the result picks a message and the next phase. A purchase that stays suspended too long
 * re-initialises the wrapper and restores, comparing gem counts.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;
using Text = pumpkin.text.TextField;

//####################################################################################################
//####################################################################################################
//####################################################################################################

public class ShopGemList : ScrollViewBase
{
	/// <summary>
	/// Phase ids used by _setPhase and control(). _PHASE_NONE has no entry or polling handler, so
	/// the list sits idle there, and it is also the value _phase starts with.
	/// </summary>
	private const int _PHASE_NONE					=  0;
	private const int _PHASE_GET_PRODUCT_ID			=  1;
	private const int _PHASE_RECEIVE				=  2;
	private const int _PHASE_INCOMPLETE_PURCHASE	=  3;
	private const int _PHASE_RESTORE_PURCHASE		=  4;
	private const int _PHASE_IN						=  5;
	private const int _PHASE_SELECT					=  6;
	private const int _PHASE_PURCHASE_LIMIT			=  7;
	private const int _PHASE_PURCHASE_CONFIRM		=  8;
	private const int _PHASE_PURCHASE				=  9;
	private const int _PHASE_PURCHASE_FINISH		= 10;
	private const int _PHASE_WEBVIEW				= 11;
	private const int _PHASE_OUT					= 12;
	private const int _PHASE_GET_ITEM_ERROR			= 20;
	private const int _PHASE_SUSPEND_INFO			= 30;
	private const int _PHASE_SUSPEND_RESTORE		= 31;

	/// <summary>
	/// Compared in _controlPurchase against differences of ProfileSystem.getNowEpochTime(). The
	/// suspend path starts only once the difference is greater than 5, not when it equals 5.
	/// </summary>
	private const int _PURCHAGE_WAIT_TIME			= 5;

	//------------------------------
	private int _phase;
	/// <summary>
	/// Phase to take once the purchase result window closes, or at once when no window is shown. It
	/// is set in _changePurchaseFinish and _cbSuspendRestore.
	/// </summary>
	private int _nextPhase;
	//------------------------------
	private MovieClip _gemMc;
	//------------------------------
	private ButtonBase _infoBtn1;
	private ButtonBase _infoBtn2;
	/// <summary>
	/// Row last tapped in SELECT. Purchase uses its product id, and the /gem/ and /money/
	/// replacements read its name and price, so those messages need it set first.
	/// </summary>
	private ShopGemListItem _selectItem;
	//------------------------------
	private ArrayList _aStackItem = new ArrayList();
	//------------------------------
	private WindowYesNoWindow _confirmWnd;
	//------------------------------
	private string _url;
	/// <summary>
	/// Built once in the constructor and reopened with _url on each info button tap.
	/// </summary>
	private WindowWebViewScreen _webViewWindow;
	//------------------------------
	private InAppPaymentResult _purchaseResult;
	//------------------------------
	private ButtonManager _buttonMgr;
	//------------------------------
	private ZnCallback.BoolCallback _cbBackEnable;
	/// <summary>
	/// Gem count saved when the suspend path starts. _cbSuspendRestore compares it after the
	/// restore to tell whether gems were granted.
	/// </summary>
	private int _prevGem;
	/// <summary>
	/// -1 means no suspend has been seen yet in the current purchase; otherwise it holds the time
	/// of the first suspended poll.
	/// </summary>
	private int _suspendWaitTime;
	//------------------------------
	protected ArrayList _A_REPL_INFO = new ArrayList();

	//####################################################################################################
	//####################################################################################################
	//####################################################################################################

	public ShopGemList(DisplayObjectContainer parent, int cbtType, ButtonManager buttonMgr, ZnCallback.BoolCallback cbBackEnable)
	{
		// ------------------------------------------------------------
		string path = string.Empty;
		// Creates the shop clip from the Shop.swf resource and adds it to the parent before its
		// inner list container is handed to construct.
		path = "jemWinAndMs";
		_gemMc = ResourceManager.getInstance().createResource(path, "main/Shop.swf");
		parent.addChild(_gemMc);
		// ------------------------------------------------------------
		construct(
			this._gemMc.getChildByTree("jamMoneyMc.ListMc") as DisplayObjectContainer, null, null, null, cbtType
		);
		// The entries in _A_REPL_INFO store callbacks rather than values. /gem/ and /money/ are
		// resolved from _selectItem only when MessageUtil.keywordReplace builds a message, so
		// nothing is read from the selection here.
		_A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/gem/", "g"), this._cbReplGem));
		_A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/money/", "g"), this._cbReplMoney));
		// Holds the clip at its "stop" label until _changeIn plays "in".
		ZnUtils.StopLabel(_gemMc as DisplayObject, "stop");
		// ------------------------------------------------------------
		this._buttonMgr = buttonMgr;
		this._cbtType = cbtType;
		// ------------------------------------------------------------
		_infoBtn1 = _buttonMgr.createButton(this._gemMc.getChildByTree("jamMoneyMc.filter01Btn.filterMc") as MovieClip, this._cbInfo1);
		// Both info buttons stay disabled until the SELECT phase enables them.
		this._infoBtn1.enable(false);
		TextControl.setIdText(this._infoBtn1.getMc().getChildByTree("textMc.textDt") as Text, 1831, false, true);
		_infoBtn2 = _buttonMgr.createButton(this._gemMc.getChildByTree("jamMoneyMc.filter02Btn.filterMc") as MovieClip, this._cbInfo2);
		this._infoBtn2.enable(false);
		TextControl.setIdText(this._infoBtn2.getMc().getChildByTree("textMc.textDt") as Text, 1832, false, true);
		// ------------------------------------------------------------
		WindowWebViewScreenConfig config = new WindowWebViewScreenConfig();
		config.m_buttonType = 0;
		config.m_cbtType = _cbtType;
		// The single web view window reports its close to _cbCloseWebView, which returns the list
		// to SELECT.
		_webViewWindow = new WindowWebViewScreen(parent, this._cbCloseWebView, config);
		// ------------------------------------------------------------
		_cbBackEnable = cbBackEnable;
	}

	//##============================================================
	public void open()
	{
		// Starts the chain at the deposit list request. Calling it again while already in that
		// phase does nothing, because _setPhase ignores a repeat of the current phase.
		this._setPhase(_PHASE_GET_PRODUCT_ID);
	}

	//##============================================================
	public bool isOpened
	{
		get {
			// True only while waiting for a tap; during dialogs, purchases and animations it is
			// false.
			return this._phase == _PHASE_SELECT;
		}
	}

	//##============================================================
	public void close()
	{
		// Plays the "out" animation; isClosed turns true once _controlOut sees the "end" label.
		this._setPhase(_PHASE_OUT);
	}

	//##============================================================
	public bool isClosed
	{
		get {
			// Also true before open() is first called, since _phase starts at 0.
			return _phase == _PHASE_NONE;
		}
	}
	
	//##============================================================
	/// <summary>
	/// 解放
	/// </summary>
	public override void release()
	{
		base.release();
		// ------------------------------------------------------------
		ZnUtils.removeParent(_gemMc);
		// The clip is detached from its parent after base.release() has run.
		_gemMc = null;
		// ------------------------------------------------------------
		this._cbBackEnable = null;
		// ------------------------------------------------------------
		int max = this._aStackItem.Count;
		// Pooled rows were removed from _aItem by clearItem, so they are released here separately.
		for (int i = 0; i < max; ++i) {
			ScrollViewItemBase item = this._aStackItem[i] as ScrollViewItemBase;
			item.release();
		}
		_aStackItem = null;
		// ------------------------------------------------------------
		if (this._confirmWnd != null) {
			this._confirmWnd.release();
			this._confirmWnd = null;
		}
		if (this._infoBtn1 != null) {
			// Each info button is removed from the shared button manager before it is released.
			this._buttonMgr.delButton(this._infoBtn1);
			this._infoBtn1.release();
			this._infoBtn1 = null;
		}
		if (this._infoBtn2 != null) {
			this._buttonMgr.delButton(this._infoBtn2);
			this._infoBtn2.release();
			this._infoBtn2 = null;
		}
		if (this._webViewWindow != null) {
			this._webViewWindow.release();
			this._webViewWindow = null;
		}
	}
	
	//##============================================================
	/// <summary>
	/// 有効無効を設定
	/// </summary>
	public override void enable(bool bEnable)
	{
		base.enable(bEnable);
	}
	
	//##############################################################
	private void _setPhase(int phase)
	{
		// Entry handlers run only on a real change. Requesting the current phase again runs
		// nothing, and _PHASE_NONE has no entry handler at all.
		if (this._phase != phase) {
			this._phase = phase;
			switch (this._phase) {
			case _PHASE_GET_PRODUCT_ID:				this._changeGetProductId();				break;
			case _PHASE_RECEIVE:					this._changeReceive();					break;
			case _PHASE_IN:							this._changeIn();						break;
			case _PHASE_SELECT:						this._changeSelect();					break;
			case _PHASE_PURCHASE_LIMIT:				this._changePurchaseLimit();			break;
			case _PHASE_INCOMPLETE_PURCHASE:		this._changeIncompletePurchase();		break;
			case _PHASE_RESTORE_PURCHASE:			this._changeRestorePurchase();			break;
			case _PHASE_PURCHASE_CONFIRM:			this._changePurchaseConfirm();			break;
			case _PHASE_PURCHASE:					this._changePurchase();					break;
			case _PHASE_PURCHASE_FINISH:			this._changePurchaseFinish();			break;
			case _PHASE_WEBVIEW:					this._changeWebView();					break;
			case _PHASE_GET_ITEM_ERROR:				this._changeGetItemError();				break;
			case _PHASE_SUSPEND_INFO:				this._changeSuspendInfo();				break;
			case _PHASE_SUSPEND_RESTORE:			this._changeSuspendRestore();			break;
			case _PHASE_OUT:						this._changeOut();						break;
			}
		}
	}
	
	//----------------------------------------
	public override void control()
	{
		// Each call polls the current phase first, then lets any open dialog run, then runs the
		// base scroll view.
		switch (this._phase) {
		case _PHASE_GET_PRODUCT_ID:					this._controlGetProductId();				break;
		case _PHASE_RECEIVE:						this._controlReceive();						break;
		case _PHASE_IN:								this._controlIn();							break;
		case _PHASE_SELECT:							this._controlSelect();						break;
		case _PHASE_PURCHASE_LIMIT:					this._controlPurchaseLimit();				break;
		case _PHASE_INCOMPLETE_PURCHASE:			this._controlIncompletePurchase();			break;
		case _PHASE_RESTORE_PURCHASE:				this._controlRestorePurchase();				break;
		case _PHASE_PURCHASE_CONFIRM:				this._controlPurchaseConfirm();				break;
		case _PHASE_PURCHASE:						this._controlPurchase();					break;
		case _PHASE_PURCHASE_FINISH:				this._controlPurchaseFinish();				break;
		case _PHASE_WEBVIEW:						this._controlWebView();						break;
		case _PHASE_GET_ITEM_ERROR:					this._controlGetItemError();				break;
		case _PHASE_SUSPEND_INFO:					this._controlSuspendInfo();					break;
		case _PHASE_SUSPEND_RESTORE:				this._controlSuspendRestore();				break;
		case _PHASE_OUT:							this._controlOut();							break;
		}
		// Dialogs are advanced only from here, so a dialog progresses only while control() keeps
		// being called.
		if (this._confirmWnd != null) {
			this._confirmWnd.control();
		}
		base.control();
	}
	
	//##############################################################
	public void setItem(List<InAppPaymentItemInfo> infos)
	{
		// Every current row goes back to the pool before rebuilding, so calling setItem twice does
		// not stack rows.
		clearItem();
		// ------------------------------------------------------------
		foreach (InAppPaymentItemInfo info in infos) {
			// 課金商品情報の取得が終わってない場合は表示しない
			if (!info.isReadyStoreInfo()) {
				continue;
			}
			ShopGemListItem item = null;
			// A row from the _aStackItem pool is reused when one exists; pooled rows keep the
			// _cbSelectGem callback they were created with.
			if (this._aStackItem.Count > 0) {
				item = AScomp.pop(this._aStackItem) as ShopGemListItem;
			} else {
				item = new ShopGemListItem(this._cbSelectGem);
			}
			// setup rewrites all of the row's text, including blanking the detail rows, so text
			// from the row's last use is replaced.
			item.setup(info);
			item.enable(true);
			this._addItem(item);
		}
	}

	//------------------------------------------------------------
	public void clearItem()
	{
		// ------------------------------------------------------------
		foreach (ShopGemListItem item in this._aItem) {
			// Sprites are detached and rows disabled, so a pooled row neither shows nor reacts to
			// input.
			if (item.m_sprite.parent != null) {
				item.m_sprite.parent.removeChild(item.m_sprite);
			}
			item.enable(false);
			this._aStackItem.Add(item);
		}
		// A fresh list replaces _aItem, so pooled rows are no longer counted as items.
		this._aItem = new ArrayList();
	}

#region Phase
	//============================================================
	protected void _changeGetProductId()
	{
		// The reply arrives in _cbGetProductIdReceive, which advances the phase. The polling
		// handler has nothing to do in the meantime.
		NetTaskShopGetDepositList task = new NetTaskShopGetDepositList(this._cbGetProductIdReceive);
		NetMediator.getInstance().request(task);
	}
	
	//------------------------------------------------------------
	protected void _controlGetProductId()
	{
	}

	//============================================================
	protected void _cbGetProductIdReceive(NetResult res)
	{
		// ------------------------------------------------------------
		InAppPaymentWrapper.getInstance().ClearProductId();
		// ------------------------------------------------------------
		ArrayList aDepositInfo = res.data["aDepositInfo"] as ArrayList;
		// Ids were cleared just before, so a repeat of this request starts from an empty set. Only
		// entries whose deviceType is 2 are registered, keyed by their itemId.
		for (int i = 0; i < aDepositInfo.Count; ++i)
		{
			Hashtable depositInfo = aDepositInfo[i] as Hashtable;
			// Entries that are not Hashtables are skipped.
			if (depositInfo == null) {
				continue;
			}
			if (AScomp.toInt(depositInfo["deviceType"]) == 2) {
				// ジェムのみ
				InAppPaymentItemGem itemGem = new InAppPaymentItemGem(depositInfo);
				InAppPaymentWrapper.getInstance().SetProductId(depositInfo["itemId"] as string, itemGem);
			}
		}
		// ------------------------------------------------------------
		this._setPhase(_PHASE_RECEIVE);
	}

	//============================================================
	private void _changeReceive()
	{
		// Asks the store for details of the registered products; _cbItemInfo receives the answer.
		InAppPaymentWrapper.getInstance().GetPaymentItemInfos(true, _cbItemInfo);
	}
	
	//------------------------------------------------------------
	/// <summary>
	/// 商品価格情報の取得待ち
	/// </summary>
	private void _controlReceive()
	{
	}

	//============================================================
	/// <summary>
	/// 課金商品情報の取得が返ってきたら
	/// </summary>
	private void _cbItemInfo(InAppPaymentResult result)
	{
		// ------------------------------------------------------------
		if (result.errorCode == InAppPaymentErrorCode.ERR_SUCCESS) {
			// Rows are built only on success. Any other error code shows the load error dialog,
			// which ends in _PHASE_NONE.
			this.setItem(result.data["itemInfos"] as List<InAppPaymentItemInfo>);
			this._setPhase(_PHASE_INCOMPLETE_PURCHASE);
		} else {
			this._setPhase(_PHASE_GET_ITEM_ERROR);
		}
	}


	//============================================================
	private void _changeIncompletePurchase()
	{
	}
	
	//------------------------------------------------------------
	private void _controlIncompletePurchase()
	{
		// Runs on the first control() call after item info arrives. With a pending purchase it is
		// restored first; otherwise the list goes straight to the in animation.
		if (InAppPaymentWrapper.getInstance().HasIncompletePurchase()) {
			this._setPhase(_PHASE_RESTORE_PURCHASE);
		} else {
			this._setPhase(_PHASE_IN);
		}
	}

	//============================================================
	private void _changeRestorePurchase()
	{
		InAppPaymentWrapper.getInstance().RestorePurchase(this._cbRestorePurchase);
	}
	
	//------------------------------------------------------------
	private void _controlRestorePurchase()
	{
	}

	//----------------------------------------
	private void _cbRestorePurchase(InAppPaymentResult result)
	{
		// verifyGem is called only when the result holds a gem entry, and the phase moves to IN in
		// both cases.
		if (result.data["gem"] != null) {
			ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(result.data["gem"]));
		}
		// ------------------------------------------------------------
		this._setPhase(_PHASE_IN);
	}

	//============================================================
	private void _changeIn()
	{
		// _controlIn then waits for the "stay" label before accepting taps.
		ZnUtils.playLabel(_gemMc, "in");
	}
	
	//------------------------------------------------------------
	private void _controlIn()
	{
		if (AScomp.currentFrameLabel(_gemMc) == "stay") {
			this._setPhase(_PHASE_SELECT);
		}
	}

	//============================================================
	private void _changeSelect()
	{
		// Enables the list, both info buttons and the back control together. The dialog, web view
		// and out phases disable this same set.
		this.enable(true);
		this._infoBtn1.enable(true);
		this._infoBtn2.enable(true);
		if (this._cbBackEnable != null) {
			this._cbBackEnable(true);
		}
	}
	
	//------------------------------------------------------------
	private void _controlSelect()
	{
	}

	//============================================================
	private void _changePurchaseLimit()
	{
		// ------------------------------------------------------------
		this.enable(false);
		this._infoBtn1.enable(false);
		this._infoBtn2.enable(false);
		if (this._cbBackEnable != null) {
			this._cbBackEnable(false);
		}
		// ------------------------------------------------------------
		MessageManager messageManager = MessageManager.getInstance();
		// Message 1924 has /gem/ and /money/ filled from the selected row and is shown with a
		// single close button labelled with message 1909.
		string message = messageManager.getMessage(1924);
		message = MessageUtil.keywordReplace(message, this._A_REPL_INFO);
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addInputLevel(this._cbtType);
		config.addTexts(new string[] { message });
		config.addCloseButton(messageManager.getMessage(1909));
		this._confirmWnd = new WindowYesNoWindow(config);
	}
	
	//------------------------------------------------------------
	/// <summary>
	/// 購入不可ダイアログ
	/// </summary>
	private void _controlPurchaseLimit()
	{
		// Once the close button is used, the dialog is released and the list returns to SELECT,
		// which re-enables input.
		if (this._confirmWnd.m_bClosed) {
			this._confirmWnd.release();
			this._confirmWnd = null;
			this._setPhase(_PHASE_SELECT);
		}
	}

	//============================================================
	/// <summary>
	/// 購入確認ダイアログ
	/// </summary>
	private void _changePurchaseConfirm()
	{
		// ------------------------------------------------------------
		this.enable(false);
		this._infoBtn1.enable(false);
		this._infoBtn2.enable(false);
		if (this._cbBackEnable != null) {
			this._cbBackEnable(false);
		}
		// ------------------------------------------------------------
		MessageManager messageManager = MessageManager.getInstance();
		// Same layout as the limit dialog, but it uses message 1922 and yes/no buttons labelled
		// with messages 1 and 2.
		string message = messageManager.getMessage(1922);
		message = MessageUtil.keywordReplace(message, this._A_REPL_INFO);
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addInputLevel(this._cbtType);
		config.addTexts(new string[] { message });
		config.addYesNoButton(messageManager.getMessage(1), messageManager.getMessage(2));
		this._confirmWnd = new WindowYesNoWindow(config);
	}
	
	//------------------------------------------------------------
	/// <summary>
	/// 購入確認ダイアログ
	/// </summary>
	private void _controlPurchaseConfirm()
	{
		if (this._confirmWnd.m_bClosed) {
			// m_bWasYes is read before release. Yes goes on to PURCHASE, and no goes back to
			// SELECT.
			bool bWasYes = this._confirmWnd.m_bWasYes;
			this._confirmWnd.release();
			this._confirmWnd = null;	
			this._setPhase(bWasYes? _PHASE_PURCHASE : _PHASE_SELECT);
		}
	}
	
	//============================================================
	private void _changePurchase()
	{
		// Reset so that _controlPurchase times from the first suspended poll of this purchase.
		this._suspendWaitTime = -1;
		// The result comes back through _cbPurchase, which stores it and moves to PURCHASE_FINISH.
		InAppPaymentWrapper.getInstance().Purchase(this._selectItem.m_productId, this._cbPurchase);
	}

	//------------------------------------------------------------
	private void _controlPurchase()
	{
		// Example: the first suspended poll at time 1000 stores 1000. At 1005 the difference of 5
		// is not above the limit; at 1006 it is, and the suspend path starts. The stamp is kept if
		// suspend stops being reported, so a later suspend is measured from the first one.
		if (InAppPaymentWrapper.getInstance().IsSuspend()) {
			int time = ProfileSystem.getInstance().getNowEpochTime();
			if (this._suspendWaitTime == -1) {
				this._suspendWaitTime = time;
			} else if (time - this._suspendWaitTime > _PURCHAGE_WAIT_TIME) {
				this._setPhase(_PHASE_SUSPEND_INFO);
			}
		}
	}
	
	//------------------------------------------------------------
	private void _cbPurchase(InAppPaymentResult result)
	{
		// Stored for _changePurchaseFinish, which reads it once and then clears it.
		this._purchaseResult = result;
		this._setPhase(_PHASE_PURCHASE_FINISH);
	}

	//============================================================
	private void _changePurchaseFinish()
	{
		MessageManager messageManager = MessageManager.getInstance();
		bool bWindow = true;
		string message = string.Empty;
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addInputLevel(this._cbtType);
		// Every window built here calls _cbPurchaseFinish when it closes, which releases the
		// window and takes _nextPhase.
		config.addClosedCallback(this._cbPurchaseFinish);
		// ------------------------------------------------------------
		switch (this._purchaseResult.errorCode) {
		case InAppPaymentErrorCode.ERR_SUCCESS:
			// The gem total from the result goes to the profile before the success message is
			// shown; closing that message leaves the shop through OUT.
			ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(this._purchaseResult.data["gem"]));
			message = MessageManager.getInstance().getMessage(1923);
			message = MessageUtil.keywordReplace(message, this._A_REPL_INFO);
			config.addTexts(new string[] { message });
			config.addCloseButton(_PHASE_PURCHASE_FINISH);
			this._nextPhase = _PHASE_OUT;
			break;
		case InAppPaymentErrorCode.ERR_SECURE_RETRY:			// エラー：セキュアチェック連続購入エラー処理 購入回数制限エラーを出したあとに、再度購入を求める
		case InAppPaymentErrorCode.ERR_SECURE_RETRY_OK:			// エラー：セキュアチェック連続購入エラー処理 購入回数制限エラーではないとサーバから返ってきたとき、５秒以内に購入を試みた場合はこちらを返す
			// The secure-retry codes show nothing and return to SELECT through
			// _controlPurchaseFinish.
			this._nextPhase = _PHASE_SELECT;
			bWindow = false;
			break;
		// ------------------------------------------------------------
		case InAppPaymentErrorCode.ERR_LIMIT_OVER:
			// Limit and denied errors close the shop after their message, while invalid and wrong
			// errors return to SELECT.
			message = messageManager.getMessage(1924);
			config.addTexts(new string[] { message });
			config.addCloseButton(messageManager.getMessage(1909));
			this._nextPhase = _PHASE_OUT;
			break;
		case InAppPaymentErrorCode.ERR_DENIED:
			message = messageManager.getMessage(1925);
			config.addTexts(new string[] { message });
			config.addCloseButton(messageManager.getMessage(1909));
			this._nextPhase = _PHASE_OUT;
			break;
		// ------------------------------------------------------------
		case InAppPaymentErrorCode.ERR_INVALID:
			message = messageManager.getMessage(1928);
			config.addTexts(new string[] { message });
			config.addCloseButton(messageManager.getMessage(1909));
			this._nextPhase = _PHASE_SELECT;
			break;
		case InAppPaymentErrorCode.ERR_WRONG:
			message = messageManager.getMessage(1929);
			config.addTexts(new string[] { message });
			config.addCloseButton(messageManager.getMessage(1909));
			this._nextPhase = _PHASE_SELECT;
			break;
		case InAppPaymentErrorCode.ERR_NOT_FOUND:
			message = messageManager.getMessage(1936);
			config.addTexts(new string[] { message });
			config.addCloseButton(messageManager.getMessage(1909));
			// Not-found restarts at the deposit list request, which rebuilds the product ids and
			// the rows.
			this._nextPhase = _PHASE_GET_PRODUCT_ID;
			break;
		// ------------------------------------------------------------
		default:
			// Any other code opens the network error dialog with a code made from the error, and
			// no window is created here.
			ProcessMain.getInstance().dispNetErrorDialog(80000, InAppPaymentErrorCode.makeNetErrorCode(this._purchaseResult.errorCode));
			bWindow = false;
			break;
		}
		// Cleared once it has been read.
		this._purchaseResult = null;
		// ------------------------------------------------------------
		if (bWindow) {
			// Without a window, _confirmWnd stays null, so _controlPurchaseFinish moves to
			// _nextPhase on the next control() call.
			this._confirmWnd = new WindowYesNoWindow(config);
		}
	}
	
	//------------------------------------------------------------
	private void _controlPurchaseFinish()
	{
		// Handles the cases where no window was shown; when a window is open, its close callback
		// makes the move instead.
		if (this._confirmWnd == null) {
			this._setPhase(this._nextPhase);
		}
	}
	
	//------------------------------------------------------------
	private void _cbPurchaseFinish(WindowYesNoWindow window)
	{
		// Shared by the purchase result windows and the suspend-restore success window.
		this._confirmWnd.release();
		this._confirmWnd = null;
		// ------------------------------------------------------------
		this._setPhase(this._nextPhase);
	}

	//============================================================
	private void _changeSuspendInfo()
	{
		// ------------------------------------------------------------
		this._prevGem = ProfileSystem.m_profileUser.m_gem;
		// The gem count has just been saved. The wrapper is shut down and started again, then
		// _cbInitPurchase reloads item info before SUSPEND_RESTORE runs the restore.
		InAppPaymentWrapper.getInstance().Uninit();
		InAppPaymentWrapper.getInstance().Init(this._cbInitPurchase);
	}
	
	//------------------------------------------------------------
	private void _controlSuspendInfo()
	{
	}

	//============================================================
	protected void _cbInitPurchase(InAppPaymentResult result)
	{
		// The init result is not inspected; item info is fetched either way.
		InAppPaymentWrapper.getInstance().GetPaymentItemInfos(true, this._cbGetPaymentItemInfosReceive);
	}

	//============================================================
	protected void _cbGetPaymentItemInfosReceive(InAppPaymentResult result)
	{
		// Only the arrival of item info matters here; its content is not used.
		this._setPhase(_PHASE_SUSPEND_RESTORE);
	}

	//============================================================
	private void _changeSuspendRestore()
	{
		InAppPaymentWrapper.getInstance().RestorePurchase(this._cbSuspendRestore);
	}
	
	//------------------------------------------------------------
	private void _controlSuspendRestore()
	{
	}

	//----------------------------------------
	private void _cbSuspendRestore(InAppPaymentResult result)
	{
		// Example: 300 gems before and 300 after means nothing was granted, so the list quietly
		// returns to SELECT. 300 before and 400 after shows message 1923, and closing it leads to
		// OUT.
		if (this._prevGem == ProfileSystem.m_profileUser.m_gem) {
			this._setPhase(_PHASE_SELECT);
		} else {
			// 成功
			// ------------------------------------------------------------
			string message = MessageManager.getInstance().getMessage(1923);
			message = MessageUtil.keywordReplace(message, this._A_REPL_INFO);
			WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
			config.addInputLevel(this._cbtType);
			config.addClosedCallback(this._cbPurchaseFinish);
			config.addTexts(new string[] { message });
			config.addCloseButton(_PHASE_PURCHASE_FINISH);
			this._confirmWnd = new WindowYesNoWindow(config);
			// Set after the window is made; it is read only when _cbPurchaseFinish runs on close.
			this._nextPhase = _PHASE_OUT;
		}
	}

	//============================================================
	private void _changeWebView()
	{
		this.enable(false);
		this._infoBtn1.enable(false);
		this._infoBtn2.enable(false);
		if (this._cbBackEnable != null) {
			this._cbBackEnable(false);
		}
		// _url was set by the info button callback just before this phase was entered.
		this._webViewWindow.open(this._url);
	}
	
	//------------------------------------------------------------
	private void _controlWebView()
	{
	}

	//----------------------------------------
	private void _cbCloseWebView(WindowWebViewScreen wnd)
	{
		// Any close of the web view returns to SELECT, which re-enables input.
		this._setPhase(_PHASE_SELECT);
	}

	//============================================================
	private void _changeGetItemError()
	{
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addInputLevel(this._cbtType);
		// Message 1935 is shown with one close button; _controlGetItemError then goes to NONE
		// without playing the out animation.
		config.addTexts(new string[] { MessageManager.getInstance().getMessage(1935) });
		config.addCloseButton(_PHASE_PURCHASE_FINISH);
		this._confirmWnd = new WindowYesNoWindow(config);
	}
	
	//------------------------------------------------------------
	private void _controlGetItemError()
	{
		if (this._confirmWnd.m_bClosed) {
			this._confirmWnd.release();
			this._confirmWnd = null;
			this._setPhase(_PHASE_NONE);
		}
	}

	//============================================================
	private void _changeOut()
	{
		this.enable(false);
		this._infoBtn1.enable(false);
		this._infoBtn2.enable(false);
		if (this._cbBackEnable != null) {
			this._cbBackEnable(false);
		}
		// Input is disabled before the out animation starts; _controlOut waits for the "end" label
		// and then goes to NONE.
		ZnUtils.playLabel(this._gemMc, "out");
	}
	
	//------------------------------------------------------------
	private void _controlOut()
	{
		if (AScomp.currentFrameLabel(this._gemMc) == "end") {
			this._setPhase(_PHASE_NONE);
		}
	}
#endregion Phase	
	
	//##############################################################
	protected void _cbSelectGem(ScrollViewItemBase item)
	{
		// Taps outside SELECT are ignored, so a second tap while a dialog is open does nothing.
		if (this._phase == _PHASE_SELECT) {
			ShopGemListItem gemItem = item as ShopGemListItem;
			if (gemItem != null) {
				this._selectItem = gemItem;
				gemItem.touchEnd();
				// Billing support decides between the purchase confirm dialog and the purchase
				// limit dialog.
				this._setPhase(InAppPaymentWrapper.getInstance().IsBillingSupported()? _PHASE_PURCHASE_CONFIRM : _PHASE_PURCHASE_LIMIT);
			}
		}
	}

	//============================================================
	private void _cbClose(ButtonBase btn, AsPoint pos)
	{
		this.close();
	}

	//============================================================
	private void _cbInfo1(ButtonBase btn, AsPoint pos)
	{
		// The two info buttons share the web view phase, and each supplies its own URL from
		// ProfileSystem.
		this._url = ProfileSystem.getInstance().m_rsettlementUrl;
		this._setPhase(_PHASE_WEBVIEW);
	}

	//============================================================
	private void _cbInfo2(ButtonBase btn, AsPoint pos)
	{
		this._url = ProfileSystem.getInstance().m_legallyUrl;
		this._setPhase(_PHASE_WEBVIEW);
	}
	
	//============================================================
	protected string _cbReplGem()
	{
		// Evaluated when a message is built, so it uses the name of the last tapped row.
		return ZnUtils.str2zenkaku(Printf.printf("%s", this._selectItem.m_name));
	}
	
	//============================================================
	protected string _cbReplMoney()
	{
		// Evaluated when a message is built, so it uses the price of the last tapped row,
		// formatted with %d.
		return ZnUtils.str2zenkaku(Printf.printf("%d", this._selectItem.m_money));
	}
}
