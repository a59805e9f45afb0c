using UnityEngine;

/// <summary>
/// A tutorial prompt that fades in when enabled. Declining marks the tutorial as passed and fades
/// it out.
/// </summary>
public class UITutorialDialog : MonoBehaviour
{

    void OnEnable()
    {
        GetComponent<CanvasGroupFadeInTween>().Run();
    }
    public void OnNoClick()
    {
        SceneStateManager.Instance.SetSpecialState("TUTORIAL_PASSED");        
        // The fade-out's end callback is cleared before the fade runs, so it does not fire.
        GetComponent<CanvasGroupFadeOutTween>().onTweenEnd = null;
        GetComponent<CanvasGroupFadeOutTween>().Run();
        // The parent is destroyed after one second, which leaves time for the fade-out.
        Destroy(transform.parent.gameObject, 1f);
    }

}
