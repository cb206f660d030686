using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens chests: starts a slot's unlock or opens it once ready (treasure_chest_open), or opens one at
/// once for gems (treasure_chest_open_gem). A reply with units keeps them for the opening scene.
/// </summary>
public class TreasureChestManagerSCR : SingletonMonoBehaviour<TreasureChestManagerSCR> {
	public string m_TreasureChestShape;					// 開ける宝箱の形
	public List<int> m_UnitIDList = new List<int>();	// 手に入れたユニット(0始まり)
	public int[] m_UnitGetNum = new int[0];				// ユニットごとの枚数

	public DateTime UnixTimeToDateTime(long unixTime) {
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTime);
	}

	public void _Open(string from, int id) {
		StartCoroutine(APIManagerSCR.Instance._Request("treasure_chest_open", "&from=" + from + "&id=" + id, data => Opened(data, from, id)));
	}

	public void _OpenGem(string from, int id) {
		StartCoroutine(APIManagerSCR.Instance._Request("treasure_chest_open_gem", "&from=" + from + "&id=" + id, data => Opened(data, from, id)));
	}

	void Opened(JSONObject data, string from, int id) {
		JSONObject units = (data != null) ? data.GetField("units") : null;
		// A reply without units means only the unlock started, so everything is reloaded instead
		// of opening the scene.
		if (units == null || units.Count == 0) {
			// 開封開始のみ
			DeviceStatusSCR.Instance._DownLoadAllAPI();
			return;
		}
		int chestID = id;
		// From a slot, id is the slot number and is swapped for the chest id standing there; with
		// no match the slot number stays as the chest id.
		if (from == "position") {
			foreach (TreasureChestUsersDataSCR.TreasureChestUsersData chest in TreasureChestUsersDataSCR.Instance.m_TreasureChestUsersDataList) {
				if (chest.treasure_chest_position == id) chestID = chest.treasure_chest_id;
			}
		}
		m_TreasureChestShape = TreasureChestMasterDataSCR.Instance.m_TreasureChestMasterDataList[chestID - 1].type;
		m_UnitIDList.Clear();
		// Unit ids must lie in 1 to the unit master count; repeats add up, so unit 3 sent with num
		// 2 and num 1 gives m_UnitGetNum[2] = 3.
		m_UnitGetNum = new int[UnitManagerSCR.Instance.m_UnitStatusList.Count];
		for (int i = 0; i < units.Count; i++) {
			int unitIndex = int.Parse(units[i].GetField("unit_id").str) - 1;
			m_UnitIDList.Add(unitIndex);
			m_UnitGetNum[unitIndex] += int.Parse(units[i].GetField("num").str);
		}
		// Loaded additively so the lobby stays underneath.
		SceneManager.LoadSceneAsync("_TreasureChestOpen", LoadSceneMode.Additive);
	}
}
