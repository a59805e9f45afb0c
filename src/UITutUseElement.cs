using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A tutorial step that turns a click into using an item on a drop area. It selects the item if
/// none is selected, drops it on the target and raises onUse.
/// </summary>
public class UITutUseElement : MonoBehaviour, IPointerClickHandler
{
    public string targetObjectCode;

    public ItemDropArea itemDropArea;

    public ItemType itemType;

    public UnityEvent onUse;
    

    public void OnPointerClick(PointerEventData eventData)
    {
        GameObject target = UITutorialLayer.Instance.FindTutorialObject(targetObjectCode);
        itemDropArea = target.GetComponent<ItemDropArea>();

        // An item that is already selected is kept; otherwise the inventory item of itemType
        // becomes the current one.
        if(InventoryManager.currentItem == null)
        {
            InventoryManager.currentItem = InventoryManager.Instance.GetInventoryItem(itemType);
        }

        // The drop area receives the click's event data as if the item had been dropped on it.
        itemDropArea.OnDrop(eventData);

        if(onUse != null)
        {
            onUse.Invoke();
        }
    }
}
