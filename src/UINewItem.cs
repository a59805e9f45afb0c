/*
 * Shows a newly obtained item's sprite and localized name. Each time it is enabled, it snaps back
 * to its parent's origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINewItem : MonoBehaviour {

	public Text itemNameText;
	public Image itemImage;

	public void SetNewItem ( Sprite itemSprite, string itemNameKey ) {

		itemImage.sprite = itemSprite;
		itemNameText.text = LocalizationManager.Instance.GetString( itemNameKey );
	}

	void OnEnable () {
		
		transform.localPosition = Vector3.zero;
	}
}
