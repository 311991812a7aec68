// Stand-in for Unity's UnityEngine.UI controls: Selectable, Button, Toggle, ToggleGroup, InputField, Scrollbar,
// ScrollRect, Dropdown and CanvasScaler. State only: values are kept and the events are raised when a value
// changes; a click or a drag is a call of the EventSystems handler with a PointerEventData (or onClick.Invoke()).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        // Interactable, and no CanvasGroup above it turns interaction off.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            // Unlike Unity, which checks every CanvasGroup on an object and stops climbing at one
            // with ignoreParentGroups set, only the first enabled group of each object counts here
            // and the walk always reaches the root.
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.gameObject.GetComponents<CanvasGroup>().FirstOrDefault(x => x.enabled);
                if (g == null) continue;
                if (!g.interactable) return false;
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_OnClick;
        public ButtonClickedEvent onClick { get => UnityEventBase.Own(ref m_OnClick, this); set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        ToggleEvent m_OnValueChanged;
        public ToggleEvent onValueChanged { get => UnityEventBase.Own(ref m_OnValueChanged, this); set => m_OnValueChanged = value; }

        [SerializeField] bool m_IsOn;
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        [SerializeField] ToggleGroup m_Group;
        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group = value;
                if (value != null && m_IsOn && isActiveAndEnabled) value.NotifyToggleOn(this);
            }
        }

        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            // a group that may not be left empty keeps its last toggle on
            if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.ActiveToggles().Any(t => t != this)) return;
            m_IsOn = value;
            if (value && m_Group != null) m_Group.NotifyToggleOn(this, notify);
            if (notify) onValueChanged.Invoke(value);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    // The group's toggles are the active, enabled toggles whose group it is (Unity registers them on enable).
    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff { get; set; }
        IEnumerable<Toggle> toggles => FindObjectsOfType<Toggle>().Where(t => t.group == this);

        // Switches the group's other toggles off.
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            // Unity throws an ArgumentException for a toggle not registered in the group; no such
            // check is made here.
            foreach (var t in toggles.ToArray())
                if (t != toggle && t.isOn)
                {
                    if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
                }
        }
        public bool AnyTogglesOn() => toggles.Any(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
    }

    public class InputField : Selectable, ISelectHandler, IDeselectHandler
    {
        public enum ContentType { Standard = 0, Autocorrected = 1, IntegerNumber = 2, DecimalNumber = 3, Alphanumeric = 4, Name = 5, EmailAddress = 6, Password = 7, Pin = 8, Custom = 9 }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        OnChangeEvent m_OnValueChanged;
        SubmitEvent m_OnEndEdit;
        public OnChangeEvent onValueChanged { get => UnityEventBase.Own(ref m_OnValueChanged, this); set => m_OnValueChanged = value; }
        public SubmitEvent onEndEdit { get => UnityEventBase.Own(ref m_OnEndEdit, this); set => m_OnEndEdit = value; }
        public OnValidateInput onValidateInput { get; set; }

        [SerializeField] string m_Text = "";
        public ContentType contentType { get; set; }
        public int characterLimit { get; set; }
        public bool isFocused { get; private set; }

        // Setting the text cuts it to characterLimit and raises onValueChanged when it changed.
        public string text
        {
            get => m_Text;
            set
            {
                // Unity runs each character of an assigned text through onValidateInput or the
                // content type's check; this setter only cuts the text to characterLimit.
                value ??= "";
                if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
                if (value == m_Text) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }

        /// Typed input (Unity's keyboard path): each character passes the content type's check, characterLimit
        /// and onValidateInput before it is added at the end; onValueChanged is raised once if the text changed.
        public void Append(string input)
        {
            if (input == null) return;
            var s = m_Text;
            foreach (var c0 in input)
            {
                if (characterLimit > 0 && s.Length >= characterLimit) break;
                char c = Validate(s, s.Length, c0);
                // Unity applies onValidateInput instead of the content type's check when it is
                // set; here both run, the check first.
                if (c != '\0' && onValidateInput != null) c = onValidateInput(s, s.Length, c);
                if (c != '\0') s += c;
            }
            text = s;
        }

        char Validate(string s, int pos, char c)
        {
            switch (contentType)
            {
                case ContentType.IntegerNumber:
                case ContentType.Pin: return char.IsDigit(c) || c == '-' && pos == 0 && !s.Contains('-') ? c : '\0';
                case ContentType.DecimalNumber: return char.IsDigit(c) || c == '-' && pos == 0 && !s.Contains('-') || c == '.' && !s.Contains('.') ? c : '\0';
                case ContentType.Alphanumeric: return char.IsLetterOrDigit(c) ? c : '\0';
                // Unity's name check also capitalises the first letter of each word; this one only
                // filters characters.
                case ContentType.Name: return char.IsLetter(c) || c == ' ' || c == '\'' ? c : '\0';
                case ContentType.EmailAddress: return char.IsWhiteSpace(c) ? '\0' : c;
                default: return c;
            }
        }

        /// <summary>
        /// Unity focuses the field on its next update; here isFocused turns true at once.
        /// </summary>
        public void ActivateInputField() { if (IsActive() && IsInteractable()) isFocused = true; }
        // Leaving the field ends the edit: onEndEdit is raised with the text.
        public void DeactivateInputField()
        {
            if (!isFocused) return;
            isFocused = false;
            onEndEdit.Invoke(m_Text);
        }
        public virtual void OnSelect(BaseEventData eventData) => ActivateInputField();
        public virtual void OnDeselect(BaseEventData eventData) => DeactivateInputField();
        void OnDisable() => DeactivateInputField();
    }

    public class Scrollbar : Selectable, IDragHandler
    {
        public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        ScrollEvent m_OnValueChanged;
        public ScrollEvent onValueChanged { get => UnityEventBase.Own(ref m_OnValueChanged, this); set => m_OnValueChanged = value; }

        [SerializeField] float m_Value;
        public Direction direction { get; set; }
        public float value { get => m_Value; set => Set(value, true); }
        public void SetValueWithoutNotify(float input) => Set(input, false);

        void Set(float input, bool notify)
        {
            input = Mathf.Clamp01(input);
            if (input == m_Value) return;
            m_Value = input;
            if (notify) onValueChanged.Invoke(input);
        }

        // The value follows the pointer along the bar's own rectangle.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            var rt = (RectTransform)transform;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, eventData.enterEventCamera, out var local)) return;
            var r = rt.rect;
            bool horizontal = direction == Direction.LeftToRight || direction == Direction.RightToLeft;
            // Unity measures a drag against the handle's container, keeps the grab offset and
            // scales by the handle's size; here the pointer's place in the bar's own rectangle is
            // the value itself.
            float t = horizontal ? (r.width > 0 ? (local.x - r.xMin) / r.width : 0f) : (r.height > 0 ? (local.y - r.yMin) / r.height : 0f);
            if (direction == Direction.RightToLeft || direction == Direction.TopToBottom) t = 1f - t;
            value = t;
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        ScrollRectEvent m_OnValueChanged;
        public ScrollRectEvent onValueChanged { get => UnityEventBase.Own(ref m_OnValueChanged, this); set => m_OnValueChanged = value; }

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        public void StopMovement() => velocity = Vector2.zero;

        [SerializeField] Vector2 m_Normalized = new Vector2(0f, 1f);
        // State only: the position is kept (0..1 on each axis) and onValueChanged is raised when it changes.
        public Vector2 normalizedPosition
        {
            get => m_Normalized;
            set
            {
                if (value == m_Normalized) return;
                m_Normalized = value;
                // Unity raises onValueChanged from its late update once the content has moved;
                // here it is raised at once, and no content is moved.
                onValueChanged.Invoke(value);
            }
        }
        public float horizontalNormalizedPosition { get => m_Normalized.x; set => normalizedPosition = new Vector2(value, m_Normalized.y); }
        public float verticalNormalizedPosition { get => m_Normalized.y; set => normalizedPosition = new Vector2(m_Normalized.x, value); }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public string text { get; set; }
            public Sprite image { get; set; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        DropdownEvent m_OnValueChanged;
        public DropdownEvent onValueChanged { get => UnityEventBase.Own(ref m_OnValueChanged, this); set => m_OnValueChanged = value; }
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        public List<OptionData> options { get => m_Options; set { m_Options = value ?? new List<OptionData>(); RefreshShownValue(); } }
        public Text captionText { get; set; }

        [SerializeField] int m_Value;
        // The chosen option's index: kept within the options, shown in the caption, onValueChanged on a change.
        public int value
        {
            get => m_Value;
            set
            {
                value = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                if (value == m_Value) return;
                m_Value = value;
                RefreshShownValue();
                onValueChanged.Invoke(value);
            }
        }

        public void RefreshShownValue()
        {
            // Unity clamps the index to the options for the caption; here an index past them gives
            // an empty caption.
            var data = m_Value >= 0 && m_Value < options.Count ? options[m_Value] : null;
            if (captionText != null) captionText.text = data?.text ?? "";
        }

        public void AddOptions(List<OptionData> options) { this.options.AddRange(options); RefreshShownValue(); }
        public void AddOptions(List<string> options) { foreach (var s in options) this.options.Add(new OptionData(s)); RefreshShownValue(); }
        public void AddOptions(List<Sprite> options) { foreach (var s in options) this.options.Add(new OptionData(s)); RefreshShownValue(); }
        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public float matchWidthOrHeight { get; set; }
    }
}
