/*
 * Runs the main menu: a single instance keeps at most one panel group open inside the slide menu,
 * switching groups through OpenPanel and ClosePanels. On start it destroys leftover in-game
 * managers and either asks for a first player name or shows the welcome line for the current
 * profile. Choosing PLAY resumes the current profile's scene, or asks for a game mode first.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUIManager : MonoBehaviour
{
	public enum PanelType
	{
		NONE,
		OPTIONS,
		PROFILES,
		CREDITS,
		QUIT,
		ENTER_NAME_FIRST_TIME,
		ENTER_NAME,
		DELETE,
		ERROR_PROFILE_EXISTS,
		/// <summary>
		/// Members before PLAY count 0 to 8; PLAY is fixed at 10 and GAME_MODE follows as 11.
		/// </summary>
		PLAY = 10,
		GAME_MODE,
	}

	static MainMenuUIManager instance;
	public static MainMenuUIManager Instance { get { return instance; } }

	public UISlideMenuGroup uiSlideMenuGroup;

	[Space(10)]
	public UIOptionPanelGroup uiOptionPanelGroup;
	public UIProfilePanelGroup uiProfilePanelGroup;
	public UIQuitPanelGroup uiQuitPanelGroup;
	public UINewPlayerPanelGroup uiNewPlayerPanelGroup;
	public UIFirstPlayerPanelGroup uiFirstPlayerPanelGroup;
	public UIDeleteProfilePanelGroup uiDeletePanelGroup;
	public UIErrorGroup uiErrorGroup;
	public UIGameModeGroup uiGameModeGroup;
	public UICreditsPanelGroup uiCreditsPanelGroup;

	[Space(10)]
	public Text currentPlayerNameText;

	[Space(10)]
	public Toggle noMenuSelectedToggle;

	UIPanelGroup currentUIPanelGroup;
	public PanelType currentPanelType
	{
		get
		{
			if (currentUIPanelGroup != null)
			{
				return currentUIPanelGroup.paneltype;
			}

			return PanelType.NONE;
		}
	}

	void Awake ()
	{
		// A second copy destroys its whole GameObject, leaving the first instance in place.
		if (instance != null)
		{
			Destroy (this.gameObject);
			return;
		}
		
		instance = this;
	}

	void Start ()
	{
		if (SceneUIManager.Instance != null)
		{
			Destroy (SceneUIManager.Instance.gameObject);
		}

		if (InventoryManager.Instance != null)
		{
			Destroy (InventoryManager.Instance.gameObject);
		}
		
		// With no current profile name the first-name panel opens instead of the welcome text.
		if (string.IsNullOrEmpty(ProfileManager.Instance.currentProfileName))
		{
			OpenPanel (PanelType.ENTER_NAME_FIRST_TIME);
		}
		else
		{
			UpdateCurrentPlayerGroup();
		}
	}

	public void OpenPanel (PanelType panelType)
	{
		Debug.Log("OpenPanel " + panelType);

		// Re-opening the panel already shown is ignored, so it is not hidden and shown again.
		if (currentUIPanelGroup != null && currentUIPanelGroup.paneltype == panelType)
		{
			return;
		}

		if (currentUIPanelGroup != null)
		{
			currentUIPanelGroup.Hide();
		}

		uiSlideMenuGroup.Open ();

		switch (panelType)
		{
			case PanelType.OPTIONS:
			uiOptionPanelGroup.Show ();
			currentUIPanelGroup = uiOptionPanelGroup;
			break;

			case PanelType.PROFILES:
			uiProfilePanelGroup.Show ();
			currentUIPanelGroup = uiProfilePanelGroup;
			break;

			case PanelType.QUIT:
			uiQuitPanelGroup.Show ();
			currentUIPanelGroup = uiQuitPanelGroup;
			break;

			case PanelType.ENTER_NAME_FIRST_TIME:
			uiFirstPlayerPanelGroup.Show ();
			currentUIPanelGroup = uiFirstPlayerPanelGroup;
			break;

			case PanelType.ENTER_NAME:
			uiNewPlayerPanelGroup.Show ();
			currentUIPanelGroup = uiNewPlayerPanelGroup;
			break;

			case PanelType.DELETE:
			uiDeletePanelGroup.Show ();
			currentUIPanelGroup = uiDeletePanelGroup;
			break;

			case PanelType.ERROR_PROFILE_EXISTS:
			uiErrorGroup.Show ();
			currentUIPanelGroup = uiErrorGroup;
			break;

			// PLAY assigns no group: the previous one is already hidden, and LoadLastScene either
			// calls this method again with GAME_MODE or loads a scene.
			case PanelType.PLAY:
			LoadLastScene();
			break;

			case PanelType.GAME_MODE:
				uiGameModeGroup.Show();
				currentUIPanelGroup = uiGameModeGroup;
				break;

			case PanelType.CREDITS:
				uiCreditsPanelGroup.Show ();
				currentUIPanelGroup = uiCreditsPanelGroup;
			break;
		}
	}

	public void ClosePanels ()
	{
		if (currentUIPanelGroup != null)
		{
			currentUIPanelGroup.Hide();
		}

		currentUIPanelGroup = null;

		uiSlideMenuGroup.Close ();
		// Turns the toggle that marks no menu entry as selected back on.
		noMenuSelectedToggle.isOn = true;
	}
	
	public void UpdateCurrentPlayerGroup ()
	{
		currentPlayerNameText.text = LocalizationManager.Instance.GetString ("mm_welcome") + ", " + ProfileManager.Instance.currentProfileName;
	}

	void LoadLastScene()
	{
		// Any exception while reading the profile or loading its scene falls back to loading
		// Scene_1_1.
		try
		{
			if (ProfileManager.Instance.currentProfile.gameMode == GameMode.NONE)
			{
				OpenPanel(PanelType.GAME_MODE);
			}
			else
			{
				Application.LoadLevel (ProfileManager.Instance.currentProfile.currentSceneName);
			}
		}
		catch
		{
			Application.LoadLevel ("Scene_1_1");
		}
	}

	void OnApplicationQuit ()
	{
		ProfileManager.Instance.SaveGameInfo ();
	}
}
