// Stand-in for the Unity engine's Camera and Ray: a perspective camera (60 degrees high, the screen's
// shape) that turns screen points into rays and world points and back. The main camera is the
// first enabled one tagged "MainCamera". Nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        internal readonly Vector3 origin, direction;

        internal Ray(Vector3 Origin, Vector3 Direction)
        {
            origin = Origin;
            direction = Direction.normalized;
        }
    }

    public sealed class Camera : Behaviour
    {
        private static readonly float HalfHeight = Mathf.Sin(30f * Mathf.Deg2Rad) / Mathf.Cos(30f * Mathf.Deg2Rad);

        public static Camera main =>
            EngineLoop.LiveBehaviours().OfType<Camera>().FirstOrDefault(Camera => Camera.isActiveAndEnabled && Camera.tag == "MainCamera");

        public int pixelWidth => Screen.width;

        public int pixelHeight => Screen.height;

        private float HalfWidth => HalfHeight * pixelWidth / pixelHeight;

        /// <summary>The direction through the screen point, in the camera's space, one unit deep.</summary>
        private Vector3 Through(Vector3 Point) =>
            new Vector3((Point.x / pixelWidth * 2f - 1f) * HalfWidth, (Point.y / pixelHeight * 2f - 1f) * HalfHeight, 1f);

        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * Through(position));

        /// <summary>The point seen at the screen point, position.z units in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * (Through(position) * position.z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var Local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((Local.x / (Local.z * HalfWidth) + 1f) / 2f * pixelWidth, (Local.y / (Local.z * HalfHeight) + 1f) / 2f * pixelHeight, Local.z);
        }
    }
}
