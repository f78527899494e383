using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using pumpkin.display;
using UnityEngine;
using Xunit;


/// <summary>
/// A run of the start in-process, as run.sh runs it: the game server stand-in on a free port, fresh
/// folders for the client's saved files (or the given ones), the settings file pointed at the server,
/// and the player's commands. Dispose puts the statics back.
/// </summary>
public class PlayerRun : IDisposable
{
	public static readonly string[] NEW_PLAYER = { "wait 150", "tap playBtn", "wait 150", "tap yesBtn", "text Rowan", "wait 30", "tap btn1", "wait 200",
		"tap MessageWndMc", "wait 60", "tap MessageWndMc", "wait 60", "tap MessageWndMc", "wait 60",
		"tap YesNoWindow1Mc/selectWindowMc/btnNullMc/btn1", "wait 60", "tap MessageWndMc" };
	/// <summary>From home to the town the player starts in, through the map; the town's welcome (its story event) read through.</summary>
	public static readonly string[] TO_TOWN = { "tap GrandMenuHomeMc/grandMenuTopMc/paradeBtn", "wait 60", "tap subMenuTopMc/paradeStoryBtn", "wait 300",
		"tap InCampMc/inCityMc/baseMc/buttonMc", "wait 300", "tap MessageWndMc", "wait 60", "tap MessageWndMc", "wait 100" };

	public readonly GameServer m_server;
	public readonly Player m_player;
	public readonly StringWriter m_log = new StringWriter();
	public readonly StringWriter m_output = new StringWriter();
	public readonly string m_saves;
	private readonly HttpListener _listener;
	private readonly bool _ownSaves;
	private readonly Hashtable _keptParameters = AsMain.m_loadParameters;
	private readonly object[] _keptFolders = { _static(typeof(Application), FOLDERS[0]), _static(typeof(Application), FOLDERS[1]) };
	private readonly object _keptPrefs = _static(typeof(PlayerPrefs), "s_values");
	private readonly TextWriter _keptError = Console.Error;
	private readonly TextWriter _keptOut = Console.Out;
	private static readonly string[] FOLDERS = { "s_persistentDataPath", "s_temporaryCachePath" };

	/// <summary>Boots the client against a server of its own; saves: a folder for the saved files, or null for fresh ones.</summary>
	public PlayerRun(string saves = null)
	{
		m_server = GameServer.start(0, out _listener, saves == null ? null : Path.Combine(saves, "server"));
		_ownSaves = saves == null;
		m_saves = saves ?? Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
		for (int i = 0; i < FOLDERS.Length; i++) {
			string folder = Path.Combine(m_saves, FOLDERS[i]);
			Directory.CreateDirectory(folder);
			_setStatic(typeof(Application), FOLDERS[i], folder.Replace('\\', '/'));
		}
		_setStatic(typeof(PlayerPrefs), "s_values", null);
		// The client's log and the server's, as run.sh shows them on standard error.
		Console.SetError(m_log);
		Console.SetOut(m_log);
		Hashtable settings = Player.readConfig(File.ReadAllText(Path.Combine(Application.dataPath, Player.CONFIG_FILE)));
		Player.pointAt(settings, m_server.m_baseUrl);
		m_player = new Player(m_output);
		m_player.boot(settings);
	}

	/// <summary>
	/// Runs the body in a fresh application domain: the client's classes start from their initial
	/// statics (singletons, tables, settings) as in a new process. The body captures nothing.
	/// </summary>
	public static void fresh(CrossAppDomainDelegate body)
	{
		AppDomain domain = AppDomain.CreateDomain("client-" + Guid.NewGuid().ToString("N"), null, AppDomain.CurrentDomain.SetupInformation);
		try {
			domain.DoCallBack(new _Body { m_body = body }.run);
		} finally {
			AppDomain.Unload(domain);
		}
	}

	// The body's failure comes back as text: assertion exceptions do not cross domains.
	[Serializable]
	class _Body
	{
		public CrossAppDomainDelegate m_body;

		public void run()
		{
			try {
				m_body();
			} catch (Exception e) {
				throw new Exception(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
			}
		}
	}

	/// <summary>A new player through the title and name input to the home screen, its push-notice window closed.</summary>
	/// <param name="beforeHome">Changes the server's player after the name is typed, before home loads.</param>
	public static PlayerRun home(Action<ServerPlayer> beforeHome = null)
	{
		return new PlayerRun().toHome(beforeHome);
	}

	/// <summary>This run's new player through the title and name input to the home screen, as home() takes it.</summary>
	public PlayerRun toHome(Action<ServerPlayer> beforeHome = null)
	{
		commands(NEW_PLAYER.Take(NEW_PLAYER.Length - 1).ToArray());
		if (beforeHome != null) beforeHome(m_server.m_aPlayer.Single());
		commands(NEW_PLAYER.Last());
		until(() => find<HomeMenuProcess>() != null, 900);
		commands("wait 200", "tap PushNoticeInfoMc/windowAnimMc/yesBtn", "wait 60");
		passLoginBonus();
		return this;
	}

	/// <summary>
	/// The first login of a day shows the login bonus after the push-notice window, and the news after
	/// it: reads the bonus's message through and closes the news (nothing while no bonus is due or the
	/// push-notice window still stands).
	/// </summary>
	public void passLoginBonus()
	{
		if (!ProfileSystem.getInstance().m_profileLoginBonus.m_bChange || !until(() => tree().Contains("systemMessageMc"), 400)) return;
		commands("wait 30", "tap 512 300");
		until(() => tree().Contains("InformationWinMc"), 300);
		commands("wait 30", "tap InformationWinMc/TitleBarMc/CloseBtn");
		until(() => !tree().Contains("InformationWinMc"), 300);
		commands("wait 30");
	}

	/// <summary>
	/// The push-notice window may still be coming in when home() taps it (a tap during its "in" is
	/// lost): after a while, closes it if it is there.
	/// </summary>
	public void closeLatePushNotice()
	{
		commands("wait 300");
		if (tree().Contains("PushNoticeInfoMc")) commands("tap PushNoticeInfoMc/windowAnimMc/yesBtn", "wait 60");
		passLoginBonus();
	}

	public void commands(params string[] lines)
	{
		foreach (string line in lines) m_player.command(line);
	}

	/// <summary>Runs frames until the test holds (at most the given count); the test's answer.</summary>
	public bool until(Func<bool> test, int frames = Player.MAX_WAIT_FRAMES)
	{
		for (int i = 0; i < frames && !test(); i++) m_player.step();
		return test();
	}

	public string tree() { return m_player.tree(); }

	/// <summary>The client's log holds no exception.</summary>
	public void assertNoException() { Assert.DoesNotContain("[Exception]", m_log.ToString()); }

	public static T find<T>() where T : DisplayObject { return find<T>(Player.stage); }

	public static T find<T>(DisplayObject o) where T : DisplayObject
	{
		if (o == null) return null;
		if (o is T) return (T)o;
		DisplayObjectContainer c = o as DisplayObjectContainer;
		if (c == null) return null;
		for (int i = 0; i < c.numChildren; i++) {
			T found = find<T>(c.getChildAt(i));
			if (found != null) return found;
		}
		return null;
	}

	public void Dispose()
	{
		EngineLoop.UnloadScene();
		Console.SetError(_keptError);
		Console.SetOut(_keptOut);
		for (int i = 0; i < FOLDERS.Length; i++) _setStatic(typeof(Application), FOLDERS[i], _keptFolders[i]);
		_setStatic(typeof(PlayerPrefs), "s_values", _keptPrefs);
		AsMain.m_loadParameters = _keptParameters;
		if (_listener != null) _listener.Stop();
		if (_ownSaves) {
			try { Directory.Delete(m_saves, true); } catch (IOException) { }
		}
	}

	static object _static(Type type, string field)
	{
		return type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
	}

	static void _setStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
	}
}
