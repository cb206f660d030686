using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level master (level_master): the player's level-up experience and, per rarity, the unit
/// level-up experience and gold, put into ExpManagerSCR.
/// </summary>
public class UsersLevelMasterSCR : SingletonMonoBehaviour<UsersLevelMasterSCR> {
	public int m_UsersLevelMax;
	public bool m_IsInit;

	public void _DownLoad() {
		m_IsInit = false;
		StartCoroutine(APIManagerSCR.Instance._Request("level_master", "", data => {
			ExpManagerSCR exp = ExpManagerSCR.Instance;
			JSONObject users = data.GetField("users");
			exp.m_UsersLevelUpExp.Clear();
			for (int i = 0; i < users.Count; i++) {
				exp.m_UsersLevelUpExp.Add(int.Parse(users[i].GetField("exp").str));
			}
			// The max level is simply the number of rows sent.
			m_UsersLevelMax = users.Count;

			JSONObject units = data.GetField("units");
			// Lists and field names pair by position, so both arrays must keep the same order.
			List<int>[] lists = { exp.m_ExpNormalUnit, exp.m_ExpRareUnit, exp.m_ExpSuperRareUnit, exp.m_GoldNormalUnit, exp.m_GoldRareUnit, exp.m_GoldSuperRareUnit };
			string[] fields = { "normal_exp", "rare_exp", "super_rare_exp", "normal_gold", "rare_gold", "super_rare_gold" };
			for (int j = 0; j < lists.Length; j++) {
				// Cleared first so a reload replaces instead of appending; entry i comes from row
				// i.
				lists[j].Clear();
				for (int i = 0; i < units.Count; i++) {
					lists[j].Add(int.Parse(units[i].GetField(fields[j]).str));
				}
			}
			m_IsInit = true;
		}));
	}
}
