/*
 * Holds the door-handle animation at its final frame whenever the object is enabled or started,
 * and replays it from the start on PlayAnimation.
 */
using UnityEngine;

public class DoorHandleElement : MonoBehaviour {

	private Animator animator;

	void Awake() {
		animator = GetComponent<Animator>();
	}

	void OnEnable() {
		animator.Play("DoorHandle", 0, 1f);
	}

	// Use this for initialization
	void Start () {
		animator.Play("DoorHandle", 0, 1f);
	}

	public void PlayAnimation() {
		animator.Play("DoorHandle", 0, 0f);	
	}
	
}
