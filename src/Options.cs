/*
 * Static helpers that load and store audio levels and cursor mode in PlayerPrefs and switch full
 * screen on or off. ReadOptions pushes stored values into SoundManager and refreshes the cursor
 * when a CursorManager exists. SaveOptions writes the values back, with both levels clamped to
 * 0-1.
 */
using UnityEngine;

public class Options
{
    public static bool hardwareCursor = true;
    public static void ReadOptions()
    {
        SoundManager.Instance.MusicLevel = PlayerPrefs.GetFloat("MusicLevel", 0.7f);
        SoundManager.Instance.SoundLevel = PlayerPrefs.GetFloat("SoundLevel", 0.7f);
        // A missing key gives 0, so the hardware cursor is off unless it was saved as 1.
        hardwareCursor = PlayerPrefs.GetInt("HardwareCursor", 0) == 1;

        if (CursorManager.Instance != null)
        {
            CursorManager.Instance.UpdateCustomCursor();
        }
    }

    public static void SaveOptions()
    {
        PlayerPrefs.SetFloat("MusicLevel", Mathf.Clamp(SoundManager.Instance.MusicLevel, 0f, 1f));
        PlayerPrefs.SetFloat("SoundLevel", Mathf.Clamp(SoundManager.Instance.SoundLevel, 0f, 1f));
        if (hardwareCursor)
        {
            PlayerPrefs.SetInt("HardwareCursor", 1);
        }
        else
        {
            PlayerPrefs.SetInt("HardwareCursor", 0);
        }
        
    }

    public static void SetFullScreen(bool state)
    {
        // Screen size is recorded whenever the screen is full, before any switch happens.
        if (Screen.fullScreen)
        {
            PlayerPrefs.SetInt("Width", Screen.width);
            PlayerPrefs.SetInt("Heigh", Screen.height);
        }

        if (Screen.fullScreen && !state)
        {
            Screen.fullScreen = false;
            // Leaving full screen always sets a 1024 by 768 window.
            Screen.SetResolution(1024, 768, false);
        }

        if (!Screen.fullScreen && state)
        {
            // Entering full screen uses the monitor's current resolution.
            Resolution resolution = Screen.currentResolution;
            Screen.SetResolution(resolution.width, resolution.height, true);
        }

    }

    public static void ClearScreenInfo()
    {
        PlayerPrefs.DeleteKey("Screenmanager Resolution Height");
        PlayerPrefs.DeleteKey("Screenmanager Resolution Width");
    }
}
