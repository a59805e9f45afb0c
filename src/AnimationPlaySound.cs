/*
 * Plays the audioClips entry at a given index once through SoundManager, skipping empty slots and
 * near-zero volume.
 */
using UnityEngine;

public class AnimationPlaySound : MonoBehaviour {

	public AudioClip[] audioClips;

	[Range(0f, 1f)]
	public float volume = 1f;

	public void PlayOnce(int idx) {

		if (audioClips[idx] != null && volume > 0.01f) {

			SoundManager.Instance.PlayOnce(audioClips[idx], volume);
		}

	}
}
