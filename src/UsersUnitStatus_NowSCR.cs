using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each owned unit's master stats grown to its level: every level above 1 adds ceil(hp * rate) and
/// ceil(damage * rate), the rate chosen by rarity. Built again once both source loaders are done.
/// </summary>
public class UsersUnitStatus_NowSCR : SingletonMonoBehaviour<UsersUnitStatus_NowSCR> {
	public List<UnitManagerSCR.UnitStatus> m_UnitStatusNowList = new List<UnitManagerSCR.UnitStatus>();
	public float[] m_LevelGrow = new float[] { 0.1f, 0.12f, 0.15f };	// レアリティごとの成長率
	public int m_LevelUpUnitID;
	public bool m_IsInit;

	void Update() {
		if (m_IsInit || !UnitManagerSCR.Instance.m_IsInit || !UsersUnitStatusSCR.Instance.m_IsInit) {
			return;
		}
		m_UnitStatusNowList.Clear();
		foreach (UsersUnitStatusSCR.UsersUnitStatus users in UsersUnitStatusSCR.Instance.m_UsersUnitStatusList) {
			UnitManagerSCR.UnitStatus tmp = UnitManagerSCR.Instance.m_UnitStatusList[users.unit_id - 1]._Copy();
			for (int level = 1; level < users.level; level++) {
				tmp.hp += Mathf.CeilToInt(tmp.hp * m_LevelGrow[tmp.rarity]);
				tmp.damage += Mathf.CeilToInt(tmp.damage * m_LevelGrow[tmp.rarity]);
			}
			m_UnitStatusNowList.Add(tmp);
		}
		m_IsInit = true;
	}
}
