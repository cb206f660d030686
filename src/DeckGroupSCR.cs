/*
 * Manages the deck slot buttons, one for each entry in DeckManagerSCR.m_EntryUnitID. Awake finds
 * the slot objects by name and sets each slot's icon animator "UnitID" from the deck. Slot taps
 * follow the same at-most-one selection as the collection group, using "TapDeckUnit". Update
 * mirrors the collection group's change mode onto every slot. _DeckChange stores a new unit id as
 * a string in the deck, then refreshes the icons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DeckGroupSCR : MonoBehaviour {

    public DeckCollectionGroupSCR       m_DeckCollectionGroupSCR;       //
    public List<Animator>               m_ButtonAnimator;               // ボタンのAnimator
    public List<bool>                   m_IsActive;                     // アクティブかのフラグ
    public List<Animator>               m_ImageDeckIconAnimator;        // DeckIconのAnimator
    public bool                         m_IsActiveChage;                // 変更の命令
    public List<GameObject>             m_ObjDeckIconList;              // Deckのアイコン個数
    public List<DeckIconSCR>            m_DeckIconSCRList;              // DeckアイコンのSCR

    // Use this for initialization
    void Awake() {

        // DeckGroupのボタン処理登録
        for (int i = 0; i < SingletonMonoBehaviour<DeckManagerSCR>.Instance.m_EntryUnitID.Length; i++){

            // 複数個あるDeckボタンを登録
            m_ObjDeckIconList.Add(GameObject.Find("DeckIcon (" + i.ToString() + ")"));

            // ボタンリストの登録
            m_ButtonAnimator.Add(m_ObjDeckIconList[i].GetComponent<Animator>());
            m_ImageDeckIconAnimator.Add(m_ObjDeckIconList[i].transform.FindChild("ImageDeckIcon").GetComponent<Animator>());
            // The icon animator chooses its unit picture from this integer.
            m_ImageDeckIconAnimator[i].SetInteger("UnitID", int.Parse(SingletonMonoBehaviour<DeckManagerSCR>.Instance.m_EntryUnitID[i]));

            // DeckIconSCRをとってくる
            m_DeckIconSCRList.Add(m_ObjDeckIconList[i].GetComponent<DeckIconSCR>());
            // Stores the slot index and the unit id that was in the deck when Awake ran.
            m_DeckIconSCRList[i]._SetID(i, int.Parse(SingletonMonoBehaviour<DeckManagerSCR>.Instance.m_EntryUnitID[i]));

            // ボタンの状態登録
            m_IsActive.Add(false);
        }

    }
    // Update is called once per frame
    void Update ()
    {

        // 今のUnitで変更したときは変える(最適化)
        if (m_IsActiveChage) {

            m_IsActiveChage = false;

            for (int i = 0; i < m_IsActive.Count; i++)
            {

                if (m_ButtonAnimator[i].GetBool("TapDeckUnit") != m_IsActive[i])
                {
                    m_ButtonAnimator[i].SetBool( "TapDeckUnit", m_IsActive[i] );
                }

            }

        }

        // DeckCollectionがタップされたかを検知して、Deck上のユニットを変更するモードに変更する
        if(m_DeckCollectionGroupSCR.m_IsChangeMode) {
            // Slot 0 stands in for all slots, since every slot's ChangeMode is switched together.
            if (!m_ButtonAnimator[0].GetBool("ChangeMode"))
            {
                for (int i = 0; i < m_ButtonAnimator.Count; i++)
                {
                    // While change mode is on, the slot animations play at half speed.
                    m_ButtonAnimator[i].speed = 0.5f;
                    m_ButtonAnimator[i].SetBool("ChangeMode", true);
                }
            }
        } else {
            if ( m_ButtonAnimator[0].GetBool("ChangeMode") )
            {
                for (int i = 0; i < m_ButtonAnimator.Count; i++)
                {
                    // Leaving change mode puts normal speed back before ChangeMode is cleared.
                    m_ButtonAnimator[i].speed = 1f;
                    m_ButtonAnimator[i].SetBool("ChangeMode", false);
                }
            }
        }
        


    }

    // ボタンがタップされたか(TapIDが必要)
    public void _TapDeckGroup(int id)
    {
        // Tapping the open slot closes all slots; tapping another slot closes all and opens only
        // that one.
        if (m_IsActive[id])
        {
            // 全部閉じる
            _IsActiveAllFalse();
            SEManager.Instance._PlaySE(SEName.CLICK);
        }
        else
        {
            // 開ける前に自分のを開く
            _IsActiveAllFalse();
            m_IsActive[id] = true;
            SEManager.Instance._PlaySE(SEManager.SE.Button);
        }
    }

    // すべて閉じる
    public void _TapAllReset()
    {

        // 全部閉じる
        _IsActiveAllFalse();
        // Closes every slot and plays the click sound, even when nothing was open.
        SEManager.Instance._PlaySE(SEName.CLICK);
    }

    // すべて閉じる
    public void _IsActiveAllFalse()
    {

        for (int i = 0; i < m_IsActive.Count; i++)
        {
            if (m_IsActive[i])
            {
                m_IsActive[i] = false;

            }
        }
        
        // The Animator flags are actually written on the next Update.
        m_IsActiveChage = true;
    }

    // Deck上のユニット変更
    public void _DeckChange(int buttonID, int changeUnitID) {

        // Unitデータを変更する
        SingletonMonoBehaviour<DeckManagerSCR>.Instance.m_EntryUnitID[buttonID] = changeUnitID.ToString();

        // アイコン更新
        DeckIconReset();

    }

    // Iconのリセット
    private void DeckIconReset ()  {

        // Re-parses every deck entry into its icon animator. Only the animators change; the ids
        // held by m_DeckIconSCRList stay as they were set in Awake.
        for (int i = 0; i < m_ImageDeckIconAnimator.Count; i++ ) {

            m_ImageDeckIconAnimator[i].SetInteger( "UnitID", int.Parse(SingletonMonoBehaviour<DeckManagerSCR>.Instance.m_EntryUnitID[i]) );
        }
    }
}
