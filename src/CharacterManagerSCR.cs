/*
 * Spawns the player's units during a match. Awake looks up the player, scene and attack managers
 * by object name. _CreateUnit finds the requested id in the current unit status list of the user
 * unit status singleton and pays its cost from the player's energy. It then creates as many copies
 * of the unit prefab as the status count asks for, locally when offline and through Photon
 * otherwise, and marks each copy as the player's own and controllable.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterManagerSCR : MonoBehaviour {

	public PlayerManagerSCR               m_PlayerManagerSCR;            // プレイヤーマネージャスクリプト(取得)
	public byte[]                         m_CharacterCost;               // キャラクターのコスト
    public MainSceneManagerSCR            m_MainSceneManagerSCR;         // ゲームシーンマネージャスクリプト
    public AttackManagerSCR               m_AttackManagerSCR;            // 攻撃管理スクリプト
    public Transform                      m_Transform;                   // トランスフォーム
    public GameObject                     m_ObjHpGroup;                  // HPグループ
    public Transform                      m_CreateTargetTrans;           // 生成先のトランスフォーム

    // キャラクターの名前
    public enum CharacterName{
		Cat0,
		Cat1,
		Cat2,
		Alpaca0,
		Alpaca1,
		Alpaca2,
		MAX
	}
	
	/// <summary>
	/// Objects are looked up by name. The player and scene manager lookups leave their fields unset
	/// when the object is missing; the attack manager lookup has no such guard and expects
	/// "AttackManager" to exist.
	/// </summary>
	public void Awake(){
		
		// プレイヤーマネージャを取得
		GameObject obj = GameObject.Find ("PlayerManager");
		if (obj != null) {
			m_PlayerManagerSCR = obj.GetComponent<PlayerManagerSCR> ();
		}

        // ゲームシーンマネージャを取得
        obj = GameObject.Find("MainSceneManager");
        if (obj != null)
        {
            m_MainSceneManagerSCR = obj.GetComponent<MainSceneManagerSCR>();
        }

        // 攻撃管理スクリプトを取得
        m_AttackManagerSCR = GameObject.Find("AttackManager").GetComponent<AttackManagerSCR>();

        m_ObjHpGroup = GameObject.Find("HpGroup");
    }

    // Update
    void Update() {

        if ( m_PlayerManagerSCR != null &&
            !string.IsNullOrEmpty( m_PlayerManagerSCR.m_CreateCharacterName ) ) {

        }
	}

	// キャラ生成
	public bool _CreateUnit (int createID){
        // canCreateFlag turns true only when an entry matches createID and energy covers its cost.
        // With energy 10 and cost 4, energy drops to 6 and creation goes ahead; with energy 3
        // nothing is spent and the method returns false. The loop does not stop at the first
        // match, so every entry with this id is checked and charged.
        bool canCreateFlag = false;

        // 今使ってるユニットのステータスと比較
        for (int i = 0; i < SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_UnitStatusNowList.Count; i++)
        {
            if(SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_UnitStatusNowList[i].id == createID)
            {
                // 生成コストがあるなら
                if ( m_PlayerManagerSCR.m_Energy >= SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_UnitStatusNowList[i].cost)
                {
                    canCreateFlag = true;
                    m_PlayerManagerSCR.m_Energy -= SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_UnitStatusNowList[i].cost;
                }
            }
        }

        if (!canCreateFlag)
        {
            return false;
        }

        // The path comes from the id, so createID 2 gives "Prefabs/Character/Alpaca2". The Photon
        // calls below build the same name, and every copy appears at m_CreateTargetTrans.position.
        string prefabpath = "Prefabs/Character/Alpaca" + createID.ToString();
		// 生成
		// ネットワーク上での生成
		GameObject newChar;

        // The offline flag is read through the scene manager, so m_MainSceneManagerSCR must have
        // been found in Awake.
        if ( m_MainSceneManagerSCR.m_PhotonManagerSCR.m_IsOffline)
        {
            newChar = Instantiate(Resources.Load(prefabpath), m_CreateTargetTrans.position, Quaternion.identity) as GameObject;
        } else {
            newChar = PhotonNetwork.Instantiate("Prefabs/Character/Alpaca" + createID, m_CreateTargetTrans.position, Quaternion.identity, 0);
        }
        newChar.gameObject.name = "Alpaca" + createID.ToString();

        // 生成成功
        if ( newChar != null ){
            
            StatusSCR setting = newChar.GetComponent<StatusSCR>();

            // 自分のキャラ設定
            setting.m_IsMine = true;

            // Offline units get network id 0; online units carry the player's own network id.
            if (m_MainSceneManagerSCR.m_PhotonManagerSCR.m_IsOffline)
            {
                setting.m_NetworkID = 0;
            }
            else
            {
                setting.m_NetworkID = m_PlayerManagerSCR.m_NetworkID;
            }
			
			// 自分の選択したパラメー-タに設定(ユニットのID)
			setting.m_UnitStatus.id = createID;
            // Copies this id's count from the status list; if several entries match, the last one
            // wins.
            for (int i = 0; i < SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_UnitStatusNowList.Count; i++)
            {
                if (SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_UnitStatusNowList[i].id == setting.m_UnitStatus.id)
                {
                    setting.m_UnitStatus.count = SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_UnitStatusNowList[i].count;
                }
            }
			
			// キャラ操作スクリプト取得
			CharacterControllerSCR command = newChar.GetComponent<CharacterControllerSCR>();
            command.m_IsControllAble = true;

            // 生成数の確認(生成するユニットの個数>生成してるユニット数)
            // 生成していない個数を確認して残りを生成する。例：Units=3 & NetworkUnits =1

            if ( setting.m_UnitStatus.count > 1 ) {
                // The id is saved here because `setting` is reassigned to each extra copy inside
                // the loop.
                byte networkID = setting.m_NetworkID;
                // One unit already exists, so j starts at 1 and the loop adds count - 1 more. With
                // count 3, j takes 1 and 2, giving three units in total. Each extra copy gets
                // count 0, while the first keeps the full count.
                for (int i = setting.m_UnitStatus.count, j = 1 /*1unit作っている*/; j < i; j++ )
                {
                    // ネットワーク上での生成
                    if ( m_MainSceneManagerSCR.m_PhotonManagerSCR.m_IsOffline)
                    {
                        newChar = Instantiate(Resources.Load(prefabpath), m_CreateTargetTrans.position, Quaternion.identity) as GameObject;
                    } else {
                        newChar = PhotonNetwork.Instantiate("Prefabs/Character/Alpaca" + createID, m_CreateTargetTrans.position, Quaternion.identity, 0);
                    }
                    setting = newChar.GetComponent<StatusSCR>();
                    setting.m_NetworkID = networkID;
                    setting.m_UnitStatus.id = createID;
                    setting.m_UnitStatus.count = 0;
                    setting.m_IsMine = true;

                    command = newChar.GetComponent<CharacterControllerSCR>();
                    command.m_IsControllAble = true;
                }
            }
        }
        // Reaching this point means the cost has already been paid, so the method returns true.
        return true;        
    }
}
