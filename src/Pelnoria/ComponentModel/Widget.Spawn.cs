using System;
using UnityEngine;
using static Pelnoria.ComponentModel.Strings;

namespace Pelnoria.ComponentModel
{
    partial class Widget
    {
        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="ParentTransform">
        /// The transform where the spawned instance will be childed.
        /// </param>
        /// <returns>The spawned instance.</returns>
        /// <exception cref="InvalidOperationException">
        /// Is not a valid template -or-
        /// is not inactive in the hierarchy -or-
        /// is not a template.
        /// </exception>
        /// <seealso cref="ConstructAs" />
        public TemplateType Spawn<TemplateType>(Transform ParentTransform = null) where TemplateType : Widget => (TemplateType)Spawn(ParentTransform);

        public Widget Spawn(Transform ParentTransform = null)
        {
            // A template that failed Initialize, for example one nested under another template, is
            // rejected by the Initialized check below.
            if (!_IsTemplate)
            {
                throw new InvalidOperationException(CantCreateFromNonTemplateSource(Driver.name));
            }

            if (!_Internals.Initialized)
            {
                throw new InvalidOperationException(TemplateNotValid(Driver.name));
            }

            bool BeginInstantiationAsInactive = false;

            try
            {
                if (Application.isPlaying)
                {
                    // In play mode, Initialize has already deactivated templates, so an active
                    // template is an error.
                    if (Driver.gameObject.activeSelf)
                    {
                        throw new InvalidOperationException(TemplateMustBeInactiveToBeCreated(Driver.name));
                    }
                }
                else
                {
                    // In edit mode the driver is deactivated only if it is not already. The local
                    // flag records that this call must undo it.
                    if (!Driver.TemporarilyDeactivatedForInstantiation)
                    {
                        BeginInstantiationAsInactive = true;
                        Driver.BeginInstantiationAsInactive();
                    }
                }

                // Without a given parent, the spawned instance
                // is childed to the template's parent.
                if (!ParentTransform)
                {
                    ParentTransform = Driver.transform.parent;
                }

                // Both flags are cleared so the copy is created as an uninitialized non-template.
                // The finally block restores them on the template even if instantiation throws.
                _Internals.Initialized = false;
                _IsTemplate = false;
                return Driver.InstantiateAsInactive<WidgetDriver>(ParentTransform, false).Widget;
            }
            finally
            {
                if (BeginInstantiationAsInactive)
                {
                    Driver.EndInstantiationAsInactive();
                }

                _IsTemplate = true;
                _Internals.Initialized = true;
            }
        }
    }
}
