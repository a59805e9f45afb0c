/*
 * Runs an intro sequence of GUITexture splashes, each fading in and out through an AnimationClip
 * built in code. Start sizes the two inspector splashes to a 4:3 box that fills the screen height.
 * It then loads splash1.jpg from a folder beside the data folder. If that load succeeds, a prefab
 * instance shows the image first, and its Splash component is given ShowTeamSplash as its
 * callback. Each clip fires an OnAnimationEnd event at its end, and LoadScreen loads levelName.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("BELVOLOR/Splash/Splash Screen")]
public class SplashScreen : MonoBehaviour {

	public string splashFolderName = "branding";

	public GameObject guiTexturePrefab;

	private GUITexture firstSplash;

	public GUITexture dqTeamSplash;

	public GUITexture gameSplash;

	public string levelName = string.Empty;

	private bool drawAlertGUI = false;

	private bool firstSplashIsReady = false;

	IEnumerator Start() {

		float screenHeight = Screen.height;
		Rect pixelInset = dqTeamSplash.pixelInset;
		// Builds a centred 4:3 box at full height. For example, a height of 768 gives width 1024,
		// x -512 and y -384.
		pixelInset.width  = screenHeight*4f/3f;
		pixelInset.height = screenHeight;
		pixelInset.x = -pixelInset.width/2f;
		pixelInset.y = -screenHeight/2f;
		dqTeamSplash.pixelInset = pixelInset;

		dqTeamSplash.GetComponent<Animation>().AddClip(GetFadeInOutClip("OnAnimationEnd"), "fadeInOut");


		pixelInset = gameSplash.pixelInset;
		pixelInset.width  = screenHeight*4f/3f;
		pixelInset.height = screenHeight;
		pixelInset.x = -pixelInset.width/2f;
		pixelInset.y = -screenHeight/2f;
		gameSplash.pixelInset = pixelInset;

		gameSplash.GetComponent<Animation>().AddClip(GetFadeInOutClip("OnAnimationEnd"), "fadeInOut");

		// The path is one level above Application.dataPath, read as a local file URL.
		WWW www = new WWW("file://" + Application.dataPath + "/../" + splashFolderName + "/splash1.jpg");
		
		// Waits until the file load finishes or fails.
		yield return www;
		try {
			// On a load error, firstSplashIsReady stays false and the sequence starts with the
			// team splash.
			if (string.IsNullOrEmpty(www.error)) {
				GameObject go = Instantiate(guiTexturePrefab);
				firstSplash = go.GetComponent<GUITexture>();
				firstSplash.texture = www.texture;
				
				pixelInset = firstSplash.pixelInset;
				pixelInset.width  = screenHeight*4f/3f;
				pixelInset.height = screenHeight;
				pixelInset.x = -pixelInset.width/2f;
				pixelInset.y = -screenHeight/2f;
				firstSplash.pixelInset = pixelInset;
				firstSplashIsReady = true;

				firstSplash.GetComponent<Animation>().AddClip(GetFadeInOutClip("OnAnimationEnd"), "fadeInOut");

				Splash splash = go.GetComponent<Splash>();
				splash.receiver = this.gameObject;
				splash.callBack = "ShowTeamSplash";
			}
		} catch {
			firstSplashIsReady = false;
		}
			
		
		
		if (!drawAlertGUI) {
			StartAnimations();
		}

		yield return 0;
	}

	void StartAnimations() {
		// The team splash is the fallback first screen when the file splash did not load.
		if (firstSplashIsReady) {
			firstSplash.GetComponent<Animation>().Play("fadeInOut");
		} else {
			dqTeamSplash.GetComponent<Animation>().Play("fadeInOut");
		}
	}

	void ShowTeamSplash() {
		dqTeamSplash.GetComponent<Animation>().Play("fadeInOut");
	}

	void ShowGameSplash() {
		gameSplash.GetComponent<Animation>().Play("fadeInOut");
	}
		
	private AnimationClip GetFadeInOutClip(string endCallbackName) {
		
		Keyframe[] keys = new Keyframe[4];
		// Alpha curve: it rises from 0 to 1 over the first second, holds at 1 until 3 s, then
		// falls to 0 at 4 s. The tangents keep the rise and fall linear.
		keys[0] = new Keyframe(0, 0, 0, 1);
		keys[1] = new Keyframe(1, 1, 1, 0);
		keys[2] = new Keyframe(3, 1, 0, -1);
		keys[3] = new Keyframe(4, 0, -1, 0);
		AnimationCurve animationCurve = new AnimationCurve(keys);
		
		
		AnimationClip animationClip = new AnimationClip();
		// The empty path targets the alpha of the GUITexture color on the same object.
		animationClip.SetCurve(string.Empty, typeof(GUITexture), "m_Color.a", animationCurve);
		animationClip.wrapMode = WrapMode.Once;
		
		// An empty name gives a clip with no end event.
		if (endCallbackName != string.Empty) {
			AnimationEvent aEvent = new AnimationEvent();
			// The event sits at the clip end (4 s), so the callback runs after the fade-out.
			aEvent.time = animationClip.length;
			aEvent.functionName = endCallbackName;
			animationClip.AddEvent(aEvent);
		}

		return animationClip;
	}

	public void LoadScreen() {
		if (levelName != string.Empty) {
			Application.LoadLevel(levelName);
		}
	}
}
