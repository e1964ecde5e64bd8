using System;

namespace Pelnoria.WindowsAndWidgets.Forms
{
    /// <summary>
    /// Specifies the effects of a drag-and-drop operation.
    /// </summary>
    [Flags]
    public enum DragDropEffects
    {
        /// <summary>
        /// The drop target does not accept the data.
        /// </summary>
        None = 0x00000000,

        /// <summary>
        /// The data is copied to the drop target.
        /// </summary>
        Copy = 0x00000001,

        /// <summary>
        /// The data from the drag source is moved to the drop target.
        /// </summary>
        Move = 0x00000002,

        /// <summary>
        /// The data from the drag source is linked to the drop target.
        /// </summary>
        Link = 0x00000004,

        /// <summary>
        /// Scrolling is about to start or is currently occurring in the drop target.
        /// </summary>
        Scroll = unchecked((int)0x80000000),

        /// <summary>
        /// The data is copied or moved, and the target can scroll while dragging.
        /// </summary>
        All = Copy | Move | Scroll,
    }
}
