using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's gold; the total comes from the user status singleton every frame, and a rise
/// is counted up one a frame.
/// </summary>
public class CoinDisplaySCR : MonoBehaviour {

	public Text m_Text;
    public int m_GoldNow;
    public int m_GoldNew;

    // Use this for initialization
    void Start () {
        // サーバから現在の貯蓄を取得
         m_GoldNew = SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.gold;
        m_GoldNow = m_GoldNew;
	}

    // Update is called once per frame
    void Update () {
        // サーバから現在の貯蓄を取得
        m_GoldNew = SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.gold;

        if (m_GoldNow < m_GoldNew)
        {
            // カウントがする動きを演出
            m_GoldNow ++;
        }
        else
        {
            m_GoldNow = m_GoldNew;
        }

        // ,を加える
        m_Text.text = m_GoldNow.ToString( "#,0" );
    }
}
