// Stands in for WebViewObject, the web view component of a Unity web view plugin: a native
// browser view laid over the game screen. There is no browser here: a load fetches the page
// (http, https or file) in the background and keeps its text; the component's next Update waits
// for it to end, so a frame loop sees the same order on every run, and calls back with 0 for a
// loaded page, 1 when the server or file answered with an error, or 2 when the server could not
// be reached. The app's own pages (file:///android_asset/...) are read from the project's
// StreamingAssets folder, which the Android build packs as those assets. Scripts it is asked to
// run are kept, not run. Each load that ends is logged with the page's address and its title (the
// text of its <title> element), so a run shows which page opened.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public const int LOAD_OK = 0;
	public const int LOAD_ERROR = 1;
	public const int LOAD_ERROR_CONNECTION = 2;

	private const int _TIMEOUT_MS = 30000;
	private const string _ANDROID_ASSET_URL = "file:///android_asset/";

	private bool _bInitialized = false;
	private bool _bVisibility = false;
	private bool _bUseExternalBrowser = false;
	private int _x, _y, _width, _height;
	private Action<int> _cbLoadURLFinished = null;
	private string _url = null;
	private string _postData = null;
	private Task<KeyValuePair<int, string>> _loading = null;
	private int _lastResult = -1;
	private string _pageText = null;
	private List<string> _evaluatedJS = new List<string>();

	public bool m_bVisibility { get { return _bVisibility; } }
	public bool m_bInitialized { get { return _bInitialized; } }
	public bool m_bUseExternalBrowser { get { return _bUseExternalBrowser; } }
	public string m_url { get { return _url; } }
	public string m_postData { get { return _postData; } }
	public bool m_bLoading { get { return _loading != null; } }
	/// <summary>The code of the last load that ended, or -1 before any.</summary>
	public int m_lastResult { get { return _lastResult; } }
	/// <summary>The text of the page loaded last; null if the last load failed.</summary>
	public string m_pageText { get { return _pageText; } }
	/// <summary>The title of the page loaded last (its &lt;title&gt; element), or null.</summary>
	public string m_title {
		get {
			Match title = Regex.Match(_pageText ?? string.Empty, "<title[^>]*>([^<]*)</title>", RegexOptions.IgnoreCase);
			return title.Success ? WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : null;
		}
	}
	public List<string> m_evaluatedJS { get { return new List<string>(_evaluatedJS); } }
	public int m_x { get { return _x; } }
	public int m_y { get { return _y; } }
	public int m_width { get { return _width; } }
	public int m_height { get { return _height; } }

	public void Init()
	{
		_bInitialized = true;
	}

	public void SetRect(int x, int y, int width, int height)
	{
		_x = x;
		_y = y;
		_width = width;
		_height = height;
	}

	public void SetVisibility(bool bVisibility)
	{
		_bVisibility = bVisibility;
	}

	/// <summary>Whether links the user follows open in the device's own browser.</summary>
	public void SetUseExternalBrowser(bool bUse)
	{
		_bUseExternalBrowser = bUse;
	}

	public void SetLoadURLFinishedCallback(Action<int> callback)
	{
		_cbLoadURLFinished = callback;
	}

	public void LoadURL(string url)
	{
		_url = url;
		_postData = null;
		_startLoad();
	}

	public void PostURL(string url, string postData)
	{
		_url = url;
		_postData = postData;
		_startLoad();
	}

	/// <summary>Loads the last page again, the same way (a posted page is posted again).</summary>
	public void Reload()
	{
		if (_url == null) {
			return;
		}
		_startLoad();
	}

	public void EvaluateJS(string js)
	{
		_evaluatedJS.Add(js);
	}

	void Update()
	{
		if (_loading == null) {
			return;
		}
		_loading.Wait();
		KeyValuePair<int, string> result = _loading.Result;
		_loading = null;
		_lastResult = result.Key;
		_pageText = result.Key == LOAD_OK ? result.Value : null;
		Debug.Log("WebViewObject: " + _url + " \"" + m_title + "\" (" + result.Key + ")");
		if (_cbLoadURLFinished != null) {
			_cbLoadURLFinished(result.Key);
		}
	}

	private void _startLoad()
	{
		string url = _url;
		if (url != null && url.StartsWith(_ANDROID_ASSET_URL)) {
			url = new Uri(Path.Combine(Application.dataPath, "StreamingAssets", url.Substring(_ANDROID_ASSET_URL.Length))).AbsoluteUri;
		}
		string postData = _postData;
		// A new load replaces one still running; only the newest calls back.
		_loading = Task.Run(() => _fetch(url, postData));
	}

	private static KeyValuePair<int, string> _fetch(string url, string postData)
	{
		Uri uri;
		if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out uri)) {
			return new KeyValuePair<int, string>(LOAD_ERROR, null);
		}
		if (uri.IsFile) {
			try {
				return new KeyValuePair<int, string>(LOAD_OK, File.ReadAllText(uri.LocalPath));
			} catch (Exception) {
				return new KeyValuePair<int, string>(LOAD_ERROR, null);
			}
		}
		if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) {
			return new KeyValuePair<int, string>(LOAD_ERROR, null);
		}
		try {
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
			request.Timeout = _TIMEOUT_MS;
			if (postData != null) {
				byte[] body = Encoding.UTF8.GetBytes(postData);
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				request.ContentLength = body.Length;
				using (Stream stream = request.GetRequestStream()) {
					stream.Write(body, 0, body.Length);
				}
			}
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream())) {
				return new KeyValuePair<int, string>(LOAD_OK, reader.ReadToEnd());
			}
		} catch (WebException e) {
			if (e.Status == WebExceptionStatus.ProtocolError) {
				// The server answered, with an error status.
				return new KeyValuePair<int, string>(LOAD_ERROR, null);
			}
			return new KeyValuePair<int, string>(LOAD_ERROR_CONNECTION, null);
		} catch (Exception) {
			return new KeyValuePair<int, string>(LOAD_ERROR, null);
		}
	}
}
