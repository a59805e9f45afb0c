/*
 * Opens a door made of several CoverElement panels and then lifts the whole group.
 * RunCoverAnimations starts each panel's slide. RunAnimation is a separate call that tweens the
 * group's anchored y linearly from its current value to upPosition, playing the sound at the start
 * and raising onAnimationEnd when it finishes. Neither call starts the other.
 */
using UnityEngine;
using UnityEngine.Events;

public class CoverGroupElement : MonoBehaviour
{
    public CoverElement[] coverElements;

    /// <summary>
    /// Target anchored y for the lift; animationTime is its length in seconds.
    /// </summary>
    public float upPosition;
    public float animationTime;

    private RectTransform _rectTransform;

    [Header("When entire door moves up")]
    public UnityEvent onAnimationEnd;

    [Space(10)]
    public AudioClip audioClip;
    [Range(0.0f, 1.0f)] public float volume = 1.0f;

    private void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
    }

    public void RunCoverAnimations()
    {
        for (int i = 0; i < coverElements.Length; i++)
        {
            coverElements[i].RunAnimation();
        }
    }

    public void RunAnimation()
    {
        // The callbacks are named strings found by iTween on this object, so the method names must
        // match.
        iTween.ValueTo(gameObject, iTween.Hash("from", _rectTransform.anchoredPosition.y, "to", upPosition, "time", animationTime, "easetype", iTween.EaseType.linear,
                                                "onstart", "OnStart", "onupdate", "UpdateValue", "oncomplete", "OnComplete"));
    }

    private void OnStart()
    {
        SoundManager.Instance.PlayOnce(audioClip, volume);
    }

    private void UpdateValue(float value)
    {
        var pos = _rectTransform.anchoredPosition;
        pos.y = value;
        _rectTransform.anchoredPosition = pos;
    }

    private void OnComplete()
    {
        if(onAnimationEnd != null)
        {
            onAnimationEnd.Invoke();
        }
    }
}
