using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A tutorial step that finds a draggable tutorial object by its code and raises onBeginDrag when a
/// drag of that object starts.
/// </summary>
public class UITutDragElement : MonoBehaviour
{
    public string targetObjectCode;
    public DraggableItem draggableItem;

    public UnityEvent onBeginDrag;
    

    void OnEnable()
    {
        GameObject target = UITutorialLayer.Instance.FindTutorialObject(targetObjectCode);
        draggableItem = target.GetComponent<DraggableItem>();
        // Removing the listener before adding it prevents duplicate subscriptions across enable
        // cycles.
        draggableItem.onDragStart.RemoveListener(TutBeginDrag);
        draggableItem.onDragStart.AddListener(TutBeginDrag);
    }

    void OnDisable()
    {
        draggableItem.onDragStart.RemoveListener(TutBeginDrag);
    }

    void TutBeginDrag()
    {
        if(onBeginDrag != null)
        {
            onBeginDrag.Invoke();
        }
    }
}
