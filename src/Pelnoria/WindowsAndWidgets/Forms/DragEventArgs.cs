using System;

namespace Pelnoria.WindowsAndWidgets.Forms
{
    /// <summary>
    /// Provides data for the <see cref="Control.DragDrop"/>,
    /// <see cref="Control.DragEnter"/>, or <see cref="Control.DragOver"/> events.
    /// </summary>
    public class DragEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DragEventArgs"/> class.
        /// </summary>
        /// <param name="Data">The data associated with this event.</param>
        /// <param name="KeyState">The current state of the CTRL, SHIFT, and ALT keys.</param>
        /// <param name="X">
        /// The x-coordinate of the mouse, in screen coordinates.<br/>
        /// It is strongly recommended to do not use this parameter - use
        /// <see cref="RectTransformExtensions.ScreenPointToLocalPointInRectangle(RectTransform,UnityEngine.Vector2,UnityEngine.Camera)"/>
        /// method instead.
        /// </param>
        /// <param name="Y">
        /// The y-coordinate of the mouse, in screen coordinates.<br/>
        /// It is strongly recommended to do not use this parameter - use
        /// <see cref="RectTransformExtensions.ScreenPointToLocalPointInRectangle(RectTransform,UnityEngine.Vector2,UnityEngine.Camera)"/>
        /// method instead.
        /// </param>
        /// <param name="AllowedEffect">One of the <see cref="DragDropEffects"/> values.</param>
        /// <param name="Effect">One of the <see cref="DragDropEffects"/> values.</param>
        public DragEventArgs(object Data, int KeyState, int X, int Y, DragDropEffects AllowedEffect,
                             DragDropEffects Effect)
        {
            // All values are stored unchecked. Data may be null, and X/Y stay in screen pixels as
            // given.
            this.Data = Data;
            this.KeyState = KeyState;
            this.X = X;
            this.Y = Y;
            this.AllowedEffect = AllowedEffect;
            // Effect is the only member that can be changed afterwards. Handlers set it to report
            // which of the AllowedEffect operations the target accepts.
            this.Effect = Effect;
        }

        /// <summary>
        /// Gets the data associated with this event.
        /// </summary>
        /// <returns>
        /// An <see cref="Object"/> representing the data associated with this event.
        /// </returns>
        public object Data { get; }

        /// <summary>
        /// Gets the current state of the CTRL keys.
        /// </summary>
        /// <returns>
        /// An <see cref="Int32"/> representing the current state of the CTRL and other keys. The
        /// possible combinations are: MK_ALT, MK_CONTROL, MK_SHIFT, MK_LBUTTON, MK_MBUTTON, and
        /// MK_RBUTTON.
        /// </returns>
        public int KeyState { get; }

        /// <summary>
        /// Gets the x-coordinate of the mouse pointer, in screen coordinates.<br/>
        /// It is strongly recommended to do not use this parameter - use
        /// <see cref="RectTransformExtensions.ScreenPointToLocalPointInRectangle(RectTransform,UnityEngine.Vector2,UnityEngine.Camera)"/>
        /// method instead.
        /// </summary>
        /// <returns>
        /// An <see cref="Int32"/> representing the x-coordinate of the mouse in screen coordinates.
        /// </returns>
        public int X { get; }

        /// <summary>
        /// Gets the y-coordinate of the mouse pointer, in screen coordinates.<br/>
        /// It is strongly recommended to do not use this parameter - use
        /// <see cref="RectTransformExtensions.ScreenPointToLocalPointInRectangle(RectTransform,UnityEngine.Vector2,UnityEngine.Camera)"/>
        /// method instead.
        /// </summary>
        /// <returns>
        /// An <see cref="Int32"/> representing the y-coordinate of the mouse, in screen coordinates.
        /// </returns>
        public int Y { get; }

        /// <summary>
        /// Gets the drag-and-drop operations allowed by the originator of the drag event.
        /// </summary>
        /// <returns>
        /// A bitwise combination of <see cref="DragDropEffects"/> values. The default is None.
        /// </returns>
        public DragDropEffects AllowedEffect { get; }

        /// <summary>
        /// Gets or sets the target drop effect in a drag-and-drop operation.
        /// </summary>
        /// <returns>
        /// One of the <see cref="DragDropEffects"/> values. The default is None.
        /// </returns>
        public DragDropEffects Effect { get; set; }
    }
}
