/*
 * Checks a set of RingElements against target angles and can put them back. Start saves each
 * ring's current z rotation as its reset value and overwrites the inspector values, so
 * startRotation must not be longer than ringElements.
 */
using UnityEngine;
using UnityEngine.Events;

public class RingPuzzleElement : MonoBehaviour
{
	//------------------------------------------------------------------------
	// Variables (public)
	//------------------------------------------------------------------------
	public float[] startRotation;
	public RingElement[] ringElements;
	public float[] winCondition;

	public UnityEvent onWinCondition;

	public float deltaError = 2.0f;

	//------------------------------------------------------------------------
	// Methods
	//------------------------------------------------------------------------
	void Start()
	{
		for (int i = 0; i < startRotation.Length; i++)
		{
			startRotation[i] = ringElements[i].transform.localEulerAngles.z;
		}
	}

	public void CheckWinCondition()
	{
		for (int i = 0; i < ringElements.Length; i++)
		{
			// DeltaAngle wraps around, so a ring at 359 with a target of 1 differs by 2 and still
			// passes with the default error of 2.
			if (Mathf.Abs(Mathf.DeltaAngle(ringElements[i].Angle, winCondition[i])) > deltaError)
			{
				Debug.Log(ringElements[i].Angle + " " + winCondition[i] + " " + Mathf.Abs(Mathf.DeltaAngle(ringElements[i].Angle, winCondition[i])));
				// Returns at the first ring out of range, so every ring must pass before the win
				// event fires.
				return;
			}
		}

		if (onWinCondition != null)
		{
			onWinCondition.Invoke();
		}
	}

	public void ResetPuzzle()
	{
		for (int i = 0; i < startRotation.Length; i++)
		{
			Vector3 euler = ringElements[i].transform.localEulerAngles;
			euler.z = startRotation[i];
			ringElements[i].transform.localEulerAngles = euler;
		}
	}
}
