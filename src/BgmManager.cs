/*
 * Plays looping background clips by name and queues timed volume ramps. Play and StopImmediately
 * clear the queue, while Stop and SetVolumeChange add to it; Update advances one shared clock and
 * applies every ramp whose start time has passed, stopping the source when a ramp marked as a stop
 * finishes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Background music: loops the clip of a name, fades out, and eases the volume after a delay.
/// </summary>
public class BgmManager : SingletonMonoBehaviour<BgmManager> {
	public AudioSource m_AudioSource;
	public AudioClip[] m_BgmClip;

	class VolumeChange {
		public float m_From, m_To, m_Time, m_StartAt;
		public bool m_IsStarted, m_IsStop;
	}
	List<VolumeChange> m_VolumeChangeList = new List<VolumeChange>();
	float m_Timer;

	public void Play(string bgmName) {
		// 同じ曲なら何もしない
		if (m_AudioSource.isPlaying && m_AudioSource.clip != null && m_AudioSource.clip.name == bgmName) {
			return;
		}
		// If several clips share the name, each one is assigned and played in turn, so the last
		// match is the one that stays.
		foreach (AudioClip clip in m_BgmClip) {
			if (clip.name == bgmName) {
				// Clearing the pending ramps keeps a fade-out queued by Stop from silencing the
				// new clip.
				m_VolumeChangeList.Clear();
				m_AudioSource.clip = clip;
				m_AudioSource.loop = true;
				m_AudioSource.volume = 1f;
				m_AudioSource.Play();
			}
		}
	}

	//フェードアウトして止める
	public void Stop() {
		SetVolumeChange(0f, 1f, 0f);
		// This marks the ramp that SetVolumeChange has just appended, the last in the list.
		m_VolumeChangeList[m_VolumeChangeList.Count - 1].m_IsStop = true;
	}

	public void StopImmediately() {
		m_VolumeChangeList.Clear();
		m_AudioSource.Stop();
	}

	//delay秒後にtime秒でvolumeへ
	public void SetVolumeChange(float volume, float time, float delay) {
		// m_StartAt is absolute on m_Timer, so a delay of 2 starts the ramp two seconds from now.
		m_VolumeChangeList.Add(new VolumeChange { m_To = volume, m_Time = time, m_StartAt = m_Timer + delay });
	}

	public void _PitchReset() {
		m_AudioSource.pitch = 1f;
	}

	void Update() {
		m_Timer += Time.deltaTime;
		// Iterating over a copy lets finished ramps be removed inside the loop.
		foreach (VolumeChange change in m_VolumeChangeList.ToArray()) {
			if (m_Timer < change.m_StartAt) {
				continue;
			}
			if (!change.m_IsStarted) {
				change.m_IsStarted = true;
				// The start volume is captured only when the ramp begins, so a ramp carries on
				// from whatever an earlier one left.
				change.m_From = m_AudioSource.volume;
			}
			// With m_Time 2 and 0.5 s elapsed, t is 0.25; a zero duration jumps straight to the
			// target. Mathf.Lerp clamps t above 1, and when ramps overlap the later one in the
			// list sets the final volume.
			float t = (change.m_Time > 0f) ? (m_Timer - change.m_StartAt) / change.m_Time : 1f;
			m_AudioSource.volume = Mathf.Lerp(change.m_From, change.m_To, t);
			if (t >= 1f) {
				m_VolumeChangeList.Remove(change);
				if (change.m_IsStop) {
					m_AudioSource.Stop();
				}
			}
		}
	}
}
