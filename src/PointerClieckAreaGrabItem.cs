/*
 * On click, and only while the scene UI status is NONE, adds itemType to the inventory and opens
 * the inventory view. It then resets the cursor, fires onItemGrabbed and plays the grab sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


[AddComponentMenu("Parallels Cross/Pointers/Pointer Click Area Grab Item")]
public class PointerClieckAreaGrabItem : MonoBehaviour, IPointerClickHandler
{

    public ItemType itemType;
    public UnityEvent onItemGrabbed;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (SceneUIManager.Instance.sceneStatus != SceneUIStatus.NONE)
        {
            return;
        }
        InventoryManager.Instance.AddItem(itemType, true, true);

        SceneUIManager.Instance.ShowInventory();
        CursorManager.Instance.SetDefaultCursor();
        // Guards against an unassigned event; the grab sound plays only after the listeners have
        // run.
        if (onItemGrabbed != null)
        {
            onItemGrabbed.Invoke();
        }

        SoundManager.Instance.PlayGrabItemSound();
    }
}
