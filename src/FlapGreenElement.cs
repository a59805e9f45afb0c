/*
 * Opens a flap on the first valid click, swapping offObj for onObj and firing onOpen. isOn is only
 * ever set to true, so the flap never closes again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FlapGreenElement : MonoBehaviour, IPointerClickHandler
{
    [Tooltip("Game Object flap is depending on.")]
    public Image refObj;

    [Space(10)]
    public GameObject onObj;
    public GameObject offObj;

    [Space(10)]
    public UnityEvent onOpen;

    private bool isOn = false;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks are ignored while the reference image is hidden or its fillAmount is below 1.
        if (refObj.gameObject.activeInHierarchy == false)
        {
            return;
        }

        if (refObj.fillAmount < 1)
        {
            return;
        }

        if (isOn)
        {
            return;
        }

        isOn = !isOn;

        onObj.SetActive(isOn);
        offObj.SetActive(!isOn);

        if (isOn)
        {
            if (onOpen != null)
            {
                onOpen.Invoke();
            }
        }
    }
}
