// Stand-in for the Unity engine's player loop, and the host surface that example/ and tests/ drive (not
// Unity API): register scene builders and resources, run frames, feed touches and keys. Each frame:
// trigger checks, Start, Update, coroutines, Invoke timers, LateUpdate, animators, destroys, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal sealed class SceneData { public string name; public bool loaded; }
		internal sealed class Timer { public float at; public Action action; }

		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<SceneData> s_Scenes = new List<SceneData>();
		internal static SceneData s_DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", loaded = true };
		internal static SceneData s_PrefabScene = new SceneData { name = "Prefabs" };
		internal static SceneData s_BuildScene;
		internal static List<Object> s_DestroyQueue = new List<Object>();
		internal static List<Timer> s_Timers = new List<Timer>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static List<Action> s_SceneQueue = new List<Action>();
		static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider2D, Collider2D)> s_Overlaps = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>Frames run so far.</summary>
		public static int frameCount { get; private set; }
		/// <summary>Called after every frame (the example prints what changed).</summary>
		public static event Action AfterFrame;

		internal static SceneData ActiveSceneData { get { return s_Scenes.Count > 0 ? s_Scenes[0] : null; } }

		/// <summary>Forgets every object, scene, resource and timer: a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray()) MarkDestroyed(go);
			s_Objects.Clear(); s_Scenes.Clear(); s_DestroyQueue.Clear(); s_Timers.Clear(); s_Coroutines.Clear();
			s_SceneQueue.Clear(); s_Builders.Clear(); s_Overlaps.Clear(); Resources.s_Assets.Clear();
			Input.Clear(); Time.time = Time.realtimeSinceStartup = 0f; Time.timeScale = 1f; frameCount = 0;
			AfterFrame = null;
		}

		public static void RegisterScene(string name, Action builder) { s_Builders[name] = builder; }

		/// <summary>Builds objects that no scene holds (prefabs): never awake, never updated, never found.</summary>
		public static T BuildPrefab<T>(Func<T> build)
		{
			SceneData keep = s_BuildScene;
			s_BuildScene = s_PrefabScene;
			try { return build(); } finally { s_BuildScene = keep; }
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Destroyed) continue;
				SceneData s = go.scene;
				if (s != null && s.loaded) yield return go;
			}
		}

		/// <summary>The live components of type T on the active objects of the loaded scenes.</summary>
		internal static IEnumerable<T> ActiveComponents<T>()
		{
			foreach (GameObject go in LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is T t && !c.m_Destroyed) yield return t;
		}

		internal static void LoadScene(string name, bool additive)
		{
			if (!s_Builders.TryGetValue(name, out Action builder)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
			if (!additive)
			{
				foreach (GameObject go in LiveObjects().ToArray())
					if (go.scene != s_DontDestroyScene && go.transform.m_Parent == null) DestroyNow(go);
				foreach (SceneData s in s_Scenes) s.loaded = false;
				s_Scenes.Clear();
			}
			SceneData scene = new SceneData { name = name, loaded = true };
			s_Scenes.Add(scene);
			s_BuildScene = scene;
			int first = s_Objects.Count;
			try { builder(); } finally { s_BuildScene = null; }
			foreach (GameObject go in s_Objects.Skip(first).ToArray()) AwakeIfReady(go);
		}

		internal static void UnloadScene(string name)
		{
			SceneData scene = s_Scenes.FirstOrDefault(s => s.name == name);
			if (scene == null) return;
			foreach (GameObject go in LiveObjects().ToArray())
				if (go.scene == scene && go.transform.m_Parent == null) DestroyNow(go);
			scene.loaded = false;
			s_Scenes.Remove(scene);
		}

		internal static void AwakeIfReady(GameObject go)
		{
			if (s_BuildScene != null || go.m_Destroyed || !go.activeInHierarchy) return;
			SceneData s = go.scene;
			if (s == null || s == s_PrefabScene) return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Awoken && !mb.m_Destroyed) { mb.m_Awoken = true; Call(mb, "Awake"); }
			foreach (Transform ch in go.transform.m_Children.ToArray()) AwakeIfReady(ch.gameObject);
		}

		static MethodInfo Method(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
			return s_Methods[(type, name)] = m;
		}

		/// <summary>Calls a method by name, as Unity's messages and Invoke do; false when there is none.</summary>
		public static bool Call(object target, string name, params object[] args)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return false;
			object[] pass = m.GetParameters().Length == 0 ? null : args;
			try { m.Invoke(target, pass); }
			catch (TargetInvocationException e) { Debug.LogError(target.GetType().Name + "." + name + ": " + e.InnerException); }
			return true;
		}

		/// <summary>Sends a message to every active behaviour of the loaded scenes.</summary>
		public static void Broadcast(string name, params object[] args)
		{
			foreach (MonoBehaviour mb in Behaviours()) Call(mb, name, args);
		}

		static List<MonoBehaviour> Behaviours()
		{
			return ActiveComponents<MonoBehaviour>().Where(mb => mb.enabled && mb.m_Awoken).ToList();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
			if (Step(co)) s_Coroutines.Add(co);
			return co;
		}

		static bool Step(Coroutine co)
		{
			try { return co.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(co.m_Owner.GetType().Name + " coroutine: " + e); return false; }
		}

		/// <summary>Runs the action after the seconds of game time (Invoke, a delayed Destroy, plug-in answers, the host).</summary>
		public static void After(float seconds, Action action) { s_Timers.Add(new Timer { at = Time.time + seconds, action = action }); }

		/// <summary>Host surface: every live object of the loaded scenes, active or not.</summary>
		public static IEnumerable<GameObject> SceneObjects() { return LiveObjects(); }
		/// <summary>Host surface: a frame waits for the server requests in flight (unpaced runs).</summary>
		public static bool finishRequests;

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Frame(float dt)
		{
			if (finishRequests) WWW.FinishPending();
			frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;

			CheckTriggers();
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.m_Started) { mb.m_Started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Started && mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Call(mb, "Update");
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy) { s_Coroutines.Remove(co); continue; }
				// Only a WWW still in flight holds a coroutine back; any other yielded value
				// resumes it on the next frame, whereas Unity honours yield instructions such as
				// WaitForSeconds.
				if (co.m_Routine.Current is WWW www && !www.isDone) continue;
				if (!Step(co)) s_Coroutines.Remove(co);
			}
			foreach (Timer t in s_Timers.Where(t => t.at <= Time.time).ToArray()) { s_Timers.Remove(t); t.action(); }
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Started && !mb.m_Destroyed) Call(mb, "LateUpdate");
			foreach (Animator a in ActiveComponents<Animator>())
				if (a.enabled) a.Evaluate(Time.deltaTime);
			while (s_DestroyQueue.Count > 0)
			{
				Object o = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				if (o is GameObject go) DestroyNow(go);
				else if (o is Component c && !c.m_Destroyed) { c.m_Destroyed = true; c.m_GameObject.m_Components.Remove(c); }
			}
			while (s_SceneQueue.Count > 0) { Action load = s_SceneQueue[0]; s_SceneQueue.RemoveAt(0); load(); }
			Input.EndFrame();
			AfterFrame?.Invoke();
		}

		/// <summary>
		/// Destroyed objects get no OnDisable or OnDestroy message, unlike Unity.
		/// </summary>
		static void DestroyNow(GameObject go)
		{
			if (go.m_Destroyed) return;
			Transform t = go.transform;
			if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
			MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			foreach (Transform ch in go.transform.m_Children) MarkDestroyed(ch.gameObject);
			s_Objects.Remove(go);
		}

		/// <summary>
		/// An enter is sent for any pair of enabled colliders on different objects that starts to
		/// overlap, whatever isTrigger says and with no Rigidbody2D; Unity needs a trigger and a
		/// Rigidbody2D and also sends OnTriggerStay2D and OnTriggerExit2D, which this loop never
		/// sends.
		/// </summary>
		static void CheckTriggers()
		{
			List<Collider2D> cols = ActiveComponents<Collider2D>().Where(col => col.enabled).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
					if (cols[i].gameObject != cols[j].gameObject && cols[i].Overlaps(cols[j])) now.Add((cols[i], cols[j]));
			foreach ((Collider2D a, Collider2D b) in now)
			{
				if (s_Overlaps.Contains((a, b))) continue;
				foreach (Component c in a.gameObject.m_Components.ToArray()) if (c is MonoBehaviour mb && a && b) Call(mb, "OnTriggerEnter2D", b);
				foreach (Component c in b.gameObject.m_Components.ToArray()) if (c is MonoBehaviour mb && a && b) Call(mb, "OnTriggerEnter2D", a);
			}
			s_Overlaps = now;
		}

		/// <summary>Instantiate: copies the hierarchy and points references into it at the copy.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Action<GameObject> beforeAwake = null)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = BuildPrefab(() => CopyTree(src, null, map));
			foreach (object o in map.Values.ToArray())
				if (o is Component c) { RemapFields(c, c.GetType(), map); c.OnCloned(); }
			copy.transform.localPosition = position ?? src.transform.position;
			copy.transform.localEulerAngles = rotation.HasValue ? rotation.Value.m_Euler : src.transform.eulerAngles;
			copy.m_Scene = s_BuildScene ?? ActiveSceneData;
			copy.name = src.name + "(Clone)";
			beforeAwake?.Invoke(copy);
			AwakeIfReady(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, m_Active = src.m_Active };
			go.m_Components.Clear();
			map[src] = go;
			foreach (Component c in src.m_Components)
			{
				// Each component is copied field by field, private and non-serialized fields
				// included, whereas Unity's Instantiate carries over only serialized data.
				Component n = (Component)c.CloneMembers();
				n.m_GameObject = go;
				if (n is MonoBehaviour mb) { mb.m_Awoken = false; mb.m_Started = false; }
				if (n is Transform t) { t.m_Parent = parent; t.m_Children = new List<Transform>(); parent?.m_Children.Add(t); }
				go.m_Components.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in src.transform.m_Children) CopyTree(ch.gameObject, go.transform, map);
			return go;
		}

		/// <summary>As Unity's serializer does: public and [SerializeField] lists, arrays, strings and
		/// serializable classes left null get an empty value.</summary>
		internal static void InitSerialized(object target)
		{
			for (Type t = target.GetType(); t != null && !s_EngineBases.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(target) != null || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsInitOnly) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(target, "");
					else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
					else if (ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						object value = Activator.CreateInstance(ft);
						InitSerialized(value);
						f.SetValue(target, value);
					}
				}
		}

		static readonly Type[] s_EngineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		static void RemapFields(object target, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && !s_EngineBases.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsPrimitive && !f.IsInitOnly) f.SetValue(target, Remap(f.GetValue(target), map));
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value is Delegate || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (value is Object u) return map.TryGetValue(u, out object m) ? m : u;
			if (value is Array arr)
			{
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object o in (IList)value) list.Add(Remap(o, map));
				return list;
			}
			if (type.IsSerializable && type.IsClass && type.Assembly != typeof(object).Assembly)
			{
				object copy = type.GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
				RemapFields(copy, type, map);
				return copy;
			}
			return value;
		}
	}
}
