using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Raises its own onClick event when clicked, and caches the parent's UIZoomer when enabled.
/// </summary>
public class UIZoomerOutsideClickEvent : MonoBehaviour, IPointerClickHandler
{
    private UIZoomer uiZoomer;
    public UnityEvent onClick;

    private void OnEnable()
    {
        if(uiZoomer == null)
        {
            uiZoomer = transform.parent.GetComponent<UIZoomer>();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(onClick != null)
        {
            onClick.Invoke();
        }
    }
}
