/*
 * First-time name panel. A submitted name is trimmed and ignored when blank; otherwise it creates
 * a new player, closes the panels and refreshes the current-player display.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFirstPlayerPanelGroup : UIPanelGroup {

	public InputField nameInputField;

	public void OnSubmit () {
		if (string.IsNullOrEmpty(nameInputField.text.Trim())) {
			return;
		}
		ProfileManager.Instance.AddNewPlayer( nameInputField.text.Trim() );

		MainMenuUIManager.Instance.ClosePanels();
		MainMenuUIManager.Instance.UpdateCurrentPlayerGroup();

		nameInputField.text = string.Empty;
	}

	protected override void OnShowEnd () {
		base.OnShowEnd ();
		// Once shown, the cursor moves to the end of the text without selecting it.
		nameInputField.selectionFocusPosition = 0;
		nameInputField.MoveTextEnd(false);
	}
}
