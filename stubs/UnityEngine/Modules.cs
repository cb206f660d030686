// Stand-in for the Unity engine's modules the scripts touch: Input (what the host feeds in), Resources
// (what the host registered), SceneManagement (loads at the end of the frame), Sprite, AudioClip,
// AudioSource (no sound: each play is printed), Camera, Rigidbody, Collider2D/BoxCollider2D, PlayerPrefs
// (a JSON file) and WWW (a real HTTP GET).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, C = 99 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static List<Touch> s_Touches = new List<Touch>();
		static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		/// <summary>
		/// Touches stay as set, phase included, until the host sets them again, while Unity reports
		/// fresh touch state each frame.
		/// </summary>
		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

		/// <summary>Host surface: the touches of the next frame.</summary>
		public static void SetTouches(params Touch[] touches) { s_Touches = touches.ToList(); }
		/// <summary>Host surface: a key pressed in the next frame.</summary>
		public static void PressKey(KeyCode key) { s_KeysDown.Add(key); }
		internal static void EndFrame() { s_KeysDown.Clear(); }
		internal static void Clear() { s_Touches.Clear(); s_KeysDown.Clear(); }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
		/// <summary>Host surface: registers an asset under its path.</summary>
		public static void Register(string path, Object asset) { s_Assets[path] = asset; }
		public static Object Load(string path) { return s_Assets.TryGetValue(path, out Object o) ? o : null; }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return s_Assets.Where(kv => kv.Key.StartsWith(path + "/") && kv.Value is T).Select(kv => (T)kv.Value).ToArray();
		}
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void PlayOneShot(AudioClip clip) { Debug.Log("[sound] " + name + ": " + (clip ? clip.name : "none")); }
		public void Play() { isPlaying = true; Debug.Log("[sound] " + name + " plays " + (clip ? clip.name : "none") + (loop ? " (loop)" : "")); }
		public void Stop() { if (isPlaying) Debug.Log("[sound] " + name + " stops"); isPlaying = false; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
	}

	public class Rigidbody : Component { }

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal virtual Vector2 Size { get { return Vector2.zero; } }
		internal bool Overlaps(Collider2D o)
		{
			Vector2 a = (Vector2)transform.position + offset, b = (Vector2)o.transform.position + o.offset;
			// Boxes are compared axis-aligned at their own size, ignoring the transform's rotation
			// and scale, unlike Unity; a plain Collider2D has size zero and never overlaps.
			return Math.Abs(a.x - b.x) * 2 < Size.x + o.Size.x && Math.Abs(a.y - b.y) * 2 < Size.y + o.Size.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 Size { get { return size; } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> s_Values;
		/// <summary>The file: $PLAYERPREFS_PATH, or playerprefs.json in the working folder.</summary>
		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json"; } }
		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (s_Values == null)
					s_Values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				return s_Values;
			}
		}
		/// <summary>Host surface: reads the file again on next use.</summary>
		public static void Reload() { s_Values = null; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out JsonElement e) ? e.ToString() : defaultValue; }
		/// <summary>
		/// Each SetString writes the file at once; Unity keeps changes in memory until Save or
		/// quit.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}

	public class WWW
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> m_Task;
		public string url { get; private set; }
		internal static List<Task> s_Pending = new List<Task>();
		public WWW(string url)
		{
			this.url = url;
			m_Task = s_Client.GetStringAsync(url);
			s_Pending.Add(m_Task);
		}
		/// <summary>Host surface for unpaced frames: lets every request in flight finish first.</summary>
		public static void FinishPending()
		{
			try { Task.WaitAll(s_Pending.ToArray(), TimeSpan.FromSeconds(10)); } catch (AggregateException) { }
			s_Pending.Clear();
		}
		public bool isDone { get { return m_Task.IsCompleted; } }
		public string text { get { return m_Task.IsCompletedSuccessfully ? m_Task.Result : ""; } }
		public string error { get { return m_Task.IsFaulted ? m_Task.Exception.InnerException.Message : null; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal Engine.SceneData m_Data;
		public string name { get { return m_Data?.name; } }
		public bool isLoaded { get { return m_Data != null && m_Data.loaded; } }
	}

	public class AsyncOperation { }

	public static class SceneManager
	{
		public static int sceneCount { get { return Engine.s_Scenes.Count; } }
		public static Scene GetActiveScene() { return new Scene { m_Data = Engine.ActiveSceneData }; }
		public static Scene GetSceneAt(int index) { return new Scene { m_Data = Engine.s_Scenes[index] }; }
		public static Scene GetSceneByName(string name) { return new Scene { m_Data = Engine.s_Scenes.FirstOrDefault(s => s.name == name) }; }
		public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
		public static void LoadScene(string name, LoadSceneMode mode) { LoadSceneAsync(name, mode); }
		public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
		{
			Engine.s_SceneQueue.Add(() => { Debug.Log("[scene] load " + name + (mode == LoadSceneMode.Additive ? " (additive)" : "")); Engine.LoadScene(name, mode == LoadSceneMode.Additive); });
			return new AsyncOperation();
		}
		public static bool UnloadScene(string name)
		{
			Engine.s_SceneQueue.Add(() => { Debug.Log("[scene] unload " + name); Engine.UnloadScene(name); });
			return true;
		}
	}
}
