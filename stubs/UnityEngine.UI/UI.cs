// Stand-in for UnityEngine.UI: the widgets' state and events; nothing is drawn and input reaches them only through the host.
// Settings Unity serializes carry [SerializeField] (on the backing field), so Instantiate copies them.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [field: SerializeField] public virtual Color color { get; set; } = Color.white;

        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [field: SerializeField] public virtual string text { get; set; } = "";

        [field: SerializeField] public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
    }

    public class Image : MaskableGraphic
    {
        /// <summary>
        /// This stub does not serialize sprite, unlike Unity's Image, whose sprite is a serialized
        /// setting.
        /// </summary>
        public Sprite sprite { get; set; }

        [field: SerializeField] public float fillAmount { get; set; } = 1f;
    }

    public class Selectable : UIBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string _text = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        /// <summary>Setting a different value raises onValueChanged, as typing does.</summary>
        public string text
        {
            get => _text;
            set
            {
                value ??= "";
                if (value == _text)
                {
                    return;
                }
                _text = value;
                onValueChanged.Invoke(value);
            }
        }

        public bool isFocused { get; private set; }

        /// <summary>
        /// Focus is set at once here, while Unity's InputField only becomes focused on its next
        /// update after this call.
        /// </summary>
        public void ActivateInputField() => isFocused = true;
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool _isOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (value == _isOn)
                {
                    return;
                }
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>
        /// In this stub, changing minValue or maxValue does not clamp value again. Unity's Slider
        /// re-clamps the current value in these setters and may raise onValueChanged.
        /// </summary>
        [field: SerializeField] public float minValue { get; set; } = 0f;

        [field: SerializeField] public float maxValue { get; set; } = 1f;

        /// <summary>Clamped to [minValue, maxValue]; a change raises onValueChanged.</summary>
        public float value
        {
            get => _value;
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (value == _value)
                {
                    return;
                }
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
