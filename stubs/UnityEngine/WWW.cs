// Stand-in for the Unity engine (UnityEngine): WWW, AssetBundle, Resources, TextAsset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// A download: file:// reads the file, http(s):// sends a GET (or a POST when there is post data)
	/// with HttpWebRequest. The request starts on a background thread when the WWW is made; the first
	/// question about its result waits for it, so a frame loop sees the same order on every run.
	/// </summary>
	public class WWW : IDisposable
	{
		private readonly string m_url;
		private readonly Thread m_thread;
		private readonly ManualResetEvent m_finished = new ManualResetEvent(false);
		private byte[] m_bytes;
		private string m_error;
		private Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>();
		private readonly int m_cacheVersion = -1;
		private AssetBundle m_assetBundle;

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }
		public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_url = url;
			byte[] post = postData;
			Dictionary<string, string> hdrs = headers == null ? null : new Dictionary<string, string>(headers);
			m_thread = new Thread(() => Run(post, hdrs)) { IsBackground = true, Name = "WWW " + url };
			m_thread.Start();
		}
		private WWW(string url, int version)
		{
			m_url = url;
			m_cacheVersion = version;
			m_thread = new Thread(() => Run(null, null)) { IsBackground = true, Name = "WWW " + url };
			m_thread.Start();
		}
		/// <summary>Reads from the download cache (Caching) when this version is there, else downloads and stores it.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url, version); }

		private void Run(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				string cached = m_cacheVersion >= 0 ? Caching.CachedFile(m_url, m_cacheVersion) : null;
				if (cached != null && File.Exists(cached)) { m_bytes = File.ReadAllBytes(cached); return; }
				if (m_url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) ReadFile();
				else if (m_url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || m_url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) Http(postData, headers);
				else m_error = "<url> malformed";
				if (cached != null && m_error == null && m_bytes != null) File.WriteAllBytes(cached, m_bytes);
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
			finally
			{
				if (m_bytes == null) m_bytes = new byte[0];
				m_finished.Set();
			}
		}

		private void ReadFile()
		{
			string path = Uri.UnescapeDataString(m_url.Substring("file:".Length));
			while (path.StartsWith("///")) path = path.Substring(1);
			if (path.StartsWith("//")) path = path.Substring(2);
			if (!path.StartsWith("/") && !(path.Length > 1 && path[1] == ':')) path = "/" + path;
			if (!File.Exists(path)) { m_error = "Couldn't open file " + path; return; }
			m_bytes = File.ReadAllBytes(path);
		}

		private void Http(byte[] postData, Dictionary<string, string> headers)
		{
			HttpWebRequest req = (HttpWebRequest)WebRequest.Create(m_url);
			req.Method = postData != null ? "POST" : "GET";
			if (headers != null)
			{
				foreach (KeyValuePair<string, string> h in headers)
				{
					switch (h.Key.ToLowerInvariant())
					{
						case "content-type": req.ContentType = h.Value; break;
						case "user-agent": req.UserAgent = h.Value; break;
						case "accept": req.Accept = h.Value; break;
						case "content-length": break;
						default: req.Headers[h.Key] = h.Value; break;
					}
				}
			}
			if (postData != null)
			{
				if (req.ContentType == null) req.ContentType = "application/x-www-form-urlencoded";
				req.ContentLength = postData.Length;
				using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
			}
			HttpWebResponse resp;
			try { resp = (HttpWebResponse)req.GetResponse(); }
			catch (WebException e) when (e.Response is HttpWebResponse)
			{
				resp = (HttpWebResponse)e.Response;
			}
			using (resp)
			{
				m_responseHeaders["STATUS"] = "HTTP/" + resp.ProtocolVersion + " " + (int)resp.StatusCode + " " + resp.StatusDescription;
				foreach (string key in resp.Headers.AllKeys) m_responseHeaders[key.ToUpperInvariant()] = resp.Headers[key];
				using (Stream s = resp.GetResponseStream())
				using (MemoryStream ms = new MemoryStream())
				{
					s.CopyTo(ms);
					m_bytes = ms.ToArray();
				}
				int code = (int)resp.StatusCode;
				if (code < 200 || code >= 300) m_error = code + " " + resp.StatusDescription;
			}
		}

		private void Wait() { m_finished.WaitOne(); }
		public bool isDone { get { Wait(); return true; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public int bytesDownloaded { get { Wait(); return m_bytes.Length; } }
		public string error { get { Wait(); return m_error; } }
		public byte[] bytes { get { Wait(); return m_bytes; } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) return Encoding.UTF8.GetString(b, 3, b.Length - 3);
				return Encoding.UTF8.GetString(b);
			}
		}
		public Dictionary<string, string> responseHeaders { get { Wait(); return m_responseHeaders; } }
		/// <summary>The data as an asset bundle; null when the download failed.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (error != null) return null;
				if (m_assetBundle == null) m_assetBundle = AssetBundle.FromBytes(m_bytes, m_url);
				return m_assetBundle;
			}
		}

		/// <summary>Nothing to release: the data is kept in memory.</summary>
		public void Dispose() { }
		public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
		public static string UnEscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			List<byte> bytes = new List<byte>();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '+') bytes.Add((byte)' ');
				else if (c == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2])) { bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16)); i += 2; }
				else bytes.AddRange(e.GetBytes(c.ToString()));
			}
			return e.GetString(bytes.ToArray());
		}
	}

	/// <summary>
	/// An asset bundle. The engine's own bundle format is not read here; a bundle's bytes are taken as
	/// a ZIP archive whose entries are its assets (images become Texture2D, other files TextAsset; the
	/// first entry is the main asset), or, when they are no archive, as one TextAsset that is the main
	/// asset. An asset is found by its path in the bundle, with or without extension, or by its file
	/// name; a name the bundle does not hold yields null, as in the engine.
	/// </summary>
	public class AssetBundle : Object
	{
		private readonly List<KeyValuePair<string, Object>> m_assets = new List<KeyValuePair<string, Object>>();
		internal byte[] bytes { get; private set; }
		public Object mainAsset { get; set; }

		internal static AssetBundle FromBytes(byte[] data, string name)
		{
			AssetBundle b = new AssetBundle { bytes = data ?? new byte[0], name = name == null ? "" : Path.GetFileNameWithoutExtension(name.Split('?')[0]) };
			List<KeyValuePair<string, byte[]>> entries = ZipEntries.Read(b.bytes);
			if (entries == null) b.AddAsset(b.name, new TextAsset(b.bytes, b.name));
			else foreach (var e in entries) b.AddAsset(e.Key, Resources.MakeAsset(e.Key, e.Value, null));
			return b;
		}

		internal void AddAsset(string assetName, Object asset)
		{
			if (asset == null) return;
			m_assets.Add(new KeyValuePair<string, Object>(assetName, asset));
			if (mainAsset == null) mainAsset = asset;
		}
		private static bool Matches(string path, string name)
		{
			path = path.Replace('\\', '/'); name = name.Replace('\\', '/');
			string noExt = Path.ChangeExtension(path, null);
			return string.Equals(path, name, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(noExt, name, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(Path.GetFileName(path), name, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(Path.GetFileNameWithoutExtension(path), name, StringComparison.OrdinalIgnoreCase);
		}
		public Object LoadAsset(string assetName, Type type)
		{
			if (assetName == null) return null;
			foreach (var a in m_assets) if (Matches(a.Key, assetName) && type.IsInstanceOfType(a.Value)) return a.Value;
			return null;
		}
		public T LoadAsset<T>(string assetName) where T : Object { return LoadAsset(assetName, typeof(T)) as T; }
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (var a in m_assets) Destroy(a.Value);
			m_assets.Clear();
			mainAsset = null;
			m_destroyed = true;
		}
	}

	/// <summary>Reads the entries of a ZIP archive (stored or deflated); null when the data is no archive.</summary>
	internal static class ZipEntries
	{
		private static int U16(byte[] d, int i) { return d[i] | (d[i + 1] << 8); }
		private static int S32(byte[] d, int i) { return d[i] | (d[i + 1] << 8) | (d[i + 2] << 16) | (d[i + 3] << 24); }

		public static List<KeyValuePair<string, byte[]>> Read(byte[] d)
		{
			if (d == null || d.Length < 22 || d[0] != 'P' || d[1] != 'K') return null;
			int eocd = -1;
			for (int i = d.Length - 22; i >= Math.Max(0, d.Length - 22 - 65535); i--)
				if (S32(d, i) == 0x06054b50) { eocd = i; break; }
			if (eocd < 0) return null;
			int count = U16(d, eocd + 10), pos = S32(d, eocd + 16);
			List<KeyValuePair<string, byte[]>> entries = new List<KeyValuePair<string, byte[]>>();
			for (int n = 0; n < count; n++)
			{
				if (pos + 46 > d.Length || S32(d, pos) != 0x02014b50) return null;
				int method = U16(d, pos + 10), csize = S32(d, pos + 20), usize = S32(d, pos + 24);
				int nameLen = U16(d, pos + 28), extraLen = U16(d, pos + 30), commentLen = U16(d, pos + 32), local = S32(d, pos + 42);
				string name = Encoding.UTF8.GetString(d, pos + 46, nameLen);
				pos += 46 + nameLen + extraLen + commentLen;
				if (name.EndsWith("/")) continue;
				int dataStart = local + 30 + U16(d, local + 26) + U16(d, local + 28);
				byte[] content;
				if (method == 0) { content = new byte[csize]; Array.Copy(d, dataStart, content, 0, csize); }
				else if (method == 8)
				{
					using (var ms = new MemoryStream(d, dataStart, csize))
					using (var ds = new System.IO.Compression.DeflateStream(ms, System.IO.Compression.CompressionMode.Decompress))
					using (var outMs = new MemoryStream(Math.Max(usize, 0)))
					{
						ds.CopyTo(outMs);
						content = outMs.ToArray();
					}
				}
				else return null;
				entries.Add(new KeyValuePair<string, byte[]>(name, content));
			}
			return entries;
		}
	}

	/// <summary>A text or binary file loaded as an asset.</summary>
	public class TextAsset : Object
	{
		private readonly byte[] m_bytes;
		internal TextAsset(byte[] data, string name) { m_bytes = data ?? new byte[0]; this.name = name; }
		public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }
		public string text
		{
			get
			{
				if (m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF) return Encoding.UTF8.GetString(m_bytes, 3, m_bytes.Length - 3);
				return Encoding.UTF8.GetString(m_bytes);
			}
		}
		public override string ToString() { return text; }
	}

	/// <summary>
	/// Assets under the Resources folder of Application.dataPath, loaded by path without extension:
	/// images become Texture2D, other files TextAsset; a missing asset yields null.
	/// </summary>
	public static class Resources
	{
		private static readonly string[] s_imageExt = { ".png", ".jpg", ".jpeg" };
		internal static string Folder { get { return Path.Combine(Application.dataPath, "Resources"); } }

		private static string FindFile(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string full = Path.Combine(Folder, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string stem = Path.GetFileName(full);
			return Directory.GetFiles(dir)
				.Where(f => Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
				.OrderBy(f => f, StringComparer.Ordinal)
				.FirstOrDefault();
		}

		private static Object LoadFile(string file, Type type) { return MakeAsset(file, File.ReadAllBytes(file), type); }

		/// <summary>
		/// An asset made from a file's bytes: a Texture2D for an image, a Shader for a .shader file (named as
		/// its source declares), else a TextAsset; null when type wants another kind.
		/// </summary>
		internal static Object MakeAsset(string file, byte[] data, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string n = Path.GetFileNameWithoutExtension(file);
			Object asset;
			if (s_imageExt.Contains(ext))
			{
				Texture2D t = new Texture2D(2, 2);
				if (!t.LoadImage(data)) t.Resize(8, 8);
				t.name = n;
				asset = t;
			}
			else if (ext == ".shader")
			{
				System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(Encoding.UTF8.GetString(data), "Shader\\s+\"([^\"]+)\"");
				asset = Shader.Find(m.Success ? m.Groups[1].Value : n);
			}
			else asset = new TextAsset(data, n);
			return type == null || type.IsInstanceOfType(asset) ? asset : null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(path);
			// Art is not written: a prefab (missing, or a .prefab file that stands for one) is a blank
			// object, and a missing shader a blank one named by its file.
			if (file == null || file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase))
			{
				if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)) return BlankPrefab(path);
				return file == null && systemTypeInstance == typeof(Shader) ? Shader.Find(Path.GetFileName(path)) : null;
			}
			Object o = LoadFile(file, systemTypeInstance == typeof(Object) ? null : systemTypeInstance);
			return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		private static readonly Dictionary<string, GameObject> s_blankPrefabs = new Dictionary<string, GameObject>();
		/// <summary>
		/// A prefab whose art is missing: a blank GameObject, the same one for each load of the path, whose
		/// named children are blank objects that it keeps (Transform.Find).
		/// </summary>
		private static GameObject BlankPrefab(string path)
		{
			GameObject prefab;
			if (!s_blankPrefabs.TryGetValue(path, out prefab) || !Object.IsAlive(prefab))
			{
				prefab = new GameObject(Path.GetFileName(path));
				prefab.transform.m_blank = true;
				Object.DontDestroyOnLoad(prefab);
				s_blankPrefabs[path] = prefab;
			}
			return prefab;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(null); }
	}
}
