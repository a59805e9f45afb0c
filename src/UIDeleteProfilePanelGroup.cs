/*
 * Confirmation panel for deleting a profile, whose list entry is handed in through uiPlayerItem
 * before the panel opens. On yes it removes the profile and destroys the entry. If profiles
 * remain, it returns to the list, switching to the first one if the deleted profile was current.
 * Otherwise it asks for a first name.
 */
using UnityEngine;

public class UIDeleteProfilePanelGroup : UIPanelGroup {

	public UIProfilePanelGroup uiProfilePanelGroup;

	public UIPlayerItem uiPlayerItem { get; set; }

	public void OnYesClick () {
		ProfileManager.Instance.DeleteProfile(uiPlayerItem.text);

		uiPlayerItem.gameObject.SetActive(false);
		// Detaching removes the entry from the list layout at once, since Destroy takes effect
		// only at the end of the frame.
		uiPlayerItem.gameObject.transform.SetParent(null);
		Destroy(uiPlayerItem.gameObject);

		if (ProfileManager.Instance.profiles.Count > 0) {
			// The entry's text is still readable here because the destroyed object lives until the
			// frame ends.
			if (uiPlayerItem.text == ProfileManager.Instance.currentProfile.playerName) {
				ProfileManager.Instance.SelectProfile(ProfileManager.Instance.profiles[0].playerName);
				MainMenuUIManager.Instance.UpdateCurrentPlayerGroup();
				ProfileManager.Instance.SaveGameInfo();
			}
			MainMenuUIManager.Instance.OpenPanel(MainMenuUIManager.PanelType.PROFILES);
		}
		else {
			// Clearing isReady makes the profile list rebuild its entries the next time it is
			// shown.
			uiProfilePanelGroup.isReady  = false;
			// The deleted name must not stay current, or the next start would welcome it.
			ProfileManager.Instance.currentProfileName = string.Empty;
			ProfileManager.Instance.SaveGameInfo();
			MainMenuUIManager.Instance.OpenPanel(MainMenuUIManager.PanelType.ENTER_NAME_FIRST_TIME);
		
		}


	}
	public void OnNoClick () {
		MainMenuUIManager.Instance.OpenPanel(MainMenuUIManager.PanelType.PROFILES);
	}
}
