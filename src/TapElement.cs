/*
 * A click toggles a tap between on and off. It swaps the on and off objects, sets the animator's
 * IsOnBool, raises onTapIsOn with idx and the new state, and starts or stops the sibling
 * AudioSource at SoundLevel times soundVolume.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("Parallels Cross/Other/Tap Element")]
public class TapElement : MonoBehaviour, IPointerClickHandler {

	[System.Serializable]
	public class TapIsOn : UnityEngine.Events.UnityEvent<int, bool> { };

	public GameObject tapOnObject;
	public GameObject tapOffObject;
	public bool isOn;
	public Animator animator;
	[Space(10f)]
	public int idx = 0;
	public TapIsOn onTapIsOn;
	[Range(0f, 1f)]
	[Space(10f)]
	public float soundVolume;

	private AudioSource audioSource;

	private void Awake() {
		audioSource = GetComponent<AudioSource>();
	}

	public void OnPointerClick(PointerEventData eventData) {
		isOn = !isOn;

		UpdateElement();

		if (onTapIsOn != null) {
			onTapIsOn.Invoke(idx, isOn);
		}

		if (isOn) {
			// The volume is set only when playback starts, so a later SoundLevel change does not
			// reach this source.
			audioSource.volume = SoundManager.Instance.SoundLevel*soundVolume;
			audioSource.Play();
		} else {
			audioSource.Stop();
		}
	}

	void OnDisable() {
		// Disabling returns the visuals to off without raising onTapIsOn or touching the audio.
		isOn = false;
		UpdateElement();
	}

	private void UpdateElement() {
		tapOnObject.SetActive(isOn);
		tapOffObject.SetActive(!isOn);
		animator.SetBool("IsOnBool", isOn);
	}

	
}
