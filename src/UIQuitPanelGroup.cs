using UnityEngine;

public class UIQuitPanelGroup : UIPanelGroup {

	public void OnQuit () {
		ProfileManager.Instance.SaveGameInfo();

		#if (UNITY_STANDALONE)
			Application.Quit();
		#endif
	}

	public void OnCancel () {
		MainMenuUIManager.Instance.ClosePanels();
	}
}
