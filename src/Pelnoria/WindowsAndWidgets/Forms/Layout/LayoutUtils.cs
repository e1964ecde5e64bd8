/*
 * Shared layout values: sentinel and maximal sizes, plus padding clamping.
 */
using UnityEngine;

namespace Pelnoria.WindowsAndWidgets.Forms.Layout
{
    internal static class LayoutUtils
    {
        /// <summary>
        /// float.MinValue in both components lies far below any real size.
        /// </summary>
        public static readonly Vector2 InvalidSize = new Vector2(float.MinValue, float.MinValue);
        public static readonly Rect MaxRectangle = new Rect(0f, 0f, float.MaxValue, float.MaxValue);

        /// <summary>
        /// Raises each negative side to zero and leaves other sides as they are, e.g. left -3,
        /// right 5 becomes left 0, right 5.
        /// </summary>
        public static Padding ClampNegativePaddingToZero(Padding Padding)
        {
            Padding.Left = Mathf.Max(0, Padding.Left);
            Padding.Top = Mathf.Max(0, Padding.Top);
            Padding.Right = Mathf.Max(0, Padding.Right);
            Padding.Bottom = Mathf.Max(0, Padding.Bottom);

            return Padding;
        }
    }
}
