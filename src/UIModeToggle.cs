/*
 * Game-mode toggle that swaps its on/off visuals and, when switched on, records its mode as the
 * panel's current choice.
 */
using UnityEngine;

public class UIModeToggle : MonoBehaviour {

	public GameMode gameMode;

	[Space(10)]
	public GameObject onObj;
	public GameObject offObj;

	public void OnValueChanged (bool value) {
		onObj.SetActive(value);
		offObj.SetActive(!value);

		if (value) {
			UIGameModeGroup.currentGameMode = gameMode;
		}
	}
}
