// Stand-in for UnityEngine.UI.Button/Toggle/Slider: onClick, isOn and value with their change events; click, submit and slider moves.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            Press();
        }

        /// <summary>
        /// Unity's OnSubmit also shows the pressed transition for a moment, but here only onClick
        /// runs.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        bool m_isOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        /// <summary>
        /// This is never updated here, while Unity's Toggle fades this graphic in or out as isOn
        /// changes.
        /// </summary>
        public Graphic graphic { get; set; }

        public bool isOn { get { return m_isOn; } set { Set(value); } }

        void Set(bool value)
        {
            if (m_isOn == value) return;
            m_isOn = value;
            onValueChanged.Invoke(m_isOn);
        }

        void InternalToggle()
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData) { InternalToggle(); }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        float m_value, m_min, m_max = 1f;
        bool m_wholeNumbers;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get { return m_min; } set { m_min = value; Set(m_value); } }
        public float maxValue { get { return m_max; } set { m_max = value; Set(m_value); } }
        public bool wholeNumbers { get { return m_wholeNumbers; } set { m_wholeNumbers = value; Set(m_value); } }
        public float value { get { return m_wholeNumbers ? Mathf.Round(m_value) : m_value; } set { Set(value); } }
        public float normalizedValue
        {
            get { return Mathf.Approximately(m_min, m_max) ? 0f : Mathf.InverseLerp(m_min, m_max, value); }
            set { this.value = Mathf.Lerp(m_min, m_max, value); }
        }

        // A horizontal slider, left to right: left and right moves change its value by a step (a tenth of its range,
        // or 1 in whole numbers) unless a neighbour is set that way; automatic navigation has none sideways.
        float stepSize { get { return m_wholeNumbers ? 1f : (m_max - m_min) * 0.1f; } }

        public override void OnMove(AxisEventData eventData)
        {
            if (IsActive() && IsInteractable() && eventData.moveDir == MoveDirection.Left && FindSelectableOnLeft() == null)
                Set(value - stepSize);
            else if (IsActive() && IsInteractable() && eventData.moveDir == MoveDirection.Right && FindSelectableOnRight() == null)
                Set(value + stepSize);
            else
                base.OnMove(eventData);
        }

        public override Selectable FindSelectableOnLeft() { return navigation.mode == Navigation.Mode.Automatic ? null : base.FindSelectableOnLeft(); }
        public override Selectable FindSelectableOnRight() { return navigation.mode == Navigation.Mode.Automatic ? null : base.FindSelectableOnRight(); }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, Mathf.Min(m_min, m_max), Mathf.Max(m_min, m_max));
            if (m_wholeNumbers) v = Mathf.Round(v);
            if (m_value == v) return;
            m_value = v;
            onValueChanged.Invoke(v);
        }
    }
}
