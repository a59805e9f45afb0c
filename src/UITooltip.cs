using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tooltip that fades its CanvasGroup alpha with iTween over fadeTime seconds. It activates
/// itself before fading in and deactivates once a fade-out completes.
/// </summary>
public class UITooltip: MonoBehaviour
{
    public Text text;
    public CanvasGroup canvasGroup;

    public float fadeTime = 0.25f;

    public void Show()
    {
        FadeIn();
    }

    public void Hide()
    {
        FadeOut();
    }

    private void FadeIn()
    {
        // Stops any running fade-out first, so its completion callback cannot deactivate the
        // tooltip after it has been shown again.
        iTween.Stop(gameObject);
        gameObject.SetActive(true);
        // Starts from the current alpha, so a partly faded tooltip comes back without a jump.
        iTween.ValueTo(gameObject, iTween.Hash("from", canvasGroup.alpha, 
                                               "to", 1, 
                                               "time", fadeTime,
                                               "easetype", iTween.EaseType.easeOutCubic,
                                               "onupdate", "UpdateFadeInAlpha"));
    }

    void UpdateFadeInAlpha(float value)
    {
        canvasGroup.alpha = value;
    }

    private void FadeOut()
    {
        // The oncomplete callback deactivates the object once alpha reaches 0.
        iTween.ValueTo(gameObject, iTween.Hash("from", canvasGroup.alpha, 
                                               "to", 0, 
                                               "time", fadeTime,
                                               "easetype", iTween.EaseType.easeOutCubic,
                                               "onupdate", "UpdateFadeOutAlpha",
                                               "oncomplete", "OnCompleteFadeOut"));
    }

    void UpdateFadeOutAlpha(float value)
    {
        canvasGroup.alpha = value;
    }

    private void OnCompleteFadeOut()
    {
        gameObject.SetActive(false);
    }
}
