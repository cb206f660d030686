using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One chest slot: shows the chest standing there, counts its unlock down, and on a tap opens its
/// detail, or opens the chest once it is ready.
/// </summary>
public class TreasureChestPositionControllerSCR : MonoBehaviour {
	public TreasureChestPositionGroupSCR m_TreasureChestPositionGroupSCR;
	public PositionChestDetailManagerSCR m_PositionChestDetailManagerSCR;
	public GameObject m_ObjChest;
	public Animator m_AnimatorChest;
	public Text m_TextTimeLimit;
	public int m_Position;
	public bool m_IsExist;
	public bool m_IsOpen;				// 開封中
	public bool m_IsReady;				// 開封済み
	public DateTime m_CanOpenTime;

	void Awake() {
		// The slot is the second-to-last character of the object name plus one, so a name ending
		// "(2)" gives slot 3; only one digit is read.
		m_Position = int.Parse(name.Substring(name.Length - 2, 1)) + 1;
	}

	void Update() {
		// Rebuilt every frame from the downloaded list; with no chest at this slot the chest is
		// hidden.
		m_IsExist = m_IsOpen = m_IsReady = false;
		foreach (TreasureChestUsersDataSCR.TreasureChestUsersData chest in TreasureChestUsersDataSCR.Instance.m_TreasureChestUsersDataList) {
			if (chest.treasure_chest_position != m_Position) continue;
			TreasureChestMasterDataSCR.TreasureChestMasterData master = TreasureChestMasterDataSCR.Instance.m_TreasureChestMasterDataList[chest.treasure_chest_id - 1];
			m_IsExist = true;
			m_AnimatorChest.SetInteger("ID", int.Parse(master.type));
			// An open_time of 0 means the unlock has not started, so no countdown shows.
			if (chest.open_time == 0) {
				m_TextTimeLimit.text = string.Empty;
				continue;
			}
			// E.g. open_time 1000 plus 3600 seconds gives 4600; this is compared with the device
			// clock, not the server time.
			m_CanOpenTime = TreasureChestManagerSCR.Instance.UnixTimeToDateTime(chest.open_time + master.open_need_time);
			TimeSpan timeRemaining = m_CanOpenTime - DateTime.UtcNow;
			if (timeRemaining.TotalSeconds > 0) {
				m_IsOpen = true;
				// Hours are not wrapped: 26 h 5 min 3 s shows "26:05:03".
				m_TextTimeLimit.text = string.Format("{0}:{1:00}:{2:00}", (int)timeRemaining.TotalHours, timeRemaining.Minutes, timeRemaining.Seconds);
			} else {
				m_IsReady = true;
				m_TextTimeLimit.text = "OPEN";
			}
		}
		if (m_ObjChest.activeSelf != m_IsExist) m_ObjChest.SetActive(m_IsExist);
	}

	public void _TapTreasureChest() {
		if (!m_IsExist) {
			return;
		}
		if (m_IsReady) {
			TreasureChestManagerSCR.Instance._Open("position", m_Position);
			return;
		}
		m_PositionChestDetailManagerSCR._SetTreasureChestDetail(m_Position, m_TreasureChestPositionGroupSCR.m_IsAnyOpen, m_IsOpen);
		SEManager.Instance._PlaySE(SEManager.SE.Button);
	}
}
