using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The energy display of a battle: number and bar.
/// </summary>
public class ShowEnergySCR : MonoBehaviour {
	public Text m_Text;
	public Slider m_Slider;

	public void _SetShowEnergy(int energy, int energyMax) {
		m_Text.text = energy.ToString();
		m_Slider.value = (float)energy / energyMax;
	}
}
