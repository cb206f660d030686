/*
 * Shows the user's rate, read from the status singleton every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateGroupSCR : MonoBehaviour {
	public Text m_Text;

	void Update(){
		m_Text.text = SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.rate.ToString();
	}
}
