/*
 * Slides a RectTransform's anchoredPosition from where it is to desiredAncoredPosition with
 * iTween, after an optional startDelay, then raises onTweenEnd after an optional completeDelay.
 * iTween interpolates Vector2 values, feeding each to UpdateMoveToValue and calling
 * OnCompleteMoveTo by name at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MoveToTween : MonoBehaviour
{
	public float time = 0.5f;
	public Vector2 desiredAncoredPosition;
	public float startDelay;
	
	[Header("On Tween End will be called with a specified delay.")]
	public float completeDelay;

	[Space(10)]
	public UnityEvent onTweenEnd;
	
	RectTransform _rectTransform;
	
	void Awake()
	{
		// Null when this object has no RectTransform, which RunTween needs.
		_rectTransform = transform as RectTransform;
	}

	public void Run()
	{
		// A positive startDelay needs this object to be active, since it runs in a coroutine.
		if (startDelay > 0)
		{
			StartCoroutine(StartDelayed(startDelay));
		}
		else
		{
			RunTween();
		}
	}

	IEnumerator StartDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);

		RunTween();
	}

	void RunTween()
	{
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", _rectTransform.anchoredPosition,
			"to", desiredAncoredPosition,
			"time", time, 
			"easetype", iTween.EaseType.easeOutCubic,
			"onupdate", "UpdateMoveToValue",
			"oncomplete", "OnCompleteMoveTo"
			));
	}
	
	void UpdateMoveToValue(Vector2 value)
	{
		_rectTransform.anchoredPosition = value;
	}
	
	void OnCompleteMoveTo()
	{
		if (completeDelay > 0)
		{
			StartCoroutine(OnCompleteDelayed(completeDelay));
		}
		else
		{
			Complete();
		}
	}
	
	IEnumerator OnCompleteDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		Complete();
	}
	
	void Complete()
	{
		if (onTweenEnd != null)
		{
			onTweenEnd.Invoke();
		}
	}
}
