/*
 * Lets a scene object open the map by forwarding the call to SceneUIManager.
 */
using UnityEngine;

public class MapElement : MonoBehaviour
{
	//------------------------------------------------------------------------
	// Methods
	//------------------------------------------------------------------------
	public void ActivateMap()
	{
		SceneUIManager.Instance.ActivateMap();
	}
}
