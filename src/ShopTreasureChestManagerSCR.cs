using UnityEngine;

/// <summary>
/// The chest shop: the chest type each button sells, and the popup its buttons open.
/// </summary>
public class ShopTreasureChestManagerSCR : MonoBehaviour {
	public string[] m_TreasureChestType = new string[3]{"1", "2", "3"};
	public TreasureChestDetailManagerSCR m_TreasureChestDetailManagerSCR;
}
