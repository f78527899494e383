// Stand-in for the Unity engine (UnityEngine): GUI, GUILayout, GUIStyle, GUISkin, TextAnchor, Event (immediate-mode GUI).
// Nothing is drawn: buttons report a click when the frame's mouse press lies inside them, and each frame's
// controls (kind, label, place on the screen) are kept for the host to show (GUI.drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	/// <summary>How GUI items look: only what the callers set is kept.</summary>
	public class GUIStyle
	{
		public string name { get; set; } = "";
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
		public RectOffset margin { get; set; } = new RectOffset();

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name; fontSize = other.fontSize; alignment = other.alignment;
			margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
		}
		/// <summary>A style of the current skin by name.</summary>
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
	}

	public class GUISkin : ScriptableObject
	{
		private readonly Dictionary<string, GUIStyle> m_styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			if (!m_styles.TryGetValue(styleName ?? "", out s)) m_styles[styleName ?? ""] = s = new GUIStyle { name = styleName ?? "" };
			return s;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}

	public sealed class GUILayoutOption
	{
		internal readonly string m_kind;
		internal readonly float m_value;
		internal GUILayoutOption(string kind, float value) { m_kind = kind; m_value = value; }
	}

	/// <summary>A control drawn by OnGUI: its kind, its label and its place on the screen (from the top left).</summary>
	public sealed class GUIControl
	{
		public readonly string kind, text;
		public readonly Rect rect;
		internal GUIControl(string kind, string text, Rect rect) { this.kind = kind; this.text = text ?? ""; this.rect = rect; }
		public override string ToString() { return kind + " \"" + text + "\" " + rect.x + "," + rect.y + " " + rect.width + "x" + rect.height; }
	}

	public static class GUI
	{
		internal static readonly List<GUIControl> s_drawn = new List<GUIControl>();
		/// <summary>The controls drawn in the last frame's OnGUI calls, in drawing order.</summary>
		public static IList<GUIControl> drawn { get { return s_drawn.AsReadOnly(); } }
		/// <summary>Keeps a control drawn this frame, at its place on the screen.</summary>
		internal static void Drawn(string kind, string text, Rect position)
		{
			Vector3 a = matrix.MultiplyPoint(new Vector3(position.xMin, position.yMin, 0f)), b = matrix.MultiplyPoint(new Vector3(position.xMax, position.yMax, 0f));
			s_drawn.Add(new GUIControl(kind, text, new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y))));
		}

		private static GUISkin s_skin;
		public static GUISkin skin { get { return s_skin ?? (s_skin = ScriptableObject.CreateInstance<GUISkin>()); } set { s_skin = value; } }
		public static bool enabled { get; set; } = true;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		/// <summary>GUI coordinates run from the top left; the mouse from the bottom left.</summary>
		internal static bool Clicked(Rect position)
		{
			if (!enabled || !Input.GetMouseButtonUp(0)) return false;
			Vector3 m = Input.mousePosition;
			Vector3 p = matrix.inverse.MultiplyPoint(new Vector3(m.x, Screen.height - m.y, 0f));
			return position.Contains(new Vector2(p.x, p.y));
		}
		public static void Box(Rect position, string text) { Drawn("Box", text, position); }
		public static bool Button(Rect position, string text) { Drawn("Button", text, position); return Clicked(position); }
		public static void DrawTexture(Rect position, Texture image) { Drawn("Texture", image == null ? "" : (image.name + " " + image.width + "x" + image.height).Trim(), position); }
	}

	/// <summary>Automatic layout: items stack downward inside the current area; nothing is drawn.</summary>
	public static class GUILayout
	{
		private sealed class Area { public Rect rect; public float y; public Vector2 scroll; }
		private static readonly Stack<Area> s_areas = new Stack<Area>();
		private const float LINE = 20f;

		private static Area Current { get { if (s_areas.Count == 0) s_areas.Push(new Area { rect = new Rect(0, 0, Screen.width, Screen.height) }); return s_areas.Peek(); } }
		private static Rect Next(float height, GUILayoutOption[] options)
		{
			Area a = Current;
			float w = a.rect.width, h = height;
			if (options != null) foreach (GUILayoutOption o in options) { if (o.m_kind == "w") w = o.m_value; else if (o.m_kind == "h") h = o.m_value; }
			Rect r = new Rect(a.rect.x, a.rect.y + a.y - a.scroll.y, w, h);
			a.y += h;
			return r;
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption("w", width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("h", height); }

		public static void BeginArea(Rect screenRect) { s_areas.Push(new Area { rect = screenRect }); }
		public static void EndArea() { if (s_areas.Count > 0) s_areas.Pop(); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			Rect r = Next(LINE, options);
			Current.y -= r.height;
			s_areas.Push(new Area { rect = r, scroll = scrollPosition });
			return scrollPosition;
		}
		public static void EndScrollView() { EndArea(); }
		/// <summary>A grid of buttons, xCount per row; the index of the one clicked this frame, else selected.</summary>
		public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options)
		{
			int rows = (texts.Length + Math.Max(xCount, 1) - 1) / Math.Max(xCount, 1);
			float lineHeight = style != null && style.fontSize > 0 ? style.fontSize + 8f : LINE;
			Rect r = Next(rows * lineHeight, options);
			float cellW = r.width / Math.Max(xCount, 1);
			int clicked = selected;
			for (int i = 0; i < texts.Length; i++)
			{
				Rect cell = new Rect(r.x + (i % xCount) * cellW, r.y + (i / xCount) * lineHeight, cellW, lineHeight);
				GUI.Drawn("Button", texts[i], cell);
				if (clicked == selected && GUI.Clicked(cell)) clicked = i;
			}
			return clicked;
		}
	}

	/// <summary>A GUI event: the project only names the type in a handler's signature.</summary>
	public class Event
	{
	}
}
