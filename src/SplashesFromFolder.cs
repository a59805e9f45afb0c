/*
 * Loads each .jpg and .png in the splashFolderName folder beside the application's data folder, in
 * sorted path order, and shows them one at a time in rawImage. Each ShowNextSplash call shows the
 * next texture and starts the fade-out tween; when none are left, defaultSplash is activated.
 */
using UnityEngine.UI;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class SplashesFromFolder : MonoBehaviour
{
	public string splashFolderName = "branding";
	public RawImage rawImage;
	public string[] filePaths;
	public List<Texture2D> splashTextures = new List<Texture2D>();
	public List<string> files = new List<string>();
	public CanvasGroupFadeOutTween canvasGroupFadeOutTween;
	public GameObject defaultSplash;

	int currentSplashIdx;

	IEnumerator Start()
	{
		try
		{
			filePaths = Directory.GetFiles(Application.dataPath + "/../" + splashFolderName + "/", "*.jpg");
			files.AddRange(filePaths);
			
			filePaths = Directory.GetFiles(Application.dataPath + "/../" + splashFolderName + "/", "*.png");
			files.AddRange(filePaths);

			// Sorting merges the two extension lists so path order, not extension, decides the
			// sequence.
			files.Sort();
		}
		catch(Exception e)
		{
			Debug.Log("Exception " + e.Message);
			// Execution continues after this, so any paths gathered before the error are still
			// loaded.
			ShowDefaultSplash();
		}

		for (int i = 0; i < files.Count; i++)
		{
			Debug.Log(files[i]);
			
			string fileName = System.IO.Path.GetFileName(files[i]);
			WWW www = new WWW("file://" + Application.dataPath + "/../" + splashFolderName + "/"  + fileName);
			yield return www;

			Debug.Log(www.error);
			
			if (string.IsNullOrEmpty(www.error) && www.texture != null)
			{
				splashTextures.Add(www.texture);
			}
		}

		ShowNextSplash();

		yield return null;
	}

	public void ShowNextSplash()
	{
		if (splashTextures.Count > 0 && currentSplashIdx < splashTextures.Count)
		{
			rawImage.texture = splashTextures[currentSplashIdx];
			// Example: a 1920×1080 image gives about 1.78, so the fitter keeps the image's
			// proportions.
			rawImage.GetComponent<AspectRatioFitter>().aspectRatio = (float)splashTextures[currentSplashIdx].width / splashTextures[currentSplashIdx].height;
			rawImage.color = Color.white;

			canvasGroupFadeOutTween.Run();

			currentSplashIdx++;
		}
		else
		{
			ShowDefaultSplash();
		}
	}

	void ShowDefaultSplash()
	{
		defaultSplash.SetActive(true);
	}
}
