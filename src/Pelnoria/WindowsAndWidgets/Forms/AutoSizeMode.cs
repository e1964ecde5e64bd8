namespace Pelnoria.WindowsAndWidgets.Forms
{
    /// <summary>
    /// Specifies how a control, such as <see cref='System.Windows.Forms.Panel'/>, automatically resizes itself.
    /// </summary>
    public enum AutoSizeMode
    {
        /// <summary>
        /// The control grows or shrinks to fit its contents.
        /// </summary>
        GrowAndShrink = 0,

        /// <summary>
        /// Each time a control needs to show something that does not fit in its available view space, it grows to make it fit. It does not shrink again after it has grown.
        /// </summary>
        GrowOnly = 1,
    }
}
