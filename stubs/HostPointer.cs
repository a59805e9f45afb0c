// Stand-in for the engine's mouse input module: the host's pointer (and typing) queued by a test or
// the example and turned into UI events in the next frame's input phase, before Update. Not the engine.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StandIn
{
    public static partial class Host
    {
        static readonly List<Action> pointerQueue = new List<Action>(), releaseQueue = new List<Action>();
        static Vector2 pointer;
        static GameObject hovered, pressed, dragged;

        public static void MoveTo(Vector2 position) => pointerQueue.Add(() => Move(position, Hit(position)));
        public static void Hover(GameObject target) => pointerQueue.Add(() => Move(Centre(target), target));
        // A click presses in the input phase and releases after LateUpdate, so Update sees the press
        // before the click is handled, as when the engine gets the release in a later frame.
        public static void Click(Vector2 position) => pointerQueue.Add(() => { Down(position, Hit(position)); releaseQueue.Add(() => Up(Hit(position))); });
        // At the object's centre, with the object itself taken as the hit.
        public static void Click(GameObject target) => pointerQueue.Add(() => { Down(Centre(target), target); releaseQueue.Add(() => Up(target)); });
        // Press on from, begin drag there, move to `to` and drag, then release: drop on what lies under it.
        public static void Drag(GameObject from, Vector2 to) => pointerQueue.Add(() =>
        {
            Down(Centre(from), from);
            bool dragging = dragged != null;
            if (dragging)
            {
                ExecuteEvents.Execute(dragged, Data(), ExecuteEvents.beginDragHandler);
                if (pressed != dragged) { ExecuteEvents.Execute(pressed, Data(), ExecuteEvents.pointerUpHandler); pressed = null; }
            }
            var hit = Hit(to);
            Move(to, hit);
            if (dragging) ExecuteEvents.Execute(dragged, Data(), ExecuteEvents.dragHandler);
            Up(hit, dragging);
        });
        // Types text into the focused InputField and presses Enter (onEndEdit).
        public static void Type(string text) => pointerQueue.Add(() =>
        {
            var f = InputField.focused;
            if (EventSystem.current != null && f != null && f.gameObject.activeInHierarchy) f.Type(text);
        });

        static partial void ProcessPointer()
        {
            var actions = pointerQueue.ToArray();
            pointerQueue.Clear();
            foreach (var a in actions) a();
        }

        static partial void ReleasePointer()
        {
            var actions = releaseQueue.ToArray();
            releaseQueue.Clear();
            foreach (var a in actions) a();
        }

        static partial void ResetPointer()
        {
            pointerQueue.Clear();
            releaseQueue.Clear();
            pointer = Vector2.zero;
            hovered = pressed = dragged = null;
            EventSystem.active.Clear();
            InputField.focused = null;
            Graphic.defaultMaterial = null;
        }

        static PointerEventData Data() => new PointerEventData(EventSystem.current) { position = pointer };

        static Vector2 Centre(GameObject target)
        {
            var r = ((RectTransform)target.transform).rect;
            return target.transform.TransformPoint(r.x + r.width / 2, r.y + r.height / 2, 0);
        }

        static GameObject Hit(Vector2 position)
        {
            var es = EventSystem.current;
            if (es == null) return null;
            var results = new List<RaycastResult>();
            es.RaycastAll(new PointerEventData(es) { position = position }, results);
            return results.Count > 0 ? results[0].gameObject : null;
        }

        static List<GameObject> Chain(GameObject g)
        {
            var chain = new List<GameObject>();
            if (g != null) for (var t = g.transform; t != null; t = t.parent) chain.Add(t.gameObject);
            return chain;
        }

        // Exit for the old hovered object and its parents, enter for the new one and its parents,
        // each up to the parent they share.
        static void Move(Vector2 position, GameObject hit)
        {
            pointer = position;
            Input.mousePosition = position;
            if (EventSystem.current == null || hit == hovered) return;
            List<GameObject> from = Chain(hovered), to = Chain(hit);
            hovered = hit;
            foreach (var g in from) if (!to.Contains(g)) ExecuteEvents.Execute(g, Data(), ExecuteEvents.pointerExitHandler);
            foreach (var g in to) if (!from.Contains(g)) ExecuteEvents.Execute(g, Data(), ExecuteEvents.pointerEnterHandler);
        }

        static void Down(Vector2 position, GameObject hit)
        {
            Move(position, hit);
            Input.mouseDown = true;
            pressed = dragged = null;
            if (EventSystem.current == null) return;
            pressed = ExecuteEvents.ExecuteHierarchy(hit, Data(), ExecuteEvents.pointerDownHandler)
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            dragged = ExecuteEvents.GetEventHandler<IDragHandler>(hit);
        }

        // Pointer up and click go to the pressed object (the click only when the release is over
        // it); after a drag, drop goes to what lies under the pointer, then end drag.
        static void Up(GameObject hit, bool dragging = false)
        {
            if (EventSystem.current != null)
            {
                ExecuteEvents.Execute(pressed, Data(), ExecuteEvents.pointerUpHandler);
                if (pressed != null && ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit) == pressed)
                    ExecuteEvents.Execute(pressed, Data(), ExecuteEvents.pointerClickHandler);
                else if (dragging) ExecuteEvents.ExecuteHierarchy(hit, Data(), ExecuteEvents.dropHandler);
                if (dragging) ExecuteEvents.Execute(dragged, Data(), ExecuteEvents.endDragHandler);
            }
            pressed = dragged = null;
        }
    }
}
