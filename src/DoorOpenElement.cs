/*
 * Opens a door by tweening a pointer panel down to a fixed height over five seconds while every
 * door part slides outward along its own local position. When the tween ends it raises
 * onGateAnimationEnd and hides itself.
 */
using UnityEngine;
using UnityEngine.Events;

public class DoorOpenElement : MonoBehaviour
{
    public GameObject[] doorParts;
    public GameObject pointer;
    public UnityEvent onGateAnimationEnd;

    private RectTransform _pointerRectTransform;
    private RectTransform _sRectTransform;

    [Space(10)]
    public AudioClip audioClip;
    [Range(0, 1)]
    public float volume = 1;

    void Awake()
    {
        _pointerRectTransform = pointer.transform as RectTransform;
    }

    public void OpenDoor()
    {
        iTween.ValueTo(gameObject, iTween.Hash(
        "from", _pointerRectTransform.anchoredPosition.y,
        "to", -120,
        "time", 5,
        "easetype", iTween.EaseType.easeOutCubic,
        "onupdate", "UpdateDoorValue",
        "oncomplete", "OnGateComplete")
        );

        SoundManager.Instance.PlayOnce(audioClip, volume);
    }

    private void UpdateDoorValue(float value)
    {
        Vector2 panelPos = _pointerRectTransform.anchoredPosition;
        panelPos.y = value;

        // This is read before the pointer moves, so it is the step since the last update. For
        // example, y going from -10 to -14 moves a part at local (50, 0) by 4 along x.
        float slideChange = Mathf.Abs(_pointerRectTransform.anchoredPosition.y - value);
        for (int i = 0; i < doorParts.Length; i++)
            doorParts[i].transform.position += doorParts[i].transform.localPosition.normalized * slideChange;

        _pointerRectTransform.anchoredPosition = panelPos;
    }

    private void OnGateComplete()
    {
        if (onGateAnimationEnd != null)
            onGateAnimationEnd.Invoke();

        gameObject.SetActive(false);
    }
}
