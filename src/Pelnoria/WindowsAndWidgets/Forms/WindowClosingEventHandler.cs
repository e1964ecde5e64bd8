/*
 * Declares a void callback type that receives a sender object and WindowClosingEventArgs.
 */
namespace Pelnoria.WindowsAndWidgets.Forms
{
    public delegate void WindowClosingEventHandler(object Sender, WindowClosingEventArgs E);

}
