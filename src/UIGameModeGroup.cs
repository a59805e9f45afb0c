/*
 * Game-mode panel. Mode toggles write the static currentGameMode, and OK stores it on the profile
 * before opening the play panel.
 */
using UnityEngine;

public class UIGameModeGroup : UIPanelGroup {

	public static GameMode currentGameMode = GameMode.RELAXED;

	// Bottoni
	public void OnOkClick () {
		ProfileManager.Instance.SetGameMode(currentGameMode);

		MainMenuUIManager.Instance.OpenPanel(MainMenuUIManager.PanelType.PLAY);
	}

	public void OnCancelClick () {
		MainMenuUIManager.Instance.ClosePanels();

	}
}
