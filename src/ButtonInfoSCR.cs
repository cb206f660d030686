/*
 * Refreshes a unit button's level-up indicator from the player's owned-unit data. _SetButtonInfo
 * finds the unit among the player's units, picks the experience and gold tables by the unit's
 * rarity, and shows one of two states. When the unit cannot level up, the first sprite and first
 * text object are shown. Otherwise the second sprite and second text object show the level-up gold
 * cost, colored red while the player's gold is short.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonInfoSCR : MonoBehaviour {
	public Image	m_ImageInfo;
	public Text		m_TextNum;
	public int		m_UnitID;
	public Sprite[]	m_Sprite = new Sprite[2];
	public GameObject[]	m_TextObj = new GameObject[2];

	//インフォメーション更新
	public void _SetButtonInfo(int unitID){
		m_UnitID = unitID;
		//アンロック
		int myUnitStatusNum = -1;
		// Scans the whole list without breaking, so if a unit ID appears twice the last matching
		// entry wins.
		for(int cnt=0; cnt<SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList.Count; cnt++){
			if(m_UnitID == SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[cnt].unit_id){
				myUnitStatusNum = cnt;
			}
		}
		if(myUnitStatusNum == -1){
			return;
		}
		// Master unit data is indexed by ID minus one, so unit IDs start at 1 and follow the list
		// order.
		switch(SingletonMonoBehaviour<UnitManagerSCR>.Instance.m_UnitStatusList[m_UnitID-1].rarity){
		case 0:
			// A level above the table's count means the unit is at max level, and the ||
			// short-circuits so the table is never indexed past its end. Example: with 10 entries,
			// level 11 is max. At level 3 with exp 80 against a table value of 100 at index 2, the
			// unit cannot level up yet.
			if(SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpNormalUnit.Count < SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[myUnitStatusNum].level ||
			   SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[myUnitStatusNum].exp < SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpNormalUnit[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[myUnitStatusNum].level-1]
			   ){
				m_ImageInfo.sprite = m_Sprite[0];
				m_TextObj[0].SetActive(true);
				m_TextObj[1].SetActive(false);
			}else{
				m_ImageInfo.sprite = m_Sprite[1];
				m_TextObj[0].SetActive(false);
				m_TextObj[1].SetActive(true);
				// The cost comes from the gold table at the same level-1 index. The "#,0" format
				// adds group separators, so 12345 shows as 12,345 and 0 shows as 0.
				m_TextNum.text = SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_GoldNormalUnit[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[myUnitStatusNum].level-1].ToString ("#,0");
				// Gold equal to the cost counts as enough, so the text stays white.
				if(SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.gold < SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_GoldNormalUnit[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[myUnitStatusNum].level-1]){
					m_TextNum.color = Color.red;
				}else{
					m_TextNum.color = Color.white;
				}
			}
			break;
		case 1:
			if(SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpRareUnit.Count < SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[myUnitStatusNum].level ||
			   SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[myUnitStatusNum].exp < SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpRareUnit[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[myUnitStatusNum].level-1]
			   ){
				m_ImageInfo.sprite = m_Sprite[0];
				m_TextObj[0].SetActive(true);
				m_TextObj[1].SetActive(false);
			}else{
				m_ImageInfo.sprite = m_Sprite[1];
				m_TextObj[0].SetActive(false);
				m_TextObj[1].SetActive(true);
				m_TextNum.text = SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_GoldRareUnit[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[myUnitStatusNum].level-1].ToString ("#,0");
				if(SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.gold < SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_GoldRareUnit[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[myUnitStatusNum].level-1]){
					m_TextNum.color = Color.red;
				}else{
					m_TextNum.color = Color.white;
				}
			}
			break;
		case 2:
			if(SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpSuperRareUnit.Count < SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[myUnitStatusNum].level ||
			   SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[myUnitStatusNum].exp < SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpSuperRareUnit[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[myUnitStatusNum].level-1]
			   ){
				m_ImageInfo.sprite = m_Sprite[0];
				m_TextObj[0].SetActive(true);
				m_TextObj[1].SetActive(false);
			}else{
				m_ImageInfo.sprite = m_Sprite[1];
				m_TextObj[0].SetActive(false);
				m_TextObj[1].SetActive(true);
				m_TextNum.text = SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_GoldSuperRareUnit[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[myUnitStatusNum].level-1].ToString ("#,0");
				if(SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.gold < SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_GoldSuperRareUnit[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[myUnitStatusNum].level-1]){
					m_TextNum.color = Color.red;
				}else{
					m_TextNum.color = Color.white;
				}
			}
			break;
		}
	}
}
