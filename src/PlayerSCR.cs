/*
 * Holds one player's profile in a match. The local instance loads its status in Start. Once its
 * network index is assigned, it sends that status once by RPC, together with a round-trip start
 * time and the deck's five entry unit IDs. Every client's copy stores the values at that player's
 * index in the manager's arrays. It fills header slot 0 for the local player and slot 1 for the
 * other. Remote copies also take the enemy unit list and adopt the earlier start time.
 */
using UnityEngine;

public class PlayerSCR : MonoBehaviour {
	public PlayerManagerSCR		m_PlayerManagerSCR;
	public PlayerNetworkSCR		m_PlayerNetworkSCR;
	public bool					m_ControlAble;
	public string				m_UserName;							//名前
	public string				m_UserCode;							//ユーザーコード
	public int					m_Rate;								//強さ
	public int					m_Level;							//レベル
	public int					m_ArenaLevel;
	public string				m_Country;							//国
	public bool					m_IsSendUserStatus;

	void Awake () {
		// PlayerManagerを探す
		this.m_PlayerManagerSCR	= GameObject.Find("PlayerManager").GetComponent<PlayerManagerSCR>();
		// This runs for local and remote player objects alike, so the count equals the number of
		// spawned players.
		this.m_PlayerManagerSCR.m_PlayerCount++;
	}

	void Start(){
		// 操作できるプレイヤーのみ
		if(!this.m_ControlAble){
			return;
		}
		this.m_UserName		= SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.name;
		this.m_UserCode		= SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.user_code;
		this.m_Rate			= SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.rate;
		this.m_Level		= SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.level;
		this.m_ArenaLevel	= SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.arena_level;
		this.m_Country		= SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.country;
		Debug.Log("StatTime : "+this.m_PlayerManagerSCR.m_MainSceneManagerSCR.m_OldTime);
	}

	void Update(){
		if(!this.m_ControlAble || this.m_IsSendUserStatus){
			return;
		}
		//自分のステータスを情報を送る
		if(m_PlayerManagerSCR.m_NetworkID != 99){
			// The "o" format round-trips through DateTime.Parse in the receiving RPC.
			this.m_PlayerNetworkSCR._SendUserStatus(this.m_UserName, this.m_UserCode, this.m_Rate, this.m_Level, this.m_ArenaLevel, this.m_Country, System.DateTime.Now.ToString("o"), 
				SingletonMonoBehaviour<DeckManagerSCR>.Instance.m_EntryUnitID[0], SingletonMonoBehaviour<DeckManagerSCR>.Instance.m_EntryUnitID[1], 
				SingletonMonoBehaviour<DeckManagerSCR>.Instance.m_EntryUnitID[2], SingletonMonoBehaviour<DeckManagerSCR>.Instance.m_EntryUnitID[3], 
				SingletonMonoBehaviour<DeckManagerSCR>.Instance.m_EntryUnitID[4]);
			// This flag stops the status from being resent on later frames.
			this.m_IsSendUserStatus	= true;
		}
	}

	[PunRPC]
	void UserStatusRPC_PlayerSCR(string user_name, string user_code, int rate, int level, int arenaLevel, string country, string startTime, string entryID0, string entryID1, string entryID2, string entryID3, string entryID4){
		// Only the other player's copy on this client runs this branch, so the enemy units come
		// from the opponent.
		if(!this.m_ControlAble) {
			//適応時間の早い方の戦いに
			if(this.m_PlayerManagerSCR.m_MainSceneManagerSCR.m_OldTime > System.DateTime.Parse(startTime)){
				this.m_PlayerManagerSCR.m_MainSceneManagerSCR.m_OldTime	= System.DateTime.Parse(startTime);
				this.m_PlayerManagerSCR.m_MainSceneManagerSCR.m_StartTime	= this.m_PlayerManagerSCR.m_MainSceneManagerSCR.m_OldTime;
				Debug.Log(this.m_PlayerManagerSCR.m_MainSceneManagerSCR.m_OldTime);
			}
			this.m_PlayerManagerSCR.m_EnemyUnitIDList				[0]	= entryID0;
			this.m_PlayerManagerSCR.m_EnemyUnitIDList				[1]	= entryID1;
			this.m_PlayerManagerSCR.m_EnemyUnitIDList				[2]	= entryID2;
			this.m_PlayerManagerSCR.m_EnemyUnitIDList				[3]	= entryID3;
			this.m_PlayerManagerSCR.m_EnemyUnitIDList				[4]	= entryID4;
		}
		m_UserName						= user_name;
		m_UserCode						= user_code;
		m_Rate							= rate;
		m_Level							= level;
		m_ArenaLevel					= arenaLevel;
		m_Country						= country;
		// These arrays are indexed by the sender's network index, so each player's data lands in
		// its own slot.
		m_PlayerManagerSCR.m_UserName						[this.m_PlayerNetworkSCR.m_NetworkID]	= user_name;
		m_PlayerManagerSCR.m_UserCodes						[this.m_PlayerNetworkSCR.m_NetworkID]	= user_code;	//プレイヤーリストに追加
		m_PlayerManagerSCR.m_UserRate						[this.m_PlayerNetworkSCR.m_NetworkID]	= rate;
		m_PlayerManagerSCR.m_UserLevel						[this.m_PlayerNetworkSCR.m_NetworkID]	= level;
		m_PlayerManagerSCR.m_UserArenaLevel					[this.m_PlayerNetworkSCR.m_NetworkID]	= arenaLevel;
		m_PlayerManagerSCR.m_UserCountry					[this.m_PlayerNetworkSCR.m_NetworkID]	= country;
		// Equal indices mean this object is the local player.
		if(m_PlayerManagerSCR.m_NetworkID == m_PlayerNetworkSCR.m_NetworkID){
			m_PlayerManagerSCR.m_UserHeaderDataSCR._SetHeaderData(0, user_name, rate, level, country);
		}
		else{
			m_PlayerManagerSCR.m_UserHeaderDataSCR._SetHeaderData(1, user_name, rate, level, country);
		}
	}
}
