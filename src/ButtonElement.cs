/*
 * Press-and-hold visual for one instrument key: pointer down swaps onObj in for offObj and raises
 * onKeyPressed with idx, and pointer up swaps them back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[AddComponentMenu("Parallels Cross/Other/Instrument Button")]
public class ButtonElement : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// This serializable subclass lets the int event be wired in the inspector.
    /// </summary>
    [System.Serializable]
    public class InstrumentKeyPressed : UnityEvent<int> { }

    public int idx;
    public GameObject onObj;
    public GameObject offObj;

    public InstrumentKeyPressed onKeyPressed;

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("ButtonElement.OnPointerDown");
        onObj.SetActive(true);
        offObj.SetActive(false);

        if (onKeyPressed != null)
            onKeyPressed.Invoke(idx);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("ButtonElement.OnPointerUp");
        onObj.SetActive(false);
        offObj.SetActive(true);
    }
}
