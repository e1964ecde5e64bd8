using System;

namespace Pelnoria.WindowsAndWidgets.Forms
{
    /// <summary>
    /// A drag and drog implementation for a control.
    /// </summary>
    internal interface IDropTarget
    {
        void OnDragEnter(DragEventArgs E);
        /// <summary>
        /// Leave takes plain EventArgs, so it receives no drag data.
        /// </summary>
        void OnDragLeave(EventArgs E);
        void OnDragDrop(DragEventArgs E);
        void OnDragOver(DragEventArgs E);
    }
}
