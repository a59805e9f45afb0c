// Stand-in for the engine's Transform, RectTransform and RectTransformUtility: a parent/child tree with
// full 3D position, rotation and scale (System.Numerics matrices). UI world units are screen pixels.
using System.Collections.Generic;
using System.Linq;
using StandIn;
using SN = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTr;
        Vector3 localPos, scale = Vector3.one;
        Quaternion localRot = Quaternion.identity;
        Vector3? eulerHint;

        public Transform parent { get => parentTr; set => SetParent(value); }
        public Transform root => parentTr == null ? this : parentTr.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
                if ((t = t?.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation; Vector3 lossy = LossyScale;
            bool was = gameObject.activeInHierarchy;
            if (parentTr != null) parentTr.children.Remove(this); else Host.roots.Remove(gameObject);
            parentTr = p;
            if (p != null) p.children.Add(this); else if (!gameObject.isAsset) Host.roots.Add(gameObject);
            if (worldPositionStays)
            {
                Vector3 ps = p == null ? Vector3.one : p.LossyScale;
                localScale = new Vector3(lossy.x / ps.x, lossy.y / ps.y, lossy.z / ps.z);
                rotation = rot;
                position = pos;
            }
            bool now = gameObject.activeInHierarchy;
            if (was != now && !Host.building) { if (now) Host.Activate(gameObject); else Host.Deactivate(gameObject); }
        }

        public void SetAsFirstSibling()
        {
            if (parentTr != null) { parentTr.children.Remove(this); parentTr.children.Insert(0, this); }
            else { Host.roots.Remove(gameObject); Host.roots.Insert(0, gameObject); }
        }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set { localRot = value; eulerHint = null; } }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 localEulerAngles
        {
            get => eulerHint ?? localRot.eulerAngles;
            set
            {
                localRot = Quaternion.Euler(value);
                eulerHint = new Vector3(Quaternion.Wrap(value.x), Quaternion.Wrap(value.y), Quaternion.Wrap(value.z));
            }
        }
        public Vector3 position
        {
            get => parentTr == null ? localPos : parentTr.TransformPoint(localPos);
            set => localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTr == null ? localRot : parentTr.rotation * localRot;
            set => localRotation = parentTr == null ? value : Quaternion.From(SN.Quaternion.Inverse(parentTr.rotation.Num)) * value;
        }
        public Vector3 eulerAngles
        {
            get => parentTr == null ? localEulerAngles : rotation.eulerAngles;
            set { if (parentTr == null) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
        }
        Vector3 LossyScale
        {
            get
            {
                var ps = parentTr == null ? Vector3.one : parentTr.LossyScale;
                return new Vector3(ps.x * scale.x, ps.y * scale.y, ps.z * scale.z);
            }
        }

        SN.Matrix4x4 World
        {
            get
            {
                var m = SN.Matrix4x4.CreateScale(scale.Num) * SN.Matrix4x4.CreateFromQuaternion(localRot.Num) * SN.Matrix4x4.CreateTranslation(localPos.Num);
                return parentTr == null ? m : m * parentTr.World;
            }
        }
        public Vector3 TransformPoint(Vector3 p) => Vector3.From(SN.Vector3.Transform(p.Num, World));
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p) =>
            SN.Matrix4x4.Invert(World, out var inv) ? Vector3.From(SN.Vector3.Transform(p.Num, inv)) : Vector3.zero;
        public void Translate(Vector3 v) => position += rotation * v;

        internal virtual void CopyFrom(Transform o)
        {
            localPos = o.localPos; localRot = o.localRot; eulerHint = o.eulerHint; scale = o.scale;
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 size = new Vector2(100, 100), piv = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// With no anchors in this stub, anchoredPosition is just localPosition's x and y and
        /// sizeDelta is the full size; in Unity both are measured against the anchors and equal
        /// these only when the anchors meet at one point lying on the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector2 sizeDelta { get => size; set => size = value; }
        public Vector2 pivot { get => piv; set => piv = value; }
        public Rect rect => new Rect(-piv.x * size.x, -piv.y * size.y, size.x, size.y);
        public Vector2 offsetMin
        {
            get => anchoredPosition - new Vector2(size.x * piv.x, size.y * piv.y);
            set { var max = offsetMax; size = max - value; anchoredPosition = value + new Vector2(size.x * piv.x, size.y * piv.y); }
        }
        public Vector2 offsetMax
        {
            get => offsetMin + size;
            set { var min = offsetMin; size = value - min; anchoredPosition = min + new Vector2(size.x * piv.x, size.y * piv.y); }
        }

        internal override void CopyFrom(Transform o)
        {
            base.CopyFrom(o);
            if (o is RectTransform r) { size = r.size; piv = r.piv; }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The camera is ignored and the result is always true; Unity projects through the camera
        /// (none for an overlay canvas) and returns false when the ray misses the rectangle's
        /// plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
