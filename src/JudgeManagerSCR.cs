/*
 * Records the match result as a byte taken from JudgeName. Update turns the Photon manager's
 * disconnect flag into a DISCONNECT result and clears the flag, so the result is set once.
 * _SetJudge stores the result, sets the time scale to 1 and schedules TimeReset a second later,
 * which sets it to 1 again.
 */
using UnityEngine;

public class JudgeManagerSCR : MonoBehaviour
{
    public MainSceneManagerSCR m_MainSceneManagerSCR;
    public PhotonManagerSCR m_PhotonManagerSCR;
    public byte m_NetworkID;

    public enum JudgeName
    {
        LOSE,
        WIN,
        DISCONNECT,
        DRAW,
        MAX
    }
    /// <summary>
    /// 99 lies outside JudgeName's values 0 to 4, so it matches no result until _SetJudge runs.
    /// </summary>
    public byte m_Judge = 99;
    public int m_TreasureChestID;
    public int m_TreasureChestPos;

    //-------------------------------------------------------------

	void Awake() {
        m_PhotonManagerSCR = GameObject.Find("PhotonManager").GetComponent<PhotonManagerSCR>();
        m_NetworkID = m_PhotonManagerSCR.m_NetworkID;
	}
    // Update is called once per frame
    void Update()
    {
        if ( m_PhotonManagerSCR.m_IsPlayerDisconnected )
        {
            m_PhotonManagerSCR.m_IsPlayerDisconnected = false;
            _SetJudge( (byte)JudgeName.DISCONNECT );
        }
    }

    public void _SetJudge(byte judgeNum)
    {
        m_Judge = judgeNum;

        Time.timeScale = 1;

        Debug.Log("SetJudge" + m_Judge);
		// Invoke finds TimeReset by its name string, so renaming that method would stop this call
		// without a compile error.
		Invoke("TimeReset", 1f);
    }

    void TimeReset() {
        Debug.Log("TimeReset" + m_Judge);
        Time.timeScale = 1f;
    }
}
