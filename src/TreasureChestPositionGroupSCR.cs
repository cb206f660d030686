using UnityEngine;

/// <summary>
/// The four chest slots of the lobby, by position - 1, and whether any of them is unlocking.
/// </summary>
public class TreasureChestPositionGroupSCR : MonoBehaviour {
	public TreasureChestPositionControllerSCR[] m_TreasureChestPositionControllerSCR = new TreasureChestPositionControllerSCR[4];
	public bool m_IsAnyOpen;

	void Update() {
		m_IsAnyOpen = false;
		foreach (TreasureChestPositionControllerSCR slot in m_TreasureChestPositionControllerSCR) {
			if (slot.m_IsOpen) m_IsAnyOpen = true;
		}
	}
}
