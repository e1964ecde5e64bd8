// Stand-in for the Unity engine's RawImage (UnityEngine.UI): it holds the texture it shows.
// Nothing is drawn. Kept in its own file because it needs UnityEngine.Texture (Texture.cs).

namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }
}
