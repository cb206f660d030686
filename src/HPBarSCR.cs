/*
 * Draws a health bar slider for a target unit, whose target and colour are set first by
 * _SettingData. Update waits until the target's status reports an hp other than 9999999, takes
 * that as the maximum and registers the target with the HUD control. After that it eases the
 * slider toward current hp over maximum and updates the optional number text. It destroys the bar
 * once hp is 0 and the slider has drained.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPBarSCR : MonoBehaviour {
    public HudControl m_HudControl;
    public GameObject targetGameObject;
    public StatusSCR m_StatusSCR;
    public int m_HPMAX;
    public Slider m_Slider;
    public Image m_ImageHpBar;
    public bool m_IsInit;
    public Text m_Text;
    public float m_HPOffesetY;

    void Update()
    {
        if ( !m_IsInit )
        {
            m_StatusSCR = targetGameObject.GetComponent<StatusSCR>();

            m_HPMAX = m_StatusSCR.m_UnitStatus.hp;
            // While hp still equals 9999999 the bar stays uninitialized and retries on the next
            // frame.
            if ( m_HPMAX != 9999999 )
            {
                m_IsInit = true;
                m_HudControl._SettingData(targetGameObject, m_HPOffesetY);
            }
        }
        else
        {
            UpdateSlider();
        }
    }

    void UpdateSlider()
    {
        // The lerp factor is deltaTime*20, so at 24 fps about 0.83 of the remaining gap closes
        // each frame.
        m_Slider.value = Mathf.Lerp( m_Slider.value, (float)m_StatusSCR.m_UnitStatus.hp / m_HPMAX, Time.deltaTime*20);

        if(m_Text != null) {
            m_Text.text = m_StatusSCR.m_UnitStatus.hp.ToString();
        }

        // The bar waits until the slider falls below 0.003 after hp reaches 0, so the drain
        // animation finishes before removal.
        if((m_StatusSCR.m_UnitStatus.hp == 0 && m_Slider.value <= 0.003f)|| targetGameObject == null) {
            Destroy(this.gameObject);
        }
    }

    public void _SettingData(GameObject obj, float hpOffesetY, bool isMine)
    {
        targetGameObject = obj;

        m_HPOffesetY = hpOffesetY;

        if(isMine) {
            m_ImageHpBar.color = new Color(0f, 150f/255f, 1f, 1f);
        }
        else {
            m_ImageHpBar.color = new Color(1f, 0f, 100f/255f, 1f);
        }
    }
}
