/*
 * Drives a zoomed-in leaflet puzzle. GiveItems adds two items to the inventory and removes the
 * zoomer at once. CheckPosition handles the solved case: when the cover is dragged close to its
 * target position, it hides the zoomer, records a journal entry, and destroys the object after the
 * hide finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LeafletZoomer : MonoBehaviour {

	public ItemType firstItem;
	public ItemType secondItem;

	[Space(10f)]
	public RectTransform coverRectTransform;
	public Vector2 winCondition;

	[Space(10f)]
	public UIZoomer uiZoomer;

	[Space(10f)]
	public JournalItemType journalItemType;

	public float errorThreshold = 5f;


	public void GiveItems() {
		InventoryManager.Instance.AddItem(firstItem, true, false);
		InventoryManager.Instance.AddItem(secondItem, true, false);

		SceneUIManager.Instance.UnregisterZoomer(uiZoomer);
		DestroyZoomer();
	}


	public void CheckPosition() {

		// Distance in anchored UI units. For example, a cover at (103, 0) with a target of (100,
		// 0) is 3 away, which is under the default threshold of 5.
		if ((coverRectTransform.anchoredPosition - winCondition).magnitude < errorThreshold) {
			// Destruction waits for the hide transition to end, through the onHideEnd listener.
			uiZoomer.onHideEnd.AddListener(DestroyZoomer);
			uiZoomer.Hide();

			SceneUIManager.Instance.AddJournalItem(journalItemType);
		}

	}

	private void DestroyZoomer() {
		Destroy(gameObject);
	}


}
