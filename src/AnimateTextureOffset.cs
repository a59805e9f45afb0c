using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offsets shader property of the Image by a defined value.
/// </summary>
[RequireComponent(typeof(Image))]
public class AnimateTextureOffset : MonoBehaviour
{
    public string texName = "_MainTex";

    public Vector2 speed;

    Material material;

    Vector2 offset;

    void Awake()
    {
        // The material is copied first so that scrolling does not change the shared material used
        // by other Images.
        material = Instantiate(GetComponent<Image>().material);
        GetComponent<Image>().material = material;

        // Scrolling starts from the offset the material already has, not from zero.
        offset = material.GetTextureOffset(texName);
    }

    void OnDestroy()
    {
        // The copy made in Awake is this component's own, so it goes with it.
        Destroy(material);
    }
	
	void Update () {
        // The offset grows without bound; speed is in texture units per second.
        offset += speed * Time.deltaTime;
        material.SetTextureOffset(texName, offset);
	}
}
