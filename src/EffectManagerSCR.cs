using UnityEngine;

/// <summary>
/// Battle effects: the death effect at a position, gone after a second.
/// </summary>
public class EffectManagerSCR : SingletonMonoBehaviour<EffectManagerSCR> {
	public GameObject m_PrefabDeath;

	public void _Death(Vector3 pos) {
		GameObject effect = (GameObject)Instantiate(m_PrefabDeath, pos, Quaternion.identity);
		Destroy(effect, 1f);
	}
}
