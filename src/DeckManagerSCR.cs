using UnityEngine;

/// <summary>
/// The five deck entries (unit ids as strings, "0" an empty slot), kept in PlayerPrefs.
/// </summary>
public class DeckManagerSCR : SingletonMonoBehaviour<DeckManagerSCR> {
	public string[] m_EntryUnitID = new string[5]{"1", "2", "3", "4", "0"};

	void Awake() {
		if (PlayerPrefs.HasKey("EntryUnitID")) {
			m_EntryUnitID = PlayerPrefsX.GetStringArray("EntryUnitID");
		}
	}

	public void _SaveEntryUnit() {
		PlayerPrefsX.SetStringArray("EntryUnitID", m_EntryUnitID);
	}
}
