/*
 * Opens the flap on the first click after refObj's fill reaches 1, showing onObj, hiding offObj
 * and firing onOpen.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FlapRedElement : MonoBehaviour, IPointerClickHandler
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
        // Only the fill amount is checked here, not whether the image is active.
        if (refObj.fillAmount < 1)
        {
            return;
        }

        if (isOn)
        {
            return;
        }
        
        // isOn is only set to true, so the flap cannot close again.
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
