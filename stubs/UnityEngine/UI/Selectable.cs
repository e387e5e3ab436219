// Stand-in for Unity's UnityEngine.UI controls (Button, Toggle, Slider, InputField, ScrollRect): state and events, no drawing.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        bool m_IsOn;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        float m_Value;

        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float minValue { get; set; }

        public float maxValue { get; set; } = 1;

        public float value
        {
            get => m_Value;
            set
            {
                var v = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        Graphic m_Placeholder;

        public string text { get; set; } = "";

        public Graphic placeholder => m_Placeholder ? m_Placeholder : m_Placeholder = transform.Find("Placeholder").GetComponent<Text>();
    }

    public class ScrollRect : MonoBehaviour
    {
        RectTransform m_Content;

        public RectTransform content => m_Content ? m_Content : m_Content = (RectTransform)transform.Find("Viewport/Content");
    }
}
