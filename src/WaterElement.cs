/*
 * Scrolls the image's material texture upward at speed units per second to animate water, and can
 * flip the image's fill origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterElement : MonoBehaviour
{
    private Image image;
    private Material material;

    private float yOffset;
    public float speed = 1;

    void Awake()
    {
        image = GetComponent<Image>();
        material = image.material;
    }
    
    void Update()
    {
        yOffset += Time.deltaTime * speed;
        // Keeps the offset below about 1 by subtracting 1, so 1.02 becomes 0.02.
        if (yOffset > 1)
        {
            yOffset = yOffset - 1;
        }

        material.mainTextureOffset = new Vector2(0, yOffset);
    }

    public void ChangeFillDirection()
    {
        // Toggles between origins 0 and 1.
        if (image.fillOrigin == 0)
        {
            image.fillOrigin = 1;
        }
        else
        {
            image.fillOrigin = 0;
        }
    }
}
