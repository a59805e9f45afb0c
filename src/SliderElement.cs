/*
 * Passes two calls, one for the end of a right slide and one for the end of a left slide, on to
 * inspector-assigned events, so other objects can react without a direct link.
 */
using UnityEngine;
using UnityEngine.Events;

public class SliderElement : MonoBehaviour
{
	//------------------------------------------------------------------------
	// Variables (public)
	//------------------------------------------------------------------------
	public UnityEvent onRightSlideEnd;
	public UnityEvent onLeftSlideEnd;

	//------------------------------------------------------------------------
	// Implementation
	//------------------------------------------------------------------------
	public void OnRightSlideEnd()
	{
		if (onRightSlideEnd != null)
		{
			onRightSlideEnd.Invoke();
		}
	}

	public void OnLeftSlideEnd()
	{
		if (onLeftSlideEnd != null)
		{
			onLeftSlideEnd.Invoke();
		}
	}
}
