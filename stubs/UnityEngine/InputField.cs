// Stand-in for the Unity engine's UI input field (UnityEngine.UI.InputField): it holds its text.
// Nothing is drawn.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = string.Empty;

        public string text { get => m_Text; set => m_Text = value ?? string.Empty; }
    }
}
