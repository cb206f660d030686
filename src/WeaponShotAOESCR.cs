using UnityEngine;

/// <summary>
/// A shooting unit's shot: at the owner's hit moment it flies from the owner to the target position,
/// and there its child hitbox is on for one frame, attack_range wide.
/// </summary>
public class WeaponShotAOESCR : MonoBehaviour {
	public StatusSCR m_StatusSCR;
	public CharacterControllerSCR m_CharacterControllerSCR;
	public BoxCollider2D m_Collider;			// 子の当たり判定
	public float m_ShotSpeed = 10f;				// 1秒の移動量
	public Vector3 m_ShotTargetPos;
	public bool m_IsShot;
	bool m_IsAttackDamageOld;

	void Update() {
		m_Collider.enabled = false;
		if (m_CharacterControllerSCR.m_IsAttackDamage && !m_IsAttackDamageOld) {
			transform.position = m_CharacterControllerSCR.transform.position;
			m_ShotTargetPos = m_CharacterControllerSCR.m_TargetPos;
			m_IsShot = true;
		}
		m_IsAttackDamageOld = m_CharacterControllerSCR.m_IsAttackDamage;
		if (!m_IsShot) {
			return;
		}
		Vector3 rest = m_ShotTargetPos - transform.position;
		float step = m_ShotSpeed * Time.deltaTime;
		if (rest.magnitude > step) {
			transform.position += rest / rest.magnitude * step;
			return;
		}
		// 着弾
		transform.position = m_ShotTargetPos;
		m_Collider.size = new Vector2(m_StatusSCR.m_UnitStatus.attack_range, m_StatusSCR.m_UnitStatus.attack_range);
		m_Collider.enabled = true;
		m_IsShot = false;
	}
}
