/*
 * The pause menu, shown as a zoomer, with sound and music sliders bound to SoundManager. Escape
 * closes it, and the main-menu button leaves the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPauseMenu : UIZoomer
{
    [Space(10f)]
    public Slider soundVolumeSlider;
    public Slider musicVolumeSlider;

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Hide();
        }
    }

    public override void Show()
    {
        // The sliders are synced to the current levels before the fade-in starts.
        soundVolumeSlider.value = SoundManager.Instance.SoundLevel;
        musicVolumeSlider.value = SoundManager.Instance.MusicLevel;

        base.Show();
    }

    public void OnSoundVolumeChange(float value)
    {
        SoundManager.Instance.SoundLevel = Mathf.Clamp01(value);
    }

    public void OnMusicVolumeChange(float value)
    {
        SoundManager.Instance.MusicLevel = Mathf.Clamp01(value);
    }

    public void OnMainMenuClick()
    {
        // Destroys the persistent UI manager before loading the main menu, so it does not carry
        // over.
        Destroy(SceneUIManager.Instance.gameObject);
        Application.LoadLevel("MainMenu");
    }
}
