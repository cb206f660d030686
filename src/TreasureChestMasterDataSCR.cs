using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chest master (treasure_chest_master): list index = chest id - 1.
/// </summary>
public class TreasureChestMasterDataSCR : SingletonMonoBehaviour<TreasureChestMasterDataSCR> {

	[Serializable]
	public class TreasureChestMasterData {
		public int id;
		public string name;
		public string type;					// 宝箱の形("0"〜)
		public int arena_level;
		public int gem;
		public int discharge_gold_min;
		public int discharge_gold_max;
		public int discharge_number;		// カード枚数
		public int open_need_time;			// 開けるのに必要な秒数
	}
	public List<TreasureChestMasterData> m_TreasureChestMasterDataList = new List<TreasureChestMasterData>();
	public bool m_IsInit;

	public void _DownLoad() {
		m_IsInit = false;
		StartCoroutine(APIManagerSCR.Instance._Request("treasure_chest_master", "", data => {
			// Readers index this list by id minus one, so rows must come in id order from 1;
			// nothing here checks that.
			m_TreasureChestMasterDataList.Clear();
			for (int i = 0; i < data.Count; i++) {
				TreasureChestMasterData tmp = new TreasureChestMasterData();
				// Every value arrives as a string; a non-numeric one throws and m_IsInit stays
				// false.
				tmp.id = int.Parse(data[i].GetField("id").str);
				tmp.name = data[i].GetField("name").str;
				tmp.type = data[i].GetField("type").str;
				tmp.arena_level = int.Parse(data[i].GetField("arena_level").str);
				tmp.gem = int.Parse(data[i].GetField("gem").str);
				tmp.discharge_gold_min = int.Parse(data[i].GetField("discharge_gold_min").str);
				tmp.discharge_gold_max = int.Parse(data[i].GetField("discharge_gold_max").str);
				tmp.discharge_number = int.Parse(data[i].GetField("discharge_number").str);
				// Seconds added to a slot's open_time to give the time it can be opened.
				tmp.open_need_time = int.Parse(data[i].GetField("open_need_time").str);
				m_TreasureChestMasterDataList.Add(tmp);
			}
			m_IsInit = true;
		}));
	}
}
