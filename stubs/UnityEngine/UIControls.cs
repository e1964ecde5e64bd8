// Stand-in for the Unity engine's UI controls (UnityEngine.UI): Toggle and ToggleGroup, Slider,
// Dropdown, Text, ScrollRect, Mask, LayoutElement, Shadow/Outline and
// AspectRatioFitter. They hold their state and raise their events as the engine's do when code or
// the host acts on them (a tap through OnPointerClick, a value set by code). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Each control keeps only its state and events. A Toggle's change goes through Set, which has
    /// its ToggleGroup turn the other toggles off. Slider and Dropdown clamp a new value before
    /// announcing it. ScrollRect moves its content only when code sets a position or through its
    /// velocity.
    /// </summary>
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = string.Empty;

        public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group { get => m_Group; set => SetToggleGroup(value, true); }

        public bool isOn { get => m_IsOn; set => Set(value, true); }

        public void SetIsOnWithoutNotify(bool Value) => Set(Value, false);

        protected virtual void OnEnable() => SetToggleGroup(m_Group, false);

        protected virtual void OnDisable() => SetToggleGroup(null, false);

        /// <summary>As the engine does: an inactive toggle is not a member of its group.</summary>
        private void SetToggleGroup(ToggleGroup NewGroup, bool SetMemberValue)
        {
            if (m_Group != null)
                m_Group.UnregisterToggle(this);
            if (SetMemberValue)
                m_Group = NewGroup;
            if (NewGroup != null && IsActive())
                NewGroup.RegisterToggle(this);
            if (NewGroup != null && m_IsOn && IsActive())
                NewGroup.NotifyToggleOn(this);
        }

        /// <summary>A toggle of a group that may not be all off stays on when it is the only one on.</summary>
        private void Set(bool Value, bool SendCallback)
        {
            if (m_IsOn == Value)
                return;
            m_IsOn = Value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive()
                && (m_IsOn || !m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this, SendCallback);
            }
            if (SendCallback)
                onValueChanged.Invoke(m_IsOn);
        }

        /// <summary>
        /// The pointer event is ignored here, so any button toggles; the engine's Toggle reacts to
        /// the left button only.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData EventData)
        {
            if (IsActive() && IsInteractable())
                isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;

        private readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        /// <summary>At start a group that may not be all off gets its first toggle on, and only one on.</summary>
        protected override void Start()
        {
            if (!m_AllowSwitchOff && !AnyTogglesOn() && m_Toggles.Count != 0)
                m_Toggles[0].isOn = true;
            var First = m_Toggles.FirstOrDefault(T => T.isOn);
            foreach (var Toggle in ActiveToggles().Where(T => T != First).ToList())
                Toggle.isOn = false;
            base.Start();
        }

        /// <summary>
        /// There is no membership check here: the engine's ToggleGroup throws an ArgumentException
        /// for a toggle that is not registered in it, while this one just turns off every
        /// registered toggle but the given one.
        /// </summary>
        public void NotifyToggleOn(Toggle Toggle, bool SendCallback = true)
        {
            foreach (var Other in m_Toggles.Where(T => T != Toggle).ToList())
                if (SendCallback)
                    Other.isOn = false;
                else
                    Other.SetIsOnWithoutNotify(false);
        }

        public void RegisterToggle(Toggle Toggle)
        {
            if (!m_Toggles.Contains(Toggle))
                m_Toggles.Add(Toggle);
        }

        public void UnregisterToggle(Toggle Toggle) => m_Toggles.Remove(Toggle);

        public bool AnyTogglesOn() => m_Toggles.Any(T => T && T.isOn);

        public IEnumerable<Toggle> ActiveToggles() => m_Toggles.Where(T => T && T.isOn);
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get => m_MinValue; set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value); } } }

        public float maxValue { get => m_MaxValue; set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); } } }

        public bool wholeNumbers { get => m_WholeNumbers; set { if (m_WholeNumbers != value) { m_WholeNumbers = value; Set(m_Value); } } }

        public virtual float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value); }

        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        /// <summary>The value is kept within the range (rounded for whole numbers); a change is announced.</summary>
        protected virtual void Set(float Input, bool SendCallback = true)
        {
            float NewValue = Mathf.Clamp(Input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers)
                NewValue = Mathf.Round(NewValue);
            if (m_Value == NewValue)
                return;
            m_Value = NewValue;
            if (SendCallback)
                m_OnValueChanged.Invoke(NewValue);
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public OptionData() { }

            public OptionData(string Text) => m_Text = Text;

            public string text { get => m_Text; set => m_Text = value; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options { get => m_Options; set => m_Options = value; }

        /// <summary>The index of the chosen option; setting a new one announces it.</summary>
        public int value { get => m_Value; set => Set(value); }

        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public void AddOptions(List<OptionData> Options) => m_Options.AddRange(Options);

        private void Set(int Value, bool SendCallback = true)
        {
            if (Application.isPlaying && (Value == m_Value || m_Options.Count == 0))
                return;
            m_Value = Mathf.Clamp(Value, 0, m_Options.Count - 1);
            if (SendCallback)
                m_OnValueChanged.Invoke(m_Value);
        }
    }

    /// <summary>
    /// Scrolls its content inside its viewport. The content is taken as anchored at the viewport's
    /// top left (the usual set-up): the vertical offset is the content's anchored y, the horizontal
    /// one its negated anchored x. Normalized positions are 1 at the top and 0 at the left, as in
    /// the engine. Each LateUpdate moves the content by its velocity (inertia), keeps it within its
    /// range, and raises onValueChanged when the position or the sizes changed.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        /// <summary>
        /// There is no drag or scroll-wheel handling here, unlike the engine's ScrollRect, which
        /// takes drags and computes this velocity from them; here only code sets it.
        /// </summary>
        private Vector2 m_Velocity;
        private bool HasPrevious;
        private Vector2 PreviousPosition, PreviousContentSize, PreviousViewSize;

        public RectTransform content { get => m_Content; set => m_Content = value; }

        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }

        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }

        public bool vertical { get => m_Vertical; set => m_Vertical = value; }

        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }

        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        private RectTransform ViewRect => m_Viewport ? m_Viewport : transform as RectTransform;

        /// <summary>How far the content can move along the axis (0 = x, 1 = y).</summary>
        private float Hidden(int Axis) => m_Content && ViewRect ? Mathf.Max(0f, m_Content.rect.size[Axis] - ViewRect.rect.size[Axis]) : 0f;

        private float Offset(int Axis) => !m_Content ? 0f : Axis == 0 ? -m_Content.anchoredPosition.x : m_Content.anchoredPosition.y;

        private void SetOffset(int Axis, float Value)
        {
            if (!m_Content)
                return;
            var Position = m_Content.anchoredPosition;
            Position[Axis] = Axis == 0 ? -Value : Value;
            m_Content.anchoredPosition = Position;
        }

        public float horizontalNormalizedPosition
        {
            get => Hidden(0) <= 0f ? 0f : Offset(0) / Hidden(0);
            set => SetOffset(0, value * Hidden(0));
        }

        public float verticalNormalizedPosition
        {
            get => Hidden(1) <= 0f ? 0f : 1f - Offset(1) / Hidden(1);
            set => SetOffset(1, (1f - value) * Hidden(1));
        }

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set
            {
                horizontalNormalizedPosition = value.x;
                verticalNormalizedPosition = value.y;
            }
        }

        protected virtual void LateUpdate()
        {
            if (!m_Content)
                return;
            for (int Axis = 0; Axis < 2; Axis++)
            {
                bool Enabled = Axis == 0 ? m_Horizontal : m_Vertical;
                float Speed = Enabled && m_Inertia ? m_Velocity[Axis] : 0f;
                if (Speed != 0f)
                {
                    var Position = m_Content.anchoredPosition;
                    Position[Axis] += Speed * Time.unscaledDeltaTime;
                    m_Content.anchoredPosition = Position;
                    Speed *= Mathf.Pow(m_DecelerationRate, Time.unscaledDeltaTime);
                    if (Mathf.Abs(Speed) < 1f)
                        Speed = 0f;
                }
                // Content out of range is snapped straight back and stopped, as the engine's
                // Clamped movement type does; the engine's default, Elastic, springs it back over
                // several frames instead.
                float Clamped = Mathf.Clamp(Offset(Axis), 0f, Hidden(Axis));
                if (Clamped != Offset(Axis))
                {
                    SetOffset(Axis, Clamped);
                    Speed = 0f;
                }
                var Velocity = m_Velocity;
                Velocity[Axis] = Speed;
                m_Velocity = Velocity;
            }
            var ContentSize = m_Content.rect.size;
            var ViewSize = ViewRect ? ViewRect.rect.size : Vector2.zero;
            if (HasPrevious && m_Content.anchoredPosition == PreviousPosition && ContentSize == PreviousContentSize && ViewSize == PreviousViewSize)
                return;
            HasPrevious = true;
            PreviousPosition = m_Content.anchoredPosition;
            PreviousContentSize = ContentSize;
            PreviousViewSize = ViewSize;
            m_OnValueChanged.Invoke(normalizedPosition);
        }
    }

    /// <summary>
    /// An empty body: the engine's Mask clips its children to its own graphic and offers
    /// showMaskGraphic, while this one clips nothing.
    /// </summary>
    public class Mask : UIBehaviour { }

    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private float m_PreferredHeight = -1f;

        public virtual float preferredHeight { get => m_PreferredHeight; set => m_PreferredHeight = value; }
    }

    public class Shadow : UIBehaviour
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
    }

    public class Outline : Shadow { }

    /// <summary>Holds the ratio; its mode is the engine's default (None), which leaves the size alone.</summary>
    public class AspectRatioFitter : UIBehaviour
    {
        [SerializeField] private float m_AspectRatio = 1f;

        public float aspectRatio { get => m_AspectRatio; set => m_AspectRatio = value; }
    }
}
