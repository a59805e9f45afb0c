/*
 * Adds a note page to the inventory the first time this object is enabled and sets its hint state;
 * the specialCode state stops it from being added again.
 */
using UnityEngine;

public class NotePageElement : MonoBehaviour
{
    [Tooltip("Special code for final puzzle code")]
    public string specialCode;
    public ItemType itemType;
    public string hintKey;

    private void OnEnable()
    {
        if (SceneStateManager.Instance.GetSpecialState(specialCode)) return;

        SceneStateManager.Instance.SetSpecialState(specialCode);
        InventoryManager.Instance.AddItem(itemType, false, true);
        SceneStateManager.Instance.SetSpecialState(hintKey);
    }
}
