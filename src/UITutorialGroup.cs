using UnityEngine;

/// <summary>
/// Plays its fade-in tween each time it is enabled.
/// </summary>
public class UITutorialGroup : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<CanvasGroupFadeInTween>().Run();

    }
}
