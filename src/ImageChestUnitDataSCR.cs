/*
 * Reveals, one at a time, the units received from an opened treasure chest. Each _SetImage call
 * does one of three things: skips a running opening animation to idle, unloads the scene after the
 * last unit, or shows the next unit. Showing a unit plays the open sound and animations and fills
 * in rarity, level, experience, name, count and images for the next ID in the scene manager's
 * list. It then advances m_UnitCount and lowers the remaining counter on the chest image.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ImageChestUnitDataSCR : MonoBehaviour {
    
    public TreasureChestOpenSceneManagerSCR m_TreasureChestOpenSceneManagerSCR;
    public ImageTreasureChestOpenSCR m_ImageTreasureChestOpenSCR;

    public List<Sprite> m_BackSprite = new List<Sprite>();
    public List<Sprite> m_UnitSprite = new List<Sprite>();

    public Animator m_Animator;
    public Image m_BackImage;
    public Image m_UnitImage;

    public Text m_RarityText;
    public Text m_ExpText;
    public Text m_NameText;
    public Text m_LevelText;
    public Text m_GetNumText;

    public Slider m_ExpSlider;

    public int m_UnitCount;


    /// <summary>
    /// The rarity strings are indexed by rarity 0 to 2; m_LevelString is indexed by language ID.
    /// </summary>
    string[] m_RarityString = {"ノーマル", "レア", "スーパーレア"};
    string[] m_RarityStringENG = {"Normal", "Rare", "SuperRare"};
    string[] m_LevelString = {"レベル ", "Level "};
    
    void Start () {
        _SetImage();
    }

    public void _SetImage() {

        // A call during a "Begin"-tagged state only jumps to Idle without advancing, so a tap
        // during the animation skips it rather than showing another unit.
        if(m_Animator.GetCurrentAnimatorStateInfo(0).IsTag("Begin")) {
            m_Animator.SetTrigger("Idle");
            return;
        }

        // Once every unit has been shown, the next call unloads the scene instead.
        if(m_UnitCount == m_TreasureChestOpenSceneManagerSCR.m_UnitIDList.Count) {
            m_TreasureChestOpenSceneManagerSCR._UnloadScene();
            return;
        }

        SEManager.Instance._PlaySE(SEName.TREASURE_CHEST_OPEN);
        m_Animator.SetTrigger("Begin");

        m_ImageTreasureChestOpenSCR.m_Animator.SetTrigger("Begin");
        int unitID = m_TreasureChestOpenSceneManagerSCR.m_UnitIDList[m_UnitCount];
        Debug.Log("unitID" + unitID);
        int rare = UnitManagerSCR.Instance.m_UnitStatusList[unitID].rarity;
        if(APIManagerSCR.Instance.m_LanguageID == 0) {
            m_RarityText.text = m_RarityString[rare];
        }
        else {
            m_RarityText.text = m_RarityStringENG[rare];
        }

        int lv = 0;
        int exp = 0;

        for(int i = 0; i < UsersUnitStatusSCR.Instance.m_UsersUnitStatusList.Count; i++)
        {
            // Owned entries use IDs one higher than the list index, so index 0 matches unit_id 1.
            // If several entries match, the last one wins.
            if(UsersUnitStatusSCR.Instance.m_UsersUnitStatusList[i].unit_id == unitID + 1)
            {
                lv = UsersUnitStatusSCR.Instance.m_UsersUnitStatusList[i].level;
                exp = UsersUnitStatusSCR.Instance.m_UsersUnitStatusList[i].exp;
            }
        }

        //0. normal  1. rare  2. superRare
        if(lv == 0) { lv = 1; }
        // An unowned unit keeps level 0, which the line above raises to 1, so the table lookups
        // below use index 0.
        m_LevelText.text = m_LevelString[APIManagerSCR.Instance.m_LanguageID] + lv.ToString();
        m_ExpText.text = exp.ToString() + " / ";

        // needExp starts at 1 so an unlisted rarity still divides safely.
        int needExp = 1;

        switch(rare) {
        case 0:
            needExp = ExpManagerSCR.Instance.m_ExpNormalUnit[lv - 1];
            break;
        case 1:
            needExp = ExpManagerSCR.Instance.m_ExpRareUnit[lv - 1];
            break;
        case 2:
            needExp = ExpManagerSCR.Instance.m_ExpSuperRareUnit[lv - 1];
            break;
        }

        m_ExpText.text += needExp.ToString();

        // For example, 30 exp with 120 needed fills the slider to 0.25.
        m_ExpSlider.value = (float)exp / needExp;

        m_NameText.text = UnitManagerSCR.Instance.m_UnitStatusList[unitID].name;
        m_GetNumText.text = "x" + m_TreasureChestOpenSceneManagerSCR.m_UnitGetNum[unitID].ToString();
        m_BackImage.sprite = m_BackSprite[UnitManagerSCR.Instance.m_UnitStatusList[unitID].rarity];
        m_UnitImage.sprite = m_UnitSprite[unitID];

        m_UnitCount++;

        // The chest image's remaining counter drops by one for each unit shown.
        m_ImageTreasureChestOpenSCR._SetUnitNum();

        // The count is held at the list size, which the check at the top uses to detect the end.
        if(m_UnitCount >= m_TreasureChestOpenSceneManagerSCR.m_UnitIDList.Count) {
            m_UnitCount = m_TreasureChestOpenSceneManagerSCR.m_UnitIDList.Count;
        }
    }

    void Update () {
        
    }
}
