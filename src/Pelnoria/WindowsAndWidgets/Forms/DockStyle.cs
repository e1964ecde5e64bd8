namespace Pelnoria.WindowsAndWidgets.Forms
{
    /// <summary>
    /// Specifies the position and manner in which a control is docked.
    /// </summary>
    public enum DockStyle
    {
        /// <summary>
        /// Control does not dock and remains wherever it was originally in the form(control) even if you resize Form(parentControl) surface. Content hides if the parent shape becomes smaller. 
        /// </summary>
        None = 0x0000,

        /// <summary>
        /// Control docks to the top of the parent control.
        /// In Form it docks to the top of the non-client area.
        /// </summary>
        Top = 0x0001,

        /// <summary>
        /// Control docks to the bottom of the Control/Form.
        /// In Form it docks to the bottom of the non-client area.
        /// </summary>
        Bottom = 0x0002,

        /// <summary>
        /// Control docks to the left of the Control/Form.
        /// In Form it docks to the left of the non-client area.
        /// </summary>
        Left = 0x0003,

        /// <summary>
        /// Control docks to the right of the Control/Form.
        /// In Form it docks to the right of the non-client area.
        /// </summary>
        Right = 0x0004,

        /// <summary>
        /// All borders of the Control/Form will dock to their respected sides.
        /// </summary>
        Fill = 0x0005,
    }
}
