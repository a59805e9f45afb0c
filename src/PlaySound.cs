/*
 * Plays one assigned clip once through SoundManager on request, skipping a missing clip or
 * near-zero volume.
 */
using UnityEngine;

[AddComponentMenu("Parallels Cross/Sound/Play Sound")]
public class PlaySound : MonoBehaviour {

	public AudioClip audioClip;

	[Range(0f, 1f)]
	public float volume = 1f;

	public void PlayOnce() {

		if (audioClip != null && volume > 0.01f) {

			SoundManager.Instance.PlayOnce(audioClip, volume);
		}
	}
}
