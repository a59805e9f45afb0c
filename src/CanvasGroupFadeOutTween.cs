/*
 * Hides a GameObject by fading its CanvasGroup alpha from its current value to 0 with iTween,
 * after an optional startDelay. When the tween ends, after an optional completeDelay, Complete
 * turns off input, deactivates the object and then raises onTweenEnd. iTween reaches
 * UpdateFadeOutAlpha and OnCompleteFadeOut by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[AddComponentMenu("Parallels Cross/Tweens/Canvas Group Fade Out")]
public class CanvasGroupFadeOutTween : MonoBehaviour
{
	public float time = 0.5f;
	public float startDelay;
	
	[Header("On Tween End will be called with a specified delay.")]
	public float completeDelay;

	[Space(10)]
	public UnityEvent onTweenEnd;
	
	CanvasGroup canvasGroup;
	
	void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		if (canvasGroup == null)
		{
			canvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
	}

	public void Run()
	{
		// Coroutines need an active GameObject, so a positive startDelay only works when Run is
		// called while this object is active.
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
		if (canvasGroup == null)
		{
			canvasGroup = GetComponent<CanvasGroup>();
		}
		
		if (canvasGroup == null)
		{
			canvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
		
		// Starting from the current alpha avoids a jump when the group is already partly faded.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", canvasGroup.alpha,
			"to", 0,
			"time", time, 
			"easetype", iTween.EaseType.easeOutCubic,
			"onupdate", "UpdateFadeOutAlpha",
			"oncomplete", "OnCompleteFadeOut"
			));
	}
	
	void UpdateFadeOutAlpha(float value)
	{
		canvasGroup.alpha = value;
	}
	
	void OnCompleteFadeOut()
	{
		if (completeDelay > 0)
		{
			StartCoroutine(CompleteDelayed(completeDelay));
		}
		else
		{
			Complete();
		}
	}
	
	IEnumerator CompleteDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		Complete();
	}
	
	void Complete()
	{
		// Input is cut before deactivation; the fade-in component turns both flags back on when it
		// shows the object.
		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = false;
		gameObject.SetActive(false);

		if (onTweenEnd != null)
		{
			onTweenEnd.Invoke();
		}
	}
}
