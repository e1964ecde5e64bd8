// Stand-in for TextMesh Pro (namespace TMPro): text components that hold their text and colour,
// and the input field that holds its text and announces changes. Nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;

        public virtual string text { get => m_text; set => m_text = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        /// <summary>Setting a different text announces it, as typing does.</summary>
        public string text
        {
            get => m_Text;
            set
            {
                if (m_Text == (value ?? string.Empty))
                    return;
                m_Text = value ?? string.Empty;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
    }
}
