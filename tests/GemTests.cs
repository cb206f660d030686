/*
 * Tests gem buying from the lobby's gem window. GemWindow waits until the message manager shows
 * the store's text. A buy tap then raises gem_pay from 20 to 100 when UnityPurchasing approves the
 * next purchase, and leaves it at 20 when nothing approves it.
 */
using UnityEngine.Purchasing;
using Xunit;

public class GemTests
{
	static Host GemWindow(Game game)
	{
		Host host = game.Lobby();
		// The two-second wait keeps the buy tap from running before the message manager shows this
		// text.
		Assert.True(host.WaitUntil(() => ErrorMessageManagerSCR.Instance.m_Text.text == "IAP初期化1", 2f));
		return host;
	}

	[Fact]
	public void APaidPurchaseAddsEightyGems()
	{
		using Game game = new Game();
		Host host = GemWindow(game);
		UnityPurchasing.ApproveNextPurchase();
		host.Command("tap ImageGemWindow _ButtonBuyGem");
		host.Frame();
		Assert.Equal(100, UserStatusSCR.Instance.m_UserStatusData.gem_pay);
	}

	[Fact]
	public void TheStoreAnswersUnpaidAndNothingIsAdded()
	{
		using Game game = new Game();
		Host host = GemWindow(game);
		host.Command("tap ImageGemWindow _ButtonBuyGem");
		host.Frame();
		Assert.Equal(20, UserStatusSCR.Instance.m_UserStatusData.gem_pay);
	}
}
