/*
 * Tests the lobby's treasure chest slots and the chest opening scene. Chests writes the
 * users_treasure_chest reply with chest 1 in slot 1 and chest 4 in slot 2, each with an open_time
 * in Unix seconds, where 0 means the chest is not being unlocked. The tests tap slots and detail
 * buttons, then check the texts, active objects, the requests the server received and whether
 * _TreasureChestOpen is loaded.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ChestTests
{
	/// <summary>
	/// Overwrites the whole file, so a later call replaces the state of both slots.
	/// </summary>
	static void Chests(Game game, long openTimeOfSlot1, long openTimeOfSlot2 = 0)
	{
		game.Write("users_treasure_chest", "{\"status\":\"success\",\"data\":[" +
			"{\"treasure_chest_id\":\"1\",\"treasure_chest_position\":\"1\",\"open_time\":\"" + openTimeOfSlot1 + "\"}," +
			"{\"treasure_chest_id\":\"4\",\"treasure_chest_position\":\"2\",\"open_time\":\"" + openTimeOfSlot2 + "\"}]}");
	}

	[Fact]
	public void TheOpeningSceneShowsEveryCardThenUnloads()
	{
		using Game game = new Game();
		Chests(game, 0, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 6 * 3600);	// the giant chest unlocking for 6 of its 24 hours
		Host host = game.Lobby();
		host.Command("tap TreasureChestPosition (1) _TapTreasureChest");
		host.Command("tap PositionChestDetail _TapGemButton");
		Assert.True(host.WaitUntil(() => SceneManager.GetSceneByName("_TreasureChestOpen").isLoaded, 5f));
		// The gem open asks the server for slot position 2, so slot index 1 in the lobby is
		// position 2.
		Assert.Contains("/treasure_chest_open_gem/?session=sample-session-0001&from=position&id=2", game.Host.Server.Requests);
		host.Frame();
		Assert.True(Game.Active("ChestOpen3"));				// the giant chest's picture
		Assert.Equal("2", Host.TextOf("TextUnitNum"));		// three cards, the first shown
		Assert.Equal("アルパカ", Game.Text("ImageChestUnitData", "TextName").text);
		Assert.Equal("レベル 2", Game.Text("ImageChestUnitData", "TextLevel").text);
		Assert.Equal("30 / 50", Game.Text("ImageChestUnitData", "TextExp").text);
		// 30 of 50 experience gives a slider value of 0.6.
		Assert.Equal(0.6f, Host.Find<Slider>("ExpSlider").value, 3);
		Assert.Equal("x2", Game.Text("ImageChestUnitData", "TextGetNum").text);

		host.Command("tap ImageChestUnitData _SetImage");		// during Begin: only skips it
		Assert.Equal("2", Host.TextOf("TextUnitNum"));
		// Once Begin is over, a tap moves on to the next card.
		host.Command("tap ImageChestUnitData _SetImage");
		Assert.Equal("アーチャーアルパカ", Game.Text("ImageChestUnitData", "TextName").text);
		Assert.Equal("レア", Game.Text("ImageChestUnitData", "TextRarity").text);
		host.Wait(1.2f);
		host.Command("tap ImageChestUnitData _SetImage");
		// The last card shows 0 left.
		Assert.Equal("0", Host.TextOf("TextUnitNum"));
		Assert.Equal("0 / 2", Game.Text("ImageChestUnitData", "TextExp").text);
		host.Wait(1.2f);
		host.Command("tap ImageChestUnitData _SetImage");
		host.Frame();
		// A tap on the last card unloads the scene one frame later and leaves _Lobby active.
		Assert.False(SceneManager.GetSceneByName("_TreasureChestOpen").isLoaded);
		Assert.Equal("_Lobby", Host.ActiveScene);
	}

	[Fact]
	public void TheSlotDetailShowsItsThreeStates()
	{
		using Game game = new Game();
		Chests(game, 0);
		Host host = game.Lobby();

		// idle, nothing unlocking: the unlock button with its hours
		host.Command("tap TreasureChestPosition (0) _TapTreasureChest");
		// With no open_time, slot 0 offers the unlock button and not the gem group.
		Assert.True(Game.Active("UnlockButton"));
		Assert.False(Game.Active("GemGroup"));
		Assert.Equal("3時間", Host.TextOf("TextUnlockTime"));
		Assert.Equal("木の宝箱", Game.Text("PositionChestDetailBack", "TextName").text);
		Assert.Equal("20-40", Game.Text("PositionChestDetailBack", "TextGold").text);
		Assert.Equal("x3", Game.Text("PositionChestDetailBack", "TextCardNum").text);

		// Rewritten before the unlock, so the reply after it says slot 1 began unlocking 600
		// seconds ago.
		Chests(game, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 600);
		host.Command("tap PositionChestDetail _TapUnLockButton");
		host.Wait(0.5f);
		Assert.Contains("/treasure_chest_open/?session=sample-session-0001&from=position&id=1", game.Host.Server.Requests);
		// The time left is shown as h:mm:ss, in the 2:4x range.
		Assert.Matches(@"^2:4\d:\d\d$", Game.Text("ImageChest", "TextTimeLimit").text);

		// idle while another unlocks: the gem cost and the notice
		host.Command("tap TreasureChestPosition (1) _TapTreasureChest");
		// A second chest cannot start unlocking while one already is, so the notice replaces the
		// unlock button and only the gem price is offered.
		Assert.True(Game.Active("TextAnyOpen"));
		Assert.False(Game.Active("UnlockButton"));
		Assert.Equal("144", Host.TextOf("TextGemNum"));
		Assert.Equal(Color.red, Host.Find<Text>("TextGemNum").color);
		host.Command("tap PositionChestDetail _CloseWindow");
		Assert.False(Game.Active("PositionChestDetailBack"));

		// unlocking: the time left and its gem cost
		host.Command("tap TreasureChestPosition (0) _TapTreasureChest");
		host.Frame();
		Assert.True(Game.Active("UnlockGroup"));
		Assert.False(Game.Active("TextAnyOpen"));
		Assert.Equal("17", Host.TextOf("TextGemNum"));
		// The same gem text is white here and red in the idle slot with another chest unlocking.
		Assert.Equal(Color.white, Host.Find<Text>("TextGemNum").color);

		// a gem open that the server refuses opens nothing
		game.Write("treasure_chest_open_gem", "{\"status\":\"error\"}");
		// The refusing gem-open reply was written just above this tap.
		host.Command("tap PositionChestDetail _TapGemButton");
		host.Wait(0.5f);
		Assert.Equal("通信エラーが発生しました", ErrorMessageManagerSCR.Instance.m_Text.text);
		// After the refusal the opening scene is never loaded.
		Assert.False(SceneManager.GetSceneByName("_TreasureChestOpen").isLoaded);
	}
}
