/*
 * Enumerates two window states; Normal is value zero and thus the enum default.
 */
namespace Pelnoria.WindowsAndWidgets.Forms
{
    public enum WindowState
    {
        Normal,
        Maximized
    }
}
