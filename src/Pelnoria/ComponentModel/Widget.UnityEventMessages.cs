using System.Linq;
using Pelnoria.MagicAutoLinker;
using UnityEngine;
using static Pelnoria.ComponentModel.Strings;

namespace Pelnoria.ComponentModel
{
    partial class Widget
    {
        /// <summary>
        /// Executes Unity's code and customized code when
        /// the driver object it's instantiated in.
        /// </summary>
        internal void Initialize()
        {
            Transform DriverTransform = Driver.transform;

            // First validation: To be a valid template, none of
            //                   the parents can be a template.
            if (_IsTemplate)
            {
                // A template nested under another template returns here without initializing, so
                // Spawn later rejects it.
                var Parents = DriverTransform.Parents(false);
                bool IsTemplateParent(Transform X)
                {
                    // Parents without a driver or widget count as non-templates.
                    return X.GetComponent<WidgetDriver>()?.Widget?._IsTemplate == true;
                }

                if (Parents.Any(IsTemplateParent))
                {
                    return;
                }
            }

            // Prefab non-templates are never initialized.
            if (DriverTransform.IsPrefab())
            {
                if (!_IsTemplate)
                {
                    return;
                }

                // Prefab templates subscribe here so their temporary deactivation is undone when
                // editor play mode ends.
                if (Application.isEditor && Application.isPlaying)
                {
                    ExitPlayModeSender.ExitPlayModeSender.ExitPlayMode += ExitPlayMode;
                }
            }

            // Second validation: Templates should let
            //                    the AutoLinker destroy itself.
            if (_IsTemplate)
            {
                var AutoLinker = Driver.GetComponent<AutoLinker>();

                if (AutoLinker)
                {
                    if (!AutoLinker.SelfDestroy)
                    {
                        // This is only an optional log and does not stop initialization.
                        DebugExtensions.LogOptional(AutoLinkerSelfDestroyIsGoodForTemplate(Driver.name), Driver);
                    }
                }
            }

            _Internals.OnInitializing();
            _Internals.Initialized = true;

            if (!Application.isPlaying)
            {
                return;
            }

            // A play-mode template deactivates itself, which is what lets Spawn's activeSelf check
            // pass.
            if (_IsTemplate && !Driver.TemporarilyDeactivatedForInstantiation)
            {
                Driver.BeginInstantiationAsInactive();
            }
        }

        /// <summary>
        /// Executes Unity's code and customized code when
        /// the driver object it's updated.
        /// </summary>
        internal void Update()
        {
            _Internals.OnUpdating();
        }

        /// <summary>
        /// Executes Unity's code and customized code when
        /// the parent's transform (of the driver's object
        /// this instance is part of) was changed.
        /// </summary>
        internal void OnTransformParentChanged()
        {
            _Internals.OnTransformParentChanged();
        }
    }
}
