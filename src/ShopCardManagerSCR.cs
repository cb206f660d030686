/*
 * Waits until the unit, owned-unit and level loaders are all ready, then fetches the shop list
 * once and fills the card buttons in order. A purchase reloads every API and clears m_IsInit, so
 * Update fetches again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The card shop: downloads the cards on sale (shop) whenever m_IsInit is false, puts them on its
/// card buttons, and buys a card (shop_buy), then refreshes.
/// </summary>
public class ShopCardManagerSCR : MonoBehaviour {

	[Serializable]
	public class ShopData {
		public int m_UnitID;
		public int m_Price;
		public bool m_IsSoldOut;
	}
	public List<ShopData> m_ShopDataList = new List<ShopData>();
	public CardDetailManagerSCR m_CardDetailManagerSCR;
	public bool m_IsInit;
	bool m_IsDownLoad;

	void Update() {
		// 単位・所持ユニット・経験値表がそろってから作り直す
		if (m_IsInit || m_IsDownLoad || !UnitManagerSCR.Instance.m_IsInit || !UsersUnitStatusSCR.Instance.m_IsInit || !UsersLevelMasterSCR.Instance.m_IsInit) {
			return;
		}
		// This flag stops Update from sending another request on every frame while one is still
		// pending.
		m_IsDownLoad = true;
		StartCoroutine(APIManagerSCR.Instance._Request("shop", "", data => {
			m_ShopDataList.Clear();
			for (int i = 0; i < data.Count; i++) {
				ShopData tmp = new ShopData();
				tmp.m_UnitID = int.Parse(data[i].GetField("unit_id").str);
				tmp.m_Price = int.Parse(data[i].GetField("price").str);
				// A "sold" value of "1" marks the card as sold out.
				tmp.m_IsSoldOut = data[i].GetField("sold").str == "1";
				m_ShopDataList.Add(tmp);
			}
			ButtonShopCardSCR[] buttons = GetComponentsInChildren<ButtonShopCardSCR>();
			// Extra buttons or extra shop entries are left untouched.
			for (int i = 0; i < buttons.Length && i < m_ShopDataList.Count; i++) {
				// Unit ids start at 1, so unit 3 is at list index 2.
				UnitManagerSCR.UnitStatus unit = UnitManagerSCR.Instance.m_UnitStatusList[m_ShopDataList[i].m_UnitID - 1];
				// "#,0" writes a price of 12000 as "12,000".
				buttons[i]._SetShopCard(unit.id, unit.name, m_ShopDataList[i].m_IsSoldOut ? "Thanks!" : m_ShopDataList[i].m_Price.ToString("#,0"), unit.rarity);
			}
			m_IsInit = true;
			m_IsDownLoad = false;
		}));
	}

	public void _BuyCard(int unitID) {
		StartCoroutine(APIManagerSCR.Instance._Request("shop_buy", "&unit_id=" + unitID, data => {
			DeviceStatusSCR.Instance._DownLoadAllAPI();
			// Update fetches the shop again once the loaders report ready.
			m_IsInit = false;
		}));
	}
}
