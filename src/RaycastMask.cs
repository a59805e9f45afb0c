using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Attach this file to your image, this script will allow you to bypass all transparent pixels
/// </summary>

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(RectTransform))]
public class RaycastMask : MonoBehaviour, ICanvasRaycastFilter
{
    Image _image;
    Sprite _sprite;

    // Use this for initialization
    void Start()
    {
        _image = GetComponent<Image>();
    }

    /// <summary>
    /// Unity calls this for each raycast over the image. Returning false lets the click pass
    /// through, so only pixels with alpha above zero take clicks.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // The sprite is read on every call, so a sprite swapped at runtime is still masked
        // correctly.
        _sprite = _image.sprite;

        RectTransform r = transform as RectTransform;
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, sp, eventCamera, out localPoint);
        // Moves the origin from the pivot to the rect's bottom-left corner. For example, pivot
        // 0.5, width 200 and local x -100 give 0.
        Vector2 point = new Vector2(
            localPoint.x + r.pivot.x * r.rect.width,
            localPoint.y + r.pivot.y * r.rect.height);

        Rect rect = _sprite.textureRect;
        Rect rect2 = r.rect;

        int x = 0;
        int y = 0;

        switch (_image.type)
        {
            case Image.Type.Sliced:
                Vector4 v = _sprite.border;
                if (point.x < v.x)
                {
                    x = Mathf.FloorToInt(rect.x + point.x);
                }
                else if (point.x > rect2.width - v.z)
                {
                    x = Mathf.FloorToInt(rect.x + rect.width - (rect2.width - point.x));
                }
                else
                {
                    // The stretched middle maps in proportion. For example, borders 10/10, a
                    // 200-wide rect, a 60-wide texture rect and point.x 105 give x = rect.x + 10 +
                    // 95/180*40, about rect.x + 31.
                    x = Mathf.FloorToInt(rect.x + v.x + (point.x - v.x) / (rect2.width - v.x - v.z) * (rect.width - v.x - v.z));
                }
                if (point.y < v.y)
                {
                    y = Mathf.FloorToInt(rect.y + point.y);
                }
                else if (point.y > rect2.height - v.w)
                {
                    y = Mathf.FloorToInt(rect.y + rect.height - (rect2.height - point.y));
                }
                else
                {
                    y = Mathf.FloorToInt(rect.y + v.y + (point.y - v.y) / (rect2.height - v.y - v.w) * (rect.height - v.y - v.w));
                }
                break;
            case Image.Type.Simple:
            default:
                // Scales rect space to texture pixels. A 64-pixel sprite on a 128-wide rect maps
                // point.x 64 to rect.x + 32.
                x = Mathf.FloorToInt(rect.x + rect.width * point.x / rect2.width);
                y = Mathf.FloorToInt(rect.y + rect.height * point.y / rect2.height);
                break;
        }

        // GetPixel throws when the texture is not readable. The component then removes itself, so
        // later raycasts are no longer filtered.
        try
        {
            Color color = _sprite.texture.GetPixel(x, y);
            return color.a > 0;
        }
        catch (UnityException)
        {
            Debug.LogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");
            Destroy(this);
            return false;
        }
    }
}
