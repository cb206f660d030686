using UnityEngine;

/// <summary>
/// A melee unit's hitbox ("Weapon"): at the owner's hit moment it is on at the target position for one
/// frame, attack_range wide.
/// </summary>
public class WeaponNearAOESCR : MonoBehaviour {
	public StatusSCR m_StatusSCR;
	public CharacterControllerSCR m_CharacterControllerSCR;
	public BoxCollider2D m_Collider;
	bool m_IsAttackDamageOld;

	void Update() {
		m_Collider.enabled = false;
		if (m_CharacterControllerSCR.m_IsAttackDamage && !m_IsAttackDamageOld) {
			transform.position = m_CharacterControllerSCR.m_TargetPos;
			m_Collider.size = new Vector2(m_StatusSCR.m_UnitStatus.attack_range, m_StatusSCR.m_UnitStatus.attack_range);
			m_Collider.enabled = true;
		}
		m_IsAttackDamageOld = m_CharacterControllerSCR.m_IsAttackDamage;
	}
}
