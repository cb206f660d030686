/*
 * Drives one battle unit: it spawns the unit's HP bar, walks it forward, runs its attack animation
 * and takes damage from weapon triggers. Awake parents the unit under the character manager. Start
 * sets a random offset and a facing that depends on the side. Each frame handles death and stopped
 * play, then sets the animator speed, then moves the unit, then times the damage point of the
 * attack. Attack state changes pass through _SetIsAttack: offline it sets the fields directly, and
 * online it sends a Photon RPC that the PunRPC method applies. Only units with m_IsControllAble
 * set move or start and stop attacks.
 */
using UnityEngine;

public class CharacterControllerSCR : Photon.MonoBehaviour
{
	//外部
	public CharacterManagerSCR m_CharacterManagerSCR;
	public GameObject m_PrefabCharacterHP;
	//情報
	public Vector3 m_TargetPos;                 //ターゲットの座標
	public GameObject m_TargetObj;              //ターゲットのGameObj
	public StatusSCR m_TargetStatusSCR;
	public StatusSCR m_StatusSCR;
	public ObjNetworkSCR m_ObjNetworkSCR;
	public Animator m_Animator;
	public bool m_IsAttack;
	public bool m_IsAttackDamage;
	public bool m_IsControllAble;               //行動可能フラグ
	public float m_AttackTimer;                 //攻撃判定用のタイマー
	public Vector3 m_InitPos;
	public Vector3 m_InitRot;
	public Transform m_TargetTrans;
	public float m_HPOffesetY;


	//=========================================================================
	// MonoBehaviour
	//--------------------------------------------------

	private void Awake()
	{
		m_CharacterManagerSCR = GameObject.Find("CharacterManager").GetComponent<CharacterManagerSCR>();
		// The false argument keeps the local position, so the prefab's position becomes relative
		// to the manager.
		gameObject.transform.SetParent(m_CharacterManagerSCR.m_Transform, false);
		m_ObjNetworkSCR = GetComponent<ObjNetworkSCR>();
		m_StatusSCR = GetComponent<StatusSCR>();
		m_Animator = GetComponent<Animator>();
		SEManager.Instance._PlayVoice(0 + Random.Range(0, 1));
	}

	void Start()
	{
		m_Animator.SetBool("Walk", true);
		//HPバー
		GameObject tmpHpBar = Instantiate(m_PrefabCharacterHP);
		tmpHpBar.transform.SetParent(m_CharacterManagerSCR.m_ObjHpGroup.gameObject.transform, false);
		HPBarSCR hpbarScr = tmpHpBar.GetComponent<HPBarSCR>();
		// The HP bar gets this object, the vertical offset and the ownership flag.
		hpbarScr._SettingData(this.gameObject, m_HPOffesetY, m_StatusSCR.m_IsMine);

		//移動
		// Scatter: x from −0.3 to 0.3, y from −0.4 to 0. A side-1 unit faces 180° to walk left.
		transform.Translate(UnityEngine.Random.Range(-300, 301) * 0.001f, UnityEngine.Random.Range(-4, 1) * 0.1f, 0);
		m_InitRot = new Vector3(0, 180 * m_StatusSCR.m_NetworkID, 0);
		transform.localEulerAngles = m_InitRot;
	}

	void Update()
	{
		//死亡判定
		if (m_StatusSCR.m_IsDeath)
		{
			SingletonMonoBehaviour<EffectManagerSCR>.Instance._Death(m_TargetTrans.transform.position);
			Destroy(this.gameObject);
		}
		if (m_CharacterManagerSCR.m_MainSceneManagerSCR != null && m_CharacterManagerSCR.m_MainSceneManagerSCR.m_IsStop)
		{
			m_Animator.SetBool("Attack", false);
			m_Animator.SetBool("Walk", false);
			// Once play is stopped after a WIN, units without control are killed.
			if (m_CharacterManagerSCR.m_MainSceneManagerSCR.m_JudgeManagerSCR.m_Judge == (byte)JudgeManagerSCR.JudgeName.WIN
				&& m_IsControllAble == false)
			{
				m_StatusSCR._Damage(9999999, transform.position);
			}
			return;
		}

		// The attack animation plays slower as attacking_speed grows; a value of 2 gives speed
		// 0.5.
		m_Animator.speed = (m_IsAttack) ? 1.0f / m_StatusSCR.m_UnitStatus.attacking_speed : 1.0f;
		if (m_Animator.GetBool("Attack") != m_IsAttack)
		{
			m_Animator.SetBool("Attack", m_IsAttack);
		}

		Move();


		//攻撃
		if (m_Animator.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
		{
			m_AttackTimer += Time.deltaTime;
			// The timer counts 60-fps frames. For example, m_AttackSpeed 20 with attacking_speed
			// 1.5 fires after 30 frames, or 0.5 s, and m_IsAttackDamage limits this to once per
			// attack cycle.
			if (!m_IsAttackDamage && (m_AttackTimer * 60.0f) > (m_StatusSCR.m_AttackSpeed * m_StatusSCR.m_UnitStatus.attacking_speed))
			{
				// A zero target position is treated as no target.
				if (m_TargetPos != Vector3.zero)
				{
					if (m_IsControllAble)
					{
						_SetIsAttack(true, m_TargetPos);
					}
				}

				m_IsAttackDamage = true;
				m_AttackTimer = 0.0f;
				SEManager.Instance._PlayVoice(2);
			}
		}
		else
		{
			// Leaving the attack state clears the timer and the one-shot flag, and a controlled
			// unit also ends its attack.
			m_AttackTimer = 0.0f;
			m_IsAttackDamage = false;

			if (m_IsAttack && m_IsControllAble)
			{
				_SetIsAttack(false, m_TargetPos);
			}
		}

	}

	//-------------------------------------------------------------
	// めんばー
	//-------------------------------------------------------------
	private void Move()
	{
		if (m_IsControllAble)
		{
			if (m_Animator.GetCurrentAnimatorStateInfo(0).IsTag("Walk"))
			{
				// The step is moving_speed × 0.01 each frame. A yaw over 90 degrees means the unit
				// faces left, and in the Damage state the unit is pushed the opposite way.
				transform.position = (transform.localEulerAngles.y > 90) ?
										transform.position + Vector3.left
										* m_StatusSCR.m_UnitStatus.moving_speed * 0.01f :
									 transform.position + Vector3.right
										* m_StatusSCR.m_UnitStatus.moving_speed * 0.01f;
			}
			else if (m_Animator.GetCurrentAnimatorStateInfo(0).IsTag("Damage"))
			{
				transform.position = (transform.localEulerAngles.y > 90) ?
										transform.position + Vector3.right
										* m_StatusSCR.m_UnitStatus.moving_speed * 0.01f :
									 transform.position + Vector3.left
										* m_StatusSCR.m_UnitStatus.moving_speed * 0.01f;
			}
			// Without a target, an attack in progress ends and the unit turns back to its side's
			// starting facing.
			if (m_TargetObj == null)
			{
				if (m_IsAttack)
				{
					_SetIsAttack(false, m_TargetPos);
				}
				transform.localEulerAngles = m_InitRot;
			}
			else
			{
				// With a target, the unit turns toward whichever side the target is on.
				transform.localEulerAngles = (m_TargetObj.transform.position.x < transform.position.x) ? Vector3.up * 180 : Vector3.zero;
			}
		}

	}

	public void _SetIsAttack(bool flag, Vector3 targetPos)
	{
		// Offline, the values are set directly. Online, ObjNetworkSCR sends the request, and the
		// PunRPC method below applies the same two fields when it is called.
		if (m_CharacterManagerSCR.m_MainSceneManagerSCR.m_PhotonManagerSCR.m_IsOffline)
		{
			m_IsAttack = flag;
			m_TargetPos = targetPos;
		}
		else
		{
			m_ObjNetworkSCR._SendIsAttackRPC_CharacterControllerSCR(flag, targetPos);
		}
	}

	[PunRPC]
	void IsAttackRPC_CharacterControllerSCR(bool flag, Vector3 targetPos)
	{
		m_IsAttack = flag;
		m_TargetPos = targetPos;
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		Debug.LogWarning("OnPhotonSerializeView");
		// The reading side must receive values in the same order they are written: position, then
		// rotation.
		if (stream.isWriting)
		{
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);
		}
		else
		{
			transform.position = (Vector3)stream.ReceiveNext();
			transform.rotation = (Quaternion)stream.ReceiveNext();
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "AOE")
		{
			int tmpDamage = 0;
			// An object named "Weapon" carries its melee component itself; any other AOE object
			// has a shot component on its parent.
			if (other.gameObject.name == "Weapon")
			{
				WeaponNearAOESCR weaponSCR = other.gameObject.GetComponent<WeaponNearAOESCR>();
				// Hits from a weapon on the same side are ignored.
				if (weaponSCR.m_StatusSCR.m_NetworkID == m_StatusSCR.m_NetworkID) return;
				tmpDamage = weaponSCR.m_StatusSCR.m_UnitStatus.damage;
			}
			else
			{
				WeaponShotAOESCR weaponSCR = other.gameObject.transform.parent.GetComponent<WeaponShotAOESCR>();
				if (weaponSCR.m_StatusSCR.m_NetworkID == m_StatusSCR.m_NetworkID) return;
				tmpDamage = weaponSCR.m_StatusSCR.m_UnitStatus.damage;
			}

			// Offline, the full damage applies. Online, only a copy without m_IsControllAble takes
			// real damage, and the copy with control calls _Damage with 0.
			if (m_CharacterManagerSCR.m_MainSceneManagerSCR.m_PhotonManagerSCR.m_IsOffline)
			{
				m_StatusSCR._Damage(tmpDamage, transform.position);
			}
			else if (!m_IsControllAble)
			{
				m_StatusSCR._Damage(tmpDamage, transform.position);
			}
			else
			{
				m_StatusSCR._Damage(0, transform.position);
			}
		}
	}

}
