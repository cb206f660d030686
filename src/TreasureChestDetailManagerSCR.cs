using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Purchase confirmation popup for a chest of the shop: name, gold range, card count and gem price.
/// Buying opens it with gems.
/// </summary>
public class TreasureChestDetailManagerSCR : MonoBehaviour {
	public GameObject m_ObjBack;
	public Animator m_AnimatorTreasureChestImage;
	public Text m_TextName;
	public Text m_TextGold;
	public Text m_TextCardNum;
	public Text m_TextGemNum;
	public int m_ID;

	void Start() {
		if (m_ObjBack.activeSelf) m_ObjBack.SetActive(false);
	}

	public void _SetTreasureChestDetail(int id) {
		m_ObjBack.SetActive(true);
		m_ID = id;
		// Chest ids start at 1, so id 1 is list entry 0.
		TreasureChestMasterDataSCR.TreasureChestMasterData data = TreasureChestMasterDataSCR.Instance.m_TreasureChestMasterDataList[m_ID - 1];
		m_AnimatorTreasureChestImage.SetInteger("ID", int.Parse(data.type));
		m_TextName.text = data.name;
		m_TextGold.text = data.discharge_gold_min.ToString() + "-" + data.discharge_gold_max.ToString();
		m_TextCardNum.text = "x" + data.discharge_number.ToString();
		// "#,###" prints 1200 as "1,200" but prints nothing for a price of 0.
		m_TextGemNum.text = data.gem.ToString("#,###");
		// Red only warns that paid and free gems together fall short; buying is not blocked here.
		if (data.gem > UserStatusSCR.Instance.m_UserStatusData.gem_pay + UserStatusSCR.Instance.m_UserStatusData.gem_free) {
			m_TextGemNum.color = Color.red;
		} else {
			m_TextGemNum.color = Color.white;
		}
	}

	public void _CloseWindow() {
		m_ObjBack.SetActive(false);
		SEManager.Instance._PlaySE(SEName.CLICK);
	}

	public void _TapBuy() {
		// The popup closes at once, without waiting for the reply.
		TreasureChestManagerSCR.Instance._OpenGem("shop", m_ID);
		m_ObjBack.SetActive(false);
	}
}
