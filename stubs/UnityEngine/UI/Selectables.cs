// Stand-in for the Unity engine: UnityEngine.UI controls (Selectable, Button, Toggle, Slider, InputField, ScrollRect).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    // Host.Click invokes onClick of an interactable, enabled button.
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool isOnValue;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        // Setting a new value tells onValueChanged, as in Unity.
        public bool isOn
        {
            get { return isOnValue; }
            set
            {
                if (isOnValue != value)
                {
                    isOnValue = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float sliderValue;

        /// <summary>
        /// Changing minValue or maxValue here leaves the current value as it is, unlike Unity's
        /// Slider, which clamps the value again to the new range and reports any change to
        /// onValueChanged.
        /// </summary>
        public float minValue { get; set; }

        public float maxValue { get; set; } = 1f;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        // Kept within minValue..maxValue; a change tells onValueChanged, as in Unity.
        public float value
        {
            get { return sliderValue; }
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (sliderValue != clamped)
                {
                    sliderValue = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }

        public float horizontalNormalizedPosition { get; set; }
    }
}
