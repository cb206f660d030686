// The host's _Matching, the battle scenes (_Main online, _CPU and _Own against the CPU) and _Result.
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Matching()
	{
		Obj("MatchingManager").AddComponent<MatchingManagerSCR>();
	}

	/// <summary>A chat panel: the open button, the phrase buttons (from a template) and the bubbles' parent.</summary>
	static GameObject Chat(string name, GameObject canvas)
	{
		// The group object under the given canvas holds the manager, and the manager's object is
		// what Chat returns.
		GameObject group = UI(name + "Group", canvas);
		GameObject managerObj = UI(name, group);
		ChatManagerSCR manager = managerObj.AddComponent<ChatManagerSCR>();
		manager.m_ObjActiveButton = Btn("ChatActiveButton", managerObj);
		Anim(manager.m_ObjActiveButton);
		// The back panel and the contents panel start inactive, so the phrase buttons are hidden
		// until opened.
		manager.m_ObjActiveButtonBack = UI("ChatActiveButtonBack", managerObj, false);
		manager.m_ObjContentsBack = UI("ChatContentsBack", managerObj, false);
		manager.m_ObjContents = UI("ChatContents", manager.m_ObjContentsBack);
		// "ChatButtonBase" is a template whose label is wired through ChatButtonSCR.
		GameObject template = Btn("ChatButtonBase", manager.m_ObjContents);
		template.AddComponent<ChatButtonSCR>().m_Text = Label("TextChatButton", template);
		manager.m_ChatButtonBase = template;
		return managerObj;
	}

	static void Battle(bool cpu)
	{
		GameObject canvas = UI("Canvas", null);
		MainSceneManagerSCR main = Obj("MainSceneManager").AddComponent<MainSceneManagerSCR>();
		main.m_TimeLimitAnimator = Anim(UI("TimeLimit", canvas));
		main.m_DoorAnimator = Anim(UI("Door", canvas));
		Obj("JudgeManager").AddComponent<JudgeManagerSCR>();
		Obj("PlayerManager").AddComponent<PlayerManagerSCR>();
		// Only the CPU scenes get a CPU manager; "_Main" leaves the other side to the network
		// rival.
		if (cpu) Obj("CPUManager").AddComponent<CPUManagerSCR>();
		Obj("EffectManager").AddComponent<EffectManagerSCR>().m_PrefabDeath = (GameObject)Resources.Load("Prefabs/DeathEffect");
		UI("HpGroup", canvas);

		GameObject characters = Obj("Characters");
		GameObject hpBar = (GameObject)Resources.Load("Prefabs/HPBar");
		// A byte counter is used so side can be assigned straight to m_NetworkID.
		for (byte side = 0; side < 2; side++)
		{
			GameObject tower = Unit(0, hpBar, false, "Tower" + side);
			// Side 0 is at x -8 and side 1 at x 8.
			tower.transform.position = new Vector3(side == 0 ? -8f : 8f, 0f, 0f);
			StatusSCR status = tower.GetComponent<StatusSCR>();
			status.m_NetworkID = side;
			// Only side 0 is marked as the local player's, and both towers start at 1500 hp.
			status.m_IsMine = side == 0;
			status.m_UnitStatus.hp = 1500;
			GameObject zone = Obj("DeathZone" + side);
			// Each death zone sits 4 units outside its tower, at x -12 and 12, as a 1 × 20 box.
			zone.transform.position = new Vector3(side == 0 ? -12f : 12f, 0f, 0f);
			zone.AddComponent<BoxCollider2D>().size = new Vector2(1f, 20f);
			zone.AddComponent<DeathZoneSCR>();
		}
		GameObject characterManager = Obj("CharacterManager");
		CharacterManagerSCR characterSCR = characterManager.AddComponent<CharacterManagerSCR>();
		characterSCR.m_Transform = characters.transform;
		// The lookup works because Tower0 was created active in the loop above.
		characterSCR.m_CreateTargetTrans = GameObject.Find("Tower0").transform;
		GameObject attack = Obj("AttackManager");
		attack.AddComponent<HitCheckSCR>();
		attack.AddComponent<AttackManagerSCR>();

		GameObject energy = UI("ShowEnergy", canvas);
		ShowEnergySCR showEnergy = energy.AddComponent<ShowEnergySCR>();
		showEnergy.m_Text = Label("TextEnergy", energy);
		showEnergy.m_Slider = Bar("EnergySlider", energy);

		GameObject header = UI("UserHeaderData", canvas);
		UserHeaderDataSCR headerSCR = header.AddComponent<UserHeaderDataSCR>();
		for (int side = 0; side < 2; side++)
		{
			headerSCR.m_TextName[side] = Label("TextName" + side, header);
			headerSCR.m_TextRate[side] = Label("TextRate" + side, header);
			headerSCR.m_TextLevel[side] = Label("TextLevel" + side, header);
			// The per-side header arrays are filled at indexes 0 and 1 with objects named
			// "TextName0", "TextName1" and so on.
			headerSCR.m_ImageFlag[side] = Img("ImageFlag" + side, header);
		}

		GameObject panel = UI("PanelUnder", canvas);
		PanelUnderSCR panelUnder = panel.AddComponent<PanelUnderSCR>();
		// The chained assignment gives the main manager and the panel one shared Animator on
		// "PanelUnder".
		main.m_PanelUnderAnimator = panelUnder.m_AnimatorBase = Anim(panel);
		for (int i = 0; i < 5; i++)
		{
			// Button names contain a space, such as "ButtonDeck (0)"; Host.Tap handles these by
			// trying longer names first.
			GameObject button = Btn("ButtonDeck (" + i + ")", panel);
			panelUnder.m_Obj[i] = button;
			panelUnder.m_ButtonDeckSCR[i] = button.AddComponent<ButtonDeckSCR>();
			panelUnder.m_BattleDeckImageAnimator[i] = UnitIcon(UI("ImageBattleDeck", button));
		}

		GameObject chatCanvas = UI("ChatCanvas", canvas);
		main.m_ObjChatManager = Chat("ChatManager", chatCanvas);
		// The main manager and the panel share the chat button's Animator.
		main.m_ChatButtonAnimator = panelUnder.m_AnimatorChatActive = main.m_ObjChatManager.GetComponent<ChatManagerSCR>().m_ObjActiveButton.GetComponent<Animator>();

		Text fps = Label("TextFPS", canvas);
		fps.gameObject.AddComponent<FPSManagerSCR>().m_Text = fps;

		GameObject rig = Obj("CameraRig");
		// The rig starts at y 1.45 and the camera sits 10 units behind it, so the host first
		// prints the camera at (0.00, 1.45, -10.0).
		rig.transform.position = new Vector3(0f, 1.45f, 0f);
		rig.AddComponent<CameraDragMoveSCR>();
		GameObject cameraObj = Obj("Main Camera", rig);
		cameraObj.transform.localPosition = new Vector3(0f, 0f, -10f);
		rig.AddComponent<PinchZoom>().m_Camera = cameraObj.AddComponent<Camera>();
		// This added camera component is disabled, so it does not move the camera.
		cameraObj.AddComponent<ProCamera2D>().enabled = false;
		cameraObj.AddComponent<MainCameraSCR>();
	}

	static void Result()
	{
		GameObject canvas = UI("ResultCanvas", null);
		// The result scene holds only a chat panel, which uses its own name.
		Chat("ChatManager_Result", canvas);
	}
}
