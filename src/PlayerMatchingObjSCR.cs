/*
 * Represents one player during matching. Every frame it copies its room and main-scene flags into
 * the matching manager's arrays at its own index, and it syncs those flags over Photon. Only the
 * controllable instance sets the flags from the active scene, and it removes itself in the lobby.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMatchingObjSCR : Photon.MonoBehaviour {
	public MatchingManagerSCR m_MatchingManagerSCR;
	public bool	m_IsJoinRoom;
	public bool	m_IsJoinMainScene;
	public byte	m_NetworkID;
	public bool	m_IsControllAble;

	void Awake () {
		// MatchingManagerを探す
		GameObject MatchingManager	= GameObject.Find("MatchingManager");
		this.m_MatchingManagerSCR	= MatchingManager.GetComponent<MatchingManagerSCR>();
		// View IDs come in blocks of 1000 per player, so view 1001 gives index 0 and 2001 gives
		// index 1.
		this.m_NetworkID			= (byte)(this.photonView.viewID / 1000 -1);
		transform.Translate(m_NetworkID, 0, 0);
		gameObject.transform.SetParent(MatchingManager.transform, false);
		this.m_IsJoinRoom			= true;
	}

	void Update(){
		// This runs before the control check, so remote copies also report their synced flags.
		this.m_MatchingManagerSCR.m_IsJoinRoom[this.m_NetworkID]		= this.m_IsJoinRoom;
		this.m_MatchingManagerSCR.m_IsJoinMainScene[this.m_NetworkID]	= this.m_IsJoinMainScene;
		if(!m_IsControllAble){
			return;
		}
		switch(SceneManager.GetActiveScene().name){
			case "_Lobby":
				Destroy(this.gameObject);
				break;
			case "_Matching":
				m_IsJoinRoom		= true;
				break;
			case "_Main":
				m_IsJoinMainScene	= true;
				break;
		}
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info){
		if (stream.isWriting){
			stream.SendNext(this.m_IsJoinRoom);
			stream.SendNext(this.m_IsJoinMainScene);
		}
		else{
			// The read order must match the two SendNext calls above.
			this.m_IsJoinRoom		= (bool)stream.ReceiveNext();
			this.m_IsJoinMainScene	= (bool)stream.ReceiveNext();
		}
	}
}
