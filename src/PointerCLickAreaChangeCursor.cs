/*
 * Switches the cursor to the configured cursorType on every pointer click, with no status checks.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;



[AddComponentMenu("Parallels Cross/Pointers/Pointer Click Area Change Cursor")]
public class PointerClickAreaChangeCursor:MonoBehaviour , IPointerClickHandler
{
    public CursorType cursorType;

    public void OnPointerClick(PointerEventData eventData)
    {
        CursorManager.Instance.SetCursor(cursorType);
    }
}
