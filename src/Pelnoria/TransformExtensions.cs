using System;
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
    
        /// <summary>
        /// The first object of the name below the transform, depth first, or null.
        /// </summary>
        public static Transform FindInDescendants(this Transform Transform, string Name)
        {
            foreach (Transform Child in Transform)
            {
                var Found = Child.name == Name ? Child : Child.FindInDescendants(Name);
                if (Found)
                    return Found;
            }
            return null;
        }

        /// <summary>
        /// Runs the action on the transform and on every transform below it.
        /// </summary>
        public static void Process(this Transform Transform, Action<Transform> Action)
        {
            Action(Transform);
            foreach (Transform Child in Transform)
                Child.Process(Action);
        }

        /// <summary>
        /// Makes the rect fill its parent.
        /// </summary>
        public static void Maximize(this RectTransform RectTransform)
        {
            RectTransform.anchorMin = Vector2.zero;
            RectTransform.anchorMax = Vector2.one;
            RectTransform.offsetMin = Vector2.zero;
            RectTransform.offsetMax = Vector2.zero;
        }

        /// <summary>
        /// Gives the other rect this rect's anchors, pivot and offsets.
        /// </summary>
        public static void CopyTo(this RectTransform RectTransform, RectTransform Other)
        {
            Other.anchorMin = RectTransform.anchorMin;
            Other.anchorMax = RectTransform.anchorMax;
            Other.pivot = RectTransform.pivot;
            Other.offsetMin = RectTransform.offsetMin;
            Other.offsetMax = RectTransform.offsetMax;
        }

        public static RectTransform AsRectTransform(this Transform Transform) => (RectTransform)Transform;

        public static void SetLocalPositionX(this Transform Transform, float X)
        {
            var Position = Transform.localPosition;
            Position.x = X;
            Transform.localPosition = Position;
        }

        public static void SetLocalPositionY(this Transform Transform, float Y)
        {
            var Position = Transform.localPosition;
            Position.y = Y;
            Transform.localPosition = Position;
        }
    }
}
