// Stand-in for the engine's UI add-on (UnityEngine.UI controls, CanvasGroup, UIBehaviour,
// ICanvasRaycastFilter): state and events only, nothing is drawn. Not the engine.
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    // alpha, interactable and blocksRaycasts apply to the object and all its children.
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        internal static Material defaultMaterial;
        Material mat;
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public Material material { get => mat != null ? mat : defaultMaterial ?? (defaultMaterial = new Material()); set => mat = value; }
        public Material materialForRendering => material;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced }
        float fill = 1;
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        public int fillOrigin { get; set; }
    }

    public class Text : Graphic { public string text { get; set; } = ""; }

    public class RawImage : Graphic { public Texture texture { get; set; } }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        // Off when unticked or under a CanvasGroup that is not interactable.
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<CanvasGroup>().Any(g => !g.interactable)) return false;
            return true;
        }

        public void Select()
        {
            var es = EventSystem.current;
            // Nothing records the selection or deselects the previous object, as the engine's
            // SetSelectedGameObject does.
            if (es != null) ExecuteEvents.Execute(gameObject, new BaseEventData(es), ExecuteEvents.selectHandler);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (gameObject.activeInHierarchy && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        ToggleGroup toggleGroup;
        bool on;

        public ToggleGroup group
        {
            get => toggleGroup;
            set { toggleGroup = value; if (value != null && on && gameObject.activeInHierarchy) value.NotifyOn(this); }
        }

        // onValueChanged fires only on a change; in a group, turning one on turns the others off,
        // and the last one on stays on (as with the engine's default, no switching off).
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (toggleGroup != null && gameObject.activeInHierarchy && (on || !toggleGroup.AnyOn()))
                {
                    on = true;
                    toggleGroup.NotifyOn(this);
                }
                onValueChanged.Invoke(on);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (gameObject.activeInHierarchy && IsInteractable()) isOn = !isOn;
        }
    }

    // Its members are the active toggles whose group is this one.
    public class ToggleGroup : UIBehaviour
    {
        Toggle[] Members() => FindObjectsOfType<Toggle>().Where(t => t.group == this).ToArray();
        internal bool AnyOn() => Members().Any(t => t.isOn);
        internal void NotifyOn(Toggle toggle) { foreach (var t in Members()) if (t != toggle) t.isOn = false; }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float v;
        public float value
        {
            get => v;
            // The range is fixed at 0 to 1, whereas the engine clamps to minValue and maxValue,
            // which default to these.
            set { value = Mathf.Clamp01(value); if (v == value) return; v = value; onValueChanged.Invoke(v); }
        }
    }

    // Selected or clicked, it takes the keyboard (Host.Type); the typed text ends the edit.
    public class InputField : Selectable, IPointerClickHandler, ISelectHandler
    {
        internal static InputField focused;
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        string t = "";
        int caret;
        public string text { get => t; set => t = value ?? ""; }
        public int selectionFocusPosition { get => caret; set => caret = Mathf.Clamp(value, 0, t.Length); }

        public void ActivateInputField() { if (gameObject.activeInHierarchy && IsInteractable()) focused = this; }
        /// <summary>
        /// Shift is ignored and only the caret moves; without shift the engine moves the selection
        /// anchor too.
        /// </summary>
        public void MoveTextEnd(bool shift) => caret = t.Length;
        public void OnSelect(BaseEventData eventData) => ActivateInputField();
        public void OnPointerClick(PointerEventData eventData) { Select(); ActivateInputField(); }

        internal void Type(string typed)
        {
            text += typed;
            caret = t.Length;
            focused = null;
            onEndEdit.Invoke(t);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        float h;
        public RectTransform content;
        /// <summary>
        /// The value is only stored: unlike the engine, the content neither sets it nor follows it.
        /// </summary>
        public float horizontalNormalizedPosition { get => h; set => h = Mathf.Clamp01(value); }
    }

    public class AspectRatioFitter : UIBehaviour { public float aspectRatio { get; set; } = 1; }
}
