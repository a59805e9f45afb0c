/*
 * Options panel that loads the current screen, cursor and volume settings into its controls on
 * Show. Volume and cursor changes apply at once. OK saves the options and switches full screen
 * only if the toggle differs from the state at Show. Cancel rereads the saved options.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOptionPanelGroup : UIPanelGroup {

	public Toggle fullScreenToggle;
	public Toggle customCursorToggle;

	[Space(10)]
	public Slider soundVolumeSlider;
	public Slider musicVolumeSlider;

	private bool oldFullScreen;

	public override void Show () {
		// Remembered so OK can skip a needless full-screen switch.
		oldFullScreen = Screen.fullScreen;
		fullScreenToggle.isOn = Screen.fullScreen;
		customCursorToggle.isOn = Options.hardwareCursor;
		soundVolumeSlider.value = SoundManager.Instance.SoundLevel;
		musicVolumeSlider.value = SoundManager.Instance.MusicLevel;
		
		base.Show();
	}

	public void OnSoundVolumeChange (float value) {
		SoundManager.Instance.SoundLevel = Mathf.Clamp01(value);
	}
	public void OnMusicVolumeChange (float value) {
		SoundManager.Instance.MusicLevel = Mathf.Clamp01(value);
	}

	public void OnCursorChange (bool value) {
		Options.hardwareCursor = value;

		// The cursor manager may be absent; the setting is still stored.
		if (CursorManager.Instance) {
			CursorManager.Instance.UpdateCustomCursor();
		}
		
	}

	public void OnOkClick () {
		Options.SaveOptions();

		if (oldFullScreen != fullScreenToggle.isOn) {
			Options.SetFullScreen( fullScreenToggle.isOn );
		}

		MainMenuUIManager.Instance.ClosePanels();
	}

	public void OnCancelClick () {
		Options.ReadOptions();

		MainMenuUIManager.Instance.ClosePanels();
	}
}
