/*
 * Tests the lobby. Deck editing swaps a collection unit into a deck slot. The edited deck is saved
 * to PlayerPrefs on the jump to matching and read back on the next start. Header texts come from
 * the user status, and the rank display holds up without the level table. Content pages snap after
 * flicks, and a long press on a collection icon opens its menu unless the scroll view is dragged
 * during the press.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void DeckEditingThroughTheIconsTaps()
	{
		using Game game = new Game();
		Host host = game.Lobby();
		Assert.False(Game.Active("DeckUsersIcon (00)"));			// unit 1 is in the deck
		Assert.True(Game.Active("DeckUsersIcon (04)"));			// unit 5 is owned, not in the deck
		// Unit 6 is not owned, so its icon is dimmed to a red channel of 0.25.
		Assert.Equal(0.25f, Host.Find("DeckUsersIcon (05)").transform.FindChild("ImageDeckIcon").GetComponent<Image>().color.r);

		host.Command("tap DeckUsersIcon (04) _TapIcon");
		host.Command("tap DeckUsersIcon (04) _TapUse");
		host.Command("tap DeckIcon (0) _TapIcon");

		// Slot 0's unit 1 is replaced by unit 5, and the other entries keep their order.
		Assert.Equal(new[] { "5", "2", "3", "4", "0" }, DeckManagerSCR.Instance.m_EntryUnitID);
		Assert.Equal(5, Host.Find("DeckIcon (0)").transform.FindChild("ImageDeckIcon").GetComponent<Animator>().GetInteger("UnitID"));
		// Unit 1 leaves the deck and shows in the collection again, while unit 5 is hidden there.
		Assert.True(Game.Active("DeckUsersIcon (00)"));
		Assert.False(Game.Active("DeckUsersIcon (04)"));
		Assert.False(Host.Find<DeckCollectionGroupSCR>("DeckCollectionGroup").m_IsChangeMode);

		// a unit not owned cannot be used
		host.Command("tap DeckUsersIcon (05) _TapUse");
		Assert.False(Host.Find<DeckCollectionGroupSCR>("DeckCollectionGroup").m_IsChangeMode);

		// an open slot tapped again closes every menu
		host.Command("tap DeckIcon (1) _TapIcon");
		Assert.True(Host.Find<DeckGroupSCR>("DeckGroup").m_IsActive[1]);
		host.Command("tap DeckIcon (1) _TapIcon");
		Assert.DoesNotContain(true, Host.Find<DeckGroupSCR>("DeckGroup").m_IsActive);

		host.Command("tap LobbySceneManager _SceneJump _Matching");
		// The scene jump writes the deck array to PlayerPrefs under "EntryUnitID".
		Assert.Equal(new[] { "5", "2", "3", "4", "0" }, PlayerPrefsX.GetStringArray("EntryUnitID"));
		// Restarting the game reads the saved deck back instead of the default deck.
		game.Start();
		Assert.Equal("5", DeckManagerSCR.Instance.m_EntryUnitID[0]);
	}

	[Fact]
	public void HeaderDisplaysThePlayer()
	{
		using Game game = new Game();
		Host host = game.Lobby();
		host.Wait(1f);
		Assert.Equal("1,500", Host.TextOf("TextGold"));
		Assert.Equal("1250", Host.TextOf("TextRate"));
		Assert.Equal("3", Host.TextOf("TextRank"));
		Assert.Equal("120/200", Host.TextOf("TextExp"));
		// 120 of 200 exp puts the rank slider at 0.6, checked to three decimals.
		Assert.Equal(0.6f, Host.Find<Slider>("RankSlider").value, 3);
		Assert.Equal("jp", Host.Find<Image>("ImageFlag").sprite.name);
		Assert.Equal("Logo_ja", Host.Find<Image>("ImageLogo").sprite.name);
		// The FPS text reads as a number in the twenties with one decimal place and an "fps"
		// suffix.
		Assert.Matches(@"^2\d\.\dfps$", Host.TextOf("TextFPS"));
		host.Command("tap TextFPS _AbleSwitchFPS");
		Assert.False(Host.Find<Text>("TextFPS").enabled);

		game.Lang = "en";
		// Level 5 is the top of the level table, so the exp text becomes LEVEL MAX.
		game.Edit("user_status", "\"level\": \"3\"", "\"level\": \"5\"");
		host = game.Lobby();
		host.Wait(0.5f);
		Assert.Equal("Logo_en", Host.Find<Image>("ImageLogo").sprite.name);
		Assert.Equal("LEVEL MAX", Host.TextOf("TextExp"));
	}

	[Fact]
	public void WithoutTheLevelTableTheRankShowsAndNothingThrows()
	{
		using Game game = new Game();
		// Replacing the level table with an error body leaves the table empty when the lobby
		// loads.
		game.Write("level_master", "{\"status\":\"error\"}");
		Host host = game.Start(null);
		host.Wait(3f);
		System.IO.StringWriter log = new System.IO.StringWriter();
		// Console output is captured so that the test can check that no log line names the rank
		// display script.
		System.Console.SetOut(log);
		host.Command("load _Lobby");
		host.Frame();
		Assert.Equal("3", Host.TextOf("TextRank"));
		Assert.DoesNotContain("RankDisplaySCR", log.ToString());
	}

	[Fact]
	public void TheJumpSavesTheDeckAndLoadsMatching()
	{
		using Game game = new Game();
		Host host = game.Lobby();
		// The jump is checked to send exactly one more users_unit request than were sent before
		// it.
		int before = game.Host.Server.Requests.Count(r => r.StartsWith("/users_unit/"));
		host.Command("tap LobbySceneManager _SceneJump _Matching");
		Assert.True(host.WaitUntil(() => Host.ActiveScene == "_Matching", 5f));
		Assert.Equal(before + 1, game.Host.Server.Requests.Count(r => r.StartsWith("/users_unit/")));
		Assert.True(PlayerPrefs.HasKey("EntryUnitID"));
	}

	[Fact]
	public void PagesSnapAndALongPressFiresUnlessTheScrollDrags()
	{
		using Game game = new Game();
		Host host = game.Lobby();
		ContentControllerSCR content = Host.Find<ContentControllerSCR>("Content");
		host.Command("tap Content _SetFlick 5");
		Assert.Equal(2, content.m_ID);
		host.Command("tap Content _SetFlick -1");
		host.Wait(8f);
		// After the snap settles, the content sits at 320 + 640 = 960 on the y axis, checked to
		// zero decimals.
		Assert.Equal(320f + 640f, Host.Find<RectTransform>("Content").anchoredPosition.y, 0);

		DeckCollectionGroupSCR collection = Host.Find<DeckCollectionGroupSCR>("DeckCollectionGroup");
		host.Command("press DeckUsersIcon (04) 1");
		host.Wait(0.7f);
		// A press held past 0.7 seconds opens unit 5's menu in the collection.
		Assert.True(collection.m_IsActive[4]);

		host.Command("tap DeckUsersIcon (04) _TapIcon");
		host.Command("press DeckUsersIcon (04) 1");
		// Scrolling during the press cancels it, so after the first tap closes the menu, the long
		// press does not open it again.
		host.Command("scroll ScrollView");
		host.Wait(0.7f);
		Assert.False(collection.m_IsActive[4]);
	}
}
