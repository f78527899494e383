// Stand-in for the Unity engine (UnityEngine): Transform, a GameObject's place in the hierarchy and in space.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{

	/// <summary>Local position, rotation and scale under a parent; world values are computed through the parents.</summary>
	public class Transform : Component
	{
		internal readonly List<Transform> m_children = new List<Transform>();
		/// <summary>A blank object (of a prefab whose art is missing): a child looked up by name is a blank object that it keeps.</summary>
		internal bool m_blank;
		private Transform m_parent;
		private Vector3 m_localPosition = Vector3.zero;
		private Quaternion m_localRotation = Quaternion.identity;
		private Vector3 m_localScale = Vector3.one;

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, m_parent)) return;
			for (Transform t = p; t != null; t = t.m_parent) if (ReferenceEquals(t, this)) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			m_parent?.m_children.Remove(this);
			bool wasActive = gameObject != null && gameObject.activeInHierarchy;
			m_parent = p;
			p?.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (gameObject != null && wasActive != gameObject.activeInHierarchy) EngineLoop.OnActiveChanged(gameObject);
		}
		private static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }

		/// <summary>A child by name, or a path "a/b/c" of child names.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.m_children) if (c.gameObject.name == part) { next = c; break; }
				// Unity's Find returns null for a missing child, but under a blank object a
				// missing name makes and keeps a new blank child, so lookups there never fail.
				if (next == null && t.m_blank)
				{
					next = new GameObject(part).transform;
					next.m_blank = true;
					next.SetParent(t, false);
				}
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
				return m_parent != null ? m_parent.localToWorldMatrix * m : m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return m_parent != null ? m_parent.localToWorldMatrix.MultiplyPoint(m_localPosition) : m_localPosition; }
			set { m_localPosition = m_parent != null ? m_parent.worldToLocalMatrix.MultiplyPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
			set { m_localRotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
		}
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_localScale;
				for (Transform t = m_parent; t != null; t = t.m_parent) s = Vector3.Scale(s, t.m_localScale);
				return s;
			}
		}

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint(p); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }
	}
}
