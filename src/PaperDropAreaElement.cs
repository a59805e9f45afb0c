using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Drop target that takes only one specific dragged object and turns it into an inventory item.
/// </summary>
public class PaperDropAreaElement : MonoBehaviour, IDropHandler, IPointerEnterHandler
{
    public GameObject droppedObject;

    public ItemType itemType;

    public UnityEvent onDrop;

    public void OnDrop(PointerEventData eventData)
    {
        // Compares against whatever is being dragged right now; drops of any other object, or of
        // a drag that is no draggable item, are ignored.
        if (DraggableItem.currentDraggableItem == null || DraggableItem.currentDraggableItem.gameObject.GetInstanceID() != droppedObject.GetInstanceID())
        {
            return;
        }

        InventoryManager.Instance.AddItem(itemType);
        SceneUIManager.Instance.ShowInventory();

        // Put back explicitly because OnPointerEnter switched to the grab cursor.
        CursorManager.Instance.SetDefaultCursor();

        if (onDrop != null)
        {
            onDrop.Invoke();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (DraggableItem.currentDraggableItem != null)
        {
            CursorManager.Instance.SetCursor(CursorType.POINTER_GRAB);    
        }
    }
}
