// The host's scenes, built in code with the object names the scripts look up (scene files are not
// written), and the resources: prefabs, blank sprites and silent clips. This file: the helpers, the
// kept managers, _Load, _Reload and _Title.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// This field holds the server address from Register until the _Load builder runs and hands it
	/// to the API manager.
	/// </summary>
	static string s_DomainName;

	/// <summary>
	/// Register must run before any of these scenes loads. It only stores builders, which run when
	/// their scene loads. "_Title" builds nothing, and "_CPU" and "_Own" share the CPU battle
	/// layout.
	/// </summary>
	public static void Register(string domainName)
	{
		s_DomainName = domainName;
		RegisterResources();
		Engine.RegisterScene("_Load", () => { Managers(); Loading(); });
		Engine.RegisterScene("_Reload", Loading);
		Engine.RegisterScene("_Title", () => { });
		Engine.RegisterScene("_Lobby", Lobby);
		Engine.RegisterScene("_LevelUp", LevelUp);
		Engine.RegisterScene("_TreasureChestOpen", TreasureChestOpen);
		Engine.RegisterScene("_Matching", Matching);
		Engine.RegisterScene("_Main", () => Battle(false));
		Engine.RegisterScene("_CPU", () => Battle(true));
		Engine.RegisterScene("_Own", () => Battle(true));
		Engine.RegisterScene("_Result", Result);
	}

	// ---- helpers -------------------------------------------------------------------------------
	/// <summary>A scene's fixed label in the player's language.</summary>
	static string L(string japanese, string english)
	{
		// Any system language other than Japanese gets the English label. Labels are fixed when
		// the scene is built, so a later language change does not touch an open scene.
		return Application.systemLanguage == SystemLanguage.Japanese ? japanese : english;
	}
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps the child's local position rather than its world position.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		// An object made inactive here is skipped by name lookups and by per-frame screen printing
		// until it is activated.
		go.SetActive(active);
		return go;
	}
	static GameObject UI(string name, GameObject parent, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		// The RectTransform is what the host reads for bar widths and the "Content" position.
		go.AddComponent<RectTransform>();
		return go;
	}
	static Text Label(string name, GameObject parent, string text = "")
	{
		// Labels start empty by default, which the host does not print until text arrives.
		Text t = UI(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}
	static Image Img(string name, GameObject parent)
	{
		return UI(name, parent).AddComponent<Image>();
	}
	static GameObject Btn(string name, GameObject parent, bool active = true)
	{
		GameObject go = UI(name, parent, active);
		// The Button is what Host.Tap checks for interactable, and the Image gives the button a
		// sprite slot.
		go.AddComponent<Button>();
		go.AddComponent<Image>();
		return go;
	}
	static Animator Anim(GameObject go, Func<Animator, (string, string)> rule = null)
	{
		Animator a = go.AddComponent<Animator>();
		// A null rule leaves the animator without a rule.
		a.rule = rule;
		return a;
	}
	static Slider Bar(string name, GameObject parent)
	{
		return UI(name, parent).AddComponent<Slider>();
	}
	static AudioClip[] Clips(string prefix, int count, float length)
	{
		AudioClip[] clips = new AudioClip[count];
		// Names are zero-padded, so 24 clips are "se00" to "se23".
		for (int i = 0; i < count; i++) clips[i] = new AudioClip(prefix + i.ToString("D2"), length);
		return clips;
	}

	/// <summary>A state that lasts its clip's length after a trigger, else idle.</summary>
	static Func<Animator, (string, string)> TriggerRule(string prefix, string trigger, float length)
	{
		return a =>
		{
			// The state holds while the trigger fires or while the state is younger than length,
			// and then it falls back to Idle. Example: prefix "A", trigger "Hit", length 0.5 gives
			// "AHit" until its stateTime reaches 0.5, then "AIdle".
			if (a.ConsumeTrigger(trigger) || (a.stateName == prefix + trigger && a.stateTime < length)) return (prefix + trigger, trigger);
			return (prefix + "Idle", "Idle");
		};
	}

	// ---- kept managers, in _Load -----------------------------------------------------------------
	static void Managers()
	{
		GameObject root = Obj("SystemManager");
		FadeManagerSCR fade = root.AddComponent<FadeManagerSCR>();
		fade.m_AnimatorFadeGroup = Anim(UI("FadeGroup", root), a =>
		{
			// The "Fade" bool picks which of the two names the rule works with.
			string name = a.GetBool("Fade") ? "FadeGroup@FadeIn" : "FadeGroup@FadeOut";
			// The rule moves to the "Idle" form of the chosen name once that state has run 1 s,
			// and it stays there until the bool picks the other name.
			bool idle = a.stateName == name + "Idle" || (a.stateName == name && a.stateTime >= 1f);
			return (idle ? name + "Idle" : name, "");
		});
		Obj("APIManager", root).AddComponent<APIManagerSCR>().m_DomainName = s_DomainName;
		Obj("DeviceStatus", root).AddComponent<DeviceStatusSCR>();
		Obj("UserStatus", root).AddComponent<UserStatusSCR>();
		Obj("UnitManager", root).AddComponent<UnitManagerSCR>();
		Obj("UsersUnitStatus", root).AddComponent<UsersUnitStatusSCR>();
		Obj("UsersUnitStatus_Now", root).AddComponent<UsersUnitStatus_NowSCR>();
		Obj("UsersLevelMaster", root).AddComponent<UsersLevelMasterSCR>();
		Obj("ExpManager", root).AddComponent<ExpManagerSCR>();
		Obj("TreasureChestMasterData", root).AddComponent<TreasureChestMasterDataSCR>();
		Obj("TreasureChestUsersData", root).AddComponent<TreasureChestUsersDataSCR>();
		Obj("TreasureChestManager", root).AddComponent<TreasureChestManagerSCR>();
		Obj("DeckManager", root).AddComponent<DeckManagerSCR>();
		Obj("AdColonyManager", root).AddComponent<AdColonyInterstitialManagerSCR>();

		GameObject se = Obj("SEManager", root);
		SEManager seManager = se.AddComponent<SEManager>();
		seManager.m_AudioSource = se.AddComponent<AudioSource>();
		seManager.audioClip = Clips("se", 24, 1f);
		// Only index 23 gets a 2 s length; the other 23 stay at 1 s.
		seManager.audioClip[23].length = 2f;
		seManager.m_VoiceClip = Clips("voice", 3, 0.5f);

		GameObject bgm = Obj("BgmManager", root);
		BgmManager bgmManager = bgm.AddComponent<BgmManager>();
		bgmManager.m_AudioSource = bgm.AddComponent<AudioSource>();
		bgmManager.m_BgmClip = new[] { new AudioClip("Title", 60f), new AudioClip("Main0", 60f), new AudioClip("Main1", 60f) };

		GameObject error = UI("ErrorMessageManager", root);
		ErrorMessageManagerSCR errorManager = error.AddComponent<ErrorMessageManagerSCR>();
		errorManager.m_ObjBack = UI("ErrorMessage", error);
		errorManager.m_Text = Label("TextErrorMessage", errorManager.m_ObjBack);
		// The panel and its text are built first and then hidden, so the manager can show them
		// later.
		errorManager.m_ObjBack.SetActive(false);

		// This object is created without the "SystemManager" parent, unlike the managers above.
		Obj("PhotonManager").AddComponent<PhotonManagerSCR>();
	}

	// ---- _Load / _Reload -------------------------------------------------------------------------
	static void Loading()
	{
		GameObject canvas = UI("Canvas", null);
		// The update dialog starts inactive.
		LoadSceneManagerSCR load = Obj("LoadSceneManager").AddComponent<LoadSceneManagerSCR>();
		load.m_ObjUpdateDialog = UI("UpdateDialog", canvas, false);
		GameObject bar = UI("LoadingBar", canvas);
		LoadingBarSCR loadingBar = bar.AddComponent<LoadingBarSCR>();
		loadingBar.m_LoadSceneManagerSCR = load;
		// The bar gets its own RectTransform, and because "LoadingBar" contains "Bar", its width
		// prints as a screen line each time it changes.
		loadingBar.m_LoadingBarRect = bar.GetComponent<RectTransform>();
		Text text = Label("TextLoading", canvas, "LOADING");
		text.gameObject.AddComponent<LoadingManagerSCR>().m_Text = text;
	}
}
