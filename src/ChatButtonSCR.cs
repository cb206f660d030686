/*
 * A quick-chat button that sends its label text to a chat manager. It picks "ChatManager_Result"
 * when more than one scene is loaded and "ChatManager" otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatButtonSCR : MonoBehaviour {

	public ChatManagerSCR m_ChatManagerSCR;							// Chat管理
	public Text m_Text;												// テキスト
    public bool isFree;                                             // 自由おくり

    // Use this for initialization
    void Awake () {
        Debug.Log(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        Debug.Log(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        Debug.Log(UnityEngine.SceneManagement.SceneManager.sceneCount);

        Debug.Log(UnityEngine.SceneManagement.SceneManager.GetSceneByName("_Result").isLoaded);
        Debug.Log(UnityEngine.SceneManagement.SceneManager.GetSceneAt(0).isLoaded);

        // A second loaded scene is taken to mean the result scene is layered on top, so its own
        // chat manager is used.
        if( UnityEngine.SceneManagement.SceneManager.sceneCount > 1 ) {
            m_ChatManagerSCR = GameObject.Find("ChatManager_Result").GetComponent<ChatManagerSCR>();
        } else {
            m_ChatManagerSCR = GameObject.Find("ChatManager").GetComponent<ChatManagerSCR>();
        }
    }

	// ボタンを押すとチャットシステムにメッセージを送る
	public void _SendMessage(){
		// An empty label sends nothing.
		if( string.IsNullOrEmpty( m_Text.text) ){
			return;
		}

		// isFree is passed as the manager's updateFlag. That lets the message skip the window
		// limit and be saved into the phrase list.
		Debug.Log("TEXT:" + m_Text.text);

		// コントロールされるオブジェクトにメッセージ送信
		m_ChatManagerSCR._SetMessage(m_Text.text, isFree);
	}
}
