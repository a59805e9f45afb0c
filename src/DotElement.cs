/*
 * Holds one puzzle dot's on/off flag and sets its UI Image colour; Awake caches the Image and
 * RectTransform that other scripts read.
 */
using UnityEngine;

public class DotElement : MonoBehaviour
{
    public bool isOn;
    public RectTransform _rectTransform;
    UnityEngine.UI.Image image;


    void Awake()
    {
        image = GetComponent<UnityEngine.UI.Image>();
        _rectTransform = transform as RectTransform;
    }

    public void SetColor(Color color)
    {
        image.color = color;
    }
}
