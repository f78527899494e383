// Stands in for GoogleIABManager of the Prime31 Google in-app billing plugin for Unity: the scene
// object through which the store's answers arrive, as events raised on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	private static GoogleIABManager _instance = null;
	private static List<Action> _pending = new List<Action>();

	/// <summary>
	/// Queues one answer of the store; the manager raises it on its next Update, so a handler never
	/// runs inside the call that asked.
	/// </summary>
	internal static void post(Action raise)
	{
		if (_instance == null) {
			GameObject go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<GoogleIABManager>();
		}
		_pending.Add(raise);
	}

	void Update()
	{
		// Answers queued by the handlers below wait for the next frame.
		List<Action> now = _pending;
		_pending = new List<Action>();
		foreach (Action raise in now) {
			raise();
		}
	}

	void OnDestroy()
	{
		if (_instance == this) {
			_instance = null;
		}
	}

	internal static void raiseBillingSupported()
	{
		if (billingSupportedEvent != null) { billingSupportedEvent(); }
	}

	internal static void raiseBillingNotSupported(string error)
	{
		if (billingNotSupportedEvent != null) { billingNotSupportedEvent(error); }
	}

	internal static void raiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) { queryInventorySucceededEvent(purchases, skus); }
	}

	internal static void raiseQueryInventoryFailed(string error)
	{
		if (queryInventoryFailedEvent != null) { queryInventoryFailedEvent(error); }
	}

	internal static void raisePurchaseCompleteAwaitingVerification(string purchaseData, string signature)
	{
		if (purchaseCompleteAwaitingVerificationEvent != null) { purchaseCompleteAwaitingVerificationEvent(purchaseData, signature); }
	}

	internal static void raisePurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null) { purchaseSucceededEvent(purchase); }
	}

	internal static void raisePurchaseFailed(string error, int response)
	{
		if (purchaseFailedEvent != null) { purchaseFailedEvent(error, response); }
	}

	internal static void raiseConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null) { consumePurchaseSucceededEvent(purchase); }
	}

	internal static void raiseConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null) { consumePurchaseFailedEvent(error); }
	}
}
