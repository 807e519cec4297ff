// Stand-in for the Unity engine: UnityEngine.UI selectables (Selectable, Button, Toggle, Slider,
// Scrollbar, InputField). They keep their values and answer the player's pointer events as Unity's do.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private bool m_Interactable = true;
        private Graphic m_TargetGraphic;

        // An Inspector reference in Unity, set by default to the Graphic on the same object; the scene art
        // is missing here, so an object without one gets a blank Image.
        public Graphic targetGraphic
        {
            get
            {
                if (m_TargetGraphic == null)
                {
                    m_TargetGraphic = GetComponent<Graphic>();
                    if (m_TargetGraphic == null)
                    {
                        m_TargetGraphic = gameObject.AddComponent<Image>();
                    }
                }
                return m_TargetGraphic;
            }
            set { m_TargetGraphic = value; }
        }

        public Image image
        {
            get { return targetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // As in Unity: not interactable when switched off itself or by a CanvasGroup above it.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            Transform t = transform;
            while (t != null)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled)
                {
                    if (!group.interactable)
                    {
                        return false;
                    }
                    if (group.ignoreParentGroups)
                    {
                        break;
                    }
                }
                t = t.parent;
            }
            return true;
        }

        /// <summary>
        /// Empty in this stub. On a left press, Unity's Selectable selects itself through the
        /// EventSystem, marks itself pressed and runs its transition.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        /// <summary>
        /// No ToggleGroup is consulted here. In Unity, turning on one toggle of an active group
        /// turns the others in that group off.
        /// </summary>
        internal void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (sendCallback)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }
    }

    public class Slider : Selectable, IDragHandler
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float m_MinValue;
        private float m_MaxValue = 1f;
        private float m_Value;

        public SliderEvent onValueChanged = new SliderEvent();

        public virtual float value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        private void Set(float input, bool sendCallback)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            if (sendCallback)
            {
                onValueChanged.Invoke(newValue);
            }
        }

        // The handle follows the finger: a drag along the slider moves the value by the dragged
        // share of its width.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }
            // Unity sets the value from where the pointer lies in the handle's area and honours
            // the slider's direction. This stub adds the horizontal pointer delta as a share of
            // sizeDelta.x, taking 1 when that is not positive. For example, a delta of 20 on a
            // width of 200, with range 0..1, adds 0.1.
            RectTransform rect = transform as RectTransform;
            float width = rect != null && rect.sizeDelta.x > 0f ? rect.sizeDelta.x : 1f;
            value = m_Value + eventData.delta.x / width * (m_MaxValue - m_MinValue);
        }
    }

    public class Scrollbar : Selectable
    {
        private float m_Size = 0.2f;

        public float size
        {
            get { return m_Size; }
            set { m_Size = Mathf.Clamp01(value); }
        }
    }

    public class InputField : Selectable
    {
        private string m_Text = string.Empty;

        // The Text that shows what is typed.
        public Text textComponent;

        // What is typed (the player's `type` command), shown by textComponent.
        public string text
        {
            get { return m_Text; }
            set
            {
                // The text is stored and shown as given. Unity's setter also applies the character
                // limit and validation and raises onValueChanged.
                m_Text = value ?? string.Empty;
                if (textComponent != null)
                {
                    textComponent.text = m_Text;
                }
            }
        }
    }
}
