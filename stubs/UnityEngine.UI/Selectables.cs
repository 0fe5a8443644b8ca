// Stand-in for UnityEngine.UI (Unity UI) controls: Selectable, Button, Toggle, ToggleGroup, InputField, Slider, ScrollRect. Real state and events, no input or drawing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public Transition transition = Transition.ColorTint;
        public bool interactable = true;
        Graphic target;
        // Unset, it is the object's own Image, as the editor sets a new control up.
        public Graphic targetGraphic { get => target ? target : (target = GetComponent<Image>()); set => target = value; }
        public Image image { get => targetGraphic as Image; set => target = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool on;
        // Serialized as in Unity, so that a clone keeps its group; typed Object so that a placeholder's is left empty.
        [SerializeField] Object m_Group;
        ToggleGroup grp => m_Group as ToggleGroup;

        public ToggleGroup group
        {
            get => grp;
            set { if (grp) grp.toggles.Remove(this); m_Group = value; if (isActiveAndEnabled) OnEnable(); }
        }

        void OnEnable()
        {
            if (!grp) return;
            if (!grp.toggles.Contains(this)) grp.toggles.Add(this);
            if (on) grp.NotifyToggleOn(this);
        }

        void OnDisable() { if (grp) grp.toggles.Remove(this); }

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                // In an active group a toggle that comes on switches the others off first (their off
                // callbacks run before its on), and the last one on stays on unless allowSwitchOff.
                if (grp && grp.isActiveAndEnabled && isActiveAndEnabled && (on || !grp.allowSwitchOff && !grp.AnyTogglesOn()))
                {
                    on = true;
                    grp.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(on);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        internal readonly List<Toggle> toggles = new List<Toggle>();
        public void NotifyToggleOn(Toggle t) { foreach (var o in toggles.ToArray()) if (o != t) o.isOn = false; }
        public bool AnyTogglesOn() { return toggles.Exists(t => t.isOn); }
    }

    public class InputField : Selectable
    {
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public LineType lineType;
        public TouchScreenKeyboardType keyboardType;
        [SerializeField] string txt = "";

        public string text
        {
            get => txt;
            set { value ??= ""; if (txt == value) return; txt = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        public RectTransform fillRect;
        [SerializeField] float v;
        public float value { get => v; set => v = Mathf.Clamp01(value); }
    }

    public class ScrollRect : UIBehaviour
    {
        public float horizontalNormalizedPosition, verticalNormalizedPosition = 1;
    }
}
