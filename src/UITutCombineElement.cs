using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A tutorial step that opens the inventory, listens on two inventory items, and raises onCombine
/// when either item reports a successful combination.
/// </summary>
public class UITutCombineElement : MonoBehaviour
{
    public ItemType itemType1;
    public ItemType itemType2;
    public Item item1;
    public Item item2;

    public UnityEvent onCombine;
    
    private void OnEnable()
    {
        SceneUIManager.Instance.ShowInventory();
        item1 = InventoryManager.Instance.GetInventoryItem(itemType1);
        // Removing the listener before adding it keeps exactly one subscription when the object is
        // enabled repeatedly.
        item1.onCombineSuccess.RemoveListener(TutCombine);
        item1.onCombineSuccess.AddListener(TutCombine);

        item2 = InventoryManager.Instance.GetInventoryItem(itemType2);
        item2.onCombineSuccess.RemoveListener(TutCombine);
        item2.onCombineSuccess.AddListener(TutCombine);
    }

    void OnDisable()
    {
        // Unsubscribes the same items captured in OnEnable.
        item1.onCombineSuccess.RemoveListener(TutCombine);
        item2.onCombineSuccess.RemoveListener(TutCombine);
    }

    void TutCombine()
    {
        if(onCombine != null)
        {
            onCombine.Invoke();
        }
    }
}
