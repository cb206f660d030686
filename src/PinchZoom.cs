/*
 * Zooms the camera with a two-finger pinch. The change in finger distance grows or shrinks the
 * orthographic size or the field of view. Without two touches, the camera eases back inside the
 * configured min and max. _Reset starts a half-second blend of the field of view toward 60, which
 * blocks pinch input until it ends.
 */
using UnityEngine;
/* ピンチでズームする処理 */
public class PinchZoom : MonoBehaviour {
    /* 変数 */
    public Camera m_Camera;         // カメラ
    public bool m_IsReset;
    public float m_ResetTimer;
    public float perspectiveZoomSpeed = 0.5f;        // パースの場合
    public float orthoZoomSpeed = 0.5f;              // オーソグラフィックの場合
    public float m_ZoomBackSpeed = 3.0f;            // ズームが戻る速さ
    public float m_CameraFieldOfViewMin = 30.0f;     // パースの場合の最低
    public float m_CameraFieldOfViewMax = 120.0f;    // パースの場合の最高
    public float m_CameraOrthographicSizeMin = 1.5f; // オーソグラフィックの場合の最低
    public float m_CameraOrthographicSizeMax = 3.65f;// オーソグラフィックの場合の最高

    void Update()
    {
        if (m_IsReset) {
            m_ResetTimer += Time.deltaTime;
            // On the last reset frame the timer returns to 0 before the Lerp below, so that
            // frame's step uses t of 0 and leaves the view where the earlier frames put it.
            if (m_ResetTimer > 0.5f) {
                m_ResetTimer = 0;
                m_IsReset = false;
            }
            // Only fieldOfView is blended, even when the camera is orthographic.
            m_Camera.fieldOfView = Mathf.Lerp(m_Camera.fieldOfView, 60, m_ResetTimer / 0.5f);
            return;
        }
        // pinch to zoomの処理
        if (Input.touchCount == 2)
        {
            Touch first = Input.GetTouch(0);
            Touch second = Input.GetTouch(1);

            //<<2点の距離を調べる>>
            //一つ前のフレームでのタッチ位置（ベクトル）を求める
            Vector2 touchZeroPrevPos = first.position - first.deltaPosition;
            Vector2 touchOnePrevPos = second.position - second.deltaPosition;
            //前のフレームでの２つの指の距離（ベクトル）
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            //２つの指の距離（ベクトル）
            float touchDeltaMag = (first.position - second.position).magnitude;
            //現在のフレームの指２本の距離と1フレーム前の指二本の距離の差
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
            if (m_Camera.orthographic) {
                m_Camera.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;
                // The pinch only floors the size at 0.5; the min and max take effect after
                // release.
                m_Camera.orthographicSize = Mathf.Max(m_Camera.orthographicSize, 0.5f);
            } else {
                m_Camera.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;
                // A hard clamp that keeps the field of view strictly between 0 and 180 degrees.
                m_Camera.fieldOfView = Mathf.Clamp(m_Camera.fieldOfView, 0.1f, 179.9f);
            }
        }
        //touch input ends here
        else if (!m_Camera.orthographic) {
            if (m_Camera.fieldOfView < m_CameraFieldOfViewMin) {
                // Moves a fraction deltaTime * 3 of the gap each frame; at 60 fps a view of 20
                // with minimum 30 becomes 20.5.
                m_Camera.fieldOfView = Mathf.Lerp(m_Camera.fieldOfView, m_CameraFieldOfViewMin, Time.deltaTime * m_ZoomBackSpeed);
            } else if (m_Camera.fieldOfView > m_CameraFieldOfViewMax) {
                m_Camera.fieldOfView = Mathf.Lerp(m_Camera.fieldOfView, m_CameraFieldOfViewMax, Time.deltaTime * m_ZoomBackSpeed);
            }
        } else {
            if (m_Camera.orthographicSize < m_CameraOrthographicSizeMin) {
                m_Camera.orthographicSize = Mathf.Lerp(m_Camera.orthographicSize, m_CameraOrthographicSizeMin, Time.deltaTime * m_ZoomBackSpeed);
            } else if (m_Camera.orthographicSize > m_CameraOrthographicSizeMax) {
                m_Camera.orthographicSize = Mathf.Lerp(m_Camera.orthographicSize, m_CameraOrthographicSizeMax, Time.deltaTime * m_ZoomBackSpeed);
            }
        }
    }
    // 戻す処理
    public void _Reset() {
        // The next Update frames run the blend instead of handling pinch input.
        m_IsReset = true;
    }
}
