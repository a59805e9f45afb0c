/*
 * Profile list panel. The first Show builds one toggle entry per stored profile, and isReady keeps
 * later shows from adding duplicates until something clears it. Entries share the content
 * ToggleGroup, so one is selected at a time. Select switches to that entry's profile, and an
 * entry's delete button hands it to the delete panel.
 */
using UnityEngine;

public class UIProfilePanelGroup : UIPanelGroup {

	public GameObject uiPlayerItemPrefab;

	[Space(10)]
	public Transform contentTransform;

	[Space(10)]
	public UIDeleteProfilePanelGroup uiDeletePanelGroup;

	[Space(10)]
	public GameObject scrollrect;
	public GameObject content;
	public GameObject scrollBarObject;

	public bool isReady;

	public override void Show () {

		if (!isReady) {
			Init();
		}

		base.Show ();
	}
	protected override void OnShowEnd () {
		base.OnShowEnd ();

		// After the fade, the scrollbar shows only when the content is taller than the visible
		// area.
		scrollBarObject.SetActive((scrollrect.transform as RectTransform).rect.height < (content.transform as RectTransform).rect.height);
	}

	void Init ( ) {
		for (int i = 0; i < ProfileManager.Instance.profiles.Count; i++) {
			AddItem(ProfileManager.Instance.profiles[i]);
		}

		isReady = true;
	}

	public void AddItem (Profile profile) {
		GameObject item = Instantiate(uiPlayerItemPrefab);
		item.transform.SetParent( contentTransform );
		// SetParent keeps world scale, so the scale is reset to avoid a rescaled entry under a
		// scaled canvas.
		item.transform.localScale = Vector3.one;

		UIPlayerItem uiPlayerItem = item.GetComponent<UIPlayerItem>();
		uiPlayerItem.text = profile.playerName;
		// Removing before adding keeps the handler from being attached twice.
		uiPlayerItem.onDelete -= OnItemDelete;
		uiPlayerItem.onDelete += OnItemDelete;


		item.GetComponent<UnityEngine.UI.Toggle>().group = content.GetComponent<UnityEngine.UI.ToggleGroup>();
	}

	void OnItemDelete (UIPlayerItem item) {

		uiDeletePanelGroup.uiPlayerItem = item;

		MainMenuUIManager.Instance.OpenPanel(MainMenuUIManager.PanelType.DELETE);
	}

	public void OnNewClick () {
		
		MainMenuUIManager.Instance.OpenPanel(MainMenuUIManager.PanelType.ENTER_NAME);
	}

	public void OnCancelClick () {
		MainMenuUIManager.Instance.ClosePanels();
	}

	public void OnSelectClick () {
		if (UIPlayerItem.currentUIPlayerItem != null) {
			// Panels close and the choice is saved only when SelectProfile reports success.
			if (ProfileManager.Instance.SelectProfile(UIPlayerItem.currentUIPlayerItem.text)) {
				MainMenuUIManager.Instance.ClosePanels();
				MainMenuUIManager.Instance.UpdateCurrentPlayerGroup();
				ProfileManager.Instance.SaveGameInfo();
			}
		}
	}
}
