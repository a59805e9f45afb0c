/*
 * Sequence puzzle. Switches must be turned on in index order 0, 1, 2 and onward. Each correct
 * switch swaps its red LED for green, and reaching index 9 raises onSuccess. A switch turned on
 * out of order resets every LED to red and every toggle to off. CheckZoomer marks the zoomer's
 * puzzle active or inactive based on a saved special state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchPanelElement : MonoBehaviour {

	public GameObject refObj;

	public UIZoomer uiZoomer;
	public string specCode;
	public UnityEngine.Events.UnityEvent onCheckZoomer;

	[Space(10f)]
	public GameObject[] redLedObjects;
	public GameObject[] greenLedObjects;
	public Toggle[] switchToggles;

	[Space(10f)]
	public UnityEngine.Events.UnityEvent onSuccess;

	private int currentIdx = -1;


	public void OnSwitchOn(int idx) {

		// Only the next index in the sequence counts. For example, after 0 and 1, only 2 advances.
		if (idx == currentIdx + 1) {

			redLedObjects[idx].SetActive(false);
			greenLedObjects[idx].SetActive(true);

			currentIdx++;
			// Success needs ten correct presses, indices 0 through 9.
			if (currentIdx == 9) {
				if (onSuccess != null) {
					onSuccess.Invoke();
				}
			}

		} else {
			currentIdx = -1;
			
			for (int i=0; i<redLedObjects.Length; i++) {
				redLedObjects[i].SetActive(true);
				greenLedObjects[i].SetActive(false);
				switchToggles[i].isOn = false;
			}
		}

	}

	public void CheckZoomer() {

		bool isComplete = SceneStateManager.Instance.GetSpecialState(specCode);
		if (isComplete) {
			uiZoomer.SetPuzzleInactive();
		} else {
			uiZoomer.SetPuzzleActive();
		}

		// Raised only for a completed puzzle whose refObj is inactive.
		if (isComplete && !refObj.activeSelf && onCheckZoomer != null) {

			onCheckZoomer.Invoke();
			
		}

	}

}
