using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

using UnityEngine;
using pumpkin.display;

/// <summary>
/// The start of a headless run: the host's part and no more. It plays the engine's role for the
/// scenes the code names (there are no scene files): it builds each scene's objects with the
/// components and serialized values a scene would give them, runs the frames with
/// EngineLoop.Step (a fixed 1/30 s each), loads the scene that Application.LoadLevel asks for
/// between frames, and turns typed commands into input. Components are named by class, as a
/// scene names its scripts, so this builds whatever part of the client is in the build.
/// </summary>
public class Player
{
	public const string BOOT_SCENE = "Boot";
	/// <summary>The map preview tool's scene (MapPreviewMain), started on its own.</summary>
	public const string MAP_PREVIEW_SCENE = "MapPreview";
	public const string CONFIG_FILE = "config.txt";
	/// <summary>Frames without any change on the screen after which a run counts as idle.</summary>
	public const int IDLE_FRAMES = 150;
	/// <summary>Most frames a run goes on at the end of input, or that a command waits for its target.</summary>
	public const int MAX_WAIT_FRAMES = 30 * 60 * 2;

	private readonly TextWriter _out;
	private readonly Assembly _game;
	private string _scene;
	private bool _quit;

	public Player(TextWriter output)
	{
		_out = output;
		_game = Assembly.Load("Game");
	}

	public static int Main(string[] args)
	{
		Player player = new Player(Console.Out);
		// "MapPreview" starts the map preview tool's scene; another argument is the URL the system
		// opened the app with ("app://open?team=100001").
		bool preview = args.Length > 0 && args[0] == MAP_PREVIEW_SCENE;
		if (args.Length > 0 && !preview) {
			ExpandUIViewPlugin.launch(args[0]);
		}
		try {
			if (preview) player.loadScene(MAP_PREVIEW_SCENE);
			else player.boot();
			player.run(Console.In);
		} catch (InvalidOperationException e) {
			Console.Error.WriteLine("player: " + e.Message);
			return 1;
		}
		return 0;
	}

	//==============================================================
	// scenes
	//==============================================================

	/// <summary>Hands the settings file to the client as its launch parameters, then loads the boot scene.</summary>
	public void boot()
	{
		string configPath = Path.Combine(Application.dataPath, CONFIG_FILE);
		if (File.Exists(configPath)) {
			Hashtable config = readConfig(File.ReadAllText(configPath, Encoding.UTF8));
			// GAMESERVER_PORT (run.sh) moves the stand-in's addresses to the port it listens on.
			string port = Environment.GetEnvironmentVariable("GAMESERVER_PORT");
			if (!string.IsNullOrEmpty(port)) pointAt(config, "http://127.0.0.1:" + port + "/");
			boot(config);
			return;
		}
		_log("no " + configPath + ": the client keeps its default settings");
		_loadScene(BOOT_SCENE);
	}

	/// <summary>Hands the given settings to the client as its launch parameters, then loads the boot scene.</summary>
	public void boot(Hashtable launchParameters)
	{
		_setStatic("AsMain", "m_loadParameters", launchParameters);
		_loadScene(BOOT_SCENE);
	}

	/// <summary>
	/// The settings file: one "key = value" a line, "//" starts a comment, a value may be quoted.
	/// Values are kept as text, as launch parameters are.
	/// </summary>
	public static Hashtable readConfig(string text)
	{
		Hashtable config = new Hashtable();
		foreach (string raw in text.Split('\n')) {
			string line = raw;
			int comment = line.IndexOf("//", StringComparison.Ordinal);
			// "//" inside a URL is not a comment: only one at the line's start or after blanks is.
			while (comment > 0 && !char.IsWhiteSpace(line[comment - 1])) comment = line.IndexOf("//", comment + 2, StringComparison.Ordinal);
			if (comment >= 0) line = line.Substring(0, comment);
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			string key = line.Substring(0, eq).Trim();
			string value = line.Substring(eq + 1).Trim();
			if (value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0]) {
				value = value.Substring(1, value.Length - 2);
			}
			config[key] = value;
		}
		return config;
	}

	/// <summary>Points the settings' addresses of this machine's server (http://127.0.0.1:PORT/) at baseUrl.</summary>
	public static void pointAt(Hashtable config, string baseUrl)
	{
		foreach (object key in new ArrayList(config.Keys)) {
			config[key] = System.Text.RegularExpressions.Regex.Replace((string)config[key], "^http://127\\.0\\.0\\.1:[0-9]+/", baseUrl);
		}
	}

	private void _loadScene(string name)
	{
		if (_scene != null) EngineLoop.UnloadScene();
		_scene = name;
		_log("scene " + name);
		switch (name) {
		case BOOT_SCENE:
			// The boot scene: one object whose ModeMenu reads the settings and loads "ModeA".
			GameObject menu = _inactive("ModeMenu", null);
			Component modeMenu = _add(menu, "ModeMenu");
			_setField(modeMenu, "ButtonList", Array.CreateInstance(_type("ModeMenu+SButton"), 0));
			menu.SetActive(true);
			break;

		case "ModeA":
			// The game's scene: the camera, the loader queue that NetSender's requests go through,
			// and "ScreenAdjust/Main", which drives the stage (MainDriver in ObjMode: the stage is
			// the behaviour's own), owns the movie clip behaviour and the sound engine's bridge.
			GameObject cam = _mainCamera();
			GameObject urlLoader = _inactive("URLLoader", null);
			_add(urlLoader, "URLLoaderMgr");
			GameObject adjust = _inactive("ScreenAdjust", null);
			GameObject main = _inactive("Main", adjust);
			main.SetActive(true);
			Component driver = _add(main, "MainDriver");
			_setField(driver, "Mode", Enum.Parse(_type("MainDriver+EMode"), "ObjMode"));
			// The timer pool is serialized with the scene: one empty slot per timer.
			Type timerType = _type("TimerEvent");
			Array timers = Array.CreateInstance(timerType, 10);
			for (int i = 0; i < timers.Length; i++) timers.SetValue(Activator.CreateInstance(timerType), i);
			_setField(driver, "mTimerEvent", timers);
			main.AddComponent<InteractiveMovieClipBehaviour>();
			main.AddComponent<SeadBridge>();
			GameObject mapRoot = _mapLayer();
			cam.SetActive(true);
			urlLoader.SetActive(true);
			adjust.SetActive(true);
			mapRoot.SetActive(true);
			break;

		case MAP_PREVIEW_SCENE:
			// The map preview tool's scene: the cameras and the 3D map layer as in "ModeA", the two
			// capture cameras that copy the main and the map camera into the capture texture once a
			// capture is asked for, "ScreenCaptureRoot" with ScreenCaptureDriver (its texture, the
			// screen's size), and the tool (MapPreviewMain), which draws with the engine's GUI.
			GameObject previewCam = _mainCamera();
			GameObject previewMap = _mapLayer();
			RenderTexture capture = new RenderTexture();
			capture.width = Screen.width;
			capture.height = Screen.height;
			GameObject captureRoot = _inactive("ScreenCaptureRoot", null);
			_setField(_add(captureRoot, "ScreenCaptureDriver"), "m_RenderTexture", capture);
			List<GameObject> previewObjects = new List<GameObject> { previewCam, previewMap, captureRoot };
			foreach (string captureName in new[] { "CaptureMainCamera", "CaptureMapCamera" }) {
				GameObject captureCam = _inactive(captureName, null);
				Camera captureCamera = captureCam.AddComponent<Camera>();
				captureCamera.targetTexture = capture;
				captureCamera.enabled = false;
				_add(captureCam, "CameraCopyDriver");
				previewObjects.Add(captureCam);
			}
			GameObject tool = _inactive("MapPreviewMain", null);
			_add(tool, "MapPreviewMain");
			previewObjects.Add(tool);
			foreach (GameObject o in previewObjects) o.SetActive(true);
			break;

		default:
			throw new InvalidOperationException("no scene named " + name);
		}
	}

	/// <summary>Loads the named scene, as Application.LoadLevel does between frames.</summary>
	public void loadScene(string name) { _loadScene(name); }

	/// <summary>"Main Camera", the camera tagged as the main one (inactive).</summary>
	private static GameObject _mainCamera()
	{
		GameObject cam = _inactive("Main Camera", null);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cam;
	}

	/// <summary>
	/// The 3D map layer (inactive): "MapRoot" holds "MapObject", whose MapDriver loads the map prefabs
	/// under it and scrolls the map's shaders by its curves (serialized with the scene: one loop a
	/// second), and "MapCamera", the camera that looks at the map.
	/// </summary>
	private GameObject _mapLayer()
	{
		GameObject mapRoot = _inactive("MapRoot", null);
		GameObject mapObject = _inactive("MapObject", mapRoot);
		Component mapDriver = _add(mapObject, "MapDriver");
		foreach (FieldInfo curve in mapDriver.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			if (curve.FieldType != typeof(AnimationCurve)) continue;
			AnimationCurve loop = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
			loop.preWrapMode = loop.postWrapMode = WrapMode.Loop;
			curve.SetValue(mapDriver, loop);
		}
		GameObject mapCamera = _inactive("MapCamera", mapRoot);
		mapCamera.AddComponent<Camera>();
		mapCamera.SetActive(true);
		mapObject.SetActive(true);
		return mapRoot;
	}

	/// <summary>A scene object, inactive until its components and their values are in place.</summary>
	private static GameObject _inactive(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	private Type _type(string name)
	{
		Type t = _game.GetType(name);
		if (t == null) throw new InvalidOperationException(name + " is not in the build (LeftOut.props)");
		return t;
	}

	private Component _add(GameObject go, string className) { return go.AddComponent(_type(className)); }

	private static void _setField(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	private void _setStatic(string className, string field, object value)
	{
		_type(className).GetField(field, BindingFlags.Static | BindingFlags.Public).SetValue(null, value);
	}

	//==============================================================
	// frames
	//==============================================================

	/// <summary>One frame; a scene asked for during it is loaded before the next.</summary>
	public void step()
	{
		if (_quit) return;
		EngineLoop.Step();
		if (EngineLoop.PendingScene != null) {
			string next = EngineLoop.PendingScene;
			EngineLoop.PendingScene = null;
			_loadScene(next);
		}
		if (EngineLoop.QuitRequested) {
			EngineLoop.Broadcast("OnApplicationQuit", null);
			_quit = true;
			_log("quit");
		}
	}

	public void steps(int frames)
	{
		for (int i = 0; i < frames && !_quit; i++) step();
	}

	/// <summary>Runs frames until the screen has not changed for IDLE_FRAMES, the game quits, or MAX_WAIT_FRAMES pass.</summary>
	public void runUntilIdle()
	{
		string last = null;
		int still = 0;
		for (int i = 0; i < MAX_WAIT_FRAMES && !_quit; i++) {
			step();
			string now = tree();
			still = (now == last) ? still + 1 : 0;
			last = now;
			if (still >= IDLE_FRAMES) return;
		}
	}

	/// <summary>Runs frames until the test holds, or MAX_WAIT_FRAMES pass; false then.</summary>
	private bool _waitFor(Func<bool> test)
	{
		for (int i = 0; i < MAX_WAIT_FRAMES && !_quit; i++) {
			if (test()) return true;
			step();
		}
		return test();
	}

	//==============================================================
	// commands
	//==============================================================

	/// <summary>Runs the commands, one a line, then runs on until idle or quit.</summary>
	public void run(TextReader input)
	{
		string line;
		while (!_quit && (line = input.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
			try {
				command(line);
			} catch (Exception e) {
				_log("error: " + line + ": " + e.Message);
			}
		}
		runUntilIdle();
	}

	public void command(string line)
	{
		_log("> " + line);
		string[] words = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0]) {
		case "tap": _tap(rest); break;
		case "drag": _drag(rest); break;
		case "hold": _hold(rest); break;
		case "key": _key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
		case "text": _text(rest); break;
		case "wait": steps(int.Parse(rest, CultureInfo.InvariantCulture)); break;
		case "tree": _out.Write(tree()); break;
		case "quit": Application.Quit(); step(); break;
		default: throw new ArgumentException("unknown command (tap NAME | tap X Y | drag FROM TO | hold NAME FRAMES | key NAME | text STRING | wait N | tree | quit)");
		}
	}

	private void _tap(string target)
	{
		string[] xy = target.Split(' ');
		float x, y;
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) {
			tapAt(x, y);
			return;
		}
		DisplayObject found = null;
		GUIControl control = null;
		if (!_waitFor(() => (found = find(target)) != null || (control = _guiControl(target)) != null)) throw new ArgumentException("nothing visible at " + target);
		if (found == null) {
			// A GUI control with that label: a touch at its centre on the screen.
			EngineLoop.MousePosition = new Vector3(control.rect.x + control.rect.width / 2, Screen.height - (control.rect.y + control.rect.height / 2), 0);
			_touch();
			return;
		}
		pumpkin.geom.Rectangle r = found.getBounds(null);
		// A touch on that object: its art is blank, so the renderer's hit test answers for it there.
		Vector2 at = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
		_press(found, at, at, 0);
	}

	/// <summary>A touch at a stage point: the mouse goes down there for one frame and up the next.</summary>
	public void tapAt(float stageX, float stageY)
	{
		_mouseAt(stageX, stageY);
		_touch();
	}

	/// <summary>The mouse goes down where it is for one frame and up the next.</summary>
	private void _touch()
	{
		EngineLoop.SetMouseButton(0, true, true, false);
		step();
		EngineLoop.SetMouseButton(0, false, false, true);
		step();
	}

	/// <summary>The last GUI control drawn in the last frame with that label, or null.</summary>
	private static GUIControl _guiControl(string label)
	{
		GUIControl found = null;
		foreach (GUIControl control in GUI.drawn) if (control.text == label) found = control;
		return found;
	}

	/// <summary>
	/// A touch that goes down at FROM, moves to TO over DRAG_FRAMES frames with the finger held, and
	/// lifts there; FROM and TO as tap takes them (a name or X Y). While a named FROM is held, the
	/// renderer's hit test answers for that object, as for a tap.
	/// </summary>
	private void _drag(string args)
	{
		string[] words = args.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		int next = 0;
		DisplayObject fromObject, toObject;
		Vector2 from = _dragPoint(words, ref next, out fromObject);
		Vector2 to = _dragPoint(words, ref next, out toObject);
		if (next != words.Length) throw new ArgumentException("drag FROM TO (each a name or X Y)");
		_press(fromObject, from, to, DRAG_FRAMES);
	}

	public const int DRAG_FRAMES = 10;

	/// <summary>
	/// A long press: the finger goes down on NAME (as tap takes it, a name or X Y), stays there
	/// for FRAMES frames and lifts; while a named target is held, the hit test answers for it.
	/// </summary>
	private void _hold(string args)
	{
		string[] words = args.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		int next = 0;
		DisplayObject target;
		Vector2 at = _dragPoint(words, ref next, out target);
		int frames;
		if (next != words.Length - 1 || !int.TryParse(words[next], NumberStyles.Integer, CultureInfo.InvariantCulture, out frames)) throw new ArgumentException("hold NAME FRAMES (NAME a name or X Y)");
		_press(target, at, at, frames - 1);
	}

	/// <summary>
	/// The finger goes down at FROM, is held for STEPS frames while it moves to TO, and lifts there;
	/// while a named target is held, the renderer's hit test answers for it, as for a tap.
	/// </summary>
	private void _press(DisplayObject target, Vector2 from, Vector2 to, int steps)
	{
		DisplayObject.tapTarget = target;
		try {
			_mouseAt(from.x, from.y);
			EngineLoop.SetMouseButton(0, true, true, false);
			step();
			for (int i = 1; i <= steps; i++) {
				_mouseAt(from.x + (to.x - from.x) * i / steps, from.y + (to.y - from.y) * i / steps);
				EngineLoop.SetMouseButton(0, false, true, false);
				step();
			}
			EngineLoop.SetMouseButton(0, false, false, true);
			step();
		} finally {
			DisplayObject.tapTarget = null;
		}
	}

	/// <summary>The stage point of a drag's end at words[next] (X Y, or the centre of a named object).</summary>
	private Vector2 _dragPoint(string[] words, ref int next, out DisplayObject found)
	{
		found = null;
		float x, y;
		if (next + 1 < words.Length && float.TryParse(words[next], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(words[next + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) {
			next += 2;
			return new Vector2(x, y);
		}
		if (next >= words.Length) throw new ArgumentException("drag FROM TO (each a name or X Y)");
		string target = words[next++];
		DisplayObject o = null;
		if (!_waitFor(() => (o = find(target)) != null)) throw new ArgumentException("nothing visible at " + target);
		found = o;
		pumpkin.geom.Rectangle r = o.getBounds(null);
		return new Vector2(r.x + r.width / 2, r.y + r.height / 2);
	}

	/// <summary>Puts the mouse at a stage point.</summary>
	private void _mouseAt(float stageX, float stageY)
	{
		MovieClipBehaviour behaviour = _mainBehaviour();
		Vector2 scale = behaviour != null ? behaviour.drawScale : new Vector2(1, 1);
		float sy = stageY * scale.y;
		EngineLoop.MousePosition = new Vector3(stageX * scale.x, (behaviour == null || behaviour.flipY) ? Screen.height - sy : sy, 0);
	}

	private void _key(KeyCode key)
	{
		EngineLoop.SetKeyDown(key);
		EngineLoop.SetKeyHeld(key, true);
		step();
		EngineLoop.SetKeyHeld(key, false);
		EngineLoop.SetKeyUp(key);
		step();
	}

	/// <summary>Types the text into the open on-screen keyboard and closes it with its OK key.</summary>
	private void _text(string text)
	{
		if (!_waitFor(() => EngineLoop.KeyboardText != null)) throw new InvalidOperationException("no on-screen keyboard is open");
		EngineLoop.KeyboardText = text;
		EngineLoop.CloseKeyboard(false);
		step();
	}

	//==============================================================
	// the screen
	//==============================================================

	private static MovieClipBehaviour _mainBehaviour()
	{
		GameObject main = GameObject.Find("Main");
		return main == null ? null : main.GetComponent("InteractiveMovieClipBehaviour") as MovieClipBehaviour;
	}

	public static Stage stage
	{
		get { MovieClipBehaviour b = _mainBehaviour(); return b == null ? null : b.stage; }
	}

	/// <summary>
	/// The stage's display tree, one object a line, indented by depth: its name (#index when it has
	/// none), its class, its text. A hidden object is marked and its children left out.
	/// </summary>
	public string tree()
	{
		StringBuilder sb = new StringBuilder();
		Stage s = stage;
		if (s == null) {
			sb.Append("(no stage: scene ").Append(_scene).Append(")\n");
		} else {
			_tree(s, 0, sb);
		}
		// The engine's GUI controls drawn in the last frame, over the stage.
		foreach (GUIControl control in GUI.drawn) sb.Append("GUI ").Append(control).Append('\n');
		return sb.ToString();
	}

	private static void _tree(DisplayObject o, int depth, StringBuilder sb)
	{
		sb.Append(' ', depth * 2).Append(string.IsNullOrEmpty(o.name) ? "#" + _index(o) : o.name).Append(" [").Append(o.GetType().Name).Append(']');
		string text = _text(o);
		if (!string.IsNullOrEmpty(text)) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
		if (!o.visible) {
			sb.Append(" (hidden)\n");
			return;
		}
		sb.Append('\n');
		DisplayObjectContainer c = o as DisplayObjectContainer;
		if (c == null) return;
		for (int i = 0; i < c.numChildren; i++) _tree(c.getChildAt(i), depth + 1, sb);
	}

	private static string _text(DisplayObject o)
	{
		PropertyInfo p = o.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public);
		if (p == null || p.PropertyType != typeof(string) || p.GetIndexParameters().Length > 0) return null;
		try { return p.GetValue(o, null) as string; } catch (TargetInvocationException) { return null; }
	}

	private static int _index(DisplayObject o) { return o.parent == null ? 0 : o.parent.getChildIndex(o); }

	/// <summary>
	/// The visible object at an instance path: names from the stage down, joined by '/' ("#3" for
	/// the fourth child when it has no name). A path that does not start at the stage matches the
	/// end of a path; of several, the topmost (the last drawn) is taken.
	/// </summary>
	public static DisplayObject find(string path)
	{
		Stage s = stage;
		if (s == null) return null;
		string[] want = path.Trim('/').Split('/');
		DisplayObject best = null;
		_find(s, new List<string>(), want, ref best);
		return best;
	}

	private static void _find(DisplayObject o, List<string> at, string[] want, ref DisplayObject best)
	{
		if (!o.visible) return;
		if (at.Count >= want.Length) {
			bool match = true;
			for (int i = 0; i < want.Length && match; i++) {
				string name = at[at.Count - want.Length + i];
				match = name == want[i];
			}
			if (match) best = o;
		}
		DisplayObjectContainer c = o as DisplayObjectContainer;
		if (c == null) return;
		for (int i = 0; i < c.numChildren; i++) {
			DisplayObject child = c.getChildAt(i);
			at.Add(string.IsNullOrEmpty(child.name) ? "#" + i : child.name);
			_find(child, at, want, ref best);
			at.RemoveAt(at.Count - 1);
		}
	}

	private void _log(string message)
	{
		_out.WriteLine("# [" + Time.frameCount + "] " + message);
	}
}
