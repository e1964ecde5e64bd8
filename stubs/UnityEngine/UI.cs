// Stand-in for the Unity engine's UI components (UnityEngine.UI, UnityEngine.EventSystems and the
// canvas pieces): they hold their state (colour, sprite, interactable, alpha) and raise their
// events when a host taps them through OnPointerClick. Nothing is drawn.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData EventData);
    }

    public class PointerEventData
    {
        public Vector2 position { get; set; }

        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start() { }

        public virtual bool IsActive() => isActiveAndEnabled;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;
    using UnityEngine.Events;

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private ColorBlock m_Colors;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }

        /// <summary>Interactable, and no canvas group above it turns interaction off.</summary>
        public virtual bool IsInteractable()
        {
            // Every canvas group above counts here, whereas Unity stops climbing at a group with
            // ignoreParentGroups set.
            for (var Current = transform; Current != null; Current = Current.parent)
            {
                var Group = Current.gameObject.GetComponent<CanvasGroup>();
                if (Group && !Group.interactable)
                    return false;
            }
            return m_Interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData EventData)
        {
            // EventData is ignored here, whereas Unity's Button answers only a left-button click.
            if (IsActive() && IsInteractable())
                m_OnClick.Invoke();
        }
    }

    public class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color { get => m_Color; set => m_Color = value; }

        [field: SerializeField] public bool raycastTarget { get; set; } = true;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

        public Type type { get => m_Type; set => m_Type = value; }
    }
}
