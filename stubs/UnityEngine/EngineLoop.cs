// Stand-in for the Unity engine (UnityEngine): the frame driver, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	/// <summary>A running coroutine; yield it to wait until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Root;
		internal string MethodName;
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal object Waiting;
		internal bool Done;
		internal int LastFrame;
	}

	/// <summary>
	/// Part of the engine stand-in: the engine's own frame driver. The host calls Step() once per frame
	/// after setting the frame's input; a frame calls Awake (at AddComponent), Start before a behaviour's
	/// first Update, Update and LateUpdate of enabled behaviours on active objects, the cameras' render
	/// callbacks and OnGUI, then the coroutines. Time advances a fixed 1/30 s per frame. The host loads
	/// PendingScene between frames (UnloadScene) and stops on QuitRequested, after
	/// Broadcast("OnApplicationQuit", null).
	/// </summary>
	public static class EngineLoop
	{
		public const float FrameTime = 1f / 30f;

		private sealed class State
		{
			public bool Awoken, Started, Enabled;
			public MethodInfo Update, LateUpdate, OnGUI, OnPreCull, OnPreRender, OnPostRender;
		}
		private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		private static readonly Dictionary<MonoBehaviour, State> s_states = new Dictionary<MonoBehaviour, State>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static readonly List<string> s_openedUrls = new List<string>();

		/// <summary>Scene name handed over by Application.LoadLevel / SceneManager.LoadScene; the host reads and clears it.</summary>
		public static string PendingScene { get; set; }
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; set; }
		/// <summary>URLs passed to Application.OpenURL, oldest first.</summary>
		public static IList<string> OpenedUrls { get { return s_openedUrls; } }

		// ---- input for the coming frame ----
		public static Vector3 MousePosition { get { return Input.s_mousePosition; } set { Input.s_mousePosition = value; } }
		/// <summary>Mouse button state: pressed this frame, held, released this frame.</summary>
		public static void SetMouseButton(int button, bool down, bool held, bool up)
		{
			Input.s_mouseDown[button] = down; Input.s_mouseHeld[button] = held; Input.s_mouseUp[button] = up;
		}
		public static Touch[] Touches { get { return Input.s_touches; } set { Input.s_touches = value ?? new Touch[0]; } }
		public static void SetKeyDown(KeyCode key) { Input.s_keysDown.Add(key); }
		public static void SetKeyHeld(KeyCode key, bool held) { if (held) Input.s_keysHeld.Add(key); else Input.s_keysHeld.Remove(key); }
		public static void SetKeyUp(KeyCode key) { Input.s_keysUp.Add(key); }
		public static void SetAxis(string axisName, float value) { Input.s_axes[axisName] = value; }
		/// <summary>The open on-screen keyboard's text (null when none is open).</summary>
		public static string KeyboardText
		{
			get { return TouchScreenKeyboard.s_open?.text; }
			set { if (TouchScreenKeyboard.s_open != null) TouchScreenKeyboard.s_open.text = value; }
		}
		/// <summary>Closes the open keyboard, as its OK (or cancel) key does.</summary>
		public static void CloseKeyboard(bool canceled)
		{
			TouchScreenKeyboard k = TouchScreenKeyboard.s_open;
			if (k == null) return;
			k.done = true; k.wasCanceled = canceled; k.active = false;
			TouchScreenKeyboard.s_open = null;
		}

		/// <summary>Runs one frame, then clears the one-frame input (buttons and keys down/up, touches, axes).</summary>
		public static void Step()
		{
			Time.s_frameCount++;
			Time.s_deltaTime = FrameTime;
			Time.s_time += Time.s_deltaTime;
			Time.s_realtime += FrameTime;

			RunPendingDestroys();
			foreach (MonoBehaviour b in s_behaviours.ToArray()) if (Runnable(b)) EnsureAwake(b);
			// A behaviour added by another's Start is started in the same pass; one added later in the
			// frame (by an Update) waits for the next frame's Start pass: no Update comes before Start.
			for (bool startedAny = true; startedAny; )
			{
				startedAny = false;
				foreach (MonoBehaviour b in s_behaviours.ToArray())
				{
					if (!Runnable(b) || !b.enabled) continue;
					State s;
					if (!s_states.TryGetValue(b, out s) || s.Started) continue;
					EnsureAwake(b);
					s.Started = true; startedAny = true; CallStart(b);
				}
			}
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (Runnable(b) && b.enabled && s_states[b].Started && s_states[b].Update != null) Call(b, s_states[b].Update);
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (Runnable(b) && b.enabled && s_states[b].Started && s_states[b].LateUpdate != null) Call(b, s_states[b].LateUpdate);
			RenderCameras();
			GUI.s_drawn.Clear();
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (Runnable(b) && b.enabled && s_states[b].OnGUI != null) Call(b, s_states[b].OnGUI);
			RunCoroutines();

			for (int i = 0; i < 3; i++) { Input.s_mouseDown[i] = false; Input.s_mouseUp[i] = false; }
			Input.s_keysDown.Clear(); Input.s_keysUp.Clear(); Input.s_axes.Clear();
			Input.s_touches = new Touch[0];
		}

		/// <summary>No picture is drawn, but each enabled camera (in depth order) still calls OnPreCull, OnPreRender and OnPostRender on the behaviours beside it.</summary>
		private static void RenderCameras()
		{
			foreach (Camera cam in Camera.allCameras.OrderBy(c => c.depth).ToArray())
			{
				MonoBehaviour[] beside = cam.gameObject.GetComponents<MonoBehaviour>();
				foreach (Func<State, MethodInfo> pick in new Func<State, MethodInfo>[] { s => s.OnPreCull, s => s.OnPreRender, s => s.OnPostRender })
					foreach (MonoBehaviour b in beside)
					{
						State st;
						if (Runnable(b) && b.enabled && s_states.TryGetValue(b, out st) && pick(st) != null) Call(b, pick(st));
					}
			}
		}

		/// <summary>Destroys every object not marked DontDestroyOnLoad, as loading a new scene does.</summary>
		public static void UnloadScene()
		{
			foreach (GameObject go in GameObject.s_all.ToArray())
				if (Object.IsAlive(go) && go.transform.parent == null && !go.m_dontDestroyOnLoad) go.DestroyNow();
		}

		/// <summary>Calls OnApplicationPause / OnApplicationQuit / other messages on every live behaviour.</summary>
		public static void Broadcast(string methodName, object arg)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
			{
				if (!Object.IsAlive(b)) continue;
				MethodInfo m = FindMethod(b.GetType(), methodName);
				if (m != null) Call(b, m, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
		}

		private static bool Runnable(MonoBehaviour b) { return Object.IsAlive(b) && b.gameObject != null && b.gameObject.activeInHierarchy; }

		internal static MethodInfo FindMethod(Type t, string name)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				if (m != null) return m;
			}
			return null;
		}

		private static object Call(MonoBehaviour b, MethodInfo m, object[] args = null)
		{
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}

		private static void EnsureAwake(MonoBehaviour b)
		{
			State s = s_states[b];
			if (s.Awoken) return;
			s.Awoken = true;
			MethodInfo awake = FindMethod(b.GetType(), "Awake");
			if (awake != null) Call(b, awake);
			if (Object.IsAlive(b) && b.enabled) SetEnabledState(b, true);
		}
		private static void CallStart(MonoBehaviour b)
		{
			MethodInfo start = FindMethod(b.GetType(), "Start");
			if (start == null) return;
			object r = Call(b, start);
			if (r is IEnumerator e && Object.IsAlive(b)) StartCoroutine(b, e, "Start");
		}
		private static void SetEnabledState(MonoBehaviour b, bool on)
		{
			State s = s_states[b];
			if (s.Enabled == on) return;
			s.Enabled = on;
			MethodInfo m = FindMethod(b.GetType(), on ? "OnEnable" : "OnDisable");
			if (m != null) Call(b, m);
		}

		internal static void OnComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			s_behaviours.Add(b);
			Type t = b.GetType();
			s_states[b] = new State
			{
				Update = FindMethod(t, "Update"), LateUpdate = FindMethod(t, "LateUpdate"), OnGUI = FindMethod(t, "OnGUI"),
				OnPreCull = FindMethod(t, "OnPreCull"), OnPreRender = FindMethod(t, "OnPreRender"), OnPostRender = FindMethod(t, "OnPostRender"),
			};
			if (b.gameObject.activeInHierarchy) EnsureAwake(b);
		}
		internal static void OnComponentDestroyed(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			State s;
			if (s_states.TryGetValue(b, out s))
			{
				if (s.Enabled) SetEnabledState(b, false);
				if (s.Awoken) { MethodInfo m = FindMethod(b.GetType(), "OnDestroy"); if (m != null) Call(b, m); }
			}
			StopCoroutines(b, x => true);
			s_behaviours.Remove(b);
			s_states.Remove(b);
		}
		internal static void OnEnabledChanged(Behaviour c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !s_states.ContainsKey(b)) return;
			if (!b.gameObject.activeInHierarchy) return;
			if (b.enabled) EnsureAwake(b);
			if (s_states[b].Awoken) SetEnabledState(b, b.enabled);
		}
		internal static void OnActiveChanged(GameObject go)
		{
			bool active = go.activeInHierarchy;
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (!s_states.ContainsKey(b)) continue;
				bool on = b.gameObject.activeInHierarchy;
				if (on) { EnsureAwake(b); SetEnabledState(b, b.enabled); }
				else
				{
					SetEnabledState(b, false);
					StopCoroutines(b, x => true);
				}
			}
		}

		internal static void DestroyLater(Object obj, float at) { s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, at)); }
		private static void RunPendingDestroys()
		{
			foreach (var kv in s_pendingDestroy.ToArray())
			{
				if (kv.Value > Time.s_time) continue;
				s_pendingDestroy.Remove(kv);
				if (Object.IsAlive(kv.Key)) kv.Key.DestroyNow();
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { Owner = owner, Root = routine, MethodName = methodName };
			c.Stack.Push(routine);
			s_coroutines.Add(c);
			Advance(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (c.Owner == (object)owner && which(c)) { c.Done = true; s_coroutines.Remove(c); }
		}
		private static bool IsWaiting(Coroutine c)
		{
			object w = c.Waiting;
			if (w == null) return false;
			if (w is Coroutine inner) return !inner.Done;
			if (w is WWW www) return !www.isDone;
			if (w is AsyncOperation op) return !op.isDone;
			return false;
		}
		private static void RunCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.Done) continue;
				if (!Object.IsAlive(c.Owner)) { c.Done = true; s_coroutines.Remove(c); continue; }
				if (c.LastFrame == Time.s_frameCount || IsWaiting(c)) continue;
				Advance(c);
			}
		}
		/// <summary>Runs a coroutine up to its next yield.</summary>
		private static void Advance(Coroutine c)
		{
			c.Waiting = null;
			c.LastFrame = Time.s_frameCount;
			while (c.Stack.Count > 0 && !c.Done)
			{
				IEnumerator top = c.Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; c.Stack.Clear(); break; }
				if (!more) { c.Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.Stack.Push(nested); continue; }
				c.Waiting = y;
				return;
			}
			c.Done = true;
			s_coroutines.Remove(c);
		}
	}
}
