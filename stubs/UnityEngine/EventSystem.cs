// Stand-in for the Unity engine's event system (UnityEngine.EventSystems): it finds the screen
// object under a finger (the top one of the active UI graphics that take rays, by their rectangle in
// screen pixels) and sends a finger that lands on an object OnPointerDown. The mouse follows the
// first finger, as the engine's mouse simulation does.
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; internal set; }

        public Vector2 screenPosition { get; internal set; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; private set; }

        private void OnEnable() => current = this;

        private void OnDisable()
        {
            if (current == this)
                current = null;
        }

        /// <summary>Whether the mouse, which follows the first finger, is over a screen object.</summary>
        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);

        public bool IsPointerOverGameObject(int pointerId)
        {
            return Enumerable.Range(0, Input.touchCount).Select(Input.GetTouch)
                .Where(Finger => pointerId < 0 || Finger.fingerId == pointerId).Take(1).Any(Finger => Under(Finger.position));
        }

        private void Update()
        {
            for (int Index = 0; Index < Input.touchCount; Index++)
            {
                var Finger = Input.GetTouch(Index);
                var Hit = Under(Finger.position);
                if (Finger.phase == TouchPhase.Began && Hit)
                    Hit.GetComponentInParent<IPointerDownHandler>()?.OnPointerDown(new PointerEventData
                    {
                        position = Finger.position,
                        pointerCurrentRaycast = new RaycastResult { gameObject = Hit, screenPosition = Finger.position }
                    });
            }
        }

        private static GameObject Under(Vector2 Point) => EngineLoop.Roots().SelectMany(Root => Root.transform.Subtree())
            .Where(Object => Object is RectTransform && Object.gameObject.activeInHierarchy
                && Object.gameObject.GetComponents<Graphic>().Any(Graphic => Graphic.raycastTarget) && Contains((RectTransform)Object, Point))
            .Select(Object => Object.gameObject).LastOrDefault();

        private static bool Contains(RectTransform Object, Vector2 Point)
        {
            Rect Area = Object.rect;
            Vector3 At = Object.position, Scale = Object.lossyScale;
            return new Rect(At.x + Area.x * Scale.x, At.y + Area.y * Scale.y, Area.width * Scale.x, Area.height * Scale.y).Contains(Point);
        }
    }
}
