/*
 * Network side of a player object. On creation it parents itself under the player manager and
 * derives its index from the Photon view ID. For the local player it publishes that index to both
 * managers. It also broadcasts the user status to every client by RPC.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerNetworkSCR : Photon.MonoBehaviour {
	public byte					m_NetworkID;							//該当するプレイヤーのID
	public PlayerSCR			m_PlayerSCR;
	public PlayerManagerSCR		m_PlayerManagerSCR;

	void Awake () {
		// PlayerManagerを探す
		GameObject PlayerManager	= GameObject.Find("PlayerManager");
		this.m_PlayerManagerSCR		= PlayerManager.GetComponent<PlayerManagerSCR>();

		// PlayerManagerの子供に設定する
		transform.SetParent(PlayerManager.transform, false);

		// playerのネットワークIDを設定
		this.m_NetworkID							= (byte)(this.photonView.viewID / 1000 -1);
		gameObject.name								= "Player" + this.m_NetworkID;
		// This must be set in Awake, because PlayerSCR.Start reads it to decide whether to load
		// local status.
		this.m_PlayerSCR.m_ControlAble				= this.photonView.isMine;

		if(this.photonView.isMine){
			this.m_PlayerManagerSCR.m_NetworkID	= this.m_NetworkID;
			this.m_PlayerManagerSCR.m_MainSceneManagerSCR.m_NetworkID	= this.m_NetworkID;
		}
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info){
		if (stream.isWriting){
		}
		else{
		}
	}

	//ユーザーステータスを送る
	public void _SendUserStatus(string user_name, string user_code, int rate, int level, int arenaLevel, string country, string startTime, string entryID0, string entryID1, string entryID2, string entryID3, string entryID4){
		object[] parameters	= {user_name, user_code, rate, level, arenaLevel, country, startTime, entryID0, entryID1, entryID2, entryID3, entryID4};
		// PhotonTargets.All also delivers to the sender, so the local copy applies its own status
		// too. The array order must match the parameters of UserStatusRPC_PlayerSCR.
		this.photonView.RPC("UserStatusRPC_PlayerSCR", PhotonTargets.All, parameters);
	}
}
