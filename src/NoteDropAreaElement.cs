/*
 * Drop target for a note. When the current DraggableItem is droppedObject, it adds itemType to the
 * inventory, shows the inventory, resets the cursor and raises onDrop, then latches grabbed so
 * this happens only once. OnDrop handles a real UI drop. CheckDrag, called from elsewhere, counts
 * the note as dropped as soon as droppedObject has moved left of this area's x position. Hovering
 * during any drag shows the grab cursor.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NoteDropAreaElement : MonoBehaviour, IDropHandler, IPointerEnterHandler {

	public GameObject droppedObject;

	public ItemType itemType;

	public UnityEngine.Events.UnityEvent onDrop;


	private bool grabbed = false;
	
	public void OnDrop(PointerEventData eventData)
	{
		
		if (grabbed) {
			return;
		}

		// A drop from a drag that is no draggable item is ignored.
		if (DraggableItem.currentDraggableItem == null || DraggableItem.currentDraggableItem.gameObject.GetInstanceID() != droppedObject.GetInstanceID()) {
			return;
		}

		InventoryManager.Instance.AddItem(itemType, true, false);
		SceneUIManager.Instance.ShowInventory();
		CursorManager.Instance.SetDefaultCursor();
		if (onDrop != null) {
			onDrop.Invoke();
		}

		// From here on, both OnDrop and CheckDrag return early.
		grabbed = true;
		
	}

	public void OnPointerEnter(PointerEventData eventData) {
		
		if (DraggableItem.currentDraggableItem != null) {
			CursorManager.Instance.SetCursor(CursorType.POINTER_GRAB);
		}

	}

	public void CheckDrag() {
		if (grabbed) {
			return;
		}

		// Needs a drag in progress, since currentDraggableItem is read here without a null check.
		if (DraggableItem.currentDraggableItem.gameObject.GetInstanceID() != droppedObject.GetInstanceID()) {
			return;
		}

		// World-space comparison. For example, a note at x = 2 and an area at x = 3 counts as
		// dropped.
		if (droppedObject.transform.position.x < this.gameObject.transform.position.x) {
			
			InventoryManager.Instance.AddItem(itemType, true, false);
			SceneUIManager.Instance.ShowInventory();
			CursorManager.Instance.SetDefaultCursor();
			if (onDrop != null) {
				onDrop.Invoke();
			}

			grabbed = true;
		}
	}
}
