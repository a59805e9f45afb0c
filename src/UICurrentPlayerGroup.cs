/*
 * Fades the current-player block in and out by tweening its CanvasGroup alpha over 0.5 seconds. A
 * show blocks raycasts at once but enables interaction only when the fade finishes. A hide drops
 * interaction at once and releases raycasts when its fade ends.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UICurrentPlayerGroup : MonoBehaviour {
	private CanvasGroup canvasGroup;
	private void Awake () {
		canvasGroup = GetComponent<CanvasGroup>();
	}
	public void Show () {		
		canvasGroup.blocksRaycasts = true;
		// A running fade-out is stopped, so its end cannot turn raycasts off after this show.
		iTween.Stop(gameObject);
		// Starting from the current alpha lets a show that interrupts a half-finished fade
		// continue from that point.
		iTween.ValueTo(gameObject, iTween.Hash("from", canvasGroup.alpha, "to", 1, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "UpdateAlpha", "oncomplete", "OnShowEnd"));

	}
	public void Hide () {
		canvasGroup.interactable = false;
		iTween.ValueTo(gameObject, iTween.Hash("from", canvasGroup.alpha, "to", 0, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "UpdateAlpha", "oncomplete", "OnHideEnd"));

	}
	
	void UpdateAlpha(float value) {
		canvasGroup.alpha = value;
	}
	
	void OnShowEnd () {
		canvasGroup.interactable = true;
	}
	void OnHideEnd () {
		canvasGroup.blocksRaycasts = false;
	}
}
