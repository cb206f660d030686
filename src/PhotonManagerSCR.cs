using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Photon connection, kept across scenes (copies destroy themselves). In _Matching, unless locked,
/// it connects and joins a two-player room or makes one; when a battle scene loads it goes offline if
/// so decided and creates the player.
/// </summary>
public class PhotonManagerSCR : SingletonMonoBehaviour<PhotonManagerSCR> {
	public bool m_IsOffline;
	public byte m_NetworkID;
	public bool m_IsPlayerDisconnected;
	public bool m_IsConnectLock = true;
	public string m_SceneName;

	void Awake() {
		if (this != Instance) {
			Destroy(this.gameObject);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
	}

	void Update() {
		string sceneName = SceneManager.GetActiveScene().name;
		if (sceneName == "_Matching" && !m_IsConnectLock) {
			m_IsConnectLock = true;
			m_IsOffline = false;
			m_IsPlayerDisconnected = false;
			PhotonNetwork.offlineMode = false;
			PhotonNetwork.ConnectUsingSettings("1.0");
		}
		if (sceneName == m_SceneName) {
			return;
		}
		m_SceneName = sceneName;
		// バトルシーンが読み込まれたらプレイヤーを作る
		if (sceneName == "_Main" || sceneName == "_CPU" || sceneName == "_Own") {
			if (m_IsOffline) {
				PhotonNetwork.offlineMode = true;
				m_NetworkID = 0;
			}
			GameObject.Find("PlayerManager").GetComponent<PlayerManagerSCR>()._CreatePlayer();
		}
	}

	void OnJoinedLobby() {
		PhotonNetwork.JoinRandomRoom();
	}

	void OnPhotonRandomJoinFailed(object[] codeAndMsg) {
		PhotonNetwork.CreateRoom(null);
	}

	void OnJoinedRoom() {
		m_NetworkID = (byte)(PhotonNetwork.player.ID - 1);
	}

	void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
		m_IsPlayerDisconnected = true;
	}

	void OnFailedToConnectToPhoton(object cause) {
		m_IsOffline = true;
	}
}
