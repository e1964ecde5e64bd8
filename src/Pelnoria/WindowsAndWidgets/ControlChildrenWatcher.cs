/*
 * Tracks the transform's child count so that when Unity reports a change to the children but the
 * count is unchanged, as when children are reordered, the owning control's Controls list is
 * rebuilt from the transform children.
 */
using UnityEngine;
using Pelnoria.WindowsAndWidgets.Forms;
using Pelnoria.ComponentModel;

namespace Pelnoria.WindowsAndWidgets
{
    [ExecuteInEditMode]
    [DisallowMultipleComponent]
    [AddComponentMenu("")]
    public class ControlChildrenWatcher : MonoBehaviour
    {
        [SerializeField, HideInInspector] internal WidgetDriver OwnerControlDriver;
        /// <summary>
        /// Not serialized, so OnEnable takes it again after every load.
        /// </summary>
        private int LastChildCount;

        void OnEnable() => LastChildCount = transform.childCount;

        void OnTransformChildrenChanged()
        {
            int CurrentChildCount = transform.childCount;
            if (CurrentChildCount == LastChildCount) ((Control)OwnerControlDriver.Widget).Controls.PopulateInnerListFromTransformChildren();
            // Stored after the check so the next callback compares against this call's count.
            LastChildCount = CurrentChildCount;
        }
    }
}
