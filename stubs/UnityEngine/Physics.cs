// Stand-in for the Unity engine's physics queries: a ray cast against the active box colliders of
// the layers asked for, nearest hit first. A box collider is its object's unit box (the object's
// scale sizes it). There is no simulation.
using System.Linq;

namespace UnityEngine
{
    [System.Serializable]
    public struct LayerMask
    {
        [SerializeField] private int m_Mask;

        public static implicit operator int(LayerMask Mask) => Mask.m_Mask;

        public static implicit operator LayerMask(int Mask) => new LayerMask { m_Mask = Mask };
    }

    public struct RaycastHit { }

    public abstract class Collider : Component
    {
        internal abstract bool Intersects(Ray Ray, out float Distance);
    }

    public sealed class BoxCollider : Collider, IScreenFact
    {
        /// <summary>The ray in the box's own space, against its three pairs of faces.</summary>
        internal override bool Intersects(Ray Ray, out float Distance)
        {
            var Origin = transform.InverseTransformPoint(Ray.origin);
            var Direction = transform.InverseTransformPoint(Ray.origin + Ray.direction) - Origin;
            float Near = 0f, Far = float.PositiveInfinity;
            foreach (var (Start, Step) in new[] { (Origin.x, Direction.x), (Origin.y, Direction.y), (Origin.z, Direction.z) })
            {
                if (Mathf.Abs(Step) < 1E-9f)
                {
                    if (Mathf.Abs(Start) > 0.5f)
                        Far = -1f;
                    continue;
                }
                float A = (-0.5f - Start) / Step, B = (0.5f - Start) / Step;
                Near = Mathf.Max(Near, Mathf.Min(A, B));
                Far = Mathf.Min(Far, Mathf.Max(A, B));
            }
            Distance = Near;
            return Near <= Far;
        }

        string IScreenFact.Fact
        {
            get
            {
                Vector3 Size = transform.lossyScale, At = transform.position;
                return $"[object {Size.x:F2} x {Size.y:F2} x {Size.z:F2} m at ({At.x:F2}, {At.y:F2}, {At.z:F2}), turned {transform.eulerAngles.y:F0}°]";
            }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            return EngineLoop.Roots().SelectMany(Root => Root.GetComponentsInChildren<Collider>())
                .Any(Collider => (layerMask & (1 << Collider.gameObject.layer)) != 0 && Collider.Intersects(ray, out var Distance) && Distance <= maxDistance);
        }
    }
}
