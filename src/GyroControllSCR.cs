/*
 * Component whose per-frame update is empty, so it does nothing at runtime.
 */
using UnityEngine;

public class GyroControllSCR : MonoBehaviour {

	void Update () {
	}
}
