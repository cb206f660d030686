/*
 * Handles leaving the lobby for matchmaking. A UI call to _SceneJump starts a fade, saves the
 * entry units, starts the pre-battle download and sets m_IsSceneJump. From then on, Update polls
 * five singleton init flags every frame. It loads _Matching once all five are done and the fade
 * has ended. Before _SceneJump is called, Update does nothing.
 */
using UnityEngine;

using UnityEngine.SceneManagement;


using UnityEngine.UI;


public class LobbySceneManagerSCR : MonoBehaviour 
{

	public PhotonManagerSCR m_PhotonManagerSCR;
	public AdColonyInterstitialManagerSCR m_AdColonyInterstitialManagerSCR;

	public bool m_IsSceneJump=false;

	//フラグ
	public bool[] m_IsInit;//成功、完了フラグ
	/// <summary>
	/// Start sets this back to 5 whatever the inspector holds, matching the five flags read in
	/// Update.
	/// </summary>
	public  int m_InitAPINum=5;//初期化時の同時起動API数

	void Start () 
	{
		m_PhotonManagerSCR=GameObject.Find("PhotonManager").GetComponent<PhotonManagerSCR>();
		m_AdColonyInterstitialManagerSCR=GameObject.Find("AdColonyManager").GetComponent<AdColonyInterstitialManagerSCR>();

		m_InitAPINum=5;
		m_IsInit=new bool[m_InitAPINum];
		
		BgmManager.Instance.Play("Title");

		//フェードのセットと開始
		SingletonMonoBehaviour<FadeManagerSCR>.Instance._Reset();
	}
	void Update()
	{
		if(m_IsSceneJump)
		{
			//成功Flagの判定
			m_IsInit[0]=SingletonMonoBehaviour<DeviceStatusSCR>.Instance.m_IsInit;
			m_IsInit[1]=SingletonMonoBehaviour<UserStatusSCR>.Instance.m_IsInit;
			m_IsInit[2]=SingletonMonoBehaviour<UnitManagerSCR>.Instance.m_IsInit;
			m_IsInit[3]=SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_IsInit;

			m_IsInit[4]=SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_IsInit;
			
			//全て完了しているかの判定
			int initCount=0;
			// Stops at the first unfinished flag, so initCount equals the length only when every
			// flag is true.
			for(int i=0;i<m_IsInit.Length;i++)
			{		
				if(m_IsInit[i])
				{
					initCount++;
				}
				else break;
			}
			if(initCount==m_IsInit.Length)
			{
				// Both conditions are checked again every frame, so whichever finishes last, the
				// fade or the flags, triggers the load.
				if(SingletonMonoBehaviour<FadeManagerSCR>.Instance.m_IsEnd)
				{
					SceneManager.LoadScene("_Matching");
				}
			}
		}
	}
	public void _SceneJump(string sceneName)
	{

		// Clears the Photon manager's m_IsConnectLock ahead of the jump.
		m_PhotonManagerSCR.m_IsConnectLock=false;
		SingletonMonoBehaviour<DeckManagerSCR>.Instance._SaveEntryUnit();
		SingletonMonoBehaviour<FadeManagerSCR>.Instance._FadeOut(0.5f);
		// Turns on the polling in Update. Calling this method twice repeats the save, the sound
		// and the download.
		m_IsSceneJump=true;
		SEManager.Instance._PlaySE(SEManager.SE.Decide);

        //対戦前のダウンロードを開始
        SingletonMonoBehaviour<DeviceStatusSCR>.Instance._DownLoadBattleBefore();

    }
}
