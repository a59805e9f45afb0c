/*
 * Slides a left and a right panel apart with two iTween value tweens that share the same delay,
 * duration and easing. The left panel moves to x = -25 and the right one to x = 25, each starting
 * from its current anchored x. The sound and the onAnimationEnd event are attached only to the
 * left tween, so each fires once per run. Awake must cache both RectTransforms before RunAnimation
 * is called.
 */
using UnityEngine;
using UnityEngine.Events;

public class CoverElement : MonoBehaviour
{
    public GameObject leftObject;
    public GameObject rightObject;
    public float animationDelay;

    private RectTransform _rectTransformLeft;
    private RectTransform _rectTransformRight;

    public UnityEvent onAnimationEnd;

    [Space(10)]
    public AudioClip audioClip;
    [Range(0.0f, 1.0f)] public float volume;

    private void Awake()
    {
        _rectTransformLeft = leftObject.GetComponent<RectTransform>();
        _rectTransformRight = rightObject.GetComponent<RectTransform>();
    }

    public void RunAnimation()
    {
        // iTween finds OnStart, UpdateLeftValue and OnComplete by name on this object, so renaming
        // those methods silently breaks the callbacks.
        iTween.ValueTo(gameObject, iTween.Hash("delay", animationDelay, "from", _rectTransformLeft.anchoredPosition.x, "to", -25, "time", 1.0f, "easetype", iTween.EaseType.easeOutCubic,
                                                "onstart", "OnStart", "onupdate", "UpdateLeftValue", "oncomplete", "OnComplete"));
        iTween.ValueTo(gameObject, iTween.Hash("delay", animationDelay, "from", _rectTransformRight.anchoredPosition.x, "to", 25, "time", 1.0f, "easetype", iTween.EaseType.easeOutCubic,
                                                "onupdate", "UpdateRightValue"));
    }

    private void OnStart()
    {
        SoundManager.Instance.PlayOnce(audioClip, volume);
    }

    /// <summary>
    /// Only x changes; y is kept from the current anchored position.
    /// </summary>
    private void UpdateLeftValue(float value)
    {
        var pos = _rectTransformLeft.anchoredPosition;
        pos.x = value;
        _rectTransformLeft.anchoredPosition = pos;
    }

    private void UpdateRightValue(float value)
    {
        var pos = _rectTransformRight.anchoredPosition;
        pos.x = value;
        _rectTransformRight.anchoredPosition = pos;
    }

    private void OnComplete()
    {
        if(onAnimationEnd != null)
        {
            onAnimationEnd.Invoke();
        }
    }
}
