using UnityEngine;

/// <summary>
/// Keeps an HP bar over its target, offset upward.
/// </summary>
public class HudControl : MonoBehaviour {
	public GameObject m_Target;
	public float m_OffsetY;

	public void _SettingData(GameObject target, float offsetY) {
		m_Target = target;
		m_OffsetY = offsetY;
	}

	void LateUpdate() {
		if (m_Target) {
			transform.position = m_Target.transform.position + Vector3.up * m_OffsetY;
		}
	}
}
