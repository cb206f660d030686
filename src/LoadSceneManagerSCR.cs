/*
 * Drives the loading screen. Each frame it reads the init flags of eight singleton data managers
 * and moves a progress counter toward a cap set by how many flags are done. Once the counter is
 * full, it fades out and loads the next scene. LoadingBarSCR reads m_LoadCount and m_IsInit to
 * size its bar. m_IsInit is allocated in Awake, so it exists before either script's Update reads
 * it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneManagerSCR : MonoBehaviour
{
	public GameObject m_ObjUpdateDialog;
	public bool[] m_IsInit;
	int m_InitAPINum;
	/// <summary>
	/// Progress counts ten per finished flag. It rises by 2 each frame but is clamped to
	/// initCount*10, so with eight flags full progress is 80.
	/// </summary>
	public int m_LoadCount;
	public string tmpstring=string.Empty;


	void Awake()
    {
        for (int i = 0; i < 5; i++)
        {
            tmpstring += i.ToString();
            if (i != 5 - 1) tmpstring += ",";
        }
		Debug.Log(tmpstring.Length);
		// The eight slots match the eight flags copied in Update. If there are fewer slots, those
		// writes go out of range; if there are more, the extra slots stay false and the counter
		// never fills.
		m_InitAPINum=8;
		m_IsInit=new bool[m_InitAPINum];
		
	}
	void Start()
	{
		BgmManager.Instance.StopImmediately();

        //リロードシーンから来たかのチェック
        if (SceneManager.GetActiveScene().name == "_Reload") SingletonMonoBehaviour<DeviceStatusSCR>.Instance._DownLoad();

        //フェードのセットと開始
        SingletonMonoBehaviour<FadeManagerSCR>.Instance._Reset();
		SingletonMonoBehaviour<FadeManagerSCR>.Instance._SetFadeTime(0.25f);
	}
	void Update()
	{
		m_IsInit[0]=SingletonMonoBehaviour<DeviceStatusSCR>.Instance.m_IsInit;
		m_IsInit[1]=SingletonMonoBehaviour<UserStatusSCR>.Instance.m_IsInit;
		m_IsInit[2]=SingletonMonoBehaviour<UnitManagerSCR>.Instance.m_IsInit;
		m_IsInit[3]=SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_IsInit;
		m_IsInit[4]=SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_IsInit;
		m_IsInit[5]=SingletonMonoBehaviour<TreasureChestMasterDataSCR>.Instance.m_IsInit;
		m_IsInit[6]=SingletonMonoBehaviour<TreasureChestUsersDataSCR>.Instance.m_IsInit;
		m_IsInit[7]=SingletonMonoBehaviour<UsersLevelMasterSCR>.Instance.m_IsInit;
		
		// Only leading finished flags are counted, because the loop breaks at the first false.
		// Flags true, false, true give 1, even though a later one is done.
		int initCount=0;
		for(int i=0;i<m_IsInit.Length;i++)
		{		
			if(m_IsInit[i])
			{
				initCount++;
				if(initCount==m_IsInit.Length)
				{
				//全て完了した瞬間！
				}
			}
			else break;
		}
		// This compares last frame's count, before this frame's increment. With all eight flags
		// done it goes from 0 to 80 in 40 frames, and the clamp below holds it there.
		if (m_LoadCount == m_IsInit.Length * 10)
		{
            if (SceneManager.GetActiveScene().name == "_Load")
            {
                // Fade-out is requested every frame once progress is full. The switch happens on
                // the first frame the fader reports its end: _Title from _Load, and _Lobby from
                // any other scene such as _Reload.
                if (SingletonMonoBehaviour<FadeManagerSCR>.Instance.m_IsEnd)
                    SceneManager.LoadScene("_Title");
                SingletonMonoBehaviour<FadeManagerSCR>.Instance._FadeOut(0.25f);
            }
            else
            {
                if (SingletonMonoBehaviour<FadeManagerSCR>.Instance.m_IsEnd)
                    SceneManager.LoadScene("_Lobby");
                SingletonMonoBehaviour<FadeManagerSCR>.Instance._FadeOut(0.25f);
            }
		}
		m_LoadCount+=2;
		// Example: three leading flags done gives a cap of 30, so the count climbs 2 per frame to
		// 30 and waits there. If initCount falls, the count drops to the new cap.
		if(m_LoadCount>(initCount*10))
		{
			m_LoadCount=initCount*10;
		}
	}
}
