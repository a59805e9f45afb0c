using UnityEngine;

/// <summary>
/// Collider has a child UI button, and all layers have layer ObjectColliders
/// </summary>
[AddComponentMenu("Parallels Cross/Items/Give Item")]
public class GiveItem : MonoBehaviour
{
	public ItemType itemType;
	public bool showZoomer;
	public bool saveInventory = true;

	public void Give(){
		// Adds the item, then opens the inventory and resets the cursor, since the pickup cursor
		// no longer fits.
		InventoryManager.Instance.AddItem (itemType, saveInventory, showZoomer);
		SceneUIManager.Instance.ShowInventory ();
		CursorManager.Instance.SetDefaultCursor ();
		SoundManager.Instance.PlayGrabItemSound();
	}
}
