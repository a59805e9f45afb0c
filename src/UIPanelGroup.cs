/*
 * Base for menu panels that fade their CanvasGroup alpha in and out over 0.5 seconds. Show blocks
 * raycasts at once and enables interaction when the fade-in ends. Hide disables interaction at
 * once and stops blocking raycasts when the fade-out ends. Subclasses extend Show and OnShowEnd
 * and call the base versions.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UIPanelGroup : MonoBehaviour {

	public MainMenuUIManager.PanelType paneltype;

	protected CanvasGroup canvasGroup;

	private void Awake () {
		canvasGroup = GetComponent<CanvasGroup>();
	}

	public virtual void Show () {

		canvasGroup.blocksRaycasts = true;

		// A running fade-out is stopped, so its end cannot turn raycasts off after this show.
		iTween.Stop(gameObject);
		// iTween calls UpdateAlpha and OnShowEnd by name through messages, so renaming them stops
		// the fade from taking effect.
		iTween.ValueTo(gameObject, iTween.Hash("from", canvasGroup.alpha, "to", 1, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "UpdateAlpha", "oncomplete", "OnShowEnd"));

	}
	public virtual void Hide () {

		canvasGroup.interactable = false;

		iTween.ValueTo(gameObject, iTween.Hash("from", canvasGroup.alpha, "to", 0, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "UpdateAlpha", "oncomplete", "OnHideEnd"));
		
	}

	protected void UpdateAlpha(float value) {
		canvasGroup.alpha = value;
	}

	protected virtual void OnShowEnd () {
		canvasGroup.interactable = true;
	}
	protected void OnHideEnd () {
		canvasGroup.blocksRaycasts = false;
	}
}
