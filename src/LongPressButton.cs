using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A button whose onLongPress fires once it has been held for m_PressTime seconds, unless its scroll
/// begins a drag first.
/// </summary>
public class LongPressButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
	public LongPressScroll scroll;
	public UnityEvent onLongPress = new UnityEvent();
	public float m_PressTime = 0.5f;
	bool m_IsPressed;
	float m_Timer;

	void Update() {
		if (!m_IsPressed) {
			return;
		}
		// スクロール中は押していないことにする
		if (scroll != null && scroll.CheckPressedStill(this)) {
			EndPress();
			return;
		}
		m_Timer += Time.deltaTime;
		if (m_Timer >= m_PressTime) {
			EndPress();
			onLongPress.Invoke();
		}
	}

	public void OnPointerDown(PointerEventData eventData) {
		m_IsPressed = true;
		m_Timer = 0f;
		if (scroll != null) scroll.CheckPressedStill(this);
	}

	public void OnPointerUp(PointerEventData eventData) {
		EndPress();
	}

	public void OnPointerExit(PointerEventData eventData) {
		EndPress();
	}

	public void EndPress() {
		m_IsPressed = false;
		m_Timer = 0f;
	}
}
