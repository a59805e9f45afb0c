using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// An info message that stays fully visible for activeTime seconds, then fades out at fadeSpeed
/// alpha per second and deactivates itself. A new Show during the fade cancels the deactivation.
/// </summary>
public class UIInfoPopUp : MonoBehaviour
{

    [Space(10f)]
    public CanvasGroup canvasGroup;
    public Text messageText;

    /// <summary>
    /// Seconds left before fading starts; a value at or below zero means fade now.
    /// </summary>
    private float fadeIn;
    /// <summary>
    /// Guards against starting a second fade coroutine while one is running.
    /// </summary>
    private bool fading;

    [Header("How long info popup is visible before fading out")]
    public float activeTime = 5f;
    public float fadeSpeed = 1f;

    private void OnEnable()
    {
        fadeIn = activeTime;
    }

    private void Update()
    {
        fadeIn -= Time.deltaTime;
        if(fadeIn <= 0f)
        {
            if(!fading)
            {
                StopCoroutine(FadeOut());
                fading = true;
                StartCoroutine(FadeOut());
            }

        }
    }

    IEnumerator FadeOut()
    {
        canvasGroup.interactable = false;
        // The loop stops early if Show puts fadeIn back above zero. With fadeSpeed 1, alpha falls
        // from 1 to 0 in about one second.
        while(canvasGroup.alpha > 0f && fadeIn <= 0f)
        {
            canvasGroup.alpha -= Time.deltaTime * fadeSpeed;
            yield return null;
        }
        // The popup deactivates only if no new Show arrived during the fade.
        if(fadeIn <= 0f) gameObject.SetActive(false);
        fading = false;
        yield return null;
    }

    public void Show(string message)
    {
        fadeIn = activeTime;
        canvasGroup.alpha = 1f;
        canvasGroup.interactable = true;
        messageText.text = message;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        // Setting the countdown below zero makes the next Update start the fade.
        fadeIn = -1f;
    }
}
