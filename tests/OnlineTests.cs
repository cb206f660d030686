/*
 * Tests online play through Photon. The Online helper goes from the lobby to matching, waits for a
 * room and adds a second player named "Rival". It then waits for the main scene and both name
 * texts. The tests cover unit spawning and RPCs, the disconnect judgement and result scene, chat
 * bubbles with their cap and the saved free message, and the offline match where chat is absent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OnlineTests
{
	static Host Online(Game game)
	{
		Host host = game.Lobby();
		host.Command("tap LobbySceneManager _SceneJump _Matching");
		Assert.True(host.WaitUntil(() => Host.ActiveScene == "_Matching" && PhotonNetwork.inRoom, 5f));
		host.Command("join Rival");
		Assert.True(host.WaitUntil(() => Host.ActiveScene == "_Main", 5f));
		// Player 0's name is only checked to be non-empty, since it arrives after the scene loads.
		Assert.True(host.WaitUntil(() => Host.TextOf("TextName1") == "Rival" && Host.TextOf("TextName0") != "", 5f));
		return host;
	}

	[Fact]
	public void ASecondPlayerJoinsPlaysAndLeaves()
	{
		using Game game = new Game();
		Host host = Online(game);
		Assert.False(PhotonManagerSCR.Instance.m_IsOffline);
		PlayerManagerSCR players = Host.Find<PlayerManagerSCR>("PlayerManager");
		// The local player keeps network ID 0, and Rival's deck arrives as m_EnemyUnitIDList.
		Assert.Equal(0, players.m_NetworkID);
		Assert.NotNull(Host.Find("Player0"));
		Assert.NotNull(Host.Find("Player1"));
		Assert.Equal("アルパカ太郎", Host.TextOf("TextName0"));
		Assert.Equal(new[] { "アルパカ太郎", "Rival" }, players.m_UserName);
		Assert.Equal(new[] { "1", "3", "5", "2", "0" }, players.m_EnemyUnitIDList);

		Assert.True(host.WaitUntil(() => !Host.Find<MainSceneManagerSCR>("MainSceneManager").m_IsStop, 10f));
		// Energy is set to 10 so that the deck-button tap can spawn the unit.
		players.m_Energy = 10;
		host.Command("tap ButtonDeck (3) _TapButtonDeck");			// a squad of three, through Photon
		StatusSCR[] squad = Battles.Units().Where(u => u.name.StartsWith("Alpaca4")).ToArray();
		Assert.Equal(3, squad.Length);
		// Each of the three spawned units has Photon owner 1 and network ID 0.
		Assert.All(squad, u => Assert.Equal(1, u.GetComponent<PhotonView>().ownerId));
		Assert.All(squad, u => Assert.Equal(0, u.m_NetworkID));
		CharacterControllerSCR unit = squad[0].GetComponent<CharacterControllerSCR>();
		// Calling the RPC handler directly must set the attack flag and target position on the
		// character controller.
		unit.GetComponent<ObjNetworkSCR>()._SendIsAttackRPC_CharacterControllerSCR(true, new Vector3(1f, 2f, 0f));
		Assert.True(unit.m_IsAttack);
		Assert.Equal(new Vector3(1f, 2f, 0f), unit.m_TargetPos);

		host.Command("leave");
		JudgeManagerSCR judge = Host.Find<JudgeManagerSCR>("JudgeManager");
		// m_Judge stays 99 until a result is decided, so leaving must change it within two
		// seconds.
		Assert.True(host.WaitUntil(() => judge.m_Judge != 99, 2f));
		Assert.Equal((byte)JudgeManagerSCR.JudgeName.DISCONNECT, judge.m_Judge);
		// The result scene is loaded only after one more frame has run.
		host.Frame();
		Assert.True(SceneManager.GetSceneByName("_Result").isLoaded);

		// in the result the buttons send through ChatManager_Result
		host.Command("tap ChatManager_Result _SetActive");
		host.Command("tap ChatButton 1 _SendMessage");
		Assert.Equal("がんばるパカ", Host.Find("ChatManager_ResultGroup").GetComponentsInChildren<ChatWindowSCR>().Single().m_Text.text);
	}

	[Fact]
	public void ChatSendsBubblesUpToTheCapAndKeepsTheFreeMessage()
	{
		using Game game = new Game();
		Host host = Online(game);
		ChatManagerSCR chat = Host.Find<ChatManagerSCR>("ChatManager");
		// Chat buttons do not exist until _SetActive opens the chat panel.
		Assert.Null(Host.Find("ChatButton 0"));
		host.Command("tap ChatManager _SetActive");
		Assert.Equal("パカパカ♪", Game.Text("ChatButton 0", "TextChatButton").text);
		Assert.Equal(6, chat.m_ChatButtonSCRList.Count);

		host.Command("tap ChatButton 2 _SendMessage");
		Text bubble = Host.Find<Text>("TextChat");
		Assert.Equal("おみごとパカ", bubble.text);
		float y = bubble.transform.parent.parent.GetComponent<RectTransform>().localPosition.y;
		host.Wait(0.5f);
		Assert.True(bubble.transform.parent.parent.GetComponent<RectTransform>().localPosition.y > y);
		// A destroyed Unity object compares as false, so this waits until the bubble has deleted
		// itself.
		Assert.True(host.WaitUntil(() => !bubble, 5f));				// it fades and deletes itself
		Assert.Equal(0, chat.m_WindowNum);

		// Twelve sends must stop at m_WindowMaxNum, leaving ten chat windows.
		for (int i = 0; i < 12; i++) host.Command("tap ChatButton 0 _SendMessage");
		Assert.Equal(chat.m_WindowMaxNum, chat.m_WindowNum);
		Assert.Equal(10, Host.Find("ChatManagerGroup").GetComponentsInChildren<ChatWindowSCR>().Length);

		chat.m_ChatButtonSCRList[5].m_Text.text = "";
		// Even with the window count below the cap, a button whose label is empty would create no
		// bubble.
		host.Command("tap ChatButton 5 _SendMessage");				// an empty label sends nothing
		Assert.Equal(10, chat.m_WindowNum);

		// The free message replaces button 0's label and is saved as the first entry of
		// "ChatMessage".
		host.Command("tap ChatManager _SetMessage Good game true");
		Assert.Equal("Good game", Game.Text("ChatButton 0", "TextChatButton").text);
		Assert.Equal("パカパカ♪", Game.Text("ChatButton 1", "TextChatButton").text);
		Assert.Equal("Good game", PlayerPrefsX.GetStringArray("ChatMessage")[0]);

		// A new match reads the saved message back into button 0.
		host = Online(game);
		host.Command("tap ChatManager _SetActive");
		Assert.Equal("Good game", Game.Text("ChatButton 0", "TextChatButton").text);
	}

	[Fact]
	public void OfflineTheChatButtonIsHidden()
	{
		using Game game = new Game();
		// Without a second player, the match runs offline against the CPU, and no chat button is
		// created.
		game.QuietCpu();
		game.Cpu();
		Assert.Null(Host.Find("ChatActiveButton"));
	}
}
