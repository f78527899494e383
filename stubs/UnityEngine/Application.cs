// Stand-in for the Unity engine (UnityEngine): Application, AsyncOperation, PlayerPrefs, Caching.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16,
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	/// <summary>
	/// The running application: its folders, platform, level loading and quitting.
	/// dataPath is GAME_DATA_PATH, else the 001_GooglePlayGames folder found upward from the current
	/// directory or the program's folder; persistentDataPath is GAME_PERSISTENT_PATH, else a folder under
	/// the user's local application data; temporaryCachePath is GAME_CACHE_PATH, else a folder under the
	/// system's temporary folder. The folders are created when first asked for.
	/// </summary>
	public static class Application
	{
		private const string DATA_FOLDER = "001_GooglePlayGames";
		private static string s_dataPath, s_persistentDataPath, s_temporaryCachePath;

		public static string dataPath
		{
			get
			{
				if (s_dataPath == null) s_dataPath = Normalize(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? FindDataFolder());
				return s_dataPath;
			}
		}
		public static string persistentDataPath
		{
			get
			{
				if (s_persistentDataPath == null)
					s_persistentDataPath = Ensure(Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH")
						?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GameClient", "persistent"));
				return s_persistentDataPath;
			}
		}
		public static string temporaryCachePath
		{
			get
			{
				if (s_temporaryCachePath == null)
					s_temporaryCachePath = Ensure(Environment.GetEnvironmentVariable("GAME_CACHE_PATH") ?? Path.Combine(Path.GetTempPath(), "GameClient", "cache"));
				return s_temporaryCachePath;
			}
		}

		private static string Normalize(string path) { return Path.GetFullPath(path).TrimEnd('/', '\\').Replace('\\', '/'); }
		private static string Ensure(string path) { path = Normalize(path); Directory.CreateDirectory(path); return path; }
		private static string FindDataFolder()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppDomain.CurrentDomain.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					if (d.Name == DATA_FOLDER) return d.FullName;
					string candidate = Path.Combine(d.FullName, DATA_FOLDER);
					if (Directory.Exists(candidate)) return candidate;
				}
			}
			return Directory.GetCurrentDirectory();
		}

		/// <summary>Android unless GAME_PLATFORM names another RuntimePlatform.</summary>
		public static RuntimePlatform platform
		{
			get
			{
				RuntimePlatform p;
				string env = Environment.GetEnvironmentVariable("GAME_PLATFORM");
				// Unity reports the platform it is actually running on, so an editor or desktop
				// run still reads Android here unless GAME_PLATFORM is set.
				return env != null && Enum.TryParse(env, out p) ? p : RuntimePlatform.Android;
			}
		}
		/// <summary>
		/// In Unity this property is read-only and follows the device's real connection; this stub
		/// lets code set it and starts at a fixed local-network value.
		/// </summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>Hands the scene to the frame loop (EngineLoop.PendingScene), which loads it between frames.</summary>
		public static void LoadLevel(string name) { EngineLoop.PendingScene = name; }

		/// <summary>Asks the frame loop to stop (EngineLoop.QuitRequested).</summary>
		public static void Quit() { EngineLoop.QuitRequested = true; }
		/// <summary>Records the URL (EngineLoop.OpenedUrls); no browser is started.</summary>
		public static void OpenURL(string url) { EngineLoop.s_openedUrls.Add(url); Debug.Log("Application.OpenURL " + url); }
	}

	/// <summary>Something that finishes later; yield it in a coroutine to wait for it.</summary>
	public class AsyncOperation : YieldInstruction
	{
		private readonly Func<bool> m_isDone;
		internal AsyncOperation(Func<bool> isDone) { m_isDone = isDone; }
		public bool isDone { get { return m_isDone == null || m_isDone(); } }
	}

	/// <summary>Key/value settings kept in PlayerPrefs.txt under persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> s_values;
		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3) continue;
							string key = Unescape(parts[1]), value = Unescape(parts[2]);
							switch (parts[0])
							{
								case "i": s_values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
								case "f": s_values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
								default: s_values[key] = value; break;
							}
						}
					}
				}
				return s_values;
			}
		}
		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
		}

		private static void Set(string key, object value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	/// <summary>The download cache of WWW.LoadFromCacheOrDownload: files under temporaryCachePath/Caching.</summary>
	public static class Caching
	{
		internal static string Folder { get { string p = Path.Combine(Application.temporaryCachePath, "Caching"); Directory.CreateDirectory(p); return p; } }
		/// <summary>
		/// Fixed at true in this stub, whereas Unity's Caching.ready can be false until the cache
		/// system has finished starting.
		/// </summary>
		public static bool ready { get { return true; } }
		public static long maximumAvailableDiskSpace { get; set; } = 4L * 1024 * 1024 * 1024;
		public static bool CleanCache()
		{
			foreach (string f in Directory.GetFiles(Folder)) File.Delete(f);
			// This stub returns true after deleting the files. Unity's CleanCache returns false
			// when the cache could not be cleaned, for example while a cached file is in use.
			return true;
		}
		internal static string CachedFile(string url, int version)
		{
			using (var sha = System.Security.Cryptography.SHA1.Create())
			{
				byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(url));
				return Path.Combine(Folder, BitConverter.ToString(h).Replace("-", "") + "_" + version.ToString(CultureInfo.InvariantCulture));
			}
		}
	}
}
