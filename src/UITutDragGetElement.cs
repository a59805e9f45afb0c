using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A tutorial step that finds a grab area by its tutorial code and raises onGrabItem when an item
/// is grabbed from it.
/// </summary>
public class UITutDragGetElement : MonoBehaviour
{
    public string targetObjectCode;

    public PointerClieckAreaGrabItem pointerClieckAreaGrabItem;

    public UnityEvent onGrabItem;
    
    void OnEnable()
    {
        GameObject target = UITutorialLayer.Instance.FindTutorialObject(targetObjectCode);
        pointerClieckAreaGrabItem = target.GetComponent<PointerClieckAreaGrabItem>();

        // Removing the listener before adding it keeps a single subscription after repeated
        // enables.
        pointerClieckAreaGrabItem.onItemGrabbed.RemoveListener(TutGrabItem);
        pointerClieckAreaGrabItem.onItemGrabbed.AddListener(TutGrabItem);
    }

    void OnDisable()
    {
        pointerClieckAreaGrabItem.onItemGrabbed.RemoveListener(TutGrabItem);
    }


    void TutGrabItem()
    {
        if(onGrabItem != null)
        {
            onGrabItem.Invoke();
        }
    }
}
