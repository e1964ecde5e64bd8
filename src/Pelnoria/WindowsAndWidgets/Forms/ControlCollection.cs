using Pelnoria.ComponentModel;
using Pelnoria.WindowsAndWidgets.Forms.Layout;
using UnityEngine;

namespace Pelnoria.WindowsAndWidgets.Forms
{
    /// <summary>
    /// The child controls of a control: the controls on the objects directly under its content.
    /// </summary>
    public class ControlCollection : ArrangedElementCollection
    {
        private readonly Control Owner;

        internal ControlCollection(Control Owner)
        {
            this.Owner = Owner;
            PopulateInnerListFromTransformChildren();
        }

        public new Control this[int Index] => (Control)base[Index];

        /// <summary>
        /// Reads the list again from the content's children, in their sibling order.
        /// </summary>
        public void PopulateInnerListFromTransformChildren()
        {
            InnerList.Clear();
            foreach (Transform Child in Owner.ContentTransform)
                if (Child.GetComponent<WidgetDriver>()?.Widget is Control Control)
                    InnerList.Add(Control);
        }
    }

    /// <summary>
    /// A control that raises Click when it is tapped.
    /// </summary>
    [RequireComponent(typeof(PointerClickHandler))]
    public class Button : Control
    {
        protected Button(WidgetDriver Driver) : base(Driver) { }
    }
}
