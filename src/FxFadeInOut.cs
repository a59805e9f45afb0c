using UnityEngine;

/// <summary>
/// Plays the animation.
/// In animator we need to rename the control value from Trigger to Bool to play the animation properly, else we need to do a trick.
/// Animation name provided with the animationName field.
/// </summary>
public class FxFadeInOut : MonoBehaviour {

	public string animationName = "FadeInOut";
	public float animationSpeed = 1f;
	public bool randomStart = true;

	void Start() {
		GetComponent<Animator> ().speed = animationSpeed;
		// A random normalized start time from 0 to 1 keeps several copies from animating in sync.
		if(randomStart)
			GetComponent<Animator> ().Play (animationName, 0, UnityEngine.Random.value);
	}
}
