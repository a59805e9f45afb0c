using MiniJSON;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Persistent singleton holding the text table read from localization.json beside the game's
/// assembly. A later duplicate destroys itself, so the first instance survives scene loads.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    private static LocalizationManager instance;
    public static LocalizationManager Instance { get { return instance; } }

    private Dictionary<string, object> strings;

    private void Awake()
    {
        if (instance != null) { Destroy(gameObject); return; }
        instance = this;
        DontDestroyOnLoad(gameObject);
        strings = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "localization.json")));
    }

    /// <summary>
    /// Returns the key itself when the table has no text for it.
    /// </summary>
    public string GetString(string key)
    {
        object text;
        if (strings.TryGetValue(key, out text)) return (string)text;
        return key;
    }
}
