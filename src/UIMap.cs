/*
 * Keeps the current profile's map state: whether the map is on, which scenes are available and
 * which are resolved, read from and written back to the profile's map JSON. Init loads that JSON,
 * gathers every location button under the map, including inactive ones, and sets each button's
 * visibility and resolved mark. Each change to availability or the on flag saves the whole state
 * through ProfileManager. Show marks unresolved scenes resolved once HintManager reports no hints
 * left for them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

public class UIMap : UIZoomer {
	
	private UIMapLocationButton[] mlButtons;

	[Space(10)]
	[Tooltip("Scene 26, Scene 38")]
	public string[] blockRoomNames;
	/// <summary>
	/// Paired by index with blockRoomNames. BlockedInRoom reads entries 0 and 1 of both arrays, so
	/// each needs at least two.
	/// </summary>
	public string[] blockedRoomSpecialKeys;

	[Space(10)]
	public GameObject[] mapMarksLegendObject;

	/// <summary>
	/// Lookups use upper-cased button scene names and Contains is case-sensitive, so entries that
	/// are not upper-case never match a button.
	/// </summary>
	private List<string> mapAvailableScenes = new List<string>();
	private List<string> mapResolvedScenes = new List<string>();

	public bool isReady {
		get; private set;
	}

	public bool mapIsActive {
		get; private set;
	}
	
	public void Init () {
		InitFromJSON( ProfileManager.Instance.currentProfile.mapJSON );
		mlButtons = GetComponentsInChildren<UIMapLocationButton>(true);
		UpdateMap();

		if (ProfileManager.Instance.currentProfile.gameMode == GameMode.EXPERT) {
			for (int i = 0; i < mapMarksLegendObject.Length; i++) {
				mapMarksLegendObject[i].SetActive(false);
			}
		}

		isReady = true;
	}

	void InitFromJSON ( string json ) {
		Debug.Log("MAP JSON: " + json);
		// Empty JSON leaves both lists and mapIsActive as they were.
		if (string.IsNullOrEmpty(json)) {
			return;
		}

		Dictionary<string, object> jsonObject = (Dictionary<string, object>)Json.Deserialize(json);

		mapIsActive = false;
		if (jsonObject.ContainsKey("mon")) {
			// Any value other than 1 counts as off.
			mapIsActive = ( System.Convert.ToInt32( jsonObject["mon"] ) == 1 );
		}

		if (jsonObject.ContainsKey("mas")) {
			// ToJSON serializes each list on its own before serializing the whole object. As a
			// result, "mas" holds array text inside a string, for example "[\"A\"]", which needs
			// this second Deserialize.
			List<object> array = (List<object>)Json.Deserialize(jsonObject["mas"].ToString());

			if (array != null) {
				for (int i = 0; i < array.Count; i++) {
					mapAvailableScenes.Add(array[i].ToString());
				}
			}
		}
		if (jsonObject.ContainsKey("mrs")) {
			List<object> array = (List<object>)Json.Deserialize(jsonObject["mrs"].ToString());

			if (array != null) {
				for (int i = 0; i < array.Count; i++) {
					mapResolvedScenes.Add(array[i].ToString());
				}
			}
		}
	}

	public string ToJSON () {
		Dictionary<string, object> jsonObject = new Dictionary<string, object>();
		jsonObject.Add("mon", (mapIsActive ? 1 : 0));
		jsonObject.Add("mas", Json.Serialize(mapAvailableScenes));
		jsonObject.Add("mrs", Json.Serialize(mapResolvedScenes));

		return Json.Serialize(jsonObject);
	}


	public void SetMapActive () {
		mapIsActive = true;
		ProfileManager.Instance.SaveMap(ToJSON());

	}

	public void SetSceneAvailable (string sceneNameCode) {
		if (!mapAvailableScenes.Contains(sceneNameCode)) {
			mapAvailableScenes.Add( sceneNameCode );
			ProfileManager.Instance.SaveMap(ToJSON());
		}
	}

	/// <summary>
	/// Passing false lets a caller mark several scenes and save once, as Show does.
	/// </summary>
	public void SetSceneResolved (string sceneNameCode, bool saveToJSON) {
		if (!mapResolvedScenes.Contains(sceneNameCode)) {
			mapResolvedScenes.Add( sceneNameCode );
		}

		if (saveToJSON) {
			ProfileManager.Instance.SaveMap(ToJSON());
		}
	}

	public bool LocationIsActive (string sceneNameCode) {
		return mapAvailableScenes.Contains(sceneNameCode);
	}
	public bool LocationIsResolved (string sceneNameCode) {
		return mapResolvedScenes.Contains(sceneNameCode);
	}

	public void UpdateMap () {
		if (mlButtons == null) {
			return;
		}

		for (int i = 0; i < mlButtons.Length; i++) {
			// A button is hidden unless its upper-cased scene name is in the available list.
			mlButtons[i].gameObject.SetActive( LocationIsActive( mlButtons[i].sceneName.ToUpper() ) );

			mlButtons[i].SetResolved( LocationIsResolved(mlButtons[i].sceneName.ToUpper()) );
		}
	}

	public override void Show () {
		bool hintChanged = false;
		for (int i = 0; i < mlButtons.Length; i++) {
			if (!LocationIsResolved( mlButtons[i].sceneName.ToUpper() )) { // the map says the scene is not resolved
				bool hasHints = HintManager.Instance.SceneHasHints( mlButtons[i].sceneName.ToUpper() );
				if (!hasHints) { // there are no more hints now
					SetSceneResolved( mlButtons[i].sceneName.ToUpper(), false );
					hintChanged = true;
				}
			}
		}

		// Saves once for all changes, then refreshes the buttons so their to-do marks follow.
		if (hintChanged) {
			ProfileManager.Instance.SaveMap(ToJSON());
			UpdateMap();
		}

		base.Show ();
	}

	public bool BlockedInRoom () {
		// Travel is blocked in the first listed room while its special state is off, and in the
		// second while its state is on.
		if (Application.loadedLevelName == blockRoomNames[0] && !SceneStateManager.Instance.GetSpecialState(blockedRoomSpecialKeys[0])) {
			return true;
		}
		if (Application.loadedLevelName == blockRoomNames[1] && SceneStateManager.Instance.GetSpecialState(blockedRoomSpecialKeys[1])) {
			return true;
		}
		return false;
	}
}
