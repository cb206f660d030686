/*
 * Caps the frame rate per scene and shows a measured frames-per-second reading in a UI text. Awake
 * turns off vsync so the target rate can take effect. Each Update re-applies the rate for the
 * active scene and counts a frame. Every half second it writes the average rate and restarts the
 * count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FPSManagerSCR : MonoBehaviour {    
    public Text m_Text;
    int frameCount;
    float prevTime;

    void Awake()
    {
        // With a nonzero vSyncCount, Application.targetFrameRate is ignored, so vsync is switched
        // off first.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 24;
    }

    void Start () {
        frameCount = 0;
        prevTime = 0;
	}
	void Update () {

        SetFPS();

        // 1フレームごとにカウントを1増やす
        ++frameCount;
 
        // 現在の時間を取得して、画面をリフレッシュした時間との差を計算する
        var time = Time.realtimeSinceStartup - prevTime;
 
        // 0.5秒ごとにfpsを表示する
        if (time >= 0.5f)
        {
            // The average is frames over elapsed seconds, formatted to one decimal; for example,
            // 12 frames in 0.5 s shows "24.0fps".
            m_Text.text = (frameCount / time).ToString(".0") + "fps";
            frameCount = 0;
            prevTime = Time.realtimeSinceStartup;
        }
    }

    public void _AbleSwitchFPS() {
        // Only the text is hidden or shown; counting goes on either way.
        m_Text.enabled = m_Text.enabled ? false : true;
    }

    void SetFPS() {
        switch(SceneManager.GetActiveScene().name)
        {
        // The three menu scenes run at 24 fps, while "_Main" and any other scene run at 30. Each
        // case checks the current value first, so the setting is not rewritten every frame.
        case "_Load":          if(Application.targetFrameRate != 24){ Application.targetFrameRate = 24;} break;
        case "_Title":			if(Application.targetFrameRate != 24){ Application.targetFrameRate = 24;} break;
        case "_Lobby": 			if(Application.targetFrameRate != 24){ Application.targetFrameRate = 24;} break;
        case "_Main": 	        if(Application.targetFrameRate != 30){ Application.targetFrameRate = 30;} break;
        default:				if(Application.targetFrameRate != 30){ Application.targetFrameRate = 30;} break;
        }
    }
}
