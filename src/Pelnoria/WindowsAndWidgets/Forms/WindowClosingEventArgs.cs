/*
 * Cancelable arguments for a closing window, carrying the close reason and a Destroy flag.
 */
namespace Pelnoria.WindowsAndWidgets.Forms
{
    using System.ComponentModel;

    public class WindowClosingEventArgs : CancelEventArgs
    {
        public CloseReason CloseReason { get; internal set; }
        public bool Destroy;
    }
}
