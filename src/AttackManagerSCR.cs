using UnityEngine;

/// <summary>
/// Each frame gives every controllable living unit its nearest enemy (unit or tower) within firing
/// range that HitCheckSCR allows, and starts its attack; with none, the target is cleared.
/// </summary>
public class AttackManagerSCR : MonoBehaviour {
	public CharacterManagerSCR m_CharacterManagerSCR;
	public HitCheckSCR m_HitCheckSCR;

	void Awake() {
		m_CharacterManagerSCR = GameObject.Find("CharacterManager").GetComponent<CharacterManagerSCR>();
		m_HitCheckSCR = GetComponent<HitCheckSCR>();
	}

	void Update() {
		Transform units = m_CharacterManagerSCR.m_Transform;
		for (int i = 0; i < units.childCount; i++) {
			CharacterControllerSCR unit = units.GetChild(i).GetComponent<CharacterControllerSCR>();
			if (unit == null || !unit.m_IsControllAble || unit.m_StatusSCR.m_IsDeath) continue;

			GameObject target = null;
			float nearest = unit.m_StatusSCR.m_UnitStatus.firing_range;
			for (int j = 0; j < units.childCount; j++) {
				StatusSCR enemy = units.GetChild(j).GetComponent<StatusSCR>();
				if (enemy == null || enemy.m_IsDeath || enemy.m_NetworkID == unit.m_StatusSCR.m_NetworkID) continue;
				float distance = (enemy.transform.position - unit.transform.position).magnitude;
				if (distance <= nearest && m_HitCheckSCR._HitCheck(unit.m_StatusSCR.m_UnitStatus.attack_target, enemy.m_UnitStatus.id)) {
					nearest = distance;
					target = enemy.gameObject;
				}
			}

			unit.m_TargetObj = target;
			if (target == null) continue;
			unit.m_TargetPos = target.transform.position;
			if (!unit.m_IsAttack) {
				unit._SetIsAttack(true, target.transform.position);
			}
		}
	}
}
