/*
 * Snaps a vertical scroll content to one of three pages, each m_NodeHeight tall. After _SetUp,
 * Update works out the page from the current position, unless _SetID has chosen one. While the
 * content is not tapped, Update eases it toward the centre of the current page. _SetFlick steps
 * the page and clamps it to 0–2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentControllerSCR : MonoBehaviour {

    public RectTransform m_RectTransform;       // スクロールなどのサイズ管理(0 * 0 * 0以外ならSizeDeltaで場所を移動できる)
    public int m_ID;                            // 何番目の中身なのかを出してくれる
    public int m_NodeNum = 3;                   // 指定した数(予想値)
    public int m_NodeHeight = 640;              // このオブジェクトの高さ(ここでは640)
    public bool m_IsTap;                        // タップ判定
    public bool m_IsSetUp;                      // フリック判定
    public bool m_IsSetID;                      // IDの場所から判定
    public Vector3 m_Targetpos;                 // 目標地点
    public float m_Speed = 1f;

	// Update is called once per frame
	void Update () {

        // 場所判定
        if ( m_IsSetUp && !m_IsSetID ){
            m_IsSetUp = false;

            // With a height of 640, y = 300 gives page 0, y = 700 gives page 1, and y = 1500 gives
            // page 2.
            if ( m_RectTransform.anchoredPosition.y < m_NodeHeight ) {

                //スクロールViewのY座標(0~640)0
                m_ID = 0;

            }  else if ( m_RectTransform.anchoredPosition.y >= m_NodeHeight && m_RectTransform.anchoredPosition.y < m_NodeHeight * 2 ){

                //スクロールViewのY座標(640~1280)1
                m_ID = 1;

            }  else if ( m_RectTransform.anchoredPosition.y >= m_NodeHeight * 2){

                //スクロールViewのY座標(1280~1920)2
                m_ID = 2;

            }

        }

        if( !m_IsTap ) {
            // ぼにょが抜ける
            m_Targetpos = new Vector3(0f,(m_NodeHeight / 2) + (m_NodeHeight * m_ID), 0f);
            // A Lerp factor of deltaTime × speed closes part of the gap each frame, so the motion
            // slows as the content nears the target.
            m_RectTransform.anchoredPosition = Vector3.Lerp( m_RectTransform.anchoredPosition, m_Targetpos, Time.deltaTime * m_Speed );
        }

        
    }

    // 変更したいときに呼んでください
    // 変更リクエスト
    public void _SetFlick( int num ){
        m_ID += num;

        // 枠内にとどめる
        if (m_ID < 0) {
            m_ID = 0;
        }else if (m_ID > 2){
            m_ID = 2;
        }

        // Clearing m_IsSetUp stops Update from overriding the flicked page with the position-based
        // one.
        m_IsSetUp = false;

    }

    // 外側からTrue設定
    public void _SetUp() {
        m_IsSetUp = true;
    }

    // Deckで変更したIDに変更
    public void _SetID(int id) {
        if(m_ID != id ) {

            // 一致したらフリックを取る
            m_IsSetID = true;
            m_ID = id;
            SEManager.Instance._PlaySE(2);
        }
    }
}
