/*
 * Slides this UI panel to a fixed height with an iTween value tween and plays a one-shot sound.
 * When the tween ends it raises onGateAnimationEnd, hides itself and turns the scene's event
 * system back on. Awake caches the RectTransform that both CloseBars and the update callback read,
 * so it has to run first.
 */
using UnityEngine;
using UnityEngine.Events;

public class BarsElement : MonoBehaviour
{
    private RectTransform _gateRectTransform;
    public UnityEvent onGateAnimationEnd;

    [Space(10)]
    public AudioClip audioClip;
    [Range(0, 1)]
    public float volume = 1;

    void Awake()
    {
        _gateRectTransform = gameObject.transform as RectTransform;
    }

    public void CloseBars()
    {
        // iTween calls the onupdate and oncomplete methods by name on this GameObject, so those
        // methods must keep these names.
        iTween.ValueTo(gameObject, iTween.Hash(
        "from", _gateRectTransform.anchoredPosition.y,
        "to", -400,
        "time", 2,
        "easetype", iTween.EaseType.easeOutCubic,
        "onupdate", "UpdateGateValue",
        "oncomplete", "OnGateComplete")
        );

        SoundManager.Instance.PlayOnce(audioClip, volume);
    }

    private void UpdateGateValue(float value)
    {
        Vector2 panelPos = _gateRectTransform.anchoredPosition;
        panelPos.y = value;
        _gateRectTransform.anchoredPosition = panelPos;
    }

    private void OnGateComplete()
    {
        if (onGateAnimationEnd != null)
            onGateAnimationEnd.Invoke();

        gameObject.SetActive(false);
        SceneUIManager.Instance.SetActiveEventSystem(true);
    }
}
