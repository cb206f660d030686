// The host's loop and commands: runs frames (paced to real time for a person, unpaced in tests, where a
// frame lets the server requests in flight finish), executes one command a line, and prints what the
// screen shows: every change of a visible text and of a bar's width.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public sealed class Host : IDisposable
{
	public readonly GameServer Server;
	readonly bool m_Paced;
	readonly System.Diagnostics.Stopwatch m_Clock = System.Diagnostics.Stopwatch.StartNew();
	double m_NextFrameAt;
	readonly Dictionary<Component, (string value, float at)> m_Shown = new Dictionary<Component, (string, float)>();
	PhotonPlayer m_Rival;
	bool m_RivalInMain;
	public bool PrintScreen;

	public Host(string dataDir, string lang, bool paced)
	{
		// When paced is true, Frame sleeps to hold real time, screen printing starts on and the
		// server prints its requests. When it is false, frames run back to back and
		// Engine.finishRequests is set.
		m_Paced = paced;
		PrintScreen = paced;
		Engine.Reset();
		PhotonNetwork.Reset();
		// a fresh start of the player: what the scripts' static fields held from a last run is gone
		foreach (Type type in typeof(Purchaser).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly && (f.FieldType.IsInterface || typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))) f.SetValue(null, null);
		PlayerPrefs.Reload();
		EventSystem.current.pointerOverUI = false;
		Engine.finishRequests = !paced;
		// The match is exact and case-sensitive, so only "en" gives English; "ja", "EN" or any
		// other value all give Japanese.
		Application.systemLanguage = lang == "en" ? SystemLanguage.English : SystemLanguage.Japanese;
		Server = new GameServer(dataDir) { PrintRequests = paced };
		// Scenes.Register comes before LoadScene because the "_Load" builder is registered there.
		// It also stores the server's BaseUrl, which the _Load builder hands to the API manager.
		Scenes.Register(Server.BaseUrl);
		// The hook is added before the first Frame so that the first frame's objects are printed
		// and checked for a rival.
		Engine.AfterFrame += AfterFrame;
		SceneManager.LoadScene("_Load");
		Frame();
	}

	public void Dispose() { Server.Dispose(); }

	/// <summary>
	/// Both the pacing step and the delta given to Engine.Frame use this value. For example,
	/// targetFrameRate 60 gives 1/60 ≈ 0.0167 s, and 0 or a negative rate falls back to 1/30 ≈
	/// 0.0333 s.
	/// </summary>
	float FrameTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }

	public void Frame()
	{
		if (m_Paced)
		{
			// This is the time left, in stopwatch seconds, until the next frame is due. A zero or
			// negative value means the frame is late and runs at once.
			double wait = m_NextFrameAt - m_Clock.Elapsed.TotalSeconds;
			if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
			// Clamping to now minus 0.1 s caps catch-up after a stall. Example at 30 fps: the
			// frame was due at 5.0 and it is now 5.5, so the next is due at max(5.0, 5.4) + 0.033
			// = 5.433. A burst of about 0.1 s of late frames follows, not 0.5 s.
			m_NextFrameAt = Math.Max(m_NextFrameAt, m_Clock.Elapsed.TotalSeconds - 0.1) + FrameTime;
		}
		// The delta is always the nominal FrameTime, not the real elapsed time, so game time
		// advances the same way paced or unpaced.
		Engine.Frame(FrameTime);
	}

	public void Wait(float seconds)
	{
		// A seconds value of zero or less runs no frame at all.
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end) Frame();
	}

	/// <summary>Runs frames until the condition holds; false after the seconds of game time.</summary>
	public bool WaitUntil(Func<bool> condition, float seconds = 30f)
	{
		float end = Time.realtimeSinceStartup + seconds;
		// The condition is tested before each frame, so a condition already true returns true
		// without running a frame.
		while (!condition())
		{
			// The deadline is checked only after a false condition, so a condition that turns true
			// on the last frame still returns true.
			if (Time.realtimeSinceStartup >= end) return false;
			Frame();
		}
		return true;
	}

	public static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }

	public static GameObject Find(string name) { return GameObject.Find(name); }
	/// <summary>
	/// Returns default(T) when no object of that name is found, and also when the object lacks the
	/// component.
	/// </summary>
	public static T Find<T>(string name) { GameObject go = GameObject.Find(name); return go == null ? default(T) : go.GetComponent<T>(); }
	/// <summary>
	/// Returns null either when the object is missing or when it has no Text.
	/// </summary>
	public static string TextOf(string name) { return Find<Text>(name)?.text; }

	void Print(string line) { Console.WriteLine(line); }

	/// <summary>
	/// The caller must pass an image with a sprite. A white colour is left out, so only tinted
	/// images show their colour.
	/// </summary>
	static string ImageText(Image image) { return "[" + image.sprite.name + "]" + (image.color == Color.white ? "" : " " + image.color); }

	/// <summary>An object's name with its parent's, or its path below root.</summary>
	static string Path(GameObject go, GameObject root = null)
	{
		Transform parent = go.transform.parent;
		// With a root, the path climbs recursively and includes the root itself. For example, root
		// "Canvas" and object "B" under "Canvas/A" give "Canvas/A/B". If the root is not an
		// ancestor, the path runs up to the topmost object.
		if (root != null) return go == root || parent == null ? go.name : Path(parent.gameObject, root) + "/" + go.name;
		// Without a root, only one level is added, for example "Card (0)/TextPrice". This
		// separates the many children that share a name.
		return parent == null ? go.name : parent.name + "/" + go.name;
	}

	void AfterFrame()
	{
		// The rival enters the battle once per Join, and only after the local "Player0" exists in
		// "_Main". Join clears m_RivalInMain so a new rival can enter again.
		if (m_Rival != null && !m_RivalInMain && ActiveScene == "_Main" && GameObject.Find("Player0") != null)
		{
			m_RivalInMain = true;
			RivalEntersBattle();
		}
		// The rival check above runs even when screen printing is off.
		if (!PrintScreen) return;
		foreach (GameObject go in Engine.SceneObjects().ToArray())
		{
			if (!go.activeInHierarchy) continue;
			Text text = go.GetComponent<Text>();
			// Newlines are escaped so each screen line stays on one console line. An empty text
			// yields a value ending in two quotes, which Show does not print on first sight.
			if (text != null && text.enabled) Show(text, go.name + " \"" + text.text.Replace("\n", "\\n") + "\"" + (text.color == Color.white ? "" : " (" + text.color + ")"));
			RectTransform rect = go.GetComponent<RectTransform>();
			// Only objects whose names contain "Bar" or "Gauge" report widths. "0.#" keeps at most
			// one decimal, so 120 prints "120" and 120.46 prints "120.5".
			if (rect != null && (go.name.Contains("Bar") || go.name.Contains("Gauge")))
				Show(rect, go.name + " width " + rect.sizeDelta.x.ToString("0.#", CultureInfo.InvariantCulture));
			if (rect != null && go.name == "Content")
				Show(rect, go.name + " y " + rect.anchoredPosition.y.ToString("0", CultureInfo.InvariantCulture));
			Image image = go.GetComponent<Image>();
			// Path, not the bare name, keys the printed line, because many images share names such
			// as "ImageUnitIcon".
			if (image != null && image.sprite != null) Show(image, Path(go) + " " + ImageText(image));
			Camera camera = go.GetComponent<Camera>();
			if (camera != null)
				Show(camera, string.Format(CultureInfo.InvariantCulture, "camera at ({0:0.00}, {1:0.00}, {2:0.0}) turned {3:0} fov {4:0.0}",
					camera.transform.position.x, camera.transform.position.y, camera.transform.position.z, camera.transform.eulerAngles.y, camera.fieldOfView));
			Slider slider = go.GetComponent<Slider>();
			if (slider != null) Show(slider, go.name + " " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
		}
	}

	void Show(Component c, string value)
	{
		// A known component is skipped when its value is unchanged or when less than 0.2 s has
		// passed since its last print. An unseen component is skipped only for empty text. A
		// skipped change is not stored, so it prints on a later frame if the value still differs;
		// a value that changes and returns within 0.2 s never prints.
		if (m_Shown.TryGetValue(c, out var last) ? last.value == value || Time.realtimeSinceStartup - last.at < 0.2f : value.EndsWith("\"\""))
		{
			// The first sighting of an empty text is recorded, so the later fill-in counts as a
			// change. Example: "TextGold \"\"" at t is stored silently, "TextGold \"100\"" at
			// t+0.1 is held back, and it prints at t+0.2 or later.
			if (!m_Shown.ContainsKey(c)) m_Shown[c] = (value, Time.realtimeSinceStartup);
			return;
		}
		m_Shown[c] = (value, Time.realtimeSinceStartup);
		Print("[screen] " + value);
	}

	public void Command(string line)
	{
		// Runs of spaces collapse and a blank line does nothing.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// Only format, index and argument errors are reported and the loop goes on. For example,
		// "wait" with no number gives an index error and an unknown key name gives an argument
		// error. Other exceptions, including those wrapped by a tapped method's Invoke, propagate
		// to the caller.
		try { Run(w); }
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Print("? " + line + ": " + e.Message);
		}
	}

	static string Rest(string[] w, int from, int dropLast = 0)
	{
		// Words from index from onward, minus dropLast at the end, joined by single spaces. For
		// example, {"press","Button","A","1.5"} with from 1 and dropLast 1 gives "Button A".
		return string.Join(" ", w.Skip(from).Take(w.Length - from - dropLast));
	}
	/// <summary>
	/// Invariant culture means "1.5" parses the same under any system locale.
	/// </summary>
	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	void Run(string[] w)
	{
		switch (w[0])
		{
			case "wait": Wait(Num(w[1])); break;
			// Key names are parsed case-insensitively, so "space" and "Space" both work. One frame
			// runs so the press is seen.
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Frame(); break;
			case "load": SceneManager.LoadScene(w[1]); Frame(); break;
			case "scenes":
				for (int i = 0; i < SceneManager.sceneCount; i++) Print("[scenes] " + SceneManager.GetSceneAt(i).name);
				break;
			case "tap": Tap(w); break;
			case "show": ShowAll(Rest(w, 1)); break;
			case "drag": Drag(Num(w[1]), Num(w[2]), Num(w[3])); break;
			case "pinch": Pinch(Num(w[1]), Num(w[2])); break;
			// The last word is the hold time and everything between it and the command is the
			// object name.
			case "press": Press(Rest(w, 1, 1), Num(w[w.Length - 1])); break;
			case "scroll": Scroll(Rest(w, 1)); break;
			case "join": Join(w.Length > 1 ? w[1] : "Rival"); break;
			// With no rival, leave still runs one frame.
			case "leave": if (m_Rival != null) { PhotonNetwork.DisconnectOther(m_Rival); m_Rival = null; } Frame(); break;
			default: Print("? unknown command: " + w[0]); break;
		}
	}

	/// <summary>What a Button's onClick does: the public method of that name on the components of the
	/// active object (a reset button calls both camera resets); object names may hold spaces ("Card (0)").</summary>
	void Tap(string[] w)
	{
		// The longest candidate name is tried first, and at least one word must remain for the
		// name. For "tap Card (0) _Tap", split 3 finds "Card (0)" with method "_Tap" and no
		// argument. For "tap ChatManager _SetMessage Good game", the splits try longer names that
		// do not exist before split 2 gives "ChatManager" with argument "Good game".
		for (int split = w.Length - 1; split >= 2; split--)
		{
			GameObject go = GameObject.Find(Rest(w, 1, w.Length - split));
			if (go == null) continue;
			string method = w[split];
			string arg = split + 1 < w.Length ? Rest(w, split + 1) : null;
			Tap(go, method, arg);
			return;
		}
		Print("? no active object for: " + string.Join(" ", w.Skip(1)));
	}

	public void Tap(GameObject go, string method, string arg = null)
	{
		Button button = go.GetComponent<Button>();
		// A disabled button still runs one frame, so the command always advances time.
		if (button != null && !button.interactable) { Print("[tap] " + go.name + " is not interactable"); Frame(); return; }
		bool found = false;
		// Only components on the object itself are searched. Every component with a matching
		// method is called, so one tap can run several.
		foreach (Component c in go.GetComponentsInChildren<Component>().Where(c => c.gameObject == go))
		{
			string[] words = arg == null ? new string[0] : arg.Split(' ');
			// With n words, a method with p parameters matches when p equals min(n, max(1, p)). So
			// n 0 needs p 0, n 1 needs p 1, and n 2 accepts p 1 or 2 but not p 0 or 3. The first
			// match in GetMethods order wins.
			MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == Math.Min(words.Length, Math.Max(1, x.GetParameters().Length)));
			if (m == null) continue;
			// the last words go to the later parameters, the rest to the first ("_SetMessage Good game true")
			ParameterInfo[] ps = m.GetParameters();
			// The later parameters take one word each from the end, and the first takes all the
			// leading words. For words {Good, game, true} and two parameters, the first gets "Good
			// game" and the second gets "true", converted to bool true.
			object[] args = ps.Select((p, i) => Convert.ChangeType(i == 0 ? string.Join(" ", words.Take(words.Length - ps.Length + 1)) : words[words.Length - ps.Length + i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
			m.Invoke(c, args);
			found = true;
		}
		// A frame runs only after at least one call, so "has no" leaves time where it was.
		if (found) Frame();
		else Print("? " + go.name + " has no " + method);
	}

	void ShowAll(string name)
	{
		GameObject root = GameObject.Find(name);
		if (root == null) { Print("? no active object " + name); return; }
		foreach (Component c in root.GetComponentsInChildren<Component>())
		{
			// Unlike the per-frame print, this always shows the colour and prints every match
			// once, changed or not.
			if (c is Text t && t.enabled) Print("[show] " + Path(t.gameObject, root) + " \"" + t.text.Replace("\n", "\\n") + "\" " + t.color);
			if (c is Image i && i.sprite != null) Print("[show] " + Path(i.gameObject, root) + " " + ImageText(i));
			if (c is Slider s) Print("[show] " + Path(s.gameObject, root) + " " + s.value.ToString("0.00", CultureInfo.InvariantCulture));
		}
	}

	void Drag(float dx, float dy, float seconds)
	{
		// A drag runs at least 2 steps. For example, 0.5 s at 30 fps gives 15 steps and 16 frames:
		// Began at (320, 480), then 15 Moved steps of dx/15, dy/15 that add up to dx, dy.
		int frames = Math.Max(2, (int)(seconds / FrameTime));
		Vector2 pos = new Vector2(320, 480), step = new Vector2(dx / frames, dy / frames);
		for (int i = 0; i <= frames; i++)
		{
			Input.SetTouches(new Touch { fingerId = 0, position = pos, deltaPosition = i == 0 ? Vector2.zero : step, phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
			Frame();
			pos = pos + step;
		}
		// Setting no touches ends the finger, and the extra frame lets the release be seen.
		Input.SetTouches();
		Frame();
	}

	void Pinch(float distance, float seconds)
	{
		int frames = Math.Max(2, (int)(seconds / FrameTime));
		// Each finger moves half the distance divided by frames per step, from an initial 400
		// apart. For example, distance 200 over 2 steps moves each finger 50 outward per step,
		// ending 600 apart. A negative distance pinches inward.
		float half = distance / 2 / frames, x0 = 120, x1 = 520;
		for (int i = 0; i <= frames; i++)
		{
			float d = i == 0 ? 0 : half;
			x0 -= d; x1 += d;
			Input.SetTouches(
				new Touch { fingerId = 0, position = new Vector2(x0, 480), deltaPosition = new Vector2(-d, 0), phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved },
				new Touch { fingerId = 1, position = new Vector2(x1, 480), deltaPosition = new Vector2(d, 0), phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved });
			Frame();
		}
		Input.SetTouches();
		Frame();
	}

	void Press(string name, float seconds)
	{
		LongPressButton button = Find<LongPressButton>(name);
		if (button == null) { Print("? no long-press button " + name); return; }
		button.OnPointerDown(new PointerEventData());
		// Release is scheduled after the given seconds, so later frames from waits or the idle
		// loop are needed for it to happen. The Unity bool check skips the release if the button
		// was destroyed meanwhile.
		Engine.After(seconds, () => { if (button) button.OnPointerUp(new PointerEventData()); });
		Frame();
	}

	void Scroll(string name)
	{
		LongPressScroll scroll = Find<LongPressScroll>(name);
		if (scroll == null) { Print("? no scroll " + name); return; }
		// Begin and end are one frame apart, so the scroll sees one drag with no movement.
		scroll.OnBeginDrag(new PointerEventData());
		Frame();
		scroll.OnEndDrag(new PointerEventData());
		Frame();
	}

	/// <summary>The other phone: its player enters the room and its matching object appears.</summary>
	void Join(string name)
	{
		if (!PhotonNetwork.inRoom) { Print("? nobody waits in a room"); return; }
		// Any earlier rival is replaced. m_RivalInMain is cleared so the battle entry can happen
		// again for this one.
		m_Rival = PhotonNetwork.JoinOther(name);
		m_RivalInMain = false;
		// The matching object is made under the rival's ID so it counts as theirs.
		PhotonNetwork.InstantiateFor(m_Rival.ID, "Prefabs/PlayerMatchingObj", Vector3.zero, Quaternion.identity);
		Print("[photon] " + name + " joined the room");
		Frame();
	}

	/// <summary>The other phone in _Main: its Player, and its status sent to everybody.</summary>
	void RivalEntersBattle()
	{
		GameObject player = PhotonNetwork.InstantiateFor(m_Rival.ID, "Prefabs/Player", Vector3.zero, Quaternion.identity);
		// The status values are fixed. Only the name, the "rival-" ID and the current time in
		// round-trip ("o") format vary.
		player.GetComponent<PlayerNetworkSCR>()._SendUserStatus(m_Rival.name, "rival-" + m_Rival.ID, 1200, 3, 1, "US",
			DateTime.Now.ToString("o"), "1", "3", "5", "2", "0");
	}
}
