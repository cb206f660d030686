using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The units the player owns (users_unit), with their level and experience.
/// </summary>
public class UsersUnitStatusSCR : SingletonMonoBehaviour<UsersUnitStatusSCR> {

	[Serializable]
	public class UsersUnitStatus {
		public int unit_id;
		public int level;
		public int exp;
	}
	public List<UsersUnitStatus> m_UsersUnitStatusList = new List<UsersUnitStatus>();
	public bool m_IsInit;

	public void _DownLoad() {
		m_IsInit = false;
		StartCoroutine(APIManagerSCR.Instance._Request("users_unit", "", data => {
			// Only owned units are listed, so the list index is not the unit id; look units up by
			// unit_id.
			m_UsersUnitStatusList.Clear();
			for (int i = 0; i < data.Count; i++) {
				UsersUnitStatus tmp = new UsersUnitStatus();
				tmp.unit_id = int.Parse(data[i].GetField("unit_id").str);
				tmp.level = int.Parse(data[i].GetField("level").str);
				tmp.exp = int.Parse(data[i].GetField("exp").str);
				m_UsersUnitStatusList.Add(tmp);
			}
			m_IsInit = true;
		}));
	}
}
