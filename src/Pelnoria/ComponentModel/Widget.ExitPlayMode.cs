using UnityEngine;
using static Pelnoria.ComponentModel.Strings;

namespace Pelnoria.ComponentModel
{
    partial class Widget
    {
        /// <summary>
        /// Ends the temporary deactivation of this
        /// instance's driver if it is a template.
        /// </summary>
        private void ExitPlayMode()
        {
            // Only templates are deactivated for instantiation, so a non-template has nothing to
            // undo.
            if (!_IsTemplate)
            {
                return;
            }

            // End is called only after a matching Begin.
            if (Driver.TemporarilyDeactivatedForInstantiation)
            {
                Driver.EndInstantiationAsInactive();
            }
        }
    }
}
