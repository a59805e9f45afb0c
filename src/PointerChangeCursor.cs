/*
 * Sets the configured cursorType whenever ChangeCursor is called; nothing in this class calls it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


[AddComponentMenu("Parallels Cross/Pointers/Pointer Change Cursor")]
public class PointerChangeCursor : MonoBehaviour
{
    public CursorType cursorType;

    public void ChangeCursor()
    {
        CursorManager.Instance.SetCursor(cursorType);
    }
}
