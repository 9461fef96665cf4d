// Stand-in for the Unity engine: UI components (UnityEngine.UI) and pointer events
// (UnityEngine.EventSystems). A scene wires onClick and onValueChanged as the start builds it.
using System;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        [SerializeField] private float m_FillAmount = 1f;
        public Color color = Color.white;

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Math.Clamp(value, 0f, 1f);
        }
    }

    public class Button : MonoBehaviour
    {
        public Action onClick;
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField] private float m_Value;
        public bool interactable = true;
        public Action<float> onValueChanged;

        // Between 0 and 1; a change calls onValueChanged.
        public float value
        {
            get => m_Value;
            set
            {
                // The range is fixed at 0 to 1 in this stub; Unity clamps to the slider's minValue
                // and maxValue instead.
                value = Math.Clamp(value, 0f, 1f);
                if (value != m_Value)
                {
                    m_Value = value;
                    onValueChanged?.Invoke(value);
                }
            }
        }
    }

    public class Toggle : MonoBehaviour
    {
        [SerializeField] private bool m_IsOn = true;
        public Action<bool> onValueChanged;

        // A change calls onValueChanged.
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (value != m_IsOn)
                {
                    m_IsOn = value;
                    onValueChanged?.Invoke(value);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
