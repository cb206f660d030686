// Stand-in for the Unity engine: UnityEngine.Object, GameObject, Component, Behaviour with Unity's null
// rules, Instantiate (deep copy of a hierarchy, references into it pointed at the copy), Destroy and
// DontDestroyOnLoad. Not Unity; only what the game scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = "";
		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool IsNull(Object o) { return o is null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t <= 0f) Engine.s_DestroyQueue.Add(obj);
			else Engine.After(t, () => { if (obj) Engine.s_DestroyQueue.Add(obj); });
		}
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// On a child this keeps its whole root hierarchy; Unity acts only on root objects and
			// warns for others.
			go.transform.root.gameObject.m_Scene = Engine.s_DontDestroyScene;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (T t in Engine.ActiveComponents<T>()) return t;
			return null;
		}
		internal virtual void OnCloned() { }
		internal object CloneMembers() { return MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		internal Engine.SceneData m_Scene;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Scene = Engine.s_BuildScene ?? Engine.ActiveSceneData;
			m_Components.Add(new Transform { m_GameObject = this });
			Engine.s_Objects.Add(this);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return m_Active && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy); } }
		internal Engine.SceneData scene { get { return transform.root.gameObject.m_Scene; } }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			if (c is Transform t)
			{
				Transform old = transform;
				t.m_GameObject = this; t.m_Parent = old.m_Parent; t.m_Children = old.m_Children;
				t.localPosition = old.localPosition; t.localEulerAngles = old.localEulerAngles; t.localScale = old.localScale;
				foreach (Transform ch in t.m_Children) ch.m_Parent = t;
				if (t.m_Parent != null) t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(old)] = t;
				m_Components[0] = t;
				return c;
			}
			c.m_GameObject = this;
			Engine.InitSerialized(c);
			m_Components.Add(c);
			// OnEnable is not sent to the new component, though Unity sends it right after Awake.
			Engine.AwakeIfReady(this);
			return c;
		}
		public T GetComponent<T>()
		{
			foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t;
			return default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_Components) if (c is T t) list.Add(t);
			foreach (Transform ch in go.transform.m_Children) Collect(ch.gameObject, list);
		}
		public void SetActive(bool value)
		{
			// No OnEnable or OnDisable message is sent on a change, unlike Unity.
			m_Active = value;
			if (value) Engine.AwakeIfReady(this);
		}
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void Invoke(string methodName, float time)
		{
			Engine.After(time, () => { if (this) Engine.Call(this, methodName); });
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}
}
