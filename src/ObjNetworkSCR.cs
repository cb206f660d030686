/// <summary>
/// A unit's network side: sends its attack state to every phone.
/// </summary>
public class ObjNetworkSCR : Photon.MonoBehaviour {

	public void _SendIsAttackRPC_CharacterControllerSCR(bool flag, UnityEngine.Vector3 targetPos) {
		photonView.RPC("IsAttackRPC_CharacterControllerSCR", PhotonTargets.All, flag, targetPos);
	}
}
