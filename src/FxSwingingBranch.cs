using UnityEngine;

/// <summary>
/// Plays the animation.
/// In animator we need to rename the control value from Trigger to Bool to play the animation properly, else we need to do a trick.
/// Animation name provided with the animationName field.
/// </summary>
public class FxSwingingBranch : MonoBehaviour {

	public string animationName = "SwingingBranch";
	public float animationSpeed = 1f;
	public bool randomStart = true;

	void Start() {
		this.GetComponent<Animator> ().speed = animationSpeed;
		// A random normalized start time keeps several branches from swinging in sync.
		if(randomStart)
			this.GetComponent<Animator> ().Play (animationName,0, UnityEngine.Random.value);
	}
}
