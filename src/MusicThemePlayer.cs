/*
 * Plays the tracks of a music theme on one AudioSource, cross-fading with iTween. Each change
 * fades the volume to zero over 0.5 s, swaps the clip in OnTweenComplete, then fades back up to
 * SoundManager's MusicLevel. LateUpdate moves to the theme's next track when the current one ends.
 * isFading blocks that auto-advance while a fade-out runs. isStopped, set by Stop or Pause, blocks
 * both the auto-advance and the clip swap until Play or Resume clears it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicThemePlayer : MonoBehaviour {

	private AudioSource audioSource;

	private AudioClip music;
	/// <summary>
	/// A struct copy, so index changes made here do not write back to the theme info stored in
	/// SoundManager.
	/// </summary>
	private SoundManager.MusicThemeInfo currentMusicThemeInfo;

	private bool isFading = false;
	private bool isStopped = false;

	/// <summary>
	/// Write-only. While a tween is running, OnTweenUpdateValue keeps overwriting this value on
	/// each update.
	/// </summary>
	public float volume {
		set {
			audioSource.volume = value;
		}
	}

	void Awake() {
		audioSource = GetComponent<AudioSource>();
	}

	void LateUpdate() {
		CheckMusic();
	}

	public void Play(SoundManager.MusicThemeInfo musicThemeInfo, bool random=false) {

		if (musicThemeInfo.musics.Length < 1) {
			return;
		}

		currentMusicThemeInfo = musicThemeInfo;
		isStopped = false;

		if (musicThemeInfo.musics.Length > 1) {

			// Steps to the next track. For example, index 1 with 3 tracks becomes 2, and index 2
			// becomes 3, which the modulo below wraps to 0.
			currentMusicThemeInfo.currentMusicIdx++;

			if (random) {
				// Replaces the stepped index with a value from 0 to 100 (Random.value is in [0,
				// 1]), which the modulo below reduces to a valid index.
				currentMusicThemeInfo.currentMusicIdx = (int)(Random.value*100f);
			}
		
			currentMusicThemeInfo.currentMusicIdx = currentMusicThemeInfo.currentMusicIdx%currentMusicThemeInfo.musics.Length;
		} else {
			currentMusicThemeInfo.currentMusicIdx = 0;
		}
			
		music = currentMusicThemeInfo.musics[currentMusicThemeInfo.currentMusicIdx];
		Fade();
	}

	private void Fade() {
		isFading = true;
		// Fades from the current volume, so a Play during an earlier fade starts from the partly
		// faded level.
		iTween.ValueTo(gameObject, iTween.Hash("from", audioSource.volume, 
			"to", 0, 
			"time", 0.5f,
			"easetype", iTween.EaseType.linear,
			"onupdate", "OnTweenUpdateValue",
			"oncomplete", "OnTweenComplete"));
	}

	void OnTweenUpdateValue(float value) {
		audioSource.volume = value;
	}

	void OnTweenComplete() {
		// A Pause or Stop during the fade-out leaves the next clip unstarted.
		if (isStopped) {
			isFading = false;
			return;
		}

		audioSource.Stop();
		audioSource.clip = music;
		audioSource.Play();

		// This fade-in has no oncomplete, so isFading is cleared right away below and auto-advance
		// resumes while the volume is still rising.
		iTween.ValueTo(gameObject, iTween.Hash("from", audioSource.volume,
			"to", SoundManager.Instance.MusicLevel, 
			"time", 0.5f,
			"easetype", iTween.EaseType.linear,
			"onupdate", "OnTweenUpdateValue"));

		isFading = false;

	}

	public void Stop() {
		isStopped = true;
		// The same 0.5 s fade-out, but it ends in OnStop instead of a clip swap.
		iTween.ValueTo(gameObject, iTween.Hash("from", audioSource.volume, 
			"to", 0, 
			"time", 0.5f,
			"easetype", iTween.EaseType.linear,
			"onupdate", "OnTweenUpdateValue",
			"oncomplete", "OnStop"));
	}

	void OnStop() {
		audioSource.Stop();
	}

	private void CheckMusic() {
		// With music off, paused or stopped, or during a fade, a finished track is not replaced.
		if (SoundManager.Instance.MusicLevel < 0.01f || isFading || isStopped) {
			return;
		}

		if (!audioSource.isPlaying) {

			// With a single track, the index stays at 0 as Play set it, so the same clip is
			// replayed.
			if (currentMusicThemeInfo.musics.Length > 1) {
				currentMusicThemeInfo.currentMusicIdx++;
				currentMusicThemeInfo.currentMusicIdx = currentMusicThemeInfo.currentMusicIdx%currentMusicThemeInfo.musics.Length;
			}

			music = currentMusicThemeInfo.musics[currentMusicThemeInfo.currentMusicIdx];
			Fade();
		}
	}

	public void Mute() {
		// Mute leaves isStopped unset, so tracks keep advancing silently.
		audioSource.mute = true;
	}

	public void Pause() {
		isStopped = true;
		audioSource.Pause();
	}

	/// <summary>
	/// Unmutes and ends a Pause or Stop; a paused source stays paused, so the next track starts.
	/// </summary>
	public void Resume() {
		audioSource.mute = false;
		isStopped = false;
	}

}
