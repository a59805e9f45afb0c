/*
 * Opens the flap on a click while refObj is active in the hierarchy, swapping offObj for onObj and
 * firing onOpen; once open, it never closes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class FlapPurpleElement : MonoBehaviour, IPointerClickHandler
{
    [Tooltip("Game Object flap is depending on.")]
    public GameObject refObj;

    public string purpleReadyCode;

    [Space(10)]
    public GameObject onObj;
    public GameObject offObj;

    [Space(10)]
    public UnityEvent onOpen;

    private bool isOn = false;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (refObj.activeInHierarchy == false)
        {
            return;
        }

        if (isOn)
        {
            return;
        }

        // Once the purple ready state is set, clicks do nothing, so a flap still shut at that
        // point stays shut.
        if (SceneStateManager.Instance.GetSpecialState(purpleReadyCode) == true)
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
