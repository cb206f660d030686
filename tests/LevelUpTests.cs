/*
 * Tests the unit level-up flow from the lobby deck. A first Info tap on an icon that is ready
 * loads the _LevelUp scene, sends the level-up request and plays the animation. One button tap
 * shows the new level, and after phase 8 the new stats show. A second tap unloads the scene and
 * returns to the shop card window. A second test checks how the Info button shows a unit that is
 * not ready, a cost the player can pay and a cost they cannot pay.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelUpTests
{
	[Fact]
	public void TheLevelUpRunsToItsFinalStats()
	{
		using Game game = new Game();
		Host host = game.Lobby();
		host.Command("tap DeckIcon (2) _TapIcon");
		host.Command("tap DeckIcon (2) _TapInfo");
		Assert.True(host.WaitUntil(() => SceneManager.GetSceneByName("_LevelUp").isLoaded, 5f));
		Assert.Contains("/unit_level_up/?session=sample-session-0001&unit_id=3", game.Host.Server.Requests);
		// Only the model for unit 3 is shown, and unit 1's model is absent.
		Assert.True(Game.Active("LevelAlpaca3"));
		Assert.Null(Host.Find("LevelAlpaca1"));
		host.Wait(1.5f);
		// The last character of the animator's state name is read as a digit, so a state name
		// ending in "1" gives 1.
		Assert.Equal(1, Host.Find<Animator>("LevelUpGroup").stateName.Last() - '0');	// the exp bar drains
		Assert.True(Host.Find<RectTransform>("LevelUpExpBar").sizeDelta.x < 160f);

		host.Command("tap LevelUpSceneManager _TapButton");
		host.Frame();
		Assert.Equal("レベル：2", Host.TextOf("TextLevel"));
		Assert.Equal("0 / 50", Game.Text("LevelUpGroup", "TextExp").text);
		LevelUpSceneManagerSCR manager = Host.Find<LevelUpSceneManagerSCR>("LevelUpSceneManager");
		// The stats panel needs up to 20 seconds to reach phase 8, and the extra frame lets its
		// texts refresh before they are read.
		Assert.True(host.WaitUntil(() => manager.m_PhaseNum == 8, 20f));
		host.Frame();
		// archer: hp 200 + ceil(200 * 0.12), damage 50 + ceil(50 * 0.12), one hit a second
		Assert.Equal("224", Host.TextOf("TextHP"));
		Assert.Equal(" +24", Host.TextOf("TextHPPlus"));
		Assert.Equal("56", Host.TextOf("TextDamage"));
		Assert.Equal(" +6", Host.TextOf("TextDamagePlus"));
		Assert.Equal("56", Host.TextOf("TextDamageParSecond"));
		Assert.Equal(" +6", Host.TextOf("TextDamageParSecondPlus"));

		host.Command("tap LevelUpSceneManager _TapButton");
		host.Frame();
		// This second tap closes the level-up scene, and the wait confirms that the lobby's card
		// window has initialised again.
		Assert.False(SceneManager.GetSceneByName("_LevelUp").isLoaded);
		Assert.True(host.WaitUntil(() => Host.Find<ShopCardManagerSCR>("ImageCardWindow").m_IsInit, 5f));
	}

	[Fact]
	public void TheInfoButtonShowsNotReadyOrTheCost()
	{
		using Game game = new Game();
		Host host = game.Lobby();
		host.Command("tap DeckIcon (0) _TapIcon");				// unit 1: 30 of 50 exp
		// Unit 1 has 30 of the 50 exp it needs, so the button shows the not-ready sprite.
		Assert.Equal("InfoNotReady", Host.Find("DeckIcon (0)").transform.FindChild("ButtonInfo").GetComponent<Image>().sprite.name);
		host.Command("tap DeckIcon (0) _TapInfo");
		host.Wait(0.2f);
		// Tapping Info on a unit that is not ready sends no level-up request.
		Assert.DoesNotContain(game.Host.Server.Requests, r => r.StartsWith("/unit_level_up/"));

		host.Command("tap DeckIcon (2) _TapIcon");				// unit 3: 60 of 50, 200 gold
		Assert.Equal("200", Host.TextOf("TextInfoNum"));
		// The player has 1,500 gold, so a cost of 200 is drawn in white.
		Assert.Equal(Color.white, Host.Find<Text>("TextInfoNum").color);

		host.Command("tap DeckUsersIcon (04) _TapIcon");			// unit 5: 3,000 gold of 1,500
		Text cost = Host.Find("DeckUsersIcon (04)").transform.FindChild("ButtonInfo").FindChild("InfoLevelUpGroup").FindChild("TextInfoNum").GetComponent<Text>();
		Assert.Equal("3,000", cost.text);
		// A cost of 3,000 is more than the 1,500 gold held, so it is drawn in red.
		Assert.Equal(Color.red, cost.color);
	}
}
