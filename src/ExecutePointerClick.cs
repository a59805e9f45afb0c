/*
 * Forwards a click on this element to a tutorial target object, looked up by its code in the
 * tutorial layer, and then raises its own click event. The cursor is reset before the forwarded
 * click runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ExecutePointerClick : MonoBehaviour, IPointerClickHandler
{
    public string targetObjectCode;
    public GameObject targetObject;

    public UnityEvent onClick;
    
    public void OnPointerClick(PointerEventData eventData)
    {
        // The target is looked up again on every click, so it follows whichever matching object
        // exists when the click happens.
        targetObject = UITutorialLayer.Instance.FindTutorialObject(targetObjectCode);
        CursorManager.Instance.SetDefaultCursor();
        // The target receives a new pointer event built on the current EventSystem, not the
        // incoming eventData.
        ExecuteEvents.Execute<IPointerClickHandler>(targetObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

        if(onClick != null)
        {
            onClick.Invoke();
        }
    }
}
