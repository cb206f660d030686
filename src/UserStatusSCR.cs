using System;
using UnityEngine;

/// <summary>
/// The player's status from user_status, and the session of the login.
/// </summary>
public class UserStatusSCR : SingletonMonoBehaviour<UserStatusSCR> {

	[Serializable]
	public class UserStatusData {
		public string name;
		public string user_code;
		public int rate;
		public int level;
		public int exp;
		public int gold;
		public int gem_free;
		public int gem_pay;
		public int arena_level;
		public string country;
	}
	public UserStatusData m_UserStatusData = new UserStatusData();
	public string m_Session = string.Empty;
	/// <summary>
	/// Fixed here, not taken from the server.
	/// </summary>
	public int m_EnergyMax = 10;			// エナジー最大値
	public bool m_IsInit;

	public void _DownLoad() {
		m_IsInit = false;
		StartCoroutine(APIManagerSCR.Instance._Request("user_status", "", data => {
			// Fields are overwritten in place, so a parse failure leaves a mix of old and new
			// values with m_IsInit false.
			m_UserStatusData.name = data.GetField("name").str;
			m_UserStatusData.user_code = data.GetField("user_code").str;
			m_UserStatusData.rate = int.Parse(data.GetField("rate").str);
			m_UserStatusData.level = int.Parse(data.GetField("level").str);
			m_UserStatusData.exp = int.Parse(data.GetField("exp").str);
			m_UserStatusData.gold = int.Parse(data.GetField("gold").str);
			// Free and paid gems are kept apart; prices are checked against their sum.
			m_UserStatusData.gem_free = int.Parse(data.GetField("gem_free").str);
			m_UserStatusData.gem_pay = int.Parse(data.GetField("gem_pay").str);
			m_UserStatusData.arena_level = int.Parse(data.GetField("arena_level").str);
			m_UserStatusData.country = data.GetField("country").str;
			m_IsInit = true;
		}));
	}
}
