using UnityEngine;

/// <summary>
/// Saves special states that are used in hints.
/// Also used for zoomer activation.
/// </summary>
public class SaveHint : MonoBehaviour {

	/// <summary>
	/// Key from HintsListScriptableObject (hint.hintKey), that is used for save purposes
	/// </summary>
	public string hintKey;

	public void SaveHintKey(){
		Debug.Log("Saving hint key: "+hintKey);
		// Setting the hint key marks that hint solved, so GetNextHint skips it and hints depending
		// on it can show.
		SceneStateManager.Instance.SetSpecialState(hintKey);
	}

	public void SaveHintKey(string key){
		Debug.Log("Saving hint key: "+key);
		SceneStateManager.Instance.SetSpecialState(key);
	}

	public void RemoveHintKey(){
		Debug.Log("Removing hint key: "+hintKey);
		// Removing the key makes the hint count as unsolved again.
		SceneStateManager.Instance.RemoveSpecialState(hintKey);
	}
	
	public void RemoveHintKey(string key){
		Debug.Log("Removing hint key: "+key);
		SceneStateManager.Instance.RemoveSpecialState(key);
	}
}
