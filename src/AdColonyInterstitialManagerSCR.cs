using UnityEngine;

/// <summary>
/// The lobby finds it by the name "AdColonyManager"; no ad is shown, so it holds nothing.
/// </summary>
public class AdColonyInterstitialManagerSCR : MonoBehaviour {
}
