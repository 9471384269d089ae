// Stand-ins for UnityEngine.UI.Selectable and the controls the code uses (Button, Toggle, Slider, Scrollbar):
// they keep their values and fire their events when a value changes, as the engine does.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public bool interactable { get; set; } = true;
        public Image image { get; set; }

        public virtual void Select() { EventSystem.current.SetSelectedGameObject(gameObject); }

        internal virtual void SelectionChanged(bool selected) { }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsActive() && interactable && eventData.button == PointerEventData.InputButton.Left)
                Select();
        }
    }

    /// <summary>
    /// Has no click or submit handlers, unlike the engine's Button, so onClick fires only when
    /// Invoke is called on it directly.
    /// </summary>
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        private bool on;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    // Its range is the engine's default, 0 to 1, so the normalized value is the value.
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        private float current;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value
        {
            get { return current; }
            set
            {
                value = Mathf.Clamp01(value);
                if (current == value)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public float normalizedValue { get { return value; } set { this.value = value; } }
    }

    /// <summary>
    /// Keeps only its direction, unlike the engine's Scrollbar, which also has value, size and
    /// onValueChanged.
    /// </summary>
    public class Scrollbar : Selectable
    {
        public enum Direction
        {
            LeftToRight, RightToLeft, BottomToTop, TopToBottom
        }

        public Direction direction { get; set; }
    }
}
