/*
 * Shows one treasure-chest button. Awake picks the master entry matching this button's chest type
 * and the player's arena level, then shows its name and gem price. Update colors the price red
 * while free plus paid gems fall short, and a tap opens the chest detail panel using the entry's
 * ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonShopTreasureChestSCR : MonoBehaviour {
	//GameObject
	public ShopTreasureChestManagerSCR	m_ShopTreasureChestManagerSCR;

	public int			m_ButtonID;
	public int			m_ID;
	public int			m_ListNum;
	public Text			m_TextChestName;
	public Text			m_TextGemPrice;
	
	// Use this for initialization
	private void Awake () {
		m_ShopTreasureChestManagerSCR = GameObject.Find("ImageTreasureChestWindow").GetComponent<ShopTreasureChestManagerSCR>();
		m_ButtonID = int.Parse(name.Substring(name.Length-2, 1));
		// The lookup runs once, in Awake. With several matches the last one wins; with none,
		// m_ListNum and m_ID keep their current values.
		for(int cnt=0; cnt<SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_TreasureChestMasterDataList.Count; cnt++){
			if(SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_TreasureChestMasterDataList[cnt].type == m_ShopTreasureChestManagerSCR.m_TreasureChestType[m_ButtonID] &&
			   SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_TreasureChestMasterDataList[cnt].arena_level == SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.arena_level){
				m_ListNum = cnt;
				m_ID = SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_TreasureChestMasterDataList[cnt].id;
				m_TextChestName.text = SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_TreasureChestMasterDataList[cnt].name;
				// The "#,###" format groups digits, so 4500 shows as 4,500.
				m_TextGemPrice.text = SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_TreasureChestMasterDataList[cnt].gem.ToString("#,###");
			}
		}
	}
	private void Update(){
		//まだデータが入ってない場合は何もしない
		if(SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_TreasureChestMasterDataList.Count < 1){
			return;
		}
		//ジェム量比較
		if(SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_TreasureChestMasterDataList[m_ListNum].gem > SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.gem_free + SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.gem_pay){
			m_TextGemPrice.color = Color.red;
		}else{
			m_TextGemPrice.color = Color.white;
		}
	}

	//タップ時
	public void _TapShopTreasureChest(){
		m_ShopTreasureChestManagerSCR.m_TreasureChestDetailManagerSCR._SetTreasureChestDetail(m_ID);
		SEManager.Instance._PlaySE(SEManager.SE.Button);
	}
}
