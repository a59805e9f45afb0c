/*
 * Credits panel whose OK button closes the open menu panels through MainMenuUIManager.
 */
using UnityEngine;

public class UICreditsPanelGroup : UIPanelGroup {
	
	public void OnOkClick () {
		MainMenuUIManager.Instance.ClosePanels();
	}
}
