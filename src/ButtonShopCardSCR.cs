/*
 * Drives one card slot in the unit shop. It shows a unit's name, price, rarity and experience
 * gauge, and keeps the price red while the player's gold is below it. On tap it either reports a
 * sold-out slot or hands the displayed values to the card detail panel. Start must have resolved
 * the shop manager and slot index before Update runs. _SetShopCard fills the texts that
 * _TapShopCard later reads back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonShopCardSCR : MonoBehaviour {
	public ShopCardManagerSCR	m_ShopCardManagerSCR;
	public int		m_UnitID;
	public int		m_ButtonID;
	public Text		m_TextUnitName;
	public Text		m_TextPrice;
	public int		m_Rarity;
	public Text		m_TextRarity;

	public Animator	m_AnimatorIcon;
	public Text		m_TextExp;
	public Image	m_ImageExpBar;
	public RectTransform	m_RectTransformExpGauge;
	private string[]	m_RarityName = new string[3]{"ノーマル", "レア", "スーパーレア"};
	private string[]	m_RarityNameENG = new string[3]{"Normal", "Rare", "SuperRare"};
	/// <summary>
	/// Indexed by language ID, so only IDs 0 and 1 have a message.
	/// </summary>
	public string[]		m_SoldOutText = new string[2]{"おかげさまで完売パカ！\nありがとパカ♪", "Sold out"};

	private void Start(){
		m_ShopCardManagerSCR = GameObject.Find("ImageCardWindow").GetComponent<ShopCardManagerSCR>();
		// The slot index is the single digit second to last in the object name; for example, a
		// name ending in "(2)" gives 2. A non-digit there makes int.Parse throw.
		m_ButtonID = int.Parse(name.Substring(name.Length-2, 1));
	}
	private void Update(){
		//ショップに商品がなければ返す
		if(m_ShopCardManagerSCR.m_ShopDataList.Count < 2){
			return;
		}
		//値段（ゴールドが足りない場合は赤で表示）
		if(m_ShopCardManagerSCR.m_ShopDataList[m_ButtonID].m_Price > SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.gold){
			m_TextPrice.color = Color.red;
		}else{
			m_TextPrice.color = Color.white;
		}
	}
	//テキスト情報を反映させる
	public void _SetShopCard(int unitID, string unitName, string price, int rarity){
		m_UnitID = unitID;
		m_TextUnitName.text = unitName;
		m_TextPrice.text = price;
		m_Rarity = rarity;
		// Language 0 picks the first name table and any other ID picks the English one; rarity
		// must be 0 to 2 to index either table.
		if(SingletonMonoBehaviour<APIManagerSCR>.Instance.m_LanguageID == 0){
			m_TextRarity.text = m_RarityName[m_Rarity];
		}else{
			m_TextRarity.text = m_RarityNameENG[m_Rarity];
		}
		m_AnimatorIcon.SetInteger("UnitID", m_UnitID);

		//現在の経験値 / 最大経験値の反映
		string exp = string.Empty;
		bool isExist = false;
		float expPercent = 0;
		// Gauge width runs from 0 to 160: exp divided by the current level's requirement, times
		// 160. Example: exp 30 of 120 gives a width of 40.
		for(int cnt=0; cnt<SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList.Count; cnt++){
			if(m_UnitID == SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[cnt].unit_id){
				exp = SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[cnt].exp + " / ";
				switch (m_Rarity){
				case 0:
					// A level above the table's count means max level: the text ends in "-" and
					// the gauge is shown full.
					if(SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpNormalUnit.Count < SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[cnt].level){
						exp += "-";
					}else{
						exp += SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpNormalUnit[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[cnt].level-1].ToString();
						expPercent = (float)SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[cnt].exp /
						SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpNormalUnit[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[cnt].level-1] * 160;
					}
					break;
				case 1:
					if(SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpRareUnit.Count < SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[cnt].level){
						exp += "-";
					}else{
						exp += SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpRareUnit[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[cnt].level-1].ToString();
						expPercent = (float)SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[cnt].exp /
							SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpRareUnit[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[cnt].level-1] * 160;
					}
					break;
				case 2:
					if(SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpSuperRareUnit.Count < SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[cnt].level){
						exp += "-";
					}else{
						exp += SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpSuperRareUnit[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[cnt].level-1].ToString();
						expPercent = (float)SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[cnt].exp /
							SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpSuperRareUnit[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[cnt].level-1] * 160;
					}
					break;
				}
				// Checking for "-" as the last character catches the max-level case. The cap keeps
				// surplus exp from overflowing the gauge; for example, 150 of 120 would give 200,
				// which is clamped to 160.
				if(expPercent > 160 || exp.Substring(exp.Length-1,1) == "-"){
					expPercent = 160;
				}
				isExist = true;
			}
		}
		// A unit the player does not own shows 0 against the first-level requirement, with a
		// zero-width gauge.
		if(!isExist){
			exp = "0 / ";
			switch (m_Rarity){
			case 0:
				exp += SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpNormalUnit[0].ToString();
				expPercent = (float)0 / SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpNormalUnit[0] * 160;
				break;
			case 1:
				exp += SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpRareUnit[0].ToString();
				expPercent = (float)0 / SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpRareUnit[0] * 160;
				break;
			case 2:
				exp += SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpSuperRareUnit[0].ToString();
				expPercent = (float)0 / SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpSuperRareUnit[0] * 160;
				break;
			}
		}
		// Gauge height stays fixed at 26; only the width reflects progress.
		m_RectTransformExpGauge.sizeDelta = new Vector2(expPercent, 26);
		m_TextExp.text = exp;
	}
	public void _TapShopCard(){
		//売り切れの場合
		if(m_TextPrice.text == "Thanks!"){
			SEManager.Instance._PlaySE(SEManager.SE.Decide);
			SingletonMonoBehaviour<ErrorMessageManagerSCR>.Instance._ErrorMessage(m_SoldOutText[SingletonMonoBehaviour<APIManagerSCR>.Instance.m_LanguageID]);
			return;
		}
		// The detail panel receives the on-screen values, including the current price color and
		// gauge width, rather than recomputing them.
		m_ShopCardManagerSCR.m_CardDetailManagerSCR._SetCardDetail(m_UnitID, m_TextUnitName.text, m_TextPrice.text, m_TextPrice.color, m_TextExp.text, m_RectTransformExpGauge.sizeDelta.x);
		SEManager.Instance._PlaySE(SEManager.SE.Button);
	}
}
