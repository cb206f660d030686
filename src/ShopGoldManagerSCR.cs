using UnityEngine;

/// <summary>
/// The gold shop: buys a gold pack for gems (shop_gold), then refreshes the player's status.
/// </summary>
public class ShopGoldManagerSCR : MonoBehaviour {
	public GoldDetailManagerSCR m_GoldDetailManagerSCR;

	public void _BuyGold(int id) {
		StartCoroutine(APIManagerSCR.Instance._Request("shop_gold", "&id=" + id, data => {
			UserStatusSCR.Instance._DownLoad();
		}));
	}
}
