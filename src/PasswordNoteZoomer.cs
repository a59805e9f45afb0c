/*
 * On closing the zoomer, removes the password note from the inventory and destroys this zoomer
 * object.
 */
using UnityEngine;

public class PasswordNoteZoomer : MonoBehaviour {

	public void OnZoomerClose() {
		InventoryManager.Instance.RemoveItem(ItemType.SCENE10_NOTE_WITH_PASS);
		Destroy(gameObject);
	}

}
