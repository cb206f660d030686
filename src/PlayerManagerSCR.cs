/*
 * Tracks the local player's energy on network ID 99. Energy starts at 2 to 12 and gains 1 a
 * second, or 1 every half second during the last spurt. It is capped and sent to ShowEnergySCR
 * every unpaused frame. _CreatePlayer fills header slot 0 when offline or spawns the networked
 * Player prefab when online; _CreateTower and _SetCreateCharacterName only record state.
 */
using UnityEngine;
/* 自分のマネージャ */
public class PlayerManagerSCR : MonoBehaviour {
    /* 変数 */
    // インスペクタ
    // クラス
    public ShowEnergySCR m_ShowEnergySCR;  // エネルギー
    public UserHeaderDataSCR m_UserHeaderDataSCR;
    // int
    public int m_PlayerCount;       // プレイヤーの人数
    public int m_Energy;            // エナジーの値
    public int m_EnergyMax;         // エーナジー最大値
    public int[] m_UserRate = new int[2];  // ユーザーのレート
    public int[] m_UserLevel = new int[2]; // ユーザーのレベル
    public int[] m_UserArenaLevel = new int[2]; // アリーナレベル
    public string[] m_UserCountry = new string[2];    // 国
    public string[] m_EnemyUnitIDList = new string[5];// 選んだユニットを格納
    public string[] m_UserCodes = new string[2];// ユーザーコード
    public string[] m_UserName = new string[2]; // ユーザー名
    // bool
    public bool m_IsCreateTower; 
    // float
    public float m_EnergyTimer;
    // byte
    public byte m_NetworkID;        // ネットワークID
    // マネージャ
    public MainSceneManagerSCR m_MainSceneManagerSCR;
    // string
    public string m_CreateCharacterName;    // 生成されるキャラクター名
    // 時刻
    public System.DateTime m_OldTime;

	/// <summary>
	/// Setting these in Awake makes them ready before any Start reads them.
	/// </summary>
	void Awake () {
        m_NetworkID = 99;
        m_Energy = UnityEngine.Random.Range(1, 7) + UnityEngine.Random.Range(1, 7);
        m_EnergyMax = SingletonMonoBehaviour<UserStatusSCR>.Instance.m_EnergyMax;
        m_ShowEnergySCR = GameObject.Find("ShowEnergy").GetComponent<ShowEnergySCR>();
        m_UserHeaderDataSCR = GameObject.Find("UserHeaderData").GetComponent<UserHeaderDataSCR>();
        m_MainSceneManagerSCR = GameObject.Find("MainSceneManager").GetComponent<MainSceneManagerSCR>();
        m_OldTime = System.DateTime.MinValue;
    }
    void Update() {
        if (m_MainSceneManagerSCR.m_IsStop) { return; }
        if (m_OldTime == System.DateTime.MinValue) { m_OldTime = m_MainSceneManagerSCR.m_StartTime; }
        // Counts frame time and resets to 0 on each gain, so any time past the threshold is
        // dropped.
        m_EnergyTimer += Time.deltaTime;
        if (m_MainSceneManagerSCR.m_IsLastSpurt) {
            // During the last spurt the threshold is 0.5 s, so energy gains roughly twice as fast.
            if (m_EnergyTimer > 1.0f / 2) {
                m_EnergyTimer = 0;
                m_Energy += 1;
            }
        } else if(m_EnergyTimer > 1.0f) {
            m_EnergyTimer = 0;
            m_Energy += 1;
        }
        if (m_Energy > m_EnergyMax) { m_Energy = m_EnergyMax; }
        // The display is refreshed every unpaused frame, whether or not the value changed.
        m_ShowEnergySCR._SetShowEnergy(m_Energy, m_EnergyMax);
    }
    // クリエイトプレイヤー
    public void _CreatePlayer() {
        Debug.Log("CreatePlayer");
        // Offline, only the header is filled from the local user's status. Online,
        // PhotonNetwork.Instantiate spawns the Player prefab from Resources in group 0.
        if (m_MainSceneManagerSCR.m_PhotonManagerSCR.m_IsOffline) {
            m_UserHeaderDataSCR._SetHeaderData(0, SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.name,
                                               SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.rate,
                                               SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.level,
                                               SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.country);
        } else {
            PhotonNetwork.Instantiate("Prefabs/Player", Vector3.zero, Quaternion.identity, 0);
        }
    }
    // クリエイトタワー
    public void _CreateTower() {
        Debug.Log("CreateTower");
        // Only raises the flag; nothing here builds the tower.
        m_IsCreateTower = true;
    }
    public void _SetCreateCharacterName(string characterName) {
        m_CreateCharacterName = characterName;
    }
}
