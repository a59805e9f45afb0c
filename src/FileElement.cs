/*
 * Gives the player a file item the first time this object is enabled: the hidden special code
 * records the pickup so later enables return early, and the hint key state is set along with it.
 */
using UnityEngine;

public class FileElement : MonoBehaviour
{
    [Tooltip("Special code for hidden seif in scene ")]
    public string hiddenSeifSpecialCode;

    public ItemType fileItemType;
    public string hintKey;


    private void OnEnable()
    {
        if (SceneStateManager.Instance.GetSpecialState(hiddenSeifSpecialCode)) return;

        SceneStateManager.Instance.SetSpecialState(hiddenSeifSpecialCode);
        InventoryManager.Instance.AddItem(fileItemType, false, true);
        SceneStateManager.Instance.SetSpecialState(hintKey);
    }
}
