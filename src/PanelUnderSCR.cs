/*
 * Sets up the five deck slots at the bottom of the match screen. Awake passes each deck entry's
 * unit ID to its image animator and marks slots with ID 0 as empty. Once JudgeManager's m_Judge
 * differs from 99, Update clears the "Begin" flag on the base animator and, when it is assigned,
 * on the chat animator.
 */
using UnityEngine;

// マッチ画面の下部にあるユニット画像を押したらアニメーションする処理
public class PanelUnderSCR : MonoBehaviour {

    /* 変数 */
    // インスペクタ
    // コンポーネント
    public Animator m_AnimatorBase; // 下部アニメーター
    public Animator m_AnimatorChatActive; // チャットアニメーター
    // クラス
    public JudgeManagerSCR m_JudgeManagerSCR;
    // ゲームオブジェクト
    public GameObject[] m_Obj = new GameObject[5];
    // クラス
    public ButtonDeckSCR[] m_ButtonDeckSCR = new ButtonDeckSCR[5];
    // コンポーネント
    public Animator[] m_BattleDeckImageAnimator = new Animator[5];
    
    void Awake() {
        int unitID = 0; // 代入用
        for (int i = 0; i < m_BattleDeckImageAnimator.Length; i++) {
            // Each entry must parse as an integer, and m_EntryUnitID needs at least as many
            // entries as there are animators.
            unitID = int.Parse(SingletonMonoBehaviour<DeckManagerSCR>.Instance.m_EntryUnitID[i]);
            m_BattleDeckImageAnimator[i].SetInteger("UnitID", unitID);
            if (unitID == 0) { m_ButtonDeckSCR[i].m_IsDeck = false; }
        }
    }
    void Start() {
        m_JudgeManagerSCR = GameObject.Find("JudgeManager").GetComponent<JudgeManagerSCR>();
    }

    // Update is called once per frame
    void Update() {
        if (m_JudgeManagerSCR.m_Judge != 99) {
            // Checking the flag first means the SetBool calls happen only on the frame it is still
            // true.
            if (m_AnimatorBase.GetBool("Begin")) {
                m_AnimatorBase.SetBool("Begin", false);
                // The chat animator is optional; Unity's null test skips it when it is not
                // assigned.
                if (m_AnimatorChatActive) { m_AnimatorChatActive.SetBool("Begin", false); }
            }
        }
    }
}
