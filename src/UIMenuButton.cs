/*
 * Menu toggle that reports its panel type through onMenuClicked when switched on.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIMenuButton : MonoBehaviour {

	public MainMenuUIManager.PanelType panelType;

	public ButtonSelected onMenuClicked;

	public void OnValueChanged ( bool value ) {
		// While the first-time name panel is open, the menu is locked: selection goes back to the
		// no-menu toggle and nothing is reported.
		if (MainMenuUIManager.Instance.currentPanelType == MainMenuUIManager.PanelType.ENTER_NAME_FIRST_TIME) {
			MainMenuUIManager.Instance.noMenuSelectedToggle.isOn = true;
			return;
		}
		if (value) {
			if (onMenuClicked != null) {
				onMenuClicked.Invoke(panelType);
			}
		}
	}

	/// <summary>
	/// A concrete serializable subclass lets the inspector show and wire the typed event.
	/// </summary>
	[System.Serializable]
	public class ButtonSelected : UnityEvent<MainMenuUIManager.PanelType> {}
}
