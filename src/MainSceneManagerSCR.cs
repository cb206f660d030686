/*
 * Runs the battle scene's timeline. It plays the opening for a fixed number of frames, then
 * unpauses and starts the time-limit, panel, chat and door animations. After that it watches the
 * judge manager for a verdict; a verdict stops play, hides chat and loads _Result additively.
 * m_IsStop is the pause flag that MainCameraSCR also reads. Start works out the match start time
 * from the server's Unix time plus the matching timer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

public class MainSceneManagerSCR : MonoBehaviour
{
	//デバッグ用他シーンから飛ぶとき用
	public bool m_IsDebugMode=false;

	//photonのマネージャー
	public PhotonManagerSCR m_PhotonManagerSCR;

	//審判マネージャー見つからなかったらNULLにしてください
	public JudgeManagerSCR m_JudgeManagerSCR;

	//カウント開始時の時間を記録
	public DateTime m_StartTime;

	//過去の時間を記録
	public DateTime m_OldTime;
	public bool isTimeSet = false;
	
	public Animator m_TimeLimitAnimator;
	public Animator m_PanelUnderAnimator;
	public Animator m_ChatButtonAnimator;
	public Animator m_DoorAnimator;
	public bool m_IsStop = true;


	/// <summary>
	/// The opening length is counted in frames, not seconds, so its duration depends on frame rate.
	/// The value 999 marks the countdown as finished.
	/// </summary>
	public int m_OpeningFrameCount = 95;
	public bool m_IsLastSpurt=false;
	//ネットワークでのID
	public byte m_NetworkID;

    public GameObject m_ObjChatManager;

	void Awake()
	{
		//photonのマネージャーを取得(無ければ)
		if(m_PhotonManagerSCR == null)
		{
			m_PhotonManagerSCR=GameObject.Find("PhotonManager").GetComponent<PhotonManagerSCR>();
		}

		// JudgeManager is optional. Without it no verdict is checked, and play never stops from
		// here.
		GameObject tmpObj=GameObject.Find("JudgeManager");
		if(tmpObj!=null)
		{
			//審判マネージャーのスクリプトを取りたい場合はこのようにしてね
			m_JudgeManagerSCR=tmpObj.GetComponent<JudgeManagerSCR>();
		}
		BgmManager.Instance.Play("Main0");
	}

	void Start()
	{
		//フェードのセットと開始
		SingletonMonoBehaviour<FadeManagerSCR>.Instance._Reset();
		
		m_OldTime=System.DateTime.Now;
		// Requires an object named MatchingManager in the loaded scenes, because GetComponent is
		// called straight on the Find result.
		MatchingManagerSCR matchingManagerSCR = GameObject.Find("MatchingManager").GetComponent<MatchingManagerSCR>();
		Debug.Log("StartTime" + m_StartTime);
		Debug.Log("ServerTime" + SingletonMonoBehaviour<TreasureChestManagerSCR>.Instance.UnixTimeToDateTime(SingletonMonoBehaviour<DeviceStatusSCR>.Instance.m_DeviceData.m_ServerTime));

		Debug.Log("StartTimeNEW" + SingletonMonoBehaviour<TreasureChestManagerSCR>.Instance.UnixTimeToDateTime(SingletonMonoBehaviour<DeviceStatusSCR>.Instance.m_DeviceData.m_ServerTime + matchingManagerSCR.m_Timer));
		// The matching timer is added to the server Unix time before conversion, so it must be in
		// the same units as that time.
		m_StartTime = SingletonMonoBehaviour<TreasureChestManagerSCR>.Instance.UnixTimeToDateTime(SingletonMonoBehaviour<DeviceStatusSCR>.Instance.m_DeviceData.m_ServerTime + matchingManagerSCR.m_Timer);
		Debug.Log(m_StartTime);

		BgmManager.Instance._PitchReset();
	}
	
	void Update()
	{
		
		if(m_IsStop)
		{
			if(m_OpeningFrameCount != 999)
			{
				m_OpeningFrameCount--;
				if (m_OpeningFrameCount<=0)
				{
					// Setting 999 stops the countdown from running again while m_IsStop is true,
					// such as after the verdict below has stopped play.
					m_OpeningFrameCount = 999;
					m_IsStop = false;
					// Only the time-limit animator's Begin is checked; if it is already set, none
					// of the four animators are touched.
					if(!m_TimeLimitAnimator.GetBool("Begin"))
					{
						m_TimeLimitAnimator.SetBool("Begin", true);
						m_PanelUnderAnimator.SetBool("Begin",true);
						m_ChatButtonAnimator.SetBool("Begin", true);
						m_DoorAnimator.SetBool("Begin", true);
					}
				}

			}
			// While stopped, the rest of Update is skipped, including the debug room join.
			return;
		}
		else
		{
			if(m_JudgeManagerSCR != null)
			{
				// Any m_Judge value other than 99 ends play a single time, because m_IsStop
				// becomes true and later frames return above.
				if(m_JudgeManagerSCR.m_Judge!=99 && m_IsStop == false)
				{
					m_IsStop=true;
                    if(m_ObjChatManager)
                    {
                     m_ObjChatManager.SetActive(false);
                    }
						
						// The result scene is loaded additively, so the battle scene stays loaded
						// underneath it.
						SceneManager.LoadSceneAsync("_Result",LoadSceneMode.Additive);
					
					BgmManager.Instance.Stop();
				}
			}
		}

		//デバッグ用(シングルで動かすとき)
		if(m_IsDebugMode && PhotonNetwork.connectionStateDetailed==PeerState.JoinedLobby)
		{
			// Runs every frame for as long as Photon still reports the joined-lobby state.
			PhotonNetwork.JoinRandomRoom ();
		}
	}
	
	//終了時に呼ばれます。
	public void _LeaveRoom()
	{

		// Leaves the Photon room, then loads _Lobby within the same call.
		PhotonNetwork.LeaveRoom();
		SceneManager.LoadScene("_Lobby");
	}

	

	public void _BGMChange()
	{
		BgmManager.Instance.Play("Main1");
	}
}
