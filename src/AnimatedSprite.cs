/*
 * Forwards an animation-end call to the onAnimationEnd UnityEvent listeners.
 */
using UnityEngine.Events;

public class AnimatedSprite : UnityEngine.MonoBehaviour
{
	public UnityEvent onAnimationEnd;
	
	public void OnAnimationEnd() {
		if (onAnimationEnd != null) {
			onAnimationEnd.Invoke ();
		}
	}
}
