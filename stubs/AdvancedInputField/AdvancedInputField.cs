// Stand-in for the Advanced Input Field plug-in (namespace AdvancedInputFieldPlugin): a field that
// holds its text and the text it shows (RenderedText). Text set by code is not announced; text
// typed through SetText(..., true) raises OnValueChanged. When editing ends (ManualDeselect) the
// field's post-processing filter rewrites the shown text. Nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace AdvancedInputFieldPlugin
{
    /// <summary>
    /// Rewrites the text shown once editing ends. A component here (on the field's object, or set
    /// as the field's filter), since the project finds it with GetComponent.
    /// </summary>
    public abstract class PostProcessingFilter : MonoBehaviour
    {
        /// <summary>True with the rewritten text in FilteredText; false leaves the text as it is.</summary>
        public abstract bool ProcessText(string Text, out string FilteredText);
    }

    public class AdvancedInputField : Selectable
    {
        [Serializable]
        public class ValueChangedEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private string m_RenderedText = string.Empty;
        [SerializeField] private PostProcessingFilter m_PostProcessingFilter;
        [SerializeField] private ValueChangedEvent m_OnValueChanged = new ValueChangedEvent();

        public string Text { get => m_Text; set => SetText(value); }

        public string RenderedText { get => m_RenderedText; set => m_RenderedText = value ?? string.Empty; }

        public ValueChangedEvent OnValueChanged => m_OnValueChanged;

        /// <summary>The filter set on the field, else one on its object.</summary>
        public PostProcessingFilter PostProcessingFilter
        {
            get => m_PostProcessingFilter ? m_PostProcessingFilter : GetComponent<PostProcessingFilter>();
            set => m_PostProcessingFilter = value;
        }

        /// <summary>Sets the text (shown as it is); the host's typing announces it.</summary>
        public void SetText(string Text, bool InvokeTextChangeEvent = false)
        {
            Text = Text ?? string.Empty;
            if (m_Text == Text)
                return;
            m_Text = Text;
            m_RenderedText = Text;
            if (InvokeTextChangeEvent)
                m_OnValueChanged.Invoke(Text);
        }

        /// <summary>Ends editing: the post-processing filter rewrites the shown text.</summary>
        public void ManualDeselect()
        {
            var Filter = PostProcessingFilter;
            m_RenderedText = Filter && Filter.ProcessText(m_Text, out var Filtered) ? Filtered : m_Text;
        }
    }
}
