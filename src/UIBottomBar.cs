/*
 * Slides a bar vertically between closedPosition and openedPosition, both anchoredPosition.y
 * values, over half a second with iTween. Input on its CanvasGroup is off while the bar moves and
 * back on when either move ends, so the bar is interactable both open and closed.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UIBottomBar : MonoBehaviour {
	
	public float openedPosition;
	public float closedPosition;

	RectTransform _rectTransform;

	CanvasGroup canvasGroup;

	void Awake ()
	{
		_rectTransform = GetComponent<RectTransform>();
		canvasGroup = GetComponent<CanvasGroup>();
	}

	public void Open () {
		canvasGroup.interactable = false;
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", _rectTransform.anchoredPosition.y,
			"to", openedPosition,
			"time", 0.5f, 
			"easetype", iTween.EaseType.easeOutCubic,
			"onupdate", "UpdateValue",
			"oncomplete", "OnOpenEnd"
			));
	}

	public void Close() {
		canvasGroup.interactable = false;
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", _rectTransform.anchoredPosition.y,
			"to", closedPosition,
			"time", 0.5f, 
			"easetype", iTween.EaseType.easeOutCubic,
			"onupdate", "UpdateValue",
			"oncomplete", "OnCloseEnd"
			));
	}
	
	void UpdateValue (float value)
	{
		// Only y changes; x keeps its current value.
		var pos = _rectTransform.anchoredPosition;
		pos.y = value;
		_rectTransform.anchoredPosition = pos;
	}

	void OnOpenEnd () {
		canvasGroup.interactable = true;
	}

	void OnCloseEnd () {
		canvasGroup.interactable = true;
	}
}
