// Stand-in for the engine's UnityEngine.EventSystems: the event system, UI raycast, event data,
// handler interfaces and ExecuteEvents. The host's pointer (HostPointer.cs) drives it. Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        internal static readonly List<EventSystem> active = new List<EventSystem>();
        public static EventSystem current { get { active.RemoveAll(e => e == null); return active.FirstOrDefault(); } }

        void OnEnable() => active.Add(this);
        void OnDisable() => active.Remove(this);

        // Every active raycast-target Graphic whose rect holds the point, frontmost (latest in the
        // hierarchy) first. As in the engine, CanvasGroups and raycast filters on the Graphic's
        // object and on its parents are asked.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var p = eventData.position;
            // The hit order comes from hierarchy position alone, unlike the engine, which gathers
            // hits through its raycasters and sorts them by sorting layer, order and graphic
            // depth.
            foreach (var g in Host.HierarchyOrder().Reverse())
            {
                if (!g.activeInHierarchy || !g.components.OfType<UI.Graphic>().Any(x => x.raycastTarget)) continue;
                var rt = (RectTransform)g.transform;
                if (rt.rect.Contains(rt.InverseTransformPoint(p)) && Passes(g, p))
                    raycastResults.Add(new RaycastResult { gameObject = g });
            }
        }

        static bool Passes(GameObject g, Vector2 p)
        {
            for (var t = g.transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components.ToArray())
                {
                    // CanvasGroup here has no ignoreParentGroups, so every group up to the root is
                    // asked, unlike the engine, where a group with that flag set hides the groups
                    // above it.
                    if (c is CanvasGroup cg && !cg.blocksRaycasts) return false;
                    if (c is ICanvasRaycastFilter f && !c.destroyed && !f.IsRaycastLocationValid(p, null)) return false;
                }
            return true;
        }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system passed in is dropped and not kept, unlike the engine's BaseEventData,
        /// which keeps it for its currentInputModule and selectedObject.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    /// <summary>
    /// Only the hit object is kept, whereas the engine's RaycastResult also carries distance,
    /// depth, module and world position.
    /// </summary>
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        static PointerEventData P(BaseEventData d) => (PointerEventData)d;
        public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter(P(d));
        public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit(P(d));
        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown(P(d));
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp(P(d));
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick(P(d));
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag(P(d));
        public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag(P(d));
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag(P(d));
        public static readonly EventFunction<IDropHandler> dropHandler = (h, d) => h.OnDrop(P(d));
        public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);

        // Calls the handlers on this object only (none when it is inactive); an exception is logged.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in target.components.ToArray())
                if (c is T h && !c.destroyed)
                {
                    any = true;
                    try { functor(h, eventData); } catch (Exception e) { Debug.LogException(e); }
                }
            return any;
        }

        // The first object, from root up through its parents, with an active handler of T.
        internal static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null) return null;
            for (var t = root.transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.components.Any(c => c is T && !c.destroyed)) return t.gameObject;
            return null;
        }

        internal static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var target = GetEventHandler<T>(root);
            Execute(target, eventData, functor);
            return target;
        }
    }
}
