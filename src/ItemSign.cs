/*
 * Hides its own object in expert mode whenever it is enabled.
 */
using UnityEngine;

public class ItemSign : MonoBehaviour 
{
	void OnEnable()
	{
		if (ProfileManager.Instance.currentProfile.gameMode == GameMode.EXPERT)
		{
			this.gameObject.SetActive(false);
		}
	}
}
