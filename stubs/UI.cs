// Stand-in for the engine: UI events, widgets, pointer events and text (no layout or rendering).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public GameObject pointerPress { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Button : UIBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>
        /// Invokes onClick on every call, unlike Unity, which reacts only to the left button on an
        /// active, interactable button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            onClick.Invoke();
        }
    }

    public class Slider : UIBehaviour
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float sliderValue;

        /// <summary>
        /// Changing minValue or maxValue here leaves the current value as it is, unlike Unity,
        /// which clamps it again.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public SliderEvent onValueChanged { get; } = new SliderEvent();

        // Clamped to the range; listeners hear only a real change.
        public float value
        {
            get { return sliderValue; }
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == sliderValue)
                    return;
                sliderValue = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }

    public class Text : UIBehaviour
    {
        public string text { get; set; }
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : UIBehaviour
    {
        private Material material;

        public string text { get; set; }
        public float alpha { get; set; } = 1f;

        public Material fontMaterial
        {
            // A blank material is made on the first read, unlike TextMeshPro, which returns an
            // instance copied from the shared material.
            get { return material ?? (material = new Material()); }
            set { material = value; }
        }
    }

    public class TMP_Dropdown : UIBehaviour
    {
        public int value { get; set; }
    }
}
