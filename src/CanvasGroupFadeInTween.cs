/*
 * Shows a GameObject by fading its CanvasGroup alpha from 0 to 1 with iTween, then raises
 * onTweenEnd, after completeDelay seconds when that is positive. iTween calls UpdateFadeInAlpha
 * each step and OnCompleteFadeIn at the end by name, so those methods must keep the names in the
 * hash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[AddComponentMenu("Parallels Cross/Tweens/Canvas Group Fade In")]
public class CanvasGroupFadeInTween : MonoBehaviour
{
	public float time = 0.5f;
	
	[Header("On Tween End will be called with a specified delay.")]
	public float completeDelay;

	[Space(10)]
	public UnityEvent onTweenEnd;

	CanvasGroup canvasGroup;
	
	void Awake()
	{
		// Ensures a CanvasGroup exists so Run and the update callback have one to drive.
		canvasGroup = GetComponent<CanvasGroup>();
		if (canvasGroup == null)
		{
			canvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
	}
	
	public void Run()
	{
		// Activating first lets Awake run on an object that was never active, which sets
		// canvasGroup before it is read below.
		gameObject.SetActive(true);
		
		if (canvasGroup == null)
		{
			canvasGroup = GetComponent<CanvasGroup>();
		}
		
		canvasGroup.alpha = 0;
		// A completed fade-out left input off; the shown object takes input again.
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0,
			"to", 1,
			"time", time, 
			"easetype", iTween.EaseType.easeOutCubic,
			"onupdate", "UpdateFadeInAlpha",
			"oncomplete", "OnCompleteFadeIn"
			));
	}
	
	void UpdateFadeInAlpha(float value)
	{
		canvasGroup.alpha = value;
	}
	
	void OnCompleteFadeIn()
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
