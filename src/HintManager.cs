/*
 * Looks up the next unsolved hint through the HintsListScriptableObject assets, matching each
 * asset's sceneCode against SceneStateManager's current scene. The singleton offers a silent
 * lookup for the current scene, one that also shows info pop-ups, and GetNextHint, which falls
 * back to other active map locations and then to a pop-up explaining why nothing was found.
 * SceneHasHints reports whether a named scene still has hint keys not yet saved as special states.
 */
using UnityEngine;

/// <summary>
/// Background sprite and scene name of another location that has a pending hint, filled by
/// GetNextHint.
/// </summary>
public class HintLocationInfo{
	public Sprite bgSprite;
	public string sceneName;
}

public class HintManager : MonoBehaviour {

	private static HintManager instance;

	/// <summary>
	/// ScriptableObject Hints list.
	/// </summary>
	public HintsListScriptableObject[] sceneHintsSOs;

	/// <summary>
	/// Message displayed when a hint is provided, but there is no visiting area for it.
	/// Displayed also when no hint found
	/// </summary>
	public string hintMessageKey = "HINT_NOTHING_TO_DO_IN_SCENE";
	/// <summary>
	/// Message displayed when a hint is provided, but zoomer is visible and it is not for the hint area.
	/// </summary>
	public string hintCloseZommerMessageKey = "HINT_NOTHING_TO_DO_IN_ZOOMER";
	/// <summary>
	/// Message displayed when a hint is provided, but inventory zoomer is visible.
	/// </summary>
	public string hintInventoryMessageKey = "HINT_SOMETHING_TO_DO_IN_INVENTORY";

	/// <summary>
	/// A second instance destroys its GameObject, so the first one stays the only one across scene
	/// loads.
	/// </summary>
	void Awake(){
		if (instance != null) {
			Destroy (this.gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(this);
	}
	
	public static HintManager Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// Passes false to GetNextHint so no pop-up appears; a zoomer message from one asset ends the
	/// search, otherwise later assets with the same sceneCode are tried.
	/// </summary>
	public bool GetNextActiveZoneInCurrentScene(out Vector3 position){
		position = Vector3.zero;
		for (int i = 0; i < sceneHintsSOs.Length; i++) { 
			if (SceneStateManager.Instance.sceneCode == sceneHintsSOs [i].sceneCode) {
				Vector3 resultPosition;
				bool zommerMessage;
				bool found = sceneHintsSOs [i].GetNextHint (out resultPosition, out zommerMessage, false);
				if(found){
					position = resultPosition;
					return found;
				}
				if(zommerMessage)
					return false;
			}
		}
		return false;
	}

	public bool GetNextHintInCurrentScene(out Vector3 position){
		position = Vector3.zero;
		for (int i = 0; i < sceneHintsSOs.Length; i++) { 
			if (SceneStateManager.Instance.sceneCode == sceneHintsSOs [i].sceneCode) {
				Vector3 resultPosition;
				bool zommerMessage;
				bool found = sceneHintsSOs [i].GetNextHint (out resultPosition,out zommerMessage, true);
				if(found){
					position = resultPosition;
					return found;
				}
				Debug.Log("HintManager.GetNextHint no hints in current scene.");

				if(zommerMessage)
					return false;

				// For assets that block hints from other areas, a pop-up explains an open zoomer
				// or a pending inventory combine, and the search stops either way.
				if(!sceneHintsSOs[i].CanShowHintFromOtherAreas()){
					if(SceneUIManager.Instance.zoomerInFocus != null){
						SceneUIManager.Instance.ShowInfoPopUp(hintCloseZommerMessageKey);
						return false;
					}
					if(InventoryManager.Instance.CheckCombine()){
						SceneUIManager.Instance.ShowInfoPopUp(hintInventoryMessageKey);
						return false;
					}
					return false;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true only for a hint in the current scene. A hint in another active location fills
	/// hli but still returns false, so callers must check hli for null. With nothing found, pop-ups
	/// are tried in order: open zoomer, inventory combine, then hintMessageKey.
	/// </summary>
	public bool GetNextHint(out Vector3 position, out HintLocationInfo hli){
		position = Vector3.zero;
		hli = null;

		for (int i = 0; i < sceneHintsSOs.Length; i++) {
			if (SceneStateManager.Instance.sceneCode == sceneHintsSOs [i].sceneCode) {
				Vector3 resultPosition;
				bool zommerMessage;
				bool found = sceneHintsSOs [i].GetNextHint (out resultPosition, out zommerMessage, true);
				if(found){
					position = resultPosition;
					return found;
				}
				Debug.Log("HintManager.GetNextHint no hints in current scene.");
				
				if(zommerMessage)
					return false;
				
				if(!sceneHintsSOs[i].CanShowHintFromOtherAreas()){
					if(SceneUIManager.Instance.zoomerInFocus != null){
						SceneUIManager.Instance.ShowInfoPopUp(hintCloseZommerMessageKey);
						return false;
					}
					if(InventoryManager.Instance.CheckCombine()){
						SceneUIManager.Instance.ShowInfoPopUp(hintInventoryMessageKey);
						return false;
					}
					return false;
				}
			}
		}

		for (int i = 0; i < sceneHintsSOs.Length; i++) { 
			// LocationIsActive is queried with the upper-cased scene code; the current scene is
			// skipped because the first loop already searched it.
			if (SceneUIManager.Instance.uiMap.LocationIsActive(sceneHintsSOs [i].sceneCode.ToUpper()) && SceneStateManager.Instance.sceneCode != sceneHintsSOs [i].sceneCode) {
				Vector3 resultPosition;
				bool zommerMessage;
				bool found = sceneHintsSOs [i].GetNextHint (out resultPosition, out zommerMessage, true);
				if(found){
					hli = new HintLocationInfo();
					hli.bgSprite = sceneHintsSOs[i].bgSprite;
					hli.sceneName = sceneHintsSOs[i].sceneName;
					Debug.Log("HintManager.GetNextHint found hint in scene "+sceneHintsSOs [i].sceneCode);
					return false;
				}
			}
		}

		if(SceneUIManager.Instance.zoomerInFocus != null){
			SceneUIManager.Instance.ShowInfoPopUp(hintCloseZommerMessageKey);
			return false;
		}
		
		if(InventoryManager.Instance.CheckCombine()){
			SceneUIManager.Instance.ShowInfoPopUp(hintInventoryMessageKey);
			return false;
		}

		SceneUIManager.Instance.ShowInfoPopUp(hintMessageKey);
		Debug.Log("HintManager.GetNextHint no hints found");
		return false;
	}

	/// <summary>
	/// Logs, per scene asset, each hint key not yet saved as a special state.
	/// </summary>
	void DebugCheckAllHintsDone(){
		string check = "---------------\n";
		for (int i = 0; i < sceneHintsSOs.Length; i++) { 
			check+="\n"+sceneHintsSOs[i].sceneCode+": \n";
			for(int j=0;j<sceneHintsSOs[i].hints.Length;j++){
				if(!SceneStateManager.Instance.GetSpecialState(sceneHintsSOs[i].hints[j].hintKey)){
					check +=sceneHintsSOs[i].hints[j].hintKey+"\n";
				}
			}
		}
		Debug.Log (check);
	}

	/// <summary>
	/// Scene names compare case-insensitively and only the first matching asset is checked: true
	/// while any of its hint keys is unsaved, false once all are saved, and true for a name no
	/// asset matches.
	/// </summary>
	public bool SceneHasHints(string sceneName){
		for (int i = 0; i < sceneHintsSOs.Length; i++) { 
			if(sceneHintsSOs[i].sceneName.ToUpper() == sceneName.ToUpper()){
				for(int j=0;j<sceneHintsSOs[i].hints.Length;j++){
					if(!SceneStateManager.Instance.GetSpecialState(sceneHintsSOs[i].hints[j].hintKey)){
						return true;
					}
				}
				return false;
			}
		}
		return true;
	}
}
