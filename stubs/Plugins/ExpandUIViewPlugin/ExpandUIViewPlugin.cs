// Stands in for ExpandUIViewPlugin, the native plugin that hands the game the parameters of a URL
// that opened it (its URL scheme), at launch and while running. Nothing opened this client by
// URL unless the host says so (launch), so the launch parameters are empty; openURL delivers a URL the way the system would.
using System.Collections;

public static class ExpandUIViewPlugin
{
	public delegate void OpenURLCallback(string key, string value);

	private static OpenURLCallback _cbOpenURL = null;
	private static Hashtable _urlSchemeLaunchParams = new Hashtable();

	/// <summary>Query parameters of the URL the app was launched with, name to value.</summary>
	public static Hashtable m_urlSchemeLaunchParams
	{
		get { return _urlSchemeLaunchParams; }
	}

	/// <summary>The URL the system started the app with: its query parameters become the launch parameters.</summary>
	public static void launch(string url)
	{
		_urlSchemeLaunchParams = parseQuery(url);
	}

	public static void SetCallbackOpenURL(OpenURLCallback callback)
	{
		_cbOpenURL = callback;
	}

	/// <summary>
	/// A URL such as "scheme://open?team=123&amp;x=1" opens the running app: each query parameter
	/// goes to the callback as a name and its decoded value.
	/// </summary>
	public static void openURL(string url)
	{
		Hashtable param = parseQuery(url);
		if (_cbOpenURL == null) {
			return;
		}
		foreach (DictionaryEntry entry in param) {
			_cbOpenURL(entry.Key as string, entry.Value as string);
		}
	}

	private static Hashtable parseQuery(string url)
	{
		Hashtable param = new Hashtable();
		if (url == null) {
			return param;
		}
		int start = url.IndexOf('?');
		if (start < 0) {
			return param;
		}
		string query = url.Substring(start + 1);
		int hash = query.IndexOf('#');
		if (hash >= 0) {
			query = query.Substring(0, hash);
		}
		foreach (string pair in query.Split('&')) {
			if (pair.Length == 0) {
				continue;
			}
			int eq = pair.IndexOf('=');
			string key = eq < 0 ? pair : pair.Substring(0, eq);
			string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
			param[System.Uri.UnescapeDataString(key.Replace('+', ' '))] = System.Uri.UnescapeDataString(value.Replace('+', ' '));
		}
		return param;
	}
}
