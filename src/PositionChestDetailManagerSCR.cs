/*
 * Drives the detail popup for the treasure chest at one slot position. _SetTreasureChestDetail
 * finds the user's chest at that position, fills the name, stage, gold range and card count from
 * master data, and picks one of three layouts. While the popup is visible, Update copies the
 * slot's countdown text. When a chest is being opened, Update also shows the gem cost, in red if
 * paid plus free gems fall short. The buttons close the popup or ask the chest manager to open the
 * chest by time or by gems.
 */
using UnityEngine;
using UnityEngine.UI;

public class PositionChestDetailManagerSCR : MonoBehaviour {

	public ShopTreasureChestManagerSCR m_ShopTreasureChestManagerSCR;
	public TreasureChestPositionGroupSCR m_TreasureChestPositionGroupSCR;
	public GameObject m_ObjBack;
	public GameObject m_ObjUnlockButton;
	public GameObject m_ObjGemGroup;
	public GameObject m_ObjTextAnyOpen;
	public GameObject m_ObjUnlockGroup;
	public Animator m_AnimatorTreasureChestImage;
	public Text m_TextArena;
	public Text m_TextName;
	public Text m_TextGold;
	public Text m_TextCardNum;
	public Text m_TextGemNum;
	public Text m_TextTimer;
	public Text m_TextUnlockTime;
	public int m_Type;
	public int m_PosID;
	public int m_OpenNeedTime;
	/// <summary>
	/// Both arrays are indexed by the language ID and hold two entries, so the ID must be 0 or 1.
	/// </summary>
	private string[] m_HourText = {"時間", "H"};
	private string[] m_StageText = {"ステージ", "Stage"};

	// Use this for initialization
	void Start () {
		this.m_TreasureChestPositionGroupSCR = GameObject.Find ("TreasureChestPositionGroup").GetComponent<TreasureChestPositionGroupSCR>();
		this.m_ShopTreasureChestManagerSCR = GameObject.Find ("ImageTreasureChestWindow").GetComponent<ShopTreasureChestManagerSCR>();
		if (this.m_ObjBack.activeSelf == true) {
			this.m_ObjBack.SetActive (false);
		}

	}
	
	// Update is called once per frame
	void Update () {
		if (this.m_ObjBack.activeSelf) {
			//タイマーを更新する
			this.m_TextTimer.text = this.m_TreasureChestPositionGroupSCR.m_TreasureChestPositionControllerSCR [this.m_PosID - 1].m_TextTimeLimit.text;

			//他の宝箱を開けてる時は必要なジェムを表示する
			if (this.m_TreasureChestPositionGroupSCR.m_IsAnyOpen) {
				int needGem = 0;
				//開けている途中の時は残り時間から必要ジェムを算出
				if (this.m_TreasureChestPositionGroupSCR.m_TreasureChestPositionControllerSCR [this.m_PosID - 1].m_IsOpen) {
					System.TimeSpan timeRemaining = (this.m_TreasureChestPositionGroupSCR.m_TreasureChestPositionControllerSCR [this.m_PosID - 1].m_CanOpenTime) - System.DateTime.UtcNow;
					// The remaining time is cut to whole minutes, then costs one gem per whole ten
					// minutes plus one. 1 h 25 m gives 85/10 + 1 = 9. TimeSpan.Hours excludes
					// whole days.
					needGem = (timeRemaining.Hours*60 + timeRemaining.Minutes)/10 + 1;
				} else {
					//10分ごとに1ジェム(端数は切り上げ)
					needGem = (this.m_OpenNeedTime + 599)/600;
				}
				this.m_TextGemNum.text = needGem.ToString("#,###");

				//ジェムが足りない時は赤くする
				if (needGem > SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.gem_pay + SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.gem_free) {
					this.m_TextGemNum.color = Color.red;
				} else {
					this.m_TextGemNum.color = Color.white;
				}
			}
		}
	}

	public void _SetTreasureChestDetail(int posID, bool isAnyOpen, bool isOpen){
		this.m_ObjBack.SetActive (true);
		this.m_PosID = posID;
		int chestIndex = 0;
		// The last entry matching the position wins. With no match the index stays 0, the first
		// master entry. treasure_chest_id is 1-based.
		for (int id = 0; id < SingletonMonoBehaviour<TreasureChestUsersDataSCR>.Instance.m_TreasureChestUsersDataList.Count; id++) {
			if (SingletonMonoBehaviour<TreasureChestUsersDataSCR>.Instance.m_TreasureChestUsersDataList [id].treasure_chest_position == this.m_PosID) {
				chestIndex = SingletonMonoBehaviour<TreasureChestUsersDataSCR>.Instance.m_TreasureChestUsersDataList [id].treasure_chest_id-1;
			}
		}
		this.m_Type = int.Parse (SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_TreasureChestMasterDataList [chestIndex].type);
		this.m_AnimatorTreasureChestImage.SetInteger ("ID", this.m_Type);
		int stageID = 0;
		// This is the same search as above, so stageID ends up equal to chestIndex.
		for (int id = 0; id < SingletonMonoBehaviour<TreasureChestUsersDataSCR>.Instance.m_TreasureChestUsersDataList.Count; id++) {
			if (this.m_PosID == SingletonMonoBehaviour<TreasureChestUsersDataSCR>.Instance.m_TreasureChestUsersDataList [id].treasure_chest_position) {
				stageID = SingletonMonoBehaviour<TreasureChestUsersDataSCR>.Instance.m_TreasureChestUsersDataList[id].treasure_chest_id - 1;
			}
		}
		this.m_TextArena.text = this.m_StageText[SingletonMonoBehaviour<APIManagerSCR>.Instance.m_LanguageID] + " " + SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_TreasureChestMasterDataList [stageID].arena_level.ToString();
		this.m_TextName.text = SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_TreasureChestMasterDataList [chestIndex].name;
		this.m_TextGold.text = SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_TreasureChestMasterDataList [chestIndex].discharge_gold_min.ToString() + "-" + SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_TreasureChestMasterDataList [chestIndex].discharge_gold_max.ToString();
		this.m_TextCardNum.text = "x" + SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_TreasureChestMasterDataList [chestIndex].discharge_number.ToString();
		this.m_OpenNeedTime = SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_TreasureChestMasterDataList [chestIndex].open_need_time;

		//開いている宝箱の詳細かどうか
		if (isOpen) {
			this.m_ObjGemGroup.SetActive (true);
			this.m_ObjUnlockButton.SetActive (false);
			this.m_ObjTextAnyOpen.SetActive (false);
			this.m_ObjUnlockGroup.SetActive (true);
		//他の宝箱を開けているかどうか
		} else if (isAnyOpen) {
			this.m_ObjGemGroup.SetActive (true);
			this.m_ObjUnlockButton.SetActive (false);
			this.m_ObjTextAnyOpen.SetActive (true);
			this.m_ObjUnlockGroup.SetActive (false);
		//宝箱を開けていなければ開くボタンを表示
		} else {
			this.m_ObjGemGroup.SetActive (false);
			this.m_ObjUnlockButton.SetActive (true);
			this.m_ObjTextAnyOpen.SetActive (false);
			this.m_ObjUnlockGroup.SetActive (false);
			// Integer division gives whole hours, so 5400 s shows 1.
			this.m_TextUnlockTime.text = (this.m_OpenNeedTime/3600).ToString() + this.m_HourText[SingletonMonoBehaviour<APIManagerSCR>.Instance.m_LanguageID];
		}

	}
		
	public void _CloseWindow(){
		this.m_ObjBack.SetActive (false);
		SEManager.Instance._PlaySE (SEName.CLICK);
	}
		
	public void _TapUnLockButton(){
		SingletonMonoBehaviour<TreasureChestManagerSCR>.Instance._Open ("position", this.m_PosID);
		// Unlike the gem button, the unlock button also closes the popup.
		this.m_ObjBack.SetActive (false);
	}

	public void _TapGemButton(){
		SingletonMonoBehaviour<TreasureChestManagerSCR>.Instance._OpenGem ("position", this.m_PosID);
	}

	public void _TapBuy(){
	}
}
