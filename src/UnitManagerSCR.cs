using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The unit master (unit_master): list index = unit id - 1.
/// </summary>
public class UnitManagerSCR : SingletonMonoBehaviour<UnitManagerSCR> {

	[Serializable]
	public class UnitStatus {
		public int id;
		public string name;
		public int unlock_arena_level;
		public int rarity;				// 0:ノーマル 1:レア 2:スーパーレア
		public int cost;
		public int hp;
		public int damage;
		public float attacking_speed;
		public int attack_type;
		public int attack_target;
		public int attack_range_type;
		public float attack_range;
		public float moving_speed;
		public float firing_range;
		public float cool_time;
		public int count;

		public UnitStatus _Copy() {
			// A shallow copy is enough since every field is a value type or a string.
			return (UnitStatus)MemberwiseClone();
		}
	}
	public List<UnitStatus> m_UnitStatusList = new List<UnitStatus>();
	public bool m_IsInit;

	public void _DownLoad() {
		m_IsInit = false;
		StartCoroutine(APIManagerSCR.Instance._Request("unit_master", "", data => {
			// Rows are kept in reply order while callers index by id minus one, so the reply must
			// list ids 1, 2, 3 in order.
			m_UnitStatusList.Clear();
			for (int i = 0; i < data.Count; i++) {
				JSONObject u = data[i];
				UnitStatus tmp = new UnitStatus();
				tmp.id = int.Parse(u.GetField("id").str);
				tmp.name = u.GetField("name").str;
				tmp.unlock_arena_level = int.Parse(u.GetField("unlock_arena_level").str);
				tmp.rarity = int.Parse(u.GetField("rarity").str);
				tmp.cost = int.Parse(u.GetField("cost").str);
				tmp.hp = int.Parse(u.GetField("hp").str);
				tmp.damage = int.Parse(u.GetField("damage").str);
				// float.Parse follows the device's current culture, so a locale with a decimal
				// comma reads "1.5" differently.
				tmp.attacking_speed = float.Parse(u.GetField("attacking_speed").str);
				tmp.attack_type = int.Parse(u.GetField("attack_type").str);
				tmp.attack_target = int.Parse(u.GetField("attack_target").str);
				tmp.attack_range_type = int.Parse(u.GetField("attack_range_type").str);
				tmp.attack_range = float.Parse(u.GetField("attack_range").str);
				tmp.moving_speed = float.Parse(u.GetField("moving_speed").str);
				tmp.firing_range = float.Parse(u.GetField("firing_range").str);
				tmp.cool_time = float.Parse(u.GetField("cool_time").str);
				tmp.count = int.Parse(u.GetField("count").str);
				m_UnitStatusList.Add(tmp);
			}
			m_IsInit = true;
		}));
	}
}
