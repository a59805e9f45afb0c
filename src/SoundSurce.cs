/*
 * Wraps a sibling AudioSource so its volume follows SoundManager.SoundLevel times a local volume.
 * While enabled it is registered with SoundManager, which calls UpdateVolume when the level
 * changes. It can also start playback on enable.
 */
using UnityEngine;

public class SoundSurce : MonoBehaviour {

	private AudioSource audioSource;

	[Range(0f, 1f)]
	public float volume = 1f;

	public bool startOnEnable = true;

	void OnEnable() {
		if (audioSource == null) {
			audioSource = GetComponent<AudioSource>();
		}

		if ((audioSource != null) && (!audioSource.isPlaying && startOnEnable)) {
			audioSource.volume = SoundManager.Instance.SoundLevel*volume;
			audioSource.Play();
		}
		SoundManager.Instance.RegisterSoundSource(this);
	}

	void OnDisable() {
		SoundManager.Instance.UnregisterSoundSource(this);
	}

	public void UpdateVolume() {
		// Only a playing source is adjusted. A stopped one gets the current level the next time
		// Play or OnEnable starts it.
		if ((audioSource != null) && audioSource.isPlaying) {
			
			audioSource.volume = SoundManager.Instance.SoundLevel*volume;

		}
	}

	public void Play() {
		if ((audioSource != null) && !audioSource.isPlaying) {
			audioSource.volume = SoundManager.Instance.SoundLevel*volume;
			audioSource.Play();
		}
	}

	public void Stop() {
		if (audioSource != null) {
			audioSource.Stop();
		}
	}

}
