/*
 * Panel for adding another player. A trimmed, non-blank name that is not taken creates the
 * profile, adds an entry to the profile list, closes the panels and refreshes the current-player
 * display. A taken name opens the profile-exists error instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINewPlayerPanelGroup : UIPanelGroup {

	public UIProfilePanelGroup uiProfilePanelGroup;

	[Space(10)]
	public InputField nameInputField;

	public void OnSubmit () {
		if (string.IsNullOrEmpty(nameInputField.text.Trim())) {
			return;
		}
		if (ProfileManager.Instance.PlayerExists(nameInputField.text.Trim())) { // this player already exists
			
			MainMenuUIManager.Instance.OpenPanel(MainMenuUIManager.PanelType.ERROR_PROFILE_EXISTS);
			return;
		}

		Profile profile = ProfileManager.Instance.AddNewPlayer( nameInputField.text.Trim() );


		uiProfilePanelGroup.AddItem(profile);
		MainMenuUIManager.Instance.ClosePanels();
		MainMenuUIManager.Instance.UpdateCurrentPlayerGroup();

		// The field is cleared only on success, so after the error panel the typed name is still
		// there.
		nameInputField.text = string.Empty;
	}

	public void OnCancel () {
		MainMenuUIManager.Instance.OpenPanel(MainMenuUIManager.PanelType.PROFILES);
	}

	protected override void OnShowEnd () {

		base.OnShowEnd ();
		// Focus goes to the field once the fade-in ends, so typing can start at once.
		nameInputField.Select();
		nameInputField.ActivateInputField();
	}
}
