/*
 * Forwards a toggle turning on as an event that carries this switch's idx. Turning it off raises
 * nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SwitchElement : MonoBehaviour {

	[System.Serializable]
	public class SwitchEvent : UnityEngine.Events.UnityEvent<int> { };

	public int idx;

	[Space(10f)]
	public GameObject redLedObject;
	public GameObject greenLedObject;

	[Space(10f)]
	public SwitchEvent onSwitchOn;

	public void OnValueChange(bool value) {
		if (value && onSwitchOn != null) {
			onSwitchOn.Invoke(idx);
		}
	}

	
}
