using UnityEngine;

/// <summary>
/// Plays the animation, stops it and waint for a random time, and then replays. 
/// In animator we need to rename the control value from Trigger to Bool to play the animation properly, else we need to do a trick.
/// Animation name provided with the animationName field.
/// </summary>
public class FxBlinkAnimation : MonoBehaviour {

	public string animationName = "AlphaBlink";

	public float minPausePeriod = 1;
	public float maxPausePeriod = 5;
	public float animationSpeed = 1f;

	/// <summary>
	/// Enabling only schedules the first play after a random pause; nothing plays immediately.
	/// </summary>
	void OnEnable() {
		OnAnimationEnd ();
	}

	public void OnAnimationEnd() {
		// Meant to be called at the end of the clip, so each play is followed by a new random
		// pause in seconds.
		Invoke("RepeatAnimation", UnityEngine.Random.Range(minPausePeriod, maxPausePeriod));
	}

	void RepeatAnimation() {
		this.GetComponent<Animator> ().speed = animationSpeed;
		// Rebind resets the animator so the clip can start again from its beginning.
		this.GetComponent<Animator> ().Rebind ();
		this.GetComponent<Animator> ().Play (animationName);
	}
}
