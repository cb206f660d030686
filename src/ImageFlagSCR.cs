/*
 * Loads every flag sprite under Resources "Textures/Flags" in Awake. In Start it shows the first
 * flag whose upper-cased name equals the user's country; if none matches, the image keeps its
 * current sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ImageFlagSCR : MonoBehaviour {

    public Image m_FlagImage;
    public List<Sprite> m_FlagSprite = new List<Sprite>();

    public ImageFlagSCR() {
    }
    void Awake() {
       
        m_FlagSprite.AddRange(Resources.LoadAll<Sprite>("Textures/Flags"));
    }

    void Start () {
        for(int i = 0; i < m_FlagSprite.Count; i++){
            // Only the sprite name is upper-cased, so a sprite named "jp" matches the country
            // value "JP" but not "jp".
            if(m_FlagSprite[i].name.ToUpper() == UserStatusSCR.Instance.m_UserStatusData.country) {
                m_FlagImage.sprite = m_FlagSprite[i];
                break;
            }
        }
    }
    void Update () {      
    }
}
