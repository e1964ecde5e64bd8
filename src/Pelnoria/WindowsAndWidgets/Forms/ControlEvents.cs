namespace Pelnoria.WindowsAndWidgets.Forms
{
    /// <summary>
    /// Handles event for <see cref='System.Windows.Forms.ControlEventArgs'/>.
    /// </summary>

    public delegate void ControlEventHandler(object Sender, ControlEventArgs E);
}
