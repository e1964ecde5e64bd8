using Pelnoria.ComponentModel;
using UnityEngine;

namespace Pelnoria.WindowsAndWidgets.Forms
{
    public partial class ContainerControl : ScrollableControl, IContainerControl
    {
        /// <summary>
        /// Constructs <see cref="ContainerControl"/> using <see cref="Defaults.ControlTemplate"/> as a template instance.<br/>
        /// Please note, that template instances MUST be deactivated.
        /// </summary>
        /// <returns>Instance of <see cref="ContainerControl"/>.</returns>
        public static new ContainerControl Construct() => Widget.ConstructAs<ContainerControl>(Defaults.ControlTemplate);

        /// <summary>
        /// Protected, so instances come from Construct, which copies the deactivated template,
        /// rather than from direct construction.
        /// </summary>
        protected ContainerControl(WidgetDriver Driver) : base(Driver) { }

        /// <summary>
        /// Virtual hook that does nothing here. Derived containers override it to react after a
        /// child has been detached from its old parent.
        /// </summary>
        internal virtual void AfterControlRemoved(Control Control, Control OldParent) { }

        #region IContainerControl

        public Control ActiveControl { get; set; }

        public bool ActivateControl(Control Active)
        {
            ActiveControl = Active;
            return true;
        }

        #endregion
    }
}
