/*
 * Lets a UI handle be dragged vertically inside a set of restriction rectangles and reports when
 * it reaches a target rectangle. Awake collects every active RectTransform under
 * restrictionRootObject, the root included. A move is accepted only when the last accepted
 * position and the new one both lie inside the same rectangle. The offset overload serves
 * HorizontalHandleElement, so both handles share these limits.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class VerticalHandleElement : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	//------------------------------------------------------------------------
	// Variables
	//------------------------------------------------------------------------
	public GameObject restrictionRootObject;
	public RectTransform winConditionRectTransform;

	[Space(10)]
	public UnityEvent onDragStart;
	public UnityEvent onDragging;
	public UnityEvent onDragEnd;

	[Space(10)]
	public UnityEvent onWinCondition;

	/// <summary>
	/// Latches after the first win, so onWinCondition fires at most once.
	/// </summary>
	private bool winConditionMet = false;

	private Vector3 offsetPosition;
	private Vector3 startPosition;

	/// <summary>
	/// RectTransform
	/// </summary>
	private RectTransform _rectTransform;

	private RectTransform[] rectTransforms;

	//------------------------------------------------------------------------
	// Properties
	//------------------------------------------------------------------------
	public Vector3 oldPosition { get; private set; }

	//------------------------------------------------------------------------
	// Methods
	//------------------------------------------------------------------------
	void Awake()
	{
		_rectTransform = transform as RectTransform;
		rectTransforms = restrictionRootObject.GetComponentsInChildren<RectTransform>();
	}

	void Start()
	{
		oldPosition = _rectTransform.position;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		offsetPosition = transform.position - (Vector3)eventData.position;
		startPosition = eventData.position;
		oldPosition = _rectTransform.position;

		if (onDragStart != null)
		{
			onDragStart.Invoke();
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		Vector3 position = eventData.position;
		// Locking x to the drag's starting column limits motion to the vertical axis.
		position.x = startPosition.x;

		// A rejected move leaves both the handle and oldPosition where they were. To pass from one
		// rectangle to another, a step must land where the two overlap.
		if (ValidateHandlePosition(position + offsetPosition, oldPosition))
		{
			_rectTransform.position = position + offsetPosition;
			oldPosition = _rectTransform.position;
		}

		if (onDragging != null)
		{
			onDragging.Invoke();
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (onDragEnd != null)
		{
			onDragEnd.Invoke();
		}
	}

	public bool ValidateHandlePosition(Vector3 p1, Vector3 p2)
	{
		for (int i = 0; i < rectTransforms.Length; i++)
		{
			if (UtilityTools.RectTransformContainsPoint(rectTransforms[i], p1) &&
				UtilityTools.RectTransformContainsPoint(rectTransforms[i], p2))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Tests the last accepted position against that position shifted by the offset, using the same
	/// rule that both points must share a rectangle.
	/// </summary>
	public bool ValidateHandlePosition(Vector3 offset)
	{
		Vector3 p1 = oldPosition;
		Vector3 p2 = oldPosition + offset;

		for (int i = 0; i < rectTransforms.Length; i++)
		{
			if (UtilityTools.RectTransformContainsPoint(rectTransforms[i], p1) &&
				UtilityTools.RectTransformContainsPoint(rectTransforms[i], p2))
			{
				return true;
			}
		}

		return false;
	}

	public void CheckWinCondition()
	{
		// Tests only the handle's pivot position, not the rest of the handle.
		if (UtilityTools.RectTransformContainsPoint(winConditionRectTransform, _rectTransform.position))
		{
			if (onWinCondition != null && !winConditionMet)
			{
				Debug.Log("VerticalHandleElement.CheckWinCondition");
				onWinCondition.Invoke();
				winConditionMet = true;
			}
		}
	}
}
