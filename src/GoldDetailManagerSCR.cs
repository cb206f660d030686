/*
 * Shows a confirmation window for buying one of three gold packs with gems. _SetGoldDetail fills
 * the texts in Japanese or English by language ID and shows the gem price. The price turns red
 * when paid plus free gems fall short. _TapBuy passes the pack ID to the shop window and closes
 * the window; _CloseWindow closes it with a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldDetailManagerSCR : MonoBehaviour {
    public ShopGoldManagerSCR m_ShopGoldManagerSCR;

    public int m_ID;

    public GameObject m_ObjBack;

    public Animator m_AnimatorGoldImage;
    public Text m_Text0;
    public Text m_Text1;
    public Text m_TextGemNum;

    /// <summary>
    /// All four arrays are indexed by the same pack ID, 0 to 2; for example, pack 1 is "10,000"
    /// gold for 500 gems.
    /// </summary>
    string[] m_GoldName = {"束", "袋", "宝箱"};
    string[] m_GoldNameENG = {"bunch", "bagage", "chest"};
    string[] m_GoldNum = {"1,000", "10,000", "100,000"};
    int[] m_GemNum = {60, 500, 4500};


    // Use this for initialization
    void Start () {
        // The shop window is found by object name, so an object named "ImageGoldWindow" must exist
        // when this starts.
        m_ShopGoldManagerSCR = GameObject.Find("ImageGoldWindow").GetComponent<ShopGoldManagerSCR>();
        if(m_ObjBack.activeSelf){
            m_ObjBack.SetActive(false);
        }
    }

    public void _SetGoldDetail(int goldID) {
        m_ID = goldID;
        m_ObjBack.SetActive(true);
        m_AnimatorGoldImage.SetInteger("ID", m_ID);

        if(APIManagerSCR.Instance.m_LanguageID == 0) {
            m_Text0.text = "ゴールドの" + m_GoldName[m_ID] + "を入手しますか？";
            m_Text1.text = m_GoldNum[m_ID] + "ゴールド入りです";
        }
        else {
            m_Text0.text = "Are you sure to buy a " + m_GoldNameENG[m_ID] + " of GOLDs?";
            m_Text1.text = "Contain " + m_GoldNum[m_ID] + " GOLDs";
        }

        // "#,###" adds group separators, so 4500 shows as "4,500".
        m_TextGemNum.text = m_GemNum[m_ID].ToString("#,###");

        // For example, a price of 500 against 300 paid plus 150 free gems (450 in all) shows in
        // red. This only colours the price; it does not block _TapBuy.
        if(m_GemNum[m_ID] > UserStatusSCR.Instance.m_UserStatusData.gem_pay + UserStatusSCR.Instance.m_UserStatusData.gem_free) {
            m_TextGemNum.color = Color.red;
        }
        else {
            m_TextGemNum.color = Color.white;
        }
    }

    public void _CloseWindow() {
        m_ObjBack.SetActive(false);
        SEManager.Instance._PlaySE(SEName.CLICK);
    }

    public void _TapBuy() {
        m_ShopGoldManagerSCR._BuyGold(m_ID);
        m_ObjBack.SetActive(false);
    }
}
