/*
 * Drives one button that alternates between a hint timer and a skip timer, lighting six progress
 * dots as the active timer counts down and enabling the button at zero. Init sets both durations
 * from the profile's game mode; pressing a ready skip button invokes the SetSkipMode callback and
 * returns to hint mode, while a ready hint button restarts its timer and asks HintManager for a
 * hint.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIHintButton : MonoBehaviour
{
		/// <summary>
		/// Static, so Init's per-mode values are shared by every instance.
		/// </summary>
		public static float SKIP_TIME = 60;
		public static float HINT_TIME = 60;
		public Button uiButton;
		public GameObject[] dots;
		/// <summary>
		/// Indexed by position: 0 is the ready background, 1 the skip icon, 2 the hint icon.
		/// </summary>
		[Header("bg, skip, hint")]
		public GameObject[] obj;

		bool isButtonReady = false;
		Mode currentMode = Mode.NONE;
		UnityEvent onSkipPress;
		float skipTime = 0;
		float hintTime = 0;
		bool isSkipAvailable = true;
		bool isHintAvailable = true;

		void Start ()
		{
				Init ();
		}

		void Update ()
		{
				if (isSkipAvailable && !isButtonReady && currentMode == Mode.SKIP) {
						skipTime -= Time.deltaTime;
						UpdateSkipButton ();
						return;
				}
				if (isHintAvailable && !isButtonReady && currentMode == Mode.HINT) {
						hintTime -= Time.deltaTime;
						UpdateHintButton ();
						return;
				}
		}

		public void Init ()
		{
				if (ProfileManager.Instance.currentProfile.gameMode == GameMode.RELAXED) {
						SKIP_TIME = 30;
						HINT_TIME = 30;
						isSkipAvailable = true;
						isHintAvailable = true;
				}
				if (ProfileManager.Instance.currentProfile.gameMode == GameMode.NORMAL) {
						SKIP_TIME = 90;
						HINT_TIME = 60;
						isSkipAvailable = true;
						isHintAvailable = true;
				}
				if (ProfileManager.Instance.currentProfile.gameMode == GameMode.EXPERT) {
						SKIP_TIME = 3600;
						HINT_TIME = 3600;
						// With both disabled, SetHintMode below returns at once, so currentMode
						// stays NONE and Update never counts down.
						isSkipAvailable = false;
						isHintAvailable = false;
				}

				hintTime = HINT_TIME;
				SetHintMode ();
		}

		public void SetSkipMode (UnityEvent callBack)
		{
				if (!isSkipAvailable) {
						return;
				}

				onSkipPress = callBack;

				uiButton.interactable = false;
				// The countdown resets only when entering skip mode, so repeated calls while
				// already skipping keep the elapsed time.
				if (currentMode != Mode.SKIP) {
						skipTime = SKIP_TIME;
						currentMode = Mode.SKIP;
				}

				obj [0].SetActive (false);
				obj [1].SetActive (true);
				obj [2].SetActive (false);

				for (int i = 0; i < dots.Length; i++) {
						dots [i].SetActive (false);
				}
				isButtonReady = false;
				UpdateSkipButton ();
		}

		public void SetHintMode ()
		{
				if (!isHintAvailable) {
						return;
				}

				uiButton.interactable = false;
				currentMode = Mode.HINT;

				obj [0].SetActive (false);
				obj [1].SetActive (false);
				obj [2].SetActive (true);

				for (int i = 0; i < dots.Length; i++) {
						dots [i].SetActive (false);
				}
				isButtonReady = false;
				UpdateHintButton ();
		}

		void UpdateSkipButton ()
		{
				UpdateDots ((1 - (skipTime / SKIP_TIME)) * 100);

				if (skipTime <= 0) {
						obj [0].SetActive (true);
						isButtonReady = true;
						uiButton.interactable = true;
				}
		}

		/// <summary>
		/// value is percent elapsed; each 17-point step lights one more dot, up to six at 100.
		/// Example: 30 of 60 seconds left gives 50, so two dots. Dots are only switched on here;
		/// the mode setters clear them.
		/// </summary>
		void UpdateDots (float value)
		{
				int n = 0;
				if (value >= 17) {
						n = 1;
				}
				if (value >= 34) {
						n = 2;
				}
				if (value >= 51) {
						n = 3;
				}
				if (value >= 68) {
						n = 4;
				}
				if (value >= 85) {
						n = 5;
				}
				if (value >= 100) {
						n = 6;
				}

				for (int i = 0; i < n; i++) {
						dots [i].SetActive (true);
				}
		}

		void UpdateHintButton ()
		{
				UpdateDots ((1 - (hintTime / HINT_TIME)) * 100);

				if (hintTime <= 0) {
						obj [0].SetActive (true);
						isButtonReady = true;
						uiButton.interactable = true;
				}
		}

		public void OnHintButtonClick ()
		{
				if (isButtonReady && currentMode == Mode.SKIP) {
						if (onSkipPress != null) {
								onSkipPress.Invoke ();
						}

						isButtonReady = false;
						uiButton.interactable = false;
						// hintTime is not reset here, so the hint countdown resumes from where it
						// stood when skip mode began.
						SetHintMode ();

						return;
				}

				if (isButtonReady && currentMode == Mode.HINT) {
						hintTime = HINT_TIME;
						isButtonReady = false;
						uiButton.interactable = false;
						SetHintMode ();

						Debug.Log (ProfileManager.Instance.currentProfile.specialStatesJSON);

						Vector3 hintPos;
						HintLocationInfo hintLocationInfo;

						// A position means a direct hint; otherwise a location info, when given,
						// is shown instead.
						bool result = HintManager.Instance.GetNextHint (out hintPos, out hintLocationInfo);

						if (result) {
								Debug.Log ("UIHintButton.OnHintButtonClick " + hintPos);
								SceneUIManager.Instance.ShowHint (hintPos);
						} else if (hintLocationInfo != null) {
								SceneUIManager.Instance.ShowHintLocation (hintLocationInfo);
						}

						return;
				}
		}

		enum Mode
		{
				NONE,
				HINT,
				SKIP
		}
}
