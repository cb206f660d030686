using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's chests (users_treasure_chest): which chest stands in which slot (1-4), and when its
/// unlock began (unix seconds, 0 while it has not).
/// </summary>
public class TreasureChestUsersDataSCR : SingletonMonoBehaviour<TreasureChestUsersDataSCR> {

	[Serializable]
	public class TreasureChestUsersData {
		public int treasure_chest_id;
		public int treasure_chest_position;
		public long open_time;
	}
	public List<TreasureChestUsersData> m_TreasureChestUsersDataList = new List<TreasureChestUsersData>();
	public bool m_IsInit;

	public void _DownLoad() {
		m_IsInit = false;
		StartCoroutine(APIManagerSCR.Instance._Request("users_treasure_chest", "", data => {
			m_TreasureChestUsersDataList.Clear();
			for (int i = 0; i < data.Count; i++) {
				TreasureChestUsersData tmp = new TreasureChestUsersData();
				tmp.treasure_chest_id = int.Parse(data[i].GetField("treasure_chest_id").str);
				tmp.treasure_chest_position = int.Parse(data[i].GetField("treasure_chest_position").str);
				tmp.open_time = long.Parse(data[i].GetField("open_time").str);
				m_TreasureChestUsersDataList.Add(tmp);
			}
			m_IsInit = true;
		}));
	}
}
