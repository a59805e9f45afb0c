using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// Manages the cursor when over an UI element
/// </summary>
[AddComponentMenu("Parallels Cross/Pointers/Pointer Over Area Cursor")]
public class PointerOverAreaCursor : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	[Header("Cursor type sprite, shown when pointer is over the area")]
	public CursorType cursorType;

	/// <summary>
	/// Called when pointer enter this collider. Sets the cursor.
	/// </summary>
	public void OnPointerEnter (PointerEventData eventData)
	{
		// Cursor changes are ignored unless the scene is in its default status, so popups or other
		// modes keep their own cursor.
		if (SceneUIManager.Instance.sceneStatus != SceneUIStatus.NONE)
			return;

		CursorManager.Instance.SetCursor (cursorType);
	}

	/// <summary>
	/// Called when pointer exits this collider. Sets the default cursor.
	/// </summary>
	public void OnPointerExit (PointerEventData eventData)
	{
		// Same guard as on enter, so leaving the area during another status does not reset a
		// cursor set elsewhere.
		if (SceneUIManager.Instance.sceneStatus != SceneUIStatus.NONE)
			return;

		CursorManager.Instance.SetDefaultCursor ();
	}
}
