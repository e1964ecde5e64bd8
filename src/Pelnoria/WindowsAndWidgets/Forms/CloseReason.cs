namespace Pelnoria.WindowsAndWidgets.Forms
{
    /// <summary>
    /// None is zero, so an unset CloseReason field reads as None.
    /// </summary>
    public enum CloseReason
    {
        /// <summary>
        /// No reason
        /// </summary>
        None = 0,

        /// <summary>
        /// The user closing the Window.
        /// </summary>
        UserClosing = 1,
    }
}
