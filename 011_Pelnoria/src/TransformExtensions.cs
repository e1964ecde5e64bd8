using System.Collections.Generic;
using UnityEngine;

namespace Pelnoria
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The parents of the transform, nearest first, optionally starting with the transform itself.
        /// </summary>
        public static IEnumerable<Transform> Parents(this Transform Transform, bool IncludeSelf)
        {
            for (var Current = IncludeSelf ? Transform : Transform.parent; Current != null; Current = Current.parent)
                yield return Current;
        }

        /// <summary>
        /// Whether the transform belongs to a prefab asset rather than to an object in the scene.
        /// </summary>
        public static bool IsPrefab(this Transform Transform) => !Transform.gameObject.scene.IsValid();
    }
}
