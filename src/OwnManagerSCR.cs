/*
 * Runs a computer opponent on network ID 1. Start rolls its opening energy and reads its energy
 * cap. It then fills m_UnitStatusCPUList from the current user's unit list, keeping the units
 * whose IDs are in the deck entries, and labels header slot 1 with the user's name plus "CPU".
 * Each unpaused frame, Update waits a random whole number of seconds, then tries to spawn a random
 * unit from that list at Tower1 if the energy covers its cost. Energy refills from wall-clock time
 * elapsed since the match start. The download coroutine, started by _DownLoad, replaces the list
 * with server-supplied units scaled by their level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

// 自分側の制御
public class OwnManagerSCR : MonoBehaviour {
    // クラス
    // CPUデータ
    [Serializable]
    public class CPUStatus : ISerializationCallbackReceiver {
        /// <summary>
        /// Filled by download from the response's "data" object; the numeric fields arrive as
        /// strings and are parsed.
        /// </summary>
        public string user_code;
        public string userName;
        public int userLevel;
        public int rate;
        public string country;
        // ユニットのデータ格納
        public List<int> unitID = new List<int>();  // ユニットのID格納用
        /// <summary>
        /// Parallel to unitID by index; download pads unitID to five entries with zeros but leaves
        /// this list at the server's length.
        /// </summary>
        public List<int> unitLevel = new List<int>(); // ユニットのレベル格納用

        public void OnBeforeSerialize() {
        }
        public void OnAfterDeserialize() {
        }
    }

    /* 変数 */
    // インスペクタ
    // クラス
    // CPUデータ
    public CPUStatus m_CPUStatus;
    /// <summary>
    /// Indexed by a unit's rarity (0, 1 or 2), and applied once per level above 1 in download; for
    /// example, hp 10 at rarity 2 and level 2 becomes CeilToInt(10 * 1.15) = 12.
    /// </summary>
    public float[] m_LevelGrow = new float[3] {
        1.1f, // コモン
        1.12f, // レア
        1.15f // Very Rare
    };
    // 時刻
    public System.DateTime m_OldTime;
    // マネージャ
    public MainSceneManagerSCR m_MainSceneManagerSCR;
    // クラス
    public ShowEnergySCR m_ShowEnergySCR;
    /// <summary>
    /// Found by name in Update once Tower1 exists; CreateUnit spawns every unit at its position.
    /// </summary>
    public Transform m_CreateTargetTrans;
    public UserHeaderDataSCR m_UserHeaderDataSCR;
    // クラス内クラス
    public List<UnitManagerSCR.UnitStatus> m_UnitStatusCPUList = new List<UnitManagerSCR.UnitStatus>();
    // int
    public int m_PlayerCount;                   // プレイヤーの人数
    public int m_Energy;                        // エナジーの値
    public int m_EnergyMax;                     // エナジー最大値
    public int[] m_UserRate = new int[2];       // ユーザーのレート
    public int[] m_UserLevel = new int[2];      // ユーザーのレベル
    public string[] m_EnemyUnitIDList = new string[5];// 選んだユニットを格納
    public string[] m_UserCodes = new string[2];// ユーザーコード
    public string[] m_UserName = new string[2]; // ユーザー名
    // bool
    public bool m_IsCreateTower;                //タワーが作成されたかどうか
    // byte
    public byte m_NetworkID;                    // ネットワークID
    // float
    public float m_Timer;
    /// <summary>
    /// Seconds to wait before the next spawn attempt, rerolled by ResetTime.
    /// </summary>
    public float m_CreateTime;                  // 作成されるまでの時間
    // string
    public string m_CreateCharacterName;        // 生成されるキャラクター名
    
    /// <summary>
    /// Scene objects are looked up by name here so that Start and Update can use them.
    /// </summary>
    void Awake() {
        m_ShowEnergySCR = GameObject.Find("ShowEnergy").GetComponent<ShowEnergySCR>();
        m_UserHeaderDataSCR = GameObject.Find("UserHeaderData").GetComponent<UserHeaderDataSCR>();
        m_MainSceneManagerSCR = GameObject.Find("MainSceneManager").GetComponent<MainSceneManagerSCR>();
    }

    // Use this for initialization
    void Start() {
        // Matches the m_NetworkID that CreateUnit stamps on each spawned unit.
        m_NetworkID = 1;
        // Integer Random.Range excludes its upper bound, so each roll is 1 to 6 and the sum is 2
        // to 12.
        m_Energy = UnityEngine.Random.Range(1, 7) + UnityEngine.Random.Range(1, 7);
        // エナジー最大値セーブ
        m_EnergyMax = SingletonMonoBehaviour<UserStatusSCR>.Instance.m_EnergyMax;
        // 時刻
        m_OldTime = System.DateTime.MinValue;
        // 初期値
        ResetTime();
        // Reads the deck and unit-list singletons, so they must already hold their data when Start
        // runs.
        SetUnitStatus();
    }

    // Update is called once per frame
    void Update() {
        // While the scene manager is stopped, neither spawning nor energy gain happens.
        if (m_MainSceneManagerSCR.m_IsStop) { return; }
        // The Find runs every frame until Tower1 exists, then the cached transform stops the
        // search.
        if (GameObject.Find("Tower1") && m_CreateTargetTrans == null) {
            m_CreateTargetTrans = GameObject.Find("Tower1").transform;
        }
        // The timer is reset only after a successful spawn, and a new interval is rolled before
        // every attempt. If the spawn fails, a timer already above the new interval tries again
        // next frame; once the timer passes 14 it tries every frame until the energy suffices.
        m_Timer += Time.deltaTime;
        if (m_Timer > m_CreateTime) {
            ResetTime();
            if (CreateUnit()) { m_Timer = 0; }
        }
        // テスト用のキー
        if (Input.GetKeyDown(KeyCode.C) && CreateUnit()) { m_Timer = 0; }

        // エナジーの徐々に加算
        if (m_OldTime == System.DateTime.MinValue) { m_OldTime = m_MainSceneManagerSCR.m_StartTime; }
        // Time elapsed since the last energy credit, measured against the system clock rather than
        // frame time.
        System.TimeSpan newTime = System.DateTime.Now - m_OldTime;
        // In the last spurt a gap of 500 ms or more adds 2 energy a second of it; otherwise whole
        // seconds add 1 each (TimeSpan.Seconds is only the 0 to 59 part).
        if (m_MainSceneManagerSCR.m_IsLastSpurt && newTime.TotalMilliseconds >= 500) {
            m_OldTime = System.DateTime.Now;
            // Example: a 750 ms gap gives (750 * 2) / 1000 = 1 energy; the remainder is lost
            // because m_OldTime jumps to now.
            m_Energy += ((int)newTime.TotalMilliseconds * 2) / 1000;
        } else if (newTime.Seconds >= 1) {
            m_OldTime = System.DateTime.Now;
            // Example: a gap of 1.9 s adds 1, and the 0.9 s left over is discarded.
            m_Energy += newTime.Seconds;
        }
        // Energy is capped only here, after any gain or spawn in the frame.
        if (m_Energy > m_EnergyMax) { m_Energy = m_EnergyMax; }
    }
    // リセットタイム
    void ResetTime() {
        // The integer overload gives whole seconds from 3 to 14.
        m_CreateTime = UnityEngine.Random.Range(3, 15);
    }

    // キャラクター作成
    bool CreateUnit() {
        int createListNum = UnityEngine.Random.Range(0, m_UnitStatusCPUList.Count);    // 作るユニットを決めるランダム
        bool energyFlag = false;
        // Energy is deducted only when the chosen unit is affordable; otherwise nothing changes
        // and false is returned.
        if (m_Energy >= m_UnitStatusCPUList[createListNum].cost) {
            energyFlag = true;
            m_Energy -= m_UnitStatusCPUList[createListNum].cost;
        }
        if (!energyFlag) { return false; }

        // The prefab path is built from the unit id; for example, id 3 loads
        // "Prefabs/Character/Alpaca3" from Resources.
        string path = "Prefabs/Character/Alpaca" + m_UnitStatusCPUList[createListNum].id.ToString();
        GameObject obj = (GameObject)Instantiate(Resources.Load(path), m_CreateTargetTrans.position, Quaternion.identity);
        obj.gameObject.name = "Alpaca" + m_UnitStatusCPUList[createListNum].id.ToString();
        if (obj != null) {
            StatusSCR statusSCR = obj.GetComponent<StatusSCR>();
            // Marks the unit as not the local player's and as belonging to network ID 1, the CPU
            // side.
            statusSCR.m_IsMine = false;
            statusSCR.m_NetworkID = 1;
            // Copies each stat field from the chosen list entry into the spawned unit's StatusSCR.
            statusSCR.m_UnitStatus.attacking_speed = m_UnitStatusCPUList[createListNum].attacking_speed;
            statusSCR.m_UnitStatus.attack_range = m_UnitStatusCPUList[createListNum].attack_range;
            statusSCR.m_UnitStatus.attack_range_type = m_UnitStatusCPUList[createListNum].attack_range_type;
            statusSCR.m_UnitStatus.attack_target = m_UnitStatusCPUList[createListNum].attack_target;
            statusSCR.m_UnitStatus.attack_type = m_UnitStatusCPUList[createListNum].attack_type;
            statusSCR.m_UnitStatus.cool_time = m_UnitStatusCPUList[createListNum].cool_time;
            statusSCR.m_UnitStatus.cost = m_UnitStatusCPUList[createListNum].cost;
            statusSCR.m_UnitStatus.count = m_UnitStatusCPUList[createListNum].count;
            statusSCR.m_UnitStatus.damage = m_UnitStatusCPUList[createListNum].damage;
            statusSCR.m_UnitStatus.firing_range = m_UnitStatusCPUList[createListNum].firing_range;
            statusSCR.m_UnitStatus.hp = m_UnitStatusCPUList[createListNum].hp;
            statusSCR.m_UnitStatus.id = m_UnitStatusCPUList[createListNum].id;
            statusSCR.m_UnitStatus.moving_speed = m_UnitStatusCPUList[createListNum].moving_speed;
            statusSCR.m_UnitStatus.name = m_UnitStatusCPUList[createListNum].name;
            statusSCR.m_UnitStatus.rarity = m_UnitStatusCPUList[createListNum].rarity;
            statusSCR.m_UnitStatus.unlock_arena_level = m_UnitStatusCPUList[createListNum].unlock_arena_level;
            CharacterControllerSCR characterControllerSCR = obj.GetComponent<CharacterControllerSCR>();
            characterControllerSCR.m_IsControllAble = true;
        }
        // True tells Update that energy was spent, so it resets the spawn timer.
        return true;
    }

    // ゲースーバトルユニットステータスセーブ
    void SetUnitStatus() {
        // 選んだユニットを取得してセーブ
        for (int i = 0; i < SingletonMonoBehaviour<DeckManagerSCR>.Instance.m_EntryUnitID.Length; i++) {
            // For each deck entry, scans the whole current unit list and compares ids as strings.
            // The list follows deck order; an entry with no match adds nothing, and a repeated
            // entry is added once per repeat.
            for (int j = 0; j < SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_UnitStatusNowList.Count; j++) {
                string entryUnitID = SingletonMonoBehaviour<DeckManagerSCR>.Instance.m_EntryUnitID[i];
                if (entryUnitID == SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_UnitStatusNowList[j].id.ToString()) {
                    m_UnitStatusCPUList.Add(SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_UnitStatusNowList[j]);
                }
            }
        }
        // ヘッダーDATA
        m_UserHeaderDataSCR._SetHeaderData(1, SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.name + "CPU",
            SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.rate,
            SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.level,
            SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.country);
    }

    /* DownLoad */
    void _DownLoad() {
        StartCoroutine(download());
    }
    /* DownLoad */
    IEnumerator download() {
        // The request URL is the API domain plus the CPU-match path, with the session as a query
        // parameter.
        string url = SingletonMonoBehaviour<APIManagerSCR>.Instance.m_DomainName + "battle_cpu_match/1/?session=" + SingletonMonoBehaviour<UserStatusSCR>.Instance.m_Session;
        string res = string.Empty;  // リザルト

        WWW www = new WWW(url);
        yield return www;
        // A transport error or an empty body both collapse into the literal "error".
        if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text)) {
            res = "error";
        } else {
            res = www.text;
        }
        Debug.Log(url);
        Debug.Log("DownLoad CPUData ==============================\n" + res);
        // A failed request leaves res as "error", which has no data field: the coroutine stops and
        // the deck mirrored in Start stays.
        JSONObject json = new JSONObject(res);
        /////////////////////////////////////////
        JSONObject jsonData = json.GetField("data");
        if (jsonData == null) { yield break; }
        m_CPUStatus.user_code = jsonData.GetField("user_code").str;
        m_CPUStatus.userName = Regex.Unescape(jsonData.GetField("name").str);
        m_CPUStatus.rate = int.Parse(jsonData.GetField("rate").str);
        m_CPUStatus.userLevel = int.Parse(jsonData.GetField("level").str);
        m_CPUStatus.country = jsonData.GetField("country").str;
        // Both lists are cleared so that a second download does not append to the first.
        m_CPUStatus.unitID.Clear();
        m_CPUStatus.unitLevel.Clear();
        // UnitsのレベルとID
        JSONObject jsonUnits = jsonData.GetField("units");
        for (int i = 0; i < jsonUnits.Count; i++) {
            m_CPUStatus.unitID.Add(int.Parse(jsonUnits[i].GetField("unit_id").str));
            m_CPUStatus.unitLevel.Add(int.Parse(jsonUnits[i].GetField("unit_level").str));
        }
        // リストにUnitデータをセーブ
        m_UnitStatusCPUList.Clear();
        for (int i = 0; i < m_CPUStatus.unitID.Count; i++) {
            UnitManagerSCR.UnitStatus tmpUnitStatus = new UnitManagerSCR.UnitStatus();
            // The master table is indexed by id minus one, so unit id 1 reads index 0.
            UnitManagerSCR.UnitStatus masterUnitStatus = SingletonMonoBehaviour<UnitManagerSCR>.Instance.m_UnitStatusList[m_CPUStatus.unitID[i] - 1];
            tmpUnitStatus.id = masterUnitStatus.id;
            tmpUnitStatus.name = masterUnitStatus.name;
            tmpUnitStatus.unlock_arena_level = masterUnitStatus.unlock_arena_level;
            tmpUnitStatus.rarity = masterUnitStatus.rarity;
            tmpUnitStatus.cost = masterUnitStatus.cost;
            tmpUnitStatus.hp = masterUnitStatus.hp;
            tmpUnitStatus.damage = masterUnitStatus.damage;
            // レアリティに対応してレベル分増減
            for (int j = 1; j < m_CPUStatus.unitLevel[i]; j++)
            {
                // Each step rounds up before the next; for example, at rarity 0, hp 50 goes to 55
                // at level 2 after one step.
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
            // A new UnitStatus is built for each unit, so the master table entries are not
            // modified.
            m_UnitStatusCPUList.Add(tmpUnitStatus);
        }
        // 敵のステータス表示
        m_UserHeaderDataSCR._SetHeaderData(1, m_CPUStatus.userName, m_CPUStatus.rate, m_CPUStatus.userLevel, m_CPUStatus.country);
        // Pads unitID to five entries with 0; a longer list is left as is.
        for (int i = m_CPUStatus.unitID.Count; i < 5; i++) { m_CPUStatus.unitID.Add(0); }
    }
}
