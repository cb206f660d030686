/*
 * Places the battle camera once both towers exist, but only in the _Main, _CPU and _Own scenes. It
 * waits until the main scene manager is no longer stopped and Tower0 and Tower1 can both be found.
 * It then sets the camera's side from the network ID and hands both towers to ProCamera2D as
 * targets. m_IsInit makes this setup run once; until then it retries every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using Com.LuisPedroFonseca.ProCamera2D;

public class MainCameraSCR : MonoBehaviour {

	public MainSceneManagerSCR m_MainSceneManagerSCR;//メインシーンのマネージャーのオブジェクト
	
	bool m_IsInit=false;

	public Transform[] m_TowerTrans=new Transform[2];


	void Start()
	{
        // In other scenes the manager reference is not looked up, and Update skips all its work
        // there too.
        if (SceneManager.GetActiveScene().name == "_Main"
        || SceneManager.GetActiveScene().name == "_CPU"
        || SceneManager.GetActiveScene().name == "_Own")
			m_MainSceneManagerSCR=GameObject.Find("MainSceneManager").GetComponent<MainSceneManagerSCR>();
	}
	
	void Update () {
        if (SceneManager.GetActiveScene().name == "_Main"
        || SceneManager.GetActiveScene().name == "_CPU"
        || SceneManager.GetActiveScene().name == "_Own")
        {
			if(!m_MainSceneManagerSCR.m_IsStop && !m_IsInit)
			{
				if(GameObject.Find("Tower0") != null && GameObject.Find("Tower1") != null)
				{
					// Network ID 1 views from z=10, turned 180 degrees to face back toward the
					// origin. This mirrors the z=-10 view used for every other ID.
					if(m_MainSceneManagerSCR.m_NetworkID==1)
					{
						Debug.Log("Camera");
						transform.eulerAngles=new Vector3(0,180,0);
						transform.position=new Vector3(0,1.45f,10);
					}else
					{
						transform.eulerAngles=new Vector3(0,0,0);
						transform.position=new Vector3(0,1.45f,-10);
					}
					ProCamera2D.Instance.enabled = true;
					m_TowerTrans[0] = GameObject.Find("Tower0").transform;
					m_TowerTrans[1] = GameObject.Find("Tower1").transform;
					// The 1, 1 arguments give both towers equal horizontal and vertical influence
					// on the framing.
					ProCamera2D.Instance.AddCameraTarget(m_TowerTrans[0], 1, 1);
					ProCamera2D.Instance.AddCameraTarget(m_TowerTrans[1], 1, 1);

                    m_IsInit = true;
				}

			}
        }
    }
}
