using UnityEngine;

/// <summary>
/// Managers found by type: Instance looks for the object of type T in the loaded scenes once and keeps
/// it, and looks again after it has been destroyed.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
