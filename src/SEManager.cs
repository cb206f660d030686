using UnityEngine;

/// <summary>
/// Sound effects by index (audioClip) and voices (m_VoiceClip), played on one source.
/// </summary>
public class SEManager : SingletonMonoBehaviour<SEManager> {
	public enum SE {
		Decide,
		Button,
	}
	public AudioClip[] audioClip;
	public AudioClip[] m_VoiceClip;
	public AudioSource m_AudioSource;

	public void _PlaySE(int id) {
		m_AudioSource.PlayOneShot(audioClip[id]);
	}

	public void _PlaySE(SE se) {
		_PlaySE((int)se);
	}

	public void _PlayVoice(int id) {
		m_AudioSource.PlayOneShot(m_VoiceClip[id]);
	}
}
