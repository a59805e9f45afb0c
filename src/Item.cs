/*
 * Makes an inventory entry react to the pointer. A click when nothing is selected picks the item
 * up, moves it to the items layer and hands it to InventoryManager to follow the cursor. A click
 * while another item is held tries to combine the two. A successful combine removes both types,
 * adds resultItemType with the zoomer step on, plays the optional sound and fires
 * onCombineSuccess. ResetTransform restores the parent and scale saved at pickup, so it only makes
 * sense after a pickup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class Item : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public ItemType itemType;
    public ItemType combinesWithType;
    public ItemType resultItemType;
    public AudioClip combineAudio;
    public float combineAudioVolume = 1f;

    public GameObject zoomerPrefab;
    public JournalItemType journalItemType;

    /// <summary>
    /// Both are recorded when the item is picked up and restored by ResetTransform.
    /// </summary>
    private Transform oldParent;
    private Vector3 oldScale;

    public UnityEvent onCombineSuccess;

    public Sprite ItemSprite
    {
        get
        {
            Image tmpImage = GetComponent<Image>();
            if (tmpImage == null) return null;

            return tmpImage.sprite;
        }
    }

    public string ItemNameKey
    {
        get
        {
            UITooltipTrigger tmpTooltip = GetComponent<UITooltipTrigger>();

            // An item without a tooltip trigger gives an empty name key.
            if (tmpTooltip == null) return string.Empty;

            return tmpTooltip.tooltipKey;
        }
    }
	
	
    public void OnPointerClick(PointerEventData eventData)
    {
        if(SceneUIManager.Instance.sceneStatus == SceneUIStatus.ITEM_SELECTED)
        {
            if (InventoryManager.currentItem != null)
            {
                // The match uses the clicked item's combinesWithType, so a pair combines when the
                // held item is the partner listed by the clicked one.
                if (InventoryManager.currentItem.itemType == combinesWithType)
                {
                    SceneUIManager.Instance.SetStatus(SceneUIStatus.NONE);
                    CursorManager.Instance.SetDefaultCursor();

                    // Both copies are removed before the result is added, and each RemoveItem
                    // saves; AddItem then saves again with the result included.
                    InventoryManager.Instance.RemoveItem(itemType);
                    InventoryManager.Instance.RemoveItem(combinesWithType);

                    InventoryManager.Instance.AddItem(resultItemType, true, true);

                    if (combineAudio != null)
                        SoundManager.Instance.PlayOnce(combineAudio, combineAudioVolume);

                    if (onCombineSuccess != null)
                        onCombineSuccess.Invoke();
                }
                else
                {
                    Debug.Log("Item.OnPointerClick INCOMPATIBLE ITEMS");
                }
            }
            else
            {
                // ITEM_SELECTED with no held item only clears the status and cursor.
                Debug.Log("Item.OnPointerClick " + SceneUIManager.Instance.isScrolled);
                SceneUIManager.Instance.SetStatus(SceneUIStatus.NONE);
                CursorManager.Instance.SetDefaultCursor();
            }
            
            Debug.Log("Item.OnPointerClick " + this.itemType + " with item " + InventoryManager.currentItem + " | " + SceneUIManager.Instance.sceneStatus);
        }
        else
        {
            SceneUIManager.Instance.SetStatus(SceneUIStatus.ITEM_SELECTED);

            InventoryManager.currentItem = this;

            oldParent = transform.parent;
            oldScale = transform.localScale;

            transform.SetParent(SceneUIManager.Instance.itemsLayerObject.transform);
            // The z scale is set to 0 while the item is held.
            transform.localScale = new Vector3(0.5f, 0.5f, 0f);
            CursorManager.Instance.SetCursor(CursorType.POINTER_USE);
            // Turning off raycast blocking lets clicks pass through the held item to whatever lies
            // under the cursor.
            SetInteractable(false);
        }
    }

    public void SetInteractable(bool value)
    {
        // Needs a CanvasGroup on the same object.
        this.GetComponent<CanvasGroup>().interactable = value;
        this.GetComponent<CanvasGroup>().blocksRaycasts = value;
    }

    public void ResetTransform()
    {
        Debug.Log("Item.ResetTransform " + SceneUIManager.Instance.isScrolled);
        CursorManager.Instance.SetDefaultCursor();
        SetInteractable(true);
        transform.localScale = oldScale;
        transform.SetParent(oldParent);
        transform.SetAsFirstSibling();
        SceneUIManager.Instance.SelectFirstItem();
    }

    #region IPointerEnterHandler implementation
    public void OnPointerEnter(PointerEventData eventData)
    {
        // While an item is held, hovering another item shows the combine cursor, and leaving it
        // brings back the use cursor.
        if (SceneUIManager.Instance.sceneStatus == SceneUIStatus.ITEM_SELECTED)
        {
            CursorManager.Instance.SetCursor(CursorType.POINTER_COMBINE);
        }
    }
    #endregion

    #region IPointerExitHandler implementation
    public void OnPointerExit(PointerEventData eventData)
    {
        if (SceneUIManager.Instance.sceneStatus == SceneUIStatus.ITEM_SELECTED)
        {
            CursorManager.Instance.SetCursor(CursorType.POINTER_USE);
        }
    }
    #endregion
}
