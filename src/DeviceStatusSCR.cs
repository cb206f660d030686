/*
 * Logs in with the device identifier to get a session and the server time, then starts every data
 * loader. Battle preparation reloads only the user and owned-unit data.
 */
using System;
using UnityEngine;

/// <summary>
/// Logs in (session and server time), then starts every loader. Kept across scenes.
/// </summary>
public class DeviceStatusSCR : SingletonMonoBehaviour<DeviceStatusSCR> {

	[Serializable]
	public class DeviceData {
		public long m_ServerTime;		// サーバ時間(unix秒)
	}
	public DeviceData m_DeviceData = new DeviceData();
	public bool m_IsInit;

	void Start() {
		_DownLoad();
	}

	//ログイン
	public void _DownLoad() {
		// This stays false from here until the login reply has been handled.
		m_IsInit = false;
		StartCoroutine(APIManagerSCR.Instance._Request("login", "&device=" + SystemInfo.deviceUniqueIdentifier, data => {
			UserStatusSCR.Instance.m_Session = data.GetField("session").str;
			// The server time arrives as a string; if it isn't numeric, long.Parse throws inside
			// the callback.
			m_DeviceData.m_ServerTime = long.Parse(data.GetField("server_time").str);
			m_IsInit = true;
			// The loaders start only after the session is stored, because every request adds that
			// session to its URL.
			_DownLoadAllAPI();
		}));
	}

	//全てのAPIを読み直す
	public void _DownLoadAllAPI() {
		// Marked not ready before its sources reload.
		UsersUnitStatus_NowSCR.Instance.m_IsInit = false;
		UserStatusSCR.Instance._DownLoad();
		UnitManagerSCR.Instance._DownLoad();
		UsersUnitStatusSCR.Instance._DownLoad();
		TreasureChestMasterDataSCR.Instance._DownLoad();
		TreasureChestUsersDataSCR.Instance._DownLoad();
		UsersLevelMasterSCR.Instance._DownLoad();
	}

	//対戦前のダウンロード
	public void _DownLoadBattleBefore() {
		UsersUnitStatus_NowSCR.Instance.m_IsInit = false;
		UserStatusSCR.Instance._DownLoad();
		UsersUnitStatusSCR.Instance._DownLoad();
	}
}
