/*
 * Static entry point holding a single parameterless Show method.
 */
namespace Pelnoria.WindowsAndWidgets.Forms
{
    public static class MessageBox
    {
        #region Functions

        public static void Show() { }

        #endregion
    }
}
