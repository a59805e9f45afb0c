/*
 * Every frame, places this logo at offsetRT's local position, or 25 units left of rightBorderRT if
 * that is further left; versionTransform likewise sits at offsetRT2 or 5 units right of
 * leftBorderRT, whichever is further right.
 */
using UnityEngine;

public class LogoPosition : MonoBehaviour
{
	public RectTransform offsetRT;
	public RectTransform rightBorderRT;

	[Space(10)]
	public Transform versionTransform;
	public RectTransform offsetRT2;
	public RectTransform leftBorderRT;

	void Start()
	{
		UpdatePosition();
	}

	void Update()
	{
		UpdatePosition ();
	}

	void UpdatePosition ()
	{
		//fix logo and profile panel position
		Vector3 translatedVec = (transform.parent.InverseTransformPoint (rightBorderRT.position));
		
		// Example: border at x 300 in parent space and offset at x 290 give 275 < 290, so only x
		// becomes 275 and y stays; otherwise the whole offset position, y included, is copied.
		if (translatedVec.x - 25 < offsetRT.localPosition.x)
		{
			Vector3 locPos = (transform as RectTransform).localPosition;
			locPos.x = translatedVec.x - 25;
			(transform as RectTransform).localPosition = locPos;
		}
		else
		{
			(transform as RectTransform).localPosition = offsetRT.localPosition;
		}
		
		
		//move version
		translatedVec = (versionTransform.parent.InverseTransformPoint (leftBorderRT.position));
		
		if (translatedVec.x + 5 > offsetRT2.localPosition.x)
		{
			Vector3 locPos = (versionTransform as RectTransform).localPosition;
			locPos.x = translatedVec.x + 5;
			(versionTransform as RectTransform).localPosition = locPos;
		}
		else
		{
			(versionTransform as RectTransform).localPosition = offsetRT2.localPosition;
		}
	}
}
