/*
 * Opens the UIZoomer on zoomerObject when clicked, but only while the scene UI status is NONE. If
 * that object has no UIZoomer, it only logs a warning.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("Parallels Cross/Pointers/Pointer Click Area Show Zoomer")]
public class PointerClickAreaShowZoomer : MonoBehaviour, IPointerClickHandler
{
    public GameObject zoomerObject;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (SceneUIManager.Instance.sceneStatus != SceneUIStatus.NONE)
        {
            return;
        }

        UIZoomer zoomer = zoomerObject.GetComponent<UIZoomer>();
        if (zoomer != null)
        {
            zoomer.Show ();
        }
        else
        {
            Debug.LogWarning(zoomerObject + " IS NOT A ZOOMER. NO UIZommer ATTACHED.");
        }
    }
}
