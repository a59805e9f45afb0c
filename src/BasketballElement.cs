/*
 * Switches a basketball view between its mask and its handle animation by turning assigned objects
 * on and off.
 */
using UnityEngine;

public class BasketballElement : MonoBehaviour
{
	//------------------------------------------------------------------------
	// Variables (public)
	//------------------------------------------------------------------------
	public GameObject maskGroupFrontObject;
	public GameObject maskGroupBackObject;

	public GameObject handleAnimObject;

	//------------------------------------------------------------------------
	// Methods
	//------------------------------------------------------------------------
	public void ShowMask()
	{
		maskGroupFrontObject.SetActive(true);
		maskGroupBackObject.SetActive(false);
	}

	/// <summary>
	/// Hides the front mask and starts the handle animation; the back mask keeps whatever state it
	/// already had.
	/// </summary>
	public void PushHandle()
	{
		maskGroupFrontObject.SetActive(false);
		handleAnimObject.SetActive(true);
	}
}
