using UnityEngine;

/// <summary>
/// One battle deck button: its tap spawns the unit of its deck slot.
/// </summary>
public class ButtonDeckSCR : MonoBehaviour {
	public bool m_IsDeck = true;			// 空きスロットはfalse
	public int m_ButtonID;

	void Awake() {
		m_ButtonID = int.Parse(name.Substring(name.Length - 2, 1));
	}

	public void _TapButtonDeck() {
		if (!m_IsDeck) {
			return;
		}
		GameObject.Find("CharacterManager").GetComponent<CharacterManagerSCR>()._CreateUnit(int.Parse(DeckManagerSCR.Instance.m_EntryUnitID[m_ButtonID]));
	}
}
