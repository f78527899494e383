// Stands in for GoogleIAB of the Prime31 Google in-app billing plugin for Unity: the calls into
// the store. It answers as a device without the store's billing service: billing is not
// supported, listings cannot be fetched, and every purchase fails or is cancelled. Only a test's
// own calls (setBillingAvailable, addSku, setNextPurchase) make a store that lists products and
// hands back a purchase the test itself supplies. No key or receipt is made here.
using System.Collections.Generic;

public static class GoogleIAB
{
	// Store response codes, as the billing service reports them.
	public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;
	public const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;
	public const int BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE = 4;
	public const int BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED = 7;

	private static bool _bBillingAvailable = false;
	private static bool _bBound = false;
	private static string _publicKey = null;
	private static Dictionary<string, GoogleSkuInfo> _skus = new Dictionary<string, GoogleSkuInfo>();
	private static List<GooglePurchase> _owned = new List<GooglePurchase>();
	private static GooglePurchase _nextPurchase = null;

	/// <summary>The key the game handed to init, kept as given.</summary>
	public static string m_publicKey
	{
		get { return _publicKey; }
	}

	public static bool m_bBound
	{
		get { return _bBound; }
	}

	/// <summary>Purchases the store holds and that were not consumed yet.</summary>
	public static List<GooglePurchase> m_ownedPurchases
	{
		get { return new List<GooglePurchase>(_owned); }
	}

	// ---- A test's own settings ----

	public static void setBillingAvailable(bool bAvailable)
	{
		_bBillingAvailable = bAvailable;
	}

	public static void addSku(GoogleSkuInfo sku)
	{
		_skus[sku.productId] = sku;
	}

	/// <summary>
	/// The store's answer to the next purchase of purchase.productId; any other purchase is
	/// cancelled as before.
	/// </summary>
	public static void setNextPurchase(GooglePurchase purchase)
	{
		_nextPurchase = purchase;
	}

	// ---- Calls of the game ----

	public static void init(string publicKey)
	{
		_publicKey = publicKey;
		_bBound = true;
		if (_bBillingAvailable) {
			GoogleIABManager.post(() => GoogleIABManager.raiseBillingSupported());
		} else {
			GoogleIABManager.post(() => GoogleIABManager.raiseBillingNotSupported("Billing service unavailable on device."));
		}
	}

	public static void unbindService()
	{
		_bBound = false;
	}

	public static void queryInventory(string[] skus)
	{
		if (!_bBound || !_bBillingAvailable) {
			GoogleIABManager.post(() => GoogleIABManager.raiseQueryInventoryFailed("Billing service unavailable on device."));
			return;
		}
		List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
		if (skus != null) {
			foreach (string sku in skus) {
				GoogleSkuInfo info;
				if (sku != null && _skus.TryGetValue(sku, out info)) {
					found.Add(info);
				}
			}
		}
		List<GooglePurchase> purchases = new List<GooglePurchase>(_owned);
		GoogleIABManager.post(() => GoogleIABManager.raiseQueryInventorySucceeded(purchases, found));
	}

	public static void purchaseProduct(string sku)
	{
		purchaseProduct(sku, string.Empty);
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!_bBound || !_bBillingAvailable) {
			GoogleIABManager.post(() => GoogleIABManager.raisePurchaseFailed("Billing service unavailable on device.", BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE));
			return;
		}
		if (sku == null || !_skus.ContainsKey(sku)) {
			GoogleIABManager.post(() => GoogleIABManager.raisePurchaseFailed("Item unavailable.", BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE));
			return;
		}
		if (findOwned(sku) != null) {
			GoogleIABManager.post(() => GoogleIABManager.raisePurchaseFailed("Item already owned.", BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED));
			return;
		}
		GooglePurchase purchase = _nextPurchase;
		if (purchase == null || purchase.productId != sku) {
			// Nobody pays on this device: the purchase dialog is left without paying.
			GoogleIABManager.post(() => GoogleIABManager.raisePurchaseFailed("User canceled.", BILLING_RESPONSE_RESULT_USER_CANCELED));
			return;
		}
		_nextPurchase = null;
		_owned.Add(purchase);
		GoogleIABManager.post(() => {
			GoogleIABManager.raisePurchaseCompleteAwaitingVerification(purchase.originalJson, purchase.signature);
			GoogleIABManager.raisePurchaseSucceeded(purchase);
		});
	}

	public static void consumeProduct(string sku)
	{
		if (!_bBound || !_bBillingAvailable) {
			GoogleIABManager.post(() => GoogleIABManager.raiseConsumePurchaseFailed("Billing service unavailable on device."));
			return;
		}
		GooglePurchase purchase = findOwned(sku);
		if (purchase == null) {
			GoogleIABManager.post(() => GoogleIABManager.raiseConsumePurchaseFailed("Item not owned."));
			return;
		}
		_owned.Remove(purchase);
		GoogleIABManager.post(() => GoogleIABManager.raiseConsumePurchaseSucceeded(purchase));
	}

	private static GooglePurchase findOwned(string sku)
	{
		foreach (GooglePurchase purchase in _owned) {
			if (purchase.productId == sku) {
				return purchase;
			}
		}
		return null;
	}
}
