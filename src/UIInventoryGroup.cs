using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Slides the inventory bar vertically between y = 0 (shown) and hiddenPosition (hidden) with
/// iTween. While the pointer is outside the bar, it hides after hideDelay seconds. Hovering shows
/// the bar and stops the countdown, and leaving the bar restarts it.
/// </summary>
public class UIInventoryGroup : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public RectTransform inventoryRectTransform;

    private float hideIn;
    private bool isHidden = true;
    private bool isOver;

    /// <summary>
    /// The anchored y of the bar when it is hidden; 0 is the shown position.
    /// </summary>
    public float hiddenPosition = -75f;

    public float hideDelay = 3f;

    private void Update()
    {
        if(!isHidden)
        {
            // The countdown only runs while the bar is shown and the pointer is not over it.
            if(!isOver)
            {
                hideIn -= Time.deltaTime;
                if(hideIn < 0f)
                {
                    // Hide sets isHidden, so this fires once per show.
                    Hide();
                }
            }
        }
    }

    public void Show()
    {
        hideIn = hideDelay;
        isHidden = false;
        // Tweens from the current y, so a slide that is interrupted continues smoothly. iTween
        // calls UpdateAnchoredPosition by name each frame.
        iTween.ValueTo(gameObject, iTween.Hash("from", inventoryRectTransform.anchoredPosition.y, 
                                               "to", 0, 
                                               "time", 0.5f,
                                               "easetype", iTween.EaseType.easeOutCubic,
                                               "onupdate", "UpdateAnchoredPosition"));
    }

    public void Hide()
    {
        isHidden = true;
        iTween.ValueTo(gameObject, iTween.Hash("from", inventoryRectTransform.anchoredPosition.y, 
                                               "to", hiddenPosition, 
                                               "time", 0.5f,
                                               "easetype", iTween.EaseType.easeOutCubic,
                                               "onupdate", "UpdateAnchoredPosition"));
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isOver = true;
        Show();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isOver = false;
        // Restarts the full delay, for example 3 s after the pointer leaves.
        hideIn = hideDelay;
    }

    /// <summary>
    /// Replaces only y, so the horizontal anchoring is kept.
    /// </summary>
    private void UpdateAnchoredPosition(float value)
    {
        Vector2 anchoredPosition = inventoryRectTransform.anchoredPosition;
        anchoredPosition.y = value;
        inventoryRectTransform.anchoredPosition = anchoredPosition;
    }
}
