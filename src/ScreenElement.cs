/*
 * A dark or lit screen variant that stays active only when it matches the curtain state. It shows
 * a start or end image based on a special state and plays its animation and sound when run.
 * OnCurtainsDown fades in the dark counterpart of whichever image is showing.
 */
using UnityEngine;

public class ScreenElement : MonoBehaviour
{
	//------------------------------------------------------------------------
	// Variables (public)
	//------------------------------------------------------------------------
	public string specialStateCode;

	public GameObject screenStartObject;
	public GameObject screenAnimObject;
	public GameObject screenEndObject;

	public GameObject darkScreenStartObject;
	public GameObject darkScreenEndObject;

	public bool isDark = false;

	public GameObject curtainsDownObject;

	[Space(10)]
	public AudioClip audioClip;
	[Range(0.0f, 1.0f)]
	public float volume = 1.0f;

	//------------------------------------------------------------------------
	// Methods
	//------------------------------------------------------------------------
	void OnEnable()
	{
		if (isDark)
		{
			// Deactivating itself inside OnEnable switches the variant that does not match
			// straight back off.
			gameObject.SetActive(curtainsDownObject.activeSelf);
		}

		else
		{
			gameObject.SetActive(!curtainsDownObject.activeSelf);
		}

		// Only a variant that stays active reads the special state: when it is set the end image
		// shows, otherwise the start image.
		if (gameObject.activeSelf)
		{
			bool state = SceneStateManager.Instance.GetSpecialState(specialStateCode);

			screenStartObject.SetActive(!state);
			screenEndObject.SetActive(state);
		}
	}

	public void OnCurtainsDown()
	{
		// Variants that have no dark images ignore this call.
		if (darkScreenStartObject == null || darkScreenEndObject == null)
		{
			return;
		}

		if (screenStartObject.activeSelf)
		{
			darkScreenStartObject.SetActive(true);
			darkScreenStartObject.GetComponent<CanvasGroupFadeInTween>().Run();
		}

		else if (screenEndObject.activeSelf)
		{
			darkScreenEndObject.SetActive(true);
			darkScreenEndObject.GetComponent<CanvasGroupFadeInTween>().Run();
		}
	}

	public void Run()
	{
		screenAnimObject.SetActive(true);
		SoundManager.Instance.PlayOnce(audioClip, volume);
	}
}
