/*
 * Runs the computer opponent on side 1 of a battle: it builds a deck, earns energy over time and
 * spends it to spawn enemy units at a tower. Start seeds the energy and the first spawn delay,
 * then fills the deck in one of two ways. In the "_CPU" scene the deck comes from the
 * battle_cpu_match request. In any other scene it mirrors the player's own deck. Update then runs
 * a random spawn timer and an energy clock tied to DateTime.Now, and both speed up during the last
 * spurt. Each spawn picks a random affordable entry from m_UnitStatusCPUList, pays its cost and
 * copies its stats onto the new unit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;
using System;

public class CPUManagerSCR : MonoBehaviour
{
	//行動情報
	public CPUStatus m_CPUStatus;

	//処理用
	public System.DateTime m_OldTime;
	public MainSceneManagerSCR m_MainSceneManagerSCR;
	public ShowEnergySCR m_ShowEnergySCR;
	public Transform m_CreateTargetTrans;
	public UserHeaderDataSCR m_UserHeaderDataSCR;
	public List<UnitManagerSCR.UnitStatus> m_UnitStatusCPUList = new List<UnitManagerSCR.UnitStatus>();
	public int m_PlayerCount;
	public int m_Energy;
	public int m_EnergyMax;
	public bool m_IsCreateTower;
	public byte m_NetworkID;
	public float m_Timer;
	public float m_CreateTime;
	/// <summary>
	/// Upper bound of the random spawn delay. It stays 15 s until the last spurt lowers it.
	/// </summary>
	public float m_CreateTimeMax = 15.0f;
	public string m_CreateCharacterName;

	public int[] m_UserRate = new int[2];
	public int[] m_UserLevel = new int[2];
	public string[] m_EnemyUnitIDList = new string[5];
	public string[] m_UserCodes = new string[2];
	public string[] m_UserName = new string[2];
	/// <summary>
	/// Per-level growth factor for hp and damage, indexed by rarity, so only rarities 0 to 2 have
	/// an entry.
	/// </summary>
	public float[] m_LevelGrow = new float[] { 1.1f, 1.12f, 1.15f };

	[System.Serializable]
	public class CPUStatus : ISerializationCallbackReceiver
	{
		public string user_code;
		public string userName;
		public int userLevel;
		public int rate;
		public string country;
		public List<int> unitID = new List<int>();
		public List<int> unitLevel = new List<int>();

		public void OnBeforeSerialize()
		{
		}

		public void OnAfterDeserialize()
		{
		}
	}


	//=================================================================================================
	// MonoBehaviour
	//-------------------------------------------------------------------------------------------------

	private void Awake()
	{
		m_ShowEnergySCR = GameObject.Find("ShowEnergy").GetComponent<ShowEnergySCR>();
		m_UserHeaderDataSCR = GameObject.Find("UserHeaderData").GetComponent<UserHeaderDataSCR>();
		m_MainSceneManagerSCR = GameObject.Find("MainSceneManager").GetComponent<MainSceneManagerSCR>();
	}

	void Start()
	{
		Debug.Log("StartCPU");
		m_NetworkID = 1;
		// Two integer rolls, each from 1 to 6 because the upper bound is exclusive, so the
		// starting energy ranges from 2 to 12.
		m_Energy = UnityEngine.Random.Range(1, 7) + UnityEngine.Random.Range(1, 7);
		m_EnergyMax = UserStatusSCR.Instance.m_EnergyMax;
		m_OldTime = DateTime.MinValue;
		ResetTime();

		if (SceneManager.GetActiveScene().name == "_CPU")
		{
			// The deck arrives only when the download coroutine finishes; until then the unit list
			// is empty and CreateUnit returns false.
			_DownLoad();
		}
		else
		{
			SetUnitStatus();
		}
	}

	void Update()
	{
		if (m_MainSceneManagerSCR.m_IsStop) return;
		
		// The spawn point is taken from "Tower1" the first time that object exists, and CreateUnit
		// spawns at its position.
		if (GameObject.Find("Tower1") && m_CreateTargetTrans == null)
		{
			m_CreateTargetTrans = GameObject.Find("Tower1").transform;
		}


		//出現処理
		m_Timer += Time.deltaTime;
		if (m_Timer > m_CreateTime)
		{
			// A new delay is rolled before each attempt. The timer is cleared only when a unit
			// actually spawns, so a failed attempt is retried on a later frame once the timer
			// passes the newly rolled delay.
			ResetTime();
			if (CreateUnit())
			{
				m_Timer = 0.0f;
			}
		}

		// The C key forces a spawn attempt at once, outside the timer.
		if (Input.GetKeyDown(KeyCode.C))
		{
			if (CreateUnit())
			{
				m_Timer = 0.0f;
			}
		}


		//エナジー增加処理
		if (m_OldTime == DateTime.MinValue)
		{
			// The energy clock starts from the main scene's start time on the first frame rather
			// than from when this component started.
			m_OldTime = m_MainSceneManagerSCR.m_StartTime;
		}
		// TimeSpan.Seconds is a component field, not a total: it stays within 0–59.
		TimeSpan ts = DateTime.Now - m_OldTime;

		// During the last spurt, a tick fires once 500 ms have passed and adds 2 energy a second of
		// the gap. The spawn delay cap also shrinks to 5 s.
		if (m_MainSceneManagerSCR.m_IsLastSpurt && ts.TotalMilliseconds >= 500)
		{
			m_CreateTimeMax = 5.0f;
			m_OldTime = DateTime.Now;
			// The cast binds to TotalMilliseconds before the integer math, so 750 ms gives 750 * 2
			// / 1000 = 1 energy and the remainder is dropped.
			m_Energy += (int)ts.TotalMilliseconds * 2 / 1000;
		}
		else if (ts.Seconds >= 1)
		{
			m_OldTime = DateTime.Now;
			m_Energy += ts.Seconds;
		}

		// Energy is capped at the player's maximum after every gain.
		if (m_Energy > m_EnergyMax)
		{
			m_Energy = m_EnergyMax;
		}

	}


	//================================================================================================
	// 関数
	//------------------------------------------------------------------------------------------------

	private void ResetTime()
	{
		// Float Range includes both ends, so delays span 3 to 15 s normally and 3 to 5 s in the
		// last spurt.
		m_CreateTime = UnityEngine.Random.Range(3.0f, m_CreateTimeMax);
	}

	private bool CreateUnit()
	{
		// An empty deck returns before Random.Range, which would otherwise get an empty range.
		if (m_UnitStatusCPUList.Count == 0) return false;

		// Integer Range excludes the upper bound, so this picks an index from 0 to Count − 1.
		int range = UnityEngine.Random.Range(0, m_UnitStatusCPUList.Count);

		bool energyFlag = false;
		// Cost is paid only when the whole amount is affordable. Otherwise nothing spawns and the
		// energy stays unchanged.
		if (m_Energy >= m_UnitStatusCPUList[range].cost)
		{
			energyFlag = true;
			m_Energy -= m_UnitStatusCPUList[range].cost;
		}
		if (!energyFlag) return false;


		// The prefab is loaded from Resources by unit id, so id 3 loads
		// "Prefabs/Character/Alpaca3".
		string path = "Prefabs/Character/Alpaca" + m_UnitStatusCPUList[range].id;

		GameObject charaObj = (GameObject)Instantiate(Resources.Load(path),
													  m_CreateTargetTrans.position, Quaternion.identity);
		charaObj.gameObject.name = "Alpaca" + m_UnitStatusCPUList[range].id;

		if (charaObj != null)
		{
			StatusSCR statusScr = charaObj.GetComponent<StatusSCR>();
			// The unit is marked as not owned by this client and as side 1, which
			// CharacterControllerSCR uses for facing and for friend-or-foe checks.
			statusScr.m_IsMine = false;
			statusScr.m_NetworkID = 1;
			statusScr.m_UnitStatus.attacking_speed = m_UnitStatusCPUList[range].attacking_speed; //攻撃速度
			statusScr.m_UnitStatus.attack_range = m_UnitStatusCPUList[range].attack_range; //攻撃範囲
			statusScr.m_UnitStatus.attack_range_type = m_UnitStatusCPUList[range].attack_range_type; //範囲タイプ
			statusScr.m_UnitStatus.attack_target = m_UnitStatusCPUList[range].attack_target; //攻撃ターゲット
			statusScr.m_UnitStatus.attack_type = m_UnitStatusCPUList[range].attack_type; //攻撃タイプ
			statusScr.m_UnitStatus.cool_time = m_UnitStatusCPUList[range].cool_time; //クールタイム
			statusScr.m_UnitStatus.cost = m_UnitStatusCPUList[range].cost; //コスト
			statusScr.m_UnitStatus.count = m_UnitStatusCPUList[range].count; //生成数
			statusScr.m_UnitStatus.damage = m_UnitStatusCPUList[range].damage; //ダメージ
			statusScr.m_UnitStatus.firing_range = m_UnitStatusCPUList[range].firing_range; //射程
			statusScr.m_UnitStatus.hp = m_UnitStatusCPUList[range].hp; // HP
			statusScr.m_UnitStatus.id = m_UnitStatusCPUList[range].id; //ID
			statusScr.m_UnitStatus.moving_speed = m_UnitStatusCPUList[range].moving_speed; //移動速度
			statusScr.m_UnitStatus.name = m_UnitStatusCPUList[range].name; //名前
			statusScr.m_UnitStatus.rarity = m_UnitStatusCPUList[range].rarity; //レアリティ
			statusScr.m_UnitStatus.unlock_arena_level = m_UnitStatusCPUList[range].unlock_arena_level; //使用できるようになる高度

			//行動開始
			CharacterControllerSCR charaController = charaObj.GetComponent<CharacterControllerSCR>();
			// Units stay idle until this flag is set; CharacterControllerSCR's Move and attack
			// handling check it.
			charaController.m_IsControllAble = true;

		}

		return true;
	}

	private void SetUnitStatus()
	{
		Debug.Log("SetUnitStatus");
		// For each deck entry, every owned unit whose id matches the entry's string is added. A
		// deck entry with no match adds nothing.
		for (int j = 0; j < DeckManagerSCR.Instance.m_EntryUnitID.Length; j++)
		{
			for (int i = 0; i < UsersUnitStatus_NowSCR.Instance.m_UnitStatusNowList.Count; i++)
			{
				if (DeckManagerSCR.Instance.m_EntryUnitID[j] == UsersUnitStatus_NowSCR.Instance.m_UnitStatusNowList[i].id.ToString())
				{
					m_UnitStatusCPUList.Add(UsersUnitStatus_NowSCR.Instance.m_UnitStatusNowList[i]);
				}
			}
		}

		//UserHeaderSet
		m_UserHeaderDataSCR._SetHeaderData(1,
										 UserStatusSCR.Instance.m_UserStatusData.name + "CPU",
										 UserStatusSCR.Instance.m_UserStatusData.rate,
										 UserStatusSCR.Instance.m_UserStatusData.level,
										 UserStatusSCR.Instance.m_UserStatusData.country);

		// Profile values are copied from the player. Only the header gets the "CPU" suffix.
		m_CPUStatus.user_code = UserStatusSCR.Instance.m_UserStatusData.user_code;
		m_CPUStatus.userName = UserStatusSCR.Instance.m_UserStatusData.name;
		m_CPUStatus.rate = UserStatusSCR.Instance.m_UserStatusData.rate;
		m_CPUStatus.userLevel = UserStatusSCR.Instance.m_UserStatusData.level;
		m_CPUStatus.country = UserStatusSCR.Instance.m_UserStatusData.country;

		// Both lists are cleared before refilling. unitLevel stays empty on this path.
		m_CPUStatus.unitID.Clear();
		m_CPUStatus.unitLevel.Clear();

		for (int i = 0; i < DeckManagerSCR.Instance.m_EntryUnitID.Length; i++)
		{
			// Deck ids are stored as strings; int.Parse throws if one is not a number.
			m_CPUStatus.unitID.Add(int.Parse(DeckManagerSCR.Instance.m_EntryUnitID[i]));


		}
	}


	//--------------------------------
	// APIResponse
	//--------------------------------

	private void _DownLoad()
	{
		StartCoroutine(download());

	}

	/// <summary>
	/// Requests a CPU opponent for side 1. On an HTTP error or an empty body, the reply is replaced
	/// by an error status, which the check below turns into the error message and a reload.
	/// </summary>
	private IEnumerator download()
	{
		// Requests an opponent for side 1, passing the current session as a query parameter.
		string url = APIManagerSCR.Instance.m_DomainName + "battle_cpu_match/"
					+ 1 + "/?session="
					+ UserStatusSCR.Instance.m_Session;
		string res = string.Empty;

		WWW www = new WWW(url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text))
		{
			res = "{\"status\":\"error\"}";
		}
		else
		{
			res = www.text;
		}
		// The logged URL masks the session value.
		Debug.Log(APIManagerSCR.Instance.m_DomainName + "battle_cpu_match/" + 1 + "/?session=***");
		Debug.Log("DownLoad CPUData ==============================\n" + res);
		var json = new JSONObject(res);

		//Error
		if (json.GetField("status").str == "error")
		{
			ErrorMessageManagerSCR.Instance._ErrorMessage("対戦相手が見つかりませんでした。。。", Color.red);

			// After an error the scene reloads and the BGM stops, and the coroutine ends with no
			// units loaded.
			SceneManager.LoadSceneAsync("_Reload");
			BgmManager.Instance.Stop();
			yield break;
		}

		JSONObject jsonData = json.GetField("data");
		m_CPUStatus.user_code = jsonData.GetField("user_code").str;
		m_CPUStatus.userName = Regex.Unescape(jsonData.GetField("name").str);
		// Rate and level arrive as JSON strings, so they are parsed with int.Parse.
		m_CPUStatus.rate = int.Parse(jsonData.GetField("rate").str);
		m_CPUStatus.userLevel = int.Parse(jsonData.GetField("level").str);
		m_CPUStatus.country = jsonData.GetField("country").str;

		m_CPUStatus.unitID.Clear();
		m_CPUStatus.unitLevel.Clear();
		JSONObject jsonUnits = jsonData.GetField("units");
		// Each entry of the "units" array supplies a unit_id and a unit_level, which are stored at
		// the same index.
		for (int i = 0; i < jsonUnits.Count; i++)
		{
			m_CPUStatus.unitID.Add(int.Parse(jsonUnits[i].GetField("unit_id").str));
			m_CPUStatus.unitLevel.Add(int.Parse(jsonUnits[i].GetField("unit_level").str));
		}


		//Data作成
		m_UnitStatusCPUList.Clear();
		for (int i = 0; i < m_CPUStatus.unitID.Count; i++)
		{
			UnitManagerSCR.UnitStatus tmpUnitStatus = new UnitManagerSCR.UnitStatus();
			UnitManagerSCR.UnitStatus masterUnitStatus;
			// The master list is indexed by id − 1, so id 1 maps to element 0. This needs the
			// master list to be ordered by id starting at 1.
			masterUnitStatus = UnitManagerSCR.Instance.m_UnitStatusList[m_CPUStatus.unitID[i] - 1];
			tmpUnitStatus.id = masterUnitStatus.id;
			tmpUnitStatus.name = masterUnitStatus.name;
			tmpUnitStatus.unlock_arena_level = masterUnitStatus.unlock_arena_level;
			tmpUnitStatus.rarity = masterUnitStatus.rarity;
			tmpUnitStatus.cost = masterUnitStatus.cost;
			tmpUnitStatus.hp = masterUnitStatus.hp;
			tmpUnitStatus.damage = masterUnitStatus.damage;
			// Growth is applied level − 1 times with CeilToInt after each step. For example, hp
			// 100 at rarity 1 (×1.12) and level 3 becomes 112, then ceil(125.44) = 126. Level 1 or
			// lower applies no growth.
			for (int j = 1; j < m_CPUStatus.unitLevel[i]; j++)
			{
				tmpUnitStatus.hp = Mathf.CeilToInt(tmpUnitStatus.hp * m_LevelGrow[tmpUnitStatus.rarity]);
				tmpUnitStatus.damage = Mathf.CeilToInt(tmpUnitStatus.damage * m_LevelGrow[tmpUnitStatus.rarity]);
			}
			tmpUnitStatus.attacking_speed = masterUnitStatus.attacking_speed;
			tmpUnitStatus.attack_type = masterUnitStatus.attack_type;
			tmpUnitStatus.attack_target = masterUnitStatus.attack_target;
			tmpUnitStatus.attack_range_type = masterUnitStatus.attack_range_type;
			tmpUnitStatus.attack_range = masterUnitStatus.attack_range;
			tmpUnitStatus.moving_speed = masterUnitStatus.moving_speed;
			tmpUnitStatus.firing_range = masterUnitStatus.firing_range;
			tmpUnitStatus.cool_time = masterUnitStatus.cool_time;
			tmpUnitStatus.count = masterUnitStatus.count;

			m_UnitStatusCPUList.Add(tmpUnitStatus);
		}


		//UserHeaderSet
		m_UserHeaderDataSCR._SetHeaderData(1,
										 m_CPUStatus.userName,
										 m_CPUStatus.rate,
										 m_CPUStatus.userLevel,
										 m_CPUStatus.country);

		// unitID is padded with zeros to 5 entries, for example 3 units plus two zeros. The
		// padding is added after the unit list is built, so no unit is created for these zeros.
		for (int i = m_CPUStatus.unitID.Count; i < 5; i++)
		{
			m_CPUStatus.unitID.Add(0);
		}
	}
}
