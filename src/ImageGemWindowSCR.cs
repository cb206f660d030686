using UnityEngine;

/// <summary>
/// Every member is empty; the class holds no state.
/// </summary>
public class ImageGemWindowSCR : MonoBehaviour {
    public ImageGemWindowSCR() {
    }
	void Start () {
	}
	
	void Update () {
	}

    public void _ButtonBuyGem(){
    }
}
