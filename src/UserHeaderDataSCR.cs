using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two player headers of a battle (0 own, 1 opponent): name, rate, level and flag.
/// </summary>
public class UserHeaderDataSCR : MonoBehaviour {
	public Text[] m_TextName = new Text[2];
	public Text[] m_TextRate = new Text[2];
	public Text[] m_TextLevel = new Text[2];
	public Image[] m_ImageFlag = new Image[2];

	public void _SetHeaderData(int side, string userName, int rate, int level, string country) {
		m_TextName[side].text = userName;
		m_TextRate[side].text = rate.ToString();
		m_TextLevel[side].text = level.ToString();
		foreach (Sprite flag in Resources.LoadAll<Sprite>("Textures/Flags")) {
			if (flag.name.ToUpper() == country) {
				m_ImageFlag[side].sprite = flag;
			}
		}
	}
}
