/*
 * Builds the quick-chat phrase buttons and spawns speech windows. Offline, Awake only hides the
 * chat button. Online, it loads saved phrases from PlayerPrefs under "ChatMessage", or six
 * defaults picked by language, and clones the button base once for each phrase. _SetMessage spawns
 * a window through CreateWindow and hands it the text. With updateFlag it also pushes the message
 * to the front of the phrase list, relabels the buttons and saves the list. m_WindowNum counts
 * open windows; ChatWindowSCR.End lowers it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChatManagerSCR : MonoBehaviour {

    public PhotonManagerSCR         m_PhotonManagerSCR;             // PhotonManager
    
	public ChatWindowSCR m_ChatWindowSCR;							// ChatWidow
    public GameObject m_ChatWindowObj;                              // ChatWindow
    public int m_ID;                                                // 自身のID(ローカル)

	public int m_WindowMaxNum = 10;       							// 生成できる上限値
	public int m_WindowNum;							   				// 生成しているもの

    public string m_Message;
    public GameObject m_ObjContents;

    public GameObject m_ObjContentsBack;                           // 操作対象(アクティブ)
    public GameObject m_ObjActiveButton;                            // 押す用のボタン
    public GameObject m_ObjActiveButtonBack;                        // 押す用のボタンのおまけ

    public List<string> m_MessageList;
    public List<ChatButtonSCR> m_ChatButtonSCRList;
    public GameObject m_ChatButtonBase;                               // ボタンのベース

    public bool m_IsTest;                                             // テスト？
    public Vector3 m_Move;
    
    // Use this for initialization
    void Awake () {
        // PhotonManager Find
        m_PhotonManagerSCR = GameObject.Find("PhotonManager").GetComponent<PhotonManagerSCR>();

		// オフライン時はボタンを非表示
        if ( m_PhotonManagerSCR.m_IsOffline ) {
			m_ObjActiveButton.SetActive(false);
			// This return also skips phrase loading and button creation, so offline play has no
			// phrase buttons.
			return;
		}

		m_Move = new Vector3(1f, 0.3f, 0f);

		// オブジェクト追加
		if( PlayerPrefs.HasKey("ChatMessage") ) {
			// Saved phrases replace the defaults completely; the defaults are used only when the
			// key is absent.
			m_MessageList.AddRange( PlayerPrefsX.GetStringArray("ChatMessage" ));
		}
		else {
			// デフォ
			if( SingletonMonoBehaviour<APIManagerSCR>.Instance.m_LanguageID == 0 ) {
				m_MessageList.Add("パカパカ♪");
				m_MessageList.Add("がんばるパカ");
				m_MessageList.Add("おみごとパカ");
				m_MessageList.Add("まってパカ");
				m_MessageList.Add("やめて・・・");
				m_MessageList.Add("んぁあ”あ”あ”あ”あ”");
			} else {
				m_MessageList.Add("What's up");
				m_MessageList.Add("Brace yourself!");
				m_MessageList.Add("Great!");
				m_MessageList.Add("Thanks");
				m_MessageList.Add("Sorry.");
				m_MessageList.Add("Ooooops!");
			}
			
		}
        

        // 文字数分ボタンに代入
        for (int i = 0; i < m_MessageList.Count; i++)
        {
            // Each clone is parented under m_ObjContents with worldPositionStays false, so it
            // keeps its prefab layout. Index i lines up the message list with the button list.
            GameObject newButton = Instantiate(m_ChatButtonBase);
            newButton.SetActive(true);
            newButton.transform.SetParent(m_ObjContents.transform, false);
            newButton.name = "ChatButton "+i;

            ChatButtonSCR script = newButton.GetComponent<ChatButtonSCR>();
            m_ChatButtonSCRList.Add(script);

            // 変更
            m_ChatButtonSCRList[i].m_Text.text = m_MessageList[i];
        }

        // ベースはオフ
        m_ChatButtonBase.SetActive(false);
    }

    // 外部からのメッセージ入力
    public void _SetMessage( string message ,bool updateFlag ) {

		// 上限値を儲けて停止
		if (m_WindowNum < m_WindowMaxNum || updateFlag) {

            // 創ったことにして設定
			CreateWindow();
			// Normal messages stop once m_WindowNum reaches m_WindowMaxNum; with the default of
			// 10, an eleventh open window is refused. updateFlag bypasses the limit.
			m_ChatWindowSCR._SetMessage(message);
		}

        // 更新フラグをtrueの場合に書き換える
        if (updateFlag)
        {

            // 順にずらす
            for (int i = 0; i < m_MessageList.Count-1; i++)
            {
                // Shifting runs from the end, so each slot is read before it is overwritten.
                // [A,B,C] becomes [A,A,B], then slot 0 is set to give [M,A,B]. The oldest phrase
                // drops off and the length stays the same.
                m_MessageList[m_MessageList.Count-1 - i] = m_MessageList[m_MessageList.Count-2 - i];
            }

            // 0に最新のメッセージ
            m_MessageList[0] = message;

            // ボタンを新しくする
            for (int i = 0; i < m_ChatButtonSCRList.Count; i++)
            {
                // Buttons were made one per phrase in Awake, so both lists have the same length.
                m_ChatButtonSCRList[i].m_Text.text = m_MessageList[i];
            }

            // 保存
            PlayerPrefsX.SetStringArray("ChatMessage", m_MessageList.ToArray());
        }
    }

	void CreateWindow(){

        // テスト
        if (m_IsTest)
        {
            // Test mode creates the window locally; otherwise PhotonNetwork.Instantiate creates it
            // for every client in the room.
            m_ChatWindowObj = (GameObject)Instantiate((GameObject)Resources.Load("Prefabs/ChatWindow"), Vector3.zero, Quaternion.identity);
        }
        else
        {
            m_ChatWindowObj = PhotonNetwork.Instantiate("Prefabs/ChatWindow", Vector3.zero, Quaternion.identity, 0);
        }

        // SEをここで鳴らすのは問題アリそうなので乱数でしか鳴らないようにする
        if ( Random.Range(0,2) == 0 ) {
            SEManager.Instance._PlayVoice(0);
        } else {
            SEManager.Instance._PlayVoice(1);
        }

        Debug.Log("ChatWindowSetParent");
        // The window sits beside the manager under the same parent, not inside it.
        m_ChatWindowObj.transform.SetParent(gameObject.transform.parent.transform, false);
        m_ChatWindowSCR = m_ChatWindowObj.GetComponent<ChatWindowSCR>();
		// End lowers this count again when the window is destroyed.
		m_WindowNum++;
	}

	/// <summary>
	/// Toggles the phrase panel. The chat button is shown exactly when the panel was open before
	/// the toggle. The button's scale is reset and its Animator stopped, so it does not stay frozen
	/// mid-animation.
	/// </summary>
	public void _SetActive() {
        m_ObjActiveButton.SetActive(m_ObjContentsBack.activeSelf);
        Animator animator = m_ObjActiveButton.GetComponent<Animator>();
        m_ObjActiveButton.transform.localScale = Vector3.one;
        animator.enabled = false;

        // flag is the inverse of the panel's current state, so the panel and its backing open and
        // close together.
        bool flag = m_ObjContentsBack.activeSelf ? false : true;
        m_ObjContentsBack.SetActive(flag);
        m_ObjActiveButtonBack.SetActive(flag);
    }
}
