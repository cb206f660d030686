/*
 * Builds one collection icon for each unit in the unit manager's status list and drives the icons'
 * Animators. Tapping selects at most one icon. _IsActiveAllFalse clears the selection and change
 * mode, and sets m_IsActiveChage so the next Update writes the flags into the "TapUsersUnit"
 * parameters. _DeckCollectionIconReset hides units already in the deck, greys out unavailable ones
 * and disables their buttons. Index i refers to the same icon in every list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DeckCollectionGroupSCR : MonoBehaviour {

    public GameObject                   m_PrefabDeckIcon;               // プレハブ親く
    public List<Animator>               m_ButtonAnimator;               // ボタンのAnimator
    public List<bool>                   m_IsActive;                     // アクティブかのフラグ
    public List<Image>                  m_ImageUnitIcon;                // ユニットアイコン
    public bool                         m_IsActiveChage;                // 変更の命令
    public List<GameObject>             m_ObjDeckCollectionIconList;    // Deckのアイコン個数
    public List<DeckIconSCR>            m_DeckIconSCRList;              // DeckアイコンのSCR
    public bool                         m_IsChangeMode;                 // 変更モード
    public int                          m_ChangeUnitID;                 // 変える前のユニットのID保留
    public List<Sprite>                 m_BackSpriteList;               // 背景の画像
    public List<Sprite>                 m_UnitSpriteList;               // ユニットの画像

    // Use this for initialization
    void Awake () {
        // DeckCollectionボタンの生成
        for (int i = 0; i < SingletonMonoBehaviour<UnitManagerSCR>.Instance.m_UnitStatusList.Count; i++)
        {
            // Clones are parented under the ScrollView/Contents child and named with a two-digit
            // index, such as "DeckUsersIcon (03)".
            GameObject newIcon = Instantiate(m_PrefabDeckIcon);

            // 配置配置
            newIcon.transform.SetParent(gameObject.transform.FindChild("ScrollView").gameObject.transform.FindChild("Contents").gameObject.transform, false);
            newIcon.name = "DeckUsersIcon (" + i.ToString("D2") + ")";

            // クラスに登録
            m_ObjDeckCollectionIconList.Add(newIcon);

            // ボタンリストの登録
            m_ButtonAnimator.Add(m_ObjDeckCollectionIconList[i].GetComponent<Animator>());

            // DeckIconSCRをとってくる
            m_DeckIconSCRList.Add(m_ObjDeckCollectionIconList[i].GetComponent<DeckIconSCR>());
            // Each icon gets its list index and the unit id from the status list.
            m_DeckIconSCRList[i]._SetID(i, SingletonMonoBehaviour<UnitManagerSCR>.Instance.m_UnitStatusList[i].id);

            // ユニットアイコンを登録
            m_ImageUnitIcon.Add(m_ObjDeckCollectionIconList[i].transform.FindChild("ImageDeckIcon").FindChild("ImageUnitIcon").GetComponent<Image>());

            // ボタンの状態登録
            m_IsActive.Add(false);
        }
        // The template is hidden only after cloning, so the clones start active.
        m_PrefabDeckIcon.SetActive(false);
    }
    
    // Use this for initialization
    void Start ()
    {
        // Runs in Start, after every Awake, so the deck entries and all icons exist by the time
        // the reset reads them.
        _DeckCollectionIconReset();
        _IsActiveAllFalse();
    }

    // Update is called once per frame
    void Update ()
    {
        if (m_IsActiveChage) {

            m_IsActiveChage = false;

            // Only parameters that differ are written, which avoids retriggering unchanged
            // animations.
            for( int i = 0; i < m_IsActive.Count; i++ ) {

                if( m_ButtonAnimator[i].GetBool("TapUsersUnit") != m_IsActive[i] ) {
                    m_ButtonAnimator[i].SetBool( "TapUsersUnit", m_IsActive[i] );
                }

            }
        }

        // 変更ボタンを押したら
        if ( m_IsChangeMode && m_ButtonAnimator[m_ChangeUnitID - 1].GetBool("ChangeMode") != m_IsChangeMode ) {
            // The animator index is the unit id minus 1, so unit id 1 maps to icon 0. This
            // requires m_ChangeUnitID to be at least 1 while change mode is on.
            m_ButtonAnimator[m_ChangeUnitID - 1].SetBool("ChangeMode", m_IsChangeMode);
        }

    }

    // ボタンがタップされたか(TapIDが必要)
    public void _TapCollectionGroup( int id ) {
        // Tapping the open icon closes everything. Tapping any other icon closes everything and
        // then opens that one, so at most one icon is open.
        if( m_IsActive[id] ) {
            _IsActiveAllFalse();
            SEManager.Instance._PlaySE(SEName.CLICK);
        }
        else {
            _IsActiveAllFalse();
            m_IsActive[id] = true;
            SEManager.Instance._PlaySE(SEManager.SE.Button);
        }
    }

    // すべて閉じる
    public void _IsActiveAllFalse() {

        for (int i = 0; i < m_IsActive.Count; i++)
        {
            if (m_IsActive[i])
            {
                m_IsActive[i] = false;
            }
        }

        // Closing all also leaves change mode.
        _ChangeMode(false);
        m_IsActiveChage = true;
    }

    // モードチェンジ
    public void _ChangeMode(bool flag) {
        m_IsChangeMode = flag;

        // ちゃんと戻す
        for (int i = 0; i < m_ButtonAnimator.Count; i++ ) {
            // Clears ChangeMode on every icon, not just the one that was being changed.
            if ( m_ButtonAnimator[i].GetBool("ChangeMode")){
                m_ButtonAnimator[i].SetBool("ChangeMode", false);
            }
        }
    }

    // DeckCollectionのIcon処理(停止されているのか判別する)
    public void _DeckCollectionIconReset () {
        List<int> unitIDList = new List<int>();
        
        // コレクション内今使っているのか判別
        for (int i = 0; i < m_DeckIconSCRList.Count; i++)
        {
            // There are three outcomes. A free unit stays white and tappable. A unit already in
            // the deck is hidden and greyed to 0.5. An icon with a negative m_ListID keeps its
            // active state, gets its background set to 0.25 and its unit image to black, and
            // cannot be tapped.
            bool iconOnOffFlag = true;
            float col = 1f;
            float col2 = 1f;
            if ( m_DeckIconSCRList[i].m_ListID >= 0 ) {

                // ユニット使用している
                for (int j = 0; j < SingletonMonoBehaviour<DeckManagerSCR>.Instance.m_EntryUnitID.Length; j++) {

                    // Deck entries are stored as strings and read with int.Parse, which throws a
                    // FormatException on text that is not numeric.
                    if ( m_DeckIconSCRList[i].m_UnitID == int.Parse(SingletonMonoBehaviour<DeckManagerSCR>.Instance.m_EntryUnitID[j] )) {
                        iconOnOffFlag = false;
                        col = 0.5f;
                        col2 = 0.5f;
                    }
                }
                m_ObjDeckCollectionIconList[i].SetActive(iconOnOffFlag);
            }
            else {
                iconOnOffFlag = false;
                col = 0.25f;
                col2 = 0f;
            }
            
            m_ObjDeckCollectionIconList[i].GetComponent<Button>().interactable = iconOnOffFlag;
            m_DeckIconSCRList[i].m_BackImage.color = new Color(col, col, col);
            m_DeckIconSCRList[i].m_UnitImage.color = new Color(col2, col2, col2);
        }
    }
}
