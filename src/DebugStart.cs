using UnityEngine;

/// <summary>
/// Quick debug helper - loads level scene by pressing 1 button.
/// </summary>
public class DebugStart : MonoBehaviour {

	public string levelName;

	void Update () {
		// Fires on key release, not on press, so holding the key loads the level once.
		if (Input.GetKeyUp (KeyCode.Alpha1)) {
			Application.LoadLevel (levelName);
		}
	}
}
