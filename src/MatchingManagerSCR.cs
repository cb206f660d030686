using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Matching: in the room it puts this player's PlayerMatchingObj; once both players have joined the
/// battle is _Main; with no opponent by m_TimeLimit seconds it goes offline and fights the CPU (_CPU).
/// Kept into the battle, gone back in the lobby.
/// </summary>
public class MatchingManagerSCR : MonoBehaviour {
	public int m_Timer;						// 待った秒数
	public float m_TimeCount;
	public int m_TimeLimit = 10;
	public bool[] m_IsJoinRoom = new bool[2];
	public bool[] m_IsJoinMainScene = new bool[2];
	public bool m_IsCreateMatchingObj;
	public bool m_IsSceneJump;

	void Awake() {
		DontDestroyOnLoad(this.gameObject);
	}

	void Update() {
		string sceneName = SceneManager.GetActiveScene().name;
		if (sceneName == "_Lobby") {
			Destroy(this.gameObject);
			return;
		}
		if (sceneName != "_Matching" || m_IsSceneJump) {
			return;
		}
		m_TimeCount += Time.deltaTime;
		m_Timer = (int)m_TimeCount;

		if (PhotonNetwork.inRoom && !m_IsCreateMatchingObj) {
			m_IsCreateMatchingObj = true;
			GameObject obj = PhotonNetwork.Instantiate("Prefabs/PlayerMatchingObj", Vector3.zero, Quaternion.identity, 0);
			obj.GetComponent<PlayerMatchingObjSCR>().m_IsControllAble = true;
		}

		if (m_IsJoinRoom[0] && m_IsJoinRoom[1]) {
			m_IsSceneJump = true;
			SceneManager.LoadScene("_Main");
		} else if (m_Timer >= m_TimeLimit) {
			// 対戦相手がいないのでCPU戦
			m_IsSceneJump = true;
			PhotonManagerSCR.Instance.m_IsOffline = true;
			PhotonNetwork.LeaveRoom();
			SceneManager.LoadScene("_CPU");
		}
	}
}
