/*
 * Keeps player profiles and saves all of them as one JSON string under the game_info PlayerPrefs
 * key. A Profile holds one player's data, mostly JSON strings handed over by other systems plus
 * per-scene state, and converts to and from a dictionary with short keys. ProfileManager is a
 * singleton that persists across scenes: Awake reads the options and stored profiles, then
 * reselects the saved current profile. Some setters change only the current profile in memory,
 * which is written out when SaveGameInfo runs.
 */
using MiniJSON;
using System.Collections.Generic;
using UnityEngine;

public class Profile
{
    public string playerName;
    /// <summary>
    /// Start scene for a new profile, kept when saved data has no cs key.
    /// </summary>
    public string currentSceneName = "Scene_1_1";
    /// <summary>
    /// Maps a scene code to that scene's state JSON; it is serialized as a nested object under ss.
    /// </summary>
    private Dictionary<string, string> sceneStateJSONs = new Dictionary<string, string>();

    public string inventoryJSON;
    public string journalJSON;
    public string mapJSON;
    public string specialStatesJSON;
    public GameMode gameMode;

    public string GetSceneStateJSON(string sceneCode)
    {
        // Returns null for a scene with no saved state.
        if (sceneStateJSONs.ContainsKey(sceneCode)) return sceneStateJSONs[sceneCode];
        else return null;
    }

    public void SetSceneStateJSON(string sceneCode, string json)
    {
        // Overwrites any existing entry, so each scene keeps one state.
        if (sceneStateJSONs.ContainsKey(sceneCode)) sceneStateJSONs[sceneCode] = json;
        else sceneStateJSONs.Add(sceneCode, json);
    }

    public string ToJSON()
    {
        Dictionary<string, object> rootJSON = new Dictionary<string, object>();
        rootJSON.Add("pn", playerName);
        // ss goes in as a dictionary and nests as an object, while the other JSON fields are
        // strings and are stored as escaped strings inside the profile.
        rootJSON.Add("ss", sceneStateJSONs);
        rootJSON.Add("cs", currentSceneName);
        rootJSON.Add("inv", inventoryJSON);
        rootJSON.Add("specs", specialStatesJSON);
        rootJSON.Add("jn", journalJSON);
        rootJSON.Add("map", mapJSON);
        // Stored as an int and read back with Convert.ToInt32, because MiniJSON returns whole
        // numbers as long.
        rootJSON.Add("gm", (int)gameMode);

        return Json.Serialize(rootJSON);
    }

    public void InitFromJSON(string json)
    {
        // Every key is optional; absent ones leave the field defaults, such as the Scene_1_1 start
        // scene.
        Dictionary<string, object> rootJSON = Json.Deserialize(json) as Dictionary<string, object>;
        if (rootJSON.ContainsKey("pn"))
        {
            playerName = rootJSON["pn"].ToString();
        }

        if (rootJSON.ContainsKey("cs"))
        {
            currentSceneName = rootJSON["cs"].ToString();
        }

        if (rootJSON.ContainsKey("ss") && rootJSON["ss"] != null)
        {
            Dictionary<string, object> states = rootJSON["ss"] as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> kvp in states)
            {
                if (kvp.Value != null)
                {
                    // Add throws on a key that is already present, so this expects a new Profile,
                    // as ProfileManager.InitFromJSON provides.
                    sceneStateJSONs.Add(kvp.Key, kvp.Value.ToString());
                }
            }
        }

        if (rootJSON.ContainsKey("inv") && rootJSON["inv"] != null)
        {
            inventoryJSON = rootJSON["inv"].ToString();
        }

        if (rootJSON.ContainsKey("specs") && rootJSON["specs"] != null)
        {
            specialStatesJSON = rootJSON["specs"].ToString();
        }

        if (rootJSON.ContainsKey("jn") && rootJSON["jn"] != null)
        {
            journalJSON = rootJSON["jn"].ToString();
        }

        if (rootJSON.ContainsKey("map") && rootJSON["map"] != null)
        {
            mapJSON = rootJSON["map"].ToString();
        }

        if (rootJSON.ContainsKey("gm"))
        {
            gameMode = (GameMode)System.Convert.ToInt32(rootJSON["gm"]);
        }

    }
}


public class ProfileManager : MonoBehaviour
{
    /// <summary>
    /// The one live instance, kept across scene loads.
    /// </summary>
    private static ProfileManager instance;
    public static ProfileManager Instance { get { return instance; } }
    public string currentProfileName { get; set; }

    public Profile currentProfile = new Profile(); // In memory while the game is running
    public List<Profile> profiles = new List<Profile>();

    private void Awake()
    {
        // Any later copy is destroyed before it can run Init and reload profiles.
        if (instance != null) { Destroy(gameObject); return; }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        Init();
    }

    public void Init()
    {
        Options.ReadOptions();

        // Clearing first lets Init run again without duplicating profiles.
        profiles.Clear();
        if (PlayerPrefs.HasKey("game_info"))
        {
            InitFromJSON(PlayerPrefs.GetString("game_info"));
        }
    }


    private void InitFromJSON(string json)
    {
        Dictionary<string, object> rootJSON = Json.Deserialize(json) as Dictionary<string, object>;

        if (rootJSON.ContainsKey("current_profile"))
        {
            currentProfileName = rootJSON["current_profile"].ToString();
        }

        if (rootJSON.ContainsKey("profiles"))
        {
            List<object> profileList = rootJSON["profiles"] as List<object>;

            for (int i = 0; i < profileList.Count; i++)
            {
                Profile profile = new Profile();
                // Each list entry is one profile's own JSON text, as ToJSON writes it, so it is
                // parsed a second time.
                profile.InitFromJSON(profileList[i].ToString());
                profiles.Add(profile);
            }
        }

        // If the saved name matches no profile, currentProfile stays the default new Profile.
        SelectProfile(currentProfileName);
    }

    private string ToJSON()
    {
        // Profiles become JSON strings inside the list, not nested objects, matching how
        // InitFromJSON reads them.
        List<string> profilesJSON = new List<string>();
        for (int i = 0; i < profiles.Count; i++)
        {
            profilesJSON.Add(profiles[i].ToJSON());
        }

        Dictionary<string, object> rootJSON = new Dictionary<string, object>();
        rootJSON.Add("current_profile", currentProfileName);
        rootJSON.Add("profiles", profilesJSON);
        return Json.Serialize(rootJSON);
    }

    public void SaveGameInfo()
    {
        PlayerPrefs.SetString("game_info", ToJSON());
        // Save writes to disk now instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }

    public Profile AddNewPlayer(string playerName)
    {
        // No duplicate check happens here; PlayerExists is the case-insensitive check.
        Profile profile = new Profile();
        profile.playerName = playerName;
        currentProfile = profile;
        profiles.Add(profile);
        currentProfileName = playerName;
        SaveGameInfo();
        return profile;
    }

    public void DeleteProfile(string name)
    {
        Profile profile = null;
        for (int i = 0; i < profiles.Count; i++)
        {
            // This is an exact, case-sensitive match, unlike PlayerExists and SelectProfile; when
            // nothing matches, Remove gets null, the list is unchanged and the save still runs.
            if (profiles[i].playerName == name)
            {
                profile = profiles[i];
                break;
            }
        }

        profiles.Remove(profile);
        SaveGameInfo();
    }

    public bool PlayerExists(string name)
    {
        for (int i = 0; i < profiles.Count; i++)
        {
            // Names are trimmed and compared case-insensitively, so " Player" and "player" count
            // as the same.
            if (string.Compare(profiles[i].playerName.Trim(), name.Trim(), true) == 0) return true;
        }
        return false;
    }

    public bool SelectProfile(string text)
    {
        for (int i = 0; i < profiles.Count; i++)
        {
            if (string.Compare(profiles[i].playerName.Trim(), text.Trim(), true) == 0)
            {
                // Stores the profile's own spelling, not the text passed in.
                currentProfileName = profiles[i].playerName;
                currentProfile = profiles[i];
                return true;
            }
        }
        return false;
    }

    public void SaveCurrentScene(string name)
    {
        currentProfile.currentSceneName = name;
        SaveGameInfo();
    }

    /// <summary>
    /// These three setters only update memory and reach PlayerPrefs on the next SaveGameInfo call.
    /// </summary>
    public void SaveInventory(string json)
    {
        currentProfile.inventoryJSON = json;
    }

    public void SaveJournal(string json)
    {
        currentProfile.journalJSON = json;
    }

    public void SaveMap(string json)
    {
        currentProfile.mapJSON = json;
    }

    public void SetGameMode(GameMode gameMode)
    {
        currentProfile.gameMode = gameMode;
        SaveGameInfo();
    }


}
