using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;

/// <summary>
/// Every member is empty; the class keeps no purchase state.
/// </summary>
public class IAPManagerSCR : MonoBehaviour {

    public IAPManagerSCR() {
    }

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
