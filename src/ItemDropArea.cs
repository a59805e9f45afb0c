/*
 * Lets a UI area accept the item the inventory currently holds, either when it is dropped on the
 * area or when the area is clicked. DropItem checks requestedItems first: a matching type is
 * removed from the inventory and that entry's event fires. Otherwise, a type listed in
 * failRequestedItems shows one of that entry's own hint keys. Any other item shows one of the
 * general failMessageKeys. Both hint paths rotate through their keys on repeated attempts.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;


[AddComponentMenu("Parallels Cross/Pointers/Item Drop Area")]
public class ItemDropArea : MonoBehaviour, IPointerClickHandler, IDropHandler
{

    public RequestedItemInfo[] requestedItems;
    [Header("Items that fit the area, but cannot be used.")]
    [Tooltip("Items that fit the area, but cannot be used because of its state. Showing a hint message.")]
    public RequestedItemInfo[] failRequestedItems;
    [Header("General fail message keys")]
    public string[] failMessageKeys = new string[] { "WRONG_ITEM_1", "WRONG_ITEM_2", "WRONG_ITEM_3" };
    /// <summary>
    /// Rotation counter for failMessageKeys; it only advances when there is more than one key.
    /// </summary>
    int lastKeyIdx = 0;

    [Serializable]
    public struct RequestedItemInfo
    {
        [Header("Expected item type")]
        public ItemType requestedItemType;
        [Tooltip("Specific fail message keys for text that shoud be shown. Leave it blank (0 elements) for requested items.")]
        [Header("Specific fail message keys")]
        public string[] failMessageKeys;
        public UnityEvent onSuccessDropAction;
        /// <summary>
        /// Per-entry rotation counter. The entries are structs held in an array, so incrementing
        /// through failRequestedItems[i] updates the stored element itself.
        /// </summary>
        public int lastKeyIdx { get; set; }
    }

    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log("ItemDropArea.OnDrop " + InventoryManager.currentItem + " <");
        // With nothing held, nothing is consumed and no hint is shown.
        if (InventoryManager.currentItem == null)
        {
            return;
        }
        DropItem();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("ItemDropArea.OnPointerClick " + InventoryManager.currentItem + " <");
        if (InventoryManager.currentItem == null)
        {
            return;
        }

        DropItem();
    }

    public void DropItem()
    {
        for (int i = 0; i < requestedItems.Length; i++)
        {
            // Entries are scanned in order and the first matching type wins; ItemType.NONE never
            // matches.
            if (InventoryManager.currentItem != null && 
                InventoryManager.currentItem.itemType != ItemType.NONE && 
                InventoryManager.currentItem.itemType == requestedItems[i].requestedItemType)
            {
                InventoryManager.Instance.RemoveItem(requestedItems[i].requestedItemType);
                requestedItems[i].onSuccessDropAction.Invoke();
                return;
            }
        }

        for (int i = 0; i < failRequestedItems.Length; i++)
        {
            if (InventoryManager.currentItem != null &&
                InventoryManager.currentItem.itemType != ItemType.NONE &&
                InventoryManager.currentItem.itemType == failRequestedItems[i].requestedItemType)
            {
                int failMessageIdx = 0;
                // With a single key the index stays 0. With three keys, successive attempts show
                // indices 0, 1, 2, 0.
                if (failRequestedItems[i].failMessageKeys.Length > 1)
                {
                    failMessageIdx = failRequestedItems[i].lastKeyIdx % failRequestedItems[i].failMessageKeys.Length;
                    failRequestedItems[i].lastKeyIdx++;
                }
                SceneUIManager.Instance.ShowInfoPopUp(failRequestedItems[i].failMessageKeys[failMessageIdx]);
                return;
            }
        }

        int keyIdx = 0;
        if (failMessageKeys.Length > 1)
        {
            keyIdx = lastKeyIdx % failMessageKeys.Length;
            lastKeyIdx++;
        }
        SceneUIManager.Instance.ShowInfoPopUp(failMessageKeys[keyIdx]);
    }
}
