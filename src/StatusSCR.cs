using UnityEngine;

/// <summary>
/// A unit's (or tower's) battle status. Own units take their stats by id from UsersUnitStatus_NowSCR,
/// keeping the count set at spawn. Damage takes hp down to 0; the first tower to fall decides the judge.
/// </summary>
public class StatusSCR : MonoBehaviour {
	public UnitManagerSCR.UnitStatus m_UnitStatus = new UnitManagerSCR.UnitStatus { hp = 9999999 };
	public bool m_IsMine;
	public byte m_NetworkID;
	public bool m_IsDeath;
	public int m_AttackSpeed = 30;			// 攻撃が当たるまで(1/60秒単位)
	public Animator m_Animator;

	void Awake() {
		m_Animator = GetComponent<Animator>();
	}

	void Start() {
		if (!m_IsMine) {
			return;
		}
		foreach (UnitManagerSCR.UnitStatus now in UsersUnitStatus_NowSCR.Instance.m_UnitStatusNowList) {
			if (now.id == m_UnitStatus.id) {
				int count = m_UnitStatus.count;
				m_UnitStatus = now._Copy();
				m_UnitStatus.count = count;
			}
		}
	}

	public void _Damage(int damage, Vector3 pos) {
		if (m_IsDeath) {
			return;
		}
		m_UnitStatus.hp -= damage;
		if (m_UnitStatus.hp < 0) {
			m_UnitStatus.hp = 0;
		}
		m_Animator.SetTrigger("Damage");
		if (m_UnitStatus.hp > 0) {
			return;
		}
		m_IsDeath = true;

		// タワーが倒れたら勝敗判定
		if (name == "Tower0" || name == "Tower1") {
			JudgeManagerSCR judge = GameObject.Find("JudgeManager").GetComponent<JudgeManagerSCR>();
			if (judge.m_Judge == 99) {
				judge._SetJudge((byte)((name == "Tower" + judge.m_NetworkID) ? JudgeManagerSCR.JudgeName.LOSE : JudgeManagerSCR.JudgeName.WIN));
			}
		}
	}
}
