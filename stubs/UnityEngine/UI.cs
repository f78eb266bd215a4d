// Stand-in for the Unity engine: the UI components (Text, Image, Button, Slider) and UnityEvent.
// Nothing is drawn; the host reads the texts and presses the buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (Action a in listeners.ToArray())
            {
                a();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<Action<T0>> listeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg)
        {
            foreach (Action<T0> a in listeners.ToArray())
            {
                a(arg);
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [NonSerialized]
        private ButtonClickedEvent onClickField = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return onClickField; }
        }

        // A click reaches the listeners only while the button is active, enabled and interactable.
        public bool Press()
        {
            if (!interactable || !isActiveAndEnabled)
            {
                return false;
            }
            onClick.Invoke();
            return true;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;

        [SerializeField]
        private float valueField;

        [NonSerialized]
        private SliderEvent onValueChangedField = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return onValueChangedField; }
        }

        // Setting the value clamps it to the range and calls the listeners when it changes.
        public float value
        {
            get { return valueField; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers)
                {
                    v = Mathf.Round(v);
                }
                if (v == valueField)
                {
                    return;
                }
                valueField = v;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>
        /// Unlike Unity, whose Slider also rounds here when wholeNumbers is set, this stub only
        /// clamps.
        /// </summary>
        public void SetValueWithoutNotify(float input)
        {
            valueField = Mathf.Clamp(input, minValue, maxValue);
        }
    }
}
