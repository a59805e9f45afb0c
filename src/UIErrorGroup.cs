/*
 * Error panel whose close action returns the player to the name-entry panel.
 */
using UnityEngine;

public class UIErrorGroup : UIPanelGroup {


	public void OnClose () {
		MainMenuUIManager.Instance.OpenPanel(MainMenuUIManager.PanelType.ENTER_NAME);
	}
}
