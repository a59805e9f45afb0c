/*
 * Implements a draggable dial. The pointer's angle around the wheel's centre is tracked between
 * drag events, and the accumulated motion is applied in whole multiples of step. Each applied move
 * plays a click and reports its delta through onRotation. Angle exposes the local z rotation
 * rounded to an int, which Seif2Element compares with its targets.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SeifWheelElement : MonoBehaviour, IEventSystemHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private RectTransform _rectTransform;

    public float step = 1f;

    [Space(10)] 
    public AudioClip audioClip;
    public float volume = 1f;

    [Space(10)]
    public OnRotationEvent onRotation;
    [System.Serializable] public class OnRotationEvent : UnityEngine.Events.UnityEvent<float> { }

    /// <summary>
    /// Holds the pointer angle from the previous drag event, since OnDrag overwrites it every time.
    /// </summary>
    private float startDragAngle;
    /// <summary>
    /// Leftover motion smaller than one step; it is not cleared at drag start, so a remainder
    /// carries into the next drag.
    /// </summary>
    private float cumulativeDelta;

    public int Angle
    {
        // localEulerAngles z lies in [0, 360), so rounding gives 0 to 360; for example, 359.7
        // becomes 360.
        get { return Mathf.RoundToInt(_rectTransform.localEulerAngles.z); }
    }
    void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
    }

    void Rotate(float delta)
    {
        UpdateValue(_rectTransform.localEulerAngles.z + delta);
    }

    void UpdateValue(float value)
    {
        Vector3 euler = _rectTransform.localEulerAngles;
        euler.z = value;
        _rectTransform.localEulerAngles = euler;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startDragAngle = GetAngle(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        float angle = GetAngle(eventData.position);

        // Small pointer moves build up here until they add up to more than one step.
        // DeltaAngle keeps a move across 0/360 a small step, not almost a full turn.
        cumulativeDelta += Mathf.DeltaAngle(startDragAngle, angle);

        if (Mathf.Abs(cumulativeDelta) > step)
        {
            // For example, with step 10 and an accumulated 16, rounding 1.6 gives 2, so the wheel
            // turns 20 and −4 remains for later moves.
            float stepedDelta = Mathf.RoundToInt(cumulativeDelta / step) * step;

            cumulativeDelta -= stepedDelta;

            Rotate(stepedDelta);

            // Play sound
            SoundManager.Instance.PlayOnce(audioClip, volume);
            
            if (onRotation != null)
            {
                onRotation.Invoke(stepedDelta);
            }
        }

        startDragAngle = angle;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        
    }

    private float GetAngle(Vector2 position)
    {
        Vector2 localPoint = Vector2.zero;
        // A null camera maps screen points as for an overlay canvas.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, position, null, out localPoint);

        Vector3 globalPoint = _rectTransform.TransformPoint(localPoint.x, localPoint.y, 0);
        // Measures the direction from the pointer to the centre, taken as an angle from up around
        // the forward axis.
        Vector3 direction = _rectTransform.position - globalPoint;

        return UtilityTools.Angle360(Vector3.up, direction, Vector3.forward);
    }
}
