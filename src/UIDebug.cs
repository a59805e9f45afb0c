/*
 * Debug buttons that wipe or fill saved state through ProfileManager, SceneStateManager and
 * InventoryManager, most of them reloading a level afterwards.
 */
using UnityEngine;

/// <summary>
/// When we run Debug scene picker scene, if any stuff exists this will run to clean things
/// </summary>
public class UIDebug : MonoBehaviour {

	public void ResetScene()
	{
		// Clears the saved state of the current scene code, saves, reinitializes the profile and
		// reloads; does nothing when no SceneStateManager exists.
		SceneStateManager ssm = FindObjectOfType<SceneStateManager> ();
		Debug.Log ("UIDebug.ResetScene SceneStateManager " + ssm);
		if (ssm != null)
		{
			Debug.Log ("sceneCode " + ssm.sceneCode);
			ProfileManager.Instance.currentProfile.SetSceneStateJSON (ssm.sceneCode, null);
			ProfileManager.Instance.SaveGameInfo ();
			ProfileManager.Instance.Init ();
			Application.LoadLevel (Application.loadedLevelName);
		}
	}

	public void AddItems() {
		foreach (ItemType val in System.Enum.GetValues(typeof(ItemType)))
			InventoryManager.Instance.AddItem (val, true, false);
		InventoryManager.Instance.DebugRemoveJournalItems ();
	}

	/// <summary>
	/// Deletes the game_info preference and destroys the profile manager's object before MainMenu
	/// loads.
	/// </summary>
	public void ResetProgress() {
		PlayerPrefs.DeleteKey ("game_info");
		ProfileManager.Instance.currentProfileName = string.Empty;
		Destroy (ProfileManager.Instance.gameObject);
		Application.LoadLevel ("MainMenu");
	}

	/// <summary>
	/// Writes the emptied special states into the profile and saves before reloading.
	/// </summary>
	public void ResetSpecialStates() {
		SceneStateManager.Instance.specialStates.Clear ();
		ProfileManager.Instance.currentProfile.specialStatesJSON = MiniJSON.Json.Serialize(SceneStateManager.Instance.specialStates);
		ProfileManager.Instance.SaveGameInfo ();
		Application.LoadLevel (Application.loadedLevelName);
	}
}
