/*
 * Static Unity UI geometry helpers. Containment tests map world points into a container
 * RectTransform's local space and check them against its rect, and a pointer raycast returns the
 * topmost UI object under the mouse. AdjustLine sizes, centers and rotates a RectTransform between
 * two points using Angle360, while NextAngle unwraps an angle toward a target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class UtilityTools
{
    public static bool RectTransformContainsPoint (RectTransform container, Vector2 point)
    {
        // The point is a world position; z is dropped when the result is stored as Vector2.
        Vector2 containerPoint = container.InverseTransformPoint (point);
        if (!container.rect.Contains (containerPoint))
            return false;
        return true;
    }

    public static bool RectTransformContainsRectTransform (RectTransform container, RectTransform target)
    {
        // Only the target's min and max corners are tested, each mapped through world space into
        // the container.
        Vector2 targetPoint = target.TransformPoint (target.rect.min);
        targetPoint = container.InverseTransformPoint (targetPoint);
        if (!container.rect.Contains (targetPoint))
            return false;
        targetPoint = target.TransformPoint (target.rect.max);
        targetPoint = container.InverseTransformPoint (targetPoint);
        if (!container.rect.Contains (targetPoint))
            return false;
        return true;
    }

    public static bool RectTransformContainsWorldRect (RectTransform container, Vector2 minPoint, Vector2 maxPoint)
    {
        minPoint = container.InverseTransformPoint (minPoint);
        if (!container.rect.Contains (minPoint))
            return false;
        maxPoint = container.InverseTransformPoint (maxPoint);
        if (!container.rect.Contains (maxPoint))
            return false;
        return true;
    }

    public static GameObject GetClickedGameObject ()
    {
        PointerEventData pointerData = new PointerEventData (EventSystem.current);
        pointerData.position = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult> ();
        // RaycastAll sorts hits frontmost first, so index 0 is the topmost object; no hits gives
        // null.
        EventSystem.current.RaycastAll (pointerData, results);
        if (results.Count > 0)
            return results [0].gameObject;
        return null;
    }

    /// <summary>
    /// t = tNumerator/denominator on p1–p2 and u = uNumerator/denominator on p3–p4 must both lie in
    /// [0,1], checked by sign without dividing. Touching endpoints count and parallel segments fail.
    /// Example: (0,0)-(2,0) against (1,-1)-(1,1) gives denominator 4, tNumerator 2, uNumerator 2,
    /// so t = u = 0.5.
    /// </summary>
    public static bool FasterLineSegmentIntersection (Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
    {
        Vector2 v1 = p2 - p1;
        // v2 is reversed, from p4 to p3, which sets the signs in both numerators.
        Vector2 v2 = p3 - p4;
        Vector2 v3 = p1 - p3;
        float tNumerator = v2.y * v3.x - v2.x * v3.y;
        float denominator = v1.y * v2.x - v1.x * v2.y;
        float uNumerator = v1.x * v3.y - v1.y * v3.x;
        bool result = true;
        // Parallel, collinear or zero-length segments give a zero denominator and count as not
        // intersecting.
        if (denominator == 0f)
            result = false;
        else
        {
            if (denominator > 0f)
            {
                if (tNumerator < 0f || tNumerator > denominator)
                    result = false;
            }
            else
            {
                // A negative denominator flips the range, so the numerator must lie in
                // [denominator, 0].
                if (tNumerator > 0f || tNumerator < denominator)
                    result = false;
            }
            if (result && denominator > 0f)
            {
                if (uNumerator < 0f || uNumerator > denominator)
                    result = false;
            }
            else
            {
                if (uNumerator > 0f || uNumerator < denominator)
                    result = false;
            }
        }
        return result;
    }

    public static void AdjustLine (Vector2 p1, Vector2 p2, RectTransform lineRect)
    {
        Vector2 size = lineRect.sizeDelta;
        // Width becomes the segment length and localPosition the midpoint, so p1 and p2 are
        // parent-local points.
        size.x = (p2 - p1).magnitude;
        lineRect.sizeDelta = size;
        lineRect.localPosition = (p2 + p1) / 2f;
        Vector2 diff = p2 - p1;
        // Measured from +x with a back normal, counterclockwise is positive: diff (0,1) gives 90
        // and (0,-1) gives 270.
        float angle = Angle360 (new Vector3 (diff.x, diff.y, 0), Vector3.right, Vector3.back);
        Vector3 newRotation = lineRect.localEulerAngles;
        newRotation.z = angle;
        lineRect.localEulerAngles = newRotation;
    }

    public static float Angle360 (Vector3 v1, Vector3 v2, Vector3 normal)
    {
        float angle = Vector3.Angle (v1, v2);
        float sign = Mathf.Sign (Vector3.Dot (normal, Vector3.Cross (v1, v2)));
        float signed_angle = angle * sign;
        // Vector3.Angle yields 0 to 180; signing and wrapping give [0,360), e.g. -90 becomes 270.
        return (signed_angle + 360) % 360;
    }

    public static float NextAngle (float currentAngle, float desiredAngle)
    {
        // DeltaAngle takes the shortest signed turn, so current 350 and desired 10 give 370, not
        // 10.
        return currentAngle + Mathf.DeltaAngle (currentAngle, desiredAngle);
    }
}
