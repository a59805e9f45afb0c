/*
 * Persistent singleton for game audio. It plays one-shot effects on its own AudioSource, scaled by
 * SoundLevel. It hands music themes to a MusicThemePlayer. It keeps registered SoundSurce
 * components in step with SoundLevel. Awake indexes the theme infos set in the inspector by
 * MusicTheme, and SetMusicTheme looks themes up there. MusicLevel is pushed straight into the
 * player's volume, and SoundLevel into every registered source.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour {

	private static SoundManager instance = null;
	public static SoundManager Instance { get { return instance; } }

	[System.Serializable]
	public struct MusicThemeInfo {
		public MusicTheme musicTheme;
		public AudioClip[] musics;
		/// <summary>
		/// Index of the track last chosen. The player advances this on its own copy of the struct.
		/// </summary>
		public int currentMusicIdx;
	}

	[System.Serializable]
	public struct AudioClipInfo {
		public AudioClip audioClip;
		[Range(0f, 1f)]
		public float volume;
	}


	public MusicThemePlayer musicThemePlayer;

	[Space(10f)]
	public MusicThemeInfo[] musicThemeInfos;


	/// <summary>
	/// Expected in 0 to 1. Levels below 0.01 count as off in this class and in MusicThemePlayer.
	/// </summary>
	private float musicLevel = 1f;
	public float MusicLevel {
		get {
			return musicLevel;
		}
		set {
			musicLevel = value;
			musicThemePlayer.volume = value;
		
		}
	}

	private float soundLevel = 1f;
	public float SoundLevel {
		get {
			return soundLevel;
		}
		set {
			soundLevel = value;
			UpdateSoundSourcesVolume();
		}
	}

	/// <summary>
	/// Starts at the enum's default value, so a request for that theme before any other is skipped
	/// by the equality check in SetMusicTheme.
	/// </summary>
	private MusicTheme currentMusicTheme;

	private AudioSource audioSource;

	public AudioClipInfo grabItemACI;
	public AudioClipInfo outdoorTransitACI;
	public AudioClipInfo indoorTransitACI;
	public AudioClipInfo journalNewItemACI;

	private Dictionary<MusicTheme, MusicThemeInfo> musicThemeInfoDictionary = new Dictionary<MusicTheme, MusicThemeInfo>();
	private List<SoundSurce> soundSources = new List<SoundSurce>();


	void Awake() {
		//singleton stuff
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		// Keeps the manager across scene loads. Copies in later scenes destroy themselves in the
		// check above.
		DontDestroyOnLoad(this);
		//end of singleton
		audioSource = GetComponent<AudioSource>();

		for (int i=0; i<musicThemeInfos.Length; i++) {
			// Dictionary.Add throws on a duplicate key, so two entries with the same MusicTheme
			// stop the loop at the second one.
			musicThemeInfoDictionary.Add(musicThemeInfos[i].musicTheme, musicThemeInfos[i]);
		}
		                                      
	}

	public void PlayGrabItemSound() {
		if (soundLevel < 0.01f) {
			return;
		}
		// Final volume is the level times the clip volume. For example, 0.5 * 0.8 = 0.4.
		audioSource.PlayOneShot(grabItemACI.audioClip, soundLevel*grabItemACI.volume);
	}

	public void PlayOutdoorTransitSound() {
		if (soundLevel < 0.01f) {
			return;
		}
		audioSource.PlayOneShot(outdoorTransitACI.audioClip, soundLevel*outdoorTransitACI.volume);
	}

	public void PlayIndoorTransitSound() {
		if (soundLevel < 0.01f) {
			return;
		}
		audioSource.PlayOneShot(indoorTransitACI.audioClip, soundLevel*indoorTransitACI.volume);
	}

	public void PlayJournalNewItemSound() {
		if (soundLevel < 0.01f) {
			return;
		}
		audioSource.PlayOneShot(journalNewItemACI.audioClip, soundLevel*journalNewItemACI.volume);
	}

	public void SetMusicTheme(MusicTheme musicTheme) {
		if (currentMusicTheme == musicTheme) {
			return;
		}

		if (!musicThemeInfoDictionary.ContainsKey(musicTheme)) {
			return;
		}

		// Always asks for a random starting track of the theme.
		musicThemePlayer.Play(musicThemeInfoDictionary[musicTheme], true);

		// Recorded only after a successful lookup, so an unknown theme can be requested again
		// later.
		currentMusicTheme = musicTheme;
	}

	public void PlayOnce(AudioClip audioClip, float volume = 1f) {

		if (soundLevel > 0.01f) {
			audioSource.PlayOneShot(audioClip, soundLevel*volume);
		}

	}

	public void RegisterSoundSource(SoundSurce soundSurce) {
		if (!soundSources.Contains(soundSurce)) {
			soundSources.Add(soundSurce);
		}
	}

	public void UnregisterSoundSource(SoundSurce soundSurce) {
		if (soundSources.Contains(soundSurce)) {
			soundSources.Remove(soundSurce);
		}
	}

	private void UpdateSoundSourcesVolume() {
		for (int i=0; i<soundSources.Count; i++) {
			// Unity's == treats destroyed objects as null, so sources destroyed without
			// unregistering are skipped.
			if (soundSources[i] != null) {
				soundSources[i].UpdateVolume();
			}
		}
	}
	
}
