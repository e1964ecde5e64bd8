// Stand-in for the Unity engine's UI pieces (UnityEngine.UI) that the REST client's test panel
// uses: a graphic's colour and an input field's text. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public class Image : Graphic { }

    public class InputField : MonoBehaviour
    {
        [SerializeField] private string m_Text = string.Empty;

        public string text { get => m_Text; set => m_Text = value ?? string.Empty; }
    }
}
