/*
 * Fades the attached Image in by tweening its alpha from 0 to 1 over animationTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoorGlowElement : MonoBehaviour
{
    public float animationTime;

    private Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    public void StartAnimation()
    {
        // The fade always starts from 0, so a glow that is already visible first drops to fully
        // transparent.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", animationTime, "easetype", iTween.EaseType.linear,
                                                "onupdate", "UpdateValue"));
    }

    private void UpdateValue(float value)
    {
        var color = image.color;
        color.a = value;
        image.color = color;
    }
}
