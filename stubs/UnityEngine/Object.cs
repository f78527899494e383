// Stand-in for the Unity engine (UnityEngine): Object, Component, Behaviour, MonoBehaviour, GameObject, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Base of every engine object: a name, a destroyed flag that makes the object compare equal to null.</summary>
	public class Object
	{
		private static int s_nextId = 1;
		private int m_instanceId = s_nextId++;
		private string m_name = "";
		internal bool m_destroyed;
		internal bool m_dontDestroyOnLoad;

		public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }
		public override int GetHashCode() { return m_instanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !IsAlive(this)); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }

		public static implicit operator bool(Object o) { return IsAlive(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !IsAlive(a), bNull = !IsAlive(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) return;
			if (t > 0f) { EngineLoop.DestroyLater(obj, Time.time + t); return; }
			// Destruction happens at once in this stub, so the object compares equal to null right
			// after the call; Unity defers it until after the current Update loop.
			obj.DestroyNow();
		}

		internal virtual void DestroyNow() { m_destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			if (ReferenceEquals(target, null)) return;
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
			target.m_dontDestroyOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)CloneObject(original, null); }

		private static Object CloneObject(Object original, Transform parent)
		{
			if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go)
			{
				GameObject copy = go.CloneTree(parent);
				return copy;
			}
			if (original is Component c)
			{
				GameObject copy = c.gameObject.CloneTree(parent);
				return copy.GetComponent(c.GetType());
			}
			Object clone = original.ShallowClone();
			clone.name = original.name + "(Clone)";
			return clone;
		}

		internal virtual Object ShallowClone()
		{
			Object o = (Object)MemberwiseClone();
			o.m_instanceId = s_nextId++;
			return o;
		}
	}

	/// <summary>Something attached to a GameObject.</summary>
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject?.transform; } }
		public override string name { get { return m_gameObject != null ? m_gameObject.name : base.name; } set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; } }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			// Destroying a Transform here destroys its whole GameObject; Unity refuses to destroy
			// a Transform and logs an error instead.
			if (this is Transform) { m_gameObject?.DestroyNow(); return; }
			EngineLoop.OnComponentDestroyed(this);
			m_destroyed = true;
			m_gameObject?.m_components.Remove(this);
		}
	}

	/// <summary>A component that can be switched on and off.</summary>
	public class Behaviour : Component
	{
		private bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				EngineLoop.OnEnabledChanged(this);
			}
		}
		public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
	}

	/// <summary>Base of scripts: the frame loop calls Awake, Start, Update, LateUpdate (found by name) and runs its coroutines.</summary>
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			return EngineLoop.StartCoroutine(this, routine, null);
		}
		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.Root == routine); }
	}

	/// <summary>Marks a private field as serialized (no effect here).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	/// <summary>A scene object: a name, a tag, an active flag, a Transform and components.</summary>
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_all = new List<GameObject>();
		internal readonly List<Component> m_components = new List<Component>();
		private readonly Transform m_transform;
		private bool m_activeSelf = true;

		/// <summary>
		/// Any tag string is accepted here; Unity throws when the tag is not defined in its tag
		/// settings.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			s_all.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.parent) if (!t.gameObject.m_activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool before = activeInHierarchy;
			m_activeSelf = value;
			if (before != activeInHierarchy) EngineLoop.OnActiveChanged(this);
		}
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_transform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			m_components.Add(c);
			EngineLoop.OnComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (IsAlive(c) && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>()
		{
			foreach (Component c in m_components) if (IsAlive(c) && c is T t) return t;
			return default(T);
		}
		/// <summary>Finds a component by its class name (short or full), whichever assembly defines the class.</summary>
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
			{
				if (!IsAlive(c)) continue;
				for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
					if (t.Name == type || t.FullName == type) return c;
			}
			return null;
		}
		public T[] GetComponents<T>() { return m_components.Where(c => IsAlive(c)).OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}
		private void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_components) if (IsAlive(c) && c is T t) found.Add(t);
			foreach (Transform child in m_transform.m_children) child.gameObject.CollectInChildren(found, includeInactive);
		}
		/// <summary>The first active object with this name; a path "a/b" walks down from a root object.</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in s_all)
				{
					if (!IsAlive(go) || go.transform.parent != null || go.name != rootName || !go.activeInHierarchy) continue;
					if (slash < 0) return go;
					Transform t = go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in s_all) if (IsAlive(go) && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.DestroyNow();
			foreach (Component c in m_components.ToArray()) if (!(c is Transform)) c.DestroyNow();
			m_transform.SetParent(null);
			m_destroyed = true;
			m_transform.m_destroyed = true;
			s_all.Remove(this);
		}

		internal GameObject CloneTree(Transform parent)
		{
			GameObject copy = new GameObject(name + (parent == null ? "(Clone)" : ""));
			copy.transform.m_blank = m_transform.m_blank;
			copy.tag = tag; copy.layer = layer; copy.m_activeSelf = m_activeSelf;
			copy.transform.localPosition = m_transform.localPosition;
			copy.transform.localRotation = m_transform.localRotation;
			copy.transform.localScale = m_transform.localScale;
			if (parent != null) copy.transform.SetParent(parent, false);
			foreach (Component c in m_components)
			{
				if (c is Transform || !IsAlive(c)) continue;
				// Each component copy is a MemberwiseClone, so every field keeps its value,
				// serialized or not, and references to objects in the original hierarchy still
				// point at the originals; Unity copies only serialized fields and redirects
				// references inside the cloned hierarchy to the copies.
				Component cc = (Component)c.ShallowClone();
				cc.m_gameObject = copy;
				copy.m_components.Add(cc);
				EngineLoop.OnComponentAdded(cc);
			}
			foreach (Transform child in m_transform.m_children) child.gameObject.CloneTree(copy.transform).name = child.gameObject.name;
			return copy;
		}
	}
}
