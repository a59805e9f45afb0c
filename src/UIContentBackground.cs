/*
 * Slides a panel's top and bottom edges between opened and closed offsets, using two parallel
 * 0.5-second iTween value tweens: one writes the RectTransform's top offset and the other its
 * bottom offset. The CanvasGroup becomes non-interactable when a movement starts and interactable
 * again when the top tween completes.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UIContentBackground : MonoBehaviour {

	public float topOpenedPosition;
	public float topClosedPosition;

	[Space(10)]
	public float bottomOpenedPosition;
	/// <summary>
	/// Bottom values are positive distances. UpdateBottomValue negates them, so a value of 20
	/// yields an offsetMin.y of -20.
	/// </summary>
	public float bottomClosedPosition;

	private RectTransform _rectTransform;
	private CanvasGroup canvasGroup;

	private void Awake () {
		_rectTransform = GetComponent<RectTransform>();
		canvasGroup = GetComponent<CanvasGroup>();
	}

	public void Open () {
		canvasGroup.interactable = false;

		// Only the top tween has a completion callback. Both tweens run 0.5 seconds, so its end
		// also marks the end of the bottom movement.
		iTween.ValueTo(gameObject, iTween.Hash("from", _rectTransform.offsetMax.y, "to", topOpenedPosition, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "UpdateTopValue", "oncomplete", "OnOpenEnd"));
		iTween.ValueTo(gameObject, iTween.Hash("from", _rectTransform.offsetMin.y, "to", bottomOpenedPosition, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "UpdateBottomValue"));
	}
	public void Close () {
		canvasGroup.interactable = false;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", _rectTransform.offsetMax.y, "to", topClosedPosition, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "UpdateTopValue", "oncomplete", "OnCloseEnd"));
		iTween.ValueTo(gameObject, iTween.Hash("from", -_rectTransform.offsetMin.y, "to", bottomClosedPosition, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "UpdateBottomValue"));
	}


	void UpdateTopValue (float value) {
		Vector2 p = _rectTransform.offsetMax;
		p.y = value;
		_rectTransform.offsetMax = p;
	}
	void UpdateBottomValue (float value) {
		Vector2 p = _rectTransform.offsetMin;
		p.y = -value;
		_rectTransform.offsetMin = p;
	}
	
	void OnOpenEnd () {
		canvasGroup.interactable = true;
	}
	void OnCloseEnd () {
		canvasGroup.interactable = true;
	}
}
