/*
 * Opens or closes the slide menu by driving the menu bar, bottom bar and content background
 * together, hiding the current-player group while open. isOpened makes a repeated call in the same
 * direction do nothing.
 */
using UnityEngine;

public class UISlideMenuGroup : MonoBehaviour {

	public UIMenuBar uiMenuBar;
	public UICurrentPlayerGroup uiCurrentPlayerGroup;
	public UIBottomBar uiBottomBar;
	public UIContentBackground uiContentBackground;

	private bool isOpened;

	public void Open () {
		if (isOpened) {
			return;
		}
		uiMenuBar.Open();
		uiCurrentPlayerGroup.Hide();
		uiBottomBar.Open();
		uiContentBackground.Open();

		isOpened = true;
	}

	public void Close () {
		if (!isOpened) {
			return;
		}
		uiMenuBar.Close();
		uiCurrentPlayerGroup.Show();
		uiBottomBar.Close();
		uiContentBackground.Close();

		isOpened = false;
	}
}
