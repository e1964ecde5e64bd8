/*
 * A description attribute whose constructor argument is a resource key; the first read of
 * Description replaces the key with the looked-up resource text, and later reads return that text.
 */
#pragma warning disable IDE1006 // Naming Styles

namespace Pelnoria.WindowsAndWidgets.Forms
{
    using System;
    using System.ComponentModel;

    [AttributeUsage(AttributeTargets.All)]
    internal class SRDescriptionAttribute : DescriptionAttribute
    {
        bool Replaced;

        #region Constructors

        public SRDescriptionAttribute(string Description) : base(Description) { }

        #endregion

        public override string Description
        {
            get
            {
                // Replaced limits the lookup to one run, so the resolved text is never itself used
                // as a key; a missing resource makes DescriptionValue null.
                if (!Replaced)
                {
                    Replaced = true;
                    DescriptionValue = Properties.Resources.ResourceManager.GetString(base.Description);
                }

                return base.Description;
            }
        }
    }
}
