/*
 * Tests the loading scene. A full start must fill each singleton from the server's JSON: the user,
 * the units with their level-scaled stats, the level table, the chests and the server time. A
 * second test deletes one data file. Loading then stops in _Load with the bar partly filled and
 * the communication error shown.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingTests
{
	[Fact]
	public void LoadingReachesTitleWithTheServersData()
	{
		using Game game = new Game();
		Host host = game.Start();

		Assert.Equal("アルパカ太郎", UserStatusSCR.Instance.m_UserStatusData.name);
		Assert.Equal(1500, UserStatusSCR.Instance.m_UserStatusData.gold);
		Assert.Equal(6, UnitManagerSCR.Instance.m_UnitStatusList.Count);
		// unit 1 is level 2: hp 300 + ceil(300 * 0.1), damage 40 + ceil(40 * 0.1)
		UnitManagerSCR.UnitStatus unit1 = UsersUnitStatus_NowSCR.Instance.m_UnitStatusNowList.Find(u => u.id == 1);
		// Level scaling rounds up: 300 + ceil(30) gives 330 and 40 + ceil(4) gives 44.
		Assert.Equal(330, unit1.hp);
		Assert.Equal(44, unit1.damage);
		Assert.Equal(5, UsersUnitStatus_NowSCR.Instance.m_UnitStatusNowList.Count);
		Assert.Equal(5, UsersLevelMasterSCR.Instance.m_UsersLevelMax);
		Assert.Equal(8, TreasureChestMasterDataSCR.Instance.m_TreasureChestMasterDataList.Count);
		Assert.Equal(2, TreasureChestUsersDataSCR.Instance.m_TreasureChestUsersDataList.Count);
		Assert.Equal(1797206400L, DeviceStatusSCR.Instance.m_DeviceData.m_ServerTime);
	}

	[Fact]
	public void AMissingLoaderStopsTheBarAndShowsTheError()
	{
		using Game game = new Game();
		// Deleting the player-chest file makes that loader fail, and each later loader is left
		// waiting.
		File.Delete(Path.Combine(game.Data, "users_treasure_chest.json"));
		Host host = game.Start(null);
		host.Wait(5f);

		Assert.Equal("_Load", Host.ActiveScene);
		// six loaders stand before the chests of the player: 60 of 80 counts
		Assert.Equal(6f / 8f * 1136f, Host.Find<RectTransform>("LoadingBar").sizeDelta.x, 1);
		Assert.Equal("通信エラーが発生しました", ErrorMessageManagerSCR.Instance.m_Text.text);
	}
}
