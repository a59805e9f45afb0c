/*
 * Nudges the field's caret child by upOffset and then rightOffset along the caret's own axes,
 * once, on the first selection that finds it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CaretStick : MonoBehaviour, ISelectHandler
{
	public bool alreadyFixed = false;
	public bool isActive = true;
	public float upOffset = 11.0f;
	public float rightOffset = 4.0f;

	public void OnSelect(BaseEventData eventData)
	{
		if (!isActive || alreadyFixed)
		{
			return;
		}

		string caretName = gameObject.name + " Input Caret";
		RectTransform caretRT = (RectTransform)transform.Find(caretName);
		// The flag is not set on this path, so a later selection retries if the caret does not
		// exist yet.
		if (caretRT == null)
		{
			return;
		}

		caretRT.Translate(Vector3.up * upOffset);
		caretRT.Translate(Vector3.right * rightOffset);
		
		alreadyFixed = true;
	}
}
