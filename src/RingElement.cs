/*
 * Turns a UI ring by dragging around its centre, in fixed angle steps, and turns the linked rings
 * the opposite way by the same amount. Each drag event converts the pointer into an angle about
 * the ring's centre and adds the change to a running total. Whole steps are applied once the total
 * exceeds one step.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.Events;

public class RingElement : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	//------------------------------------------------------------------------
	// Variables (public)
	//------------------------------------------------------------------------
	public float step = 2.5f;

	[Space(10)]
	public UnityEvent onRotationEnd;
	
	[Space(10)]
	public RingElement[] linkedRingElements;
	
	/// <summary>
	/// Blocks only this ring's own drags. Linked rings can still turn it, and onRotationEnd still
	/// fires.
	/// </summary>
	public bool interactable = true;

	//------------------------------------------------------------------------
	// Variables (private)
	//------------------------------------------------------------------------
	private RectTransform _rectTransform;

	private float startDragAngle;
	/// <summary>
	/// Holds rotation that has not been applied yet. It is never reset between drags, so any
	/// leftover smaller than a step carries over.
	/// </summary>
	private float cumulativeDelta;

	//------------------------------------------------------------------------
	// Properties
	//------------------------------------------------------------------------
	public int Angle
	{
		get
		{
			// The z rotation in degrees, rounded, so a value of 359.6 reads as 360.
			return Mathf.RoundToInt(_rectTransform.localEulerAngles.z);
		}
	}

	//------------------------------------------------------------------------
	// Methods
	//------------------------------------------------------------------------
	void Awake()
	{
		_rectTransform = GetComponent<RectTransform>();
	}

	private void Rotate(float delta)
	{
		UpdateValue(_rectTransform.localEulerAngles.z + delta);
	}

	private void UpdateValue(float value)
	{
		Vector3 euler = _rectTransform.localEulerAngles;
		euler.z = value;

		_rectTransform.localEulerAngles = euler;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!interactable)
		{
			return;
		}

		startDragAngle = GetAngle(eventData.position);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (!interactable)
		{
			return;
		}

		float angle = GetAngle(eventData.position);
		cumulativeDelta += (angle - startDragAngle);

		// Example with a step of 2.5: a total of 6.0 gives 2.4, which rounds to 2 steps, so the
		// ring turns 5.0 degrees and keeps 1.0. A total of exactly 2.5 waits.
		if (Mathf.Abs(cumulativeDelta) > step)
		{
			float delta = Mathf.RoundToInt(cumulativeDelta / step) * step;
			cumulativeDelta -= delta;

			Rotate(delta);

			// Rotate all linked ring elements
			RotateLinked(delta);
		}

		// Measuring from the latest angle means each event adds only its own change.
		startDragAngle = angle;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (onRotationEnd != null)
		{
			onRotationEnd.Invoke();
		}
	}

	private float GetAngle(Vector2 position)
	{
		Vector2 localPosition = Vector2.zero;

		RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, position, null, out localPosition);

		Vector3 worldPosition = _rectTransform.TransformPoint(localPosition.x, localPosition.y, 0);

		Vector3 delta = _rectTransform.position - worldPosition;
		return UtilityTools.Angle360(Vector3.up, delta, Vector3.forward);
	}

	public void RotateLinked(float delta)
	{
		for (int i = 0; i < linkedRingElements.Length; i++)
		{
            if (linkedRingElements[i] != null)
            {
				// Calls Rotate rather than RotateLinked, so the rotation spreads one level only
				// and linked rings do not echo it back.
				linkedRingElements[i].Rotate(-delta);
            }
		}
	}
}
