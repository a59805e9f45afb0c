/*
 * Turns a dial as the pointer drags around its centre, in whole steps of angleStep. The step index
 * is stored in idx, a sound plays each time idx changes, and onRotationEnd fires when the drag
 * ends. OnDrag gathers pointer angle changes into a running delta, and Rotate applies them as
 * whole steps.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HandleElement : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    RectTransform _rectTransform;
    public float angleStep;
    public float volume = 1;

    [Space(10)]
    public int idx;
    [Space(10)]
    public UnityEngine.Events.UnityEvent onRotationEnd;
    [Space(10)]
    public AudioClip audioClip;


    float startDragAngle;
    /// <summary>
    /// Angle dragged but not yet applied; the leftover carries over between drag events and between
    /// drags.
    /// </summary>
    float cumulativeDelta;
    int oldIdx = -1;


    private void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
    }

    private void Rotate(float delta)
    {
        UpdateValue(_rectTransform.localEulerAngles.z + delta);
        // idx is read back from the applied angle; with angleStep 30 and z at 90, idx is 3.
        idx = Mathf.RoundToInt(_rectTransform.localEulerAngles.z / angleStep);
        if (oldIdx != idx)
        {
            oldIdx = idx;
            SoundManager.Instance.PlayOnce(audioClip, volume);
        }
    }

    private void UpdateValue(float value)
    {
        Vector3 newValue = _rectTransform.localEulerAngles;
        newValue.z = value;
        _rectTransform.localEulerAngles = newValue;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startDragAngle = GetAngle(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        float dragAngle = GetAngle(eventData.position);
        // Only the change since the previous event is added, because startDragAngle is moved
        // forward at the end.
        cumulativeDelta += (dragAngle - startDragAngle);
        

        if (Mathf.Abs(cumulativeDelta) >= angleStep)
        {
            // With angleStep 30 and a delta of 40, rounding gives one step, so the dial turns 30
            // and 10 stays pending.
            float rotateAmount = Mathf.RoundToInt(cumulativeDelta / angleStep) * angleStep;
            cumulativeDelta -= rotateAmount;
            Rotate(rotateAmount);
        }
        startDragAngle = dragAngle;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (onRotationEnd != null) onRotationEnd.Invoke();
    }


    private float GetAngle(Vector2 position)
    {
        Vector2 pos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, position, null, out pos);

        Vector3 worldPosition = _rectTransform.TransformPoint(pos.x, pos.y, 0);

        // Direction from the pointer to the dial centre, measured by Angle360 from Vector3.up
        // about Vector3.forward.
        Vector3 dir = _rectTransform.position - worldPosition;

        return UtilityTools.Angle360(Vector3.up, dir, Vector3.forward);
    }
}
