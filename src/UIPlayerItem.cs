/*
 * Profile list entry showing a player name. Switching its toggle on makes it the static current
 * selection, and its delete button forwards the entry to the onDelete subscriber.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIPlayerItem : MonoBehaviour {
	/// <summary>
	/// Shared by all entries and holds the last entry switched on; switching an entry off does not
	/// clear it.
	/// </summary>
	public static UIPlayerItem currentUIPlayerItem;

	public string text {
		get {
			return nameText.text;
		}
		set {
			nameText.text = value;
		}
	}

	public System.Action<UIPlayerItem> onDelete;

	public GameObject deleteButton;
	public Text nameText;

	public void OnDelete () {
		if (onDelete != null) {
			onDelete(this);
		}
	}

	public void OnValueChanged (bool value) {
		if (value) {
			currentUIPlayerItem = this;
		}
	}
}
