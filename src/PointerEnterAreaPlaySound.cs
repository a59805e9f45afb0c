/*
 * Plays its clip once through SoundManager each time the pointer enters this object, unless the
 * clip is missing or the volume is near zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("Parallels Cross/Pointers/Pointer Enter Area Play Sound")]
public class PointerEnterAreaPlaySound : MonoBehaviour, IPointerEnterHandler {

	public AudioClip audioClip;

	[Range(0f, 1f)]
	public float volume = 1f;

	public void OnPointerEnter(PointerEventData eventData) {

		if (audioClip != null && volume > 0.01f) {

			SoundManager.Instance.PlayOnce(audioClip, volume);
		}
	}
}
