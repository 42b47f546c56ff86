// Stand-in for UnityEngine.UI Selectable, Button, Toggle and InputField: the host's taps reach them through IPointerClickHandler.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] Image m_Image;

        public bool interactable { get; set; } = true;
        // The target graphic as an Image: the Image on the same object unless set.
        public Image image { get => m_Image != null ? m_Image : (m_Image = GetComponent<Image>()); set => m_Image = value; }

        public virtual bool IsInteractable() => interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            InputField.Deselect(this);
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            InputField.Deselect(this);
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    // Typing is the host's: it sets text (onValueChanged) and ends the edit with DeactivateInputField (onEndEdit).
    public class InputField : Selectable, IPointerClickHandler
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        static InputField sFocused;
        [SerializeField] string m_Text = "";

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();

        public Text textComponent { get; set; }
        public bool isFocused => sFocused == this && IsActive();

        public string text
        {
            get => m_Text;
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
                if (textComponent != null) textComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }

        public void ActivateInputField() { if (IsActive() && IsInteractable()) sFocused = this; }

        public void DeactivateInputField()
        {
            if (sFocused != this) return;
            sFocused = null;
            onEndEdit.Invoke(m_Text);
        }

        // A click on another selectable takes the selection: the field being edited ends its edit, as in Unity.
        internal static void Deselect(Selectable by)
        {
            if (sFocused != null && sFocused != by) sFocused.DeactivateInputField();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Deselect(this);
            ActivateInputField();
        }
    }
}
