/*
 * Tests the lobby shop. Buying a card sends its unit ID and rebuilds the shop from the server's
 * next lineup. A gold pack sends its ID, and the header gold refreshes. A sold-out card shows only
 * a message, a chest opens for gems with its master data, and a failed purchase shows the error
 * and leaves the shop as it was.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Returns the first child of the named object, or null when no object has that name; each
	/// detail popup's child is the panel whose active state is checked.
	/// </summary>
	static GameObject Back(string name) { return Host.Find(name)?.transform.GetChild(0).gameObject; }

	[Fact]
	public void BuyingACardSendsItsUnitAndRebuildsTheShop()
	{
		using Game game = new Game();
		Host host = game.Lobby();
		Assert.Equal("アルパカ", Game.Text("Card (0)", "TextUnitName").text);
		host.Command("tap Card (0) _TapShopCard");
		Assert.Equal("アルパカを１枚買いますか？", Game.Text("CardDetailBack", "TextQuestion").text);
		// Opening the card detail sizes its exp bar from the card's unit data.
		Assert.Equal(96f, Back("CardDetail").transform.FindChild("DetailExpBar").GetComponent<RectTransform>().sizeDelta.x);

		// the server's next lineup, as it would answer after the purchase
		game.Edit("shop", "\"unit_id\": \"1\", \"price\": \"100\"", "\"unit_id\": \"2\", \"price\": \"3000\"");
		host.Command("tap CardDetail _TapBuy");
		// Tapping buy closes the popup before the server answers, and the wait covers the rebuild
		// of the shop.
		Assert.False(Back("CardDetail").activeSelf);
		Assert.True(host.WaitUntil(() => Host.Find<ShopCardManagerSCR>("ImageCardWindow").m_IsInit, 5f));
		host.Frame();
		// The request carries unit 1, the unit of the first lineup, not the edited one.
		Assert.Contains("/shop_buy/?session=sample-session-0001&unit_id=1", game.Host.Server.Requests);
		Assert.Equal("ナイトアルパカ", Game.Text("Card (0)", "TextUnitName").text);
		Assert.Equal("3,000", Game.Text("Card (0)", "TextPrice").text);
		// 3,000 is more than the 1,500 gold held, so the price is drawn in red.
		Assert.Equal(Color.red, Game.Text("Card (0)", "TextPrice").color);
		Assert.Equal("10 / 20", Game.Text("Card (0)", "TextExp").text);
		Assert.Equal(80f, Host.Find("Card (0)").transform.FindChild("ExpGauge").GetComponent<RectTransform>().sizeDelta.x);
	}

	[Fact]
	public void AGoldPackIsBoughtWithItsIdAndTheGoldRefreshes()
	{
		using Game game = new Game("en");
		Host host = game.Lobby();
		host.Command("tap Gold (1) _TapShopGold");
		Assert.Equal("Are you sure to buy a bagage of GOLDs?", Game.Text("GoldDetailBack", "TextQuestion").text);
		Assert.Equal("Contain 10,000 GOLDs", Game.Text("GoldDetailBack", "TextContents").text);
		Assert.Equal(Color.red, Game.Text("GoldDetailBack", "TextGemNum").color);

		// The server's user status is edited so that the refresh after the purchase reports 11,500
		// gold.
		game.Edit("user_status", "\"gold\": \"1500\"", "\"gold\": \"11500\"");
		host.Command("tap GoldDetail _TapBuy");
		host.Wait(0.5f);
		Assert.Contains("/shop_gold/?session=sample-session-0001&id=1", game.Host.Server.Requests);
		// The header's gold can take a long time to refresh, so the wait allows up to 420 seconds.
		Assert.True(host.WaitUntil(() => Host.TextOf("TextGold") == "11,500", 420f));
	}

	[Fact]
	public void ASoldOutCardAnswersWithTheMessageAndNoPopup()
	{
		using Game game = new Game();
		Host host = game.Lobby();
		// A price text of "Thanks!" marks a sold-out card.
		Assert.Equal("Thanks!", Game.Text("Card (2)", "TextPrice").text);
		host.Command("tap Card (2) _TapShopCard");
		Assert.False(Back("CardDetail").activeSelf);
		Assert.Equal("おかげさまで完売パカ！\nありがとパカ♪", ErrorMessageManagerSCR.Instance.m_Text.text);
	}

	[Fact]
	public void AChestOfTheShopShowsItsMasterDataAndOpensForGems()
	{
		using Game game = new Game();
		Host host = game.Lobby();
		Assert.Equal("金の宝箱", Game.Text("Chest (1)", "TextChestName").text);
		host.Command("tap Chest (0) _TapShopTreasureChest");
		Assert.Equal("50-100", Game.Text("TreasureChestDetailBack", "TextGold").text);
		Assert.Equal("x5", Game.Text("TreasureChestDetailBack", "TextCardNum").text);
		host.Command("tap TreasureChestDetail _TapBuy");
		Assert.True(host.WaitUntil(() => UnityEngine.SceneManagement.SceneManager.GetSceneByName("_TreasureChestOpen").isLoaded, 5f));
		// Chest 0 is opened from the shop with id 2 in the request.
		Assert.Contains("/treasure_chest_open_gem/?session=sample-session-0001&from=shop&id=2", game.Host.Server.Requests);
	}

	[Fact]
	public void AServerErrorShowsTheMessageAndChangesNothing()
	{
		using Game game = new Game();
		Host host = game.Lobby();
		// Only the buy endpoint fails, and the requests sent before the tap are counted first.
		game.Write("shop_buy", "{\"status\":\"error\"}");
		int before = game.Host.Server.Requests.Length;
		host.Command("tap Card (1) _TapShopCard");
		host.Command("tap CardDetail _TapBuy");
		host.Wait(0.5f);
		Assert.Equal("通信エラーが発生しました", ErrorMessageManagerSCR.Instance.m_Text.text);
		// Exactly one request is sent, and the shop is not rebuilt after the error, so it stays
		// initialised.
		Assert.Equal(before + 1, game.Host.Server.Requests.Length);
		Assert.True(Host.Find<ShopCardManagerSCR>("ImageCardWindow").m_IsInit);
	}
}
