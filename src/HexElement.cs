/*
 * One cell of a hex puzzle with three exclusive visual states; only the CLICK state leaves its
 * CanvasGroup interactable. Clicks report (i, j) through onHexClick, and HexFieldElement decides
 * what happens next. neighbours lists the cells this cell unlocks and is drawn as gizmo lines when
 * the cell is selected. Hovering shows the action cursor only over interactable cells.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class HexElement : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject idleObject;
    public GameObject clickObject;
    public GameObject onObject;

    [Space(10)]
    public CanvasGroup canvasGroup;

    [Space(10)]
    public HexElement[] neighbours;

    public int i;
    public int j;

    [Space(10)]
    public OnHexEventClick onHexClick;
    [System.Serializable]
    public class OnHexEventClick : UnityEvent<int,int> { }

    public enum Status { IDLE, CLICK, ON }
    public Status status;

    [Space(10)]
    public bool canBeIdle = true;

    public void Init(int i, int j)
    {
        this.i = i;
        this.j = j;
    }

    private void OnDrawGizmosSelected()
    {
        for (int i=0; i < neighbours.Length; i++)
        {
            if (neighbours[i] != null)
                Gizmos.DrawLine(transform.position,neighbours[i].transform.position);
        }
    }

    /// <summary>
    /// Clicks are reported in any state; HexFieldElement ignores cells that are not in CLICK.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("OnPointerClick " + i + ":" + j);
        if (onHexClick != null)
            onHexClick.Invoke(i, j);
    }

    public void SetIdleState()
    {
        if (!canBeIdle)
            return;

        canvasGroup.interactable = false;
        idleObject.SetActive(true);
        clickObject.SetActive(false);
        onObject.SetActive(false);
        status = Status.IDLE;
    }

    public void SetClickState()
    {
        canvasGroup.interactable = true;
        idleObject.SetActive(false);
        clickObject.SetActive(true);
        onObject.SetActive(false);
        status = Status.CLICK;
    }

    public void SetOnStatus()
    {
        canvasGroup.interactable = false;
        idleObject.SetActive(false);
        clickObject.SetActive(false);
        onObject.SetActive(true);
        status = Status.ON;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (canvasGroup.interactable)
            CursorManager.Instance.SetCursor(CursorType.POINTER_ACTION);
        else
            CursorManager.Instance.SetDefaultCursor();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        CursorManager.Instance.SetDefaultCursor();
    }
}
