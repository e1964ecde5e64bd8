using UnityEngine;

namespace Pelnoria.WindowsAndWidgets.Forms
{
    /// <summary>
    /// Content Provider for the control. This is needed when the content is not a direct
    /// child of the main control, because the way collections work(cached collections).
    /// </summary>
    internal interface IControlContentProvider
    {
        /// <summary>
        /// Returns the RectTransform holding the content, which may differ from the control's own.
        /// </summary>
        RectTransform GetContent();
    }
}
