/*
 * Shows a purchase confirmation window for one shop card. The window shows the unit icon, the
 * name, the price, the experience text and the experience bar. Confirming buys through
 * ShopCardManagerSCR using the unit ID stored when the window was opened.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardDetailManagerSCR : MonoBehaviour
{
	public ShopCardManagerSCR m_ShopCardManagerSCR;
	public GameObject m_ObjBack;
	public int m_UnitID;
	public Animator m_AnimatorUnitIcon;
	public Text m_TextName;
	public Text m_TextPrice;
	public Text m_TextExp;
	public RectTransform m_RectTransformExpBar;


	//================================================================================
	// Function

	void Start()
	{
		m_ShopCardManagerSCR = GameObject.Find("ImageCardWindow").GetComponent<ShopCardManagerSCR>();
		if (m_ObjBack.activeSelf) m_ObjBack.SetActive(false);
	}

	public void _SetCardDetail(int unitID, string unitName, string price, Color priceColor, string exp, float barSizeX)
	{
		m_ObjBack.SetActive(true);

		m_UnitID = unitID;
		m_AnimatorUnitIcon.SetInteger("UnitID", m_UnitID);
		// Language 0 shows the Japanese prompt; every other language shows the English one.
		if (APIManagerSCR.Instance.m_LanguageID == 0) m_TextName.text = unitName + "を１枚買いますか？";
		else m_TextName.text = "Are you sure to buy 1 of " + unitName + "?";
		m_TextPrice.text = price;
		m_TextPrice.color = priceColor;
		m_TextExp.text = exp;
		// Only the bar width changes; the height stays at 26.
		m_RectTransformExpBar.sizeDelta = new Vector2(barSizeX, 26);
	}

	public void _CloseWindow()
	{
		m_ObjBack.SetActive(false);
		SEManager.Instance._PlaySE(SEName.CLICK);
	}
	public void _TapBuy()
	{
		// The ID stored by _SetCardDetail tells the shop which card to buy.
		m_ShopCardManagerSCR._BuyCard(m_UnitID);
		m_ObjBack.SetActive(false);
	}

}
