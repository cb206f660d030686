using UnityEngine;

/// <summary>
/// The gem window; its buy button buys gems through the Purchaser.
/// </summary>
public class ImageGemWindowSCR : MonoBehaviour {
    public Purchaser m_Purchaser;
    public ImageGemWindowSCR() {
    }
	void Start () {
	}
	
	void Update () {
	}

    public void _ButtonBuyGem(){
        m_Purchaser.BuyConsumable();
    }
}
