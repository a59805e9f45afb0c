using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Closes the parent zoomer when the click lands on this element, and ignores further clicks until
/// it is enabled again.
/// </summary>
public class UIZoomerOutsideClick : MonoBehaviour, IPointerClickHandler
{
    private UIZoomer uiZoomer;
    private bool hiding;

    private void OnEnable()
    {
        if(uiZoomer == null)
        {
            // The parent's UIZoomer is looked up once and cached.
            uiZoomer = transform.parent.GetComponent<UIZoomer>();
        }
        // Re-enabling allows a new hide.
        hiding = false;
    }

    
    public void OnPointerClick(PointerEventData eventData)
    {
        if(uiZoomer != null)
        {
            if(!hiding)
            {
                // Extra clicks during the 0.5 s fade-out do not call Hide again.
                hiding = true;
                uiZoomer.Hide();
            }
        }
    }
}
