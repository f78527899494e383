// Stands in for FoxPlugin, the native plugin of an ad-conversion and in-app event tracking
// service. Nothing leaves the device: while enabled, every conversion, session, LTV point and
// purchase event it is told of is kept in m_sent, in order.
using System.Collections.Generic;

public static class FoxPlugin
{
	private static bool _bEnable = false;
	private static Dictionary<string, string> _parameters = new Dictionary<string, string>();
	private static List<string> _sent = new List<string>();

	public static List<string> m_sent
	{
		get { return new List<string>(_sent); }
	}

	public static void SetEnable(bool bEnable)
	{
		_bEnable = bEnable;
	}

	public static bool IsEnable()
	{
		return _bEnable;
	}

	public static void sendConversion(string returnUrl)
	{
		if (!_bEnable) { return; }
		_sent.Add("conversion " + returnUrl);
	}

	public static void sendStartSession()
	{
		if (!_bEnable) { return; }
		_sent.Add("startSession");
	}

	/// <summary>Parameters for the next LTV point; they go with it and are then cleared.</summary>
	public static void addParameter(string name, string value)
	{
		_parameters[name] = value;
	}

	public static void sendLtv(int ltvId)
	{
		if (!_bEnable) { return; }
		string entry = "ltv " + ltvId;
		foreach (KeyValuePair<string, string> param in _parameters) {
			entry += " " + param.Key + "=" + param.Value;
		}
		_parameters.Clear();
		_sent.Add(entry);
	}

	public static void sendEventPurchase(string eventName, string action, string label, string orderId, string sku, string itemName, double price, int quantity, string currency)
	{
		if (!_bEnable) { return; }
		_sent.Add("event " + eventName + " sku=" + sku + " price=" + price + " quantity=" + quantity);
	}
}
