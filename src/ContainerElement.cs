/*
 * Animates an Image's fillAmount with iTween value tweens to show a container emptying, filling,
 * or liquid passing through it. Awake applies startingFill, then Start overrides it from the
 * stored full and empty states; the empty state is applied second, so it wins if both are set.
 * Each tween names its per-frame callback, and every such callback writes the value to fillAmount.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ContainerElement : MonoBehaviour
{
    public string fullStatusCode;
    public string emptyStatusCode;

    [Space(10)]
    public UnityEvent onEmpty;

    public float startingFill = 1;

    /// <summary>
    /// Duration in seconds of each Empty, Fill and PassBy tween; PassBy uses it twice.
    /// </summary>
    public float time = 1f;

    private Image image;

    void Awake()
    {
        image = GetComponent<Image>();
        image.fillAmount = startingFill;
    }

    void Start()
    {
        if (!string.IsNullOrEmpty(fullStatusCode))
        {
            if (SceneStateManager.Instance.GetSpecialState(fullStatusCode))
            {
                image.fillAmount = 1;
            }
        }

        if (!string.IsNullOrEmpty(emptyStatusCode))
        {
            if (SceneStateManager.Instance.GetSpecialState(emptyStatusCode))
            {
                image.fillAmount = 0;
            }
        }
    }

    public void Empty()
    {
        // Always starts from 1, whatever the current fill, so a half-empty container jumps to full
        // first.
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 1,
                "to", 0,
                "time", time,
                "easetype", iTween.EaseType.linear,
                "onupdate", "UpdateEmptyValue"
                ));
    }

    public void EmptyFromCurrent(float speed)
    {
        // Duration scales with the remaining fill: a fill of 0.5 and a speed of 2 take 1 second.
        // This is the only path that fires onEmpty, through its completion callback.
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", image.fillAmount,
                "to", 0,
                "time", image.fillAmount * speed,
                "easetype", iTween.EaseType.linear,
                "onupdate", "UpdateEmptyValue",
                "oncomplete", "OnEmptyFromCurrent"
                ));
    }

    public void OnEmptyFromCurrent()
    {
        if (onEmpty != null)
        {
            onEmpty.Invoke();
        }
    }

    public void Fill()
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 0,
                "to", 1,
                "time", time,
                "easetype", iTween.EaseType.linear,
                "onupdate", "UpdateFillValue"
                ));
    }

    public void FillWithDelay(float delay)
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "delay", delay,
                "from", 0,
                "to", 1,
                "time", time,
                "easetype", iTween.EaseType.linear,
                "onupdate", "UpdateFillValue"
                ));
    }

    /// <summary>
    /// First half of a pass-by: fills from the default origin, then OnPassByNext flips the origin
    /// and drains, so the filled part retreats toward the far end, taking 2 × time in total.
    /// </summary>
    public void PassBy()
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 0,
                "to", 1,
                "time", time,
                "easetype", iTween.EaseType.linear,
                "onupdate", "UpdatePassByValue",
                "oncomplete", "OnPassByNext"
                ));
    }

    void UpdateEmptyValue(float value)
    {
        image.fillAmount = value;
    }

    void UpdateFillValue(float value)
    {
        image.fillAmount = value;
    }

    void UpdatePassByValue(float value)
    {
        image.fillAmount = value;
    }

    void OnPassByNext()
    {
        // Switching the origin before draining makes the fill recede from the end where it
        // started.
        image.fillOrigin = 1;

        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 1,
                "to", 0,
                "time", time,
                "easetype", iTween.EaseType.linear,
                "onupdate", "UpdatePassByValue",
                "oncomplete", "OnPassByeComplete"
                ));
    }

    void OnPassByeComplete()
    {
        // Restores the default origin for later Fill or Empty tweens.
        image.fillOrigin = 0;
    }

    public void StopTween()
    {
        // Stops every iTween on this object; stopping mid pass-by leaves fillOrigin at 1.
        iTween.Stop(gameObject);
    }
}
