/*
 * Zoomer panel for a hint in another scene: Init copies its background and scene name, and
 * OnGoClick hides the panel and loads that scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHintLocation : UIZoomer {

	public Image bgImage;
	public string currentHintSceneName;
	public GameObject glowObject;

	public override void Show ()
	{
		base.Show ();
		glowObject.SetActive (true);
	}

	public void OnGoClick(){
		this.Hide ();
		Application.LoadLevel (currentHintSceneName);
	}

	public void Init(HintLocationInfo hli){
		bgImage.sprite = hli.bgSprite;
		currentHintSceneName = hli.sceneName;
	}
}
