/*
 * Shows one gold-pack button in the shop. Its gem price turns red while free plus paid gems fall
 * short, and a tap opens the gold detail panel for this button's index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonShopGoldSCR : MonoBehaviour {
	//GameObject
	public ShopGoldManagerSCR	m_ShopGoldManagerSCR;
	public Text					m_TextGemPrice;
	public int					m_ButtonID;
	/// <summary>
	/// Fixed gem prices per button index, so the index parsed in Awake must be 0 to 2.
	/// </summary>
	private int[]				m_GemPriceDefalt = new int[3]{60, 500, 4500};
	
	// Use this for initialization
	private void Awake () {
		m_ShopGoldManagerSCR = GameObject.Find("ImageGoldWindow").GetComponent<ShopGoldManagerSCR>();
		m_ButtonID = int.Parse(name.Substring(name.Length-2, 1));
	}
	private void Update(){
		//ジェム量比較
		if(m_GemPriceDefalt[m_ButtonID] > SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.gem_free + SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.gem_pay){
			m_TextGemPrice.color = Color.red;
		}else{
			m_TextGemPrice.color = Color.white;
		}
	}
	
	//タップ時
	public void _TapShopGold(){
		m_ShopGoldManagerSCR.m_GoldDetailManagerSCR._SetGoldDetail(m_ButtonID);
		SEManager.Instance._PlaySE(SEManager.SE.Button);
	}
}
