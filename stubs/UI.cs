// Stand-in for Unity's UI, events and event system: the widgets' state and callbacks, no drawing.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public RectTransform rectTransform { get; } = new RectTransform();
    }

    public class Text : Graphic
    {
        public string text;
        public Font font = new Font();
        public TextGenerator cachedTextGenerator { get; } = new TextGenerator();
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }
        public Type type;
        public float fillAmount = 1;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        bool on;
        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();
        public bool isOn
        {
            get => on;
            set { if (on != value) { on = value; onValueChanged.Invoke(value); } }
        }
    }

    public class Slider : Selectable
    {
        float current;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();
        public float value
        {
            get => current;
            // Clamps to 0 to 1 with no minValue or maxValue, unlike Unity's Slider, whose range
            // can be set.
            set { value = Mathf.Clamp01(value); if (current != value) { current = value; onValueChanged.Invoke(value); } }
        }
    }

    public class InputField : Selectable
    {
        public string text;
        public UnityEvent<string> onEndEdit { get; } = new UnityEvent<string>();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// Never set, so always null here, unlike Unity, which gives the currently active event
        /// system.
        /// </summary>
        public static EventSystem current { get; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public static class ExecuteEvents
    {
        public static readonly string submitHandler = "OnSubmit";

        /// <summary>Submits to the Button or Toggle on an active object: false when there is none.</summary>
        public static bool Execute(GameObject target, BaseEventData eventData, string handler)
        {
            // The handler name and event data are ignored, whereas Unity dispatches to whichever
            // handler interface is named.
            if (!target || !target.activeInHierarchy) return false;
            Button button = target.GetComponent<Button>();
            Toggle toggle = target.GetComponent<Toggle>();
            if (button && button.interactable) button.onClick.Invoke();
            if (toggle && toggle.interactable) toggle.isOn = !toggle.isOn;
            return button || toggle;
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}
