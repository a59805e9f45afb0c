/*
 * Sets a special state through SceneStateManager, using either the configured specialStateCode or
 * a code passed in by the caller.
 */
using UnityEngine;

public class SetSpecialStatus : MonoBehaviour {

	public string specialStateCode;

	public void SetSpecialState() {
		SceneStateManager.Instance.SetSpecialState(specialStateCode);
	}

	public void SetSpecialState(string code) {
		SceneStateManager.Instance.SetSpecialState(code);
	}
}
