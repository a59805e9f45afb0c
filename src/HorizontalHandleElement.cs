/*
 * Lets a UI handle be dragged only along the horizontal axis, and the linked VerticalHandleElement
 * must approve each move. oldPosition holds the last approved position, which the next check
 * starts from.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class HorizontalHandleElement : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	//------------------------------------------------------------------------
	// Variables
	//------------------------------------------------------------------------
	public VerticalHandleElement verticalHandleElement;

	[Space(10)]
	public UnityEvent onDragStart;
	public UnityEvent onDragging;
	public UnityEvent onDragEnd;

	private Vector3 offsetPosition;
	private Vector3 startPosition;

	/// <summary>
	/// RectTransform
	/// </summary>
	private RectTransform _rectTransform;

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
	}

	void Start()
	{
		oldPosition = _rectTransform.position;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		// The offset keeps the grab point under the pointer, so the handle does not jump to the
		// pointer when the drag starts.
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
		// Locking y to the drag's starting height means only horizontal pointer motion counts.
		position.y = startPosition.y;

		// Passes the old position minus the proposed one, and the vertical handle adds that to its
		// own last position. Example: an old x of 100 and a proposed x of 120 give an offset of
		// -20 on x.
		if (verticalHandleElement.ValidateHandlePosition(oldPosition - (position + offsetPosition)))
		{
			_rectTransform.position = position + offsetPosition;
			oldPosition = _rectTransform.position;
		}

		// Fires on every drag event, including moves that were rejected.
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
}
