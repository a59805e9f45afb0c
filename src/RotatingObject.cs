using UnityEngine;

/// <summary>
/// Marks an object of a level layout that turns; IMapData lists them.
/// </summary>
public class RotatingObject : MonoBehaviour
{
}
