using System;

namespace Pelnoria.WindowsAndWidgets.Forms
{
    /// <summary>
    ///  Specifies bounds of a control.
    /// </summary>
    [FlagsAttribute]
    public enum BoundsSpecified
    {
        /// <summary>
        ///  No bounds are specified and no property is affected.
        /// </summary>
        None = 0x0000,

        /// <summary>
        ///  The value of the <see cref='System.Windows.Forms.Control.Left'/> property is specified
        ///  and will change.
        /// </summary>
        X = 0x0001,

        /// <summary>
        ///  The value of the <see cref='System.Windows.Forms.Control.Top'/> property is will change.
        /// </summary>
        Y = 0x0002,

        /// <summary>
        ///  The value of the <see cref='System.Windows.Forms.Control.Width'/> property is specified
        ///  and will change.
        /// </summary>
        Width = 0x0004,

        /// <summary>
        ///  The value of the <see cref='System.Windows.Forms.Control.Height'/> property is specified
        ///  and will change.
        /// </summary>
        Height = 0x0008,

        /// <summary>
        ///  The <see cref='System.Windows.Forms.Control.Left'/> and <see cref='System.Windows.Forms.Control.Top'/> properties are specified
        ///  and will change.
        /// </summary>
        Location = X | Y,

        /// <summary>
        ///  The <see cref='System.Windows.Forms.Control.Width'/> and <see cref='System.Windows.Forms.Control.Height'/>
        ///  properties are specified and will change.
        /// </summary>
        Size = Width | Height,

        /// <summary>
        ///  All bounds, values for the <see cref='System.Windows.Forms.Control.Left'/>, <see cref='System.Windows.Forms.Control.Top'/>, <see cref='System.Windows.Forms.Control.Width'/>, and <see cref='System.Windows.Forms.Control.Height'/>
        ///  properties are specified and will change.
        /// </summary>
        All = X | Y | Width | Height

    }
}
