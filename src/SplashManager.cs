/*
 * Steps through splash objects one at a time, hiding the current one and showing the next, on
 * Escape or when a fade-out ends.
 */
using UnityEngine;

public class SplashManager : MonoBehaviour {

	public GameObject[] splashes;

	private bool drawAlertGUI;
	
	/// <summary>
	/// -1 means no splash is shown yet, so the first call shows index 0. After the last splash the
	/// index runs past the array and nothing is shown.
	/// </summary>
	private int currentSplash = -1;

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			ShowNextSplash();
		}
	}

	public void OnFadeOutEnd() {
		ShowNextSplash();
	}

	public void ShowNextSplash() {
		if (currentSplash >= 0 && currentSplash < splashes.Length) {
			splashes[currentSplash].SetActive(false);
		}
		currentSplash++;
		if (currentSplash < splashes.Length) {
			splashes[currentSplash].SetActive(true);
		}
	}
}
