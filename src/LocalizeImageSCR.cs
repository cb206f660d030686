/*
 * Chooses one of the serialized sprites by the API manager's language ID when the object wakes.
 * The ID must be a valid index into m_Sprite, which has two slots by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeImageSCR : MonoBehaviour 
{
	public Image m_Image;
	public Sprite[] m_Sprite=new Sprite[2];


	void Awake()
	{
        m_Image.sprite = m_Sprite[SingletonMonoBehaviour<APIManagerSCR>.Instance.m_LanguageID];
    }
}
