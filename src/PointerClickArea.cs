/*
 * Base for click areas, carrying a flag that lets one click be skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class PointerClickArea : MonoBehaviour 
{
	public bool ignoreNextClick { get; set; }
}
