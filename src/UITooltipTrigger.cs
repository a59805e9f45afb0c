using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Shows the tooltip after the pointer has rested on this element for tooltipDelayTime seconds, and
/// hides it when the pointer leaves.
/// </summary>
public class UITooltipTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string tooltipKey;

    /// <summary>
    /// Time of pointer entry, or -1 when no tooltip is pending.
    /// </summary>
    private float enterTime;
    public float tooltipDelayTime = 1f;
    /// <summary>
    /// The tooltip is placed this many local units above the element's pivot.
    /// </summary>
    private float offset = 84f;

    private void Update()
    {
        if(enterTime > 0f)
        {
            // With entry at 10.0 s and a delay of 1, the tooltip appears on the first frame after
            // 11.0 s.
            if(Time.time - enterTime > tooltipDelayTime)
            {
                UITooltipManager.Instance.ShowTooltip(tooltipKey, transform.TransformPoint(0f, offset, 0f));
                // Clears the pending state, so the tooltip is shown only once per hover.
                enterTime = -1f;
            }
        }    
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        enterTime = Time.time;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        UITooltipManager.Instance.HideTooltip();
        enterTime = -1f;
    }
}
