/*
 * Holds per-match player data and runs the local energy meter. Each unpaused frame it credits
 * energy for the time since the last credit, clamps it to the maximum and passes both values to
 * the energy display. The clock starts from the main scene manager's start time the first time
 * Update runs. Credit comes faster during the last spurt. The per-player arrays have room for two
 * players.
 */
using UnityEngine;

public class PlayerManagerSCR2 : MonoBehaviour {
	public int					m_PlayerCount;										//プレイヤーの数
	public string[] 			m_UserCodes = new string[2];						//ユーザーコードを配列で格納
	public string[] 			m_UserName = new string[2];							//練度, ユーザーネーム
	public int[]				m_UserRate = new int[2];
	public int[] 				m_UserLevel = new int[2];
	public MainSceneManagerSCR	m_MainSceneManagerSCR;
	public ShowEnergySCR		m_ShowEnergySCR;									//エナジー
	public string				m_CreateCharacterName;								//キャラクターネーム[生成する際に使う]
	public Vector3				m_UnitCreatePos;									//キャラクターポジション[生成する際に使う]
	public Vector3				m_UnitCreateRot;									//キャラクター回転[生成する際に使う]
	public string[] 			m_EnemyUnitIDList = new string[5];
	public int					m_Energy;
	public int					m_EnergyMax;
	public System.DateTime		m_OldTime;
	public byte					m_NetworkID;
	public float				m_Timer;
	public UserHeaderDataSCR	m_UserHeaderDataSCR;

	void Awake(){
		this.m_NetworkID			= 99;
		this.m_MainSceneManagerSCR	= GameObject.Find("MainSceneManager").GetComponent<MainSceneManagerSCR>();
		this.m_ShowEnergySCR		= GameObject.Find("ShowEnergy").GetComponent<ShowEnergySCR>();
		this.m_EnergyMax			= SingletonMonoBehaviour<UserStatusSCR>.Instance.m_EnergyMax;
		// int Random.Range excludes its upper bound, so each term is 1 to 6 and the starting
		// energy is 2 to 12.
		this.m_Energy				= Random.Range(1, 7) + Random.Range(1, 7);
		m_UserHeaderDataSCR			= GameObject.Find("UserHeaderData").GetComponent<UserHeaderDataSCR>();
		// MinValue marks the clock as not started; Update replaces it with the match start time.
		this.m_OldTime				= System.DateTime.MinValue;
	}

	void Update(){
		if(m_MainSceneManagerSCR.m_IsStop){
			return;
		}

		if(this.m_OldTime == System.DateTime.MinValue){
			Debug.Log(m_OldTime);
			this.m_OldTime	= this.m_MainSceneManagerSCR.m_StartTime;
		}
		System.TimeSpan nSaveTime	= System.DateTime.Now - this.m_OldTime;

		if(m_MainSceneManagerSCR.m_IsLastSpurt){
			if(nSaveTime.TotalMilliseconds >= 500){
				this.m_OldTime = System.DateTime.Now;
				// The cast applies before the multiply. 750 ms gives 750*2/1000 = 1, and the
				// remaining time is dropped because m_OldTime was just reset.
				this.m_Energy += (int)nSaveTime.TotalMilliseconds * 2 / 1000;
			}
		}
		else{
			// Seconds is the seconds component, not the total. 1.8 s credits 1, and the 0.8 s
			// remainder is discarded.
			if(nSaveTime.Seconds >= 1){
				this.m_OldTime = System.DateTime.Now;
				this.m_Energy += nSaveTime.Seconds;
			}
		}

		if(this.m_Energy > this.m_EnergyMax){
			this.m_Energy = this.m_EnergyMax;
		}
		m_ShowEnergySCR._SetShowEnergy(this.m_Energy, this.m_EnergyMax);
	}

	public void _SetCreateCharacterName(string characterName){
		m_CreateCharacterName = characterName;
	}
}
