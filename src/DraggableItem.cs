/*
 * Lets a UI element be dragged with the pointer while keeping the grab point under it, optionally
 * pinning one axis or refusing moves outside a RectTransform area. OnBeginDrag records the offset
 * and the start pointer position and publishes the item in the static currentDraggableItem until
 * OnEndDrag clears it; each stage also fires its UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class DraggableItem : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler
{
	private Vector3 offsetPosition;
	private Vector3 startPosition;

	private RectTransform _rectTransform;

	[Header("Check if dragging is restricted by bounds")]
	public bool restricted = false;
	public RectTransform restrictedArea;
	public enum RestrictDirection {NONE, HORIZONTAL, VERTICAL}
	public RestrictDirection restrictDirection = RestrictDirection.NONE;
	public static DraggableItem currentDraggableItem = null;

	[Space(10)]
	public UnityEvent onDragStart;
	public UnityEvent onDragging;
	public UnityEvent onDragEnd;

	void Awake(){
		_rectTransform = transform as RectTransform;
	}

	public void OnBeginDrag (PointerEventData eventData)
	{
		// Example: item at (100,50) and pointer at (110,60) give an offset of (-10,-10); with
		// HORIZONTAL, a pointer at (150,90) becomes (110,90), so the item lands at (100,80) and
		// keeps its x.
		offsetPosition = transform.position - (Vector3)eventData.position;
		startPosition = eventData.position;
		currentDraggableItem = this;
		
		if (onDragStart != null) {
			onDragStart.Invoke ();
		}
	}

	public Vector3 oldPosition { get; set; }
	
	public void OnDrag (PointerEventData eventData)
	{
		// Position before this move, kept so onDragging listeners can compare against it.
		oldPosition = _rectTransform.position;

		if (restricted) {			
			// The test uses the unpinned position; when it falls outside restrictedArea, the item
			// stays put but onDragging still fires.
			Vector2 check = (Vector3)eventData.position + offsetPosition;
			if(UtilityTools.RectTransformContainsPoint (restrictedArea, check)){
				Vector3 newPosition = eventData.position;
				switch(restrictDirection){
				case RestrictDirection.HORIZONTAL:					
					newPosition.x = startPosition.x;
					break;
				case RestrictDirection.VERTICAL:
					newPosition.y = startPosition.y;
					break;
				default:
					break;
				}

				_rectTransform.position = newPosition + offsetPosition;
				
			}
		
			if (onDragging != null) {
				onDragging.Invoke ();
			}
		} else {
			Vector3 newPosition = eventData.position;
			switch(restrictDirection){
				case RestrictDirection.HORIZONTAL:
				newPosition.x = startPosition.x;
					break;
				case RestrictDirection.VERTICAL:
				newPosition.y = startPosition.y;
					break;
				default:
					break;
			}
			_rectTransform.position = newPosition + offsetPosition;
			if (onDragging != null) {
				onDragging.Invoke ();
			}
		}
	}
	
	public void OnEndDrag (PointerEventData eventData)
	{		
		if (onDragEnd != null) {
			onDragEnd.Invoke ();
		}
		currentDraggableItem = null;
	}
}
