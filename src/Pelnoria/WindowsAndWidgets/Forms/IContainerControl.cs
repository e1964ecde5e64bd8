namespace Pelnoria.WindowsAndWidgets.Forms
{
    /// <summary>
    ///  Provides functionality allowing a control to act as the
    ///  parent of another control.
    /// </summary>
    public interface IContainerControl
    {
        /// <summary>
        ///  Gets or sets the active control on the container control.
        /// </summary>
        Control ActiveControl { get; set; }

        /// <summary>
        ///  Activates the specified control.
        /// </summary>
        bool ActivateControl(Control Active);
    }
}
