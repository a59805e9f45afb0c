/*
 * Plays its clip once through SoundManager on each pointer click the event system delivers to this
 * object, unless the clip is missing or the volume is near zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("Parallels Cross/Pointers/Pointer Click Area Play Sound")]
public class PointerClickAreaPlaySound : MonoBehaviour, IPointerClickHandler {

	public AudioClip audioClip;

	[Range(0f, 1f)]
	public float volume = 1f;

	public void OnPointerClick(PointerEventData eventData) {

		if (audioClip != null && volume > 0.01f) {

			SoundManager.Instance.PlayOnce(audioClip, volume);
		}
	}
}
