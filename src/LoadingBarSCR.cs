/*
 * Sets a loading bar's width from the load manager's progress, full width being 1136 and height
 * 16; a count of 40 out of 80 gives a width of 568.
 */
using UnityEngine;

public class LoadingBarSCR : MonoBehaviour {

	public LoadSceneManagerSCR m_LoadSceneManagerSCR;
	public RectTransform m_LoadingBarRect;

	void Update()
	{
		m_LoadingBarRect.sizeDelta=new Vector2((float)m_LoadSceneManagerSCR.m_LoadCount/(m_LoadSceneManagerSCR.m_IsInit.Length*10)*1136f,16);
		
	}
}
