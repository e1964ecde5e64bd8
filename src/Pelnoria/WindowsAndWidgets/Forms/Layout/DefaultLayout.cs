/*
 * Reads an element's anchor, a Vector4, through CommonProperties, and writes a new one only when
 * it differs from the stored value.
 */
using UnityEngine;

namespace Pelnoria.WindowsAndWidgets.Forms.Layout
{
    internal class DefaultLayout : LayoutEngine
    {
        public static Vector4 GetAnchor(IArrangedElement Element)
        {
            return CommonProperties.GetAnchor(Element);
        }

        public static void SetAnchor(IArrangedElement Container, IArrangedElement Element, Vector4 Value)
        {
            // Equal anchors skip the write.
            if (GetAnchor(Element) != Value)
            {
                CommonProperties.SetAnchor(Element, Value);
            }
        }
    }
}
