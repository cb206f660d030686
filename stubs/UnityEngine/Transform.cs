// Stand-in for the Unity engine: Transform and RectTransform. A child's world position is its parent's
// plus its local position (no parent rotation or scale), which is all the game's scenes need.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		public Vector3 localPosition;
		Vector3 m_LocalEuler;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
		}
		public Vector3 localEulerAngles
		{
			get { return m_LocalEuler; }
			set { m_LocalEuler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}
		public Vector3 eulerAngles
		{
			get { return m_Parent == null ? m_LocalEuler : Wrapped(m_Parent.eulerAngles + m_LocalEuler); }
			set { localEulerAngles = m_Parent == null ? value : value - m_Parent.eulerAngles; }
		}
		public Quaternion rotation
		{
			get { return new Quaternion { m_Euler = eulerAngles }; }
			set { eulerAngles = value.m_Euler; }
		}
		static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
		static Vector3 Wrapped(Vector3 v) { return new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z)); }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }

		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 pos = position, euler = eulerAngles;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			else if (parent != null) gameObject.m_Scene = null;
			m_Parent = parent;
			if (parent != null) parent.m_Children.Add(this);
			else gameObject.m_Scene = Engine.s_BuildScene ?? Engine.ActiveSceneData;
			if (worldPositionStays) { position = pos; eulerAngles = euler; }
		}
		public Transform FindChild(string name)
		{
			foreach (Transform t in m_Children) if (t.name == name) return t;
			return null;
		}
		/// <summary>
		/// Adds to localPosition along the world axes, ignoring rotation; Unity's Translate moves
		/// along the object's own rotated axes by default.
		/// </summary>
		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
	}
}
