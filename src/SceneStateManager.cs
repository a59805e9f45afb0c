/*
 * Per-scene singleton that keeps two kinds of saved state: boolean object states for this scene,
 * keyed by object code, and a profile-wide list of special state codes. Awake loads both through
 * MiniJSON from JSON held by ProfileManager's current profile. SetState writes the whole object
 * dictionary back as JSON, and SetSpecialState or RemoveSpecialState rewrite the special list
 * whenever it changes. Start then selects the scene's music theme, optionally records this scene
 * as the current one, and adds the location to the map.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneStateManager : MonoBehaviour {
	
	static public SceneStateManager Instance {
		get {
			return instance;
		}
	}
	
	static private SceneStateManager instance;


	public string sceneCode;

	public MusicTheme musicTheme;

    public bool saveCurrentScene = true;

	/// <summary>
	/// Maps object code to state for this scene only. It is saved as a whole under sceneCode on
	/// each save.
	/// </summary>
	private Dictionary<string, bool> objectStates = new Dictionary<string, bool>();
	
	[System.NonSerialized]
	public List<string> specialStates = new List<string>();
	
	
	//===================================================================
	
	// Unity calls this method first
	void Awake() {

		// Enforce Singleton pattern
		if(instance != null) {
			// Destroy duplicate gameObject if instance already exists
			Destroy(gameObject);
			return;
		}
		
		// The first instance of SceneStateManager wins
		instance = this;
		
		// Only the surviving instance loads state.
		Init();
	}

	void Start() {

		SoundManager.Instance.SetMusicTheme(musicTheme);

        if (saveCurrentScene) {
		    ProfileManager.Instance.SaveCurrentScene(Application.loadedLevelName);
        }

		// The scene UI manager is optional. Without it, the map and the zone timer are left alone.
		if (SceneUIManager.Instance != null) {
			SceneUIManager.Instance.AddLocationToMap(sceneCode);
			SceneUIManager.Instance.ResetActiveZoneTime();
		}
		
	}


	// Returns whether the object state has been found or not
	public bool GetState(string objectCode, out bool state) {
		
		// Setup default value
		state = false;
		
		// Look the value up in the dictionary
		if (objectStates.ContainsKey(objectCode)) {
			state = objectStates[objectCode];
			return true;
		}
		
		// No value has been found
		return false;
	}

	public void SetState(string objectCode, bool state, bool save=true) {
		
		if (objectStates.ContainsKey(objectCode)) {
			objectStates[objectCode] = state;
		} else {
			objectStates.Add(objectCode, state);
		}

        // Loading passes save=false, so restoring N entries does not rewrite the JSON N times.
        if (save) {
		    SaveSceneState();
        }
		
	}

	public void Init() {

		CursorManager.Instance.SetDefaultCursor();

		string objectsJson = ProfileManager.Instance.currentProfile.GetSceneStateJSON(sceneCode);
		string specsJson = ProfileManager.Instance.currentProfile.specialStatesJSON;
		InitFromJSON(objectsJson, specsJson);

		Debug.Log(sceneCode + " " + objectsJson + " " + specsJson);

	}

	void InitFromJSON(string json, string specsJson) {
		
		//Init objects states
		if (!string.IsNullOrEmpty(json)) {
			// Expects a JSON object whose values convert to bool. For example, {"door": true} sets
			// door to true.
			Dictionary<string, object> dict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

			foreach (KeyValuePair<string, object> pair in dict) {
                SetState(pair.Key, System.Convert.ToBoolean(pair.Value), false);
			}
		}

		
		//Init special states
		if (!string.IsNullOrEmpty(specsJson)) {
			// The list is cleared only when saved JSON exists, so an empty profile value leaves
			// the current list as it is.
			specialStates.Clear();

			// Expects a JSON array and stores each element by ToString. For example, ["a","b"]
			// gives two codes.
			List<object> specList = (List<object>)MiniJSON.Json.Deserialize(specsJson);
			for (int i=0; i<specList.Count; i++) {
				specialStates.Add(specList[i].ToString());
			}
		}

	}


	void SaveSceneState() {
		// Saves the full dictionary rather than only the changed key, so states loaded earlier for
		// this scene are kept.
		ProfileManager.Instance.currentProfile.SetSceneStateJSON(sceneCode, MiniJSON.Json.Serialize(objectStates));
	}
	

	//special states
	public bool GetSpecialState(string specialStateCode) {
		
		for (int i=0; i<specialStates.Count; i++) {
			if (specialStates[i] == specialStateCode) {
				return true;
			}
		}
		
		return false;
	}
	
	public void SetSpecialState(string specialStateCode) {
		
		if (!specialStates.Contains(specialStateCode)) {
			specialStates.Add(specialStateCode);
			// The profile copy is updated only when the list changes. Adding a code that is
			// already present does nothing.
			ProfileManager.Instance.currentProfile.specialStatesJSON = MiniJSON.Json.Serialize(specialStates);
		}
	}

	public void RemoveSpecialState(string specialStateCode) {
		
		if (specialStates.Contains(specialStateCode)) {
			specialStates.Remove(specialStateCode);
			ProfileManager.Instance.currentProfile.specialStatesJSON = MiniJSON.Json.Serialize(specialStates);
		}
	}
}
