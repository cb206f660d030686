/*
 * Runs the level-up screen for one unit. Start looks up the unit in the shared singletons, works
 * out its before-and-after HP, damage-per-second and damage, and fills the level and experience
 * labels. Each frame, Update reads which "Phase" animator state is playing and animates the
 * matching part: the experience bar drains, the level rises, then each stat counts up. It writes
 * m_PhaseNum back to the animator, so the animator and this code take turns moving the sequence
 * forward. _TapButton lets the player skip ahead, or close the scene once everything is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;


public class LevelUpSceneManagerSCR : MonoBehaviour
{
    /// <summary>
    /// For each stat array, index 0 is the value currently shown and counted up in Update, and
    /// index 1 is the increase gained this level.
    /// </summary>
    public int[] m_HPNum = new int[2];
    public int[] m_DamageParSecondNum = new int[2];
    public int[] m_DamageNum = new int[2];

    public Text[] m_TextHP = new Text[2];
    public Text[] m_TextDamageParSecond = new Text[2];
    public Text[] m_TextDamage = new Text[2];

    public DeckCollectionGroupSCR m_DeckCollectionGroupSCR;
    public DeckGroupSCR m_DeckGroupSCR;
    public ShopCardManagerSCR m_ShopCardManagerSCR;

    public Animator m_Animator;
    public Animator m_AnimatorUnitIcon;

    public Text m_TextExp;
    public int m_ExpNum;
    public int m_ExpNumBase;

    public Text m_TextName;
    public Text m_TextLevel;

    public int m_LevelNum;

    /// <summary>
    /// Each limit is the shown value plus the increase, and it is the value where counting up
    /// stops.
    /// </summary>
    public int m_HPLimit;
    public int m_DamageParSecondLimit;
    public int m_DamageLimit;

    public RectTransform m_RectTransformExpBar;
    /// <summary>
    /// This is the full width of the experience bar, and it matches the 160 divisor in Update.
    /// </summary>
    public float m_SizeDeltaX = 160;

    /// <summary>
    /// Update sends this value to the animator's "Phase" parameter every frame, and only this
    /// script changes it.
    /// </summary>
    public int m_PhaseNum;

    public string m_AnimationStateName = "LevelUpGroup@Phase";

    /// <summary>
    /// Holds one label per language, picked by APIManagerSCR's m_LanguageID.
    /// </summary>
    public string[] m_LevelText = {"レベル：", "Level:"};

    void Start()
    {
        m_DeckCollectionGroupSCR = GameObject.Find("DeckCollectionGroup").GetComponent<DeckCollectionGroupSCR>();
        m_DeckGroupSCR = GameObject.Find("DeckGroup").GetComponent<DeckGroupSCR>();
        m_ShopCardManagerSCR = GameObject.Find("ImageCardWindow").GetComponent<ShopCardManagerSCR>();

        // If no entry matches m_LevelUpUnitID, unitStatus keeps its newly constructed value.
        UnitManagerSCR.UnitStatus unitStatus = new UnitManagerSCR.UnitStatus();

        for(int i=0; i<SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_UnitStatusNowList.Count; i++)
        {
            if(SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_UnitStatusNowList[i].id == SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_LevelUpUnitID)
            {
                unitStatus = SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_UnitStatusNowList[i];
                break;
            }
        }

        m_AnimatorUnitIcon.SetInteger("UnitID", SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_LevelUpUnitID);

        m_TextName.text = unitStatus.name;

        m_HPNum[0] = unitStatus.hp;

        Debug.Log(SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_LevelUpUnitID-1);
        Debug.Log(SingletonMonoBehaviour<UnitManagerSCR>.Instance.m_UnitStatusList[SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_LevelUpUnitID-1].rarity);
        Debug.Log(SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_LevelGrow[SingletonMonoBehaviour<UnitManagerSCR>.Instance.m_UnitStatusList[SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_LevelUpUnitID-1].rarity]);

        // Unit ids start at 1, so the master list is indexed with id-1. The growth factor depends
        // on rarity, and the increase is rounded up. For example, 100 HP with a factor of 0.25
        // gives +25, so the limit is 125.
        m_HPNum[1] = Mathf.CeilToInt(unitStatus.hp * SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_LevelGrow[SingletonMonoBehaviour<UnitManagerSCR>.Instance.m_UnitStatusList[SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_LevelUpUnitID-1].rarity]);
        m_HPLimit = m_HPNum[0] + m_HPNum[1];

        m_DamageNum[0] = unitStatus.damage;
        m_DamageNum[1] = Mathf.CeilToInt(unitStatus.damage * SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_LevelGrow[SingletonMonoBehaviour<UnitManagerSCR>.Instance.m_UnitStatusList[SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_LevelUpUnitID-1].rarity]);
        m_DamageLimit = m_DamageNum[0] + m_DamageNum[1];

        // The DPS increase is the floored DPS at the new damage minus the floored DPS at the old
        // damage. For example, damage 10, +3 and speed 2 give a base of 5 and an increase of
        // floor(13/2)-5 = 1.
        m_DamageParSecondNum[0] = Mathf.FloorToInt(unitStatus.damage / unitStatus.attacking_speed);
        m_DamageParSecondNum[1] = Mathf.FloorToInt(m_DamageLimit / unitStatus.attacking_speed) - Mathf.FloorToInt(m_DamageNum[0] / unitStatus.attacking_speed);
        m_DamageParSecondLimit = m_DamageParSecondNum[0] + m_DamageParSecondNum[1];

        for (int i = 0; i < m_TextHP.Length; i++)
        {
            m_TextHP[i].text = string.Empty;
            m_TextDamageParSecond[i].text = string.Empty;
            m_TextDamage[i].text = string.Empty;
        }

        // -1 marks that no experience value has been found yet. It stays -1 if the unit's rarity
        // is not 0, 1 or 2.
        m_ExpNum = m_ExpNumBase = -1;

        for(int i=0; i<SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList.Count; i++)
        {
            if(SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[i].unit_id == SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_LevelUpUnitID)
            {
                m_LevelNum = SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[i].level;
                m_TextLevel.text = m_LevelText[SingletonMonoBehaviour<APIManagerSCR>.Instance.m_LanguageID] + m_LevelNum.ToString();

                switch(SingletonMonoBehaviour<UnitManagerSCR>.Instance.m_UnitStatusList[SingletonMonoBehaviour<UsersUnitStatusSCR>.Instance.m_UsersUnitStatusList[i].unit_id-1].rarity)
                {
                    case 0:
                        // The experience tables are indexed by level-1, so levels start at 1.
                        m_ExpNum = SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpNormalUnit[m_LevelNum-1];
                        break;

                    case 1:
                        m_ExpNum = SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpRareUnit[m_LevelNum-1];
                        break;

                    case 2:
                        m_ExpNum = SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_ExpSuperRareUnit[m_LevelNum-1];
                        break;
                }

                // Setting the base equal to the current value starts the bar full, and it drains
                // from here during phase 1.
                m_ExpNumBase = m_ExpNum;

                m_TextExp.text = m_ExpNum.ToString() + " / " + m_ExpNumBase.ToString();

                break;
            }
            else
            {
                if(m_ExpNum != -1)
                    break;
            }
        }

        SingletonMonoBehaviour<DeviceStatusSCR>.Instance._DownLoadAllAPI();

        SEManager.Instance._PlaySE(22);
        SEManager.Instance._PlaySE(23);

        BgmManager.Instance.SetVolumeChange(0.1f, 0.2f, 0.0f);
        // The third argument is 1.1 times the length of clip 23, the sound just played.
        BgmManager.Instance.SetVolumeChange(1.0f, 1.0f, SEManager.Instance.audioClip[23].length*1.1f);
    }

    void Update()
    {
        int phase = -1;

        // Animator states are named m_AnimationStateName plus a digit from 0 to 8. If none of them
        // is playing, phase stays -1 and no case runs.
        for(int i=0; i<9; i++)
        {
            if(m_Animator.GetCurrentAnimatorStateInfo(0).IsName(m_AnimationStateName + i.ToString()))
            {
                phase = i;
                break;
            }
        }

        int step = 1;

        switch(phase)
        {
            case 0:
                break;

            case 1:
                // The bar shrinks by 80 units per second, so it drains from 160 in 2 seconds. The
                // label scales with it: at a width of 80 and a base of 100, it shows
                // ceil(80/160*100) = 50.
                m_SizeDeltaX -= Time.deltaTime * 80.0f;
                m_ExpNum = Mathf.CeilToInt(m_SizeDeltaX/160.0f*m_ExpNumBase);

                if(m_SizeDeltaX < 0.0f)
                {
                    m_ExpNum = 0;
                    m_SizeDeltaX = 0.0f;
                    // Moving to phase 2 only once the bar is empty hands control back to the
                    // animator.
                    m_PhaseNum = 2;
                }

                m_TextExp.text = m_ExpNum.ToString() + " / " + m_ExpNumBase.ToString();

                m_RectTransformExpBar.sizeDelta = new Vector2(m_SizeDeltaX, 26.0f);

                break;

            case 2:
                m_TextLevel.text = m_LevelText[SingletonMonoBehaviour<APIManagerSCR>.Instance.m_LanguageID] + (m_LevelNum+1).ToString();

                m_RectTransformExpBar.sizeDelta = new Vector2(0.0f, 26.0f);

                m_ExpNum = 0;

                m_TextExp.text = m_ExpNum.ToString() + " / " + m_ExpNumBase.ToString();

                m_PhaseNum = 3;

                break;

            case 3:
                // Counting goes up by a tenth of the increase, and by at least 1. With +25 the
                // step is 2, so from 100 it passes 125 on the 13th frame and is clamped to the
                // limit there.
                if(m_HPNum[1] / 10 < 1)
                    step = 1;
                else
                    step = m_HPNum[1] / 10;

                m_HPNum[0] = m_HPNum[0] + step;

                // The check only triggers above the limit. A value that lands exactly on the limit
                // takes one more frame to be clamped and move to the next phase.
                if(m_HPNum[0] > m_HPLimit)
                {
                    m_HPNum[0] = m_HPLimit;
                    m_PhaseNum = 4;

                    m_TextHP[1].text = " +" + m_HPNum[1].ToString();
                }

                m_TextHP[0].text = m_HPNum[0].ToString();

                break;

            case 4:
                break;

            case 5:
                if(m_DamageParSecondNum[1] / 10 < 1)
                    step = 1;
                else
                    step = m_DamageParSecondNum[1] / 10;

                m_DamageParSecondNum[0] = m_DamageParSecondNum[0] + step;

                if(m_DamageParSecondNum[0] > m_DamageParSecondLimit)
                {
                    m_DamageParSecondNum[0] = m_DamageParSecondLimit;
                    m_PhaseNum = 6;

                    m_TextDamageParSecond[1].text = " +" + m_DamageParSecondNum[1].ToString();
                }

                m_TextDamageParSecond[0].text = m_DamageParSecondNum[0].ToString();

                break;

            case 6:
                break;

            case 7:
                if(m_DamageNum[1] / 10 < 1)
                    step = 1;
                else
                    step = m_DamageNum[1] / 10;

                m_DamageNum[0] = m_DamageNum[0] + step;

                if(m_DamageNum[0] > m_DamageLimit)
                {
                    m_DamageNum[0] = m_DamageLimit;
                    m_PhaseNum = 8;

                    m_TextDamage[1].text = " +" + m_DamageNum[1].ToString();
                }

                m_TextDamage[0].text = m_DamageNum[0].ToString();

                break;

            case 8:
                // Sets every stat label to its final value, so a tap that skips ahead with
                // _TapButton still shows the full result.
                m_TextHP[0].text = m_HPLimit.ToString();
                m_TextHP[1].text = " +" + m_HPNum[1].ToString();

                m_TextDamageParSecond[0].text = m_DamageParSecondLimit.ToString();
                m_TextDamageParSecond[1].text = " +" + m_DamageParSecondNum[1].ToString();

                m_TextDamage[0].text = m_DamageLimit.ToString();
                m_TextDamage[1].text = " +" + m_DamageNum[1].ToString();

                break;

            default:
                break;
        }

        // Update writes the phase every frame, so the animator always follows the latest change
        // from the code or a tap.
        m_Animator.SetInteger("Phase", m_PhaseNum);
    }

    /// <summary>
    /// Before phase 2, a tap skips the bar draining. From phase 2 up to 7, it jumps to phase 8 and
    /// the final numbers. At phase 8 or later, it closes this scene.
    /// </summary>
    public void _TapButton()
    {
        if(m_PhaseNum < 2)
        {
            m_PhaseNum = 2;
        }
        else if(m_PhaseNum < 8)
        {
            m_PhaseNum = 8;
        }
        else
        {
            // Clears m_IsInit on the shop card manager before the scene is unloaded.
            m_ShopCardManagerSCR.m_IsInit = false;

            Debug.Log("UnLoad");
            SceneManager.UnloadScene("_LevelUp");
        }
    }
}
