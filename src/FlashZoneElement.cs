/*
 * Each frame slides a second texture on the Image's material to follow the mouse.
 */
using UnityEngine;

public class FlashZoneElement : MonoBehaviour
{
    Material _material;
    public float xSpan = 3.77f;
    public float ySpan = 2.26f;

    Vector2 origin = new Vector2(0.5f, 0.5f);
    Vector2 pos = Vector2.zero;

    private void Awake()
    {
        _material = GetComponent<UnityEngine.UI.Image>().material;
    }

    private void Update()
    {
        // The cursor's screen fraction is scaled by the spans and shifted by origin; with the
        // defaults, the screen centre gives an x offset of 0.5 - 3.77/2 ≈ -1.385, and the left
        // edge gives 0.5.
        pos.x = -1f * xSpan * Input.mousePosition.x / Screen.width;
        pos.y = -1f * ySpan * Input.mousePosition.y / Screen.height;
        pos += origin ;
        _material.SetTextureOffset("_MainTex2",  pos);
    }
}
