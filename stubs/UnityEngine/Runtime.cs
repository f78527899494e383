// Stand-in for the Unity engine (UnityEngine): Debug, Time, Input, Touch, KeyCode, Screen, TouchScreenKeyboard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	/// <summary>Writes log lines to the standard error stream with their level.</summary>
	public static class Debug
	{
		public static bool logEnabled = true;

		private static void Write(LogType type, object message)
		{
			if (!logEnabled) return;
			Console.Error.WriteLine("[" + type + "] " + (message ?? "Null"));
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		/// <summary>Pauses the editor; outside the editor it does nothing.</summary>
		public static void Break() { }
	}

	/// <summary>Frame time, advanced by EngineLoop.Step.</summary>
	public static class Time
	{
		internal static float s_time, s_deltaTime, s_realtime;
		internal static int s_frameCount;
		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		/// <summary>
		/// smoothDeltaTime is just deltaTime in this stub, unlike Unity, which smooths it over
		/// recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return s_deltaTime; } }
		public static float realtimeSinceStartup { get { return s_realtime; } }
		public static int frameCount { get { return s_frameCount; } }
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	/// <summary>Input state of the current frame, set through EngineLoop.</summary>
	public static class Input
	{
		internal static Vector3 s_mousePosition;
		internal static readonly bool[] s_mouseHeld = new bool[3], s_mouseDown = new bool[3], s_mouseUp = new bool[3];
		internal static Touch[] s_touches = new Touch[0];
		internal static readonly HashSet<KeyCode> s_keysHeld = new HashSet<KeyCode>(), s_keysDown = new HashSet<KeyCode>(), s_keysUp = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_mouseUp[button]; }

		public static int touchCount { get { return s_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static Touch GetTouch(int index) { return s_touches[index]; }

		public static bool GetKey(KeyCode key) { return s_keysHeld.Contains(key) || s_keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }

		/// <summary>A named axis ("Mouse ScrollWheel", "Horizontal", ...), as set through EngineLoop.SetAxis; 0 when unset.</summary>
		public static float GetAxis(string axisName)
		{
			float v;
			// An axis that was never set gives 0 here, whereas Unity throws an ArgumentException
			// for an axis not set up in its input settings.
			return s_axes.TryGetValue(axisName, out v) ? v : 0f;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	/// <summary>The screen: a size in pixels (GAME_SCREEN_WIDTH / GAME_SCREEN_HEIGHT, default 1024x576, the game's landscape resolution), dpi and orientation flags.</summary>
	public static class Screen
	{
		/// <summary>
		/// Width and height are read from the environment once and then stay fixed, unlike Unity,
		/// where they follow the window or display.
		/// </summary>
		private static int s_width = EnvInt("GAME_SCREEN_WIDTH", 1024);
		private static int s_height = EnvInt("GAME_SCREEN_HEIGHT", 576);
		private static int EnvInt(string name, int fallback)
		{
			int v;
			return int.TryParse(Environment.GetEnvironmentVariable(name), out v) && v > 0 ? v : fallback;
		}

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		/// <summary>
		/// dpi starts at a fixed 320 and can be set here, unlike Unity, where it is read-only and
		/// comes from the device.
		/// </summary>
		public static float dpi { get; set; } = 320f;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
	}

	/// <summary>The mouse cursor: only its visibility is kept.</summary>
	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

	/// <summary>The on-screen keyboard; there is one open at a time and the frame loop types into it (EngineLoop.KeyboardText).</summary>
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard s_open;
		private string m_text;

		public string text { get { return m_text; } set { m_text = value ?? ""; } }
		public bool active { get; set; }
		public bool done { get; internal set; }
		public bool wasCanceled { get; internal set; }

		private TouchScreenKeyboard(string text) { m_text = text ?? ""; active = true; }
		/// <summary>
		/// Only the text is used; the keyboard type, autocorrection, multiline, secure, alert and
		/// placeholder arguments are ignored.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			if (s_open != null) s_open.active = false;
			s_open = new TouchScreenKeyboard(text);
			return s_open;
		}
	}
}
