/*
 * Each time the object is enabled, applies the configured alpha, interactable and raycast settings
 * to its CanvasGroup, undoing changes made while it was active. It does nothing if there is no
 * CanvasGroup.
 */
using UnityEngine;

[AddComponentMenu("Parallels Cross/Items/Reuseable Item")]
public class ReuseableItem : MonoBehaviour 
{
	public float alpha = 1.0f;
	public bool interactable = true;
	public bool blocksRaycast = true;
	
	private CanvasGroup canvasGroup;
	


	void OnEnable()
	{
		Debug.Log("ReuseableItem.OnEnable " + this.gameObject);
		Init();
	}

	private void Init()
	{
		if (canvasGroup == null)
		{
			canvasGroup = this.GetComponent<CanvasGroup>();
		}
		
		if (canvasGroup != null)
		{
			canvasGroup.alpha = alpha;
			canvasGroup.interactable = interactable;
			canvasGroup.blocksRaycasts = blocksRaycast;
		}
	}
	
}
