using UnityEngine;

/// <summary>
/// Marker component: OpenSpecialZoomer looks for it to find the canvas that new zoomers are placed
/// under.
/// </summary>
public class UIZoomerCanvas : MonoBehaviour
{
}
