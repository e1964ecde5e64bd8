using System;

namespace Pelnoria.WindowsAndWidgets.Forms
{
    /// <summary>
    /// Provides data for the life cycle control events.
    /// </summary>
    public class ControlEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the control that the event occurs on or is changed.
        /// </summary>
        /// <returns>The <see cref="Control"/> that the event is originating from.</returns>
        public Control Control { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlEventArgs"/> class.
        /// </summary>
        /// <param name="Control"><inheritdoc cref="Control"/></param>
        public ControlEventArgs(Control Control)
        {
            // Stored as given. Null is accepted.
            this.Control = Control;
        }
    }
}
