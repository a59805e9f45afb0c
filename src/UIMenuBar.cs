/*
 * Slides the menu bar vertically between openedPosition and closedPosition by tweening its
 * anchored y over 0.5 seconds with an ease-out curve. Interaction is off during the slide and back
 * on when it completes, in either direction.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UIMenuBar : MonoBehaviour {

	public float openedPosition;
	public float closedPosition;

	private RectTransform _rectTransform;
	private CanvasGroup canvasGroup;
	
	private void Awake () {
		_rectTransform = GetComponent<RectTransform>();
		canvasGroup = GetComponent<CanvasGroup>();
	}

	public void Open () {
		canvasGroup.interactable = false;
		
		// Starting from the current y lets a slide reverse from mid-way.
		iTween.ValueTo(gameObject, iTween.Hash("from", _rectTransform.anchoredPosition.y, "to", openedPosition, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "UpdateValue", "oncomplete", "OnOpenEnd"));
	}
	public void Close () {
		canvasGroup.interactable = false;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", _rectTransform.anchoredPosition.y, "to", closedPosition, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "UpdateValue", "oncomplete", "OnCloseEnd"));
	}


	/// <summary>
	/// Only y is replaced, so x keeps its layout value.
	/// </summary>
	void UpdateValue (float value) {
		Vector2 p = _rectTransform.anchoredPosition;
		p.y = value;
		_rectTransform.anchoredPosition = p;
	}
	void OnOpenEnd () {
		canvasGroup.interactable = true;
	}
	void OnCloseEnd () {
		canvasGroup.interactable = true;
	}
}
