/*
 * One map location. Hovering fades its label in or out. Clicking loads the location's scene or,
 * for a composed location, shows a nested map zoomer. On enable the label is hidden, the composed
 * marker follows isComposed, and the you-are-here marker shows when the loaded scene equals
 * sceneName. UIMap sets its visibility and to-do marker through SetResolved.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIMapLocationButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

	public UIMap uiMap;

	[Space(10)]
	public string sceneName;

	[Space(10)]
	public GameObject jobToDoObject;
	public GameObject youAreHereObject;

	[Space(10)]
	public CanvasGroup textCanvasGroup;

	[Space(10)]
	public GameObject isComposedObject;
	public bool isComposed;

	[Space(10)]
	public UnityEvent onClick;

	[Space(10)]
	public UIZoomer composeZommer;

	public float textFadeTime = 0.25f;

	private void OnEnable () {
		textCanvasGroup.alpha = 0;

		isComposedObject.SetActive(isComposed);

		youAreHereObject.SetActive( Application.loadedLevelName == sceneName );
	}

	public void OnPointerEnter (PointerEventData eventData) {

		// Stopping first keeps the opposite fade from running against this one.
		iTween.Stop(gameObject);

		// Duration scales with the distance left. With textFadeTime 0.25 and alpha 0.6, the
		// fade-in takes 0.25 × 0.4 = 0.1 seconds, so an interrupted fade keeps a constant speed.
		iTween.ValueTo(gameObject, iTween.Hash("from", textCanvasGroup.alpha, "to", 1, "time", textFadeTime * (1 - textCanvasGroup.alpha), "easetype", iTween.EaseType.linear, "onupdate", "UpdateTextCanvasValue"));
	}
	public void OnPointerExit (PointerEventData eventData) {

		iTween.Stop(gameObject);
		
		iTween.ValueTo(gameObject, iTween.Hash("from", textCanvasGroup.alpha, "to", 0, "time",  textFadeTime * textCanvasGroup.alpha, "easetype", iTween.EaseType.linear, "onupdate", "UpdateTextCanvasValue"));
	}
	void UpdateTextCanvasValue (float value) {
		textCanvasGroup.alpha = value;
	}


	public void OnClick () {
		
		if (Application.loadedLevelName == sceneName && !isComposed) {
			return; // you are here!
		}

		if (!isComposed) {
			// A non-composed click does nothing while UIMap reports the current room as blocked.
			if (uiMap.BlockedInRoom()) {
				return;
			}
			if (onClick != null) {
				onClick.Invoke();
			}
			Application.LoadLevel(sceneName);
		}
		else {
			// close the map, open composed scene map
			if (composeZommer != null) {
				if (onClick != null) {
					onClick.Invoke();
				}
				composeZommer.Show();
			}
		}
		
	}

	public void SetResolved ( bool value ) {
		// Composed locations and expert mode never show the to-do marker; otherwise it shows while
		// the scene is unresolved.
		if (isComposed) {
			jobToDoObject.SetActive(false);
			return;
		}
		if (ProfileManager.Instance.currentProfile.gameMode == GameMode.EXPERT) {
			jobToDoObject.SetActive(false);
			return;
		}

		jobToDoObject.SetActive(!value);
		
	}
}
