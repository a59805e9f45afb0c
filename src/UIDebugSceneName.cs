using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays text value od the scene name.
/// </summary>
public class UIDebugSceneName : MonoBehaviour {

	void Awake(){
		this.GetComponent<Text> ().text = Application.loadedLevelName;
	}
	/// <summary>
	/// Refreshes the label after each level load, since the object may persist across scenes.
	/// </summary>
	void OnLevelWasLoaded(int level){
		this.GetComponent<Text> ().text = Application.loadedLevelName;
	}
}
