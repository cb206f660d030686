/*
 * Keeps one persistent fader that drives a fade animator and reports when a fade has finished.
 * _FadeOut or _FadeIn sets the animator speed and its "Fade" bool, raises a flag and clears
 * m_IsEnd. Update then polls layer 0 until the matching idle state is reached. At that point it
 * clears the flag and sets m_IsEnd, so callers can poll m_IsEnd for completion.
 */
using UnityEngine;

public class FadeManagerSCR : SingletonMonoBehaviour<FadeManagerSCR> {
    public Animator m_AnimatorFadeGroup;
    public bool m_IsFadeOut;
    public bool m_IsFadeIn;
    public bool m_IsEnd;

    public void Awake()
    {
        // A second copy, such as one from reloading a scene, destroys itself, so only the
        // registered instance survives scene loads.
        if(this != FadeManagerSCR.Instance) {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    }
    void Start () {
        _Reset();
	}

    void Update()
    {
        if(m_IsFadeIn && !m_IsEnd){
            if (m_AnimatorFadeGroup.GetCurrentAnimatorStateInfo(0).IsName("FadeGroup@FadeInIdle"))
            {
                m_IsFadeIn = false;
                m_IsEnd = true;
            }
        }
        if(m_IsFadeOut && !m_IsEnd){
            if (m_AnimatorFadeGroup.GetCurrentAnimatorStateInfo(0).IsName("FadeGroup@FadeOutIdle"))
            {
                m_IsFadeOut = false;
                m_IsEnd = true;
            }
        }
    }

    public void _FadeOut(float time) {
        // A call made while a fade-out is still pending is ignored.
        if(m_IsFadeOut == true) { return; }
        // A time of 0 becomes 1, which avoids dividing by zero. Speed is the inverse of the
        // duration, so 0.5 s gives speed 2.
        if(time == 0) { time = 1f; }
        m_AnimatorFadeGroup.speed = 1.0f / time;
        m_AnimatorFadeGroup.SetBool("Fade", false);

        m_IsFadeOut = true;
        m_IsEnd = false;
    }

    public void _FadeIn(float time) {
        if(m_IsFadeIn == true) { return; }
        if(time == 0) { time = 1f; }
        m_AnimatorFadeGroup.speed = 1.0f / time;
        m_AnimatorFadeGroup.SetBool("Fade", true);

        m_IsFadeIn = true;
        m_IsEnd = false;
    }

    public void _SetFadeTime(float time) {
        if(time == 0) { time = 1f; }
        m_AnimatorFadeGroup.speed = 1.0f / time;
    }

    public void _Reset() {
        m_AnimatorFadeGroup.SetBool("Fade", true);
        // Speed 10 makes the start-up fade-in finish about ten times faster than a one-second
        // fade.
        m_AnimatorFadeGroup.speed = 10f;

        m_IsFadeOut = false;
        m_IsEnd = false;
    }
}
