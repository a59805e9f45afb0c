/*
 * Shows sceneGameObject while the pointer is over this UI area and hides it on exit; with no
 * object assigned, both events do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("Parallels Cross/Pointers/Pointer Over Area Show Object")]
public class PointerOverAreaShowObject : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	[Header("On pointer enter selected object becomes active. On pointer exit selected object became inactive.")]
	public GameObject sceneGameObject;

	public void OnPointerEnter (PointerEventData eventData)
	{
		if (sceneGameObject != null)
			sceneGameObject.SetActive(true);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (sceneGameObject != null)
			sceneGameObject.SetActive (false);
	}
}
