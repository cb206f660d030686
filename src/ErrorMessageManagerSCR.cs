/*
 * Shows a coloured message on a panel that Update hides after m_ShowTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a message in a colour for a few seconds.
/// </summary>
public class ErrorMessageManagerSCR : SingletonMonoBehaviour<ErrorMessageManagerSCR> {
	public GameObject m_ObjBack;
	public Text m_Text;
	public float m_ShowTime = 3f;
	public float m_Timer;

	public void _ErrorMessage(string message) {
		_ErrorMessage(message, Color.white);
	}

	public void _ErrorMessage(string message, Color color) {
		Debug.Log("[message] " + message);
		m_Text.text = message;
		m_Text.color = color;
		m_ObjBack.SetActive(true);
		// Resetting the timer gives a new message the full display time, even if one is already
		// showing.
		m_Timer = 0f;
	}

	void Update() {
		if (!m_ObjBack.activeSelf) {
			return;
		}
		m_Timer += Time.deltaTime;
		if (m_Timer > m_ShowTime) {
			m_ObjBack.SetActive(false);
		}
	}
}
