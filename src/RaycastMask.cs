/*
 * Filters UI raycasts on an Image so a hit counts only where the sprite's pixel alpha is above
 * zero. Each test converts the screen point to rect-local coordinates measured from the
 * bottom-left corner. It then maps that point to a texel inside the sprite's texture rect, using
 * nine-slice mapping for Sliced images and proportional scaling for all other types. If the
 * texture can't be read, it logs an error, removes this component and rejects the hit.
 */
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
        // The Image is cached once, but its sprite is re-read on every test so sprite swaps are
        // picked up.
        _image = GetComponent<Image>();
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        _sprite = _image.sprite;

        RectTransform r = transform as RectTransform;
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(r, sp, eventCamera, out localPoint);
        // Adding pivot times size moves the origin from the pivot to the corner; with width 200
        // and pivot 0.5, local x -100 becomes 0.
        Vector2 point = new Vector2(
            localPoint.x + r.pivot.x * r.rect.width,
            localPoint.y + r.pivot.y * r.rect.height);

        Rect rect = _sprite.textureRect;
        Rect maskRect = r.rect;

        int x = 0;
        int y = 0;

        switch (_image.type)
        {
            case Image.Type.Sliced:
                Vector4 border = _sprite.border;
                // Points inside the left border map one-to-one onto the texture's border pixels.
                if (point.x < border.x)
                {
                    x = Mathf.FloorToInt(rect.x + point.x);
                }
                else if (point.x > maskRect.width - border.z)
                {
                    // The right border is measured back from the right edge, so it also stays
                    // unscaled.
                    x = Mathf.FloorToInt(rect.x + rect.width - (maskRect.width - point.x));
                }
                else
                {
                    // The middle is stretched: with rect width 300, borders 10 and texture width
                    // 100, point x 150 gives 10 + 140/280*80 = 50, plus rect.x.
                    x = Mathf.FloorToInt(rect.x + border.x + (point.x - border.x) / (maskRect.width - border.x - border.z) * (rect.width - border.x - border.z));
                }
                if (point.y < border.y)
                {
                    y = Mathf.FloorToInt(rect.y + point.y);
                }
                else if (point.y > maskRect.height - border.w)
                {
                    y = Mathf.FloorToInt(rect.y + rect.height - (maskRect.height - point.y));
                }
                else
                {
                    y = Mathf.FloorToInt(rect.y + border.y + (point.y - border.y) / (maskRect.height - border.y - border.w) * (rect.height - border.y - border.w));
                }
                break;
            case Image.Type.Simple:
            default:
                // With texture width 64 and rect width 128, point x 64 maps to 32 plus rect.x.
                x = Mathf.FloorToInt(rect.x + rect.width * point.x / maskRect.width);
                y = Mathf.FloorToInt(rect.y + rect.height * point.y / maskRect.height);
                break;
        }

        try
        {
            // GetPixel throws when the texture isn't readable, which sends control to the catch.
            return _sprite.texture.GetPixel(x, y).a > 0;
        }
        catch (UnityException)
        {
            Debug.LogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");
            // Once the filter is gone, later raycasts accept the whole rect.
            Destroy(this);
            return false;
        }
    }
}
