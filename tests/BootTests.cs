using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using pumpkin.display;
using UnityEngine;
using Xunit;

// The start: a new player boots through the real classes, in the scenes the player builds, against the
// game server stand-in: the title, the terms of use, login and name input, to the home screen.
public class BootTests
{
	[Fact]
	public void NewPlayerBootsThroughTheTitleAndNameInputToTheHomeScreen()
	{
		HttpListener listener;
		GameServer server = GameServer.start(0, out listener);
		Hashtable loadParameters = AsMain.m_loadParameters;
		// A new player: fresh folders for the client's saved files and settings.
		string saves = Path.Combine(Path.GetTempPath(), "boot-test-" + Guid.NewGuid().ToString("N"));
		string[] folders = { "s_persistentDataPath", "s_temporaryCachePath" };
		object[] keptFolders = { _static(typeof(Application), folders[0]), _static(typeof(Application), folders[1]) };
		object keptPrefs = _static(typeof(PlayerPrefs), "s_values");
		TextWriter keptError = Console.Error;
		StringWriter log = new StringWriter();
		StringWriter output = new StringWriter();
		try {
			for (int i = 0; i < folders.Length; i++) {
				string folder = Path.Combine(saves, folders[i]);
				Directory.CreateDirectory(folder);
				_setStatic(typeof(Application), folders[i], folder.Replace('\\', '/'));
			}
			_setStatic(typeof(PlayerPrefs), "s_values", null);
			Console.SetError(log);

			// The settings file, with the stand-in's addresses at the port this test's server has.
			Hashtable settings = Player.readConfig(File.ReadAllText(Path.Combine(Application.dataPath, Player.CONFIG_FILE)));
			foreach (object key in new ArrayList(settings.Keys)) {
				settings[key] = Regex.Replace((string)settings[key], "^http://127\\.0\\.0\\.1:[0-9]+/", server.m_baseUrl);
			}

			// As the start's script for a new player (player/new-player.txt): the title's intro, the
			// terms of use, the name, the decide button; then frames until the home screen is up.
			Player player = new Player(output);
			player.boot(settings);
			foreach (string line in new[] { "wait 150", "tap playBtn", "wait 150", "tap yesBtn", "text Rowan", "wait 30", "tap btn1" }) {
				player.command(line);
			}
			for (int frame = 0; frame < 900 && _find<HomeMenuProcess>(Player.stage) == null; frame++) {
				player.step();
			}
			player.command("tree");

			Assert.Contains("[HomeMenuProcess]", output.ToString());
			Assert.NotNull(_find<HomeMenuProcess>(Player.stage));
			Assert.Null(_find<LoginWaitingProcess>(Player.stage));
			Assert.Equal("Ｒｏｗａｎ", ProfileSystem.m_profileUser.m_name);
			Assert.DoesNotContain("[Exception]", log.ToString());
		} finally {
			EngineLoop.UnloadScene();
			Console.SetError(keptError);
			for (int i = 0; i < folders.Length; i++) {
				_setStatic(typeof(Application), folders[i], keptFolders[i]);
			}
			_setStatic(typeof(PlayerPrefs), "s_values", keptPrefs);
			AsMain.m_loadParameters = loadParameters;
			listener.Stop();
			try { Directory.Delete(saves, true); } catch (IOException) { }
		}
	}

	static T _find<T>(DisplayObject o) where T : DisplayObject
	{
		if (o is T) return (T)o;
		DisplayObjectContainer c = o as DisplayObjectContainer;
		if (c == null) return null;
		for (int i = 0; i < c.numChildren; i++) {
			T found = _find<T>(c.getChildAt(i));
			if (found != null) return found;
		}
		return null;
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
