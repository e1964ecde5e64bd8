using Pelnoria.ComponentModel;
using UnityEngine;

namespace Pelnoria.WindowsAndWidgets.Forms
{
    /// <summary>
    /// Adds nothing over Control yet. It exists so that ContainerControl and Window derive from a
    /// scrollable base.
    /// </summary>
    public class ScrollableControl : Control
    {
        /// <summary>
        /// Constructs <see cref="ScrollableControl"/> using <see cref="Defaults.ControlTemplate"/> as a template instance.<br/>
        /// Please note, that template instances MUST be deactivated.
        /// </summary>
        /// <returns>Instance of <see cref="ScrollableControl"/>.</returns>
        public static new ScrollableControl Construct() => Widget.ConstructAs<ScrollableControl>(Defaults.ControlTemplate);

        /// <summary>
        /// Protected for the same reason as in ContainerControl: instances come from the template
        /// through Construct.
        /// </summary>
        protected ScrollableControl(WidgetDriver Driver) : base(Driver) { }
    }
}
