/*
 * A floating speech bubble shared over Photon. Awake re-parents it next to the chat manager,
 * places it at a jittered position, mirrors bubbles owned by other players and gives each a random
 * tint. _SetMessage shows the text directly in test mode; otherwise it sends an RPC to all
 * clients, and each client then shows the text and starts the animator. Update drifts the bubble
 * and sets State to 0 after m_ActiveTimerMax seconds. When the animator reaches a "Stay"-tagged
 * state, the owning client removes the bubble through End, which also lowers the manager's window
 * count.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatWindowSCR : Photon.MonoBehaviour {

    public Animator m_Animator;
    
	public GameObject m_ObjChatManager;				// ChatManagerObject
	public ChatManagerSCR m_ChatManagerSCR;			// ChatManagerSCR
    public Transform m_ParentTrans;					// Character座標の取得

	public Text m_Text;								// テキスト
	public GameObject m_Obj;						// わらいおおじ
	public float m_ActiveTimerMax = 3f;				// 表示の最大まで
	public float m_ActiveTimer;						// 表示までのカウント
	public RectTransform m_RectTransform;			// RectTransform
	public RectTransform m_RectTransformText;		// TextのRectTransform
	public Vector3 m_Move;

	public Image m_ImageWindow;

    // Use this for initialization
    void Awake () {
        Debug.Log("ChatWindowAwake");

        // ChatManagerを探して自分の親に(Canvasの下)
        if ( UnityEngine.SceneManagement.SceneManager.sceneCount > 1 ) {
            m_ObjChatManager = GameObject.Find("ChatManager_Result");
        } else {
            m_ObjChatManager = GameObject.Find("ChatManager");
        }

        // チャットマネージャをスクリプト取得
        m_ChatManagerSCR = m_ObjChatManager.GetComponent<ChatManagerSCR>();

		transform.SetParent(m_ObjChatManager.transform.parent.transform, false);

        // Windowの位置設定(毎度Prefabにちかい状態にする)
        Vector3 localPos = new Vector3(-400.4f + Random.Range(-100, 101) * 0.1f, 50f + Random.Range(-100, 101) * 0.1f, 0);

        // 誰かのメッセージならスクリプトを見つける
        if ( photonView.isMine ) {

            // 自分のChatWindowを登録する
            if (m_ChatManagerSCR.m_ChatWindowSCR == null) {
                // Registers this bubble with the manager only when the manager's slot is still
                // empty.
                Debug.Log("ChatWindowSet");
                m_ChatManagerSCR.m_ChatWindowSCR = GetComponent<ChatWindowSCR>();

                // 大会マネージャ用のIDを代入
                m_ChatManagerSCR.m_ID = photonView.viewID;
            }

			// 座標変更(固定)
            m_RectTransform.localPosition = localPos;

            // 向きを右左
            m_Move = m_ChatManagerSCR.m_Move;
			// Random.Range(1,1500) returns 1 to 1499, so the factor is 0.01 to 14.99. With the
			// manager's x of 1, the bubble moves that many units sideways each frame.
			m_Move.x *= Random.Range(1, 1500) * 0.01f;

		} else {
            // ローカルで自分以外のメッセージなら鏡にする
            localPos.x *= -1;
            // Remote bubbles sit at the mirrored x and are flipped horizontally.
            m_RectTransform.localPosition = localPos;
			m_RectTransform.localScale = new Vector3(-1, 1, 1);
			m_RectTransformText.localScale = new Vector3(-1, 1, 1);

			// 向きを右左
			m_Move = m_ChatManagerSCR.m_Move;
			// The negative factor sends remote bubbles the opposite way from local ones.
			m_Move.x *= Random.Range(1, 1500) * -0.01f;
		}

        // 適当に色付け
        int MinColor = 160;
        // Each channel takes an int from 160 to 255 divided by 256, which is about 0.63 to 1.
        m_ImageWindow.color = new Color(Random.Range(MinColor, 256)/256f, Random.Range(MinColor, 256)/256f, Random.Range(MinColor, 256)/256f);

        // One primary color, picked at random, is then added on top of the pale base tint.
        switch( Random.Range(0, 3) ) {
            case 0:
                m_ImageWindow.color += Color.red;
                break;
            case 1:
                m_ImageWindow.color += Color.green;
                break;
            case 2:
                m_ImageWindow.color += Color.blue;
                break;
        }
    }

    // Update is called once per frame
    void Update () {
        
        if (m_ObjChatManager != null && m_Obj.activeSelf ) {

			// Only the owner removes the bubble, because PhotonNetwork.Destroy removes it on every
			// client.
			if(m_Animator.GetCurrentAnimatorStateInfo(0).IsTag("Stay") ) {
                if ( photonView.isMine ) {
                    End();
                }
			}

			// ふわふわ上がる
			m_Move.y += m_Move.y * 0.05f;
			// The y speed grows 5% per frame, compounding: 0.3 becomes 0.315, then about 0.331.
			m_RectTransform.localPosition += m_Move;

            // 時間経過で消える
            m_ActiveTimer += Time.deltaTime;

            // 消すタイム
            if (m_ActiveTimer > m_ActiveTimerMax)
            {
				
                // The timer is held at the maximum, so State 0 keeps being set on every later
                // frame.
                m_ActiveTimer = m_ActiveTimerMax;
                // 連続で変更するとおかしくなるので直接代入
                m_Animator.SetInteger("State", 0);
            }
		}
    }

	void End(){
		if (m_ChatManagerSCR.m_IsTest) {
			// Test-mode bubbles were created locally, so a local Destroy is enough.
			Destroy (this.gameObject);
		} else {

			// サーバから削除
			PhotonNetwork.Destroy (this.gameObject);
		}
		// Frees a slot under the manager's m_WindowMaxNum limit.
		m_ChatManagerSCR.m_WindowNum--;
	}

    // メッセージを送る
    public void _SetMessage(string message)
    {
        if (m_ChatManagerSCR.m_IsTest)
        {

            // テストならRPCなし
            m_Text.text = message;
            // Resetting the timer restarts the full display time for the new text.
            m_ActiveTimer = 0f;
            
            // 連続で変更するとおかしくなるので直接
            m_Animator.SetTrigger("Begin");
            m_Animator.SetInteger("State",1);

        }
        else
        {
            // PhotonTargets.All includes the sender, so the owner also shows its text through the
            // RPC below.
            object[] param = { message, photonView.viewID };

            // 他人にメッセージを送る
            photonView.RPC("SendMessageRPC_ChatManager", PhotonTargets.All, param);
        }
    }

    // みんなに伝えてみる
    [PunRPC]
    void SendMessageRPC_ChatManager(string message, int id)
    {
        // Runs on every client; it sets the text, restarts the timer and replays the show
        // animation.
        m_Text.text = message;
        m_ActiveTimer = 0f;

        // 連続で変更するとおかしくなるので直接
        m_Animator.SetTrigger("Begin");
        m_Animator.SetInteger("State",1);
    }
}
