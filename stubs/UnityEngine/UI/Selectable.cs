// Stand-in for Unity's UnityEngine.UI controls (Button, Toggle, Slider, InputField, ScrollRect): state and events, no drawing.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        float m_Value;

        public float minValue { get; set; }

        public float maxValue { get; set; } = 1;

        public float value
        {
            get => m_Value;
            set => m_Value = Mathf.Clamp(value, minValue, maxValue);
        }
    }

    public class InputField : Selectable
    {
        Graphic m_Placeholder;

        public string text { get; set; } = "";

        /// <summary>
        /// Taken from a child named Placeholder, created if missing; Unity uses an assigned field,
        /// null when unset.
        /// </summary>
        public Graphic placeholder => m_Placeholder ? m_Placeholder : m_Placeholder = transform.Find("Placeholder").GetComponent<Text>();
    }

    public class ScrollRect : MonoBehaviour
    {
        RectTransform m_Content;

        public RectTransform content => m_Content ? m_Content : m_Content = (RectTransform)transform.Find("Viewport/Content");
    }
}
