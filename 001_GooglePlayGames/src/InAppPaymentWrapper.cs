/*
 * Wraps Google Play in-app billing for gem purchases as a lazily created singleton. Callers
 * register a ResultCallback per event kind, GoogleIABManager events drive the flow, and onEvent
 * hands each finished result to the callbacks waiting on that event id. A purchase first asks the
 * game server to start a transaction and saves the receipt through PrefLastReceipt. It then buys
 * and consumes through GoogleIAB and reports the consumed receipt to the server. Restore walks the
 * saved receipts first and the store's unconsumed purchases second, one item per step, re-entering
 * restorePurchaseAndroid until both are empty.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class InAppPaymentWrapper {
	// リストアできるまで待つ秒数
	public const float IOS_RESTORE_PURCHASE_TRANSACTION_EVENT_WAIT = 3000.0f;

	// Foxイベント名 プレフィックス
	private const string FOX_PURCHASE_EVENT_NAME_PREFIX = "EVENT_PURCHASE_AND_GEM_";

	// delegate
	private delegate void EventCallback(ResultCallback callback);

	/// <summary>
	/// Callback type taken by Init, GetPaymentItemInfos, Purchase and RestorePurchase; the result
	/// carries an error number and a Hashtable payload.
	/// </summary>
	public delegate void ResultCallback(InAppPaymentResult result);

	// 内部状態
	private List<InAppPaymentWrapperEvent> _callbacks = new List<InAppPaymentWrapperEvent>();
    private bool _bInitialized;											// 初期化済み
	private bool _bBillingSupported;									// 支払いサポートの状態
    private bool _bPurchasing;											// 課金中
    private bool _bStoreWaiting;											// ストアが返答するのを待っている
    private bool _bRestore;												// リストア中
	/// <summary>
	/// Set by RestorePurchase when the wrapper was not initialised; onFinishTransaction calls
	/// Uninit when it is set.
	/// </summary>
	private bool _bRestoreInitialize;									// リストア用に初期化中
    /// <summary>
    /// True once the server start call succeeded for the current unconsumed store item, so the next
    /// restore step consumes it instead of starting it again; reset in
    /// onRestorePurchaseCompletedEvent.
    /// </summary>
    private bool _bRestoreItemChecked;									// リストア済みのアイテムを全部チェック済み
    /// <summary>
    /// Set by cbPurchaseGemStart when the server refuses the current restore item; the next restore
    /// step drops the head of the list being walked and clears the flag.
    /// </summary>
    private bool _bRestoreItemCheckError;								// リストアチェック中にエラーが発生した
    /// <summary>
    /// While true, onConsumeSucceededEvent skips building and re-saving purchase info, because the
    /// receipt came from storage already.
    /// </summary>
    private bool _bRestorePref;											// 前回起動時のリストアで使用するプリファレンスから取ってきたものが含まれているか
	private InAppPaymentPurchaseInfo					_purchaseInfo;	// 購入情報
	private string												_productId;		// 購入行動Wrapper.Purchaseで渡されたPID
	private List<InAppPaymentItemInfo>					_itemInfos = new List<InAppPaymentItemInfo>();	// ストアから取得した商品情報
	private Hashtable										_bridgeStop;	// 購入・課金処理を停止情報
	private IncompleteReceipt							_incompleteReceipt;	// リストア中のOURのレシート情報
	private bool													_bSuspend;			// 中断中
	private InAppPaymentResult								_result;			// 購入後の結果。_bRestore==trueならrestorePurchase()の呼び出し後
    // Android用
    private List<GooglePurchase>                        _unconsumedItems;   // 消費されていないアイテムリスト Android用
	/// <summary>
	/// Saved receipts sent to the server during the current restore step. onConsumeSucceededEvent
	/// compares receipt data against it so that a matching receipt found again among store items is
	/// not sent twice.
	/// </summary>
	private List<InAppPaymentPurchaseInfo> _processedIncompletePurchaseInfos;   // すでに処理をした前回起動時のリストア情報
	// サーバ受注済みだけど未アプリ内課金済みのレシートで使用される。
	private string												_bridgeTransId;	// BridgeのトランザクションID

	/// <summary>
	/// Starts with no pending callbacks, no flow running and no registered products.
	/// </summary>
	public InAppPaymentWrapper() {
		_callbacks.Clear();
		_purchaseInfo = null;
	    _bInitialized = false;
		_bRestoreInitialize = false;
		_bBillingSupported = false;
		_bPurchasing = false;
		_bStoreWaiting = false;
		_bRestore = false;
		_bRestorePref = false;
		_bRestoreItemChecked = false;
		_bRestoreItemCheckError = false;
		_productId = null;
		_bridgeStop = null;
		_result = null;
		_itemInfos.Clear();
		_incompleteReceipt = null;
        _unconsumedItems = null;
	}

	/// <summary>
	/// Shared instance created on the first getInstance call.
	/// </summary>
	private static InAppPaymentWrapper _inscance = null;

	public static InAppPaymentWrapper getInstance () {
		if(_inscance == null) {
			_inscance = new InAppPaymentWrapper();
		}
		return _inscance;
	}

	/// <summary>
	/// Treats the restore-init flag as initialised too, so the check reads the same as the guard in
	/// Init.
	/// </summary>
	public bool IsInitialized() {
	    return _bInitialized || _bRestoreInitialize;
	}

	public bool IsBillingSupported() {
		return _bBillingSupported;
	}

    public bool IsCalledTransactionUpdateEvent() {
        return false;
    }

	/// <summary>
	/// Returns at once when either init flag is set, without calling the callback. Otherwise the
	/// callback waits on EVENT_ID_INIT until billingSupportedEvent or billingNotSupportedEvent
	/// fires; both report NO_OK, and IsBillingSupported tells them apart.
	/// </summary>
	public void Init(ResultCallback callback) {
		if(_bInitialized || _bRestoreInitialize) {
			return;
		}
		_callbacks.Add(new InAppPaymentWrapperEvent(InAppPaymentWrapperEvent.EVENT_ID_INIT, callback));
        // Androidのイベント登録
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

        // The store answer arrives later through billingSupportedEvent or
        // billingNotSupportedEvent.
        GoogleIAB.init(GooglePlayPublicKey.key);
		// 未消費アイテムを保存する領域を初期化
		_processedIncompletePurchaseInfos = new List<InAppPaymentPurchaseInfo>();
    }
    
    /// <summary>
    /// Does nothing unless an init flag is set. _itemInfos and _unconsumedItems are not cleared
    /// here, so registered products survive an Uninit and a later Init.
    /// </summary>
    public void Uninit() {
		if (!_bInitialized && !_bRestoreInitialize) {
			return;
		}
        // Androidのイベントを解除
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;

        GoogleIAB.unbindService();
		// 未消費アイテムを保存する領域を破棄
		_processedIncompletePurchaseInfos = null;

		_callbacks.Clear();
		_purchaseInfo = null;
	    _bInitialized = false;
		_bRestoreInitialize = false;
		_bBillingSupported = false;
		_bPurchasing = false;
		_bStoreWaiting = false;
		_bRestore = false;
		_bRestorePref = false;
		_bRestoreItemChecked = false;
		_bRestoreItemCheckError = false;
		_productId = null;
		_bridgeStop = null;
		_result = null;
		_incompleteReceipt = null;
	}

	public void GetPaymentItemInfos(bool bReset, ResultCallback callback) {
		// ストアから購入可能アイテムの金額などを取得する
		// 各商品のProductIdでSetProductIdされているものをサーバが生成したProductIdと照合しあわせて
		// 価格などの情報を取りにいく
		_callbacks.Add(new InAppPaymentWrapperEvent(InAppPaymentWrapperEvent.EVENT_ID_GET_PAYMENT_ITEM_INFOS, callback));
		// With an empty product list, isReadyStoreInfo is true and an empty cached list is
		// reported. The cached result is queued through AddDelayExec rather than delivered inside
		// this call.
		if (!bReset && isReadyStoreInfo()) {
			// 要求された分は取り出し済みなのでスキップ
			ASutil.GetMainDriver().AddDelayExec(() => {
				                                    onGetPaymentItemInfosSucceededEvent(_itemInfos);
				                                    return true;
			                                    });
			return;
		}
		// ストアから取得
		GoogleIAB.queryInventory(getProductIds(!bReset));
	}

	
	/// <summary>
	/// While a purchase or restore runs, the caller gets ERROR_NO_BUSY. That callback is invoked
	/// directly rather than registered in _callbacks, so it cannot collect another flow's result.
	/// </summary>
	public void Purchase(string productId, ResultCallback callback) {
		// iOSは支払いが同時に複数は呼べないっぽい
		if (_bPurchasing || _bRestore) {
			// 失敗通知
			ASutil.GetMainDriver().AddDelayExec(() => {
				                                    Hashtable data = new Hashtable();
				                                    InAppPaymentResult res = new InAppPaymentResult(InAppPaymentResult.ERROR_NO_BUSY, data);
				                                    callback(res);
				                                    return true;
			                                    });
			return;
		}
		// The busy flag is set before the item check, so even an unknown product holds it until
		// onPurchaseFailedEvent reaches onFinishTransaction.
		_bPurchasing = true;
		_productId = productId;
		_callbacks.Add(new InAppPaymentWrapperEvent(InAppPaymentWrapperEvent.EVENT_ID_PURCHASE, callback));

		InAppPaymentItemGem gemInfo = getGemInfo(productId);
		if (gemInfo == null) {
			// そもそもOURのサーバからもらった情報と一致するものがなかった
			// 失敗通知
			ASutil.GetMainDriver().AddDelayExec(() => {
				                                    onPurchaseFailedEvent(
					                                    InAppPaymentResult.ERROR_NO_ITEM_NOT_FOUND);
				                                    return true;
			                                    });
			return;
		}
		// OURのサーバから支払い処理の開始を読んでレシート情報をえる
		NetMediator.getInstance().request(new NetTaskPurchaseGemStart(cbPurchaseGemStart, productId, gemInfo.price,
			gemInfo.gemCount, gemInfo.gemFreeCount));
	}

	/// <summary>
	/// True when the store reported unconsumed purchases or the receipt key exists, whether or not
	/// its stored data can be read.
	/// </summary>
	public bool HasIncompletePurchase() {
		// iOSのRestoreCompletedTransaction使うと
		if (_unconsumedItems != null && _unconsumedItems.Count > 0) {
			return true;
		}
		return PrefLastReceipt.Has();
	}

	public bool HasIncompletePurchaseProductId(string productId) {
		// iOSのRestoreCompletedTransaction使うと
		if (!PrefLastReceipt.Has()) {
			return false;
		}
		// 前のトランザクションからの蓄積が無いことを確認してトランザクションを作ってみる
		// このプロダクトIDがだめだったらfalse
		int i;
		// Androidの査収されていないアイテムリスト
		if (_unconsumedItems != null) {
			for (i = 0; i < _unconsumedItems.Count; i++) {
				GooglePurchase info = _unconsumedItems[i];
				if (info != null && info.productId == productId) {
					return true;
				}
			}
		}
		// 前回起動時のトランザクションが残っていないか
		IncompleteReceipt incompleteReceipt = PrefLastReceipt.GetIncompleteReceipt();
		for (i = 0; i < incompleteReceipt.infos.Count; i++) {
			InAppPaymentPurchaseInfo info = incompleteReceipt.infos[i];
			// A saved entry counts only once it has a signature. onPurchaseSucceededEvent fills
			// the signature in, and entries saved at server start hold an empty one.
			if (info != null && info.productId == productId && info.signature != null && info.signature != string.Empty) {
				return true;
			}
		}
		return false;
	}

	public void RestorePurchase(ResultCallback callback) {
		// iOSは支払いが同時に複数は呼べないっぽい
		if (_bPurchasing || _bRestore) {
			// 失敗通知
			ASutil.GetMainDriver().AddDelayExec(() => {
				                                    Hashtable data = new Hashtable();
				                                    InAppPaymentResult res = new InAppPaymentResult(InAppPaymentResult.ERROR_NO_BUSY, data);
				                                    callback(res);
				                                    return true;
			                                    });
			return;
		}
		_bRestore = true;
		_callbacks.Add(new InAppPaymentWrapperEvent(InAppPaymentWrapperEvent.EVENT_ID_RESTORE_PURCHASE, callback));

		// Load deserialises a fresh object, so restore trims this working copy from the front
		// while the stored list in PrefLastReceipt stays as it is.
		_incompleteReceipt = PrefLastReceipt.GetIncompleteReceipt();

        if(!IsInitialized()) {
			_bRestoreInitialize = true;
			Init((result) => {
                restorePurchase();
			});
        }
        else
        {
            restorePurchase();
        }
	}


	/// <summary>
	/// Registers a product id once. Calling again with the same id only replaces its detail, so
	/// repeated calls do not create duplicates.
	/// </summary>
	public void SetProductId(string productId, InAppPaymentItemBase detailInfo = null) {
		// 商品IDを積む
		bool bExists = false;
		for (int i = 0; i < _itemInfos.Count; i++) {
			if (_itemInfos[i].productId == productId) {
				_itemInfos[i].setDetailInfo(detailInfo);
				bExists = true;
				break;
			}
		}
		if (!bExists) {
			InAppPaymentItemInfo info = new InAppPaymentItemInfo(productId, detailInfo);
			_itemInfos.Add(info);
		}
	}

	public void ClearProductId() {
		// 積んだ商品IDをクリアする
		_itemInfos.Clear();
	}

	/// <summary>
	/// Marks the wrapper suspended only while the store purchase screen is awaited; onEvent clears
	/// the mark when the next result is delivered.
	/// </summary>
	public void suspend() {
		// 一時中断
		if (_bStoreWaiting) {
			_bSuspend = true;
		}
	}

	public void resume() {
		// 中断解除
	}

	public bool IsSuspend() {
		// 中断中か
		return _bSuspend;
	}

	/// <summary>
	/// Server reply to a start request, shared by Purchase and by restore of unconsumed store
	/// items, with _bRestore choosing the path. On failure, a purchase ends at once, while a
	/// restore marks the item as refused and moves on.
	/// </summary>
	private void cbPurchaseGemStart (NetResult res) {
		int iResult = AScomp.toInt(res.data["result"]);
		if (iResult != 0) {
			// 失敗
			int errorNo = InAppPaymentResult.ERROR_NO_SERVER;
			// Server result codes map to wrapper error numbers; codes not listed keep
			// ERROR_NO_SERVER.
			switch (iResult) {
			case Consts.GEM_BUY_ERROR_TRANSACTION_COMPLETED:
				// 既に録済みのトランザクション
				errorNo = 201;
				break;
			case Consts.GEM_BUY_ERROR_BILLING_SERVER_BUSY:
				// サーバービジー
				errorNo = InAppPaymentResult.ERROR_NO_BRIDGE_SERVER_BUSY;
				break;
			case Consts.GEM_BUY_ERROR_BRIDGE_RESTRICTION:
				// SBの行動規制
				errorNo = InAppPaymentResult.ERROR_NO_BRIDGE_RESTRICTION;
				break;
			case Consts.GEM_BUY_ERROR_BRIDGE_TRANSACTION:
				// SBの通信エラー
				errorNo = InAppPaymentResult.ERROR_NO_BRIDGE_TRANSACTION;
				break;
			case Consts.GEM_BUY_ERROR_TRANSACTION:
				// OURサーバーが必要とする情報がない
				errorNo = InAppPaymentResult.ERROR_NO_ITEM_NOT_FOUND;
				break;
			default:
				// その他
				break;
			}
			if (!_bRestore) {
				onPurchaseFailedEvent(errorNo);
			} else {
				_bRestoreItemCheckError = true;
				restorePurchase();
			}
			return;
		}
		_bridgeTransId = AScomp.toString(res.data["bridgeTransId"]);
		if (!_bRestore) {
			// 新規処理中の購入情報
			_purchaseInfo = new InAppPaymentPurchaseInfo(_productId, _bridgeTransId, string.Empty, string.Empty);
			// 再起動時用に購入情報を保存する
			PrefLastReceipt.Add(_purchaseInfo);
			// 支払い開始
			purchase();
		} else {
			// リストア中のチェック
			_bRestoreItemChecked = true;
			restorePurchase();
		}
	}

	/// <summary>
	/// Looks only at the in-memory lists: the store's unconsumed items and the working copy of
	/// saved receipts, not the stored preference.
	/// </summary>
	private bool hasIncompletePurchaseInternal() {
		// consumeをまだやってないアイテムがある
		// 前回起動時のキューにも残っている
		if (_unconsumedItems != null && _unconsumedItems.Count > 0) {
			return true;
		}
		return _incompleteReceipt != null && _incompleteReceipt.infos.Count > 0;
	}

	// iOSでもAndroidでも何か違う方向ならここで分岐する
	private void purchase () {
		purchaseAndroid();
	}

	// iOSでもAndroidでも何か違う方向ならここで分岐する
	private void restorePurchase () {
		restorePurchaseAndroid();
	}

	/// <summary>
	/// With bNotReadyOnly, only products without store info are returned; for example, three
	/// registered products with one already priced give two ids.
	/// </summary>
	private string[] getProductIds (bool bNotReadyOnly=false) {
		List<string> lstIds = new List<string>();
		for (int i = 0; i < _itemInfos.Count; i++) {
			if (!bNotReadyOnly || !_itemInfos[i].isReadyStoreInfo()) {
				lstIds.Add(_itemInfos[i].productId);
			}
		}
		return lstIds.ToArray();
	}

	/// <summary>
	/// An empty product list counts as ready.
	/// </summary>
	private bool isReadyStoreInfo () {
		// ストアへのリクエストはもとの配列がすべて確定しているかどうか
		for (int i = 0; i < _itemInfos.Count; i++) {
			if (!_itemInfos[i].isReadyStoreInfo())
				return false;
		}
		return true;
	}

	/// <summary>
	/// Returns null both for an unknown id and, through the as cast, for a product whose detail is
	/// not a gem item.
	/// </summary>
	private InAppPaymentItemGem getGemInfo (string productId) {
		for (int i = 0; i < _itemInfos.Count; i++) {
			if (_itemInfos[i].productId == productId) {
				return (_itemInfos[i].detail as InAppPaymentItemGem);
			}
		}
		return null;
	}

	private InAppPaymentItemInfo getItemInfo (string productId) {
		for (int i = 0; i < _itemInfos.Count; i++) {
			if (_itemInfos[i].productId == productId) {
				return _itemInfos[i];
			}
		}
		return null;
	}

    private void billingSupportedEvent() {
        onInitEvent(true);
	}
	
	/// <summary>
	/// Either outcome finishes Init with NO_OK; the error text is dropped.
	/// </summary>
	private void billingNotSupportedEvent(string error) {
        onInitEvent(false);
    }

    /// <summary>
    /// Unconsumed purchases replace the stored list only when the store returns some; an empty
    /// result leaves an earlier list in place.
    /// </summary>
    private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
		// ストアから取得した商品情報
        if (purchases.Count > 0) {
            _unconsumedItems = purchases;
        }
		for (int i = 0; i < skus.Count; i++) {
            Prime31.Utils.logObject(skus[i]);
            // タイトル末尾の括弧書きを取り除く
            string title = skus[i].title;
            // A trailing parenthesised part is cut from the title; "Gem Pack (My Game)" becomes
            // "Gem Pack " with its space kept, while a title without a closing ")" at the end is
            // left whole.
            int idx = title.LastIndexOf("(");
            if (idx != -1 && title.EndsWith(")"))
            {
                title = title.Substring(0, idx);
            }
            
            for (int k = 0; k < _itemInfos.Count; k++) {
				if (_itemInfos[k].productId == skus[i].productId) {
                    // Integer division drops fractions, so 120000000 micros gives 120 and 990000
                    // micros gives 0.
                    _itemInfos[k].setStoreInfo(title, (int)(skus[i].priceAmountMicros / (1000*1000))); // priceMicrosが10^-6対応
					break;
				}
			}
		}
		// Reports the full registered list, including products the store did not return.
		onGetPaymentItemInfosSucceededEvent(_itemInfos);
    }
    
    private void queryInventoryFailedEvent(string error) {
		onGetPaymentItemInfosFailedEvent(error);
    }

    private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature) {
        // 未使用
    }
    
    private void purchaseSucceededEvent(GooglePurchase purchase) {
		onPurchaseSucceededEvent(purchase.productId, purchase.originalJson, purchase.signature);
	}
	
	/// <summary>
	/// Responses -1005 and 1 are reported as a user cancel, and every other response as a general
	/// failure.
	/// </summary>
	private void purchaseFailedEvent(string error, int response) {
		if (response == -1005 || response == 1) {
			// ユーザのキャンセル
			onPurchaseFailedEvent(InAppPaymentResult.ERROR_NO_USER_CANCEL);
		} else {
	        onPurchaseFailedEvent(InAppPaymentResult.ERROR_NO_FAILURE);
        }
    }
    
    private void consumePurchaseSucceededEvent(GooglePurchase purchase) {
		onConsumeSucceededEvent(purchase.productId, purchase.originalJson, purchase.signature);
    }
    
    private void consumePurchaseFailedEvent(string error) {
		onConsumeFailedEvent();
    }

	/// <summary>
	/// Marks the period in which suspend() may set the suspended flag; onFinishTransaction clears
	/// it.
	/// </summary>
	private void purchaseAndroid () {
		// 支払い開始
		_bStoreWaiting = true;
		GoogleIAB.purchaseProduct(_productId);
	}

	/// <summary>
	/// Handles the head of one list per call and re-enters itself until a step starts asynchronous
	/// work or both lists are empty. A saved receipt with product, receipt and signature and a
	/// registered product goes straight to the server end call, since the store side already
	/// finished. Store items go through the server start call first, then consumeProduct, whose
	/// success leads to the server end call.
	/// </summary>
	private void restorePurchaseAndroid () {
		// リストア処理開始
		_bRestorePref = false;
		InAppPaymentItemGem gemInfo = null;
		bool bError = false;
		if (_incompleteReceipt != null && _incompleteReceipt.infos.Count > 0) {
			// 前回起動時の残りを優先して消費する
			if (_bRestoreItemCheckError) {
				// 取り除く候補の購入情報だったけど、OURサーバーチェックで、だめだったので取り除く
				_incompleteReceipt.infos.RemoveAt(0);
				// チェック中もだめだったけど継続
				_bRestoreItemCheckError = false;
				_purchaseInfo = null;
				restorePurchaseAndroid();
				return;
			}
			_purchaseInfo = _incompleteReceipt.infos[0];
			// Entries saved at server start but never paid still have empty receipt data and
			// signature, so they fail this check.
			if (_purchaseInfo != null && _purchaseInfo.productId != string.Empty && _purchaseInfo.receiptData != string.Empty && _purchaseInfo.signature != string.Empty) {
				_bRestorePref = true;
				_bridgeTransId = _purchaseInfo.bridgeTransId;
				// プリファレンスから取ってきた中身が有効に見えたので購入処理を始める
				gemInfo = getGemInfo(_purchaseInfo.productId);
				if (gemInfo != null) {
					// 処理中リストからだけ取り外す
					_incompleteReceipt.infos.RemoveAt(0);
					// 今回のリストアで処理した記録を積む
					_processedIncompletePurchaseInfos.Add(_purchaseInfo);
					
					// サーバ支払い完了の処理へ進める
					onConsumeSucceededEvent(_purchaseInfo.productId, _purchaseInfo.receiptData, _purchaseInfo.signature);
					return;
				} else {
					// A complete receipt whose product is not registered is dropped from the
					// working list but kept in storage. Incomplete entries are also deleted from
					// storage below.
					bError = true;
				}
			}
			// 正常な情報ではないのでこの情報は削除
			if (!bError && _purchaseInfo != null) {
				PrefLastReceipt.Remove(_purchaseInfo.id);
			}
			// 処理中リストからだけ取り外す
			_incompleteReceipt.infos.RemoveAt(0);
			_purchaseInfo = null;
			restorePurchaseAndroid();
			return;
		} else if (_unconsumedItems != null && _unconsumedItems.Count > 0) {
            GooglePurchase unconsumedItem = _unconsumedItems[0];
            // Androidでは、ストアがもっている残りから消費する
            if (_bRestoreItemCheckError) {
				// 取り除く候補の購入情報だったけど、OURサーバーチェックで、だめだったので取り除く
				_unconsumedItems.RemoveAt(0);
				// チェック中もだめだったけど継続
				_bRestoreItemCheckError = false;
				_purchaseInfo = null;
				restorePurchaseAndroid();
				return;
			}
            gemInfo = getGemInfo(unconsumedItem.productId);
			if (gemInfo != null) {
				// First visit to this store item asks the server to start it. cbPurchaseGemStart
				// then sets _bRestoreItemChecked and re-enters, and the second visit consumes the
				// item.
				if (!_bRestoreItemChecked) {
					// サーバ支払い開始
					NetMediator.getInstance().request(
						new NetTaskPurchaseGemStart(cbPurchaseGemStart, unconsumedItem.productId, gemInfo.price,
							gemInfo.gemCount, gemInfo.gemFreeCount));
					return;
				}
				// Removed before consuming, so the step after this one begins with the next item.
				_unconsumedItems.RemoveAt(0);
				// サーバ支払い完了であとは consumePurchase
                GoogleIAB.consumeProduct(unconsumedItem.productId);
				return;
			} else {
				// 中身がないやつなど
				_unconsumedItems.RemoveAt(0);
				_purchaseInfo = null;
				restorePurchaseAndroid();
				return;
			}
        } else {
			// Nothing
			onRestorePurchaseCompletedEvent(0, ProfileSystem.m_profileUser.m_gem);
		}
	}
	
	
	
	
	
    //**********************************
    // WrapperのResult.Noを設定する
    //**********************************
    
    private void onInitEvent(bool bSupported) {
        // ストア初期化結果
        _bInitialized = true;
		// _bInitialized is set even when billing is unsupported, so a later Init returns early;
		// callers read IsBillingSupported.
		_bBillingSupported = bSupported;
        // 呼び出し元に伝える
		Hashtable data = new Hashtable();
        InAppPaymentResult res = new InAppPaymentResult(InAppPaymentResult.NO_OK, data);
        onEvent(InAppPaymentWrapperEvent.EVENT_ID_INIT, res);
    }

	private void onGetPaymentItemInfosSucceededEvent(List<InAppPaymentItemInfo> itemInfos) {
		// 成功したら情報を呼び出した元に取らせる
		Hashtable data = new Hashtable();
		data["itemInfos"] = itemInfos;

		InAppPaymentResult res = new InAppPaymentResult(InAppPaymentResult.NO_OK, data);
		onEvent(InAppPaymentWrapperEvent.EVENT_ID_GET_PAYMENT_ITEM_INFOS, res);
	}
	
	/// <summary>
	/// Failure still resolves EVENT_ID_GET_PAYMENT_ITEM_INFOS, with a null itemInfos entry.
	/// </summary>
	private void onGetPaymentItemInfosFailedEvent(string error) {
		Hashtable data = new Hashtable();
		data["itemInfos"] = null;

		InAppPaymentResult res = new InAppPaymentResult(InAppPaymentResult.ERROR_NO_FEATCH_FAILURE, data);
		onEvent(InAppPaymentWrapperEvent.EVENT_ID_GET_PAYMENT_ITEM_INFOS, res);
	}

	/// <summary>
	/// Receipt and signature are stored before consuming, so if consuming or the server call does
	/// not finish, the saved entry passes the completeness check in restorePurchaseAndroid.
	/// </summary>
	private void onPurchaseSucceededEvent(string productId, string receipt, string subData) {
		// 再起動用にレシート保存
		_purchaseInfo.signature = subData;
		_purchaseInfo.receiptData = receipt;
		PrefLastReceipt.Update(_purchaseInfo);
		// 消費を試みる
		GoogleIAB.consumeProduct(productId);
	}

	/// <summary>
	/// Both paths report the current profile gem count, since no server result exists yet.
	/// </summary>
	private void onPurchaseFailedEvent(int errorNo) {
		// リストアと通常の呼び出し通知を区別する
		if (!_bRestore) {
			onPurchaseCompletedEvent(errorNo, ProfileSystem.m_profileUser.m_gem);
		} else {
			onRestorePurchaseCompletedEvent(errorNo, ProfileSystem.m_profileUser.m_gem);
		}
	}
	
	/// <summary>
	/// For store items found during restore, purchase info is built from the consumed receipt when
	/// none is current. If its receipt data matches a saved receipt already sent in this step, the
	/// step completes without a second send; otherwise it is saved before the server call.
	/// </summary>
	private void onConsumeSucceededEvent(string productId, string receipt, string subData) {
		// ストアとのやりとりは終わり
		// ゲームサーバーとやりとり開始
        // リストア中、もしくはリストア中発覚した未完了のトランザクションを完了する
        if (_bRestore && !_bRestorePref)
        {
            if (_purchaseInfo == null) // リストア大量処理で前回リストアで処理したものがあって処理中はこちらからできなかったとき
            {
                _purchaseInfo = new InAppPaymentPurchaseInfo(productId, _bridgeTransId, receipt, subData);
            }
            foreach (InAppPaymentPurchaseInfo processedInfo in _processedIncompletePurchaseInfos)
            {
                if (_purchaseInfo != null && processedInfo != null && _purchaseInfo.receiptData == processedInfo.receiptData)
                {
                    // 処理中だったやつだからそのまま継続してそのやつが終わったら終了でOK
                    onRestorePurchaseCompletedEvent(InAppPaymentResult.NO_OK, ProfileSystem.m_profileUser.m_gem);
                    return;
                }
            }
			// サーバにも送るので再度プリファレンスに保存しておく
            PrefLastReceipt.Add(_purchaseInfo);
        }
        NetMediator.getInstance().request(new NetTaskPurchaseGemEnd(cbPurchaseGemEnd, _purchaseInfo, _bRestore));
	}

	/// <summary>
	/// bridgeStop is kept for the final result payload, and money becomes the gem count reported to
	/// the caller. Nonzero results not listed become ERROR_NO_SERVER.
	/// </summary>
	private void cbPurchaseGemEnd (NetResult res) {
		_bridgeStop = res.data["bridgeStop"] as Hashtable;
		int nMoney = AScomp.toInt(res.data["money"]);
		int errorNo = InAppPaymentResult.NO_OK;
		int iResult = AScomp.toInt(res.data["result"]);
		if (iResult != 0) {
			errorNo = InAppPaymentResult.ERROR_NO_SERVER;
			switch (iResult) {
			case Consts.GEM_BUY_ERROR_TRANSACTION:
				// OURサーバーが必要とする情報がない
				errorNo = InAppPaymentResult.ERROR_NO_ITEM_NOT_FOUND;
				break;
			case 7:
				// 消化済みのレシート
				errorNo = 206;
				break;
			case Consts.GEM_BUY_ERROR_BILLING_SERVER_BUSY:
				// サーバービジー
				errorNo = InAppPaymentResult.ERROR_NO_BRIDGE_SERVER_BUSY;
				break;
			}
		}
		if (!_bRestore) {
			// 新規
			onPurchaseCompletedEvent(errorNo, nMoney);
		} else {
			// 復元
			onRestorePurchaseCompletedEvent(errorNo, nMoney);
		}
	}

	/// <summary>
	/// Both paths end with ERROR_NO_STORE_FAILD and leave the saved receipt in storage, because
	/// neither completion method deletes it for this error.
	/// </summary>
	private void onConsumeFailedEvent() {
		// ストアが購入状態を進めてくるないことがある
        if (!_bRestore) {
		    onPurchaseCompletedEvent(InAppPaymentResult.ERROR_NO_STORE_FAILD, ProfileSystem.m_profileUser.m_gem);
		} else {
            // リストア時は中途完了しているアイテムは残しつつ終わる
            onRestorePurchaseCompletedEvent(InAppPaymentResult.ERROR_NO_STORE_FAILD, ProfileSystem.m_profileUser.m_gem);
		}
	}

	/// <summary>
	/// Deletes the saved receipt on success, user cancel or error number 206; other errors keep it
	/// so a later restore can retry.
	/// </summary>
	private void onPurchaseCompletedEvent(int errorNo, int gem) {
		// 購入結果通知はOURのサーバーとやりとりする
		if (_purchaseInfo != null) {
			if (errorNo == InAppPaymentResult.NO_OK || errorNo == InAppPaymentResult.ERROR_NO_USER_CANCEL || errorNo == 206) {
				// もう完了してOK
				PrefLastReceipt.Remove(_purchaseInfo.id);
			}
		}
		
		// Foxプラグイン送信
		if (errorNo == InAppPaymentResult.NO_OK) {
			foxSend(_purchaseInfo);
		}

		Hashtable data = new Hashtable();
		data["gem"] = gem;
		data["bridgeStop"] = _bridgeStop;

        // ここに来る場合はOURのサーバーを通ってる。ストアとやりとりは終了しているので、ここで最後
        _result = new InAppPaymentResult(errorNo, data);
        onFinishTransaction();
	}

	private void onRestorePurchaseCompletedEvent (int errorNo, int gem) {
		// リストアすべき購入情報が残っているなら完了通知ではなく
		// 次のリストアを開始する
		if (_purchaseInfo != null) {
			if (errorNo == InAppPaymentResult.NO_OK) {
				// リストアチェック済みのレシートだった ならもう完了してOK
				PrefLastReceipt.Remove(_purchaseInfo.id);
			}
		}
		if (_purchaseInfo != null) {
			if (_bRestore && _bRestorePref && errorNo == 206) {
				// 消化済みのレシートだった ならもう完了してOK
				PrefLastReceipt.Remove(_purchaseInfo.id);
			}
		}
		// Per-item flags are reset, so the next store item begins with the server start call.
		_bRestoreItemChecked = false;
		_bRestoreItemCheckError = false;

		// Foxプラグイン送信
		if (errorNo == InAppPaymentResult.NO_OK) {
			foxSend(_purchaseInfo);
		}

		Hashtable data = new Hashtable();
		data["gem"] = gem;
		data["bridgeStop"] = _bridgeStop;

        // ここに来る場合はOURのサーバーを通ってる。ストアとやりとりは終了しているので、ここで最後
        _result = new InAppPaymentResult(InAppPaymentResult.NO_OK, data);

		// 残っていたら次のリストアを開始し、無ければ通知する
		onFinishTransaction();
		// 処理が終わったのでクリア
		if (_processedIncompletePurchaseInfos != null) {
			_processedIncompletePurchaseInfos.Clear();
		}
	}

	/// <summary>
	/// During restore, leftover items start the next step instead of notifying, so the restore
	/// callback fires once at the end. Flags are reset after onEvent, so a callback that calls
	/// Purchase from inside still finds the wrapper busy.
	/// </summary>
	private void onFinishTransaction() {
		// ストア通知までのすべてが終わった
		if (_bRestore && hasIncompletePurchaseInternal()) {
			// 再帰してるだけ
			_purchaseInfo = null;
			restorePurchase();
			return;
		}
		// 登録されたコールバックを沿って元に通知する
		onEvent(_bRestore ? InAppPaymentWrapperEvent.EVENT_ID_RESTORE_PURCHASE : InAppPaymentWrapperEvent.EVENT_ID_PURCHASE, _result);
		_purchaseInfo = null;
		_bPurchasing = false;
		_bStoreWaiting = false;
		_bRestore = false;
		_bRestorePref = false;
		_productId = null;
		_bridgeStop = null;
		_result = null;

		if (_bRestoreInitialize) {
			// リストアのための初期化に使用したなら後始末をする
			Uninit();
		}
	}
	
	/// <summary>
	/// Iterates backwards so removals do not skip entries. A callback that registers a new one
	/// while running appends it past the current index, so it does not fire in this pass.
	/// </summary>
	private void onEvent(int eventId, InAppPaymentResult result) {
		_bSuspend = false;
		for (int i = _callbacks.Count-1; i >= 0;i --) {
			InAppPaymentWrapperEvent callback = _callbacks[i];
			if (callback.eventId == eventId) {
				// 可変長なのでイテレートしながら取らないとまずい
				_callbacks.Remove(callback);
				callback.eventCallback(result);
			}
		}
	}

	/// <summary>
	/// Takes the gem item from the _purchaseInfo field, and sends nothing when the plugin is
	/// disabled, no purchase is current, or the product has no gem detail.
	/// </summary>
	private void foxSend(InAppPaymentPurchaseInfo pInfo) {
		// Foxプラグイン送信
		if (FoxPlugin.IsEnable() && _purchaseInfo != null) {
			InAppPaymentItemGem info = getGemInfo(_purchaseInfo.productId);
			if (info != null) {
				FoxPlugin.addParameter("_price", info.price.ToString());
				FoxPlugin.sendLtv(5974);
				FoxPlugin.sendEventPurchase(
					FOX_PURCHASE_EVENT_NAME_PREFIX + (info.gemCount + info.gemFreeCount),
					null, null, null , info.productId, string.Empty, info.price, 1, null);
			}
		}
	}

}
