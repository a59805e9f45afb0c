/*
 * Each time it is enabled, shows the enlarged slide for the code held by the linked
 * ProjectorElement and adds the matching journal item.
 */
using UnityEngine;

public class SliderZoomerElement : MonoBehaviour
{
	//------------------------------------------------------------------------
	// Variables (public)
	//------------------------------------------------------------------------
	public GameObject[] slideObjects;
	public ProjectorElement projectorElement;

	//------------------------------------------------------------------------
	// Methods
	//------------------------------------------------------------------------
	void OnEnable()
	{
		// Hiding everything first means an empty code shows nothing and adds no journal item.
		for (int i = 0; i < slideObjects.Length; i++)
		{
			slideObjects[i].SetActive(false);
		}

		switch (projectorElement.currentSlideCode)
		{
			case "SC28_SLIDE_1":
				slideObjects[0].SetActive(true);
				// This runs on every enable, so reopening the view calls AddJournalItem again.
				// slideObjects needs at least five entries in slide-code order.
				SceneUIManager.Instance.AddJournalItem(JournalItemType.SLIDE_1);
				break;
			case "SC28_SLIDE_2":
				slideObjects[1].SetActive(true);
				SceneUIManager.Instance.AddJournalItem(JournalItemType.SLIDE_2);
				break;
			case "SC28_SLIDE_3":
				slideObjects[2].SetActive(true);
				SceneUIManager.Instance.AddJournalItem(JournalItemType.SLIDE_3);
				break;
			case "SC28_SLIDE_4":
				slideObjects[3].SetActive(true);
				SceneUIManager.Instance.AddJournalItem(JournalItemType.SLIDE_4);
				break;
			case "SC28_SLIDE_5":
				slideObjects[4].SetActive(true);
                SceneUIManager.Instance.AddJournalItem(JournalItemType.SLIDE_5);
				break;
		}
	}
}
