/*
 * Keypad lock: ButtonPress adds each key label to an entered code, mirrors it on the LED text, and
 * checks it once it reaches eight characters. "C" clears the code and "<" deletes its last
 * character. A match raises onCorrectPassword. A mismatch clears the code, restarts the blink
 * animation and plays the error clip.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DigitalLockElement : MonoBehaviour {

	public Text ledScreenText;

	private string enteredCode = string.Empty;
	public string password = "59813556";

	public Animator animator;

	public UnityEngine.Events.UnityEvent onCorrectPassword;

    [Space(10f)]
    public AudioClip audioClip;
    [Range(0f, 1f)]
    public float volume = 1.0f;

	void Start () {
		// Normalized time 1 is the end of the clip, so the screen starts in the blink's settled
		// state instead of blinking.
		animator.Play("DigitsBlink", 0, 1f);
	}

	public void ButtonPress(string digit) {
		if (digit == "C") {
			enteredCode = string.Empty;
			UpdateLedScreen();
			return;
		}

		if (digit == "<") {
			if (!string.IsNullOrEmpty(enteredCode)) {
				enteredCode = enteredCode.Remove(enteredCode.Length - 1);
				UpdateLedScreen();
			}
			return;
		}

		enteredCode += digit;
		UpdateLedScreen();

		// The check runs only at exactly eight characters. After a correct match the code is not
		// cleared, so further keys take it past eight and it is not checked again.
		if (enteredCode.Length == 8) {
			CheckPassword();
		}
			
	}

	private void UpdateLedScreen() {
		
		ledScreenText.text = enteredCode;
		
	}

	private void CheckPassword() {
		if (password == enteredCode) {

			if (onCorrectPassword != null) {
				onCorrectPassword.Invoke();
			}

			return;
		}

		enteredCode = string.Empty;
		// Time 0 replays the blink from its start as feedback for a wrong code.
		animator.Play("DigitsBlink", 0, 0f);
        SoundManager.Instance.PlayOnce(audioClip, volume);
		
	}

}
