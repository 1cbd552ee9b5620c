// Stand-in for Unity's UI components (engine stand-in; not Unity's source).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Something drawn on a canvas, with a colour.
    /// </summary>
    public class Graphic : Behaviour
    {
        /// <summary>
        /// Its colour.
        /// </summary>
        public Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// A text on a canvas.
    /// </summary>
    public class Text : Graphic
    {
        /// <summary>
        /// The text shown.
        /// </summary>
        public string text { get; set; } = string.Empty;
    }

    /// <summary>
    /// An image on a canvas.
    /// </summary>
    public class Image : Graphic
    {
    }

    /// <summary>
    /// A control that can be made non-interactable.
    /// </summary>
    public class Selectable : Behaviour
    {
        /// <summary>
        /// Whether it takes input.
        /// </summary>
        public bool interactable { get; set; } = true;
    }

    /// <summary>
    /// A button.
    /// </summary>
    public class Button : Selectable
    {
        /// <summary>
        /// The button's click event.
        /// </summary>
        public class ButtonClickedEvent : UnityEvent
        {
        }

        /// <summary>
        /// Called on a click.
        /// </summary>
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    /// <summary>
    /// A slider between a minimum and a maximum.
    /// </summary>
    public class Slider : Selectable
    {
        private float valueField;

        /// <summary>
        /// The slider's change event.
        /// </summary>
        public class SliderEvent : UnityEvent<float>
        {
        }

        /// <summary>
        /// Smallest value.
        /// </summary>
        public float minValue { get; set; }

        /// <summary>
        /// Largest value.
        /// </summary>
        public float maxValue { get; set; } = 1f;

        /// <summary>
        /// Whether the value is rounded to whole numbers.
        /// </summary>
        public bool wholeNumbers { get; set; }

        /// <summary>
        /// Called when the value changes.
        /// </summary>
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>
        /// The value, clamped to the range.
        /// </summary>
        public float value
        {
            get { return valueField; }
            set
            {
                var clamped = Mathf.Clamp(wholeNumbers ? Mathf.RoundToInt(value) : value, minValue, maxValue);
                if (clamped != valueField)
                {
                    valueField = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }
}
