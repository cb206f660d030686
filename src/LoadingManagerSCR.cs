/*
 * Animates a LOADING label with zero to three dots, moving one step every timerAlign seconds and
 * restarting after four steps, which is one second at the default 0.25.
 */
using UnityEngine;

using UnityEngine.UI;

public class LoadingManagerSCR : MonoBehaviour {
	public Text m_Text;
	public string m_TmpText;
	public float timer;
	public float timerAlign=0.25f;

	void Start()
	{

		m_TmpText=m_Text.text;
	}
	void Update()
	{
		timer+=Time.deltaTime;
		if(timer<1.0f*timerAlign)
		{
			m_TmpText="LOADING";
		}else if(timer<2.0f*timerAlign)
		{
			m_TmpText="LOADING.";
			
		}else if(timer<3.0f*timerAlign)
		{
			m_TmpText="LOADING..";
			
		}else if(timer<4.0f*timerAlign)
		{
			m_TmpText="LOADING...";
			
		}else timer=0;

		m_Text.text=m_TmpText;
	}
	
}
