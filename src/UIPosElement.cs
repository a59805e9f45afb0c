/*
 * Each frame, places this object at uiPosTransform's world position, converted into its parent's
 * local space.
 */
using UnityEngine;

public class UIPosElement : MonoBehaviour
{
    public Transform uiPosTransform;

    private void Update()
    {
        // Needs a parent; the conversion goes through transform.parent.
        transform.localPosition = transform.parent.InverseTransformPoint(uiPosTransform.position);
    }
}
