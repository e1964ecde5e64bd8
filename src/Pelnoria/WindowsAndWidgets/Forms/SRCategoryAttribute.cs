/*
 * A category attribute whose text is a resource key: CategoryAttribute asks GetLocalizedString for
 * the display name, and this resolves the key through the resource manager, with the base class
 * keeping the key when the lookup returns null.
 */
#pragma warning disable IDE1006 // Naming Styles

namespace Pelnoria.WindowsAndWidgets.Forms
{
    using System;
    using System.ComponentModel;

    [AttributeUsage(AttributeTargets.All)]
    internal class SRCategoryAttribute : CategoryAttribute
    {
        #region Constructors

        public SRCategoryAttribute(string Category) : base(Category) { }

        #endregion

        protected override string GetLocalizedString(string Value)
            => Properties.Resources.ResourceManager.GetString(Value);
    }
}
